/*
 * Shows the transmitter's own reading of the sensor being trimmed, together with that sensor's
 * trim limits. The constructor picks SV for sensor-2 trim types and PV for all others. The first
 * InitializeControl call switches the channel's process item to that item, remembers the previous
 * one and subscribes to value changes. Each change makes ShowReading redraw the value, converted
 * to the conform unit where possible. Dispose undoes both the subscription and the item switch, so
 * InitializeControl and Dispose bracket this control's use of the shared channel.
 */
using System;
using System.Drawing;

using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.OS;

namespace DRADETO.UI.HART.Components
{
    /// <summary>
    /// Device side of a sensor trim: the transmitter's reading of the trimmed sensor (PV for
    /// sensor 1, SV for sensor 2), in the trim unit, and the sensor's trim limits.
    /// </summary>
    public class ucSensorTrimDUTChannelControl : ucUserControl
    {
        private ucLabel lblTitle;
        private ucLabel lblLimits;
        private ucNumericLabel lblValue;
        private ucLabel lblUnit;
        private readonly ElectricalHartChannel hartChannel;
        private readonly TemperatureUnit conformUnit;
        private readonly bool isSensorUsingElectricalUnit;
        private readonly HartProcessItem sensorItem;
        /// <summary>
        /// Process item the channel showed before the first InitializeControl switched it; Dispose
        /// switches the channel back to it.
        /// </summary>
        private HartProcessItem previousItem;
        /// <summary>
        /// Set by the first InitializeControl so later calls neither subscribe twice nor overwrite
        /// previousItem with the sensor item itself.
        /// </summary>
        private bool initialized = false;

        public ucSensorTrimDUTChannelControl(TrimType trimType, ElectricalHartChannel channel, TemperatureUnit conformUnit, bool isSensorUsingElectricalUnit)
        {
            this.hartChannel = channel;
            this.conformUnit = conformUnit;
            this.isSensorUsingElectricalUnit = isSensorUsingElectricalUnit;
            // Only these three trim types select SV; every other trim type reads PV.
            bool sensor2 = trimType == TrimType.Low_Sensor02Trim || trimType == TrimType.High_Sensor02Trim || trimType == TrimType.SinglePoint_Sensor02;
            this.sensorItem = sensor2 ? HartProcessItem.SV : HartProcessItem.PV;

            SuspendLayout();
            lblTitle = new ucLabel();
            lblLimits = new ucLabel();
            lblValue = new ucNumericLabel();
            lblUnit = new ucLabel();

            lblTitle.Font = new Font("Lucida Sans Unicode", 12F);
            lblTitle.Location = new Point(4, 2);
            lblTitle.Size = new Size(530, 30);
            // The string key is built from the item's name, for example DRADETO_HART_SV for sensor
            // 2.
            lblTitle.Text = string.Format("HART-{0}", StringsManager.GetString("DRADETO_HART_" + sensorItem));
            lblLimits.Font = new Font("Lucida Sans Unicode", 14F);
            lblLimits.Location = new Point(5, 40);
            lblLimits.Size = new Size(530, 40);
            lblValue.Font = new Font("Arial Narrow", 36F, FontStyle.Bold);
            lblValue.Location = new Point(140, 95);
            lblValue.Size = new Size(200, 55);
            lblUnit.Font = new Font("Lucida Sans Unicode", 14F);
            lblUnit.Location = new Point(345, 95);
            lblUnit.Size = new Size(80, 40);

            Controls.Add(lblTitle);
            Controls.Add(lblLimits);
            Controls.Add(lblValue);
            Controls.Add(lblUnit);
            BackColor = ThemesManager.Theme.BackColor;
            Location = new Point(0, 50);
            Size = new Size(538, 155);
            ResumeLayout(false);
        }

        /// <summary>
        /// Sensor that turns the electrical reading into a temperature when the sensor reads in
        /// an electrical unit.
        /// </summary>
        public TemperatureSensor TransferSensor { get; set; }

        /// <summary>
        /// Shows the trim limits (upper first, then lower, as the devices give them) and starts
        /// following the sensor's reading.
        /// </summary>
        public bool InitializeControl(string[] trimInfo)
        {
            // trimInfo[0] is the upper limit and trimInfo[1] the lower, so {"100", "-50"} shows as
            // "(-50 ~ 100)". Null or fewer than two entries leaves the label empty.
            lblLimits.Text = (trimInfo != null && trimInfo.Length >= 2)
                ? string.Format("({0} ~ {1})", trimInfo[1], trimInfo[0])
                : string.Empty;
            // The channel's own unit is shown when there is no conform unit, or when an
            // electrical-unit sensor has no TransferSensor to turn the reading into a temperature.
            lblUnit.Text = (isSensorUsingElectricalUnit && TransferSensor == null) || conformUnit == null
                ? hartChannel.UnitName
                : conformUnit.Name;

            if (!initialized)
            {
                // The current item is saved before any switch, and the switch is only made when it
                // differs, so Dispose knows whether to restore it.
                previousItem = hartChannel.ProccessItem;
                if (previousItem != sensorItem)
                    hartChannel.SetProccessItem(sensorItem, false);
                hartChannel.OnPVValueChanged += Channel_OnPVValueChanged;
                initialized = true;
            }
            // Drawn once now so the value is not blank until the channel raises its first change
            // event.
            ShowReading();
            return true;
        }

        private void Channel_OnPVValueChanged(IChannel ch, params double[] value)
        {
            // The redraw is passed to UIHelper.UIThread with this control rather than run directly
            // from the event.
            UIHelper.UIThread(this, ShowReading);
        }

        private void ShowReading()
        {
            double value = hartChannel.PV;
            // NaN means the channel has no reading; dashes are shown and no conversion is tried.
            if (double.IsNaN(value))
            {
                lblValue.Text = "----";
                return;
            }
            // TransferSensor's result is treated as degrees Celsius and then converted to
            // conformUnit when one is set. For example, a result of 100 with a Fahrenheit conform
            // unit shows as 212.
            if (isSensorUsingElectricalUnit && TransferSensor != null)
            {
                value = TransferSensor.ConvertToTemperature(value);
                if (conformUnit != null)
                    value = Unit.Convert(value, TemperatureUnit.C, conformUnit);
            }
            else if (conformUnit != null && hartChannel.Unit is TemperatureUnit)
            {
                // Only a temperature reading is converted; a reading in any other unit is shown as
                // it comes.
                value = Unit.Convert(value, hartChannel.Unit, conformUnit);
            }
            lblValue.Text = TextConverter.Format(value, 4);
        }

        protected override void Dispose(bool disposing)
        {
            // Only an initialized control holds a subscription and a switched process item to
            // undo.
            if (disposing && initialized)
            {
                hartChannel.OnPVValueChanged -= Channel_OnPVValueChanged;
                // The earlier item is restored only if the channel is not already on it.
                if (hartChannel.ProccessItem != previousItem)
                    hartChannel.SetProccessItem(previousItem, false);
                initialized = false;
            }
            base.Dispose(disposing);
        }
    }
}
