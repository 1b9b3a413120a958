/*
 * A background thread samples the controller's live data every five seconds, builds one
 * comma-separated row, and appends it with a time-of-day stamp to a CSV file named after the date.
 * LiveDataLogger owns the shared static writer and a running size count. Log switches to another
 * file when that count passes MAX_FILE_SIZE_BYTES or when the date differs from StartLogTime.
 * LiveDataLogFileManager chooses the file: it reuses today's bare-date file while it is under the
 * limit, and otherwise shifts the day's files to numbered names and opens a fresh bare-date file.
 * Initialize must run first, because it prepares and prunes the directory before the writer and
 * thread exist; Uninitialize closes the writer and stops the thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using SelreFen.OS;
using DRADETO.Module.Controller;

namespace DRADETO.LiveDataLog
{
    public class LiveDataLogger
    {
        /// <summary>
        /// Shared by the daemon thread and any direct caller of Log. Null means logging is off, and
        /// Log writes nothing while it is null.
        /// </summary>
        static StreamWriter m_Writer;
        public static StreamWriter Writer
        {
            get { return m_Writer; }
            set { m_Writer = value; }
        }

        /// <summary>
        /// Running estimate of the current file's length. It is seeded from the real file length
        /// when a writer opens and grows by each data row's character count; a value of zero makes
        /// Log write the header row first.
        /// </summary>
        static long m_FileSize;
        static long FileSize
        {
            get { return m_FileSize; }
            set { m_FileSize = value; }
        }

        #region Initialize & Uninitialize Functions

        // Log 디렉토리를 초기화 - CSV Writer를 생성하고 StartDaemon 
        public static void Initialize(string logDirectoryPath)
        {
            // Set before the file manager runs so that the first date-change check in Log compares
            // against the day logging started.
            LiveDataLogFileManager.StartLogTime = DateTime.Now;  // 처음 시작하는 날짜를 기록해 둔다.

            LiveDataLogFileManager.Initialize(logDirectoryPath);

            // If creating or pruning the directory threw, Initialized stays false, no thread
            // starts and Writer stays null, so Log does nothing.
            if (LiveDataLogFileManager.Initialized)
            {
                InitializeWriter();
                StartDaemon();
            }
            else
            {
                Writer = null;
            }
        }

        // VM이 처음 시작하거나, 파일이 5MB를 넘었을때, 다른날짜로 넘어갔을때 새로운 파일을 생성한다.
        private static void InitializeWriter()
        {
            // Any failure here leaves Writer null and FileSize 0, and later Log calls then skip
            // writing entirely.
            try
            {
                // 만일 이전 Writer가 있으면,
                if (Writer != null)
                {
                    // 닫아준다.
                    Writer.Close();
                    // The old handle must be released before GetCurrentWriter runs, because a
                    // roll-over may rename this same file.
                    Writer = null;
                }

                string writeFileName;

                // 새로운 Writer를 할당한다.
                Writer = LiveDataLogFileManager.GetCurrentWriter(DateTime.Now, out writeFileName);
                // Flushing every line keeps the on-disk length current, so a later reopen reads an
                // accurate size.
                Writer.AutoFlush = true;
                // Reopening a non-empty file for today keeps counting from its real length, so no
                // second header is written into it.
                FileSize = new FileInfo(writeFileName).Length;
            }
            catch
            {
                Writer = null;
                FileSize = 0;
            }
        }

        // Log 디렉토리 추적 관리 및 CSV Writer 해제
        public static void Uninitialize()
        {
            if (Writer != null)
            {
                Writer.Close();
                Writer = null;
            }

            StopDaemon();
        }
        #endregion

        #region Log Daemon

        // 로그 쓰기 Thread
        static Thread tRunning = null;

        // 로그를 5초 단위로 쓰기 쓰레드를 생성한다.
        static void StartDaemon()
        {
            // Guards against a second logging thread if Initialize is called again.
            if (tRunning == null)
            {
                tRunning = new Thread(new ThreadStart(OnRunning));
                // A background thread does not keep the process alive at exit.
                tRunning.IsBackground = true;
                tRunning.Start();
            }
        }

        // 로그 쓰기 쓰레드를 종료한다.
        static void StopDaemon()
        {
            try
            {
                if (tRunning != null)
                {
                    // Abort is followed by a wait of at most 100 ms; any exception is ignored and
                    // the field is cleared so StartDaemon can start a new thread.
                    tRunning.Abort();
                    tRunning.Join(100);
                }
            }
            catch
            {
            }
            finally
            {
                tRunning = null;
            }
        }

        // 로그 쓰기를 위한 쓰레드
        static void OnRunning()
        {
            // 5초안에 수행하는 동작이면, 남은 시간 만큼 Thread을 Sleep시킨다.

            const int SLEEP_TIME = 5 * 1000;

            // The controller instance is fetched once, but the live-data snapshot is read again on
            // every pass.
            Controller controller = Controller.Entity;
            while (true)
            {
                // Tick counts are in milliseconds and are used only to measure how long this pass
                // took.
                int startTag = Native.GetTickCount();

                StringBuilder builder = new StringBuilder();
                LiveData livedata = controller.Livedata;
                // Each field ends with a comma, and the 26 fields follow the same order as the
                // header columns after TIME in Log.
                builder.AppendFormat("{0},", livedata.Status);  // STATUS
                builder.AppendFormat("{0},", livedata.MeasureConfig);  // CONFIG
                builder.AppendFormat("{0:f2},", Controller.Entity.TargetValueCelsius);  // TARGET_T
                builder.AppendFormat("{0},", Controller.Entity.IsStabled);  // IsStable
                builder.AppendFormat("{0:f3},", livedata.IntRefTemperature);  // Tint2
                builder.AppendFormat("{0:f3},", livedata.IntRefUserTemperatureRaw);  // Tint1 :: Raw값 적재! (V3 전용)
                builder.AppendFormat("{0:f3},", livedata.DiffTemperature);  // Tdiff
                builder.AppendFormat("{0:f3},", livedata.ExtRefTemperature);  // ExtRef
                builder.AppendFormat("{0:f3},", LiveData.CalibrationData.ResistanceRaw);  // ResistanceRaw
                builder.AppendFormat("{0:f2},", livedata.EnvironmentTemperature);  // EnvironmentTemp
                builder.AppendFormat("{0:f2},", livedata.BarometicPressure);  // Atmosphere
                builder.AppendFormat("{0:f2},", livedata.LowLevelOutput);  // UnderOutput
                builder.AppendFormat("{0:f2},", livedata.MiddleLevelOutput);  // MiddleOutput
                builder.AppendFormat("{0:f2},", livedata.HighLevelOutput);  // UpperOutput
                builder.AppendFormat("{0:f2},", livedata.FanOutput);  // FanOutput
                builder.AppendFormat("{0:f2},", livedata.FanSpeed);  // FanSpeed
                builder.AppendFormat("{0:f2},", livedata.AirValveOpening);  // AirValveOpening
                builder.AppendFormat("{0:f2},", livedata.ExceptionData);  // FaultFlag
                // A plain string ignores the numeric format, so this column always holds the text
                // null.
                builder.AppendFormat("{0:f2},", "null");//ACFanSpeed
                builder.AppendFormat("{0:f3},", LiveData.ControlRelatedData.SupplyVoltage);  // SupplyVoltage
                builder.AppendFormat("{0:f3},", LiveData.ControlRelatedData.SupplyCurrent);  // SupplyCurrent
                builder.AppendFormat("{0:f3},", Controller.Entity.CtrlOptions.StabilityToleranceCelsius); // StabilityToleranceCelsius
                builder.AppendFormat("{0:f3},", Controller.Entity.CtrlOptions.StabilizationDwellMinutes); // StabilizationDwellMinutes
                builder.AppendFormat("{0:f3},", Controller.Entity.CtrlOptions.TargetToleranceCelsius); // TargetToleranceCelsius
                builder.AppendFormat("{0:f3},", Controller.Entity.CtrlOptions.SlewRatePerMintue); // SlewRatePerMintue
                builder.AppendFormat("{0:f3},", LiveData.DiagnosisData.PCBTemperature); // PCBTemperature
                // Passed as a single value, so Log writes the time stamp, a comma, and then this
                // row.
                Log(builder.ToString());

                int elapsed = Native.GetTickCount() - startTag;
                int needSleep = SLEEP_TIME - elapsed;
                // When a pass overruns, the sleep is stretched to the next multiple of five
                // seconds. For example, elapsed 12000 gives needSleep -7000, then overCountToRound
                // 1, then -7000 + 2*5000 = 3000, so the next pass begins 15 s after this one
                // started.
                if (needSleep < 0)
                {
                    int overCountToRound = -needSleep / SLEEP_TIME;
                    needSleep += ((overCountToRound) + 1) * SLEEP_TIME;
                }
                Thread.Sleep(needSleep);
            }
        }
        #endregion

        #region Log Write Function
        /// <summary>
        /// The size and date checks run before writing, so the row that triggers a roll-over lands
        /// in the new file.
        /// </summary>
        public static void Log(params string[] values)
        {
            if (Writer != null)
            {
                // 파일의 사이즈가 5Mb 이상이면, 다른 파일을 생성해 준다.
                if (FileSize > LiveDataLogFileManager.MAX_FILE_SIZE_BYTES)
                {
                    InitializeWriter();
                }

                // 날짜가 바꼈을때 다른 파일을 생성해 준다.
                if (DateTime.Now.Date.Equals(LiveDataLogFileManager.StartLogTime.Date) == false)
                {
                    // StartLogTime is updated before reopening so the switch happens once per day,
                    // and GetCurrentWriter receives the new date.
                    LiveDataLogFileManager.StartLogTime = DateTime.Now;
                    InitializeWriter();
                }

                // InitializeWriter may have failed during a roll-over and left Writer null.
                if (Writer == null)
                    return;

                // 파일크기가 0일때 (새로운 파일을 생성했거나 시작할때) Column을 써준다.
                if (FileSize == 0)
                {
                    StringBuilder colBuilder = new StringBuilder();
                    colBuilder.Append("TIME,");
                    colBuilder.Append("STATUS,");
                    colBuilder.Append("CONFIG,");
                    colBuilder.Append("TARGET_T,");
                    colBuilder.Append("IsStable,");
                    colBuilder.Append("Tint2,");
                    colBuilder.Append("Tint1,");
                    colBuilder.Append("Tdiff,");
                    colBuilder.Append("ExtRef,");
                    colBuilder.Append("ResistanceRaw,");
                    colBuilder.Append("EnvironmentTemp,");
                    colBuilder.Append("Atmosphere,");
                    colBuilder.Append("UnderOutput,");
                    colBuilder.Append("MiddleOutput,");
                    colBuilder.Append("UpperOutput,");
                    colBuilder.Append("FanOutput,");
                    colBuilder.Append("FanSpeed,");
                    colBuilder.Append("AirValveOpening,");
                    colBuilder.Append("FaultFlag,");
                    colBuilder.Append("ACFanSpeed,");
                    colBuilder.Append("SupplyVoltage,");
                    colBuilder.Append("SupplyCurrent,");
                    colBuilder.Append("StabilityToleranceCelsius,");
                    colBuilder.Append("StabilizationDwellMinutes,");
                    colBuilder.Append("TargetToleranceCelsius,");
                    colBuilder.Append("SlewRatePerMintue,");
                    colBuilder.Append("PCBTemperature,");
                    Writer.WriteLine(colBuilder.ToString());
                }

                // 데이터를 입력해 준다.
                StringBuilder builder = new StringBuilder();
                DateTime now = DateTime.Now;
                // Only the time of day is stored because the date is already in the file name.
                builder.AppendFormat("{0:d2}:{1:d2}:{2:d2}", now.Hour, now.Minute, now.Second);
                foreach (string value in values)
                {
                    builder.Append(",");
                    builder.Append(value);
                }
                Writer.WriteLine(builder.ToString());
                // Counts characters without the line terminator. With ASCII encoding this tracks
                // bytes closely but stays slightly below the real size.
                FileSize += builder.Length;
            }
        }
        #endregion
    }

    public class LiveDataLogFileManager
    {
        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes.
        /// </summary>
        public const int MAX_FILE_SIZE_BYTES = 5 * 1024 * 1024;  // 5Mb
        /// <summary>
        /// Used only by the pruning step that runs during Initialize.
        /// </summary>
        public const int MAX_FILE_COUNT = 60;
        /// <summary>
        /// Date of the file currently being written; LiveDataLogger reads and updates it.
        /// </summary>
        public static DateTime StartLogTime;

        static string m_LogPath;
        public static string LogPath
        {
            get { return m_LogPath; }
            private set { m_LogPath = value; }
        }

        static bool _Initialized = false;
        public static bool Initialized
        {
            get { return _Initialized; }
            private set { _Initialized = value; }
        }

        /// <summary>
        /// Any exception while creating or pruning the directory returns early and leaves
        /// Initialized false.
        /// </summary>
        public static void Initialize(string logPath)
        {
            try
            {
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }

                LogPath = logPath;

                CheckCountAndToDeleteTheOldest(LogPath);
            }
            catch
            {
                return;
            }

            Initialized = true;
        }

        #region Check Count & Delete the Oldest

        static void CheckCountAndToDeleteTheOldest(string path)
        {
            // The pattern matches both bare date names and numbered ones for the same day.
            string[] files = Directory.GetFiles(path, "*-*-*.csv");
            if (files != null && files.Length > LiveDataLogFileManager.MAX_FILE_COUNT)
            {
                List<string> names = new List<string>(files.Length);
                foreach (string filePathString in files)
                {
                    names.Add(Path.GetFileNameWithoutExtension(filePathString));
                }

                // Dates sort oldest first, and within one date the highest number sorts first with
                // the bare name last. The first entries are therefore the oldest files, and these
                // are the ones deleted.
                names.Sort(Compare);

                // For example, 63 matching files with a limit of 60 deletes the first 3 in the
                // sorted order.
                int deleteCount = files.Length - MAX_FILE_COUNT;
                for (int i = 0; i < deleteCount; i++)
                {
                    File.Delete(string.Format(@"{0}\{1}.csv", path, names[i]));
                }
            }
        }

        // 날짜는 오름차순, 같은 날짜의 번호는 역순으로 비교한다.
        static int Compare(string x, string y)
        {
            // The first 10 characters are the zero-padded date, so a plain string compare orders
            // them chronologically. Anything after that, such as a dot and number, is the suffix,
            // and a bare date name has an empty suffix.
            string x1, x2;
            if (x.Length > 10)
            {
                x1 = x.Substring(0, 10);
                x2 = x.Substring(10);
            }
            else
            {
                x1 = x;
                x2 = string.Empty;
            }

            string y1, y2;
            if (y.Length > 10)
            {
                y1 = y.Substring(0, 10);
                y2 = y.Substring(10);
            }
            else
            {
                y1 = y;
                y2 = string.Empty;
            }

            int result = x1.CompareTo(y1);
            if (result == 0)
            {
                // The negation reverses suffix order. A suffix of .03 sorts before .01, and the
                // empty suffix sorts after both.
                return -1 * x2.CompareTo(y2);
            }
            else
            {
                return result;
            }

        }
        #endregion

        #region File Name Rule

        static string GetDateFileName(DateTime date)
        {
            // Zero padding keeps string order equal to date order, which Compare and pruning rely
            // on.
            return string.Format("{0:d4}-{1:d2}-{2:d2}", date.Year, date.Month, date.Day);
        }

        public static string GetDateFileNameWithExtension(DateTime date)
        {
            return string.Format("{0:d4}-{1:d2}-{2:d2}.csv", date.Year, date.Month, date.Day);
        }

        // 해당 날짜의 로그 파일들의 번호를 하나씩 올려 이름을 변경한다.
        public static void RenameSuffixWithSameDateName(DateTime date)
        {
            string fileName = GetDateFileName(date);
            string toRenameOrigin;
            string renameWithPath;

            #region Rename the numbered Log File
            {
                // Matches only the numbered files for this date.
                string searchPath = string.Format("{0}.*.csv", fileName);
                string[] matchedFiles = Directory.GetFiles(LogPath, searchPath);
                if (matchedFiles != null && matchedFiles.Length > 0)
                {
                    List<string> fileNames = new List<string>(matchedFiles.Length);
                    foreach (string filePathString in matchedFiles)
                    {
                        fileNames.Add(Path.GetFileNameWithoutExtension(filePathString));
                    }

                    // The highest number comes first, so each file moves up before the next lower
                    // one takes its old name. For example, .02 becomes .03, and then .01 becomes
                    // .02.
                    fileNames.Sort(Compare);

                    foreach (string curFileName in fileNames)
                    {
                        // Reads the two digits that follow the 10-character date and the dot.
                        string suffer = curFileName.Substring(11, 2);
                        int number = 99;
                        try
                        {
                            number = int.Parse(suffer);
                        }
                        catch
                        {
                            // An unparsable suffix becomes 98, which is then incremented to 99.
                            number = 98;
                        }

                        number++;

                        toRenameOrigin = string.Format(@"{0}\{1}.csv", LogPath, curFileName);
                        renameWithPath = string.Format(@"{0}\{1}.{2:d2}.csv", LogPath, fileName, number);

                        // An existing target is deleted so the move cannot fail on a name clash.
                        if (File.Exists(renameWithPath))
                            File.Delete(renameWithPath);

                        Directory.Move(toRenameOrigin, renameWithPath);
                    }
                }
            }
            #endregion

            #region Rename the basic Log File
            {
                // The bare date file becomes .01, so a lower number always means a newer file
                // within the day.
                toRenameOrigin = string.Format(@"{0}\{1}.csv", LogPath, fileName);
                renameWithPath = string.Format(@"{0}\{1}.{2:d2}.csv", LogPath, fileName, 1);

                if (File.Exists(renameWithPath)) 
                    File.Delete(renameWithPath);

                Directory.Move(toRenameOrigin, renameWithPath);
            }
            #endregion
        }

        // 새로운 파일명을 만들기 전 해당날짜에 존재하는 모든파일의 이름을 변경해준다.
        public static StreamWriter CreateNewDateFile(DateTime date, out string fileNameWithPath)
        {
            string findFileName = GetDateFileName(date);
            string findPath = string.Format(@"{0}*.csv", findFileName);
            string[] matchedFiles = Directory.GetFiles(LogPath, findPath);

            // The returned name is always the bare date file, which becomes the new current log.
            fileNameWithPath = string.Format(@"{0}\{1}", LogPath, GetDateFileNameWithExtension(date));
            try
            {
                // Any failure while renaming is swallowed, so a new writer is still returned; it
                // is opened with append=true, so whatever still holds the bare date name is
                // kept and appended to.
                if (matchedFiles != null && matchedFiles.Length > 0)
                {
                    // 동일 날짜 명의 로그 파일이 있으면 가이름을 날짜 뒤에 숫자를 붙여 바꾼다.
                    RenameSuffixWithSameDateName(date);
                }
            }
            catch
            {
            }

            return new StreamWriter(fileNameWithPath, true, Encoding.ASCII);
        }

        public static StreamWriter GetCurrentWriter(DateTime curDate, out string fileNameWithPath)
        {
            // Today's bare-date file is reused for appending only while it is below the limit. A
            // missing file, or one at or over the limit, goes through CreateNewDateFile.
            fileNameWithPath = string.Format(@"{0}\{1}", LogPath, GetDateFileNameWithExtension(curDate));

            // 파일이 존재하면 해당 파일에 로그를 붙인다.
            if (File.Exists(fileNameWithPath))
            {
                // 확인 파일이 있을 경우 사이즈가 5Mb 보다 적을 경우 기존 파일을 가져온다.
                FileInfo curLogFileInfo = new FileInfo(fileNameWithPath);
                if (curLogFileInfo.Length < LiveDataLogFileManager.MAX_FILE_SIZE_BYTES)
                {
                    // 해당 날짜 명의 Log 파일의 Stream을 물고 전달한다.
                    return new StreamWriter(fileNameWithPath, true, Encoding.ASCII);
                }
            }

            return CreateNewDateFile(curDate, out fileNameWithPath);
        }
        #endregion
    }
}
