/*
 * Keeps running totals of operating time, controlling time and four temperature-band times, and
 * saves them to a text file. The totals live in the WorkingTime singleton, which loads them from
 * the file's last line when it is first used. TimeStatisticsLog.Start picks a tick method by
 * controller type and fires it every 5 seconds. Each tick adds 5 s to the applicable totals and,
 * every 60 ticks, appends a line of totals in hours. That line is the format the WorkingTime
 * constructor reads back, so totals carry over between runs. The controller type must be known
 * before either singleton is first used, because both the tick choice and the parsing depend on
 * it.
 */
using System;
using System.IO;
using System.Threading;
using DRADETO.Core;
using DRADETO.Module.Controller;

namespace DRADETO.UI.Base.Application
{
    #region TimeStatisticsLog

    public class TimeStatisticsLog
    {
        /// <summary>
        /// logTimes starts at this value, so the first tick writes a line straight away. After that
        /// a line is written every 60 ticks of 5 s, which is every 5 minutes.
        /// </summary>
        const int LogTriggerTimes = 60; //write a log when counting reaches this value.
        #region ConstantsFields

        private static TimeStatisticsLog _entity = null;
        private static object syncObject = new object();
        #endregion ConstantsFields

        #region Properties

        #region Entity
        /// <summary>
        /// Gets an TimeStatisticsLog entity.
        /// </summary>
        public static TimeStatisticsLog Entity
        {
            get
            {
                if (_entity == null)
                {
                    // Double-checked lock: the instance is created at most once. Creating it also
                    // creates the directory and an empty statistics file.
                    lock (syncObject) { if (_entity == null) _entity = new TimeStatisticsLog(); }
                }

                return _entity;
            }
        }
        #endregion Entity

        #endregion Properties

        #region Fields

        private Timer RunningTimeLogTimer = null;
        private int logTimes = LogTriggerTimes;//memory log
        /// <summary>
        /// Tick period in milliseconds. Each tick adds exactly this amount to the totals, whatever
        /// time has actually elapsed.
        /// </summary>
        private int statisticsInternel = 5000; //5s period of time
        #endregion Fields

        #region Construction

        /// <summary>
        /// Ensures the directory and the statistics file exist. The tick methods read the file's
        /// length before writing, and that read needs the file to be present.
        /// </summary>
        public TimeStatisticsLog()
        {
            //Make sure the data management directory exists.
            if (!Directory.Exists(FilePath.DataManagement))
            {
                Directory.CreateDirectory(FilePath.DataManagement);
            }
            //Make sure the log file is exist.
            if (!File.Exists(StatisticPath))
            {
                File.Create(StatisticPath).Close();
            }
        }
        #endregion
        #region Methods

        public void Start()
        {
            // Low-temperature single-zone equipment uses the low bands. Every other type uses the
            // high bands. The timer fires at once and then every 5 s.
            if (Controller.Entity.ControllerType == ControllerType.DRADETO_LowTemperatureSingleZoneEquip)
            {
                RunningTimeLogTimer = new Timer(RunningTimeLogTimer_TickLow, null, 0, statisticsInternel);//low temperature equipment
            }
            else //high temperature 
            {
                RunningTimeLogTimer = new Timer(RunningTimeLogTimer_TickHigh, null, 0, statisticsInternel);
            }
        }

