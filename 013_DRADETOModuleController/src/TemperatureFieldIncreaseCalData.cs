using System;
using System.Collections.Generic;
using SelreFen.Conversion;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 温度场增量校准数据: axial corrections added to those the board holds, with the ambient
    /// temperature of the calibration. Body: environment, points, actuals.
    /// </summary>
    public class TemperatureFieldIncreaseCalData : ControllerCalibrationData
    {
        /// <summary>
        /// 校准时的环境温度
        /// </summary>
        public float EnvironmentTemperature { get; set; }

        public TemperatureFieldIncreaseCalData()
        {
        }

        public TemperatureFieldIncreaseCalData(ushort unitId, float environmentTemperature, float[] calPoints, float[] actuals, DateTime date)
            : base(unitId, calPoints, actuals, date)
        {
            EnvironmentTemperature = environmentTemperature;
        }

        protected override void WriteBody(List<byte> buffer)
        {
            buffer.AddRange(IBitConverter.GetBytes(EnvironmentTemperature, false));
            base.WriteBody(buffer);
        }
    }
}
