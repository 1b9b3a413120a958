/*
 * Converts in both directions between a temperature and a sensor signal. The sensor family and
 * name live in ThermalSettings, so every conversion reads the current choice through Sensor. The
 * temperature and signal rows each open a NumericBox limited to the sensor's range and, on OK,
 * compute the other value. NaN in either field means nothing has been entered and shows as dashes.
 * Switching the family resets the sensor to a default and clears both values, while picking
 * another sensor of the same family keeps the temperature and recomputes the signal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core.Settings;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;

namespace DRADETO.Apps.ThermalCalculator
{
    /// <summary>
    /// Converts between a temperature and the signal of the chosen sensor (RTD in ohm, thermocouple in
    /// mV with the cold junction at 0 °C). The sensor choice is kept in ThermalSettings.
    /// </summary>
    public class ThermalCalculatorForm : ucForm
    {
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucListOptionsItem liSensorType;
        private ucListItem liSensor;
        private ucListItem liTemperature;
        private ucListItem liElectrical;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// NaN until the user enters a value; ShowValues prints ---- for NaN.
        /// </summary>
        private double temperature = double.NaN;
        private double electrical = double.NaN;

        public ThermalCalculatorForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            this.titleBar.Title = StringsManager.GetString("DRADETO_Applications_ThermalCalculator");
            this.liSensorType.OptionsTexts = new string[] { "TC", "RTD" };
            // Any stored type other than 0 is shown as RTD.
            this.liSensorType.SelectedIndex = ThermalSettings.iSensorType == 0 ? 0 : 1;
            this.liSensorType.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(this.liSensorType_OnOptionsSelectedChanged);
            ShowValues();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The sensor chosen in ThermalSettings; Pt100(385) or type K when the stored name is unknown.
        /// </summary>
        public TemperatureSensor Sensor
        {
            get
            {
                // Type 0 means thermocouple; every other value is read as RTD.
                if (ThermalSettings.iSensorType == 0)
                {
                    return (TemperatureSensor)TC.GetTCByName(ThermalSettings.SensorName) ?? TC.K;
                }
                return (TemperatureSensor)RTD.GetRTDByName(ThermalSettings.SensorName, true) ?? RTD.Pt100_385;
            }
        }

        /// <summary>
        /// The sensor's signal (ohm or mV) at the temperature given in the system temperature unit.
        /// </summary>
        public double ToElectrical(double temperature)
        {
            // The input is converted to Celsius before it reaches the sensor curve.
            return Sensor.ConvertToElectrical(SystemSettings.SystemTemperatureUnit.ConvertToCelsius(temperature));
        }

        /// <summary>
        /// The temperature in the system temperature unit at the sensor's signal (ohm or mV); NaN when
        /// the signal is outside the sensor's range.
        /// </summary>
        public double ToTemperature(double electrical)
        {
            // The curve returns Celsius, which is converted back to the system unit.
            return SystemSettings.SystemTemperatureUnit.ConvertFromCelsius(Sensor.ConvertToTemperature(electrical, 0d));
        }

        private string ElectricalUnit
        {
            // Uses the same test on type 0 as Sensor, so the unit always matches the sensor
            // family.
            get { return ThermalSettings.iSensorType == 0 ? "mV" : "Ω"; }
        }

        private void ShowValues()
        {
            this.liSensor.TailText = Sensor.Name;
            this.liTemperature.TailAdditionalText = SystemSettings.SystemTemperatureUnit.Name;
            // Temperature shows 3 decimals and the signal 4, matching the decimals of their
            // NumericBoxes.
            this.liTemperature.TailText = double.IsNaN(this.temperature) ? "----" : TextConverter.Format(this.temperature, 3);
            this.liElectrical.TailAdditionalText = ElectricalUnit;
            this.liElectrical.TailText = double.IsNaN(this.electrical) ? "----" : TextConverter.Format(this.electrical, 4);
        }

        private void liSensorType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Nothing changes when the stored type already matches the selection, so the entered
            // values survive.
            if (ThermalSettings.iSensorType == this.liSensorType.SelectedIndex)
            {
                return;
            }
            ThermalSettings.iSensorType = this.liSensorType.SelectedIndex;
            // A new family starts at the same default sensor Sensor falls back to, and both values
            // are cleared because they belong to the old curve.
            ThermalSettings.SensorName = this.liSensorType.SelectedIndex == 0 ? TC.K.Name : RTD.Pt100_385.Name;
            this.temperature = double.NaN;
            this.electrical = double.NaN;
            ShowValues();
        }

        private void liSensor_Click(object sender, EventArgs e)
        {
            // Thermocouples are chosen from the built-in set, RTDs from the user set.
            TemperatureSensor[] sensors = ThermalSettings.iSensorType == 0 ? (TemperatureSensor[])TC.InnerTCs : (TemperatureSensor[])RTD.UserRTDs;
            string[] names = new string[sensors.Length];
            int selected = 0;
            for (int i = 0; i < sensors.Length; i++)
            {
                names[i] = sensors[i].Name;
                // If the current sensor's name is not in the list, the first entry stays selected.
                if (names[i] == Sensor.Name)
                {
                    selected = i;
                }
            }
            using (RadioListForm form = new RadioListForm(this.liSensor.HeadText, names, selected))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    ThermalSettings.SensorName = names[form.SelectedIndex];
                    // The temperature stays and the signal follows the new curve.
                    if (!double.IsNaN(this.temperature))
                    {
                        this.electrical = ToElectrical(this.temperature);
                    }
                    ShowValues();
                }
            }
        }

        private void liTemperature_Click(object sender, EventArgs e)
        {
            TemperatureSensor sensor = Sensor;
            using (NumericBox box = new NumericBox())
            {
                box.Title = this.liTemperature.HeadText;
                box.Decimals = 3;
                // Limits are the sensor's Celsius range converted to the system unit and rounded
                // to 3 decimals; a range of -200 to 850 °C shown in Fahrenheit gives -328 to 1562.
                box.LowLimit = Math.Round(SystemSettings.SystemTemperatureUnit.ConvertFromCelsius(sensor.TMin), 3);
                box.HighLimit = Math.Round(SystemSettings.SystemTemperatureUnit.ConvertFromCelsius(sensor.TMax), 3);
                // An empty field opens the box at 0.
                box.Value = double.IsNaN(this.temperature) ? 0d : this.temperature;
                box.Message = string.Format("({0}~{1}){2}", box.LowLimit, box.HighLimit, SystemSettings.SystemTemperatureUnit.Name);
                if (box.ShowDialog() == DialogResult.OK)
                {
                    this.temperature = box.Value;
                    // Every new temperature recomputes the signal; the signal row does the reverse
                    // below.
                    this.electrical = ToElectrical(this.temperature);
                    ShowValues();
                }
            }
        }

        private void liElectrical_Click(object sender, EventArgs e)
        {
            TemperatureSensor sensor = Sensor;
            using (NumericBox box = new NumericBox())
            {
                box.Title = this.liElectrical.HeadText;
                box.Decimals = 4;
                // The signal limits are EMin and EMax rounded to the box's 4 decimals, in mV or Ω.
                box.LowLimit = Math.Round(sensor.EMin, 4);
                box.HighLimit = Math.Round(sensor.EMax, 4);
                box.Value = double.IsNaN(this.electrical) ? 0d : this.electrical;
                box.Message = string.Format("({0}~{1}){2}", box.LowLimit, box.HighLimit, ElectricalUnit);
                if (box.ShowDialog() == DialogResult.OK)
                {
                    this.electrical = box.Value;
                    // A NaN result shows as ---- in the temperature row.
                    this.temperature = ToTemperature(this.electrical);
                    ShowValues();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.liSensorType = new ucListOptionsItem();
            this.liSensor = new ucListItem();
            this.liTemperature = new ucListItem();
            this.liElectrical = new ucListItem();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.RightOnly;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liSensorType
            // 
            this.liSensorType.Border = true;
            this.liSensorType.HeadText = "Sensor type";
            this.liSensorType.LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorType";
            this.liSensorType.Location = new Point(5, 60);
            this.liSensorType.Name = "liSensorType";
            this.liSensorType.OptionCount = 2;
            this.liSensorType.Size = new Size(530, 55);
            this.liSensorType.TabIndex = 2;
            // 
            // liSensor
            // 
            this.liSensor.HeadText = "Sensor";
            this.liSensor.LocalizableHeadTextKeyword = "DRADETO_Calibration_Sensor";
            this.liSensor.Location = new Point(5, 115);
            this.liSensor.Name = "liSensor";
            this.liSensor.Size = new Size(530, 55);
            this.liSensor.TabIndex = 3;
            this.liSensor.Tapped += new EventHandler(this.liSensor_Click);
            // 
            // liTemperature
            // 
            this.liTemperature.HeadText = "Temperature";
            this.liTemperature.LocalizableHeadTextKeyword = "DRADETO_Task_Temperature";
            this.liTemperature.Location = new Point(5, 170);
            this.liTemperature.Name = "liTemperature";
            this.liTemperature.Size = new Size(530, 55);
            this.liTemperature.TabIndex = 4;
            this.liTemperature.Tapped += new EventHandler(this.liTemperature_Click);
            // 
            // liElectrical
            // 
            this.liElectrical.HeadText = "Signal";
            this.liElectrical.LocalizableHeadTextKeyword = "DRADETO_SensorSignal";
            this.liElectrical.Location = new Point(5, 225);
            this.liElectrical.Name = "liElectrical";
            this.liElectrical.Size = new Size(530, 55);
            this.liElectrical.TabIndex = 5;
            this.liElectrical.Tapped += new EventHandler(this.liElectrical_Click);
            // 
            // ThermalCalculatorForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liElectrical);
            this.Controls.Add(this.liTemperature);
            this.Controls.Add(this.liSensor);
            this.Controls.Add(this.liSensorType);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ThermalCalculatorForm";
            this.Text = "ThermalCalculatorForm";
            this.ResumeLayout(false);
        }
    }
}
