/*
 * Base screen for editing one library temperature sensor. It has fixed rows for name, serial
 * number, range, calibration date, next calibration date and note, followed by one row per
 * coefficient a derived screen adds. A derived screen calls AddCoefficient for each coefficient,
 * then ShowSensor, which loads the sensor into the fields and rows and sets up the scroll bar.
 * Edits stay in the rows and in tMin, tMax, calDate and indateDays until OK. btnOk_Click then
 * copies them onto the sensor and saves it through TableUUTSensor, either as a new entry with a
 * fresh Id or as an update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// The screen shared by the sensor library editors whose sensors are given by coefficients
    /// (CVD, SPRT, NTC, standard TC, smart probes): name, serial number, temperature range,
    /// calibration date, validity, note and the sensor's coefficients. A new sensor or a copy is
    /// added to the library on OK, an existing one updated; with readOnly the screen only shows it.
    /// </summary>
    public class SensorInfoFormBase : ucForm
    {
        /// <summary>
        /// Lower limit, in Celsius, for the range dialog.
        /// </summary>
        private const double ABSOLUTEZERO = -273.15;
        private const int RowHeight = 55;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel panel;
        private ucListItem liName;
        private ucListItem liSN;
        private ucListItem liTRange;
        private ucListItem liCalDate;
        private ucListItem liIndate;
        private ucListItem liNote;

        /// <summary>
        /// The three lists are parallel: index i holds the getter, setter and row of the same
        /// coefficient, in the order AddCoefficient was called.
        /// </summary>
        private readonly List<Func<double>> coefficientGetters = new List<Func<double>>();
        private readonly List<Action<double>> coefficientSetters = new List<Action<double>>();
        private readonly List<ucListItem> coefficientItems = new List<ucListItem>();

        private TemperatureSensorInfo sensor;
        private bool isNew;
        private bool readOnly;
        /// <summary>
        /// The range is kept in Celsius; only the display and the range dialog convert to unit.
        /// </summary>
        private double tMin;
        private double tMax;
        private DateTime calDate;
        /// <summary>
        /// Validity is held as a day count from calDate, so the next calibration date moves with
        /// the calibration date.
        /// </summary>
        private int indateDays;
        private TemperatureUnit unit;

        /// <summary>
        /// A screen for the given sensor; isNew adds it to the library on OK (a new sensor or a
        /// copy), readOnly only shows it.
        /// </summary>
        protected SensorInfoFormBase(TemperatureSensorInfo sensor, bool isNew, bool readOnly)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = GetType().Name;
            Text = "DRADETO_Setup_" + GetType().Name;

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";

            panel = new ucPanel();
            panel.Location = new Point(0, 55);
            panel.Size = new Size(540, 425);
            panel.Name = "panel";
            panel.TransParent = true;

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(btnOk_Click);
            // A read-only screen has no OK button, so it never saves.
            toolBar.BottomButton.Visible = !readOnly;

            // These rows are added in this order and before any coefficient, so they take the
            // first six slots of the panel.
            liName = AddItem(StringsManager.GetString("DRADETO_Sensor_Name"), liName_Click);
            liSN = AddItem(StringsManager.GetString("DRADETO_SN"), liSN_Click);
            liTRange = AddItem(StringsManager.GetString("DRADETO_Sensor_TRange"), liTRange_Click);
            liCalDate = AddItem(StringsManager.GetString("DRADETO_Sensor_CalDate"), liCalDate_Click);
            liIndate = AddItem(StringsManager.GetString("DRADETO_Sensor_NextCalDate"), liIndate_Click);
            liNote = AddItem(StringsManager.GetString("DRADETO_Note"), liNote_Click);

            Controls.Add(titleBar);
            Controls.Add(panel);
            Controls.Add(toolBar);

            this.isNew = isNew;
            this.readOnly = readOnly;
            this.sensor = sensor;
            // readOnly wins over isNew when choosing the title key.
            this.Title = StringsManager.GetString(readOnly ? "DRADETO_Check" : isNew ? "DRADETO_New" : "DRADETO_Edit");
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
        /// The sensor shown (after OK, as saved in the library).
        /// </summary>
        public TemperatureSensorInfo CurrentSensorInfo
        {
            get { return sensor; }
        }

        /// <summary>
        /// True once a value was changed on the screen.
        /// </summary>
        protected bool IsChanged { get; private set; }

        /// <summary>
        /// Adds a row for a coefficient of the sensor, read by get and written back by set on OK.
        /// </summary>
        protected void AddCoefficient(string headText, Func<double> get, Action<double> set)
        {
            ucListItem item = AddItem(headText, liCoefficient_Click);
            // Tag records the row's index in the parallel lists.
            item.Tag = coefficientItems.Count;
            // G10 shows up to 10 significant digits, and this same text is what btnOk_Click parses
            // back.
            item.TailText = get().ToString("G10");
            coefficientItems.Add(item);
            coefficientGetters.Add(get);
            coefficientSetters.Add(set);
        }

        /// <summary>
        /// Shows the sensor's values; the derived screens call it once their coefficient rows
        /// are added.
        /// </summary>
        protected void ShowSensor()
        {
            // The unit is parsed first because ShowRange converts with it.
            unit = TemperatureUnit.Parse(sensor.TemperatureUnitId);
            liName.TailText = sensor.Name;
            liSN.TailText = sensor.SN;
            liNote.TailText = sensor.Note;
            tMin = sensor.TMin;
            tMax = sensor.TMax;
            // A calibration date never set (DateTime.MinValue) is shown as today, and a validity
            // of zero or less as 365 days; OK then saves these defaults.
            calDate = sensor.CalibrateDate == DateTime.MinValue ? DateTimeEx.Now.Date : sensor.CalibrateDate;
            indateDays = sensor.IndateDays > 0 ? sensor.IndateDays : 365;
            ShowRange();
            ShowDates();
            // Rows are refreshed from the getters, so rows added before this call show the
            // sensor's current values.
            for (int i = 0; i < coefficientItems.Count; i++)
            {
                coefficientItems[i].TailText = coefficientGetters[i]().ToString("G10");
            }
            panel.InitializeScrollBar();
        }

        private ucListItem AddItem(string headText, EventHandler tapped)
        {
            ucListItem item = new ucListItem();
            // Each row goes under the last: with six rows in the panel, the first coefficient row
            // is at 6 * 55 = 330.
            item.Location = new Point(5, panel.Controls.Count * RowHeight);
            item.Size = new Size(530, RowHeight);
            item.HeadText = headText;
            item.Tapped += tapped;
            panel.Controls.Add(item);
            return item;
        }

        private void ShowRange()
        {
            // Both ends are converted from Celsius to the sensor's unit and rounded to 4 decimals,
            // so a range shows as (-50~150) followed by the unit's name.
            liTRange.TailText = string.Format("({0}~{1}){2}", Math.Round(unit.ConvertFromCelsius(tMin), 4),
                Math.Round(unit.ConvertFromCelsius(tMax), 4), unit.Name);
        }

        private void ShowDates()
        {
            liCalDate.TailText = DateTimeEx.ToDateString(calDate);
            liIndate.TailText = DateTimeEx.ToDateString(calDate.AddDays(indateDays));
            // A calibration that ran out is shown in the error colour.
            liIndate.TailTextColor = calDate.AddDays(indateDays) < DateTimeEx.Now.Date
                ? ThemesManager.Theme.ErrorTextClr : ThemesManager.Theme.InfoTextClr;
        }

        private string EditText(ucListItem item, int maxLength)
        {
            // null means no change, both on a read-only screen and on cancel; a confirmed empty
            // text is returned as is and later stops OK.
            if (readOnly) return null;
            using (KeypadBox dialog = new KeypadBox())
            {
                dialog.Title = item.HeadText;
                dialog.PadText = item.TailText;
                dialog.MaxLength = maxLength;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.PadText : null;
            }
        }

        private void liName_Click(object sender, EventArgs e)
        {
            // Name, serial number and note all allow 14 characters.
            string text = EditText(liName, 14);
            if (text != null) { liName.TailText = text; IsChanged = true; }
        }

        private void liSN_Click(object sender, EventArgs e)
        {
            string text = EditText(liSN, 14);
            if (text != null) { liSN.TailText = text; IsChanged = true; }
        }

        private void liNote_Click(object sender, EventArgs e)
        {
            string text = EditText(liNote, 14);
            if (text != null) { liNote.TailText = text; IsChanged = true; }
        }

        private void liTRange_Click(object sender, EventArgs e)
        {
            if (readOnly) return;
            using (NumericRangeBox dialog = new NumericRangeBox())
            {
                dialog.Title = liTRange.HeadText;
                dialog.Lower = Math.Round(unit.ConvertFromCelsius(tMin), 4);
                dialog.Upper = Math.Round(unit.ConvertFromCelsius(tMax), 4);
                dialog.Decimals = 4;
                // Limits run from absolute zero to 9999 in Celsius, converted into the sensor's
                // unit like the current ends.
                dialog.LowLimit = Math.Round(unit.ConvertFromCelsius(ABSOLUTEZERO), 4);
                dialog.HighLimit = Math.Round(unit.ConvertFromCelsius(9999), 4);
                dialog.Unit = unit;
                dialog.UnitVisible = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The dialog works in the sensor's unit, so its ends are converted back to
                    // Celsius before being kept.
                    tMin = unit.ConvertToCelsius(dialog.Lower);
                    tMax = unit.ConvertToCelsius(dialog.Upper);
                    ShowRange();
                    IsChanged = true;
                }
            }
        }

        private void liCalDate_Click(object sender, EventArgs e)
        {
            if (readOnly) return;
            using (DateEditForm dialog = new DateEditForm(new DateTimeEx(calDate)))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Only the date part is kept. indateDays is left as is, so the next
                    // calibration date shifts by the same amount.
                    calDate = dialog.CurrentDate.Date;
                    ShowDates();
                    IsChanged = true;
                }
            }
        }

        private void liIndate_Click(object sender, EventArgs e)
        {
            if (readOnly) return;
            using (DateEditForm dialog = new DateEditForm(new DateTimeEx(calDate.AddDays(indateDays))))
            {
                // A date before the calibration date is ignored, which keeps indateDays at zero or
                // more.
                if (dialog.ShowDialog() == DialogResult.OK && dialog.CurrentDate.Date >= calDate)
                {
                    // A date 30 days after calDate gives indateDays 30, and the same date gives 0.
                    indateDays = (int)(dialog.CurrentDate.Date - calDate).TotalDays;
                    ShowDates();
                    IsChanged = true;
                }
            }
        }

        private void liCoefficient_Click(object sender, EventArgs e)
        {
            if (readOnly) return;
            ucListItem item = (ucListItem)sender;
            using (NumericBox dialog = new NumericBox())
            {
                dialog.Title = item.HeadText;
                dialog.IsScientificNum = true;
                double value;
                // The dialog starts from the value shown; if the text does not parse, no start
                // value is given.
                if (double.TryParse(item.TailText, out value)) dialog.Value = value;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Only the row text changes here; the sensor receives it on OK.
                    item.TailText = dialog.Value.ToString("G10");
                    IsChanged = true;
                }
            }
        }

        /// <summary>
        /// Name and serial number must be given; the sensor then takes the values shown and is
        /// added to or updated in the library.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // An empty name or serial number stops the save with a sound and a warning, leaving
            // the screen open.
            if (string.IsNullOrEmpty(liName.TailText) || string.IsNullOrEmpty(liSN.TailText))
            {
                Sound.Error();
                IMessageBox.Show(StringsManager.GetString("DRADETO_Sensor_MsgItemsNotNull"),
                    StringsManager.GetString("DRADETO_Sensor_MsgSaveError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            sensor.Name = liName.TailText;
            sensor.SN = liSN.TailText;
            sensor.Note = liNote.TailText;
            sensor.TMin = tMin;
            sensor.TMax = tMax;
            sensor.CalibrateDate = calDate;
            sensor.IndateDays = indateDays;
            sensor.TemperatureUnitId = unit.Id;
            // Each setter gets the number parsed back from its row's G10 text, so values are saved
            // as shown.
            for (int i = 0; i < coefficientItems.Count; i++)
            {
                coefficientSetters[i](double.Parse(coefficientItems[i].TailText));
            }

            bool saved;
            if (isNew)
            {
                // A fresh Id keeps a copy from sharing the Id of the sensor it came from.
                sensor.Id = Guid.NewGuid();
                saved = TableUUTSensor.AddSensor(sensor);
            }
            else
            {
                saved = TableUUTSensor.UpdateSensor(sensor);
            }

            // On failure the screen stays open, and the sensor object already holds the edited
            // values.
            if (!saved)
            {
                Sound.Error();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
