/*
 * Defines the main-board voltage checks and registers them with DiagnosisManager when the class is
 * first initialized. Each check reads the snapshot that SelfTestManager's timer keeps in
 * MainBoardLiveData and compares one voltage with limits from DiagnosisParams. It then stores a
 * SingleDiagnosisResult in its item: a TException with a formatted message when the voltage is out
 * of range, or one with only the code when it is in range. When VirtualDiagnosisManager's virtual
 * state is on, its table decides the verdict instead of the reading.
 */
using System.Collections.Generic;
using System.Text;
using SelreFen.Application.ExceptionV2;
using DRADETO.Resources;

namespace DRADETO.Diagnosis
{
    public static class MainBoardMapping
    {
        /// <summary>
        /// 显示小数点个数
        /// </summary>
        private static int _decimals = 3;

        /// <summary>
        /// 诊断项列表
        /// </summary>
        private static List<IDiagnosisable> _diagItems = new List<IDiagnosisable>();

        /// <summary>
        /// InitItems reads this only from the static constructor. Later assignments, such as the
        /// one in SelfTestManager.InitialRunningDiagnosis, change only the limits and code used
        /// inside Vol_24VItemCallBack.
        /// </summary>
        public static DeviceType ControlType = DeviceType.Unknown;

        static MainBoardMapping()
        {
            // The static constructor runs before the first access to any static member, so it uses
            // ControlType as it stands at that moment.
            InitItems(ControlType);
            DiagnosisManager.Register(_diagItems);
        }

        /// <summary>
        /// Adds a 24 V item with function ID 101 for the low-temperature type, 102 for the
        /// high-temperature type and none for any other type. It then adds the 12 V, 5 V and 3.3 V
        /// items 103 to 105, all on INTERVAL_SECONDLEVEL (20000 ms). Each call appends to the list
        /// and clears nothing.
        /// </summary>
        public static void InitItems(DeviceType controlType)
        {
            if (controlType == DeviceType.LowTemperatureDryBlock)
            {
                DiagnosisItem item0 = new DiagnosisItem(BoardType.MainBoard, 101, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_24VItemCallBack);
                _diagItems.Add(item0);
            }
            else if(controlType == DeviceType.HighTemperatureDryBlock)
            {
                DiagnosisItem item00 = new DiagnosisItem(BoardType.MainBoard, 102, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_24VItemCallBack);
                _diagItems.Add(item00);
            }

            DiagnosisItem item1 = new DiagnosisItem(BoardType.MainBoard, 103, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_12VItemCallBack);
            _diagItems.Add(item1);
            DiagnosisItem item2 = new DiagnosisItem(BoardType.MainBoard, 104, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_5VItemCallBack);
            _diagItems.Add(item2);
            DiagnosisItem item3 = new DiagnosisItem(BoardType.MainBoard, 105, SelfTestManager.INTERVAL_SECONDLEVEL, Vol_3_3VItemCallBack);
            _diagItems.Add(item3);
        }


