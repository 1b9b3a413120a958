using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.UI.Components;
using SelreFen.Conversion;

namespace DRADETO.UI.Base.Main
{
    /// <summary>
    /// Asks for the heating/cooling rate of the block in degrees a minute, from 0 to the
    /// controller's maximum speed (the maximum stands for "as fast as the block goes").
    /// </summary>
    public class ControllerTRateSettingForm : NumericBox
    {
        /// <summary>
        /// The rate shown at first, in degrees a minute.
        /// </summary>
        public ControllerTRateSettingForm(double ratePerMinute)
        {
            double max = Controller.Entity.MaxControlSpeed;
            this.LowLimit = 0;
            this.HighLimit = max;
            this.Value = ratePerMinute > max ? max : ratePerMinute;
            this.Message = string.Format("(0 ~ {0}) {1}/min", TextConverter.Format(max, 1), SystemSettings.SystemTemperatureUnit.Name);
            this.TextSelected = true;
        }

        /// <summary>
        /// The rate entered, in degrees a minute.
        /// </summary>
        public double CurrentTRatePerMin
        {
            get { return this.Value; }
        }
    }
}
