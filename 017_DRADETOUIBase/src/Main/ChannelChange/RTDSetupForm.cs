/*
 * Edits an RTD channel's sensor and wiring on a working copy of the given parameters. The
 * constructor builds the title bar, two rows and the toolbar. It then clones the parameters into
 * RTDConfiguration and shows the copy's sensor and wire count. Tapping the sensor row opens
 * RTDSensorSelectForm and writes the chosen sensor and serial number into the copy at once. The
 * wire count stays in the options row until OK, which copies it over only when a sensor is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ChannelChange
{
    /// <summary>
    /// Sets up an RTD input: the sensor and the wiring (2, 3 or 4 wires). The caller reads
    /// RTDConfiguration after OK; the given parameters are left as they were.
    /// </summary>
    public class RTDSetupForm : ucForm
    {
        /// <summary>
        /// Same order as the option texts 2W, 3W, 4W, so a row index maps to a Wires value and
        /// back; IndexOf(Wires.Three) is 1, shown as 3W.
        /// </summary>
        private static readonly Wires[] WireOptions = new Wires[] { Wires.Two, Wires.Three, Wires.Four };

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liSensor;
        private ucListOptionsItem liWires;
        private readonly bool isOnlyTemperatureConvertible;

        /// <summary>
        /// The screen for the given parameters; isOnlyTemperatureConvertible offers only sensors
        /// with a temperature curve.
        /// </summary>
        public RTDSetupForm(RTDParams rtdParams, bool isOnlyTemperatureConvertible)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "RTDSetupForm";

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            // With no automatic result the tap does not close the form; OnOk_Click sets
            // DialogResult itself after checking the sensor.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(OnOk_Click);

            liSensor = new ucListItem();
            liSensor.LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorType";
            liSensor.Location = new Point(5, 60);
            liSensor.Size = new Size(530, 55);
            liSensor.Name = "liSensor";
            liSensor.Tapped += new EventHandler(liSensor_Click);

            liWires = new ucListOptionsItem();
            liWires.LocalizableHeadTextKeyword = "DRADETO_Sensor_Wires";
            liWires.Location = new Point(5, 115);
            liWires.Size = new Size(530, 55);
            liWires.Name = "liWires";
            liWires.OptionsTexts = new string[] { "2W", "3W", "4W" };
            liWires.OptionCount = 3;

            Controls.Add(titleBar);
            Controls.Add(liSensor);
            Controls.Add(liWires);
            Controls.Add(toolBar);

            this.isOnlyTemperatureConvertible = isOnlyTemperatureConvertible;
            // All later edits go to this clone, so a cancelled screen leaves the caller's object
            // untouched.
            RTDConfiguration = (RTDParams)rtdParams.Clone();
            liSensor.TailText = RTDConfiguration.Sensor != null ? SensorInfosMgr.GetSensorShowStr(RTDConfiguration.Sensor) : string.Empty;
            // A wire value not in WireOptions gives IndexOf -1, which Math.Max turns into index 0,
            // the 2-wire option.
            liWires.SelectedIndex = Math.Max(0, Array.IndexOf(WireOptions, RTDConfiguration.Wire));
            ResumeLayout(false);
        }

        /// <summary>
        /// Title of the screen.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The parameters set up.
        /// </summary>
        public RTDParams RTDConfiguration { get; private set; }

        private void liSensor_Click(object sender, EventArgs e)
        {
            using (RTDSensorSelectForm f = new RTDSensorSelectForm(isOnlyTemperatureConvertible))
            {
                // Cancelling, or closing without a sensor, leaves the copy and the row text as
                // they were.
                if (f.ShowDialog() == DialogResult.OK && f.Sensor != null)
                {
                    RTDConfiguration.Sensor = f.Sensor;
                    RTDConfiguration.SensorSN = f.SN;
                    liSensor.TailText = SensorInfosMgr.GetSensorShowStr(f.Sensor);
                }
            }
        }

        /// <summary>
        /// Closes with OK once a sensor is chosen.
        /// </summary>
        private void OnOk_Click(object sender, EventArgs e)
        {
            // Without a sensor the form stays open with only an error sound, and the wire option
            // is not copied either.
            if (RTDConfiguration.Sensor == null)
            {
                Sound.Error();
                return;
            }
            RTDConfiguration.Wire = WireOptions[liWires.SelectedIndex];
            DialogResult = DialogResult.OK;
        }
    }
}