        private static bool Vol_24VItemCallBack(DiagnosisItem item)
        {
            // Before the timer's first tick there is no snapshot, so the check passes and leaves
            // the item's previous result in place (null at first).
            if (SelfTestManager.MainBoardLiveData == null)
                return true;

            //电压测试
            //配电板 24V输入
            float vol = SelfTestManager.MainBoardLiveData.SysVoltage;
            // The high-temperature type uses its own limits, and every other type, Unknown
            // included, uses the low-temperature ones.
            float highLimit = ControlType == DeviceType.HighTemperatureDryBlock ? DiagnosisParams.MB24VHighTempHighLimit : DiagnosisParams.MB24VLowTempHighLimit;
            float lowLimit = ControlType == DeviceType.HighTemperatureDryBlock ? DiagnosisParams.MB24VHighTempLowLimit : DiagnosisParams.MB24VLowTempLowLimit;
            // Only a reading strictly outside the range fails: for limits 22 and 26, a reading of
            // 26.5 fails and 26 passes.
            bool flag = vol > highLimit || vol < lowLimit;
            // The reported code is 101 for the high-temperature type and 102 otherwise.
            ushort code = (ushort)(ControlType == DeviceType.HighTemperatureDryBlock ? 101 : 102);

            //虚拟异常诊断
            if (VirtualDiagnosisManager.IsVirtualStateOn)
            {
                // In virtual mode the reading is ignored, and the check fails if either 24 V code
                // is set as an error.
                flag = VirtualDiagnosisManager.IsVirtualError(101)||VirtualDiagnosisManager.IsVirtualError(102);
            }

            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                // Diagnosis_101 serves both 24 V codes and is filled with the low limit as {0},
                // the high limit as {1} and the reading as {2}.
                string msg = StringsManager.GetString("Diagnosis_101");
                msg = string.Format(msg, lowLimit, highLimit, vol);

                // A failure carries LogOption, which is built from EXCEPTION_LOGLEVEL_FACTORY,
                // with empty causes and solution; a pass carries only the code.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, logOption, true, msg
                    , "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        private static bool Vol_12VItemCallBack(DiagnosisItem item)
        {
            // Follows the 24 V pattern with fixed limits and code 103; without a snapshot it
            // passes and keeps the previous result.
            if (SelfTestManager.MainBoardLiveData == null)
                return true;

            //电压测试
            //配电板 12V输入
            float vol = SelfTestManager.MainBoardLiveData.Voltage_12V;
            float highLimit = DiagnosisParams.MB12VHighLimit;
            float lowLimit = DiagnosisParams.MB12VLowLimit;
            bool flag = vol > highLimit || vol < lowLimit;
            ushort code = 103;

            //虚拟异常诊断
            if (VirtualDiagnosisManager.IsVirtualStateOn)
            {
                flag = VirtualDiagnosisManager.IsVirtualError(103);
            }

            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string msg = string.Format(StringsManager.GetString("Diagnosis_103"), lowLimit, highLimit, vol);

                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, logOption, true, msg
                    , "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        private static bool Vol_5VItemCallBack(DiagnosisItem item)
        {
            // Same as the 12 V check, using the 5 V limits and code 104.
            if (SelfTestManager.MainBoardLiveData == null)
                return true;

            //电压测试
            //配电板 5V输入
            float vol = SelfTestManager.MainBoardLiveData.Voltage_5V;
            float highLimit = DiagnosisParams.MB5VHighLimit;
            float lowLimit = DiagnosisParams.MB5VLowLimit;
            bool flag = vol > highLimit || vol < lowLimit;
            ushort code = 104;

            //虚拟异常诊断
            if (VirtualDiagnosisManager.IsVirtualStateOn)
            {
                // Virtual mode decides from code 104 alone, whatever the reading is.
                flag = VirtualDiagnosisManager.IsVirtualError(104) ;
            }

            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string msg = string.Format(StringsManager.GetString("Diagnosis_104"), lowLimit, highLimit, vol);

                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, logOption, true, msg
                    , "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        private static bool Vol_3_3VItemCallBack(DiagnosisItem item)
        {
            // Same as the 12 V check, using the 3.3 V limits and code 105.
            if (SelfTestManager.MainBoardLiveData == null)
                return true;

            //电压测试
            //配电板 3.3V输入
            float vol = SelfTestManager.MainBoardLiveData.Voltage_3_3V;
            float highLimit = DiagnosisParams.MB3_3VHighLimit;
            float lowLimit = DiagnosisParams.MB3_3VLowLimit;
            bool flag = vol > highLimit || vol < lowLimit;
            ushort code = 105;

            //虚拟异常诊断
            if (VirtualDiagnosisManager.IsVirtualStateOn)
            {
                flag = VirtualDiagnosisManager.IsVirtualError(105);
            }

            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string msg = string.Format(StringsManager.GetString("Diagnosis_105"), lowLimit, highLimit, vol);

                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code, logOption, true, msg
                    , "", ""));
                return false;
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }
    }
}
