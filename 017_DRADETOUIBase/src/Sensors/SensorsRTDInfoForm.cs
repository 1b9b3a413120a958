/*
 * Shows one RTD temperature sensor as a list of tappable fields (name, serial number, temperature
 * range, R0, note) and lets the user view, create, edit or delete it. A private constructor wires
 * the toolbar and picks the start mode. The public constructors then load a sensor into the fields
 * through SetSensorInfo, which also sets the shared unit and the Celsius range fields tMin and
 * tMax. Each field's tap handler opens an input dialog that writes back into that list item's
 * TailText. btnOk_Click checks those texts and then inserts or updates the record through
 * TableUUTSensor, while SetItemsEditEnable keeps isEdit, the buttons and the title in step when
 * switching between view and edit mode.
 */
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Sensors;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// RTD
    /// </summary>
    public class SensorsRTDInfoForm : ucForm
    {
        /// <summary>
        /// Partial container
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// RTD model
        /// </summary>
        private SelreFen.SensorLib.Sensors.RTDSensor temperatureSensorInfo = null;

        /// <summary>
        /// RTD model information
        /// </summary>
        private RTD baseSensor = null;

        /// <summary>
        /// True if it is edit mode, false otherwise
        /// </summary>
        private bool isEdit = false;

        /// <summary>
        /// Construct methold
        /// </summary>
        /// <param name="isNew">New shows or not</param>
        private SensorsRTDInfoForm(bool isNew)
        {
            InitializeComponent();
            SuspendLayout();
            // isNew must be assigned before SetItemsEditEnable runs below, because that method
            // reads it to choose the title and whether Delete is shown.
            this.isNew = isNew;
            // DialogResult None keeps a tap from closing the form by itself; OnBackClick decides
            // whether Back cancels an edit or closes the dialog.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(this.OnBackClick);
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Top;

            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            // The bottom button is the save button; SetItemsEditEnable shows it only in edit mode.
            this.toolBar.BottomButton.Tapped += new EventHandler(this.btnOk_Click);
            this.btnEdit.Image = ImagesManager.Edit;
            this.btnDelete.Image = ImagesManager.File_Delete;
            this.btnHome.Image = ImagesManager.Home;
            // A new sensor opens straight in edit mode, while an existing one opens read-only
            // until Edit is tapped.
            SetItemsEditEnable(isNew);
            ResumeLayout(false);
        }

        /// <summary>
        /// clean dispose
        /// </summary>
        /// <param name="disposing">Boolean</param>
        protected override void Dispose(bool disposing)
        {
            // Releases only the designer container; the child controls are disposed by
            // base.Dispose along with the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// initial method
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
            this.btnEdit = new DRADETO.Windows.Forms.ucToolButton();
            this.btnHome = new DRADETO.Windows.Forms.ucToolButton();
            this.ucPanel = new DRADETO.Windows.Forms.ucPanel();
            this.liNote = new DRADETO.Windows.Forms.ucListItem();
            this.liSN = new DRADETO.Windows.Forms.ucListItem();
            this.liTRange = new DRADETO.Windows.Forms.ucListItem();
            this.liR0 = new DRADETO.Windows.Forms.ucListItem();
            this.liName = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.ucPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(this.btnEdit);
            this.toolBar.Controls.Add(this.btnHome);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 160);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEdit.IsDownBorder = true;
            this.btnEdit.Location = new System.Drawing.Point(8, 80);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(80, 80);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.TransParent = false;
            this.btnEdit.Tapped += new EventHandler(this.btnEdit_Click);
            // 
            // btnHome
            // 
            this.btnHome.Visible = false;
            this.btnHome.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnHome.IsDownBorder = true;
            this.btnHome.IsUpBorder = true;
            this.btnHome.Location = new System.Drawing.Point(8, 315);
            this.btnHome.Name = "btnHome";
            this.btnHome.Size = new System.Drawing.Size(80, 80);
            this.btnHome.TabIndex = 4;
            this.btnHome.TransParent = false;
            this.btnHome.Tapped += new EventHandler(this.btnHome_Tapped);
            // 
            // ucPanel
            // 
            this.ucPanel.AutoScroll = true;
            this.ucPanel.Controls.Add(this.liNote);
            this.ucPanel.Controls.Add(this.liSN);
            this.ucPanel.Controls.Add(this.liTRange);
            this.ucPanel.Controls.Add(this.liR0);
            this.ucPanel.Controls.Add(this.liName);
            this.ucPanel.Location = new System.Drawing.Point(0, 55);
            this.ucPanel.Name = "ucPanel";
            this.ucPanel.Size = new System.Drawing.Size(540, 425);
            // 
            // liNote
            // 
            this.liNote.HeadText = "Note";
            this.liNote.LocalizableHeadTextKeyword = "DRADETO_Note";
            this.liNote.Location = new System.Drawing.Point(5, 220);
            this.liNote.Name = "liNote";
            this.liNote.Size = new System.Drawing.Size(530, 55);
            this.liNote.TabIndex = 16;
            this.liNote.Text = "ucListItem1";
            this.liNote.Tapped += new EventHandler(this.liNote_Click);
            // 
            // liSN
            // 
            this.liSN.HeadText = "Serial Number";
            this.liSN.LocalizableHeadTextKeyword = "DRADETO_SN";
            this.liSN.Location = new System.Drawing.Point(5, 55);
            this.liSN.Name = "liSN";
            this.liSN.Size = new System.Drawing.Size(530, 55);
            this.liSN.TabIndex = 13;
            this.liSN.Text = "ucListItem1";
            this.liSN.Tapped += new EventHandler(this.liSN_Click);
            // 
            // liTRange
            // 
            this.liTRange.HeadText = "Temperature range";
            this.liTRange.LocalizableHeadTextKeyword = "DRADETO_Sensor_TRange";
            this.liTRange.Location = new System.Drawing.Point(5, 110);
            this.liTRange.Name = "liTRange";
            this.liTRange.Size = new System.Drawing.Size(530, 55);
            this.liTRange.TabIndex = 12;
            this.liTRange.Text = "ucListItem1";
            this.liTRange.Tapped += new EventHandler(this.liTRange_Click);
            // 
            // liR0
            // 
            this.liR0.HeadText = "R0 (Ω)";
            this.liR0.LocalizableHeadTextKeyword = "";
            this.liR0.Location = new System.Drawing.Point(5, 165);
            this.liR0.Name = "liR0";
            this.liR0.Size = new System.Drawing.Size(530, 55);
            this.liR0.TabIndex = 11;
            this.liR0.Text = "ucListItem1";
            this.liR0.Tapped += new EventHandler(this.liR0_Click);
            // 
            // liName
            // 
            this.liName.HeadText = "Model/Name";
            this.liName.LocalizableHeadTextKeyword = "DRADETO_Sensor_Name";
            this.liName.Location = new System.Drawing.Point(5, 0);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(530, 55);
            this.liName.TabIndex = 10;
            this.liName.Text = "ucListItem1";
            this.liName.Tapped += new EventHandler(this.liName_Click);
            // 
            // SensorsRTDInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucPanel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorsRTDInfoForm";
            this.Text = "DRADETO_Setup_SensorsRTDInfoForm";
            this.toolBar.ResumeLayout(false);
            this.ucPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The list items are the working copy of the sensor: btnOk_Click reads name, serial
        /// number, R0 and note from their TailText, not from temperatureSensorInfo, so unsaved
        /// typing lives only here.
        /// </summary>
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucPanel ucPanel;
        private DRADETO.Windows.Forms.ucListItem liSN;
        private DRADETO.Windows.Forms.ucListItem liTRange;
        private DRADETO.Windows.Forms.ucListItem liR0;
        private DRADETO.Windows.Forms.ucListItem liName;
        private DRADETO.Windows.Forms.ucListItem liNote;
        private DRADETO.Windows.Forms.ucToolButton btnEdit;
        private DRADETO.Windows.Forms.ucToolButton btnDelete;
        private DRADETO.Windows.Forms.ucToolButton btnHome;

        #endregion 

        #region property

        /// <summary>
        /// Get or set title
        /// </summary>
        public string Title
        {
            get
            {
                return this.titleBar.Title;
            }
            set
            {
                // SetItemsEditEnable overwrites this on every mode change, so a caller's title
                // lasts only until the next switch between view and edit.
                this.titleBar.Title = value;
            }
        }

        /// <summary>
        /// Gets RTD sensor information
        /// </summary>
        public SelreFen.SensorLib.Sensors.RTDSensor TemperatureSensorInfo
        {
            get
            {
                // Holds the sensor as last loaded or saved; edits in the fields reach it only when
                // btnOk_Click succeeds, so a cancelled edit leaves it unchanged.
                return temperatureSensorInfo;
            }
        }

        #endregion

        #region Construct

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="baseSensor">BaseSensor</param>
        /// <param name="newR0">New R0</param>
        /// <param name="SN">Serial number</param>
        public SensorsRTDInfoForm(RTD baseSensor, double newR0, string SN)
            : this(true)
        {
            // Runs after the private constructor has already entered edit mode with isNew true.
            SuspendLayout();
            this.baseSensor = baseSensor;

            Guid guid = Guid.NewGuid();

            DateTime dtNow = DateTimeEx.Now;
            // Builds an unsaved template from the base RTD, the given serial number and R0, with
            // an empty note and a fresh Guid; saving later creates a separate sensor with another
            // Guid, so this Guid is never stored.
            SelreFen.SensorLib.Sensors.RTDSensor ts = new SelreFen.SensorLib.Sensors.RTDSensor(guid, baseSensor.Name, dtNow, 365, SN, string.Empty, newR0, baseSensor, false);
            // The new sensor uses the system temperature unit, so SetSensorInfo shows the range
            // and range dialog in the user's chosen unit.
            ts.TemperatureUnitId = DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit.Id;

            temperatureSensorInfo = ts;

            // Fills the fields and also sets unit, tMin and tMax, which the tap handlers and
            // btnOk_Click read later.
            SetSensorInfo(ts);

            liSN.TailText = SN;

            ResumeLayout(false);
        }

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="tsInfo">Temperature sensor information</param>
        public SensorsRTDInfoForm(SelreFen.SensorLib.Sensors.RTDSensor tsInfo)
            :this(tsInfo,false)
        {
        }

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="tsInfo">TemperatureSensorInfo</param>
        /// <param name="isNew">Is new</param>
        public SensorsRTDInfoForm(SelreFen.SensorLib.Sensors.RTDSensor tsInfo, bool isNew)
            :this(isNew)
        {
            // The base RTD is looked up from the name recorded on the sensor; btnOk_Click needs it
            // to build the converter and any new sensor.
            this.baseSensor = RTD.GetRTDByOfficalName(tsInfo.BaseSensorName, true);

            this.temperatureSensorInfo = tsInfo;

            SetSensorInfo(tsInfo);
        }

        #endregion

        #region eventsHandler

        /// <summary>
        /// Back button click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void OnBackClick(object sender, EventArgs e)
        {
            // Back while editing a saved sensor only leaves edit mode and reloads the fields from
            // temperatureSensorInfo, throwing away typed changes and the range; in view mode, or
            // for a sensor not yet saved, it closes the form.
            if (this.isEdit && !this.isNew)
            {
                SetItemsEditEnable(false);
                SetSensorInfo(temperatureSensorInfo);
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Set items editable
        /// </summary>
        /// <param name="enable">True if enable, false otherwise</param>
        private void SetItemsEditEnable(bool enable)
        {
            this.isEdit = enable;

            // R0 is enabled with the others but is left out of the ItemStyle assignment below.
            this.liName.Enabled
                = this.liSN.Enabled
                = this.liTRange.Enabled
                = this.liR0.Enabled
                = this.liNote.Enabled
                = enable;


            this.liName.ItemStyle
                = this.liSN.ItemStyle
                = this.liTRange.ItemStyle
                = this.liNote.ItemStyle
                = enable ? ListItemStyle.Browse : ListItemStyle.Clickable;

            this.btnEdit.Visible = !enable;
            // Delete appears only in view mode for a sensor that already exists in storage.
            this.btnDelete.Visible = !enable && !isNew;
            this.toolBar.BottomButton.Visible = enable;

            // In edit mode the title reads Edit for a saved sensor and New for an unsaved one; in
            // view mode it reads Check.
            this.Title = enable ? !this.isNew ? StringsManager.GetString("DRADETO_Edit") : StringsManager.GetString("DRADETO_New") : StringsManager.GetString("DRADETO_Check");
            this.toolBar.TopButton.Image = enable ? ImagesManager.Cancel : ImagesManager.Back;
        }

        /// <summary>
        /// Confirm button click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The date part alone is used, so a sensor saved twice on the same day gets the
                // same calibration date and validity count.
                DateTime dtNow = DateTimeEx.Now.Date,
                    dtMax = DateTime.MaxValue.AddDays(-365);
                // The validity span runs from today to 365 days before DateTime.MaxValue, so
                // adding the stored days to the calibration date stays at least 365 days inside
                // the DateTime range; the cast below drops the fractional day.
                TimeSpan time = dtMax - dtNow;

                List<string> errorItems;
                // Only empty name, serial number or R0 block the save; the form stays in edit mode
                // with the message shown.
                if (!CheckNoErrorParams(out errorItems))
                {
                    Sound.Error();
                    ErrorMessage(errorItems.ToArray());
                    return;
                }

                // This RTD is built only to turn the Celsius limits into electrical values for
                // eMin and eMax; a non-numeric R0 makes double.Parse throw into the catch below.
                RTD r = new RTD(baseSensor, double.Parse(liR0.TailText), liName.TailText, Guid.NewGuid().ToString(), liSN.TailText);
                if (isNew)
                {
                    //检查对象名,编号是否重复
                    if (!SensorMgrForm.NameRepetitionCheck(liName.TailText, liSN.TailText, SystemSettings.RTDDisplay, SensorsCheck.RTDs))
                    {
                        throw new Exception("Name repetition");
                    }
                    // Limits stay in Celsius (tMin and tMax are always stored that way), while
                    // unit.Id records the unit used for display.
                    temperatureSensorInfo = new SelreFen.SensorLib.Sensors.RTDSensor(Guid.NewGuid(), liName.TailText , dtNow, (int)time.TotalDays, liSN.TailText,liNote.TailText, double.Parse(liR0.TailText), baseSensor);
                    temperatureSensorInfo.TMin = tMin;
                    temperatureSensorInfo.TMax = tMax;
                    temperatureSensorInfo.eMin = r.ConvertToElectrical(tMin);
                    temperatureSensorInfo.eMax = r.ConvertToElectrical(tMax);
                    temperatureSensorInfo.TemperatureUnitId = unit.Id;
                    temperatureSensorInfo.IsReadOnly = false;
                    TableUUTSensor.AddSensor(this.temperatureSensorInfo);
                    // Clearing isNew turns the form into a saved-sensor form, so the following
                    // SetItemsEditEnable shows Delete, and later saves go through the update
                    // branch instead of inserting again.
                    isNew = false;
                }
                else
                {
                    temperatureSensorInfo.Name = liName.TailText;
                    temperatureSensorInfo.SN = liSN.TailText;
                    temperatureSensorInfo.TMin = tMin;
                    temperatureSensorInfo.TMax = tMax;
                    temperatureSensorInfo.eMin = r.ConvertToElectrical(tMin);
                    temperatureSensorInfo.eMax = r.ConvertToElectrical(tMax);
                    temperatureSensorInfo.TemperatureUnitId = unit.Id;
                    temperatureSensorInfo.Note = liNote.TailText;
                    temperatureSensorInfo.R0 = double.Parse(liR0.TailText);

                    // Each save of an existing sensor resets its calibration date to today and
                    // recomputes the validity days.
                    temperatureSensorInfo.CalibrateDate = dtNow;
                    temperatureSensorInfo.IndateDays = (int)time.TotalDays;
                    temperatureSensorInfo.TemperatureUnitId = unit.Id;
                    TableUUTSensor.UpdateSensor(temperatureSensorInfo);
                }
                // A successful save returns to view mode but keeps the form open; only Back,
                // Delete or Copy close it.
                SetItemsEditEnable(false);
            }
            catch (Exception ex)
            {
                // Any exception whose message contains "name" in any case, including the
                // repetition error above, colours one field red; the name and serial number tap
                // handlers reset that colour when the user enters new text.
                if (ex.Message.ToLower().Contains("name"))
                {
                    // The field marked is the one the RTD display setting uses to identify
                    // sensors: the name when it is Name, otherwise the serial number.
                    if (SystemSettings.RTDDisplay == DRADETO.Core.Settings.SensorDisplay.Name)
                    {
                        liName.TailTextColor = ThemesManager.Theme.ErrorTextClr;
                        liName.Refresh();
                    }
                    else
                    {
                        liSN.TailTextColor = ThemesManager.Theme.ErrorTextClr;
                        liSN.Refresh();
                    }
                }
                DRADETO.Core.Sound.Error();
            }
        }

        /// <summary>
        /// Check no error parameter
        /// </summary>
        /// <param name="errorItems">Error items</param>
        /// <returns>True if checked ,false otherwise</returns>
        private bool CheckNoErrorParams(out List<string> errorItems)
        {
            // Only name, serial number and R0 are required; note and temperature range may be left
            // as they are.
            errorItems = new List<string>();
            List<ucListItem> items = new List<ucListItem>();
            bool isAllNotEmpty = true;
            items.Add(liName);
            items.Add(liSN);
            items.Add(liR0);
            int i=0;
            foreach (ucListItem item in items)
            {
                if (string.IsNullOrEmpty(item.TailText))
                {
                    // i counts only the empty items, so the numbers in the message run 1, 2, 3
                    // without gaps.
                    i++;
                    isAllNotEmpty = false;
                    errorItems.Add(string.Format("{0}、{1}", i, item.HeadText));
                }
            }
            // Pads the list so ErrorMessage can always read three entries. Two empty fields give 2
            // + (3 + 1 - 2) = 4 entries; one gives 4; none gives 4; three empty fields skip the
            // padding and give exactly 3.
            if (errorItems.Count < items.Count)
            {
                for (int j = 0; j <items.Count + 1 - errorItems.Count; j++)
                {
                    errorItems.Add(string.Empty);
                }
            }
            return isAllNotEmpty;
        }
        /// <summary>
        /// error message
        /// </summary>
        /// <param name="errorItems">Error items</param>
        private void ErrorMessage(string[] errorItems)
        {
            // Shows a header line followed by the first three entries; the padding strings show as
            // blank lines.
            IMessageBox.Show(string.Format("{0}\r\n{1}\r\n{2}\r\n{3}", StringsManager.GetString("DRADETO_Sensor_MsgItemsNotNull"), errorItems[0], errorItems[1], errorItems[2]), StringsManager.GetString("DRADETO_Sensor_MsgSaveError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Set sensor information
        /// </summary>
        /// <param name="tsInfo"></param>
        private void SetSensorInfo(SelreFen.SensorLib.Sensors.RTDSensor tsInfo)
        {
            // A cleared R0 text leaves R0 unparseable, and liR0_Click falls back to 1 in that
            // case.
            liName.TailText = tsInfo.Name;
            liNote.TailText = tsInfo.Note;
            liR0.TailText = tsInfo.R0.ToString();
            liSN.TailText = tsInfo.SN;
            // unit is shared with liTRange_Click and btnOk_Click, so this must have run before
            // either is used; every public constructor calls this method.
            unit = SelreFen.Application.Core.TemperatureUnit.Parse(tsInfo.TemperatureUnitId);
            // The stored limits are in Celsius; SetTRanges keeps them in Celsius and converts only
            // the displayed text.
            SetTRanges((float)tsInfo.TMin, (float)tsInfo.TMax, unit);
        }

        /// <summary>
        /// SN click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void liSN_Click(object sender, EventArgs e)
        {
            using (DRADETO.UI.Components.KeypadBox dialog = new DRADETO.UI.Components.KeypadBox())
            {
                dialog.Title = liSN.HeadText;
                dialog.PadText = liSN.TailText;
                // Name, serial number and note are all limited to 14 characters by their keypads.
                dialog.MaxLength = 14;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Resets any red error colour set by a failed duplicate check, since the text
                    // is about to change.
                    liSN.TailTextColor = DRADETO.Resources.ThemesManager.Theme.InfoTextClr;
                    liSN.TailText = dialog.PadText;
                }
            }
        }

        /// <summary>
        /// Temperature range click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void liTRange_Click(object sender, EventArgs e)
        {
            using (DRADETO.UI.Components.NumericRangeBox dialog = new DRADETO.UI.Components.NumericRangeBox())
            {

                dialog.Title = liTRange.HeadText;
                // The stored Celsius limits are shown in the current unit, rounded to the dialog's
                // 4 decimals.
                dialog.Lower = Math.Round(unit.ConvertFromCelsius(tMin), 4);
                dialog.Upper = Math.Round(unit.ConvertFromCelsius(tMax), 4);
                dialog.Decimals = 4;
                // Allowed input runs from absolute zero to 9999 °C, expressed in the current unit;
                // for a unit converting as Fahrenheit that gives -459.67 to 18030.2.
                dialog.LowLimit = Math.Round(TemperatureUnit.ConvertFromCelsius(ABSOLUTEZERO, unit), 4);
                dialog.HighLimit = Math.Round(TemperatureUnit.ConvertFromCelsius(9999, unit), 4);
                //解释范围
                dialog.Message = string.Format("({0}~{1}){2}", TextConverter.Format(dialog.LowLimit, 4), TextConverter.Format(dialog.HighLimit, 4), unit.Name);
                dialog.Unit = unit;
                dialog.UnitVisible = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Dialog values are in the current unit and are turned back into Celsius, so
                    // tMin and tMax stay in Celsius whatever unit is shown.
                    SetTRanges(unit.ConvertToCelsius(dialog.Lower), unit.ConvertToCelsius(dialog.Upper), unit);
                }
            }
        }

        /// <summary>
        /// R0 click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void liR0_Click(object sender, EventArgs e)
        {
            using (DRADETO.UI.Components.NumericBox dialog = new DRADETO.UI.Components.NumericBox())
            {
                try
                {
                    // An empty or non-numeric R0 text, as after a cleared field, falls back to 1
                    // in the catch below.
                    dialog.Value = double.Parse(liR0.TailText);
                }
                catch
                {
                    dialog.Value = 1;
                }
                dialog.Decimals = 6;
                dialog.LowLimit = 0;
                // R0 may be any value from 0 upward; it is stored back as the dialog's text and
                // parsed again only when saving.
                dialog.HighLimit = double.PositiveInfinity;
                dialog.Title = liR0.HeadText;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    liR0.TailText = dialog.ValueText;
                }
            }
        }

        /// <summary>
        /// Name click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void liName_Click(object sender, EventArgs e)
        {
            using (DRADETO.UI.Components.KeypadBox dialog = new DRADETO.UI.Components.KeypadBox())
            {
                dialog.Title = liName.HeadText;
                dialog.PadText = liName.TailText;
                dialog.MaxLength = 14;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Like the serial number, clearing the red mark here lets the user see that a
                    // rejected name has been replaced.
                    liName.TailTextColor = DRADETO.Resources.ThemesManager.Theme.InfoTextClr;
                    liName.TailText = dialog.PadText;

                }
            }
        }

        /// <summary>
        /// Note click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void liNote_Click(object sender, EventArgs e)
        {
            using (DRADETO.UI.Components.KeypadBox dialog = new DRADETO.UI.Components.KeypadBox())
            {
                dialog.Title = liNote.HeadText;
                dialog.PadText = liNote.TailText;
                dialog.MaxLength = 14;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The note is never marked in red, so no colour reset is needed.
                    liNote.TailText = dialog.PadText;
                }
            }
        }

        /// <summary>
        /// Set temperature range
        /// </summary>
        /// <param name="tmin">Minimum</param>
        /// <param name="tmax">Maximum</param>
        /// <param name="unit">Temperature unit</param>
        private void SetTRanges(double tmin, double tmax, TemperatureUnit unit)
        {
            if (this.tMin != tmin) this.tMin = tmin;
            if (this.tMax != tmax) this.tMax = tmax;
            // Example: tmin -200 and tmax 850 in a Celsius unit show as "(-200~850)" followed by
            // the unit name; the stored values stay unrounded while the text is rounded to 4
            // decimals.
            liTRange.TailText = string.Format("({0}~{1}){2}", Math.Round(unit.ConvertFromCelsius(tmin), 4), Math.Round(unit.ConvertFromCelsius(tmax), 4), unit.Name);
        }

        /// <summary>
        /// Copy button click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            // The copy opens in new mode with this sensor's fields filled in, so saving it inserts
            // a separate record with a new Guid.
            using (SensorsRTDInfoForm frmTS = new SensorsRTDInfoForm(this.TemperatureSensorInfo, true))
            {
                frmTS.Title = string.Format("{0} {1}", StringsManager.GetString("DRADETO_New"), StringsManager.GetString("DRADETO_Sensor_RTD"));
                if (frmTS.ShowDialog() == DialogResult.OK)
                {
                    // When the copy returns OK, this form hands back the copy instead of the
                    // original.
                    temperatureSensorInfo = frmTS.TemperatureSensorInfo;
                }
            }
            // This form closes with OK whether or not the copy was saved.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// edit button click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (!isNew)
            {
                // A saved sensor that the electrical module reports as in use cannot be edited;
                // the warning uses the sensor name as its caption.
                if (Electricity.Entity.IsSensorUnderUse(this.TemperatureSensorInfo.Id))
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Sensor_MsgInUse"), TemperatureSensorInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            SetItemsEditEnable(true);
        }

        /// <summary>
        /// delete button click event
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (!isNew)
            {
                // Deletion is blocked by the same in-use check as editing, then needs the user's
                // confirmation below.
                if (Electricity.Entity.IsSensorUnderUse(this.TemperatureSensorInfo.Id))
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Sensor_MsgInUse"), TemperatureSensorInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Sensor_DeleteSensors"), StringsManager.GetString("DRADETO_Sensor_RTD"),
                           MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;

            //如果有密码，先验证密码
            if (AuthorityManager.EnabledSensorDataSecurity)
            {
                string pswd = AuthorityManager.DataPassword;
                if (!string.IsNullOrEmpty(pswd))
                {
                    if (!AuthorityManagerHelper.CheckPassword(pswd, null, null)) return;
                }
            }

            // The form closes with Cancel after deleting, the same result Back gives in view mode.
            TableUUTSensor.DeleteSensor(TemperatureSensorInfo.Id);
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnHome_Tapped(object sender, EventArgs e)
        {
            // This button is hidden by the designer settings, so this runs only if something makes
            // it visible.
            SensorMgrForm.BackToMain();
        }

        /// <summary>
        /// Create new flag
        /// </summary>
        private bool isNew = false;

        /// <summary>
        /// Minimum temperature range
        /// </summary>
        private double tMin = 0;

        /// <summary>
        /// Maximum temperature range
        /// </summary>
        private double tMax = 0;

        /// <summary>
        /// Temperature unit
        /// </summary>
        TemperatureUnit unit;

        /// <summary>
        /// Absolute zero degree celsius/ Same with object 
        /// </summary>
        public const double ABSOLUTEZERO = -273.15;

        #endregion
    }
}
