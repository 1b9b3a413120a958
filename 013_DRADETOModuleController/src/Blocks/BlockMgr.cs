using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DRADETO.Core;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;

namespace DRADETO.Module.Controller.Blocks
{
    /// <summary>
    /// 插块库: the insert blocks, one profile file per block (named after it) in the folder
    /// UserData\Blocks.
    /// </summary>
    public static class BlockMgr
    {
        private const string Section = "Block";
        private const string Extension = ".config";

        private static string Folder
        {
            get { return Path.Combine(FilePath.UserData, "Blocks"); }
        }

        /// <summary>
        /// The names of the stored blocks, in name order.
        /// </summary>
        public static string[] GetFilesNames()
        {
            if (!Directory.Exists(Folder)) return new string[0];
            List<string> names = new List<string>();
            foreach (string file in Directory.GetFiles(Folder, "*" + Extension))
            {
                names.Add(Path.GetFileNameWithoutExtension(file));
            }
            names.Sort(StringComparer.CurrentCultureIgnoreCase);
            return names.ToArray();
        }

        /// <summary>
        /// The stored block of this name (an empty block when there is none).
        /// </summary>
        public static BlockStyle GetBlockStyle(string name)
        {
            iProfile profile = new iProfile(FileOf(name));
            BlockStyle block = new BlockStyle();
            block.Name = profile.GetValue(Section, "Name", name);
            block.Note = profile.GetValue(Section, "Note", string.Empty);
            long ticks;
            if (long.TryParse(profile.GetValue(Section, "Date", string.Empty), out ticks))
                block.Date = new DateTimeEx(new DateTime(ticks));
            block.CalPoints = ToFloats(profile.GetValue(Section, "CalPoints", string.Empty));
            block.Actuals = ToFloats(profile.GetValue(Section, "Actuals", string.Empty));
            return block;
        }

        /// <summary>
        /// Stores a block under its name (replacing one of the same name); false when it has no
        /// name or the file cannot be written.
        /// </summary>
        public static bool AddBlockStyle(BlockStyle block)
        {
            if (block == null || string.IsNullOrEmpty(block.Name)) return false;
            try
            {
                iProfile profile = new iProfile(FileOf(block.Name));
                profile.SetValue(Section, "Name", block.Name);
                profile.SetValue(Section, "Note", block.Note ?? string.Empty);
                profile.SetValue(Section, "Date", block.Date.DateTime.Ticks);
                profile.SetValue(Section, "CalPoints", ToText(block.CalPoints));
                profile.SetValue(Section, "Actuals", ToText(block.Actuals));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the stored block of this name.
        /// </summary>
        public static void DeleteBlock(string name)
        {
            string file = FileOf(name);
            if (File.Exists(file)) File.Delete(file);
        }

        private static string FileOf(string name)
        {
            return Path.Combine(Folder, name + Extension);
        }

        private static string ToText(float[] values)
        {
            List<string> parts = new List<string>();
            foreach (float v in values ?? new float[0])
            {
                parts.Add(v.ToString("R", CultureInfo.InvariantCulture));
            }
            return string.Join(";", parts.ToArray());
        }

        private static float[] ToFloats(string text)
        {
            if (string.IsNullOrEmpty(text)) return new float[0];
            string[] parts = text.Split(';');
            float[] values = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) values[i] = float.NaN;
            }
            return values;
        }
    }
}
