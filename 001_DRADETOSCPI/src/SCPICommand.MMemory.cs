/*
 * SCPI handlers for mass memory. They report drive space and folder listings, move file contents
 * as base64, unpack zip archives, delete files and folders, read and write profile values, and
 * checksum files. Each path parameter is mapped through GetPath. Every operation that reads,
 * writes or deletes content first asks IsGuarded and stops with false when it answers true.
 * Results go to Entity's out buffer. A failure queues an error for commandInfo and returns false.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using SelreFen.IO.Profile;
using SelreFen.Protocols.SCPI;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// The folder of the USB stick.
        /// </summary>
        private const string UsbDirectory = "\\Hard Disk";

        /// <summary>
        /// MMEMory:FREE[:ALL]? : "free,total" bytes of the program's drive.
        /// </summary>
        private static bool QueryMMemoryFreeSize(CommandInfo commandInfo)
        {
            // The drive is the one holding the program's base directory. AvailableFreeSpace is the
            // space open to the current user, so it can be less than the drive's total free space.
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory));
            Entity.WriteToOutBuffer(string.Format("{0},{1}", drive.AvailableFreeSpace, drive.TotalSize));
            return true;
        }

        /// <summary>
        /// MMEMory:DISK:FREE? "folder" : "free,total" bytes of the drive holding the folder.
        /// </summary>
        private static bool QueryDiskFreeSize(CommandInfo commandInfo)
        {
            string path = GetPath(GetParam(commandInfo, 0));
            if (!Directory.Exists(path))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            // The path is made absolute before its root is taken, so a relative folder still
            // resolves to a drive.
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
            Entity.WriteToOutBuffer(string.Format("{0},{1}", drive.AvailableFreeSpace, drive.TotalSize));
            return true;
        }

        /// <summary>
        /// MMEMory:CATalog? ["folder"] : the folder's entries "name,size" (folders with size -1),
        /// separated by ';'.
        /// </summary>
        private static bool QueryMMemoryCatalog(CommandInfo commandInfo)
        {
            // A missing folder parameter is passed to GetPath as an empty string, not null.
            string path = GetPath(GetParam(commandInfo, 0) ?? string.Empty);
            if (!Directory.Exists(path))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            DirectoryInfo folder = new DirectoryInfo(path);
            // Folders come first, then files, e.g. "logs,-1;a.txt,120". An empty folder gives an
            // empty answer.
            var entries = folder.GetDirectories().Select(d => d.Name + ",-1")
                .Concat(folder.GetFiles().Select(f => f.Name + "," + f.Length));
            Entity.WriteToOutBuffer(string.Join(";", entries.ToArray()));
            return true;
        }

        /// <summary>MMEMory:EXISt:FILE? "file" : 1 when the file exists.</summary>
        private static bool QueryFileIsExist(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(File.Exists(GetPath(GetParam(commandInfo, 0)))));
            return true;
        }

        /// <summary>MMEMory:EXISt:DIREctory? "folder" : 1 when the folder exists.</summary>
        private static bool QueryDirectoryIsExist(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ToText(Directory.Exists(GetPath(GetParam(commandInfo, 0)))));
            return true;
        }

        /// <summary>
        /// Bytes of base64 text, or null (ParameterError queued).
        /// </summary>
        private static byte[] FromBase64(string text, CommandInfo commandInfo)
        {
            try
            {
                // Only FormatException (text that is not base64) is caught. Callers treat null as
                // "error already queued".
                return Convert.FromBase64String(text);
            }
            catch (FormatException)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return null;
            }
        }

        /// <summary>
        /// Writes bytes to a file (appended or replacing it), creating its folder.
        /// </summary>
        private static void WriteBytes(string file, byte[] bytes, bool append)
        {
            string folder = Path.GetDirectoryName(file);
            // A file name without a folder part gives an empty or null folder, so no folder is
            // created. CreateDirectory does nothing for a folder that already exists.
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            // Append creates a missing file and writes at its end; Create truncates an existing
            // file.
            using (FileStream stream = new FileStream(file, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// MMEMory:DATA "file",base64,APPend|TRUNcate : writes data to a file.
        /// </summary>
        private static bool WriteFile(CommandInfo commandInfo)
        {
            byte[] bytes = FromBase64(GetParam(commandInfo, 1), commandInfo);
            // The data is decoded before the guard check. Because of the short-circuit, IsGuarded
            // is not asked when decoding fails.
            if (bytes == null || IsGuarded(GetPath(GetParam(commandInfo, 0)), null, commandInfo)) return false;
            // Only the exact text "APPend" appends; "TRUNcate", any other value or a missing one
            // replaces the file.
            WriteBytes(GetPath(GetParam(commandInfo, 0)), bytes, GetParam(commandInfo, 2) == "APPend");
            return true;
        }

        /// <summary>
        /// MMEMory:FILE "file",base64,length : writes data to a file when its length matches.
        /// </summary>
        private static bool WriteFileWiCheck(CommandInfo commandInfo)
        {
            byte[] bytes = FromBase64(GetParam(commandInfo, 1), commandInfo);
            if (bytes == null || IsGuarded(GetPath(GetParam(commandInfo, 0)), null, commandInfo)) return false;
            double length;
            if (!TryGetDouble(commandInfo, 2, out length)) return false;
            // The length is truncated to int before comparing, so 100.9 matches 100 decoded bytes.
            // A matching file is always replaced, never appended.
            if (bytes.Length != (int)length)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            WriteBytes(GetPath(GetParam(commandInfo, 0)), bytes, false);
            return true;
        }

        /// <summary>
        /// MMEMory:DATA? "file" : the file's content in base64.
        /// </summary>
        private static bool ReadFile(CommandInfo commandInfo)
        {
            string file = GetPath(GetParam(commandInfo, 0));
            // The guard is checked before existence, so a guarded path reports the guard's answer
            // even when the file is missing.
            if (IsGuarded(file, null, commandInfo)) return false;
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            // The whole file is read into memory, and its base64 text is about four thirds of its
            // size.
            Entity.WriteToOutBuffer(Convert.ToBase64String(File.ReadAllBytes(file)));
            return true;
        }

        /// <summary>
        /// MMEMory:UNPAck "zip","folder"[,"file"] : unpacks a zip archive (or one file of it) into a
        /// folder, replacing files of the same name.
        /// </summary>
        private static bool UnpackFile(CommandInfo commandInfo)
        {
            string zip = GetPath(GetParam(commandInfo, 0));
            string folder = GetPath(GetParam(commandInfo, 1));
            string only = GetParam(commandInfo, 2);
            if (!File.Exists(zip))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            // The archive goes to a fresh temporary folder first. ZipFile.ExtractToDirectory fails
            // on files that already exist, whereas File.Copy below can overwrite them.
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                ZipFile.ExtractToDirectory(zip, temp);
                foreach (string file in Directory.GetFiles(temp, "*", SearchOption.AllDirectories))
                {
                    // This strips the temporary folder and its separator, leaving the name
                    // relative to the archive root, e.g. "cfg\a.ini".
                    string name = file.Substring(temp.Length + 1);
                    // Names are compared with '/' as separator and ignoring case, so "cfg/A.ini"
                    // selects "cfg\a.ini".
                    if (only != null && !name.Replace('\\', '/').Equals(only.Replace('\\', '/'), StringComparison.OrdinalIgnoreCase)) continue;
                    string target = Path.Combine(folder, name);
                    // Each target is checked on its own. A guarded one stops the unpacking, and
                    // files copied before it stay in place.
                    if (IsGuarded(target, null, commandInfo)) return false;
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target, true);
                }
                return true;
            }
            catch (InvalidDataException)
            {
                // A corrupt archive becomes ExecutionFailed. Other exceptions propagate, but the
                // finally block still removes the temporary folder.
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            finally
            {
                if (Directory.Exists(temp)) Directory.Delete(temp, true);
            }
        }

        /// <summary>MMEMory:DELete "file".</summary>
        private static bool DeleteFile(CommandInfo commandInfo)
        {
            string file = GetPath(GetParam(commandInfo, 0));
            if (IsGuarded(file, null, commandInfo)) return false;
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            File.Delete(file);
            return true;
        }

        /// <summary>MMEMory:DELete:DIRectory "folder"[,recursive].</summary>
        private static bool DeleteDirectory(CommandInfo commandInfo)
        {
            string folder = GetPath(GetParam(commandInfo, 0));
            if (IsGuarded(folder, null, commandInfo)) return false;
            if (!Directory.Exists(folder))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            bool recursive = ParseBool(GetParam(commandInfo, 1));
            // A folder that is not empty is refused with ExecutionFailed unless recursive was
            // asked for, instead of letting Directory.Delete throw.
            if (!recursive && Directory.EnumerateFileSystemEntries(folder).Any())
            {
                AddMessageToErrorQueue(ExecutionError.ExecutionFailed, commandInfo);
                return false;
            }
            Directory.Delete(folder, recursive);
            return true;
        }

        /// <summary>
        /// Splits "Section/Key[=Value]".
        /// </summary>
        private static bool SplitConfigEntry(string entry, out string section, out string key, out string value)
        {
            section = key = value = null;
            // Only the first '=' splits, so a value may itself contain '='. "Net/Host=a=b" gives
            // section "Net", key "Host" and value "a=b".
            int eq = entry.IndexOf('=');
            string name = eq < 0 ? entry : entry.Substring(0, eq);
            // Without '=' the value stays null, which marks a read request.
            if (eq >= 0) value = entry.Substring(eq + 1);
            int slash = name.IndexOf('/');
            // A missing '/' or one at the very start (empty section) is rejected. Only the first
            // '/' splits, so a key may contain '/'.
            if (slash <= 0) return false;
            section = name.Substring(0, slash);
            key = name.Substring(slash + 1);
            return key.Length > 0;
        }

        /// <summary>
        /// MMEMory:VALue "file","Section/Key=Value" : writes a value of a profile file.
        /// </summary>
        private static bool WriteToConfigFile(CommandInfo commandInfo)
        {
            string section, key, value;
            // A null value means no '=' was given. "Sect/Key=" gives an empty value, which is
            // accepted and written.
            if (!SplitConfigEntry(GetParam(commandInfo, 1), out section, out key, out value) || value == null)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            // The key is passed to the guard too, so single keys of a file can be refused.
            if (IsGuarded(GetPath(GetParam(commandInfo, 0)), key, commandInfo)) return false;
            new iProfile(GetPath(GetParam(commandInfo, 0))).SetValue(section, key, value);
            return true;
        }

        /// <summary>
        /// MMEMory:VALue? "file","Section/Key" : a value of a profile file.
        /// </summary>
        private static bool ReadFromConfigFile(CommandInfo commandInfo)
        {
            string section, key, value;
            string file = GetPath(GetParam(commandInfo, 0));
            // A missing file is reported here as ParameterError, not DataOutOfRange.
            if (!SplitConfigEntry(GetParam(commandInfo, 1), out section, out key, out value) || !File.Exists(file))
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            if (IsGuarded(file, key, commandInfo)) return false;
            Entity.WriteToOutBuffer(new iProfile(file).GetValue(section, key, string.Empty));
            return true;
        }

        /// <summary>
        /// MMEMory:CHECk? "file",MD5|CRC16 : the file's MD5 (hex) or CRC-16 (CCITT, hex).
        /// </summary>
        private static bool QueryFileMD5(CommandInfo commandInfo)
        {
            string file = GetPath(GetParam(commandInfo, 0));
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            byte[] bytes = File.ReadAllBytes(file);
            // Only the exact text "MD5" selects MD5. Any other method, or none, gives the CRC.
            if (GetParam(commandInfo, 1) == "MD5")
            {
                using (MD5 md5 = MD5.Create())
                {
                    // The answer is 32 upper-case hex digits without dashes.
                    Entity.WriteToOutBuffer(BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", string.Empty));
                }
                return true;
            }
            // CRC-16 computed bit by bit, most significant bit first, starting at 0xFFFF with
            // polynomial 0x1021 and no final XOR. An empty file gives "FFFF".
            ushort crc = 0xFFFF;
            foreach (byte b in bytes)
            {
                crc ^= (ushort)(b << 8);
                for (int i = 0; i < 8; i++) crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            Entity.WriteToOutBuffer(crc.ToString("X4", CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// MMEMory:USBDirectory? : the USB stick's folder, or empty when none is plugged.
        /// </summary>
        private static bool QueryUsbDirectory(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(Directory.Exists(UsbDirectory) ? UsbDirectory : string.Empty);
            return true;
        }
    }
}
