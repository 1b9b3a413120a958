/*
 * Waits for a removable disk at "\Hard Disk" and then exports the results passed in to it. Loading
 * starts a 500 ms polling timer, subscribes to device attach and removal notifications, and polls
 * once right away. A tick that finds the disk stops the timer and queues the export on a pool
 * thread. Device notifications reset the poll count and switch the timer and the label. The timer,
 * tickCount and the exporting flag are shared by these paths. After an export attempt the worker
 * sets DialogResult to OK, but if the disk has gone it leaves the form open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using SelreFen.Application.Core;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Documenting;
using DRADETO.UI.Documenting.Results;
using DRADETO.Windows.Forms;
using DRADETO.Documenting.Serialization.DIResults;
using DRADETO.Documenting.Results;
using System.Threading;
using System.IO;
using System.Drawing.Imaging;

namespace DRADETO.UI.Documenting.Datas
{
    public class ExportUForm : DRADETO.Windows.Forms.ucForm
    {
        DRADETO.UI.Components.ucTitleBar titleBar;
        DRADETO.UI.Components.ucToolBar toolBar;
        ucLabel lblMsg;

        /// <summary>
        /// The constructor stores the caller's list itself, not a copy, and the export worker later
        /// reads it.
        /// </summary>
        List<DIResult> results = null;
        System.Windows.Forms.Timer timer = null;
        /// <summary>
        /// Counts ticks in a row that miss the disk, including the direct call from OnLoad. The
        /// 21st miss, about 10 s after loading, ends polling.
        /// </summary>
        private int tickCount = 0;
        /// <summary>
        /// Marked volatile because the pool-thread worker writes it and the device handler reads
        /// it. It is set by the tick that finds the disk and cleared only when the worker then
        /// finds the disk gone.
        /// </summary>
        private volatile bool exporting = false;
        private IContainer components = null;
        public ExportUForm(List<DIResult> selectedItems)
        {
            InitializeComponent();
            results = selectedItems;
        }
        protected override void OnLoad(EventArgs e) 
        {
            base.OnLoad(e);
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            // Subscribed after the timer exists, because the handler changes the timer. OnClosing
            // removes this subscription.
            DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            // Polls once at load, so a disk that is already present starts the export without
            // waiting 500 ms.
            timer_Tick(new object(),new EventArgs());
        }

        void timer_Tick(object sender, EventArgs e)
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                tickCount = 0;
                // The timer stops before the export is queued, so no later tick can queue a second
                // export.
                timer.Enabled = false;
                exporting = true;
                lblMsg.LocalizableTextKeyword = "DRADETO_Apps_Exporting";
                liExportFile_Click();
            } else {
                tickCount ++;
                // Example: no disk at load gives tickCount 1, and the tick at 10 s makes it 21,
                // which is above 20, so polling stops with the not-found message.
                if (tickCount > 20)
                {
                    timer.Enabled = false;
                    lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBNotFound";
                    tickCount =0;
                }
            }
        }

        void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
           
            SelreFen.OS.UIThreadDelegate updateDelegate = delegate
            {
                // Every attach or removal restarts the ten-second count. An attach only re-enables
                // polling, unless an export is already running; the export itself starts on the
                // next tick that finds the disk.
                tickCount = 0;
                if (bAttached)
                {
                    lblMsg.LocalizableTextKeyword = "DRADETO_Apps_Exporting";
                    timer.Enabled = !exporting;
                }
                else
                {
                    lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBRemoved";
                    timer.Enabled = false;
                    lblMsg.Visible=true;
                }
            };
            // The delegate runs through UIHelper.UIThreadSafe, the same helper the worker uses,
            // because the notification may arrive on a thread other than the form's.
            SelreFen.OS.UIHelper.UIThreadSafe(this, updateDelegate);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stops the timer and removes the handler, so neither a late tick nor a device event
            // changes the closing form.
            timer.Enabled = false;
            SelreFen.Application.Core.DeviceMonitor.OnUSBDetectNotificaton -= DeviceMonitor_OnUSBDetectNotificaton;

        }
        void liExportFile_Click()
        {
            
            // Runs on a pool thread so loading and exporting do not block the form. The disk is
            // checked again here because it can be removed between the tick and this work item.
            ThreadPool.QueueUserWorkItem((a) =>
            {
                if (Directory.Exists("\\Hard Disk"))
                {
                    try
                    {
                        // Each result is loaded by its Id and exported in list order. An exception
                        // from any item skips the remaining items and shows the failure message.
                        foreach (DIResult item in results)
                        {
                            TResult result = ResultManager.Load(item.Id);
                            ResultInfoForm.Export(result);
                        }
                        IMessageBox.Show(
                                          StringsManager.GetString("DRADETO_Apps_ExportSuccess"),
                                          StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.Hand, 5000);

                    }
                    catch
                    {
                        IMessageBox.Show(
                                     StringsManager.GetString("DRADETO_Apps_ExportFailed"),
                                     StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                    }
                    

                }
                else {
                    // Cleared first, so a disk attached while the message shows restarts polling.
                    exporting = false;
                    IMessageBox.Show(
                                     StringsManager.GetString("DRADETO_Apps_USBNotFound"),
                                     StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                    return;
                }

                // Reached after success or failure only, since the missing-disk branch returns
                // first. The helper is used because this code runs on a pool thread.
                SelreFen.OS.UIHelper.UIThreadSafe(this, delegate
                {
                    DialogResult = DialogResult.OK;
                });
            });
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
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
            this.titleBar.Title = "Export Data";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // lblMsg
            // 
            this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBQuery";
            this.lblMsg.Location = new System.Drawing.Point(70, 160);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(400, 200);
            this.lblMsg.TabIndex = 2;
            this.lblMsg.Text = "Please insert USB disk.";
            this.lblMsg.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageAboveText;
            // 
            // ExportUForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExportUForm";
            this.Text = "ExportUForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
