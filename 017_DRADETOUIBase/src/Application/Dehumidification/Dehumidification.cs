/*
 * Records when this application runs on high-temperature dual-zone equipment and, at start-up,
 * offers a dehumidification test if at least 90 days have passed since the last recorded run.
 * StartLogOperationTimeTimer reads the last hour stamp from a time file and works out how many
 * days old it is. It may show a prompt and the test form, and it appends the outcome to a second
 * log file. It then starts a two-hourly timer whose callback appends fresh stamps to the time
 * file, so each later start measures from the last time the application ran. Both files are
 * emptied once they pass 1 MiB.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using SelreFen.IO.Log;

namespace DRADETO.UI.Base.Application.Dehumidification
{
    public class Dehumidification
    {
        #region Constants and Fields

        private static Dehumidification _entity = null;
        private static object syncObject = new object();

        private System.Threading.Timer logTimer = null;
        /// <summary>
        /// Timer period in milliseconds: 7,200,000 ms is 2 hours. Each tick appends one hour stamp.
        /// </summary>
        private int logInternel = 7200000;//2 Hour flush

        /// <summary>
        /// All three paths sit in one folder under the profiles path. The .temp file holds one
        /// "yyyy-MM-dd-HH" stamp per line, and the .txt file holds one outcome line per prompt.
        /// </summary>
        private string dehumidificationDirParh = string.Format("{0}\\Dehumidification", FilePath.Profiles);   
        private string dehumidificationlogTimePath = string.Format("{0}\\Dehumidification\\DehumidificationTime.temp", FilePath.Profiles);   
        private string dehumidificationlogExePath = string.Format("{0}\\Dehumidification\\DehumidificationLog.txt", FilePath.Profiles);   
        #endregion Constants and Fields

        #region Constructors

        public Dehumidification()
        {
        }
        #endregion
        public static Dehumidification Entity
        {
            get
            {
                // The lazy instance is created at most once under the lock. The second null check
                // stops two threads that both passed the first check from each creating an
                // instance.
                if(_entity==null)
                {
                    lock (syncObject) 
                    { 
                        if(_entity==null)
                        {
                            _entity = new Dehumidification();
                        }
                    }
                }

                return _entity;
            }
        }

        public void StartLogOperationTimeTimer()
        {
            Thread.Sleep(2000);
            // Every controller type other than high-temperature dual-zone returns here after the 2
            // s wait, so no files, prompt or timer are created for it.
            if(Controller.Entity.ControllerType!= ControllerType.DRADETO_HighTemperatureDualZoneEquip)
                return;

            LogHelper.WriteInfo(typeof(Dehumidification), "Dehumidification Start!");

            // The folder and both files are created empty so that the reader below and the later
            // appends always find an existing file.
            if (!Directory.Exists(dehumidificationDirParh))
                Directory.CreateDirectory(dehumidificationDirParh);

            if (!File.Exists(dehumidificationlogTimePath))
               File.Create(dehumidificationlogTimePath).Close();
            if (!File.Exists(dehumidificationlogExePath))
                File.Create(dehumidificationlogExePath).Close();

            StreamReader streamReader = new StreamReader(dehumidificationlogTimePath);
            string laseTime = string.Empty;
            // The whole file is read but only the last line is kept. An empty file leaves laseTime
            // empty.
            while (streamReader.Peek() > -1)
            {
                laseTime = streamReader.ReadLine();
            }

            streamReader.Close();
            streamReader = null;

            double span = 0.0;
            try
            {
                if (laseTime != string.Empty)
                {
                    // Stamps are "yyyy-MM-dd-HH", so splitting on '-' gives four parts, and only
                    // year, month and day are used. The span is therefore counted from midnight of
                    // that day: a stamp taken 95 days ago yields a little over 95.
                    string[] timeArray = laseTime.Split('-');
                    int year = int.Parse(timeArray[0]);
                    int month = int.Parse(timeArray[1]);
                    int day = int.Parse(timeArray[2]);
                  
                    DateTime lastSatrtTime = new DateTime(year, month, day);
                    span = Math.Abs((DateTime.Now - lastSatrtTime).TotalDays);
                }
                else
                {
                    span = 0.0;
                }
            }
            catch 
            {
                span = 0.0;
            }
            finally 
            {
                // The finally block means the prompt check and the timer start still run after a
                // parse failure.
                LogHelper.WriteInfo(typeof(Dehumidification), "Dehumidification span " + span.ToString());

                // The prompt appears only when span is 90 days or more. While the application
                // runs, the timer below keeps the newest stamp at most 2 hours old.
                if (span >= 90)
                {
                    bool skipTest = false;
                    DateTime curTime = DateTime.Now;
                    // Yes opens the test form modally and takes its isSkipTest flag after it
                    // closes. No counts as a skipped test.
                    if (DialogResult.Yes == IMessageBox.Show(
                            StringsManager.GetString("DRADETO_Applications_DehumidificationTip"),
                            StringsManager.GetString("DRADETO_Applications_Dehumidification"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.None, true))
                    {
                        LogHelper.WriteInfo(typeof(Dehumidification), "Dehumidification Test Start ");
                        DehumidificationForm dehumidificationForm = new DehumidificationForm(0);
                        dehumidificationForm.ShowDialog();
                        LogHelper.WriteInfo(typeof(Dehumidification), "Dehumidification Test Over ");
                        skipTest = dehumidificationForm.isSkipTest;
                        dehumidificationForm.Dispose();
                    }
                    else
                    {
                        skipTest = true;
                    }
                    // The outcome line holds the old stamp, the hour the prompt appeared, the hour
                    // it was finished and the skip flag.
                    LogTestStatus(string.Format("LatTime:{0}    StartTime:{1}    CurrentTime:{2}    SkipTest:{3}",laseTime,curTime.ToString("yyyy-MM-dd-HH"),DateTime.Now.ToString("yyyy-MM-dd-HH"),skipTest?"True":"False"));
                    
                }
                
                // A due time of 0 writes a stamp for the current hour at once, so the next start
                // measures from this run.
                logTimer = new System.Threading.Timer(logTimer_CallBack, null, 0, logInternel);
            }
        }

        public void LogTestStatus(string value)
        {
            // Appends one line, then checks the size. Above 1 MiB (1,048,576 bytes) the file is
            // recreated empty, which also drops the line just written.
            StreamWriter sw = new StreamWriter(dehumidificationlogExePath, true);
            sw.AutoFlush = true;
            sw.WriteLine(value);
            sw.Close(); sw = null;
            FileInfo fileInfo = new FileInfo(dehumidificationlogExePath);
            if (fileInfo.Length > Math.Pow(1024, 2))
            {
                File.Delete(dehumidificationlogExePath);
                File.Create(dehumidificationlogExePath).Close();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every 2 hours. Any I/O exception is logged and not
        /// rethrown, so the timer keeps firing.
        /// </summary>
        private void logTimer_CallBack(object status)
        {
            try
            {
                StreamWriter sw = new StreamWriter(dehumidificationlogTimePath, true);
                sw.AutoFlush = true;
                sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd-HH"));
                LogHelper.WriteInfo(typeof(Dehumidification), "Dehumidification Log Time:" + DateTime.Now.ToString("yyyy-MM-dd-HH"));
                sw.Close(); sw = null;
                FileInfo fileInfo = new FileInfo(dehumidificationlogTimePath);
                if (fileInfo.Length > Math.Pow(1024, 2))
                {
                    File.Delete(dehumidificationlogTimePath);
                    File.Create(dehumidificationlogTimePath).Close();
                }
        }
            catch (Exception e)
            {
                LogHelper.WriteInfo(typeof(Dehumidification), e.Message + e.StackTrace);
            }
        }
    }


}
