/*
 * Shows two editable rows per temperature input, one for sensor type and one for wiring, and
 * writes a chosen value straight to the device. The constructor only resolves the device.
 * InitialForm must run before the form loads, because OnLoad takes the row count from the list
 * once. The paged list pulls rows through PageList_GetPageData, paints them in PageList_OnDrawItem
 * and sends taps to PageList_OnItemClicked, which opens a choice dialog, writes the property and
 * refreshes the row's Tag text. Each row name ends in its input number, and the click and draw
 * handlers parse it back out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.HART.Settings
{
    /// <summary>
    /// Sensor setup of a temperature transmitter: sensor type and wiring of input 1 (and of
    /// input 2 when the device has it), read from the device and written back when changed.
    /// </summary>
    public class TemperatureSensorSettingsForm : ucForm
    {
        private readonly HartTemperatureTransmitterDevice device;
        /// <summary>
        /// Rows in display order: type then wiring of input 1, then the same for input 2 when
        /// present, so four rows at most.
        /// </summary>
        private readonly List<HartItemInfo> list = new List<HartItemInfo>();
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListBox pageList;

        public TemperatureSensorSettingsForm(HartMenu menu, ElectricalHartChannel channel)
        {
            InitializeComponent();
            // The cast gives null for any other device kind, and InitialForm then returns false
            // without reading.
            device = channel.HART.OnlineHartDDDevice as HartTemperatureTransmitterDevice;
            // Underscores in the menu label become spaces in the shown title, so A_B shows as A B.
            titleBar.Title = menu.Label.Replace('_', ' ');
            titleBar.LocalizableTitleKeyword = string.Format("DRADETO_HART_{0}", menu.Label);
        }

        /// <summary>
        /// Reads the sensor settings from the device; false when it is no temperature transmitter
        /// or a read fails.
        /// </summary>
        public bool InitialForm()
        {
            if (device == null)
                return false;
            try
            {
                // Cleared first so a second call rebuilds the rows instead of adding another copy.
                list.Clear();
                AddSensorRows(1);
                // Input 2 rows are added only when the device reports the second sensor enabled;
                // otherwise the list holds two rows.
                if (device.IsSecondSensorEnable)
                    AddSensorRows(2);
            }
            catch (HartException)
            {
                return false;
            }
            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Taken once here, so rows added after loading are not counted.
            pageList.TotalItemCount = list.Count;
        }

        private void AddSensorRows(int sensorNo)
        {
            // Both values are read from the device, so a HartException here reaches the catch in
            // InitialForm.
            byte type = sensorNo == 1 ? device.SensorType01 : device.SensorType02;
            byte wires = sensorNo == 1 ? device.Wires01 : device.Wires02;
            // The name becomes SensorType01 or SensorType02, and Wires01 or Wires02 below; the
            // click handler reads the prefix and the last digit, and the draw handler marks input
            // 2 from that digit.
            HartItemInfo typeRow = new HartItemInfo("SensorType0" + sensorNo, "Sensor_Type", false);
            // Tag holds the display text drawn at the right of the row, not the raw byte.
            typeRow.Tag = device.GetSensorName(sensorNo, type);
            typeRow.IsCanEdit = true;
            HartItemInfo wiresRow = new HartItemInfo("Wires0" + sensorNo, "Wires", false);
            wiresRow.Tag = device.GetWiresName(wires);
            wiresRow.IsCanEdit = true;
            list.Add(typeRow);
            list.Add(wiresRow);
        }

        private void PageList_OnItemClicked(LBItem lbItem)
        {
            HartItemInfo item = lbItem.BindingContext as HartItemInfo;
            if (item == null) return;
            // Wires02 gives 2, and any name not ending in 2, such as SensorType01, gives 1.
            int sensorNo = item.Name.EndsWith("2") ? 2 : 1;
            bool isType = item.Name.StartsWith("SensorType");
            // Type choices depend on the input number, and wiring of input 2 has its own table.
            Dictionary<byte, string> names = isType
                ? device.GetSensorNames(sensorNo)
                : (sensorNo == 1 ? device.GetWiresNames() : device.GetSensor02WiresNames());
            // With no choices, an error sound plays and no dialog opens.
            if (names == null || names.Count == 0)
            {
                Sound.Error();
                return;
            }
            // The dialog takes uint keys, so each byte key is widened here and cast back to byte
            // after OK.
            Dictionary<uint, string> tables = new Dictionary<uint, string>();
            foreach (KeyValuePair<byte, string> pair in names)
                tables.Add(pair.Key, pair.Value);

            using (EnumEditForm enumEdit = new EnumEditForm(tables))
            {
                enumEdit.Title = StringsManager.GetString("DRADETO_HART_" + item.Label);
                // Cancelling returns before the write and before the list repaint.
                if (enumEdit.ShowDialog() != DialogResult.OK)
                    return;
                byte value = (byte)enumEdit.SelectValue;
                ISplashingBox.ShowBox(this, StringsManager.GetString("DRADETO_HART_Apply_Setting"), StringsManager.GetString("DRADETO_HART"));
                // Lets the splash box paint before the device write runs on this thread.
                Application.DoEvents();
                try
                {
                    if (isType)
                    {
                        if (sensorNo == 1) device.SensorType01 = value; else device.SensorType02 = value;
                        // The Tag is rebuilt from the property as read back after the write, not
                        // from the picked value.
                        item.Tag = device.GetSensorName(sensorNo, sensorNo == 1 ? device.SensorType01 : device.SensorType02);
                    }
                    else
                    {
                        if (sensorNo == 1) device.Wires01 = value; else device.Wires02 = value;
                        item.Tag = device.GetWiresName(sensorNo == 1 ? device.Wires01 : device.Wires02);
                    }
                    ISplashingBox.CloseBox();
                }
                catch (HartException ex)
                {
                    // The splash box is closed on both the success path and the error path.
                    ISplashingBox.CloseBox();
                    string text = StringsManager.GetString("DRADETO_HART_Error_" + ex.Error.Message);
                    // An empty localized error text falls back to the raw error message.
                    IMessageBox.Show(string.IsNullOrEmpty(text) ? ex.Error.Message : text, StringsManager.GetString("DRADETO_HART"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // Repaints after a write, whether it failed or not, so the row shows its current Tag.
            pageList.Update();
        }

        private List<object> PageList_GetPageData(int index, int count)
        {
            // Trims the last page: with 4 rows, index 2 and count 5 give 4 - 2 = 2 rows.
            int num = index + count > list.Count ? list.Count - index : count;
            return list.GetRange(index, num).ConvertAll<object>(x => x);
        }

        private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
        {
            HartItemInfo item = lbItem.BindingContext as HartItemInfo;
            Rectangle rect = lbItem.Rect;
            // Labels without a localized text fall back to the label with underscores shown as
            // spaces.
            string label = StringsManager.GetString("DRADETO_HART_" + item.Label);
            if (string.IsNullOrEmpty(label))
                label = item.Label.Replace('_', ' ');
            // Both inputs share the same labels, so input 2 rows get a trailing 2 to tell them
            // apart.
            if (item.Name.EndsWith("2"))
                label += " 2";
            g.DrawString(label, lbItem.TextFont, lbItem.TextBrush, rect, ucListBox.MiddleLeftFormat);
            g.DrawString((string)item.Tag, lbItem.TextFont, lbItem.TextBrush, rect, ucListBox.MiddleRightFormat);
        }

        /// <summary>
        /// Wires the three list callbacks, and the toolbar shows only its top button.
        /// </summary>
        private void InitializeComponent()
        {
            titleBar = new ucTitleBar();
            toolBar = new ucToolBar();
            pageList = new ucListBox();
            SuspendLayout();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            toolBar.Dock = DockStyle.Right;
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.TitleButtons = TitleButtons.Top;
            toolBar.BottomButton.Visible = false;
            pageList.Location = new Point(5, 61);
            pageList.Size = new Size(530, 419);
            pageList.ItemHeight = 50;
            pageList.GetData = new ucListBox.GetDataHandler(PageList_GetPageData);
            pageList.DrawItem = new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            pageList.OnItemClicked = new ucListBox.OnItemClickedHanlder(PageList_OnItemClicked);
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(640, 480);
            Controls.Add(pageList);
            Controls.Add(toolBar);
            Controls.Add(titleBar);
            FormBorderStyle = FormBorderStyle.None;
            Name = "TemperatureSensorSettingsForm";
            Text = "TemperatureSensorSettingsForm";
            ResumeLayout(false);
        }
    }
}
