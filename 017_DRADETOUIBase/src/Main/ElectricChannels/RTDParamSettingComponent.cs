/*
 * Shows an RTD channel's sensor and wire rows on the parent channel settings form and writes every
 * change straight into the RTDParams it was given. The constructor keeps that object and builds
 * the rows at the Left and Top held by the base. The sensor row opens RTDSensorSelectForm, and the
 * wire row updates Wire on each change. Dispose takes both rows off the parent before freeing
 * them.
 */
using System;
using System.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Base.Main.ChannelChange;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
    /// <summary>
    /// The RTD section of the channel settings: the sensor (from the sensor library or the
    /// industrial curves) and the wiring (2, 3 or 4 wires).
    /// </summary>
    class RTDParamSettingComponent : ParamSettingComponent
    {
        /// <summary>
        /// Same order as the option texts, so SelectedIndex 2 (4W) maps to Wires.Four.
        /// </summary>
        private static readonly Wires[] WireOptions = new Wires[] { Wires.Two, Wires.Three, Wires.Four };

        ucListItem liSensor = null;
        ucListOptionsItem liWires = null;
        RTDParams rtdParams;

        public override ElectricChannelParams CHParams
        {
            // Edits go straight into the RTDParams object passed in.
            get { return rtdParams; }
        }

        public RTDParamSettingComponent(ElectricChannelSettingForm parent, int left, int top, RTDParams chParams)
            : base(parent, left, top)
        {
            rtdParams = chParams;
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            this.liSensor = new ucListItem()
            {
                LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorType",
                Location = new System.Drawing.Point(this.Left, this.Top),
                Name = "liSensor",
                Size = new System.Drawing.Size(530, 55),
            };
            this.liSensor.Tapped += new EventHandler(liSensor_Click);
            this.liSensor.Parent = Parent;

            // Placed right under the sensor row by taking its Bottom, which needs liSensor built
            // first.
            this.liWires = new ucListOptionsItem()
            {
                LocalizableHeadTextKeyword = "DRADETO_Sensor_Wires",
                Location = new System.Drawing.Point(this.Left, this.liSensor.Bottom),
                Name = "liWires",
                Size = new System.Drawing.Size(530, 55),
                OptionsTexts = new string[] { "2W", "3W", "4W" },
                OptionCount = 3,
            };
            // Set before the change handler is attached, so showing the current value does not
            // write back into rtdParams; an unknown wire value falls back to index 0.
            this.liWires.SelectedIndex = Math.Max(0, Array.IndexOf(WireOptions, rtdParams.Wire));
            this.liWires.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liWires_OnOptionsSelectedChanged);
            this.liWires.Parent = Parent;

            this.liSensor.TailText = rtdParams.SensorName;
        }

        void liSensor_Click(object sender, EventArgs e)
        {
            // true limits the list to sensors with a temperature curve.
            using (RTDSensorSelectForm f = new RTDSensorSelectForm(true))
            {
                if (f.ShowDialog() == DialogResult.OK && f.Sensor != null)
                {
                    rtdParams.Sensor = f.Sensor;
                    // The row text is read back from rtdParams, so it shows the name the
                    // parameters give for the new sensor.
                    this.liSensor.TailText = rtdParams.SensorName;
                }
            }
        }

        void liWires_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            rtdParams.Wire = WireOptions[liWires.SelectedIndex];
        }

        public override void Dispose()
        {
            if (this.liSensor != null)
            {
                // Detached from the parent first so the settings form no longer holds the row
                // being disposed.
                this.liSensor.Parent = null;
                this.liSensor.Dispose();
                this.liSensor = null;
            }
            if (this.liWires != null)
            {
                this.liWires.Parent = null;
                this.liWires.Dispose();
                this.liWires = null;
            }
            base.Dispose();
        }
    }
}
