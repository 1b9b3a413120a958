/*
 * Shows a maintenance menu whose entries depend on the role passed in, and opens a modal dialog
 * for each entry. An Engineer sees repair history, log export and controller running information,
 * a Marketer sees only the expiration setting, and any other role sees none of the four. Log
 * export pauses the live data logger, collects the log files and the statistics file, shows them
 * in the USB export dialog and then starts the logger again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.UI.Setup.Service.Update.ControllingInfo;
using SelreFen.Application.Core;
using DRADETO.Windows.Forms;
using System.IO;
using DRADETO.UI.Base.Application;
using DRADETO.Marketing.Authoriaztion;

namespace DRADETO.UI.Setup.Service.Maintenance
{
    public class MaintenanceForm : ucForm
    {
        /// <summary>
        /// Repair history opens only when this folder exists, which is the check for an inserted
        /// card.
        /// </summary>
        public const string SDCardPath = @"\Storage_Card";
        public const string SystemBoardSettingsCopyPath = @"\Storage_Card\Profiles";

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liRepairHistory;
        private ucListItem liExportLog;
        private ucListItem liExpire;
        private ucListItem liControllerRunningInfo;

        /// <summary>
        /// The constructor always replaces this default with its argument.
        /// </summary>
        private CalibrationRole _role = CalibrationRole.Engineer;

        private System.ComponentModel.IContainer components = null;

        public MaintenanceForm(CalibrationRole role)
        {
            InitializeComponent();

            _role = role;

            this.SuspendLayout();

            this.ResumeLayout(false);

            // For example, role Marketer makes all three of these items hidden and the expiration
            // item visible.
            ucListItem[] visiableItems = new ucListItem[] { liRepairHistory, liExportLog, liControllerRunningInfo };
            foreach (ucListItem item in visiableItems)
                item.Visible = role == CalibrationRole.Engineer;
            liExpire.Visible = role == CalibrationRole.Marketer;
        }

        private void liRepairHistory_Tapped(object sender, EventArgs e)
        {
            // Without the card folder, an error box is shown instead of the dialog.
            if (Directory.Exists(SDCardPath))
            {
                using (RepairInfoMgrForm frm = new RepairInfoMgrForm(_role))
                    frm.ShowDialog();
            }
            else
                IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("Maintenance_SDCardNotExist"), DRADETO.Resources.StringsManager.GetString("DRADETO_Setup_Maintenance"),
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void liExportLog_Tapped(object sender, EventArgs e)
        {
            // The logger is stopped for the whole export and started again with
            // LiveDataLogFilePath after the dialog closes.
            LiveDataLog.LiveDataLogger.Uninitialize();

            // The SD card's folder of the live data logs; a missing folder leaves the list empty
            // rather than throwing.
            string livedatapath = @"\Storage_Card\Maintenance\LiveDataLog";
            string[] files = new string[] { };
            List<string> fileList = new List<string>();
            if (Directory.Exists(livedatapath))
            {
                files = Directory.GetFiles(livedatapath);
            }
            // The statistics file goes after the log files, and only if it exists. For example,
            // two logs plus the statistics file give a list of three entries.
            foreach (var file in files)
            {
                fileList.Add(file);
            }
            if (File.Exists(DRADETO.UI.Base.Application.TimeStatisticsLog.StatisticPath))
            {
                fileList.Add(DRADETO.UI.Base.Application.TimeStatisticsLog.StatisticPath);
            }
            using (ExportToUSBForm frm = new ExportToUSBForm(fileList))
            {
                frm.ShowDialog();
            }

            LiveDataLog.LiveDataLogger.Initialize(DRADETO.Core.FilePath.LiveDataLogFilePath);
        }

        private void liExpire_Tapped(object sender, EventArgs e)
        {
            using (var frm = new DRADETO.Marketing.Authoriaztion.AuthorizationExpirationSettingForm())
            {
                frm.ShowDialog();
            }
        }

        private void liControllerRunningInfo_Tapped(object sender, EventArgs e)
        {
            using (ControllerRunningInfoForm frm = new ControllerRunningInfoForm())
            {
                frm.ShowDialog();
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

        /// <summary>
        /// The expiration and repair-history items share the same location and tab index, which is
        /// possible because the role never makes both of them visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.liRepairHistory = new ucListItem();
            this.liExportLog = new ucListItem();
            this.liExpire = new ucListItem();
            this.liControllerRunningInfo = new ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_Maintenance";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Maintenance";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // liRepairHistory
            // 
            this.liRepairHistory.IsSpecial = false;
            this.liRepairHistory.LocalizableHeadTextKeyword = "Maintenance_Record";
            this.liRepairHistory.Location = new Point(5, 60);
            this.liRepairHistory.Name = "liRepairHistory";
            this.liRepairHistory.Size = new Size(530, 55);
            this.liRepairHistory.TabIndex = 2;
            this.liRepairHistory.Text = "ucListItem1";
            this.liRepairHistory.Tapped += new EventHandler(this.liRepairHistory_Tapped);
            // 
            // liExportLog
            // 
            this.liExportLog.IsSpecial = false;
            this.liExportLog.LocalizableHeadTextKeyword = "Maintenance_ExportLog";
            this.liExportLog.Location = new Point(5, 115);
            this.liExportLog.Name = "liExportLog";
            this.liExportLog.Size = new Size(530, 55);
            this.liExportLog.TabIndex = 3;
            this.liExportLog.Text = "ucListItem1";
            this.liExportLog.Tapped += new EventHandler(this.liExportLog_Tapped);
            // 
            // liExpire
            // 
            this.liExpire.IsSpecial = false;
            this.liExpire.LocalizableHeadTextKeyword = "Expire_ExpireSetting";
            this.liExpire.Location = new Point(5, 60);
            this.liExpire.Name = "liExpire";
            this.liExpire.Size = new Size(530, 55);
            this.liExpire.TabIndex = 2;
            this.liExpire.Text = "ucListItem1";
            this.liExpire.Tapped += new EventHandler(this.liExpire_Tapped);
            // 
            // liControllerRunningInfo
            // 
            this.liControllerRunningInfo.HeadText = "Control Board Running Information";
            this.liControllerRunningInfo.IsSpecial = false;
            this.liControllerRunningInfo.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_ControlBoardRunningInfo";
            this.liControllerRunningInfo.Location = new Point(5, 170);
            this.liControllerRunningInfo.Name = "liControllerRunningInfo";
            this.liControllerRunningInfo.Size = new Size(530, 55);
            this.liControllerRunningInfo.TabIndex = 5;
            this.liControllerRunningInfo.Text = "ucListItem1";
            this.liControllerRunningInfo.Tapped += new EventHandler(this.liControllerRunningInfo_Tapped);
            // 
            // MaintenanceForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liControllerRunningInfo);
            this.Controls.Add(this.liRepairHistory);
            this.Controls.Add(this.liExportLog);
            this.Controls.Add(this.liExpire);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MaintenanceForm";
            this.Text = "MaintenanceForm";
            this.ResumeLayout(false);
        }
    }
}
