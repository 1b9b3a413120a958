using System;
using SelreFen.Conversion;
using DRADETO.Core.Module;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 实时数据: one live data reply of the controller board (telegram 503/603).
    /// Block: status(1), measure config(1), flags(1: bit0 stable, bit1 set point reached; the
    /// controller judges both itself from its options),
    /// fault bytes(4), then 24 floats: internal reference, internal reference user raw, difference,
    /// external reference, environment, barometric pressure, low/middle/high outputs, fan output,
    /// fan speed, air valve opening, supply voltage, supply current, PCB temperature, millivolt,
    /// resistance, current, 12 V, 5.85 V, 5 V, 24 V rails, AC frequency, AC voltage.
    /// The calibration, control-related and diagnosis values of the last reply are kept in the
    /// static nested classes.
    /// </summary>
    public class LiveData
    {
        private const int FloatsStart = 7;
        private const int FloatCount = 24;
        private static uint tickSource;

        public ControlStatus Status { get; private set; } = ControlStatus.Unkown;
        public TemperatureReference MeasureConfig { get; private set; }
        public ControlExceptionData ExceptionData { get; private set; } = new ControlExceptionData(new byte[4]);

        /// <summary>
        /// Counts the replies parsed, so a reader can tell new live data from old.
        /// </summary>
        public uint TickCounter { get; private set; }

        public float IntRefTemperature { get; private set; } = float.NaN;
        public float IntRefUserTemperatureRaw { get; private set; } = float.NaN;
        public float DiffTemperature { get; private set; } = float.NaN;
        public float ExtRefTemperature { get; private set; } = float.NaN;

        /// <summary>
        /// Difference of the external reference from the internal reference temperature.
        /// </summary>
        public float ExtDiffTemperature
        {
            get { return ExtRefTemperature - IntRefTemperature; }
        }

        public float EnvironmentTemperature { get; private set; } = float.NaN;
        public float BarometicPressure { get; private set; } = float.NaN;
        public float LowLevelOutput { get; private set; }
        public float MiddleLevelOutput { get; private set; }
        public float HighLevelOutput { get; private set; }
        public float FanOutput { get; private set; }
        public float FanSpeed { get; private set; }
        public float AirValveOpening { get; private set; }

        /// <summary>
        /// The temperature controlled on: the external reference when it is configured, else the
        /// internal one.
        /// </summary>
        public float Temperature
        {
            get { return MeasureConfig == TemperatureReference.Internal ? IntRefTemperature : ExtRefTemperature; }
        }

        /// <summary>
        /// The environment temperature used for set point limits; NaN readings count as 23 °C.
        /// </summary>
        public float EnvironmentTemperatureForSetPoint
        {
            get { return float.IsNaN(EnvironmentTemperature) ? 23f : EnvironmentTemperature; }
        }

        /// <summary>
        /// Reads a live data block; false when it is too short.
        /// </summary>
        public static bool TryParse(byte[] block, out LiveData live, byte liveDataType, bool updateStatics)
        {
            live = new LiveData();
            if (block == null || block.Length < FloatsStart + FloatCount * 4) return false;
            float[] f = new float[FloatCount];
            for (int i = 0; i < FloatCount; i++)
            {
                f[i] = IBitConverter.ToSingle(block, FloatsStart + i * 4, false);
            }
            live.Status = (ControlStatus)block[0];
            live.MeasureConfig = (TemperatureReference)block[1];
            byte[] faults = new byte[4];
            Array.Copy(block, 3, faults, 0, 4);
            live.ExceptionData = new ControlExceptionData(faults);
            live.IntRefTemperature = f[0];
            live.IntRefUserTemperatureRaw = f[1];
            live.DiffTemperature = f[2];
            live.ExtRefTemperature = f[3];
            live.EnvironmentTemperature = f[4];
            live.BarometicPressure = f[5];
            live.LowLevelOutput = f[6];
            live.MiddleLevelOutput = f[7];
            live.HighLevelOutput = f[8];
            live.FanOutput = f[9];
            live.FanSpeed = f[10];
            live.AirValveOpening = f[11];
            live.TickCounter = ++tickSource;
            if (updateStatics)
            {
                ControlRelatedData.InternalTempRaw = f[1];
                ControlRelatedData.InternalDiffTempRaw = f[2];
                ControlRelatedData.SupplyVoltage = f[12];
                ControlRelatedData.SupplyCurrent = f[13];
                DiagnosisData.PCBTemperature = f[14];
                CalibrationData.MilliVoltage = CalibrationData.MilliVoltageRaw = f[15];
                CalibrationData.Resistance = CalibrationData.ResistanceRaw = f[16];
                CalibrationData.Current = f[17];
                DiagnosisData.VoltageFor12V = f[18];
                DiagnosisData.VoltageFor5_85V = f[19];
                DiagnosisData.VoltageFor5V = f[20];
                DiagnosisData.VoltageFor24V = f[21];
                DiagnosisData.ACFrequency = f[22];
                CalibrationData.ACVoltRaw = f[23];
            }
            return true;
        }

        /// <summary>
        /// Reads a live data block of the _UH models (same layout).
        /// </summary>
        public static bool TryParse_UH(byte[] block, out LiveData live, byte liveDataType, bool updateStatics)
        {
            return TryParse(block, out live, liveDataType, updateStatics);
        }

        /// <summary>
        /// 校准相关数据 of the last live data.
        /// </summary>
        public static class CalibrationData
        {
            public static byte ADId { get; set; }
            public static float MilliVoltage { get; set; }
            public static float MilliVoltageRaw { get; set; }
            public static float Resistance { get; set; }
            public static float ResistanceRaw { get; set; }
            public static float Current { get; set; }
            public static float ACVoltRaw { get; set; }
            public static float RTDOffset { get; set; }
        }

        /// <summary>
        /// 控制相关数据 of the last live data.
        /// </summary>
        public static class ControlRelatedData
        {
            public static float InternalTempRaw { get; set; }
            public static float InternalDiffTempRaw { get; set; }
            public static float SupplyVoltage { get; set; }
            public static float SupplyCurrent { get; set; }
        }

        /// <summary>
        /// 诊断数据 of the last live data.
        /// </summary>
        public static class DiagnosisData
        {
            public static float PCBTemperature { get; set; }
            public static float VoltageFor12V { get; set; }
            public static float VoltageFor5_85V { get; set; }
            public static float VoltageFor5V { get; set; }
            public static float VoltageFor24V { get; set; }
            public static float ACFrequency { get; set; }
        }
    }
}
