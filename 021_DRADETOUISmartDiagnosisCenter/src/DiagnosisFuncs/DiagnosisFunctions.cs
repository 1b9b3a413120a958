/*
 * Implements each diagnosis check as a public static method that reads one live value, grades it
 * with a helper, stores the grade in its StatesOfSystem property and returns it. Range grades a
 * reading against inclusive limits, Flag passes unless the board's fault flag is set, Present
 * passes when a component is found, and Item runs one self test on the electric board. Checks
 * tagged with ControllerType belong to the HT controller, the LT controller or both. The HT and LT
 * helpers cast the controller state, so the checks that use them complete only when the system
 * holds the matching derived state.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using SelreFen.Application.ExceptionV2;
using DRADETO.Core.Platform;
using DRADETO.Diagnosis;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.UI.SmartDiagnosisCenter.NewTypes;

namespace DRADETO.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
    /// <summary>
    /// The checks of the guided diagnosis. DiagnosisForm runs the public static methods by
    /// reflection in declaration order, the i-th for the i-th check row, so they follow the order
    /// of the state properties: main board, controller board (the derived type's own properties
    /// first), electric board. Each check stores its result in the system states and returns it
    /// (MResult 1 pass, 0 fail).
    /// </summary>
    public class DiagnosisFunctions
    {
        #region Main board

        /// <summary>
        /// The dry block type picks the limit pair: HighTemperatureDryBlock uses the
        /// high-temperature limits and every other type uses the low-temperature ones.
        /// </summary>
        public static ComplexType MainBoard24V(StatesOfSystem system)
        {
            bool high = SelfTestManager.ControlType == DeviceType.HighTemperatureDryBlock;
            return system.MainBoard.StateOf24V = Range(PlatformHelper.ADCChannel1Voltage,
                high ? DiagnosisParams.MB24VHighTempLowLimit : DiagnosisParams.MB24VLowTempLowLimit,
                high ? DiagnosisParams.MB24VHighTempHighLimit : DiagnosisParams.MB24VLowTempHighLimit, "V");
        }

        /// <summary>
        /// The main board rails come from different ADC channels: 3.3 V on channel 0, 24 V on 1, 12
        /// V on 2 and 5 V on 3.
        /// </summary>
        public static ComplexType MainBoard5V(StatesOfSystem system)
        {
            return system.MainBoard.StateOf5V = Range(PlatformHelper.ADCChannel3Voltage, DiagnosisParams.MB5VLowLimit, DiagnosisParams.MB5VHighLimit, "V");
        }

        public static ComplexType MainBoard12V(StatesOfSystem system)
        {
            return system.MainBoard.StateOf12V = Range(PlatformHelper.ADCChannel2Voltage, DiagnosisParams.MB12VLowLimit, DiagnosisParams.MB12VHighLimit, "V");
        }

        public static ComplexType MainBoard3_3V(StatesOfSystem system)
        {
            return system.MainBoard.StateOf3_3V = Range(PlatformHelper.ADCChannel0Voltage, DiagnosisParams.MB3_3VLowLimit, DiagnosisParams.MB3_3VHighLimit, "V");
        }

        public static ComplexType MainBoardWifi(StatesOfSystem system)
        {
            // Wi-Fi counts as present when any interface is of type Wireless80211 or has a
            // description containing wireless in any letter case.
            return system.MainBoard.StateOfWifi = Present(HasInterface("wireless", NetworkInterfaceType.Wireless80211));
        }

        public static ComplexType MainBoardBluetooth(StatesOfSystem system)
        {
            // Unknown switches off the type match in HasInterface, so Bluetooth is found only by a
            // description containing bluetooth.
            return system.MainBoard.StateOfBluetooth = Present(HasInterface("bluetooth", NetworkInterfaceType.Unknown));
        }

        public static ComplexType MainBoardSDCard(StatesOfSystem system)
        {
            // The card counts as present only when its directory exists.
            return system.MainBoard.StateOfSDCard = Present(Directory.Exists("\\Storage_Card"));
        }

        #endregion

        #region Controller board, high temperature

        [ControllerType(ControllerType.HT)]
        public static ComplexType ControlBoard24V(StatesOfSystem system)
        {
            // HT casts the controller state, so on an LT system this throws InvalidCastException
            // instead of returning a result.
            return HT(system).StateOf24V = Range(LiveData.DiagnosisData.VoltageFor24V, DiagnosisParams.CB24VLowLimit, DiagnosisParams.CB24VHighLimit, "V");
        }

        [ControllerType(ControllerType.HT)]
        public static ComplexType ControlBoardACVoltage(StatesOfSystem system)
        {
            // The value is only shown; the grade comes from the board's AC voltage fault flag
            // alone.
            return HT(system).StateOfACVoltage = Flag(LiveData.ControlRelatedData.SupplyVoltage, "V", Controller.Entity.Livedata.ExceptionData.IsACVoltageError);
        }

        [ControllerType(ControllerType.HT)]
        public static ComplexType ControlBoardACCurrent(StatesOfSystem system)
        {
            return HT(system).StateOfACCurrent = Flag(LiveData.ControlRelatedData.SupplyCurrent, "A", Controller.Entity.Livedata.ExceptionData.IsACVoltageError);
        }

        /// <summary>
        /// The bounds are inclusive, so 49.8 Hz and 65 Hz pass while 44.9 Hz fails.
        /// </summary>
        [ControllerType(ControllerType.HT)]
        public static ComplexType ControlBoardACLineFrequency(StatesOfSystem system)
        {
            // Mains are 50 Hz or 60 Hz.
            return HT(system).StateOfACLineFrequency = Range(LiveData.DiagnosisData.ACFrequency, 45f, 65f, "Hz");
        }

        #endregion

        #region Controller board, low temperature

        [ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoard30V(StatesOfSystem system)
        {
            // LT casts the controller state, so on an HT system this throws instead of returning a
            // result.
            return LT(system).StateOf30V = Range(LiveData.DiagnosisData.VoltageFor24V, DiagnosisParams.CB30VLowLimit, DiagnosisParams.CB30VHighLimit, "V");
        }

        [ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoardTotalDCCurrent(StatesOfSystem system)
        {
            return LT(system).StateOfTotalDCCurrent = Flag(LiveData.ControlRelatedData.SupplyCurrent, "A", Controller.Entity.Livedata.ExceptionData.IsDCVoltageError);
        }

        #endregion

        #region Controller board

        /// <summary>
        /// Tagged for both controllers and written to the base controller state, so no cast is
        /// needed.
        /// </summary>
        [ControllerType(ControllerType.HT), ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoard12V(StatesOfSystem system)
        {
            return system.ControllerBoard.StateOf12V = Range(LiveData.DiagnosisData.VoltageFor12V, DiagnosisParams.CB12VLowLimit, DiagnosisParams.CB12VHighLimit, "V");
        }

        [ControllerType(ControllerType.HT), ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoard5_85V(StatesOfSystem system)
        {
            return system.ControllerBoard.StateOf5_85V = Range(LiveData.DiagnosisData.VoltageFor5_85V, DiagnosisParams.CB5_85VLowLimit, DiagnosisParams.CB5_85VHighLimit, "V");
        }

        [ControllerType(ControllerType.HT), ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoard5V(StatesOfSystem system)
        {
            return system.ControllerBoard.StateOf5V = Range(LiveData.DiagnosisData.VoltageFor5V, DiagnosisParams.CB5VLowLimit, DiagnosisParams.CB5VHighLimit, "V");
        }

        [ControllerType(ControllerType.HT), ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoardAirInletTem(StatesOfSystem system)
        {
            // Flag checks show the live value with two decimals, such as 23.50°C, but grade only
            // by the fault flag.
            return system.ControllerBoard.StateOfAirInletTem = Flag(Controller.Entity.Livedata.EnvironmentTemperature, "°C", Controller.Entity.Livedata.ExceptionData.IsEnvironmentTemperatureError);
        }

        [ControllerType(ControllerType.HT), ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoardBoardTem(StatesOfSystem system)
        {
            return system.ControllerBoard.StateOfBoardTem = Flag(LiveData.DiagnosisData.PCBTemperature, "°C", Controller.Entity.Livedata.ExceptionData.IsPCBTemperatureError);
        }

        [ControllerType(ControllerType.HT), ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoardDiffKThermocouple(StatesOfSystem system)
        {
            return system.ControllerBoard.StateOfDiffKThermocouple = Flag(LiveData.CalibrationData.MilliVoltage, "mV", Controller.Entity.Livedata.ExceptionData.IsDiffKThermocoupleError);
        }

        [ControllerType(ControllerType.HT), ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoardAnalogSwitch(StatesOfSystem system)
        {
            // The measuring switch routes the AD converter; a bad route shows as a storage or RTD
            // fault of the board.
            ControlExceptionData faults = Controller.Entity.Livedata.ExceptionData;
            return system.ControllerBoard.StateOfAnalogSwitch = Flag(LiveData.CalibrationData.ADId, string.Empty, faults.IsStorageError || faults.IsRTDError);
        }

        [ControllerType(ControllerType.HT), ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoardRTD(StatesOfSystem system)
        {
            return system.ControllerBoard.StateOfRTD = Flag(LiveData.CalibrationData.Resistance, "Ω", Controller.Entity.Livedata.ExceptionData.IsRTDError);
        }

        [ControllerType(ControllerType.HT), ControllerType(ControllerType.LT)]
        public static ComplexType ControlBoardOverTemRange(StatesOfSystem system)
        {
            // The live temperature is graded only by the board's over-temperature flag, with no
            // limit applied here.
            return system.ControllerBoard.StateOfOverTemRange = Flag(Controller.Entity.Livedata.Temperature, "°C", Controller.Entity.Livedata.ExceptionData.IsOverTemperature);
        }

        #endregion

        #region Electric board supplies

        public static ComplexType ElectricTotal24V(StatesOfSystem system)
        {
            // Rails() sends a new power status request on every call, so each electric supply
            // check reads fresh values.
            ElectricityVoltageValue rails = Rails();
            // The limit pair follows the supply switch: open limits while it is enabled, close
            // limits while it is not.
            bool on = Electricity.Entity.Supply24VEnabled;
            return system.ElectricBoard.StateOfTotal24V = Range(rails.V24Value,
                on ? DiagnosisParams.EBOpen24VLowLimit : DiagnosisParams.EBClose24VLowLimit,
                on ? DiagnosisParams.EBOpen24VHighLimit : DiagnosisParams.EBClose24VHighLimit, "V");
        }

        public static ComplexType Electric24VOfCH1(StatesOfSystem system)
        {
            // Channel checks use their own _CH limits only while the supply is on; when it is off
            // they share the total rail's close limits.
            return system.ElectricBoard.StateOf24VOfCH1 = Channel24V(Rails().ChaV24Value);
        }

        public static ComplexType Electric24VOfCH2(StatesOfSystem system)
        {
            return system.ElectricBoard.StateOf24VOfCH2 = Channel24V(Rails().ChbV24Value);
        }

        public static ComplexType Electric5V(StatesOfSystem system)
        {
            return system.ElectricBoard.StateOf5V = Range(Rails().PositiveV5, DiagnosisParams.EB5VLowLimit, DiagnosisParams.EB5VHighLimit, "V");
        }

        public static ComplexType ElectricNeg5V(StatesOfSystem system)
        {
            // The inclusive test reads as low <= value <= high, so for a negative rail the low
            // limit must be the more negative one.
            return system.ElectricBoard.StateOfNeg5V = Range(Rails().NegativeV5, DiagnosisParams.EBNeg5VLowLimit, DiagnosisParams.EBNeg5VHighLimit, "V");
        }

        public static ComplexType Electric2_5V(StatesOfSystem system)
        {
            return system.ElectricBoard.StateOf2_5V = Range(Rails().PositiveV2_5, DiagnosisParams.EB2_5VLowLimit, DiagnosisParams.EB2_5VHighLimit, "V");
        }

        public static ComplexType ElectricNeg2_5V(StatesOfSystem system)
        {
            return system.ElectricBoard.StateOfNeg2_5V = Range(Rails().NegativeV2_5, DiagnosisParams.EBNeg2_5VLowLimit, DiagnosisParams.EBNeg2_5VHighLimit, "V");
        }

        public static ComplexType Electric5_8V(StatesOfSystem system)
        {
            return system.ElectricBoard.StateOf5_8V = Range(Rails().V5_8, DiagnosisParams.EB5_8VLowLimit, DiagnosisParams.EB5_8VHighLimit, "V");
        }

        #endregion

        #region Electric board measuring items (item number in the order of the states)

        /// <summary>
        /// Each item check selects one self-test item by number, from 0 for HART up to 21 for the
        /// 30 V output of channel 2, and queries the board once; the number must match the board's
        /// own item order.
        /// </summary>
        public static ComplexType ElectricHart(StatesOfSystem system) { return system.ElectricBoard.StateOfHart = Item(0); }
        public static ComplexType ElectricRef(StatesOfSystem system) { return system.ElectricBoard.StateOfRef = Item(1); }
        public static ComplexType ElectricMVOfTC(StatesOfSystem system) { return system.ElectricBoard.StateOfMVOfTC = Item(2); }
        public static ComplexType ElectricColdOfTC(StatesOfSystem system) { return system.ElectricBoard.StateOfColdOfTC = Item(3); }
        public static ComplexType ElectricMA1(StatesOfSystem system) { return system.ElectricBoard.StateOfMA1 = Item(4); }
        public static ComplexType ElectricMA2(StatesOfSystem system) { return system.ElectricBoard.StateOfMA2 = Item(5); }
        public static ComplexType Electric400Ohm2wireOfCH1(StatesOfSystem system) { return system.ElectricBoard.StateOf400Ohm2wireOfCH1 = Item(6); }
        public static ComplexType Electric400Ohm2wireOfCH2(StatesOfSystem system) { return system.ElectricBoard.StateOf400Ohm2wireOfCH2 = Item(7); }
        public static ComplexType Electric400Ohm3wireOfCH1(StatesOfSystem system) { return system.ElectricBoard.StateOf400Ohm3wireOfCH1 = Item(8); }
        public static ComplexType Electric400Ohm3wireOfCH2(StatesOfSystem system) { return system.ElectricBoard.StateOf400Ohm3wireOfCH2 = Item(9); }
        public static ComplexType Electric400Ohm4wireOfCH1(StatesOfSystem system) { return system.ElectricBoard.StateOf400Ohm4wireOfCH1 = Item(10); }
        public static ComplexType Electric400Ohm4wireOfCH2(StatesOfSystem system) { return system.ElectricBoard.StateOf400Ohm4wireOfCH2 = Item(11); }
        public static ComplexType Electric4KOhm2wireOfCH1(StatesOfSystem system) { return system.ElectricBoard.StateOf4KOhm2wireOfCH1 = Item(12); }
        public static ComplexType Electric4KOhm2wireOfCH2(StatesOfSystem system) { return system.ElectricBoard.StateOf4KOhm2wireOfCH2 = Item(13); }
        public static ComplexType Electric4KOhm3wireOfCH1(StatesOfSystem system) { return system.ElectricBoard.StateOf4KOhm3wireOfCH1 = Item(14); }
        public static ComplexType Electric4KOhm3wireOfCH2(StatesOfSystem system) { return system.ElectricBoard.StateOf4KOhm3wireOfCH2 = Item(15); }
        public static ComplexType Electric4KOhm4wireOfCH1(StatesOfSystem system) { return system.ElectricBoard.StateOf4KOhm4wireOfCH1 = Item(16); }
        public static ComplexType Electric4KOhm4wireOfCH2(StatesOfSystem system) { return system.ElectricBoard.StateOf4KOhm4wireOfCH2 = Item(17); }
        public static ComplexType ElectricV12OfCH1(StatesOfSystem system) { return system.ElectricBoard.StateOfV12OfCH1 = Item(18); }
        public static ComplexType ElectricV12OfCH2(StatesOfSystem system) { return system.ElectricBoard.StateOfV12OfCH2 = Item(19); }
        public static ComplexType ElectricV30OfCH1(StatesOfSystem system) { return system.ElectricBoard.StateOfV30OfCH1 = Item(20); }
        public static ComplexType ElectricV30OfCH2(StatesOfSystem system) { return system.ElectricBoard.StateOfV30OfCH2 = Item(21); }

        #endregion

        #region Helpers

        private static StatesOfControllerBoardHT HT(StatesOfSystem system)
        {
            // Throws InvalidCastException when the controller state is not the HT type, so HT
            // checks complete only on HT systems.
            return (StatesOfControllerBoardHT)system.ControllerBoard;
        }

        private static StatesOfControllerBoardLT LT(StatesOfSystem system)
        {
            // The same cast for the LT state, which throws on an HT system.
            return (StatesOfControllerBoardLT)system.ControllerBoard;
        }

        /// <summary>
        /// Passes when the reading is within the limits (a NaN reading fails).
        /// </summary>
        private static ComplexType Range(float value, float low, float high, string unit)
        {
            // Limits are inclusive, and a NaN value fails both comparisons. For example, 24.3 with
            // limits 22 and 26 and unit V passes with the text 24.30V (22~26V); only the value
            // gets two decimals.
            bool pass = value >= low && value <= high;
            return new ComplexType(value, string.Format("{0:f2}{1} ({2}~{3}{1})", value, unit, low, high), pass ? 1 : 0, DateTime.Now);
        }

        /// <summary>
        /// Passes when the board reports no fault for the reading.
        /// </summary>
        private static ComplexType Flag(float value, string unit, bool fault)
        {
            // The result is 0 when the fault flag is set and 1 otherwise, whatever the value; an
            // empty unit, as for the AD id, leaves just the number.
            return new ComplexType(value, string.Format("{0:f2}{1}", value, unit), fault ? 0 : 1, DateTime.Now);
        }

        private static ComplexType Present(bool present)
        {
            // The stored value is the bool itself, and the text is empty.
            return new ComplexType(present, string.Empty, present ? 1 : 0, DateTime.Now);
        }

        private static bool HasInterface(string name, NetworkInterfaceType type)
        {
            try
            {
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Matches by type unless Unknown is given, and in every case also by a
                    // case-insensitive substring of the description.
                    if ((type != NetworkInterfaceType.Unknown && ni.NetworkInterfaceType == type)
                        || ni.Description.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                        return true;
                }
            }
            catch (NetworkInformationException)
            {
            }
            // A NetworkInformationException while listing interfaces counts as not found.
            return false;
        }

        /// <summary>
        /// The supply rails of the electric board read now (NaN when it does not answer).
        /// </summary>
        private static ElectricityVoltageValue Rails()
        {
            float[] rails;
            // A failed command, a null array or fewer than eight values all give eight NaN rails,
            // so every range check on them fails and its text shows NaN.
            if (!Electricity.Commands.GetPowerStatus(out rails) || rails == null || rails.Length < 8)
                rails = new float[] { float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN };
            // The eight values go to ElectricityVoltageValue, which supplies the named rails the
            // checks read.
            return new ElectricityVoltageValue(rails);
        }

        private static ComplexType Channel24V(float value)
        {
            // The switch state is read on each call, so the limits follow the supply at the moment
            // of the check.
            bool on = Electricity.Entity.Supply24VEnabled;
            return Range(value,
                on ? DiagnosisParams.EBOpen24VLowLimit_CH : DiagnosisParams.EBClose24VLowLimit,
                on ? DiagnosisParams.EBOpen24VHighLimit_CH : DiagnosisParams.EBClose24VHighLimit, "V");
        }

        /// <summary>
        /// Runs the board's self test of one measuring item and passes when the board takes it and
        /// then reports no fault bits.
        /// </summary>
        private static ComplexType Item(byte item)
        {
            float adTemperature;
            // Starts at 0 because the && chain may skip GetBoardStatus: if the board refuses the
            // item, the text reads 0X0000 while the result is 0.
            ushort faultBits = 0;
            bool pass = Electricity.Commands.SetItemDiagnosis(item)
                && Electricity.Commands.GetBoardStatus(out adTemperature, out faultBits)
                && faultBits == 0;
            // The text is the fault bits as four hex digits, such as 0X0012 for bits 0x12; the
            // result is 1 only when the item is accepted, the status is read and no bits are set.
            return new ComplexType(faultBits, string.Format("0X{0:X4}", faultBits), pass ? 1 : 0, DateTime.Now);
        }

        #endregion
    }
}
