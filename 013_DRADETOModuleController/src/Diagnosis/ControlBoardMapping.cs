/*
 * Builds the control-board self-test items and supplies the callback that judges each one. The
 * static constructor hands the shared _diagItems list to DiagnosisManager.Register, and
 * InitDiagItems then fills that same list; which items it adds depends on
 * Controller.Entity.ControllerType. Each callback reads fault flags and readings from live data,
 * or in virtual mode the answers of VirtualDiagnosisManager.IsVirtualError. It then picks a
 * diagnosis code, stores a SingleDiagnosisResult or MultiDiagnosisResult on the item, and returns
 * false on a fault and true otherwise. Many callbacks also set or clear one bit per code in
 * Controller.Entity._isControlExceptionExist through SetBitByCode and ClearBitByCode, which place
 * code 201 at bit 0.
 */
using System.Collections.Generic;
using System.Text;
using SelreFen.Application.ExceptionV2;
using SelreFen.OS;
using DRADETO.Diagnosis;
using DRADETO.Resources;
using DRADETO.Core.Settings;

namespace DRADETO.Module.Controller.Diagnosis
{
    /// <summary>
    /// Holds no instance state. The item list and the bit mask it edits in Controller.Entity are
    /// static, so every caller shares the same items and the same fault bits.
    /// </summary>
    public static class ControlBoardMapping
    {
        /// <summary>
        /// The one list instance that the static constructor registers and InitDiagItems appends
        /// to. Nothing in this class removes or clears entries, so its contents only grow.
        /// </summary>
        private static List<IDiagnosisable> _diagItems= new List<IDiagnosisable>();
        /// <summary>
        /// A static constructor runs once, before the first access to any member of the class. The
        /// list is therefore registered before InitDiagItems can run, and the registered object is
        /// the same one InitDiagItems later fills.
        /// </summary>
        static ControlBoardMapping()
        {
            DiagnosisManager.Register(_diagItems);
        }

        /// <summary>
        /// Appends one DiagnosisItem per control-board check. Each item is tagged
        /// BoardType.ControlBoard and 20000, and carries the first code of its group plus the
        /// callback that judges it. It reads Controller.Entity.ControllerType, so Controller.Entity
        /// must be set before this call. Calling it twice adds a second full set of items to the
        /// registered list, because nothing clears the list first.
        /// </summary>
        public static void InitDiagItems()
        {
            // Item code 201 matches the code that StorateItemCallBack reports, whether the check
            // passes or fails.
            DiagnosisItem item0 = new DiagnosisItem(BoardType.ControlBoard, 201, 20000, StorateItemCallBack);
            _diagItems.Add(item0);

            // Registered under 202, but its callback can report 202, 203 or 204, depending on the
            // temperature range or on the virtual error chosen.
            DiagnosisItem item1 = new DiagnosisItem(BoardType.ControlBoard, 202, 20000, EnvironmentTemItemCallBack);
            _diagItems.Add(item1);

            // Registered under 205; PCBItemCallBack can report either 205 or 206.
            DiagnosisItem item4 = new DiagnosisItem(BoardType.ControlBoard, 205, 20000, PCBItemCallBack);
            _diagItems.Add(item4);

            // Registered under 207; OverRangeItemCallBack reports 207 or 208, depending on the
            // soft turn-off threshold.
            DiagnosisItem item5 = new DiagnosisItem(BoardType.ControlBoard, 207, 20000, OverRangeItemCallBack);
            _diagItems.Add(item5);

            // Single-code item 209 for the external reference sensor. Its pass result is built
            // from DiagnosisCode.TemperatureCalibrationErr.
            DiagnosisItem item6 = new DiagnosisItem(BoardType.ControlBoard, 209, 20000, ExtSensorItemCallBack);
            _diagItems.Add(item6);

            // Single-code item 210. On failure its callback sets bit 9 of the exception mask (210
            // - 201).
            DiagnosisItem item7 = new DiagnosisItem(BoardType.ControlBoard, 210, 20000, InnerSensorItemCallBack);
            _diagItems.Add(item7);

            // Single-code item 211. On failure its callback sets bit 10 of the exception mask.
            DiagnosisItem item8 = new DiagnosisItem(BoardType.ControlBoard, 211, 20000, DiffNThermocoupleStateCallBack);
            _diagItems.Add(item8);

            // Single-code item 212. Its callback sets or clears bit 11 of the exception mask.
            DiagnosisItem item9 = new DiagnosisItem(BoardType.ControlBoard, 212, 20000, FanStateItemCallBack);
            _diagItems.Add(item9);

            // Only a HighTemperatureDryBlock controller gets the AC supply check, which covers
            // codes 213 and 214. Other controller types skip it.
            if(Controller.Entity.ControllerType == ControllerType.HighTemperatureDryBlock)// HT
            {
                // Registered under 213; AcVoltageState may report 213 or 214.
                DiagnosisItem item10 = new DiagnosisItem(BoardType.ControlBoard, 213, 20000, AcVoltageState);
                _diagItems.Add(item10);
            }

            // Only a LowTemperatureDryBlock controller gets the three H-bridge items. Each item
            // covers three codes, so together they cover 215 to 223.
            if (Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock) // LT
            {
                // The inner-bridge item covers codes 215 to 217.
                DiagnosisItem item11 = new DiagnosisItem(BoardType.ControlBoard, 215, 20000, InnerHBridgeItem);
                _diagItems.Add(item11);

                // The upper outer bridge item covers codes 218 to 220.
                DiagnosisItem item13 = new DiagnosisItem(BoardType.ControlBoard, 218, 20000, UpperOuterHBridgeItemCallBack);
                _diagItems.Add(item13);

                // The under outer bridge item covers codes 221 to 223.
                DiagnosisItem item14 = new DiagnosisItem(BoardType.ControlBoard, 221, 20000, UnderOuterHBridgeItemCallBack);
                _diagItems.Add(item14);
            }
            
            // The four DC rail items are added for every controller type, after any type-specific
            // items.
            DiagnosisItem item16 = new DiagnosisItem(BoardType.ControlBoard, 224, 20000, Vol_12VItemCallBack);
            _diagItems.Add(item16);

            // The 5.85 V rail check, code 225. Its callback follows the same two-flag pattern as
            // the 12 V check.
            DiagnosisItem item17 = new DiagnosisItem(BoardType.ControlBoard, 225, 20000, Vol_5_85VItemCallBack);
            _diagItems.Add(item17);

            // The 5 V rail check, code 226.
            DiagnosisItem item18 = new DiagnosisItem(BoardType.ControlBoard, 226, 20000, Vol_5VItemCallBack);
            _diagItems.Add(item18);
            // The 24 V rail check, code 227. Its callback switches to the 30 V limits on
            // low-temperature controllers.
            DiagnosisItem item19 = new DiagnosisItem(BoardType.ControlBoard, 227, 20000, Vol_24VItemCallBack);
            _diagItems.Add(item19);

        }

