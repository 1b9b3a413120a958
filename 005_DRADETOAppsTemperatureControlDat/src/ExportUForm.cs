/*
 * Copies a given list of files to a removable disk mounted at "\Hard Disk" once that folder
 * exists, then closes. On load a 500 ms timer starts and a check also runs at once. Each tick
 * looks for the folder: the first hit stops the timer and runs the copy, and 21 misses in a row
 * stop polling and show a not-found message. USB attach and detach notifications reset the miss
 * counter and start or stop the timer. Closing stops the timer and drops the notification
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;


using DRADETO.Windows.Forms;
using DRADETO.Core.Module;


using DRADETO.UI.Components;
using DRADETO.Resources;
using SelreFen.OS;
using SelreFen.Application.Core;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    public class ExportUForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar ucToolBar1;
        ucLabel lblMsg;

        /// <summary>
        /// Paths to copy, filled from the constructor argument; null or empty entries are skipped
        /// during the copy.
        /// </summary>
        List<string> files = new List<string>();
        System.Windows.Forms.Timer timer = null;
        /// <summary>
        /// Consecutive checks without the disk folder. It is reset on success, when polling gives
        /// up, and on each USB notification.
        /// </summary>
        int tickCount = 0;
        public ExportUForm(List<string> fileNames)
        {
            InitializeComponent();
            files.AddRange(fileNames);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.timer = new System.Windows.Forms.Timer();
            this.timer.Interval = 500;
            this.timer.Tick += new EventHandler(timer_Tick);
            this.timer.Enabled = true;
            DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            // Checks at once so an already mounted disk is exported without a 500 ms wait. This
            // call also counts toward the miss limit.
            timer_Tick(new object(), new EventArgs());
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                tickCount = 0;
                this.timer.Enabled =false;
                this.lblMsg.Visible = false;
                liExportFile_Click();
            }
            else
            {
                tickCount++;
                // The load-time check makes the first miss 1, so the 20 timer ticks after it bring
                // the count to 21 and polling gives up after about 10 seconds.
                if (tickCount > 20)
                {
                    this.timer.Enabled = false;
                    this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBNotFound";
                    tickCount = 0;
                }
            }

        }

        void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {

            // The handler body runs through UIHelper.UIThreadSafe with this form, because it
            // changes the timer and the label.
            UIHelper.UIThreadSafe(this, new SelreFen.OS.UIThreadDelegate(delegate
            {
                tickCount = 0;
                if (bAttached)
                {
                    this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_Exporting";
                    // Re-enabling the timer lets the next tick find the new disk and start the
                    // export, with the miss count starting again from zero.
                    this.timer.Enabled = true;
                }
                else
                {
                    this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBRemoved";
                    this.timer.Enabled = false;
                    this.lblMsg.Visible = true;
                }
            }));
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            this.timer.Enabled = false;
            // A fresh delegate over the same target and method removes the subscription made in
            // OnLoad, because delegate removal matches by target and method.
            DeviceMonitor.OnUSBDetectNotificaton -= new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
        }

        private void liExportFile_Click()
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                try
                {
                    for (int i = 0; i < files.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(files[i]))
                        {
                            // The destination keeps only the file name. For example,
                            // "\Temp\log1.csv" becomes "\Hard Disk\log1.csv", so two sources with
                            // the same name overwrite each other.
                            string toFile = string.Format("{0}{1}", "\\Hard Disk\\", Path.GetFileName(files[i]));
                            if (!File.Exists(toFile))
                            {
                                // The target is created empty first. If the source is missing,
                                // that empty file is left on the disk.
                                File.Create(toFile).Close();
                            }
                            if (File.Exists(files[i]))
                            {
                                File.Copy(files[i], toFile, true);
                            }
                        }
                    }
                    IMessageBox.Show(
                    StringsManager.GetString("DRADETO_Apps_ExportSuccess"),
                    StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error, 5000);
                }
                catch
                {
                    // Any exception stops the remaining files. After this message, execution still
                    // falls through to set DialogResult.OK below.
                    IMessageBox.Show(
                    StringsManager.GetString("DRADETO_Apps_ExportFailed"),
                    StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                }
            }
            else
            {
                IMessageBox.Show(
                    StringsManager.GetString("DRADETO_Apps_USBNotFound"),
                    StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            // Reached after the copy succeeds or fails, and it closes the modal form. Only the
            // missing-folder branch returns without setting it.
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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
            this.lblMsg = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_ExportData";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
             
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // lblMsg
            // 
            this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBQuery";
            this.lblMsg.Location = new System.Drawing.Point(70, 160);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(400, 200); 
            this.lblMsg.TabIndex = 2;
            this.lblMsg.Text = "Please insert USB disk.";
            this.lblMsg.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageLeft;
            // 
            // ExportUForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExportUForm";
            this.Text = "ExportUForm";
            this.ResumeLayout(false);
        }

       
         
    }
}
