/*
 * Appends diagnosis entries as lines of fields separated by character 160 to log.txt in one
 * directory. When appending is on, it rolls that file by size into log1.txt, log2.txt and so on up
 * to the file count, reusing the slots in turn. The current slot number lives in
 * SystemSettings.NotificationRollBackupIndex and the lock object is static, so every logger
 * instance shares both. Each line is flushed as it is written, and Clear deletes the directory and
 * starts an empty log.txt.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using DRADETO.Diagnosis.Log;
using DRADETO.Core;
using DRADETO.Core.Settings;

namespace DRADETO.Diagnosis.Log
{
    public class DiagnosisLogger
        : IDisposable
    {
        private string _fileName = string.Empty;
        protected StreamWriter _Writer = StreamWriter.Null;
        private bool disposed = false;
        protected bool _isAppend = false;
        /// <summary>
        /// The four-argument constructor replaces these defaults; the single-file constructor keeps
        /// them.
        /// </summary>
        protected int _fileNum = 2;             //默认记录2个日志文件。
        protected long _fileSize = 1024 * 100;  //默认日志每个文件的尺寸（字节为单位）
        protected string _fileDir = string.Format(@"{0}\SelfCheck", FilePath.Profiles);

        public string FileName
        {
            get
            {
                return _fileName;
            }
        }

        /// <summary>
        /// Releases all resources used by this <see cref="DiagnosisLogger"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases files and, optionally, managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <b>true</b> to release both managed and unmanaged resources.
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (_Writer != null && _Writer != StreamWriter.Null)
                {
                    _Writer.Close();
                    _Writer.Dispose();
                    _Writer = StreamWriter.Null;
                }
                _fileName = string.Empty;
            }

            disposed = true;
        }

        ~DiagnosisLogger()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }


        private DiagnosisLogger()
        {
        }
        /// <summary>
        /// create a diagnosis log instance.
        /// </summary>
        internal DiagnosisLogger(string fileName)
        {
            _fileName = fileName;

            // create directory
            int index = fileName.LastIndexOf("\\");
            // Only the part before the last backslash is taken as the directory, so a bare file
            // name creates none.
            if (index != -1)
            {
                string directory = fileName.Substring(0, index);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }

            // create file
            if (File.Exists(fileName))
            {
                FileInfo systemctlProfileReader = new FileInfo(fileName);
                // A read-only log file is made writable first, since opening a writer on it would
                // otherwise fail.
                if ((systemctlProfileReader.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    systemctlProfileReader.Attributes = systemctlProfileReader.Attributes & ~FileAttributes.ReadOnly;
                }
            }
            _Writer = new StreamWriter(fileName, true, Encoding.UTF8);
            _Writer.AutoFlush = true;
        }

        internal DiagnosisLogger(string fileDir, int fileNum, long fileSize, bool isAppend)
        {
            // A stored slot number at or beyond the file count (for example 3 when fileNum is 2)
            // restarts at 0, so the next roll goes to log1.txt.
            if (SystemSettings.NotificationRollBackupIndex >= fileNum) //保存的Log文件个数
                SystemSettings.NotificationRollBackupIndex = 0;
            _isAppend = isAppend;
            _fileNum = fileNum;
            _fileSize = fileSize;
            _fileDir = fileDir;

            if (!Directory.Exists(fileDir))
                Directory.CreateDirectory(fileDir);
            string fileName = string.Format(@"{0}\log.txt", fileDir);
            _fileName = fileName;
            if (File.Exists(fileName))
            {
                FileInfo systemctlProfileReader = new FileInfo(fileName);
                if ((systemctlProfileReader.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    systemctlProfileReader.Attributes = systemctlProfileReader.Attributes & ~FileAttributes.ReadOnly;
                }
            }

            // UTF8Encoding() writes no byte order mark, unlike the Encoding.UTF8 that the
            // single-file constructor and Clear use.
            Encoding encoding = new UTF8Encoding();
            _Writer = new StreamWriter(fileName, true, encoding);
            _Writer.AutoFlush = true;

        }

        /// <summary>
        /// Writes the time as yyyy-MM-dd HH:mm:ss in the invariant culture, followed by code,
        /// message, causes and solution; null text gives an empty field.
        /// </summary>
        protected virtual string InternalFormat(DateTime dt, ushort code, string msg, string causes, string solution)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(dt.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
            sb.Append(Convert.ToChar(160));

            sb.Append(code);
            sb.Append(Convert.ToChar(160));

            sb.Append(msg);
            sb.Append(Convert.ToChar(160));

            sb.Append(causes);
            sb.Append(Convert.ToChar(160));

            sb.Append(solution);
            return sb.ToString();
        }

        public virtual void LogFunc(DiagnosisLog fLog)
        {
            // The size check, a possible roll and the write happen under one lock, so a roll
            // cannot close the writer while another thread writes.
            lock (objlock)
            {
                // Without append mode, log.txt is never rolled and keeps growing.
                if (_isAppend)
                    AppendFile();
                _Writer.WriteLine(InternalFormat((DateTime)fLog.Datetime, fLog.ErrorCode, fLog.ErrorMsg
                , fLog.ErrorCauses, fLog.ErrorSolution));
            }
        }

        public void Clear()
        {
            lock (objlock)
            {
                _Writer.Close();
                _Writer.Dispose();
                // Deleting the directory removes log.txt and every rolled file, and the new
                // log.txt is opened with append false.
                if (Directory.Exists(_fileDir)) Directory.Delete(_fileDir, true);
                if (!Directory.Exists(_fileDir)) Directory.CreateDirectory(_fileDir);
                _fileName = string.Format(@"{0}\log.txt", _fileDir);
                _Writer = new StreamWriter(_fileName, false, Encoding.UTF8);
                _Writer.AutoFlush = true;
            }
        }

        protected void AppendFile()
        {
            FileInfo fi = new FileInfo(_fileName);
            // The size is checked before writing, so log.txt can exceed _fileSize by one entry.
            // With 102400, a write that takes it from 102380 to 102480 bytes stands, and the roll
            // happens on the next call.
            if (fi.Length >= _fileSize)
            {
                // Slot numbers run from 1 to _fileNum: with _fileNum 3 and a stored 3, the number
                // resets to 0 and is raised to 1, so log1.txt is replaced next.
                if (SystemSettings.NotificationRollBackupIndex <= _fileNum)
                {
                    if (SystemSettings.NotificationRollBackupIndex >= _fileNum) 
                        SystemSettings.NotificationRollBackupIndex = 0;
                    
                    SystemSettings.NotificationRollBackupIndex++;
                    string name = string.Format(@"{0}\log{1}.txt", _fileDir, SystemSettings.NotificationRollBackupIndex);
                    // The target slot is deleted first because MoveTo does not overwrite an
                    // existing file.
                    if (File.Exists(name))
                        File.Delete(name);
                    // The writer holds log.txt open, so it is closed before the move.
                    _Writer.Close();
                    try
                    {
                        fi.MoveTo(name);
                    }
                    catch (IOException)
                    {
                        // log.txt is still in use elsewhere; entries go on at its end and the roll is tried again later.
                        SystemSettings.NotificationRollBackupIndex--;
                    }
                    Encoding encoding = new UTF8Encoding(false);
                    // log.txt is reopened for the following entries; after a move it starts empty.
                    _Writer = new StreamWriter(_fileName, true, encoding);
                    _Writer.AutoFlush = true;
                }
            }
        }

        /// <summary>
        /// Because the lock is static, the user and factory loggers write and roll one at a time.
        /// </summary>
        static Object objlock = new Object();
    }
}
