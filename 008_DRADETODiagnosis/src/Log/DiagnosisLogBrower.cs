/*
 * Opens an existing diagnosis log file for reading, either forward line by line or backward one
 * line per call from the end, and turns a text line into a DiagnosisLog. The file is opened with
 * read-write sharing so it can be browsed while a DiagnosisLogger still holds it open for
 * appending. Backward reading keeps its own position as a negative offset from the end and works
 * on the raw bytes of the underlying stream rather than through the reader.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;

namespace DRADETO.Diagnosis.Log
{
    public class DiagnosisLogBrower
        : IDisposable
    {
        const int BUFFERSIZE = 1024 * 4;
        StreamReader _Reader = StreamReader.Null;
        byte[] _Buffer = new byte[BUFFERSIZE];
        string _FileName = string.Empty;
        int _CurrentLineNumber = 0;
        bool disposed = false;

        #region Public Members...
        public string FileName
        {
            get
            {
                return _FileName;
            }
        }

        public int CurrentLineNumber
        {
            get
            {
                return _CurrentLineNumber;
            }
            set
            {
                _CurrentLineNumber = value;
            }
        }

        /// <summary>
        /// Releases all resources used by this <see cref="DiagnosisLogBrower"/>.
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

                if (_Reader != StreamReader.Null)
                {
                    _Reader.Close();
                    _Reader.Dispose();
                    _Reader = StreamReader.Null;
                }

                _FileName = string.Empty;
            }

            disposed = true;
        }

        ~DiagnosisLogBrower()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
        #endregion
        
        #region Constructors...
        private DiagnosisLogBrower() { }
        internal DiagnosisLogBrower(string fileName)
        {
            // A missing file leaves FileName empty and the reader as StreamReader.Null, so
            // ReadLine returns null at once.
            if (File.Exists(fileName))
            {
                _FileName = fileName;
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                _Reader = new StreamReader(fs);
            }
        }
        #endregion

        /// <summary>
        /// Checks whether a line has the format of a log entry.
        /// </summary>
        public bool TryParse(string line, out DiagnosisLog log)
        {
            log = null;
            if (string.IsNullOrEmpty(line))
                return false;
            // Fields are separated by character 160, as DiagnosisLogger.InternalFormat writes
            // them; text that itself contains that character splits into extra fields.
            string[] logProperty = line.Split(Convert.ToChar(160));//把一行按字符160分开，返回字符串数组
            // Four fields are the minimum (time, code, message, causes); the solution is optional.
            if (logProperty != null && logProperty.Length >= 4)//至少4个
            {

                try
                {
                    DateTime t = DateTime.Parse(logProperty[0].ToString(), DateTimeFormatInfo.InvariantInfo);
                    ushort level = (ushort)int.Parse(logProperty[1].ToString());
                    log = new DiagnosisLog(t, level, logProperty[2], logProperty[3], logProperty.Length > 4 ? logProperty[4] : string.Empty);
                    return true;
                }
                catch
                {
                    // If either the time or the code fails to parse, the result is false and log
                    // stays null.
                    return false;
                }
            }
            return false;
        }

        public string ReadLine()
        {
            return _Reader.ReadLine();
        }

        /// <summary>
        /// Reads the previous line.
        /// </summary>
        public string ReverseReadLine()
        {
            // Once the offset has passed the start of the file, every further call returns null,
            // as does a call on an empty file.
            if (-_OffsetFromEnd >= _Reader.BaseStream.Length)
            {
                return null;
            }

            int count = 0;
            _Reader.BaseStream.Seek(_OffsetFromEnd, SeekOrigin.End);

            int c = 0;
            if (_OffsetFromEnd == 0)
            {
                _OffsetFromEnd -= 1;
                _Reader.BaseStream.Seek(_OffsetFromEnd, SeekOrigin.End);
            }
            // Walks backward one byte at a time. A newline ends the line only after at least one
            // content byte has been counted, so the newline closing the line and any CR are
            // skipped. For ab\ncd\n the first call skips the final newline, counts d and c, stops
            // on the newline after b and returns cd. The second call runs to the file start and
            // returns ab, and a third call returns null.
            while ((c = _Reader.BaseStream.ReadByte()) != '\n'
                || count == 0)
            {
                if (c != '\r' && c != '\n')
                    count++;

                _OffsetFromEnd -= 1;
                if (-_OffsetFromEnd > _Reader.BaseStream.Length)
                {
                    // Running past the start means the first line has been reached, so reading
                    // resumes at byte 0.
                    _Reader.BaseStream.Seek(0, SeekOrigin.Begin);
                    break;
                }
                _Reader.BaseStream.Seek(_OffsetFromEnd, SeekOrigin.End);
            }

            // The read starts just after the newline that ReadByte consumed, and count is in
            // bytes, so a multi-byte UTF-8 character is decoded whole.
            byte[] buffer = new byte[count];
            _Reader.BaseStream.Read(buffer, 0, buffer.Length);

            return Encoding.UTF8.GetString(buffer, 0, count);
        }

        // Internal Members...
        int _OffsetFromEnd = 0;
    }
}
