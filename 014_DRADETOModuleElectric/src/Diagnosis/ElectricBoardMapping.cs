/*
 * Registers nine checks for the electricity board with the diagnosis manager and supplies the
 * callback each one runs. The static constructor creates the shared list and passes it to
 * DiagnosisManager.Register only when Electricity.Enabled is true; InitItems then clears and
 * refills that same list instance. Each callback reads one value from Electricity.Entity and
 * compares it with a low/high pair from DiagnosisParams. The virtual diagnosis switch can replace
 * that comparison's outcome, and the callback stores a SingleDiagnosisResult on the item,
 * returning true for pass and false for fault. The three 24V checks also read and clear a
 * per-supply operated flag that lets one check pass after the supply is switched.
 */
using System.Collections.Generic;
using System.Text;
using SelreFen.Application.ExceptionV2;
using DRADETO.Diagnosis;
using DRADETO.Resources;

namespace DRADETO.Module.Electric.Diagnosis
{
    /// <summary>
    /// 在本类中添加需要注册的诊断项目
    /// </summary>
    public class ElectricBoardMapping
    {
        static int _decimals;
        /// <summary>
        /// Created once in the static constructor and only mutated in place by InitItems, so the
        /// object handed to Register is the one that ends up holding the items.
        /// </summary>
        static List<IDiagnosisable> _diagItems;

        /// <summary>
        /// Rebuilds the item list. Because the list is cleared first, each Find below searches only
        /// items added earlier in this same call, so none of the nine IDs is found. All nine items
        /// are therefore created fresh on every call, and repeated calls never leave duplicates.
        /// Each item gets BoardType.Electricity, its FuncID, the value 20000 and its callback.
        /// </summary>
        public static void InitItems()
        {
            _diagItems.Clear();
            DiagnosisItem item1 = _diagItems.Find((e) => (e as DiagnosisItem).FuncID == 304) as DiagnosisItem;
            if (item1 == null)//304：+24V短路
            {
                item1 = new DiagnosisItem(BoardType.Electricity, 304, 20000, Vol_24VItemCallback);
                _diagItems.Add(item1);
            }
            DiagnosisItem item2 = _diagItems.Find((e) => (e as DiagnosisItem).FuncID == 305) as DiagnosisItem;
            if (item2 == null)//305：+5V异常
            {
                item2 = new DiagnosisItem(BoardType.Electricity, 305, 20000, Vol_5VItemCallback);
                _diagItems.Add(item2);
            }
            DiagnosisItem item3 = _diagItems.Find((e) => (e as DiagnosisItem).FuncID == 306) as DiagnosisItem;
            if (item3 == null)//306：-5V异常
            {
                item3 = new DiagnosisItem(BoardType.Electricity, 306, 20000, Vol_Neg_5VItemCallback);
                _diagItems.Add(item3);
            }
            DiagnosisItem item4 = _diagItems.Find((e) => (e as DiagnosisItem).FuncID == 307) as DiagnosisItem;
            if (item4 == null)//307：+2.5V异常
            {
                item4 = new DiagnosisItem(BoardType.Electricity, 307, 20000, Vol_2_5VItemCallback);
                _diagItems.Add(item4);
            }
            DiagnosisItem item5 = _diagItems.Find((e) => (e as DiagnosisItem).FuncID == 308) as DiagnosisItem;
            if (item5 == null)//308：-2.5V异常
            {
                item5 = new DiagnosisItem(BoardType.Electricity, 308, 20000, Vol_Neg_2_5VItemCallback);
                _diagItems.Add(item5);
            }

            DiagnosisItem item6 = _diagItems.Find((e) => (e as DiagnosisItem).FuncID == 309) as DiagnosisItem;
            if (item6 == null)//309：通道A+24V异常
            {
                item6 = new DiagnosisItem(BoardType.Electricity, 309, 20000, Vol_CHA_24VItemCallback);
                _diagItems.Add(item6);
            }
            DiagnosisItem item7 = _diagItems.Find((e) => (e as DiagnosisItem).FuncID == 310) as DiagnosisItem;
            if (item7 == null)//310：通道B+24V异常
            {
                item7 = new DiagnosisItem(BoardType.Electricity, 310, 20000, Vol_CHB_24VItemCallback);
                _diagItems.Add(item7);
            }
            DiagnosisItem item8 = _diagItems.Find((e) => (e as DiagnosisItem).FuncID == 311) as DiagnosisItem;
            if (item8 == null)//311：印刷电路板温度异常
            {
                // FuncID 311 is checked by Vol_5_8VItemCallback, which reads VoltageValue.V5_8.
                item8 = new DiagnosisItem(BoardType.Electricity, 311, 20000, Vol_5_8VItemCallback);
                _diagItems.Add(item8);
            }
            DiagnosisItem item9 = _diagItems.Find((e) => (e as DiagnosisItem).FuncID == 312) as DiagnosisItem;
            if (item9 == null)//312：电压采样温度异常
            {
                // FuncID 312 is checked by AD7190ItemCallback, which reads
                // Electricity.Entity.ADTemperature.
                item9 = new DiagnosisItem(BoardType.Electricity, 312, 20000, AD7190ItemCallback);
                _diagItems.Add(item9);
            }
        }

