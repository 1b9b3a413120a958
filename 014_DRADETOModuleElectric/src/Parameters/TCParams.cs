using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.IO.Profile;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.Module.Electric.Parameters
{
    /// <summary>
    /// 热电偶的参数: the thermocouple type and how its cold junction is compensated (by the
    /// board's CJC sensor, or a fixed temperature).
    /// </summary>
    [iProfileContract]
    public class TCParams : TemperatureParams
    {
        public TCParams(ChannelGroup isCHAGroup)
            : base(isCHAGroup, Wires.Two, TC.K)
        {
        }

        /// <summary>
        /// A thermocouple of the given type, compensated by the board's CJC sensor.
        /// </summary>
        public TCParams(ChannelGroup isCHAGroup, TemperatureSensor sensor)
            : base(isCHAGroup, Wires.Two, sensor ?? TC.K)
        {
        }

        public TCParams(ChannelGroup isCHAGroup, CJCType cjcType, double fixedCelsius, TemperatureSensor sensor)
            : base(isCHAGroup, Wires.Two, sensor ?? TC.K)
        {
            CJCType = cjcType;
            FixedCelsius = fixedCelsius;
        }

        /// <summary>
        /// 冷端补偿方式
        /// </summary>
        [iProfileKey]
        public CJCType CJCType { get; set; } = CJCType.Auto;

        /// <summary>
        /// 固定冷端温度 (°C)
        /// </summary>
        [iProfileKey]
        public double FixedCelsius { get; set; }

        /// <summary>
        /// 固定冷端温度 in the unit of the channel.
        /// </summary>
        public double FixedValue
        {
            get { return TemperatureUnit.ConvertFromCelsius(FixedCelsius, Unit); }
            set { FixedCelsius = TemperatureUnit.ConvertToCelsius(value, Unit); }
        }

        public string FixedValueText
        {
            get { return FixedValue.ToString("0.00"); }
        }

        /// <summary>
        /// The unit the fixed value is shown in.
        /// </summary>
        public TemperatureUnit Unit { get; set; } = TemperatureUnit.C;

        /// <summary>
        /// Loads the kept parameters and takes the thermocouple type kept by its name.
        /// </summary>
        public override bool Load()
        {
            base.Load();
            Sensor = TC.GetTCByName(SensorNameInProfile);
            return true;
        }

        public override ElectricChannelParams Clone()
        {
            TCParams p = new TCParams(IsCHAGroup, CJCType, FixedCelsius, Sensor);
            p.Unit = Unit;
            return p;
        }
    }
}
