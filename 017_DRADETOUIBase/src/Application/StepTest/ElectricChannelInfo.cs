using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;

namespace DRADETO.UI.Base.Application.StepTest
{
    /// <summary>
    /// The set-up of one electrical channel kept in a step test configuration: the channel item and
    /// the parameters that item uses.
    /// </summary>
    public class ElectricChannelInfo
    {
        public ElectricChannelInfo()
        {
            this.Item = ElectricalChannelItem.None;
            this.Wire = Wires.Two;
            this.SensorName = string.Empty;
            this.SensorSN = string.Empty;
        }

        /// <summary>
        /// Copies another channel set-up.
        /// </summary>
        public ElectricChannelInfo(ElectricChannelInfo info)
        {
            this.Item = info.Item;
            this.Wire = info.Wire;
            this.VolType = info.VolType;
            this.SwitchType = info.SwitchType;
            this.SensorName = info.SensorName;
            this.SensorSN = info.SensorSN;
            this.CjcType = info.CjcType;
            this.FxdCelsius = info.FxdCelsius;
        }

        public ElectricalChannelItem Item { get; set; }

        public Wires Wire { get; set; }

        /// <summary>
        /// Supply voltage of a voltage channel.
        /// </summary>
        public VoltageType VolType { get; set; }

        public SwitchCategory SwitchType { get; set; }

        /// <summary>
        /// Sensor of an RTD or thermocouple channel.
        /// </summary>
        public string SensorName { get; set; }

        public string SensorSN { get; set; }

        /// <summary>
        /// Cold junction of a thermocouple channel.
        /// </summary>
        public CJCType CjcType { get; set; }

        /// <summary>
        /// Fixed cold junction temperature in °C.
        /// </summary>
        public double FxdCelsius { get; set; }
    }
}
