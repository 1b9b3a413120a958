using System;
using System.Collections.Generic;
using SelreFen.Conversion;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 温度场校准数据 of the _UH models: per set point the lower, middle and upper zone corrections
    /// and the ambient temperature of the calibration. Body: environment, points, VOL, VOM, VOH.
    /// </summary>
    public class TemperatureField_UHCalibrationData : ControllerCalibrationData
    {
        /// <summary>
        /// 校准时的环境温度
        /// </summary>
        public float EnvironmentTemperature { get; set; }

        /// <summary>
        /// 下区修正
        /// </summary>
        public float[] VOL { get; set; } = new float[0];

        /// <summary>
        /// 中区修正
        /// </summary>
        public float[] VOM { get; set; } = new float[0];

        /// <summary>
        /// 上区修正
        /// </summary>
        public float[] VOH { get; set; } = new float[0];

        public static new TemperatureField_UHCalibrationData Parse(byte[] datagram)
        {
            TemperatureField_UHCalibrationData data = new TemperatureField_UHCalibrationData();
            data.ReadFrame(datagram);
            return data;
        }

        protected override void WriteBody(List<byte> buffer)
        {
            buffer.AddRange(IBitConverter.GetBytes(EnvironmentTemperature, false));
            AddFloats(buffer, CalPoints, CalPointCount);
            AddFloats(buffer, VOL, CalPointCount);
            AddFloats(buffer, VOM, CalPointCount);
            AddFloats(buffer, VOH, CalPointCount);
        }

        protected override int ReadBody(byte[] datagram, int index, int count)
        {
            EnvironmentTemperature = IBitConverter.ToSingle(datagram, index, false);
            index += 4;
            CalPoints = ReadFloats(datagram, ref index, count);
            VOL = ReadFloats(datagram, ref index, count);
            VOM = ReadFloats(datagram, ref index, count);
            VOH = ReadFloats(datagram, ref index, count);
            return index;
        }
    }
}
