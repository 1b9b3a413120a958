/*
 * Waits for a USB disk and copies the given files into its LiveDataLog folder. On load, a 500 ms
 * timer starts polling for the disk path, and the first check runs at once. Polling stops when the
 * disk appears, which triggers the export. It also gives up after about ten seconds without one.
 * USB attach and remove notifications reset the count and restart or stop polling, and closing the
 * form stops the timer and unsubscribes.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

#endregion

namespace DRADETO.UI.Setup.Service.Maintenance
{
    public class ExportToUSBForm : ucForm
    {
        /// <summary>
        /// Own copy of the caller's names, so later changes to the caller's list do not affect the
        /// export.
        /// </summary>
        private List<string> files = new List<string>();
        private Timer timer = null;
        /// <summary>
        /// Counts failed polls, and is reset on success, on timeout and on every USB notification.
        /// </summary>
        private int tickCount = 0;
        public ExportToUSBForm(List<string> fileNames)
        {
            InitializeComponent();
            files.AddRange(fileNames);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            timer = new Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;

            DeviceMonitor.OnUSBDetectNotificaton += DeviceMonitor_OnUSBDetectNotificaton;

            // Runs the first check at once so an inserted disk is found without waiting 500 ms,
            // and this call also counts as a tick.
            timer_Tick(new object(), new EventArgs()); 
        }
        private void timer_Tick(object sender, EventArgs e)
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                tickCount = 0;
                timer.Enabled = false;
                lblMsg.Visible = false;
                liExportFile_Click();
            }
            else
            {
                tickCount += 1;
                // The immediate call plus 20 timer ticks gives 21 misses, so polling stops about
                // 10 s after load, or after the last USB notification.
                if (tickCount > 20)
                {

                    timer.Enabled = false;
                    lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBNotFound";
                    tickCount = 0;
                }
            }
        }
        /// <summary>
        /// Attach restarts polling rather than exporting directly, so the export runs only once the
        /// tick sees the disk path.
        /// </summary>
        void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
            UIHelper.UIThreadSafe(this, delegate
            {
                tickCount = 0;
                if (bAttached)
                {
                    lblMsg.LocalizableTextKeyword = "DRADETO_Apps_Exporting";
                    timer.Enabled = true; 
                }
                else
                {
                    lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBRemoved";
                    timer.Enabled = false;
                    lblMsg.Visible = true;
                }
            });
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            timer.Enabled = false;
            DeviceMonitor.OnUSBDetectNotificaton -= DeviceMonitor_OnUSBDetectNotificaton;
        }
        /// <summary>
        /// Copies each non-empty name into LiveDataLog, keeping only the file name part. Two
        /// sources with the same file name therefore end in one target, and the later one wins. A
        /// missing source still leaves an empty target file.
        /// </summary>
        private void liExportFile_Click()
        {
            if (Directory.Exists(@"\Hard Disk"))
            {
                try
                {
                    if (!Directory.Exists("\\Hard Disk\\LiveDataLog"))
                    {
                        Directory.CreateDirectory("\\Hard Disk\\LiveDataLog");
                    }

                    for (int i = 0; i < files.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(files[i]))
                        {
                            string fileName = string.Format("{0}{1}", @"\Hard Disk\LiveDataLog\", Path.GetFileName(files[i]));
                            if (!File.Exists(fileName))
                            {
                                File.Create(fileName).Close();
                            }
                            if (File.Exists(files[i]))
                            {
                                File.Copy(files[i], fileName, true);
                            }
                        }
                    }
                    // Any exception while creating the folder or copying skips this success box
                    // and shows the failure box instead.
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportSuccess"), StringsManager.GetString("DRADETO_Apps_Snapshot"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 5000);
                }
                catch
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportFailed"), StringsManager.GetString("DRADETO_Apps_Snapshot"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                }

            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_USBNotFound"), StringsManager.GetString("DRADETO_Apps_Snapshot"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Returning here leaves DialogResult unset, so the form stays open on this path.
                return;
            }
            // Reached after both success and failure, and setting DialogResult closes the form
            // when it is shown as a dialog.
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
            this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.lblMsg = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.TitleButtons = ((DRADETO.UI.Components.TitleButtons)(DRADETO.UI.Components.TitleButtons.None));
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_ExportData";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Export Data";
            // 
            // lblMsg
            // 
            this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBQuery";
            this.lblMsg.Location = new System.Drawing.Point(70, 160);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(400, 200);
            this.lblMsg.TabIndex = 3;
            this.lblMsg.Text = "Please insert USB disk.";
            this.lblMsg.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageAboveText;
            // 
            // ExportToUSBForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExportToUSBForm";
            this.Text = "ExportToUSBForm";
            this.ResumeLayout(false);

        }
        private ucToolBar ucToolBar1;
        private ucTitleBar titleBar;
        private ucLabel lblMsg;
        private System.ComponentModel.IContainer components = null;
    }
}
