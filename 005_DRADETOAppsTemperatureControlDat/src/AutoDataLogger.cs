/*
 * Collects caller-supplied strings in memory and writes them to a CSV file on a thread-pool timer.
 * The constructor opens the file and starts the timer at once. Add appends to the in-memory list,
 * and each tick or explicit Flush call writes every pending string, flushes the stream and empties
 * the list. One lock object serializes Add, Flush and Dispose, so a string added during a write
 * waits until the write finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    /// <summary>
    /// Auto data logger.
    /// </summary>
    internal sealed class AutoDataLogger : IDisposable
    {
        /// <summary>
        /// Write log delay.
        /// </summary>
        public const int INTERVAL_SECONDS = 20;

        #region Private Property Members
        private StreamWriter Writer
        {
            get;
            set;
        }
        #endregion

        #region Public Property Members
        /// <summary>
        /// Gets the buffered values strings.
        /// </summary>
        public List<string> Buffer
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets logger data file full path.
        /// </summary>
        public string DataFileFullPath
        {
            get;
            private set;
        }
        #endregion

        Timer WriteTimer = null;
        Object syncObj = new Object();

        static AutoDataLogger()
        {
            // Runs once, before the class is first used, so each instance can open its file in the
            // data folder without checking for the folder.
            if (!Directory.Exists(TemControlDataManager.DATAFILE_PATH))
            {
                Directory.CreateDirectory(TemControlDataManager.DATAFILE_PATH);
            }
        }

        /// <summary>
        /// Instance creator method.
        /// </summary>
        /// <param name="fileName">Data file descriptive name.</param>
        public AutoDataLogger(string fileName)
        {
            // For a fileName of run1, the path becomes the data folder, a backslash, then
            // run1.csv.
            DataFileFullPath = String.Format("{0}\\{1}.csv", TemControlDataManager.DATAFILE_PATH, fileName);

            // FileMode.Create truncates any existing file of the same name, and UnicodeEncoding
            // writes UTF-16 text.
            Writer = new StreamWriter(File.Open(DataFileFullPath, FileMode.Create, FileAccess.Write), new UnicodeEncoding());

            Buffer = new List<string>(60);

            // A due time of 0 runs the first tick immediately, then every INTERVAL_SECONDS * 1000
            // = 20000 ms on a thread-pool thread.
            WriteTimer = new System.Threading.Timer(WriteTimer_Tick, null, 0, INTERVAL_SECONDS * 1000);
        }

        /// <summary>
        /// Adds values string to buffer.
        /// </summary>
        /// <param name="values">Values string to add.</param>
        public void Add(string values)
        {
            lock (syncObj)
            {
                // Strings are written exactly as given, with no separator added, so callers supply
                // their own line endings.
                Buffer.Add(values);
            }
        }

        private void WriteTimer_Tick(object state)
        {
            Flush();
        }

        /// <summary>
        /// Flush logger buffer to disk.
        /// </summary>
        public void Flush()
        {
            if (Buffer.Count > 0)
            {
                lock (syncObj)
                {
                    if (Writer != null && Buffer.Count > 0)
                    {
                        // Pausing the timer stops new ticks from queueing against the lock while
                        // the strings are written.
                        WriteTimer.Change(Timeout.Infinite, Timeout.Infinite);

                        for (int i = 0; i < Buffer.Count; i++)
                        {
                            Writer.Write(Buffer[i]);
                        }

                        Writer.Flush();

                        Buffer.Clear();

                        // A due time of 0 fires a tick at once, which finds the list empty unless
                        // Add ran meanwhile; ticks then resume every 20 seconds.
                        WriteTimer.Change(0, INTERVAL_SECONDS * 1000);
                    }
                }
            }
        }

        /// <summary>
        /// Class destructor.
        /// </summary>
        ~AutoDataLogger()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases all unmanaged resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        /// <summary>
        /// Only an explicit Dispose call (disposing true) touches the timer and writer, and the
        /// finalizer path skips them. Either path marks the instance disposed, so repeat calls do
        /// nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    lock (syncObj)
                    {
                    if (WriteTimer != null)
                    {
                        WriteTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        WriteTimer.Dispose();
                        WriteTimer = null;
                    }

                    if (Writer != null)
                    {
                        Writer.Close();
                        Writer = null;
                    }
                    }
                }
            }
            this.disposed = true;
        }
    }
}