        /// <summary>
        /// Low-temperature bands overlap because each test is independent. A reading of -40 adds 5
        /// s to Time1, Time2 and Time3; 30 adds to none; 150 adds only to Time4.
        /// </summary>
        private void RunningTimeLogTimer_TickLow(object sender)
        {
            try
            {
                WorkingTime.Entity.RunningTime += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                if (Controller.Entity.IsControlling)
                {
                    WorkingTime.Entity.ControlingTime += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }

                if (Controller.Entity.Livedata.Temperature < -39.0f)
                {
                    WorkingTime.Entity.Time1 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature < -29.0f)
                {
                    WorkingTime.Entity.Time2 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature < 25.0f)
                {
                    WorkingTime.Entity.Time3 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature >= 149.0f)
                {
                    WorkingTime.Entity.Time4 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }

                // Counts ticks since the last file write.
                logTimes++;
                if (logTimes >= LogTriggerTimes)
                {
                    try
                    {
                        // The size is checked before writing, so when the file passes 1 MiB it is
                        // recreated empty and this tick's line becomes its first line.
                        FileInfo fileInfo = new FileInfo(StatisticPath);
                        if (fileInfo.Length > Math.Pow(1024, 2))
                        {
                            File.Delete(StatisticPath);
                            File.Create(StatisticPath).Close();
                        }

                        //print info in the log file.now!
                        StreamWriter sw = new StreamWriter(StatisticPath, true);
                        sw.AutoFlush = true;
                        // Example line: the hour stamp followed directly by "Unit:Hour", then
                        // "#Run:1.5#Control:0.8#…", with six '#'-separated label:value fields in
                        // hours. WorkingTime recognises this layout by the word "Hour".
                        sw.WriteLine(string.Format("{0}#Run:{1}#Control:{2}#Below-39:{3}#Below-29:{4}#Below25:{5}#Over149:{6}",
                        DateTime.Now.ToString("yyyy-MM-dd-HH") + "Unit:Hour",
                        WorkingTime.Entity.RunningTime.TotalHours,
                        WorkingTime.Entity.ControlingTime.TotalHours,
                        WorkingTime.Entity.Time1.TotalHours,
                        WorkingTime.Entity.Time2.TotalHours,
                        WorkingTime.Entity.Time3.TotalHours,
                        WorkingTime.Entity.Time4.TotalHours));
                        sw.Close(); sw = null;
                    }
                    finally
                    {
                        // The counter resets even if the write throws, so a failed write is
                        // retried only after another 60 ticks.
                        logTimes = 0;
                    }
                }//if
            }
            catch (Exception) //ignore the exception
            { }
        }