        /// <summary>
        /// Judges the storage fault from ExceptionData.IsStorageError. On a fault it stores a
        /// single exception with DiagOption and returns false. Unlike most other callbacks, it
        /// never touches the _isControlExceptionExist bit mask.
        /// </summary>
        private static bool StorateItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsStorageError;
            byte stationNodeID = LiveData.CalibrationData.ADId;
            ushort code = 201;
            // In virtual mode the real storage flag is overwritten completely: only a virtual
            // error for code 201 decides the outcome.
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                fail = VirtualDiagnosisManager.IsVirtualError(code);
            }
            if (fail)
            {
                string log = StringsManager.GetString("Diagnosis_201");
                // Uses SelfTestManager.DiagOption. Every other failing path in this class uses
                // LogOption or PromptOption instead.
                TException exception = new TException(code, SelfTestManager.DiagOption, true, log, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exception);
                return false;
            }
            else
            {
                // The pass result holds an exception built from only the code, with no option or
                // log text. The other callbacks use the same pattern to report a code in its
                // normal state.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }

        }

        /// <summary>
        /// Turns the environment temperature fault into one of three codes: out of range, high
        /// alert or high warning. It raises or lowers the matching bits and reports all three codes
        /// together in one MultiDiagnosisResult, so each run restates the state of the whole group.
        /// </summary>
        private static bool EnvironmentTemItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsEnvironmentTemperatureError;
            float environmentTemperature = Controller.Entity.Livedata.EnvironmentTemperature;
            ushort code = 0;
            // Virtual codes are tried in order 202, 203, 204. Only the first active one is used,
            // so with both 202 and 204 active the code is 202.
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                if(VirtualDiagnosisManager.IsVirtualError(202))
                {
                    code = 202;
                    fail = true;
                }
                else if (VirtualDiagnosisManager.IsVirtualError(203))
                {
                    code = 203;
                    fail = true;
                }
                else if (VirtualDiagnosisManager.IsVirtualError(204))
                {
                    code = 204;
                    fail = true;
                }
            }
            else
            {
                // The real flag alone gives no code, so the code is derived from the reading. The
                // order of the checks matters because the ranges overlap.
                if (fail)
                {
                    // Examples: -45 and 130 both give EnvironmentTempCheckErrHighOrLow; 80 gives
                    // HighAlert; 60 gives HighWarning. Exactly 70 counts as alert, and the warning
                    // needs strictly above 50.
                    if (environmentTemperature <= -40f || environmentTemperature >= 125f)
                        code = (ushort)DiagnosisCode.EnvironmentTempCheckErrHighOrLow;
                    else if (environmentTemperature >= 70f)
                        code = (ushort)DiagnosisCode.EnvironmentTempCheckErrHighAlert;
                    else if (environmentTemperature > 50f)//获取出现的故障类型，是高温警告，还是高温报警，还是低温温度异常
                        code = (ushort)DiagnosisCode.EnvironmentTempCheckErrHighWarning;
                }
            }
            if (fail)
            {
                // The log text is built in the branch that matches the code, so the wording and
                // the severity stay tied to the same range.
                string log = string.Empty;
                // The default is LogOption. The out-of-range and alert branches raise it to
                // PromptOption, and the warning branch keeps LogOption.
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                if (code == (ushort)DiagnosisCode.EnvironmentTempCheckErrHighOrLow)
                {
                    // Picks the message variant by which side of the range was crossed. -45 uses
                    // Diagnosis_204_1; 130 fails this test and uses Diagnosis_204_2.
                    if(environmentTemperature <= -40f)
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_204_1"), environmentTemperature.ToString("0.000"));
                    }
                    else
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_204_2"), environmentTemperature.ToString("0.000"));
                    }
                    exceptionOption = SelfTestManager.PromptOption;
                    // Only the out-of-range and alert branches call SetMeasure; the warning branch
                    // does not.
                    Controller.Entity.SetMeasure();
                    // Sets the bit for the active code, computed as code minus 201.
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);
                    // The active exception goes first with its option and log text. The other two
                    // codes follow as bare entries, so the result describes all three codes of the
                    // group.
                    List<TException> temp = new List<TException>(){new TException(code, exceptionOption, true, log, "", "")};
                    // The bare sibling entries keep every code of the group present in the result,
                    // whatever the active code is.
                    temp.Add(new TException((ushort)DiagnosisCode.EnvironmentTempCheckErrHighAlert));
                    temp.Add(new TException((ushort)DiagnosisCode.EnvironmentTempCheckErrHighWarning));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }
                else if (code == (ushort)DiagnosisCode.EnvironmentTempCheckErrHighAlert)
                {
                    // The alert message takes the reading formatted to three decimals, for example
                    // 80 becomes "80.000".
                    log = string.Format(StringsManager.GetString("Diagnosis_203"), environmentTemperature.ToString("0.000"));
                    exceptionOption = SelfTestManager.PromptOption;
                    Controller.Entity.SetMeasure();
                    // Marks the alert bit. The out-of-range bit is left as it is in this branch.
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);
                    List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, log, "", "") };
                    temp.Add(new TException((ushort)DiagnosisCode.EnvironmentTempCheckErrHighOrLow));
                    temp.Add(new TException((ushort)DiagnosisCode.EnvironmentTempCheckErrHighWarning));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }
                else if (code == (ushort)DiagnosisCode.EnvironmentTempCheckErrHighWarning)
                {
                    // The warning message uses the same three-decimal format as the other
                    // environment messages.
                    log = string.Format(StringsManager.GetString("Diagnosis_202"), environmentTemperature.ToString("0.000"));
                    exceptionOption = SelfTestManager.LogOption;
                    // A warning clears the out-of-range and alert bits but sets no bit of its own.
                    // When the reading falls back to warning level, the mask holds no environment
                    // bit.
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.EnvironmentTempCheckErrHighOrLow);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.EnvironmentTempCheckErrHighAlert);
                    // The warning exception carries LogOption, so it is treated as lower severity
                    // than the other two codes.
                    List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, log, "", "") };
                    temp.Add(new TException((ushort)DiagnosisCode.EnvironmentTempCheckErrHighAlert));
                    temp.Add(new TException((ushort)DiagnosisCode.EnvironmentTempCheckErrHighOrLow));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }
                return false;
            }
            else
            {
                //控制器温度正常    环境温度诊断结束,高低温可以正常使用(一个一个清除，退出的时候有诊断异常报错)
                {
                    // When the check passes, both environment bits are cleared one at a time, and
                    // the result lists all three codes in their bare form.
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.EnvironmentTempCheckErrHighOrLow);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.EnvironmentTempCheckErrHighAlert);

                    // Reporting the three codes bare lets the manager see every environment code
                    // in its normal state after a pass.
                    List<TException> temp = new List<TException>() { new TException((ushort)DiagnosisCode.EnvironmentTempCheckErrHighOrLow) };
                    temp.Add(new TException((ushort)DiagnosisCode.EnvironmentTempCheckErrHighAlert));
                    temp.Add(new TException((ushort)DiagnosisCode.EnvironmentTempCheckErrHighWarning));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }

                return true;
            }
        }

        /// <summary>
        /// Judges the main-board temperature fault and maps it to an upper-limit or a low-limit
        /// code. It sets the matching bit in the exception mask and reports both codes in one
        /// MultiDiagnosisResult.
        /// </summary>
        private static bool PCBItemCallBack(DiagnosisItem item)//主板温度
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsPCBTemperatureError;
            float pcbTemperature = LiveData.DiagnosisData.PCBTemperature;
            ushort code = 0;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // Virtual code 205 takes priority over 206 when both are active.
                if (VirtualDiagnosisManager.IsVirtualError(205))
                {
                    code = 205;
                    fail = true;
                }
                else if (VirtualDiagnosisManager.IsVirtualError(206))
                {
                    code = 206;
                    fail = true;
                }
            }
            else
            {
                // The upper-limit test comes first, so any reading above 70, including 130, gives
                // PCBTemperatureExceedUpperLimit. The low-limit code is reached only for readings
                // at or below -40, for example -50.
                if (fail)
                {
                    if (pcbTemperature > 70f)
                        code = (ushort)DiagnosisCode.PCBTemperatureExceedUpperLimit;
                    else if (pcbTemperature <= -40f || pcbTemperature >= 125f)
                        code = (ushort)DiagnosisCode.PCBTemperatureExceedLowLimit;
                }
            }
            if (fail)
            {
                string log = string.Empty;
                // Both PCB codes use PromptOption.
                TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                if (code == (ushort)DiagnosisCode.PCBTemperatureExceedLowLimit)
                {
                    // Readings at or below -40 use Diagnosis_206_1 with three decimals. Other
                    // readings use Diagnosis_206_2, which receives the raw float and formats it
                    // with that string's own placeholder.
                    if (pcbTemperature <= -40f)
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_206_1"), pcbTemperature.ToString("0.000"));
                    }
                    else
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_206_2"), pcbTemperature);
                    }
                    //主板温度异常
                    List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, log, "", "") };
                    // The upper-limit code is listed bare next to the active low-limit code, so
                    // both PCB codes appear in the result.
                    temp.Add(new TException((ushort)DiagnosisCode.PCBTemperatureExceedUpperLimit));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }
                else if (code == (ushort)DiagnosisCode.PCBTemperatureExceedUpperLimit)
                {
                    //主板温度异常
                    log = string.Format(StringsManager.GetString("Diagnosis_205"), pcbTemperature.ToString("0.000"));
                    // The active upper-limit exception comes first and the low-limit code follows
                    // as a bare entry.
                    List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, log, "", "") };
                    temp.Add(new TException((ushort)DiagnosisCode.PCBTemperatureExceedLowLimit));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    // SetMeasure is called only for the upper-limit case, and only after the
                    // result has been stored.
                    Controller.Entity.SetMeasure();
                }
                // A single SetBitByCode call after both branches marks whichever code was chosen.
                // Code 205 maps to bit 4 and code 206 to bit 5.
                SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);//设置uint值中的指定位

                return false;
            }
            else
            {
                {
                    // When the check passes, both PCB bits are cleared and both codes are reported
                    // bare.
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.PCBTemperatureExceedUpperLimit);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.PCBTemperatureExceedLowLimit);
                    List<TException> temp = new List<TException>() { new TException((ushort)DiagnosisCode.PCBTemperatureExceedLowLimit) };
                    temp.Add(new TException((ushort)DiagnosisCode.PCBTemperatureExceedUpperLimit));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }
                return true;
            }
        }

        /// <summary>
        /// Judges the over-temperature fault against
        /// Controller.Entity.SoftTurnOffTemperatureCelsius. It picks either the soft turn-off code
        /// or the minimum-limit code, sets that bit, and reports both codes together.
        /// </summary>
        private static bool OverRangeItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsOverTemperature;
            float temperature = Controller.Entity.Livedata.Temperature;
            ushort code = 0;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // Virtual code 207 takes priority over 208.
                if (VirtualDiagnosisManager.IsVirtualError(207))
                {
                    code = 207;
                    fail = true;
                }
                else if (VirtualDiagnosisManager.IsVirtualError(208))
                {
                    code = 208;
                    fail = true;
                }
            }
            else
            {
                if (fail)
                {
                    // Example with a threshold of 150: a reading of 155 or exactly 150 gives
                    // OverTempSoftTurnOff, while 140 gives OverTemperatureCelsiusMin. The
                    // comparison is inclusive.
                    if (temperature >= Controller.Entity.SoftTurnOffTemperatureCelsius)
                        code = (ushort)DiagnosisCode.OverTempSoftTurnOff;
                    else
                        code = (ushort)DiagnosisCode.OverTemperatureCelsiusMin;
                }
            }
            if (fail)
            {
                string log = string.Empty;
                TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                if (code == (ushort)DiagnosisCode.OverTempSoftTurnOff)
                {
                    // Both messages take the threshold first and the reading second, each
                    // formatted to three decimals.
                    log = string.Format(StringsManager.GetString("Diagnosis_207"), Controller.Entity.SoftTurnOffTemperatureCelsius.ToString("0.000"), temperature.ToString("0.000"));
                    List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, log, "", "") };
                    temp.Add(new TException((ushort)DiagnosisCode.OverTemperatureCelsiusMin));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }
                else
                {
                    // Every code other than OverTempSoftTurnOff ends up in this branch and gets
                    // the Diagnosis_208 wording.
                    log = string.Format(StringsManager.GetString("Diagnosis_208"), Controller.Entity.SoftTurnOffTemperatureCelsius.ToString("0.000"), temperature.ToString("0.000"));
                    List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, log, "", "") };
                    temp.Add(new TException((ushort)DiagnosisCode.OverTempSoftTurnOff));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }
                // Code 207 maps to bit 6 and code 208 to bit 7.
                SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);//设置uint值中的指定位
                return false;
            }
            else
            {
                {
                    // When the check passes, both over-temperature bits are cleared and both codes
                    // are reported bare.
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.OverTempSoftTurnOff);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.OverTemperatureCelsiusMin);
                    List<TException> temp = new List<TException>() { new TException((ushort)DiagnosisCode.OverTempSoftTurnOff) };
                    temp.Add(new TException((ushort)DiagnosisCode.OverTemperatureCelsiusMin));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }
                return true;
            }
        }

        /// <summary>
        /// Judges the external reference sensor with the single code 209. On a fault it calls
        /// SetMeasure and stores a PromptOption exception. This callback neither sets nor clears
        /// any bit of the exception mask.
        /// </summary>
        private static bool ExtSensorItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsExtRefTemError;
            if(VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // In virtual mode only a virtual error for 209 decides the outcome; the real flag
                // is dropped.
                fail = VirtualDiagnosisManager.IsVirtualError(209);
            }
            if (fail)
            {
                string log = string.Empty;
                ushort code = 209;
                TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                log = string.Format(StringsManager.GetString("Diagnosis_209"));
                Controller.Entity.SetMeasure();
                TException exception = new TException(code, exceptionOption, true, log, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exception);
                return false;
            }
            else
            {
                // The pass result reports DiagnosisCode.TemperatureCalibrationErr rather than the
                // number 209 used on the failing path.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException((ushort)DiagnosisCode.TemperatureCalibrationErr));
                return true;
            }
        }

        /// <summary>
        /// Judges the internal RTD sensor with code 210. The resistance and current from
        /// calibration data are read only to fill the failure message.
        /// </summary>
        private static bool InnerSensorItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsRTDError;
            float resistance = LiveData.CalibrationData.Resistance;
            float current = LiveData.CalibrationData.Current;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // Virtual mode replaces the real RTD flag with the virtual answer for 210.
                fail = VirtualDiagnosisManager.IsVirtualError(210);
            }
            if (fail)
            {
                string log = string.Empty;
                ushort code = 210;
                TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                // The message takes the resistance and then the current, each formatted to three
                // decimals.
                log = string.Format(StringsManager.GetString("Diagnosis_210"), resistance.ToString("0.000"), current.ToString("0.000"));
                // SetMeasure runs before the bit is set and before the result is stored.
                Controller.Entity.SetMeasure();
                // Sets bit 9 (210 - 201), which is mask value 0x200.
                SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);
                TException exception = new TException(code, exceptionOption, true, log, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exception);
                return false;
            }
            else
            {
                // The pass path clears the bit for DiagnosisCode.RTDError. The failing path sets
                // the bit for the number 210.
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.RTDError);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException((ushort)DiagnosisCode.RTDError));
                return true;
            }
        }

        /// <summary>
        /// Judges the differential thermocouple with code 211. The failure message shows the
        /// differential temperature and the millivolt reading.
        /// </summary>
        private static bool DiffNThermocoupleStateCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsDiffKThermocoupleError;
            float diffTemperature = Controller.Entity.Livedata.DiffTemperature;
            float milliVoltage = LiveData.CalibrationData.MilliVoltage;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // Virtual mode replaces the real thermocouple flag with the virtual answer for
                // 211.
                fail = VirtualDiagnosisManager.IsVirtualError(211);
            }
            if (fail)
            {
                string log = string.Empty;
                ushort code = 211;
                TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                log = string.Format(StringsManager.GetString("Diagnosis_211"), diffTemperature.ToString("0.000"), milliVoltage.ToString("0.000"));
                // Code 211 maps to bit 10, which is mask value 0x400. This callback does not call
                // SetMeasure.
                SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);//设置uint值中的指定位
                TException exception = new TException(code, exceptionOption, true, log, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exception);
                return false;
            }
            else
            {
                // The pass path clears the bit for DiagnosisCode.DiffNThermocoupleError and
                // reports that code bare.
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.DiffNThermocoupleError);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException((ushort)DiagnosisCode.DiffNThermocoupleError));
                return true;
            }
        }

        /// <summary>
        /// Judges the fan with code 212. The same number is used to set the bit on a fault and to
        /// clear it on a pass, so both paths act on bit 11.
        /// </summary>
        private static bool FanStateItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsFanError;
            float rotateSpeed = Controller.Entity.Livedata.FanSpeed;
            ushort code = 212;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                fail = VirtualDiagnosisManager.IsVirtualError(212);
            }
            if (fail)
            {
                string log = string.Empty;
                TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                // The message shows the fan speed formatted to three decimals, for example 1500
                // becomes "1500.000".
                log = string.Format(StringsManager.GetString("Diagnosis_212"), rotateSpeed.ToString("0.000"));
                // Code 212 maps to bit 11, which is mask value 0x800.
                SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);//设置uint值中的指定位
                TException exception = new TException(code, exceptionOption, true, log, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exception);
                return false;
            }
            else
            {
                // Clears bit 11 on a pass, so a fan fault recorded earlier disappears from the
                // mask once the flag drops.
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// Judges the AC supply on high-temperature controllers and reports the low and high
        /// voltage codes together in one MultiDiagnosisResult.
        /// </summary>
        private static bool AcVoltageState(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsACVoltageError;
            float stateVoltage = LiveData.ControlRelatedData.SupplyVoltage;
            float acFrequency = LiveData.DiagnosisData.ACFrequency;
            ushort code = 0;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // Virtual code 213 takes priority over 214.
                if (VirtualDiagnosisManager.IsVirtualError(213))
                {
                    code = 213;
                    fail = true;
                }
                else if (VirtualDiagnosisManager.IsVirtualError(214))
                {
                    code = 214;
                    fail = true;
                }
            }
            else
            {
                if (fail)
                {
                    // The real flag does not say which way the voltage is off. The code is chosen
                    // from the configured grid mode: mode 1 gives ACVoltageLow and any other value
                    // gives ACVoltageHigh.
                    if (SystemSettings.PowerGridVoltageMode == 1)
                        code = (ushort)DiagnosisCode.ACVoltageLow;
                    else
                        code = (ushort)DiagnosisCode.ACVoltageHigh;
                }
            }
            if (fail)
            {
                string log = string.Empty;
                TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                if (code == (ushort)DiagnosisCode.ACVoltageLow)
                {
                    // The message takes four values: the configured grid voltage and frequency as
                    // stored, then the measured supply voltage and AC frequency formatted to three
                    // decimals.
                    log = string.Format(StringsManager.GetString("Diagnosis_213"), SystemSettings.PowerGridVoltage, SystemSettings.PowerGridFrequency, stateVoltage.ToString("0.000"), acFrequency.ToString("0.000"));
                    List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, log, "", "") };
                    temp.Add(new TException((ushort)DiagnosisCode.ACVoltageHigh));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }
                else
                {
                    // Every code other than ACVoltageLow ends up here and gets the Diagnosis_214
                    // wording.
                    log = string.Format(StringsManager.GetString("Diagnosis_214"), SystemSettings.PowerGridVoltage, SystemSettings.PowerGridFrequency, stateVoltage.ToString("0.000"), acFrequency.ToString("0.000"));
                    List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, log, "", "") };
                    temp.Add(new TException((ushort)DiagnosisCode.ACVoltageLow));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                }

                // Code 213 maps to bit 12 and code 214 to bit 13.
                SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);//设置uint值中的指定位
                return false;
            }
            else
            {
                // When the check passes, both AC bits are cleared and both codes are reported
                // bare.
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.ACVoltageLow);
                ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.ACVoltageHigh);
                List<TException> temp = new List<TException>() { new TException((ushort)DiagnosisCode.ACVoltageLow) };
                temp.Add(new TException((ushort)DiagnosisCode.ACVoltageHigh));
                item.DiagnosisResult = new MultiDiagnosisResult(temp);
                return true;
            }
        }

        /// <summary>
        /// Judges the inner H-bridge on low-temperature controllers. It classifies the fault from
        /// two status bits in the raw exception code and reports the chosen code alongside its two
        /// siblings.
        /// </summary>
        private static bool InnerHBridgeItem(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsInnerHBridgeError;//制冷后的诊断标志
            float supplyVoltage = LiveData.ControlRelatedData.SupplyVoltage;     //制冷后的工作电压
            float supplyCurrent = LiveData.ControlRelatedData.SupplyCurrent;     //制冷后的工作电流
            {
                ushort code = 0;
                if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
                {
                    // Virtual codes are tried in order 215, 216, 217, and only the first active
                    // one is used.
                    if (VirtualDiagnosisManager.IsVirtualError(215))
                    {
                        code = 215;
                        fail = true;
                    }
                    else if (VirtualDiagnosisManager.IsVirtualError(216))
                    {
                        code = 216;
                        fail = true;
                    }
                    else if (VirtualDiagnosisManager.IsVirtualError(217))
                    {
                        code = 217;
                        fail = true;
                    }
                }
                else
                {
                    if (fail)
                    {
                        // GetCode returns the raw status bytes. Only byte index 2 is examined
                        // here.
                        var data = Controller.Entity.Livedata.ExceptionData.GetCode();
                        // The mask 0x18 keeps bits 3 and 4. Example: data[2] = 0x0C masks to 0x08
                        // and gives 215; 0x10 gives 216; both bits set or both clear falls through
                        // to 217.
                        if ((data[2] & 0x18) == 0x8)//右HB absent
                        {
                            code = 215;
                        }
                        else if ((data[2] & 0x18) == 0x10)//左HB absent
                        {
                            code = 216;
                        }
                        else//都异常
                        {
                            code = 217;
                        }
                    }
                }
                if (fail)
                {
                    string log = string.Empty;
                    TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                    // The numbers set above are compared with DiagnosisCode members here. Any code
                    // that matches neither of the first two members takes the last branch.
                    if (code == (ushort)DiagnosisCode.InnerHBridgeFinal)
                    {
                        // The formatted supply voltage and current go into log, and log is passed
                        // as the extra last argument.
                        log = string.Format(StringsManager.GetString("Diagnosis_215"), supplyVoltage.ToString("0.000"), supplyCurrent.ToString("0.000"));
                        // This TException overload receives a separate short text
                        // (Diagnosis_215_1) as its message and the formatted log as a trailing
                        // argument. Only the H-bridge callbacks use it.
                        List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, StringsManager.GetString("Diagnosis_215_1"), "", "", log) };//格式
                        temp.Add(new TException((ushort)DiagnosisCode.InnerHBridgePositiveEccentricity));
                        temp.Add(new TException((ushort)DiagnosisCode.InnerHBridgeReverse));
                        item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    }
                    else if (code == (ushort)DiagnosisCode.InnerHBridgePositiveEccentricity)
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_216"), supplyVoltage.ToString("0.000"), supplyCurrent.ToString("0.000"));
                        List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, StringsManager.GetString("Diagnosis_216_1"), "", "", log) };//格式
                        temp.Add(new TException((ushort)DiagnosisCode.InnerHBridgeFinal));
                        temp.Add(new TException((ushort)DiagnosisCode.InnerHBridgeReverse));
                        item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    }
                    else
                    {
                        // The final branch uses Diagnosis_217 and Diagnosis_217_1, so any code it
                        // receives gets that wording.
                        log = string.Format(StringsManager.GetString("Diagnosis_217"), supplyVoltage.ToString("0.000"), supplyCurrent.ToString("0.000"));
                        List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, StringsManager.GetString("Diagnosis_217_1"), "", "", log) };//格式
                        temp.Add(new TException((ushort)DiagnosisCode.InnerHBridgePositiveEccentricity));
                        temp.Add(new TException((ushort)DiagnosisCode.InnerHBridgeFinal));
                        item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    }
                    // Codes 215, 216 and 217 map to bits 14, 15 and 16.
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);//设置uint值中的指定位
                    return false;
                }
                else
                {
                    // A pass clears all three inner-bridge bits, whichever one was set before.
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.InnerHBridgeFinal);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.InnerHBridgePositiveEccentricity);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.InnerHBridgeReverse);
                    // On a pass, all three inner-bridge codes are reported bare in a single
                    // result.
                    List<TException> temp = new List<TException>() { new TException((ushort)DiagnosisCode.InnerHBridgeFinal) };
                    temp.Add(new TException((ushort)DiagnosisCode.InnerHBridgePositiveEccentricity));
                    temp.Add(new TException((ushort)DiagnosisCode.InnerHBridgeReverse));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    return true;
                }
            }
        }

        /// <summary>
        /// Judges the upper outer H-bridge on low-temperature controllers. It follows the
        /// inner-bridge pattern but reads a different pair of status bits and reports codes 218 to
        /// 220.
        /// </summary>
        private static bool UpperOuterHBridgeItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsInnerHBridgeError;//制冷后的诊断标志
            float supplyVoltage = LiveData.ControlRelatedData.SupplyVoltage;     //制冷后的工作电压
            float supplyCurrent = LiveData.ControlRelatedData.SupplyCurrent;     //制冷后的工作电流
            {
                ushort code = 0;
                if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
                {
                    // Virtual codes are tried in order 218, 219, 220.
                    if (VirtualDiagnosisManager.IsVirtualError(218))
                    {
                        code = 218;
                        fail = true;
                    }
                    else if (VirtualDiagnosisManager.IsVirtualError(219))
                    {
                        code = 219;
                        fail = true;
                    }
                    else if (VirtualDiagnosisManager.IsVirtualError(220))
                    {
                        code = 220;
                        fail = true;
                    }
                }
                else
                {
                    if (fail)
                    {
                        var data = Controller.Entity.Livedata.ExceptionData.GetCode();
                        // The mask 0x60 keeps bits 5 and 6 of byte index 2. Example: 0x20 gives
                        // 218; 0x40 gives 219; 0x60 or 0x00 falls through to 220.
                        if ((data[2] & 0x60) == 0x20)//右HB absent
                        {
                            code = 218;
                        }
                        else if ((data[2] & 0x60) == 0x40)//左HB absent
                        {
                            code = 219;
                        }
                        else//都异常
                        {
                            code = 220;
                        }
                    }
                }
                if (fail)
                {
                    string log = string.Empty;
                    TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                    // Codes that match neither of the first two DiagnosisCode members are handled
                    // by the Diagnosis_220 branch.
                    if (code == (ushort)DiagnosisCode.UpperHBridgeFinal)
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_218"), supplyVoltage.ToString("0.000"), supplyCurrent.ToString("0.000"));
                        // As with the inner bridge, the short text is the message and the
                        // formatted log is passed as the trailing argument.
                        List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, StringsManager.GetString("Diagnosis_218_1"), "", "", log) };//格式
                        temp.Add(new TException((ushort)DiagnosisCode.UpperHBridgePositiveEccentricity));
                        temp.Add(new TException((ushort)DiagnosisCode.UpperHBridgeReverse));
                        item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    }
                    else if (code == (ushort)DiagnosisCode.UpperHBridgePositiveEccentricity)
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_219"), supplyVoltage.ToString("0.000"), supplyCurrent.ToString("0.000"));
                        List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, StringsManager.GetString("Diagnosis_219_1"), "", "", log) };//格式
                        temp.Add(new TException((ushort)DiagnosisCode.UpperHBridgeFinal));
                        temp.Add(new TException((ushort)DiagnosisCode.UpperHBridgeReverse));
                        item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    }
                    else
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_220"), supplyVoltage.ToString("0.000"), supplyCurrent.ToString("0.000"));
                        List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, StringsManager.GetString("Diagnosis_220_1"), "", "", log) };//格式
                        temp.Add(new TException((ushort)DiagnosisCode.UpperHBridgePositiveEccentricity));
                        temp.Add(new TException((ushort)DiagnosisCode.UpperHBridgeFinal));
                        item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    }
                    // Codes 218, 219 and 220 map to bits 17, 18 and 19.
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);//设置uint值中的指定位
                    return false;
                }
                else
                {
                    // A pass clears all three upper-bridge bits and reports the three codes bare.
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.UpperHBridgeFinal);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.UpperHBridgePositiveEccentricity);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.UpperHBridgeReverse);
                    List<TException> temp = new List<TException>() { new TException((ushort)DiagnosisCode.UpperHBridgeFinal) };
                    temp.Add(new TException((ushort)DiagnosisCode.UpperHBridgePositiveEccentricity));
                    temp.Add(new TException((ushort)DiagnosisCode.UpperHBridgeReverse));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    return true;
                }
            }
        }

        /// <summary>
        /// Judges the under outer H-bridge on low-temperature controllers with codes 221 to 223.
        /// The classification rule here differs from the other two bridge callbacks.
        /// </summary>
        private static bool UnderOuterHBridgeItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsInnerHBridgeError;//制冷后的诊断标志
            float supplyVoltage = LiveData.ControlRelatedData.SupplyVoltage;     //制冷后的工作电压
            float supplyCurrent = LiveData.ControlRelatedData.SupplyCurrent;     //制冷后的工作电流
            {
                ushort code = 0;
                if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
                {
                    // Virtual codes are tried in order 221, 222, 223.
                    if (VirtualDiagnosisManager.IsVirtualError(221))
                    {
                        code = 221;
                        fail = true;
                    }
                    else if (VirtualDiagnosisManager.IsVirtualError(222))
                    {
                        code = 222;
                        fail = true;
                    }
                    else if (VirtualDiagnosisManager.IsVirtualError(223))
                    {
                        code = 223;
                        fail = true;
                    }
                }
                else
                {
                    if (fail)
                    {
                        var data = Controller.Entity.Livedata.ExceptionData.GetCode();
                        // The byte 2 test runs first: if bits 3 and 4 are both clear, the code is
                        // 221 and byte 3 is not examined.
                        if ((data[2] & 0x18) == 0x0)//右HB absent
                        {
                            code = 221;
                        }
                        else if ((data[3] & 0x1) == 0)//左HB 不发热
                        {
                            code = 222;
                        }
                        else//都不发热
                        {
                            code = 223;
                        }
                    }
                }
                if (fail)
                {
                    string log = string.Empty;
                    TExceptionOption exceptionOption = SelfTestManager.PromptOption;
                    // Codes that match neither of the first two DiagnosisCode members take the
                    // Diagnosis_223 branch.
                    if (code == (ushort)DiagnosisCode.UnderHBridgeFinal)
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_221"), supplyVoltage.ToString("0.000"), supplyCurrent.ToString("0.000"));
                        List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, StringsManager.GetString("Diagnosis_221_1"), "", "", log) };//格式
                        temp.Add(new TException((ushort)DiagnosisCode.UnderHBridgePositiveEccentricity));
                        temp.Add(new TException((ushort)DiagnosisCode.UnderHBridgeReverse));
                        item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    }
                    else if (code == (ushort)DiagnosisCode.UnderHBridgePositiveEccentricity)
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_222"), supplyVoltage.ToString("0.000"), supplyCurrent.ToString("0.000"));
                        List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, StringsManager.GetString("Diagnosis_222_1"), "", "", log) };//格式
                        temp.Add(new TException((ushort)DiagnosisCode.UnderHBridgeFinal));
                        temp.Add(new TException((ushort)DiagnosisCode.UnderHBridgeReverse));
                        item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    }
                    else
                    {
                        log = string.Format(StringsManager.GetString("Diagnosis_223"), supplyVoltage.ToString("0.000"), supplyCurrent.ToString("0.000"));
                        List<TException> temp = new List<TException>() { new TException(code, exceptionOption, true, StringsManager.GetString("Diagnosis_223_1"), "", "", log) };//格式
                        temp.Add(new TException((ushort)DiagnosisCode.UnderHBridgePositiveEccentricity));
                        temp.Add(new TException((ushort)DiagnosisCode.UnderHBridgeFinal));
                        item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    }
                    // Codes 221, 222 and 223 map to bits 20, 21 and 22.
                    SetBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)code);//设置uint值中的指定位
                    return false;
                }
                else
                {
                    // A pass clears all three under-bridge bits and reports the three codes bare.
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.UnderHBridgeFinal);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.UnderHBridgePositiveEccentricity);
                    ClearBitByCode(ref Controller.Entity._isControlExceptionExist, (ushort)DiagnosisCode.UnderHBridgeReverse);
                    List<TException> temp = new List<TException>() { new TException((ushort)DiagnosisCode.UnderHBridgeFinal) };
                    temp.Add(new TException((ushort)DiagnosisCode.UnderHBridgePositiveEccentricity));
                    temp.Add(new TException((ushort)DiagnosisCode.UnderHBridgeReverse));
                    item.DiagnosisResult = new MultiDiagnosisResult(temp);
                    return true;
                }
            }
        }

        /// <summary>
        /// Judges the 12 V rail with code 224 using two flags. The error flag fails the check
        /// whatever the reading is. The abnormal flag fails it only when the reading lies outside
        /// the limits. With neither flag set the check passes. This callback does not touch the bit
        /// mask.
        /// </summary>
        private static bool Vol_12VItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsDCVoltageError;
            bool outOfRange = Controller.Entity.Livedata.ExceptionData.IsDCVoltageAbnormal;
            float voltageFor12V = LiveData.DiagnosisData.VoltageFor12V;
            float min12V = DiagnosisParams.CB12VLowLimit;
            float max12V = DiagnosisParams.CB12VHighLimit;
            ushort code = 224;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // In virtual mode only the error flag is replaced. The abnormal flag and the range
                // test below still use real data.
                fail = VirtualDiagnosisManager.IsVirtualError(224);
            }
            if (fail)
            {
                string log = string.Empty;
                // All DC rail failures use LogOption, not PromptOption.
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                // The message takes the lower and upper limit as stored, then the reading
                // formatted to three decimals.
                log = string.Format(StringsManager.GetString("Diagnosis_224"), min12V, max12V, voltageFor12V.ToString("0.000"));
                // This TException overload takes no boolean argument, unlike the matching calls in
                // the other rail callbacks.
                TException exception = new TException(code, exceptionOption, log, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exception);
                return false;
            }
            else if (outOfRange)
            {
                // The comparisons are strict, so a reading exactly on a limit passes. With limits
                // of 11 and 13, a reading of 13.2 fails while 13 and 12.1 pass.
                if (voltageFor12V > DiagnosisParams.CB12VHighLimit || voltageFor12V < DiagnosisParams.CB12VLowLimit)
                {
                    string log = string.Empty;
                    TExceptionOption exceptionOption = SelfTestManager.LogOption;
                    log = string.Format(StringsManager.GetString("Diagnosis_224"), min12V, max12V, voltageFor12V.ToString("0.000"));
                    TException exception = new TException(code, exceptionOption, log, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exception);
                    return false;
                }
                else
                {
                    // When the abnormal flag is set but the reading is within the limits, the rail
                    // is reported as passing.
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }

        }

        /// <summary>
        /// Judges the 5.85 V rail with code 225, using the same error flag, abnormal flag and range
        /// test as the 12 V check.
        /// </summary>
        private static bool Vol_5_85VItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsDCVoltageError;//error（系统是否有错误引起了电源电压异常）
            bool outOfRange = Controller.Entity.Livedata.ExceptionData.IsDCVoltageAbnormal;//outofrange（是否脱离标称工作电压，电源电压异常）
            float voltageFor5_85V = LiveData.DiagnosisData.VoltageFor5_85V;
            float min5_85V = DiagnosisParams.CB5_85VLowLimit;
            float max5_85V = DiagnosisParams.CB5_85VHighLimit;
            ushort code = 225;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // Virtual mode replaces only the error flag; the abnormal flag still comes from
                // live data.
                fail = VirtualDiagnosisManager.IsVirtualError(225);
            }
            if (fail)
            {
                string log = string.Empty;
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                log = string.Format(StringsManager.GetString("Diagnosis_225"), min5_85V, max5_85V, voltageFor5_85V.ToString("0.000"));
                TException exception = new TException(code, exceptionOption, true, log, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exception);
                return false;
            }
            else if (outOfRange)
            {
                // Strict comparisons against CB5_85VLowLimit and CB5_85VHighLimit: a reading equal
                // to either limit passes.
                if (voltageFor5_85V > DiagnosisParams.CB5_85VHighLimit || voltageFor5_85V < DiagnosisParams.CB5_85VLowLimit)
                {
                    string log = string.Empty;
                    TExceptionOption exceptionOption = SelfTestManager.LogOption;
                    log = string.Format(StringsManager.GetString("Diagnosis_225"), min5_85V, max5_85V, voltageFor5_85V.ToString("0.000"));
                    TException exception = new TException(code, exceptionOption, true, log, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exception);
                    return false;
                }
                else
                {
                    // The abnormal flag with an in-range reading still counts as a pass.
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// Judges the 5 V rail with code 226, using the same two-flag pattern as the other rail
        /// checks.
        /// </summary>
        private static bool Vol_5VItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsDCVoltageError;
            bool outOfRange = Controller.Entity.Livedata.ExceptionData.IsDCVoltageAbnormal;
            float voltageFor5V = LiveData.DiagnosisData.VoltageFor5V;
            float min5V = DiagnosisParams.CB5VLowLimit;
            float max5V = DiagnosisParams.CB5VHighLimit;
            ushort code = 226;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // Only the error flag is replaced in virtual mode.
                fail = VirtualDiagnosisManager.IsVirtualError(226);
            }
            if (fail)
            {
                string log = string.Empty;
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                log = string.Format(StringsManager.GetString("Diagnosis_226"), min5V, max5V, voltageFor5V.ToString("0.000"));
                TException exception = new TException(code, exceptionOption, true, log, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exception);
                return false;
            }
            else if (outOfRange)
            {
                // A reading equal to CB5VLowLimit or CB5VHighLimit passes, because both
                // comparisons are strict.
                if (voltageFor5V > DiagnosisParams.CB5VHighLimit || voltageFor5V < DiagnosisParams.CB5VLowLimit)
                {
                    string log = string.Empty;
                    TExceptionOption exceptionOption = SelfTestManager.LogOption;
                    log = string.Format(StringsManager.GetString("Diagnosis_226"), min5V, max5V, voltageFor5V.ToString("0.000"));
                    TException exception = new TException(code, exceptionOption, true, log, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exception);
                    return false;
                }
                else
                {
                    // An in-range reading with the abnormal flag set passes.
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        /// <summary>
        /// Judges the 24 V rail with code 227. On low-temperature controllers the same reading is
        /// checked against the 30 V limits instead of the 24 V ones.
        /// </summary>
        private static bool Vol_24VItemCallBack(DiagnosisItem item)
        {
            bool fail = Controller.Entity.Livedata.ExceptionData.IsDCVoltageError;
            bool outOfRange = Controller.Entity.Livedata.ExceptionData.IsDCVoltageAbnormal;
            float voltageFor24V = LiveData.DiagnosisData.VoltageFor24V;
            // The limits are chosen once here and then used for both the message and the range
            // test, so the two always refer to the same bounds.
            float min24V = Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock ? DiagnosisParams.CB30VLowLimit : DiagnosisParams.CB24VLowLimit;
            float max24V = Controller.Entity.ControllerType == ControllerType.LowTemperatureDryBlock ? DiagnosisParams.CB30VHighLimit : DiagnosisParams.CB24VHighLimit;
            ushort code = 227;
            if (VirtualDiagnosisManager.IsVirtualStateOn) //虚拟诊断测试
            {
                // Only the error flag is replaced in virtual mode.
                fail = VirtualDiagnosisManager.IsVirtualError(227);
            }
            if (fail)
            {
                string log = string.Empty;
                TExceptionOption exceptionOption = SelfTestManager.LogOption;
                log = string.Format(StringsManager.GetString("Diagnosis_227"), min24V, max24V, voltageFor24V.ToString("0.000"));
                TException exception = new TException(code, exceptionOption, true, log, "", "");
                item.DiagnosisResult = new SingleDiagnosisResult(exception);
                return false;
            }
            else if (outOfRange)
            {
                // Compares against the limits chosen above rather than reading DiagnosisParams
                // again, so the 30 V limits apply to low-temperature controllers.
                if (voltageFor24V > max24V || voltageFor24V < min24V)
                {
                    string log = string.Empty;
                    TExceptionOption exceptionOption = SelfTestManager.LogOption;
                    log = string.Format(StringsManager.GetString("Diagnosis_227"), min24V, max24V, voltageFor24V.ToString("0.000"));
                    TException exception = new TException(code, exceptionOption, true, log, "", "");
                    item.DiagnosisResult = new SingleDiagnosisResult(exception);
                    return false;
                }
                else
                {
                    // An in-range reading with the abnormal flag set passes.
                    item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                    return true;
                }
            }
            else
            {
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(code));
                return true;
            }
        }

        #region 设置uint类型数据中的位
        /// <summary>
        /// Turns a diagnosis code into a bit index by subtracting 201, so 201 maps to bit 0 and 227
        /// to bit 26. C# masks a uint shift count to its low five bits, so only codes 201 to 232
        /// get distinct bits.
        /// </summary>
        private static void SetBitByCode(ref uint value, ushort code)//设置uint值中的指定位
        {
            SetBit(ref value, (byte)(code - 201));
        }

        /// <summary>
        /// Clears the bit that SetBitByCode would set for the same code. Example: code 212 clears
        /// bit 11.
        /// </summary>
        private static void ClearBitByCode(ref uint value, ushort code)
        {
            ClearBit(ref value, (byte)(code - 201));
        }

        /// <summary>
        /// ORs in 1 shifted by bits, so setting a bit that is already set changes nothing. Example:
        /// bits 4 on value 0x1 gives 0x11.
        /// </summary>
        private static void SetBit(ref uint value, byte bits)//设置uint值中的指定位
        {
            value = value | ((uint)1 << bits);
        }

        /// <summary>
        /// ANDs with the complement of the single-bit mask, so clearing a bit that is already clear
        /// changes nothing. Example: bits 4 on 0x11 gives 0x1.
        /// </summary>
        private static void ClearBit(ref uint value, byte bits)
        {
            value = value & ~((uint)1 << bits);
        }

        #endregion
    }
}
