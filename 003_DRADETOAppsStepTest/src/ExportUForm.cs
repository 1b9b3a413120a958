/*
 * Exports one step test result to a USB disk as a CSV file. When the form loads, a timer starts
 * polling for the disk folder. USB attach and detach notifications reset the attempt count and
 * restart or stop that polling. The first poll that finds the folder stops the timer, writes the
 * file, shows the outcome and closes the form with OK. If no disk appears, the form stays open
 * with a not-found message until the user closes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.Apps.StepTest
{
    /// <summary>
    /// Waits for a USB disk at "\Hard Disk", writes the step test result to its root as a CSV file,
    /// then closes.
    /// </summary>
    public class ExportUForm : ucForm
    {
        /// <summary>
        /// The folder under which the USB disk is mounted; its existence is the only test that a
        /// disk is present.
        /// </summary>
        private const string UsbDisk = "\\Hard Disk";

        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblMsg;
        private System.Windows.Forms.Timer timer = null;
        /// <summary>
        /// Counts failed polls since the last success or USB notification; the polling gives up
        /// after 20 of them.
        /// </summary>
        private int tickCount = 0;
        private readonly StepTestResult result;

        public ExportUForm(StepTestResult result)
        {
            InitializeComponent();
            this.result = result;
        }

        /// <summary>
        /// The result as CSV: a head (date, operator, note), then per repeat a row of column names and
        /// a row per recorded step.
        /// </summary>
        private static string ToCsv(StepTestResult result)
        {
            StringBuilder sb = new StringBuilder();
            // The head line holds the record date in invariant 24-hour form, the operator and the
            // note. These values are written as they are, without quoting.
            sb.AppendLine(string.Format("{0},{1},{2}", result.RecordDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), result.RecordOperator, result.RecordNote));
            List<string> heads = new List<string>();
            // Setpoint and INT columns are always present. CH1, CH2 and REF follow only when the
            // configuration shows them, so the header width changes from 2 to 5 columns.
            heads.Add(string.Format("SP({0})", result.ConfigInfo.CtrllerUnitName));
            heads.Add(string.Format("INT({0})", result.ConfigInfo.CtrllerUnitName));
            if (result.ConfigInfo.CHAVisible)
            {
                heads.Add(string.Format("CH1({0})", result.ConfigInfo.CHAUnitName));
            }
            if (result.ConfigInfo.CHBVisible)
            {
                heads.Add(string.Format("CH2({0})", result.ConfigInfo.CHBUnitName));
            }
            if (result.ConfigInfo.IsExternalOnline)
            {
                heads.Add(string.Format("REF({0})", result.ConfigInfo.CtrllerUnitName));
            }
            foreach (KeyValuePair<int, List<double[]>> repeat in result.TestData.Points)
            {
                // Repeats with no recorded steps get no title or header lines at all.
                if (repeat.Value.Count == 0)
                {
                    continue;
                }
                // Each repeat gets a localized title line with its key, then its own copy of the
                // column header.
                sb.AppendLine(string.Format("{0} {1}", StringsManager.GetString("DRADETO_Step_Repeats"), repeat.Key));
                sb.AppendLine(string.Join(",", heads.ToArray()));
                foreach (double[] row in repeat.Value)
                {
                    string[] cells = new string[row.Length];
                    for (int i = 0; i < row.Length; i++)
                    {
                        // InvariantCulture keeps '.' as the decimal mark, so 1.5 never becomes
                        // "1,5" and adds an extra column.
                        cells[i] = row[i].ToString(CultureInfo.InvariantCulture);
                    }
                    sb.AppendLine(string.Join(",", cells));
                }
            }
            return sb.ToString();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.timer = new System.Windows.Forms.Timer();
            // Polls every 500 ms and gives up after about 10 s.
            this.timer.Interval = 500;
            // Polling and the USB event handler both run on the UI thread, so tickCount and the
            // timer need no locking.
            this.timer.Tick += new EventHandler(timer_Tick);
            this.timer.Enabled = true;
            DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            // An immediate first poll lets an inserted disk export at once instead of after the
            // first 500 ms.
            timer_Tick(this, EventArgs.Empty);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (Directory.Exists(UsbDisk))
            {
                tickCount = 0;
                // The timer stops before Export so a slow write cannot start a second export from
                // the next tick.
                this.timer.Enabled = false;
                this.lblMsg.Visible = false;
                Export();
            }
            else if (++tickCount > 20)
            {
                // This runs on the 21st failed poll, about 10.5 seconds after the start. The form
                // then stays open showing the not-found message.
                this.timer.Enabled = false;
                this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBNotFound";
                tickCount = 0;
            }
        }

        private void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
            // The notification can come from another thread, so the label and timer changes are
            // moved onto the UI thread.
            UIHelper.UIThreadSafe(this, new UIThreadDelegate(delegate
            {
                tickCount = 0;
                if (bAttached)
                {
                    this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_Exporting";
                    // Attaching restarts polling instead of exporting at once, because the mount
                    // folder may not exist yet when the event fires.
                    this.timer.Enabled = true;
                }
                else
                {
                    this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBRemoved";
                    // On removal polling stops and the removed message stays until another disk is
                    // attached.
                    this.timer.Enabled = false;
                    this.lblMsg.Visible = true;
                }
            }));
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.timer != null)
            {
                this.timer.Enabled = false;
            }
            // The handler is removed before closing; a delegate built from the same method and
            // instance counts as equal, so this one is taken off the event.
            DeviceMonitor.OnUSBDetectNotificaton -= new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            base.OnClosing(e);
        }

        private void Export()
        {
            try
            {
                // The name is built from the record time as a 14-digit stamp, so exporting the
                // same result again replaces the earlier file.
                string file = string.Format("{0}\\StepTest_{1}.csv", UsbDisk, this.result.RecordDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
                // Encoding.UTF8 writes a byte-order mark first.
                File.WriteAllText(file, ToCsv(this.result), Encoding.UTF8);
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportSuccess"), StringsManager.GetString("DRADETO_Apps_StepTest"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information, 5000);
            }
            catch
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportFailed"), StringsManager.GetString("DRADETO_Apps_StepTest"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // The form closes with OK after success or failure, so the caller cannot tell from
            // DialogResult whether the file was written.
            this.DialogResult = DialogResult.OK;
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
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblMsg = new ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_ExportData";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            this.toolBar.BottomButton.Visible = false;
            // 
            // lblMsg
            // 
            this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBQuery";
            this.lblMsg.Location = new Point(70, 160);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(400, 200);
            this.lblMsg.TabIndex = 2;
            this.lblMsg.Text = "Please insert USB disk.";
            this.lblMsg.TextImageRelationStyle = TextImageRelationStyle.ImageLeft;
            // 
            // ExportUForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ExportUForm";
            this.Text = "ExportUForm";
            this.ResumeLayout(false);
        }
    }
}
