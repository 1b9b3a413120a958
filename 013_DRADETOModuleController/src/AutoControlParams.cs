using System.Collections.Generic;
using SelreFen.Conversion;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 自动控制参数: status, set point, semi-auto deviation and slew rate, all in °C.
    /// Telegram: status(1), set point, deviation, slew rate per second as floats.
    /// </summary>
    public class AutoControlParams : ControlParams
    {
        public AutoControlParams(ControlStatus ctrlStatus, float setpointCelsius, float diffCelsius, float slewRateCelsiusPerSecond)
            : base(ctrlStatus)
        {
            SetpointCelsius = setpointCelsius;
            DiffCelsius = diffCelsius;
            SlewRateCelsiusPerSecond = slewRateCelsiusPerSecond;
        }

        /// <summary>
        /// 设定点 (°C)
        /// </summary>
        public float SetpointCelsius { get; private set; }

        /// <summary>
        /// 半自动偏差 (°C)
        /// </summary>
        public float DiffCelsius { get; private set; }

        /// <summary>
        /// 速率 (°C/s), 0 for the maximum rate.
        /// </summary>
        public float SlewRateCelsiusPerSecond { get; private set; }

        public override byte[] ToTelegram
        {
            get
            {
                List<byte> buffer = new List<byte>(base.ToTelegram);
                buffer.AddRange(IBitConverter.GetBytes(SetpointCelsius, false));
                buffer.AddRange(IBitConverter.GetBytes(DiffCelsius, false));
                buffer.AddRange(IBitConverter.GetBytes(SlewRateCelsiusPerSecond, false));
                return buffer.ToArray();
            }
        }

        public static new AutoControlParams Parse(byte[] buffer)
        {
            return new AutoControlParams((ControlStatus)buffer[0],
                IBitConverter.ToSingle(buffer, 1, false),
                IBitConverter.ToSingle(buffer, 5, false),
                IBitConverter.ToSingle(buffer, 9, false));
        }
    }
}
