/*
 * Serializes an axial temperature field calibration as a datagram body. The body holds two leading
 * floats (optimum height and ambient temperature), then the base class's point data, then the high
 * and low coefficient arrays. WriteBody and ReadBody must keep this same order, because ReadBody
 * tracks its position through the index the base returns and through the ref index.
 */
using System;
using System.Collections.Generic;
using SelreFen.Conversion;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 温度场(轴向)校准数据: the set points with their axial corrections, the high and low
    /// coefficients, the optimum height and the ambient temperature of the calibration.
    /// Body: opt height, environment, points, actuals, Khs, Kls.
    /// </summary>
    public class TemperatureFieldCalibrationData : ControllerCalibrationData
    {
        /// <summary>
        /// 最佳高度 (mm)
        /// </summary>
        public float Opt_height { get; set; }

        /// <summary>
        /// 校准时的环境温度
        /// </summary>
        public float EnvironmentTemperature { get; set; }

        /// <summary>
        /// 高端系数
        /// </summary>
        public float[] Khs { get; set; } = new float[0];

        /// <summary>
        /// 低端系数
        /// </summary>
        public float[] Kls { get; set; } = new float[0];

        public TemperatureFieldCalibrationData()
        {
        }

        public TemperatureFieldCalibrationData(ushort unitId, float optHeight, float environmentTemperature, float[] calPoints, float[] actuals, float[] khs, float[] kls, DateTime date)
            : base(unitId, calPoints, actuals, date)
        {
            Opt_height = optHeight;
            EnvironmentTemperature = environmentTemperature;
            // A null coefficient array becomes empty here, so this constructor never leaves Khs or
            // Kls null.
            Khs = khs ?? new float[0];
            Kls = kls ?? new float[0];
        }

        /// <summary>
        /// Hides the base Parse so that callers get this subclass. An empty instance is filled by
        /// the base ReadFrame.
        /// </summary>
        public static new TemperatureFieldCalibrationData Parse(byte[] datagram)
        {
            TemperatureFieldCalibrationData data = new TemperatureFieldCalibrationData();
            data.ReadFrame(datagram);
            return data;
        }

        protected override void WriteBody(List<byte> buffer)
        {
            buffer.AddRange(IBitConverter.GetBytes(Opt_height, false));
            buffer.AddRange(IBitConverter.GetBytes(EnvironmentTemperature, false));
            base.WriteBody(buffer);
            // Both arrays are written with CalPointCount and read back with the same count as the
            // points, so they hold one entry per set point.
            AddFloats(buffer, Khs, CalPointCount);
            AddFloats(buffer, Kls, CalPointCount);
        }

        protected override int ReadBody(byte[] datagram, int index, int count)
        {
            Opt_height = IBitConverter.ToSingle(datagram, index, false);
            EnvironmentTemperature = IBitConverter.ToSingle(datagram, index + 4, false);
            // The two leading floats take 8 bytes, so the base body starts at index + 8. The index
            // it returns is where Khs begins.
            index = base.ReadBody(datagram, index + 8, count);
            Khs = ReadFloats(datagram, ref index, count);
            Kls = ReadFloats(datagram, ref index, count);
            return index;
        }
    }
}
