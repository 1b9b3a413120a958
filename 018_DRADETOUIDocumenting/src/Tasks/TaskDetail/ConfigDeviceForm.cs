/*
 * Edits two device stability settings: a tolerance in the instrument's unit and a dwell time held
 * in seconds but shown and entered in whole minutes. The constructor stores the passed values and
 * fills both list items. Tapping an item opens a numeric keypad, and an OK result updates the
 * matching public property and the item's text, which the properties expose afterwards.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class ConfigDeviceForm : DRADETO.Windows.Forms.ucForm
    {
        double _stableTolerance = 0;
        /// <summary>
        /// Held in seconds; every display and keypad entry divides or multiplies by 60.
        /// </summary>
        int _stableDwellTime = 0;
        Unit _instrumentUnit;

        public double StableTolerance
        {
            get { return _stableTolerance; }
            set { _stableTolerance = value; }
        }

        public int StableDwellTime
        {
            get { return _stableDwellTime; }
            set { _stableDwellTime = value; }
        }

        public ConfigDeviceForm(double stability, int stableTime, Unit unit)
            : base()
        {
            InitializeComponent();
            SuspendLayout();
            _instrumentUnit = unit;
            StableTolerance = stability;
            StableDwellTime = stableTime;

            // Only the display is rounded to three decimals with a ± prefix; the stored tolerance
            // keeps full precision.
            liStabilityTolerance.TailText = string.Format("±{0}", Math.Round(StableTolerance, 3));
            liStabilityTolerance.TailAdditionalText = _instrumentUnit.Name;

            // Integer division truncates, so 90 seconds shows as "1" min.
            liStabilizationTime.TailText = (StableDwellTime / 60).ToString();
            liStabilizationTime.TailAdditionalText = "min";
            ResumeLayout(false);
        }

        private void liStabilizationTime_Tapped(object sender, EventArgs e)
        {
            using (NumericBox keyboard = new NumericBox())
            {
                keyboard.Style = DRADETO.Windows.Forms.TextStyle.Integer;
                keyboard.Value = StableDwellTime / 60;
                keyboard.Decimals = 0;
                keyboard.Title = liStabilizationTime.HeadText;
                // Limits are in minutes, so accepted values map to 60 to 3600 stored seconds.
                keyboard.LowLimit = 1;
                keyboard.HighLimit = 60;
                keyboard.Message = string.Format("({0}~{1}){2}", keyboard.LowLimit, keyboard.HighLimit, liStabilizationTime.TailAdditionalText);
                keyboard.Style = DRADETO.Windows.Forms.TextStyle.Integer;
                if (keyboard.ShowDialog() == DialogResult.OK)
                {
                    // The cast applies before the multiplication, so an entry of 2.7 becomes 2 and
                    // is stored as 120 seconds.
                    this.StableDwellTime = (int)keyboard.ValueF * 60;
                    liStabilizationTime.TailText =(this.StableDwellTime / 60).ToString();
                }
            }
        }

        private void liStabilityTolerance_Tapped(object sender, EventArgs e)
        {
            using (NumericBox keyboard = new NumericBox())
            {
                keyboard.Value = (float)Math.Round(StableTolerance, 3);
                keyboard.Decimals = 3;
                keyboard.Title = liStabilityTolerance.HeadText;
                // For temperature units, the controller's limits are converted from Celsius as a
                // difference and rounded to three decimals; other units use a fixed 0.001 to 10
                // range.
                if (_instrumentUnit is TemperatureUnit)
                {
                    keyboard.HighLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.StabilityUpperLimit, _instrumentUnit as TemperatureUnit),3);
                    keyboard.LowLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.StabilityLowerLimit, _instrumentUnit as TemperatureUnit),3);
                }
                else
                {
                    keyboard.HighLimit = 10;
                    keyboard.LowLimit = 0.001;
                }
                keyboard.Message = string.Format("({0}~{1}){2}", keyboard.LowLimit, keyboard.HighLimit, _instrumentUnit);
                if (keyboard.ShowDialog() == DialogResult.OK)
                {
                    this.StableTolerance = keyboard.Value;
                    liStabilityTolerance.TailText = string.Format("±{0}", Math.Round(keyboard.Value, 3));
                    //Warn when the value is below the warning limit
                    if (StableTolerance < Controller.Entity.WarningLimit)
                    {
                        // The warning only informs: the low tolerance has already been saved and
                        // stays in effect.
                        IMessageBox.Show(StringsManager.GetString("DRADETO_ValueBelowWarningTip"), StringsManager.GetString("DRADETO_Warning"), MessageBoxButtons.OK ,MessageBoxIcon.Warning);
                    }
                }
            }
        }
    }
}
