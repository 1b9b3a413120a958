/*
 * Coordinates runtime self-testing. It starts, resumes and suspends ExceptionManager (first level,
 * polled every 1000 ms) and DiagnosisManager (second level). It also runs a 5 s timer that samples
 * the board's ADC voltages into the shared MainBoardLiveData snapshot that MainBoardMapping's
 * checks read. ExceptionManager's log hook is set to ExceptionLog, which writes added exceptions
 * to a factory log and a user log, each rolled by size. The static constructor leaves the timer
 * stopped; InitialRunningDiagnosis starts it at once, StartRunningDiagnosis starts it after 10 s,
 * and SuspendRunningDiagnosis stops it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using SelreFen.Application.Core;
using DRADETO.Diagnosis.Log;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Resources;
using SelreFen.Application.ExceptionV2;
using DRADETO.Core.Platform;

namespace DRADETO.Diagnosis
{
    /// <summary>
    /// 自检管理中心类
    /// </summary>
    public class SelfTestManager
    {
        /// <summary>
        /// These are milliseconds: 1000 is the first-level poll and the DiagnosisManager interval,
        /// and 20000 is the period of each MainBoardMapping check.
        /// </summary>
        public const int INTERVAL_FIRSTLEVEL = 1000;
        public const int INTERVAL_SECONDLEVEL = 20000;

        /// <summary>
        /// An exception whose option level is at least EXCEPTION_LOGLEVEL_USER is also written to
        /// the user log.
        /// </summary>
        public const byte EXCEPTION_LOGLEVEL_FACTORY = 1;   //异常日志等级（工厂）
        public const byte EXCEPTION_LOGLEVEL_USER = 2;      //异常日志等级（用户）

        private static string normalString;
        private static string abnormalString;
        private static string warningString;

        #region Const value

        //-------------------------------------------------------------
        //工厂日志异常（工厂诊断分析使用）
        //-------------------------------------------------------------
        private static TExceptionOption _logOption = new TExceptionOption(EXCEPTION_LOGLEVEL_FACTORY, false, false);
        //-------------------------------------------------------------
        //用户诊断异常
        //-------------------------------------------------------------
        private static TExceptionOption _diagOption = new TExceptionOption(EXCEPTION_LOGLEVEL_USER, true, false);
        //-------------------------------------------------------------
        //用户提示异常
        //-------------------------------------------------------------
        private static TExceptionOption _promptOption = new TExceptionOption(EXCEPTION_LOGLEVEL_USER, true, true);

        private static Timer _mainboardTimer = null;

        #endregion



        /// <summary>
        /// 工厂诊断异常
        /// </summary>
        public static TExceptionOption LogOption
        {
            get { return _logOption; }
        }
        /// <summary>
        /// 用户诊断异常
        /// </summary>
        public static TExceptionOption DiagOption
        {
            get { return _diagOption; }
        }
        /// <summary>
        /// 用户提示异常
        /// </summary>
        public static TExceptionOption PromptOption
        {
            get { return _promptOption; }
        }

        /// <summary>
        /// This stays null until the timer's first tick and is not cleared on suspend, so the last
        /// readings remain after SuspendRunningDiagnosis.
        /// </summary>
        private static MainBoardLiveData _mainboardLiveData = null;

        public static MainBoardLiveData MainBoardLiveData
        {
            get
            {
                return _mainboardLiveData;
            }
        }

        private static int _selfTestInterval = INTERVAL_FIRSTLEVEL;

        /// <summary>
        /// 诊断日志对象（对用户）.
        /// </summary>
        public static DiagnosisLogger _diagnosisLogger = null;
        /// <summary>
        /// 诊断日志路径（对用户）.
        /// </summary>
        public static string LogDirectoryPath = string.Format(@"{0}\UserLog", FilePath.DiagnosisLog);

        /// <summary>
        /// 诊断日志对象（对工厂使用）.
        /// </summary>
        public static DiagnosisLogger _factoryLogger = null;
        /// <summary>
        /// 诊断日志路径（对工厂使用）.
        /// </summary>
        public static string FactoryLogDirectoryPath = string.Format(@"{0}\FactoryLog", FilePath.DiagnosisLog);


        private static DeviceType _controlType = DeviceType.Unknown;

        /// <summary>
        /// 控制器类型
        /// </summary>
        public static DeviceType ControlType
        {
            get { return _controlType; }
            set { _controlType = value; }
        }


        /// <summary>
        /// 静态构造子
        /// </summary>
        static SelfTestManager()
        {
            normalString = StringsManager.GetString("DRADETO_Normal");
            abnormalString = StringsManager.GetString("DRADETO_Abnormal");
            warningString = StringsManager.GetString("DRADETO_Warning");

            // A due time and period of -1 (Timeout.Infinite) create the timer without starting it.
            _mainboardTimer = new Timer(new TimerCallback(MainboardTimerCallback), null, -1, -1);

            // Each logger keeps log.txt plus up to three rolled files of 102400 bytes in its own
            // directory.
            _diagnosisLogger = DiagnosisLogManager.GetLogger(LogDirectoryPath, 3, 102400, true);
            _factoryLogger = DiagnosisLogManager.GetLogger(FactoryLogDirectoryPath, 3, 102400, true);
            // From here on, ExceptionManager reports exception changes through ExceptionLog.
            ExceptionManager.LogException = new LogExceptionHandler(ExceptionLog);
        }

        /// <summary>
        /// Runs on the timer thread every 5 s. The first run creates the snapshot and later runs
        /// update it in place; then the simulated faults switched on replace their readings.
        /// Until the first run MainBoardLiveData is null, and every voltage check passes. Channel
        /// use: 1 system supply, 2 12 V, 3 5 V, 0 3.3 V.
        /// </summary>
        private static void MainboardTimerCallback(object value)
        {
            if (_mainboardLiveData == null)
                _mainboardLiveData = new MainBoardLiveData(PlatformHelper.ADCChannel1Voltage, PlatformHelper.ADCChannel3Voltage, PlatformHelper.ADCChannel0Voltage, PlatformHelper.ADCChannel2Voltage);
            else
            {
                _mainboardLiveData.SysVoltage = PlatformHelper.ADCChannel1Voltage;
                _mainboardLiveData.Voltage_12V = PlatformHelper.ADCChannel2Voltage;
                _mainboardLiveData.Voltage_5V = PlatformHelper.ADCChannel3Voltage;
                _mainboardLiveData.Voltage_3_3V = PlatformHelper.ADCChannel0Voltage;
            }
            // Simulated faults are applied after the refresh, so they override the fresh readings
            // on every tick until they are switched off.
            ExceptionSimluateTest.Entity.Start();
        }

        /// <summary>
        /// 虚拟诊断
        /// </summary>
        public static void SetMainboardLiveData(int errorCode)
        {
            // Sets the reading for a code to one unit above its high limit, so the matching check
            // sees it out of range; a 12 V high limit of 13 makes the reading 14. Codes other than
            // 101, 103, 104 and 105 change nothing. The snapshot must already exist, as it does
            // when this is called from the timer callback.
            switch (errorCode)
            {
                case 101:
                    {
                        // Uses the same type-dependent limit as Vol_24VItemCallBack, through this
                        // class's ControlType, which InitialRunningDiagnosis copies to
                        // MainBoardMapping.
                        _mainboardLiveData.SysVoltage = 1 + (ControlType == DeviceType.HighTemperatureDryBlock ? DiagnosisParams.MB24VHighTempHighLimit : DiagnosisParams.MB24VLowTempHighLimit);
                    }
                    break;
                case 103:
                    _mainboardLiveData.Voltage_12V = 1 + DiagnosisParams.MB12VHighLimit;
                    break;
                case 104:
                    _mainboardLiveData.Voltage_5V = 1 + DiagnosisParams.MB5VHighLimit;
                    break;
                case 105:
                    _mainboardLiveData.Voltage_3_3V = 1 + DiagnosisParams.MB3_3VHighLimit;
                    break;
            }
        }

        /// <summary>
        /// 初始化运行诊断（机器刚启动时进行运行诊断）
        /// </summary>
        public static void InitialRunningDiagnosis(int controllerType)
        {
            // 启动第一层异常管理服务，服务的轮询间隔为1s
            ExceptionManager.Initialize(INTERVAL_FIRSTLEVEL);
            // 启动第二层诊断管理服务
            DiagnosisManager.Initialize(_selfTestInterval);
            // 启动调温机的自检
            _mainboardTimer.Change(0, 5000);
            // The int is cast to DeviceType as it is, and MainBoardMapping receives the same value
            // for its 24 V limits and code.
            _controlType = (DeviceType)controllerType;
            MainBoardMapping.ControlType = ControlType;
        }

        

        /// <summary>
        /// Acts only when exceptions are added and ignores removal reports. Each added exception
        /// gets one factory entry and, depending on its level, one user entry, each stamped with
        /// the current time.
        /// </summary>
        private static void ExceptionLog(List<TException> exceptions, bool isAdded)
        {
            if (isAdded)
            {
                foreach (var exception in exceptions)
                {
                    // The factory log uses InnerMessage when it is non-empty, while the user log
                    // always gets Message.
                    if (!string.IsNullOrEmpty(exception.InnerMessage))
                    {
                        // 工厂日志  
                        _factoryLogger.LogFunc(new DiagnosisLog((DateTimeEx)DateTime.Now, exception.ErrorCode
                            , exception.InnerMessage, exception.Causes, exception.Solution));
                    }
                    else
                    {
                        // 工厂日志
                        _factoryLogger.LogFunc(new DiagnosisLog((DateTimeEx)DateTime.Now, exception.ErrorCode
                            , exception.Message, exception.Causes, exception.Solution));
                    }

                    // 用户日志
                    if (exception.Option.Loglevel >= EXCEPTION_LOGLEVEL_USER)
                    {
                        _diagnosisLogger.LogFunc(new DiagnosisLog((DateTimeEx)DateTime.Now, exception.ErrorCode
                            , exception.Message, exception.Causes, exception.Solution));
                    }
                }
            }
        }

        /// <summary>
        /// 启动运行诊断（在机器进入生产模式或者维护模式时进行诊断）
        /// </summary>
        public static void StartRunningDiagnosis()
        {
            // 恢复第二层诊断管理服务（运行此服务会检查第一层管理中是否存在异常，如果存在就会报出异常提示）
            DiagnosisManager.Resume();
            // 恢复第一层异常管理
            ExceptionManager.Resume();

            // After a resume, the first sample comes 10 s later and then one every 5 s.
            _mainboardTimer.Change(10 * 1000, 5000);
        }

        /// <summary>
        /// 停止运行诊断
        /// </summary>
        public static void SuspendRunningDiagnosis()
        {
            // 清除之前的异常
            ExceptionManager.Clear();
            // 停止第二层运行诊断（运行此服务会检查第一层管理中是否存在异常，如果存在就会报出异常提示）
            DiagnosisManager.Suspend();
            // 停止第一层管理
            ExceptionManager.Suspend();

            _mainboardTimer.Change(-1, -1);
        }

        /// <summary>
        /// UI调用清除日志信息方法
        /// </summary>
        public static void FactoryClearLog(bool factory)
        {
            // true clears the factory log directory and false clears the user log directory; in
            // either case all rolled files are deleted too.
            if (factory)
            {
                _factoryLogger.Clear();
            }
            else
            {
                _diagnosisLogger.Clear();
            }
        }
    }
}