        /// <summary>
        /// The high-temperature bands are nested thresholds. A reading of 600 adds to Time1, Time2
        /// and Time3 but not Time4, and anything below 252 adds to none.
        /// </summary>
        private void RunningTimeLogTimer_TickHigh(object sender)
        {
            try
            {
                WorkingTime.Entity.RunningTime += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                if (Controller.Entity.IsControlling)
                {
                    WorkingTime.Entity.ControlingTime += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }

                if (Controller.Entity.Livedata.Temperature >= 252.0f)
                {
                    WorkingTime.Entity.Time1 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature >= 498.0f)
                {
                    WorkingTime.Entity.Time2 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature >= 598.0f)
                {
                    WorkingTime.Entity.Time3 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }
                if (Controller.Entity.Livedata.Temperature >= 665.0f)
                {
                    WorkingTime.Entity.Time4 += new TimeSpan(0, 0, 0, 0, statisticsInternel);
                }

                logTimes++;
                if (logTimes >= LogTriggerTimes)
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(StatisticPath);
                        if (fileInfo.Length > Math.Pow(1024, 2))
                        {
                            File.Delete(StatisticPath);
                            File.Create(StatisticPath).Close();
                        }

                        //print info in the log file.now!
                        StreamWriter sw = new StreamWriter(StatisticPath, true);
                        sw.AutoFlush = true;
                        // Same layout as the low-temperature line, with over-threshold labels, so
                        // the same "Hour" parser reads it back.
                        sw.WriteLine(string.Format("{0}#Run:{1}#Control:{2}#Over252:{3}#Over498:{4}#Over598:{5}#Over665:{6}",
                        DateTime.Now.ToString("yyyy-MM-dd-HH") + "Unit:Hour",
                        WorkingTime.Entity.RunningTime.TotalHours,
                        WorkingTime.Entity.ControlingTime.TotalHours,
                        WorkingTime.Entity.Time1.TotalHours,
                        WorkingTime.Entity.Time2.TotalHours,
                        WorkingTime.Entity.Time3.TotalHours,
                        WorkingTime.Entity.Time4.TotalHours));
                        sw.Close(); sw = null;
                    }
                    finally
                    {
                        logTimes = 0;
                    }
                }//if
            }
            catch (Exception) //ignore the exception
            { }
        }

        #endregion Methods
        #region Constants
        /// <summary>
        /// Shared by both classes: TimeStatisticsLog writes here and the WorkingTime constructor
        /// reads here.
        /// </summary>
        public static string StatisticPath = string.Format("{0}//TimeStatistics.txt", FilePath.DataManagement);
        #endregion Constants
    }
    #endregion

    #region WorkingTime

    /// <summary>
    /// Holds the six running totals as TimeSpans, shared through Entity and incremented by the
    /// timer ticks.
    /// </summary>
    public class WorkingTime
    {
        #region ConstantsFields

        private TimeSpan runningTime = new TimeSpan(0);
        private TimeSpan controlingTime = new TimeSpan(0);

        private TimeSpan time1 = new TimeSpan(0);
        private TimeSpan time2 = new TimeSpan(0);
        private TimeSpan time3 = new TimeSpan(0);
        private TimeSpan time4 = new TimeSpan(0);


        private static WorkingTime _entity = null;
        private static object syncObject = new object();
        #endregion ConstantsFields

        #region Construction

        /// <summary>
        /// Loads the totals from the file's last line, choosing a parser by the first marker found:
        /// "Hour", then "Running", then "*". An empty file or a line with no marker leaves every
        /// total at zero.
        /// </summary>
        public WorkingTime()
        {
            try
            {
                //Read the statistical time from file when application startting up.
                if (File.Exists(TimeStatisticsLog.StatisticPath))
                {
                    StreamReader streamReader = new StreamReader(TimeStatisticsLog.StatisticPath);
                    string lineStr = string.Empty;
                    while (streamReader.Peek() > -1)
                    {
                        lineStr = streamReader.ReadLine();
                    }
                    streamReader.Close();
                    streamReader = null;

                    //analyze
                    string[] array;
                    if (Controller.Entity.ControllerType == ControllerType.DRADETO_LowTemperatureSingleZoneEquip) //low temperature equipment
                    {
                        // The '#' split gives seven parts. Part 0 is the stamp, and parts 1–6 are
                        // "Label:hours". For example "Run:1.5" becomes a RunningTime of 1.5 hours.
                        if (lineStr.Contains("Hour"))
                        {
                            array = lineStr.Split('#');
                            this.runningTime = TimeSpan.FromHours(double.Parse(array[1].Split(':')[1]));
                            this.controlingTime = TimeSpan.FromHours(double.Parse(array[2].Split(':')[1]));
                            this.time1 = TimeSpan.FromHours(double.Parse(array[3].Split(':')[1]));
                            this.time2 = TimeSpan.FromHours(double.Parse(array[4].Split(':')[1]));
                            this.time3 = TimeSpan.FromHours(double.Parse(array[5].Split(':')[1]));
                            this.time4 = TimeSpan.FromHours(double.Parse(array[6].Split(':')[1]));
                            return;
                        }
                        // A ';'-separated layout holding seconds. Here parts 0–3 go to running,
                        // controlling, Time2 and Time4, and Time1 and Time3 stay zero.
                        if (lineStr.Contains("Running"))
                        {

                            string[] arraySplit = lineStr.Split(';');
                            this.RunningTime = TimeSpan.FromSeconds(float.Parse(arraySplit[0].Split(':')[1]));
                            this.controlingTime = TimeSpan.FromSeconds(float.Parse(arraySplit[1].Split(':')[1]));
                            this.time2 = TimeSpan.FromSeconds(float.Parse(arraySplit[2].Split(':')[1]));
                            this.time4 = TimeSpan.FromSeconds(float.Parse(arraySplit[3].Split(':')[1]));
                            return;
                        }
                        // A '*'-separated layout whose parts 1–6 hold the six totals in days.
                        if (lineStr.Contains("*"))
                        {
                            array = lineStr.Split('*');
                            this.runningTime = TimeSpan.FromDays(double.Parse(array[1]));
                            this.controlingTime = TimeSpan.FromDays(double.Parse(array[2]));
                            this.time1 = TimeSpan.FromDays(double.Parse(array[3]));
                            this.time2 = TimeSpan.FromDays(double.Parse(array[4]));
                            this.time3 = TimeSpan.FromDays(double.Parse(array[5]));
                            this.time4 = TimeSpan.FromDays(double.Parse(array[6]));
                            return;
                        }
                    }
                    else //high temperature equipment
                    {
                        // High-temperature equipment reads the same three layouts. Only the
                        // "Running" mapping of parts differs.
                        if (lineStr.Contains("Hour"))
                        {
                            array = lineStr.Split('#');
                            this.runningTime = TimeSpan.FromHours(double.Parse(array[1].Split(':')[1]));
                            this.controlingTime = TimeSpan.FromHours(double.Parse(array[2].Split(':')[1]));
                            this.time1 = TimeSpan.FromHours(double.Parse(array[3].Split(':')[1]));
                            this.time2 = TimeSpan.FromHours(double.Parse(array[4].Split(':')[1]));
                            this.time3 = TimeSpan.FromHours(double.Parse(array[5].Split(':')[1]));
                            this.time4 = TimeSpan.FromHours(double.Parse(array[6].Split(':')[1]));
                            return;
                        }
                        if (lineStr.Contains("Running"))
                        {

                            // High-temperature mapping for the ';' layout: parts 0, 1 and 4 go to
                            // running, controlling and Time3. The other totals stay zero.
                            string[] arraySplit = lineStr.Split(';');
                            this.RunningTime = TimeSpan.FromSeconds(float.Parse(arraySplit[0].Split(':')[1]));
                            this.controlingTime = TimeSpan.FromSeconds(float.Parse(arraySplit[1].Split(':')[1]));
                            this.time3 = TimeSpan.FromSeconds(float.Parse(arraySplit[4].Split(':')[1]));
                            return;
                        }
                        if (lineStr.Contains("*"))
                        {
                            array = lineStr.Split('*');
                            this.runningTime = TimeSpan.FromDays(double.Parse(array[1]));
                            this.controlingTime = TimeSpan.FromDays(double.Parse(array[2]));
                            this.time1 = TimeSpan.FromDays(double.Parse(array[3]));
                            this.time2 = TimeSpan.FromDays(double.Parse(array[4]));
                            this.time3 = TimeSpan.FromDays(double.Parse(array[5]));
                            this.time4 = TimeSpan.FromDays(double.Parse(array[6]));
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
                File.Delete(TimeStatisticsLog.StatisticPath);
            }
        }
        #endregion
        #region Properties

        public TimeSpan RunningTime
        {
            get { return runningTime; }
            set { runningTime = value; }
        }

        public TimeSpan ControlingTime
        {
            get { return controlingTime; }
            set { controlingTime = value; }
        }

        public TimeSpan Time1
        {
            get { return time1; }
            set { time1 = value; }
        }

        public TimeSpan Time2
        {
            get { return time2; }
            set { time2 = value; }
        }

        public TimeSpan Time3
        {
            get { return time3; }
            set { time3 = value; }
        }

        public TimeSpan Time4
        {
            get { return time4; }
            set { time4 = value; }
        }

        /// <summary>
        /// Gets an WorkingTime entity.
        /// </summary>
        public static WorkingTime Entity
        {
            get
            {
                // The first access runs the constructor, which reads the file once. Later changes
                // to the file are not reloaded.
                if (_entity == null)
                {
                    lock (syncObject)
                    {
                        if (_entity == null)
                        {
                            _entity = new WorkingTime();
                        }
                    }
                }

                return _entity;
            }
        }

        #endregion Properties
    }
    #endregion
}
