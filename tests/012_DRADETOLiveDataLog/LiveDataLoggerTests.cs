/*
 * Starts the live-data logger on a fresh temporary folder and waits up to ten seconds for its
 * dated file to hold a header and at least one row. It then checks the header's first columns and
 * that the row has as many fields as the header. Uninitialize runs in the finally block, so the
 * logger stops even when an assert fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DRADETO.LiveDataLog;
using Xunit;

namespace Tests.LiveDataLog
{
    public class LiveDataLoggerTests
    {
        [Fact]
        public void LiveDataRowsAreWrittenUnderTheHeader()
        {
            string dir = Path.Combine(Path.GetTempPath(), "livedata-" + Guid.NewGuid().ToString("N"));
            LiveDataLogger.Initialize(dir);
            try
            {
                // The file name comes from the same helper the logger uses, applied to the current
                // date.
                string file = Path.Combine(dir, LiveDataLogFileManager.GetDateFileNameWithExtension(DateTime.Now));
                Stopwatch watch = Stopwatch.StartNew();
                while (Lines(file).Length < 2 && watch.Elapsed.TotalSeconds < 10) Thread.Sleep(100);
                string[] lines = Lines(file);
                Assert.True(lines.Length >= 2);
                Assert.StartsWith("TIME,STATUS,CONFIG,TARGET_T,", lines[0]);
                // The row has the time and one value per column after it.
                Assert.Equal(lines[0].Split(',').Length, lines[1].Split(',').Length);
            }
            finally
            {
                LiveDataLogger.Uninitialize();
            }
        }

        private static string[] Lines(string file)
        {
            // A file not yet created yields no lines, so the wait loop keeps polling instead of
            // throwing.
            if (!File.Exists(file)) return new string[0];
            // FileShare.ReadWrite lets the test read while the logger still has the file open for
            // writing.
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(fs))
            {
                // RemoveEmptyEntries drops the empty piece after the last line break, so a header
                // alone counts as one line.
                return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
        }
    }
}
