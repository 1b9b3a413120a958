using Newtonsoft.Json;

using DRADETO.Core.Settings;
using SelreFen.Application.Core;

using Controller = DRADETO.Module.Controller;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// The set-up of one switch test run: range, rate, stroke, repeats and the channels tested.
    /// </summary>
    public class SwitchTestConfig
    {
        public SwitchTestConfig()
        {
            this.Repeats = 1;
        }

        /// <param name="tempStart">Start temperature in the unit named by unitName.</param>
        /// <param name="tempEnd">End temperature in the unit named by unitName.</param>
        /// <param name="controlSpeedCelsius">Ramp rate in °C per second.</param>
        /// <param name="stroke">0 up only, 1 up and down.</param>
        /// <param name="repeats">Number of cycles.</param>
        public SwitchTestConfig(float tempStart, float tempEnd, float controlSpeedCelsius, int stroke, int repeats, bool chaSwitchEnable, bool chbSwitchEnable, string unitName)
        {
            this.TempStart = tempStart;
            this.TempEnd = tempEnd;
            this.ControlSpeedCelsius = controlSpeedCelsius;
            this.Stroke = stroke;
            this.Repeats = repeats;
            this.ChaSwitchEnable = chaSwitchEnable;
            this.ChbSwitchEnable = chbSwitchEnable;
            this.UnitName = unitName;
        }

        public float TempStart { get; set; }

        public float TempEnd { get; set; }

        /// <summary>
        /// Ramp rate in °C per second.
        /// </summary>
        public float ControlSpeedCelsius { get; set; }

        /// <summary>
        /// Ramp rate per second in the system temperature unit.
        /// </summary>
        [JsonIgnore]
        public float ControlSpeed
        {
            get { return TemperatureUnit.ConvertDiffFromCelsius(this.ControlSpeedCelsius, SystemSettings.SystemTemperatureUnit); }
        }

        /// <summary>
        /// 0 up only, 1 up and down.
        /// </summary>
        public int Stroke { get; set; }

        public int Repeats { get; set; }

        public bool ChaSwitchEnable { get; set; }

        public bool ChbSwitchEnable { get; set; }

        /// <summary>
        /// Name of the temperature unit of the range and the results.
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// The temperature unit named by UnitName; the controller's unit when none is named.
        /// </summary>
        [JsonIgnore]
        public Unit Unit
        {
            get
            {
                foreach (TemperatureUnit unit in new TemperatureUnit[] { TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K })
                {
                    if (unit.Name == this.UnitName)
                    {
                        return unit;
                    }
                }
                return Controller.Controller.Entity.TemperatureUnit;
            }
        }
    }
}
