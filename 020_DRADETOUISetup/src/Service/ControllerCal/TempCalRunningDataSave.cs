/*
 * Records calibration runs as tab-separated UTF-16 text files on the storage card, using one
 * shared instance obtained from Entity. An Initialize method picks and truncates a target file,
 * writes its header row and starts a background thread. Callers then push rows through
 * AddDataMessage into a locked in-memory buffer. The thread appends that buffer to the end of the
 * current file once enough rows or enough time has built up. Close stops the thread and writes
 * what remains. All of this, and the separate LogMessage text log, is skipped when the storage
 * card folder was absent at construction.
 */
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    #region 引用的名称空间

    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using System.Threading;

    #endregion

    /// <summary>
    /// 温度校准数据记录的类。<br/>
    /// 校准过程中，并最终关闭。
    /// </summary>
    public class TempCalRunningDataSave
    {
        #region 设备的静态常量

        /// <summary>
        /// 设备的温度校准数据的位置。
        /// </summary>
        private static string dataDirectory = "\\Storage_Card\\TempCalData\\";

        /// <summary>
        /// 温度数据的存储路径
        /// </summary>
        private static string SensorTestDataFilePath = string.Format("{0}\\SensorTest.csv", dataDirectory);

        /// <summary>
        /// 温度数据的存储路径
        /// </summary>
        private static string SensorTestDataFilePath_2 = string.Format("{0}\\SensorTest_2.csv", dataDirectory);

        /// <summary>
        /// 温度校准数据的存储路径
        /// </summary>
        private static string TempFieldDataFilePath = string.Format("{0}\\TempFeild.csv", dataDirectory);

        /// <summary>
        /// 温度校准数据的存储路径
        /// </summary>
        private static string TempFieldDataFilePath_2 = string.Format("{0}\\TempFeild_2.csv", dataDirectory);

        /// <summary>
        /// 单体校准数据的存储路径
        /// </summary>
        private static string PVCorrectDataFilePath = string.Format("{0}\\PVCorrect.csv", dataDirectory);

        /// <summary>
        /// 单体较准过程中，错误信息的存储路径
        /// </summary>
        private static string ErrorFilePath = string.Format("{0}\\error.log", dataDirectory);
        #endregion

        #region 设备温度校准数据的属性及方法

        /// <summary>
        /// 创建或获取实体
        /// </summary>
        public static TempCalRunningDataSave Entity
        {
            get
            {
                // The instance is created on first access and reused afterwards, so the buffer,
                // current path and worker thread are shared by every caller.
                if (entity == null)
                    entity = new TempCalRunningDataSave();
                return entity;
            }
        }
        private static TempCalRunningDataSave entity = null;

        protected TempCalRunningDataSave()
        {
            // Checked only once here. Every public method returns without doing anything when the
            // card folder was missing at that moment, even if a card appears later.
            this.RunEnable = Directory.Exists("\\Storage_Card");
        }

        private bool fk;
        /// <summary>
        /// 当前设备是否存在存储卡的判断
        /// </summary>
        private bool RunEnable
        {
            get { return fk; }
            set { fk = value; }
        }

        /// <summary>
        /// 多线程锁
        /// </summary>
        private object locker = new object();
        /// <summary>
        /// 当前数据存储文件路径
        /// </summary>
        private string currentPath = string.Empty;
        /// <summary>
        /// 当前数据存储的缓存
        /// </summary>
        private List<Double[]> buffer = new List<double[]>();

        /// <summary>
        /// 数据存储线程
        /// </summary>
        private Thread thRunning = null;
        /// <summary>
        /// 数据存储线程
        /// </summary>
        private bool isRunning = false;

        /// <summary>
        /// 当前类开始执行
        /// </summary>
        public void InitializeSensorTest()
        {
            if (this.RunEnable)
            {
                //重置缓存
                lock (locker)
                {
                    // Rows left from an earlier run are dropped so they are not appended to the
                    // new file.
                    buffer.Clear();
                }

                if (!Directory.Exists(dataDirectory))
                {
                    Directory.CreateDirectory(dataDirectory);
                }

                // Keeps at most two run files. The first run writes SensorTest.csv and the second
                // writes SensorTest_2.csv. From the third run on, the previous run in _2 is copied
                // over the first file and the new run again goes to _2. Failures during that
                // shuffle are ignored and _2 is still used.
                if (!File.Exists(SensorTestDataFilePath))
                {
                    currentPath = SensorTestDataFilePath;
                }
                else if (!File.Exists(SensorTestDataFilePath_2))
                {
                    currentPath = SensorTestDataFilePath_2;
                }
                else
                {
                    try
                    {
                        File.Delete(SensorTestDataFilePath);
                        File.Copy(SensorTestDataFilePath_2, SensorTestDataFilePath);
                        File.Delete(SensorTestDataFilePath_2);
                    }
                    catch { }
                    currentPath = SensorTestDataFilePath_2;
                }

                // FileMode.Create truncates an existing file, so the chosen file starts with just
                // the header. UnicodeEncoding makes it UTF-16, the same encoding DataSave uses
                // when appending.
                StreamWriter writer = new StreamWriter(File.Open(currentPath, FileMode.Create, FileAccess.Write),
                    new UnicodeEncoding());
                // The header has 13 tab-separated column names, in the order documented on
                // AddDataMessage. Each name, like each value later, is followed by a tab.
                string headMessage = string.Empty;
                headMessage += "SetPoint\t";
                headMessage += "ExtRef\t";
                headMessage += "Tgrd\t";
                headMessage += "Tint0\t";
                headMessage += "Tint1\t";
                headMessage += "Tint2\t";
                headMessage += "Dt\t";
                headMessage += "Tair\t";
                headMessage += "OutH\t";
                headMessage += "OutL\t";
                headMessage += "OF\t";
                headMessage += "U\t";
                headMessage += "I\t";
                headMessage += "\n";
                writer.Write(headMessage);
                writer.Flush();
                writer.Close();

                // Started only after the file exists, because DataSave opens it with
                // FileMode.Open, which does not create it.
                this.InitializeThread();
            }
        }

        /// <summary>
        /// 当前类开始执行
        /// </summary>
        public void InitializeTempField()
        {
            if (this.RunEnable)
            {
                lock(locker)
                {
                    buffer.Clear();
                }

                if (!Directory.Exists(dataDirectory))
                {
                    Directory.CreateDirectory(dataDirectory);
                }

                // Same two-file rotation as the sensor test, applied to the TempFeild files.
                if (!File.Exists(TempFieldDataFilePath))
                {
                    currentPath = TempFieldDataFilePath;
                }
                else if (!File.Exists(TempFieldDataFilePath_2))
                {
                    currentPath = TempFieldDataFilePath_2;
                }
                else
                {
                    try
                    {
                        File.Delete(TempFieldDataFilePath);
                        File.Copy(TempFieldDataFilePath_2, TempFieldDataFilePath);
                        File.Delete(TempFieldDataFilePath_2);
                    }
                    catch { }
                    currentPath = TempFieldDataFilePath_2;
                }
                
                StreamWriter writer = new StreamWriter(File.Open(currentPath, FileMode.Create, FileAccess.Write),
                    new UnicodeEncoding());
                string headMessage = string.Empty;
                headMessage += "SetPoint\t";
                // One column more than the sensor-test header, so rows added in this mode line up
                // only if they carry 14 values.
                headMessage += "SetDiff\t";//设定温度与外景温度的误差
                headMessage += "ExtRef\t";
                headMessage += "Tgrd\t";
                headMessage += "Tint0\t";
                headMessage += "Tint1\t";
                headMessage += "Tint2\t";
                headMessage += "Dt\t";
                headMessage += "Tair\t";
                headMessage += "OutH\t";
                headMessage += "OutL\t";
                headMessage += "OF\t";
                headMessage += "U\t";
                headMessage += "I\t";
                headMessage += "\n";
                writer.Write(headMessage);
                writer.Flush();
                writer.Close();

                this.InitializeThread();
            }
        }

        private void InitializeThread()
        {
            // Stops any worker from an earlier run and writes its leftover rows before a new
            // worker is started, so only one thread drains the buffer.
            ExitThread();
            //数据存储的常规工作线程
            if (this.RunEnable)
            {
                thRunning = new Thread(CheckBuffer);
                thRunning.IsBackground = true;
                // Set before Start so the loop in CheckBuffer does not exit at once, and so
                // AddDataMessage accepts rows from now on.
                isRunning = true;
                thRunning.Start();
            }
        }

        private void ExitThread()
        {
            try
            {
                // Cleared first so AddDataMessage stops accepting rows and the worker loop ends on
                // its next check.
                isRunning = false;
                if (thRunning != null)
                {
                    thRunning.Abort();
                }
                // Writes rows still buffered to currentPath. Exceptions from this or from Abort
                // are swallowed, and thRunning is cleared regardless.
                if (buffer.Count > 0)
                    DataSave();
            }
            catch { }
            finally
            {
                thRunning = null;
            }
        }

        /// <summary>
        /// 当前线程类的常规工作方法
        /// </summary>
        private void CheckBuffer()
        {
            Byte timeSave = 0;
            while (isRunning)
            {
                // Checked every 10 s. It saves as soon as 500 rows are waiting, otherwise once
                // rows exist and 60 non-saving ticks (about 600 s) have passed. Example: at 20
                // rows per tick, 500 rows are reached after 25 ticks, about 250 s. timeSave is a
                // byte that keeps counting while the buffer is empty and wraps from 255 to 0, so
                // the first save after a long idle spell depends on where the counter stands.
                if (buffer.Count >= 500 || (buffer.Count > 0 && timeSave >= 60))
                {
                    DataSave();
                    timeSave = 0;
                }
                else
                    timeSave++;
                //每10秒检查一次缓存
                Thread.Sleep(1000 * 10);
            }
        }

        private void DataSave()
        {
            if (this.RunEnable)
            {
                //将缓存区的数据写入结果文件。
                List<Double[]> value = new List<double[]>();
                int i;
                // Rows are copied and the buffer cleared under the lock. The file writing below
                // then happens outside it, so AddDataMessage never waits on disk I/O.
                lock (locker)
                {
                    for (i = 0; i < buffer.Count; i++)
                    {
                        Double[] vv = new double[buffer[i].Length];
                        Array.Copy(buffer[i], vv, vv.Length);
                        value.Add(vv);
                    }
                    buffer.Clear();
                }
                //将数据全部写入文件
                FileStream file = new FileStream(currentPath, FileMode.Open, FileAccess.ReadWrite);
                // The position is moved before the StreamWriter is built. With a non-zero position
                // the writer does not emit the UTF-16 byte order mark again in the middle of the
                // file.
                file.Position = file.Length; //从文件结尾写入
                StreamWriter writer = new StreamWriter(file, new UnicodeEncoding());
                StringBuilder writeString = new StringBuilder();
                for (int m = 0; m < value.Count; m++)
                {
                    double[] vv = value[m];
                    for (i = 0; i < vv.Length; i++)
                    {
                        // Values are formatted with the current culture, each followed by a tab,
                        // and each row ends with a bare newline.
                        writeString.Append(string.Format("{0}\t", vv[i]));
                    }
                    writeString.Append("\n");
                }
                writer.Write(writeString.ToString());
                writer.Flush();
                writer.Close();
                file.Close();
            }
        }

        /// <summary>
        /// 添加需要被记录的数据
        /// </summary>
        /// <param name="values">
        /// <![CDATA[0=温度良好0设定;
        /// 1=外景温度; 2=温度良好; 3=Tint[0]; 4=Tint[1]; 5=Tint[2]; 6=Dt; 7=Tair; 8=Output高位;
        /// 9=Output低位; 10=Of; 11=U; 12=I]]></param>
        public void AddDataMessage(params Double[] values)
        {
            // Rows are accepted only while a worker is running, so calls made before an Initialize
            // method or after Close are dropped. The array itself is stored, and DataSave copies
            // it only at flush time.
            if (this.RunEnable && isRunning)
            {
                lock (this.locker)
                {
                    this.buffer.Add(values);
                }
            }
        }
        #endregion

        #region 单节电池校准数据记录的属性及方法

        /// <summary>
        /// 当前类开始执行
        /// </summary>
        public void InitializePVCorrect()
        {
            if (this.RunEnable)
            {
                lock (locker)
                {
                    buffer.Clear();
                }

                if (!Directory.Exists(dataDirectory))
                {
                    Directory.CreateDirectory(dataDirectory);
                }
                // Unlike the temperature files, this file is not rotated: each call deletes the
                // previous run and starts over.
                if (File.Exists(PVCorrectDataFilePath))
                {
                    File.Delete(PVCorrectDataFilePath);
                }
                currentPath = PVCorrectDataFilePath;
                StreamWriter writer = new StreamWriter(File.Open(PVCorrectDataFilePath, FileMode.Create, FileAccess.Write),
                    new UnicodeEncoding());
                string headMessage = string.Empty;
                // 11 columns, without the Tgrd and Dt columns of the sensor-test header.
                headMessage += "SetPoint\t";
                headMessage += "ExtRef\t";
                headMessage += "Tint0\t";
                headMessage += "Tint1\t";
                headMessage += "Tint2\t";
                headMessage += "Tair\t";
                headMessage += "OutH\t";
                headMessage += "OutL\t";
                headMessage += "OF\t";
                headMessage += "U\t";
                headMessage += "I\t";
                headMessage += "\n";
                writer.Write(headMessage);
                writer.Flush();
                writer.Close();

                this.InitializeThread();
            }
        }
        #endregion

        /// <summary>
        /// 退出类及相关线程
        /// </summary>
        public void Close()
        {
            // ExitThread writes buffered rows first, and the clear then discards anything added
            // since.
            this.ExitThread();
            lock (locker)
            {
                buffer.Clear();
            }
        }

        /// <summary>
        /// 文件写入同步锁
        /// </summary>
        private static object sysLocker = new object();
        /// <summary>
        /// 记录系统日志
        /// </summary>
        /// <param name="message"></param>
        public void LogMessage(string message)
        {
            if (RunEnable)
            {
                // The error log is created empty if missing. Each call then appends one UTF-8 line
                // with a yyyy-MM-dd HH:mm:ss timestamp, and any I/O failure is ignored so logging
                // never throws to the caller.
                if (!File.Exists(ErrorFilePath))
                {
                    try
                    {
                        FileStream fs = File.Create(ErrorFilePath);
                        fs.Close();
                    }
                    catch { }
                }
                // Write the text to the file
                try
                {
                    StreamWriter sw = new StreamWriter(ErrorFilePath, true, Encoding.UTF8);
                    string s = string.Format("{0}: {1}", SelreFen.Application.Core.DateTimeEx.Now.DateTime.ToString("yyyy-MM-dd HH:mm:ss"),message);
                    sw.WriteLine(s);
                    sw.Flush();
                    sw.Close();
                    sw.Dispose();
                }
                catch { }
            }
        }
    }
}