        /// <summary>
        /// Runs once before the first use of any static member, so _diagItems exists before
        /// InitItems touches it. When Electricity.Enabled is false the list is still created but
        /// never registered, so InitItems fills a list the manager was not given.
        /// </summary>
        static ElectricBoardMapping()
        {
            _decimals = 3;

            _diagItems = new List<IDiagnosisable>();
            if (Electricity.Enabled)
                DiagnosisManager.Register(_diagItems);
        }

        /// <summary>
        /// Checks the total +24V reading. The Open limits apply while Supply24VEnabled is true, and
        /// the Close limits apply otherwise. Both comparisons are strict, so a value equal to
        /// either limit passes; for example, with limits of 22 and 26, a reading of 26.0 passes and
        /// 26.001 fails.
        /// </summary>
        private static bool Vol_24VItemCallback(DiagnosisItem item)
        {
            float volVal = Electricity.Entity.Total24VValue;
            float high, low;
            high = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VHighLimit : DiagnosisParams.EBClose24VHighLimit;
            low = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VLowLimit : DiagnosisParams.EBClose24VLowLimit;
            bool flag = volVal > high || volVal < low;
            ushort funID = 304;
            // With virtual diagnosis on, the measured comparison is discarded and the outcome
            // comes only from IsVirtualError for this ID. A real out-of-range reading can then
            // pass, and an in-range one can fail.
            if (VirtualDiagnosisManager.IsVirtualStateOn)//虚拟诊断标志
            {
                flag = VirtualDiagnosisManager.IsVirtualError(304);
            }
            // A fault is reported only while Supply24VOperatedCH is false. If it is true, control
            // falls through to the pass path, which also clears the flag, so the grace lasts
            // exactly one call. An out-of-range reading right after the flag is set passes once,
            // then fails on the next call if it is still out of range.
            if (flag && !Electricity.Entity.Supply24VOperatedCH)//Electricity.Entity.Supply24VOperatedCH：通道关闭时，关闭过程判定
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string str = StringsManager.GetString("Diagnosis_304");//电流输出板：+24V断路

                // The resource string receives low, high and the reading as arguments 0, 1 and 2,
                // with the reading rounded to three decimals; for example, 26.4567 becomes
                // "26.457".
                str = string.Format(str, low, high, volVal.ToString("0.000"));
                // The failed result replaces whatever the item held from its previous run, and the
                // log option is read from SelfTestManager at the moment of the fault.
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID, logOption, true, str, "", ""));
                return false;
            }
            // Reached on every pass, including a suppressed fault, so the operated flag is always
            // consumed here.
            Electricity.Entity.Supply24VOperatedCH = false;
            // A TException built from the ID alone is the result stored for a passing check.
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID));
            return true;
        }

        /// <summary>
        /// Checks the +5V rail against a fixed EB5V pair. Unlike the 24V checks, there is no
        /// enabled-state choice and no grace flag, so any out-of-range reading fails at once.
        /// </summary>
        private static bool Vol_5VItemCallback(DiagnosisItem item)
        {
            float volVal = Electricity.Entity.VoltageValue.PositiveV5;
            float high = DiagnosisParams.EB5VHighLimit;
            float low = DiagnosisParams.EB5VLowLimit;
            // If the configured low were above high, no reading could satisfy both bounds and this
            // check would fail on every call.
            bool flag = volVal > high || volVal < low;
            ushort funID = 305;
            if (VirtualDiagnosisManager.IsVirtualStateOn)//虚拟诊断标志
            {
                flag = VirtualDiagnosisManager.IsVirtualError(305);
            }
            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string str = StringsManager.GetString("Diagnosis_305");//电流输出板：5V电压源异常

                str = string.Format(str, low, high, volVal.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID, logOption, true, str, "", ""));
                return false;
            }
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID));
            return true;
        }

        /// <summary>
        /// Applies the same fixed-limit pattern to the NegativeV5 reading under ID 306. Low must be
        /// the more negative bound of the pair for in-range readings to pass.
        /// </summary>
        private static bool Vol_Neg_5VItemCallback(DiagnosisItem item)
        {
            float volVal = Electricity.Entity.VoltageValue.NegativeV5;
            float high = DiagnosisParams.EBNeg5VHighLimit;
            float low = DiagnosisParams.EBNeg5VLowLimit;
            bool flag = volVal > high || volVal < low;
            ushort funID = 306;
            if (VirtualDiagnosisManager.IsVirtualStateOn)//虚拟诊断标志
            {
                flag = VirtualDiagnosisManager.IsVirtualError(306);
            }
            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string str = StringsManager.GetString("Diagnosis_306");//电流输出板：-5V电压源异常

                str = string.Format(str, low, high, volVal.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID, logOption, true, str, "", ""));
                return false;
            }
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID));
            return true;
        }

        /// <summary>
        /// Applies the fixed-limit pattern to PositiveV2_5 under ID 307, using the EB2_5V pair.
        /// </summary>
        private static bool Vol_2_5VItemCallback(DiagnosisItem item)
        {
            float volVal = Electricity.Entity.VoltageValue.PositiveV2_5;
            float high = DiagnosisParams.EB2_5VHighLimit;
            float low = DiagnosisParams.EB2_5VLowLimit;
            bool flag = volVal > high || volVal < low;
            ushort funID = 307;
            if (VirtualDiagnosisManager.IsVirtualStateOn)//虚拟诊断标志
            {
                flag = VirtualDiagnosisManager.IsVirtualError(307);
            }
            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string str = StringsManager.GetString("Diagnosis_307");//电流输出板：+2.5V电压源异常

                str = string.Format(str, low, high, volVal.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID, logOption, true, str, "", ""));
                return false;
            }
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID));
            return true;
        }

        /// <summary>
        /// Applies the fixed-limit pattern to NegativeV2_5 under ID 308, using the EBNeg2_5V pair.
        /// </summary>
        private static bool Vol_Neg_2_5VItemCallback(DiagnosisItem item)
        {
            float volVal = Electricity.Entity.VoltageValue.NegativeV2_5;
            float high = DiagnosisParams.EBNeg2_5VHighLimit;
            float low = DiagnosisParams.EBNeg2_5VLowLimit;
            bool flag = volVal > high || volVal < low;
            ushort funID = 308;
            if (VirtualDiagnosisManager.IsVirtualStateOn)//虚拟诊断标志
            {
                flag = VirtualDiagnosisManager.IsVirtualError(308);
            }
            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string str = StringsManager.GetString("Diagnosis_308");//电流输出板：-2.5V电压源异常

                str = string.Format(str, low, high, volVal.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID, logOption, true, str, "", ""));
                return false;
            }
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID));
            return true;
        }

        /// <summary>
        /// Channel A variant of the 24V check. When the supply is enabled it uses the _CH open
        /// limits, but when disabled it shares the Close limits used by the total 24V check. Its
        /// one-call grace flag is Supply24VOperatedCH1, consumed on the pass path in the same way.
        /// </summary>
        private static bool Vol_CHA_24VItemCallback(DiagnosisItem item)
        {
            float volVal = Electricity.Entity.VoltageValue.ChaV24Value;
            float high, low;
            high = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VHighLimit_CH : DiagnosisParams.EBClose24VHighLimit;
            low = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VLowLimit_CH : DiagnosisParams.EBClose24VLowLimit;
            bool flag = volVal > high || volVal < low;
            ushort funID = 309;
            if (VirtualDiagnosisManager.IsVirtualStateOn)//虚拟诊断标志
            {
                flag = VirtualDiagnosisManager.IsVirtualError(309);
            }
            // Each channel has its own operated flag, so clearing the grace for channel A leaves
            // channel B and the total check untouched.
            if (flag && !Electricity.Entity.Supply24VOperatedCH1)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string str = StringsManager.GetString("Diagnosis_309");//+24V_CHA回检异常

                str = string.Format(str, low, high, volVal.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID, logOption, true, str, "", ""));
                return false;
            }
            Electricity.Entity.Supply24VOperatedCH1 = false;
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID));
            return true;
        }

        /// <summary>
        /// Channel B counterpart, reading ChbV24Value under ID 310 with grace flag
        /// Supply24VOperatedCH2. All three 24V checks read the common Supply24VEnabled to pick
        /// their limits.
        /// </summary>
        private static bool Vol_CHB_24VItemCallback(DiagnosisItem item)
        {
            float volVal = Electricity.Entity.VoltageValue.ChbV24Value;
            float high, low;
            high = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VHighLimit_CH : DiagnosisParams.EBClose24VHighLimit;
            low = Electricity.Entity.Supply24VEnabled ? DiagnosisParams.EBOpen24VLowLimit_CH : DiagnosisParams.EBClose24VLowLimit;
            bool flag = volVal > high || volVal < low;
            ushort funID = 310;
            if (VirtualDiagnosisManager.IsVirtualStateOn)//虚拟诊断标志
            {
                flag = VirtualDiagnosisManager.IsVirtualError(310);
            }
            if (flag && !Electricity.Entity.Supply24VOperatedCH2)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string str = StringsManager.GetString("Diagnosis_310");//+24V_CHB回检异常

                str = string.Format(str, low, high, volVal.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID, logOption, true, str, "", ""));
                return false;
            }
            Electricity.Entity.Supply24VOperatedCH2 = false;
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID));
            return true;
        }

        /// <summary>
        /// Tests VoltageValue.V5_8 for ID 311 against the EB5_8V pair, with the same strict range
        /// test and virtual override as the other fixed-limit checks.
        /// </summary>
        private static bool Vol_5_8VItemCallback(DiagnosisItem item)
        {
            float volVal = Electricity.Entity.VoltageValue.V5_8;
            float high = DiagnosisParams.EB5_8VHighLimit;
            float low = DiagnosisParams.EB5_8VLowLimit;
            bool flag = volVal > high || volVal < low;
            ushort funID = 311;
            if (VirtualDiagnosisManager.IsVirtualStateOn)//虚拟诊断标志
            {
                flag = VirtualDiagnosisManager.IsVirtualError(311);
            }
            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string str = StringsManager.GetString("Diagnosis_311");//电源检测电路温度异常

                str = string.Format(str, low, high, volVal.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID, logOption, true, str, "", ""));
                return false;
            }
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID));
            return true;
        }

        /// <summary>
        /// Tests ADTemperature for ID 312 against the EBAD7190Tem limit pair. As elsewhere, a value
        /// equal to a limit passes.
        /// </summary>
        private static bool AD7190ItemCallback(DiagnosisItem item)
        {
            float volVal = Electricity.Entity.ADTemperature;
            float high = DiagnosisParams.EBAD7190TemHighLimit;
            float low = DiagnosisParams.EBAD7190TemLowLimit;
            bool flag = volVal > high || volVal < low;
            ushort funID = 312;
            if (VirtualDiagnosisManager.IsVirtualStateOn)//虚拟诊断标志
            {
                flag = VirtualDiagnosisManager.IsVirtualError(312);
            }
            if (flag)
            {
                TExceptionOption logOption = SelfTestManager.LogOption;
                string str = StringsManager.GetString("Diagnosis_312");//电压片采样温度异常

                // Only the reading is passed to the format, so this message can show the reading
                // as placeholder 0 but never the limits.
                str = string.Format(str, volVal.ToString("0.000"));
                item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID, logOption, true, str, "", ""));
                return false;
            }
            // Passing results are rebuilt on each call, so a check that recovers replaces its
            // earlier fault result with a plain ID-only TException.
            item.DiagnosisResult = new SingleDiagnosisResult(new TException(funID));
            return true;
        }
    }
}
