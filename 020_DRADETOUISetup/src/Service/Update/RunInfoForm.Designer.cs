namespace DRADETO.UI.Setup.Service.Update
{
    partial class RunInfoForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.liMore = new DRADETO.Windows.Forms.ucListItem();
            this.btnExit = new DRADETO.Windows.Forms.ucButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
            this.liControllerRunningInfo = new DRADETO.Windows.Forms.ucListItem();
            this.liCommunicationSettings = new DRADETO.Windows.Forms.ucListItem();
            this.liSystemBoardReplace = new DRADETO.Windows.Forms.ucListItem();
            this.liRepairHistory = new DRADETO.Windows.Forms.ucListItem();
            this.loiBootPasswordProtection = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liExceptionLog = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // liMore
            // 
            this.liMore.HeadText = "More Information";
            this.liMore.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_MoreInfo";
            this.liMore.Location = new System.Drawing.Point(5, 170);
            this.liMore.Name = "liMore";
            this.liMore.Size = new System.Drawing.Size(530, 55);
            this.liMore.TabIndex = 6;
            this.liMore.Tapped += new System.EventHandler(this.liMore_Click);
            // 
            // btnExit
            // 
            this.btnExit.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnExit.Location = new System.Drawing.Point(292, 415);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(230, 60);
            this.btnExit.TabIndex = 11;
            this.btnExit.Text = "Exit To WinCE";
            this.btnExit.TransParent = false;
            this.btnExit.Tapped += new System.EventHandler(this.btnExit_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Settings_RunningInfo";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 10;
            this.titleBar.Title = "Run Information";
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.AutoScroll = true;
            this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // liControllerRunningInfo
            // 
            this.liControllerRunningInfo.HeadText = "Control Board Running Information";
            this.liControllerRunningInfo.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_ControlBoardRunningInfo";
            this.liControllerRunningInfo.Location = new System.Drawing.Point(5, 225);
            this.liControllerRunningInfo.Name = "liControllerRunningInfo";
            this.liControllerRunningInfo.Size = new System.Drawing.Size(530, 55);
            this.liControllerRunningInfo.TabIndex = 12;
            this.liControllerRunningInfo.Tapped += new System.EventHandler(this.liControllerRunningInfo_Tapped);
            // 
            // liCommunicationSettings
            // 
            this.liCommunicationSettings.HeadText = "Communication";
            this.liCommunicationSettings.LocalizableHeadTextKeyword = "DRADETO_Setup_CommunicationSettings";
            this.liCommunicationSettings.Location = new System.Drawing.Point(5, 280);
            this.liCommunicationSettings.Name = "liCommunicationSettings";
            this.liCommunicationSettings.Size = new System.Drawing.Size(530, 55);
            this.liCommunicationSettings.TabIndex = 14;
            this.liCommunicationSettings.Text = "ucListItem1";
            this.liCommunicationSettings.Tapped += new System.EventHandler(this.liCommunicationSettings_Click);
            // 
            // liSystemBoardReplace
            // 
            this.liSystemBoardReplace.HeadText = "SystemBoardReplacement";
            this.liSystemBoardReplace.LocalizableHeadTextKeyword = "DRADETO_Service_SystemBoard_Replace";
            this.liSystemBoardReplace.Location = new System.Drawing.Point(5, 115);
            this.liSystemBoardReplace.Name = "liSystemBoardReplace";
            this.liSystemBoardReplace.Size = new System.Drawing.Size(530, 55);
            this.liSystemBoardReplace.TabIndex = 16;
            this.liSystemBoardReplace.Text = "ucListItem1";
            this.liSystemBoardReplace.Click += new System.EventHandler(this.liSystemBoardReplace_Click);
            // 
            // liRepairHistory
            // 
            this.liRepairHistory.LocalizableHeadTextKeyword = "Maintenance_Record";
            this.liRepairHistory.Location = new System.Drawing.Point(5, 60);
            this.liRepairHistory.Name = "liRepairHistory";
            this.liRepairHistory.Size = new System.Drawing.Size(530, 55);
            this.liRepairHistory.TabIndex = 18;
            this.liRepairHistory.Text = "ucListItem1";
            this.liRepairHistory.Tapped += new System.EventHandler(this.liRepairHistory_Tapped);
            // 
            // loiBootPasswordProtection
            // 
            this.loiBootPasswordProtection.Border = true;
            this.loiBootPasswordProtection.HeadText = "Boot Password Protection";
            this.loiBootPasswordProtection.LocalizableHeadTextKeyword = "DRADETO_Services_BootPasswordProtectionEnable";
            this.loiBootPasswordProtection.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_Enable",
        "DRADETO_Disable"};
            this.loiBootPasswordProtection.Location = new System.Drawing.Point(5, 335);
            this.loiBootPasswordProtection.Name = "loiBootPasswordProtection";
            this.loiBootPasswordProtection.OptionsTexts = new string[] {
        "",
        ""};
            this.loiBootPasswordProtection.Size = new System.Drawing.Size(530, 55);
            this.loiBootPasswordProtection.TabIndex = 20;
            this.loiBootPasswordProtection.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.loiBootPasswordProtection_OnOptionsSelectedChanged);
            // 
            // liExceptionLog
            // 
            this.liExceptionLog.HeadText = "Exception log";
            this.liExceptionLog.LocalizableHeadTextKeyword = "DRADETO_BrowseDiagnosisLog";
            this.liExceptionLog.Location = new System.Drawing.Point(5, 390);
            this.liExceptionLog.Name = "liExceptionLog";
            this.liExceptionLog.Size = new System.Drawing.Size(530, 55);
            this.liExceptionLog.TabIndex = 20;
            this.liExceptionLog.Tapped += new System.EventHandler(this.liClearExceptionLog_Tapped);
            // 
            // RunInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.loiBootPasswordProtection);
            this.Controls.Add(this.liRepairHistory);
            this.Controls.Add(this.liSystemBoardReplace);
            this.Controls.Add(this.liCommunicationSettings);
            this.Controls.Add(this.liControllerRunningInfo);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liMore);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.liExceptionLog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RunInfoForm";
            this.Text = "DRADETO_Setup_DiagnosisInfoForm";
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.Windows.Forms.ucListItem liMore;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        public DRADETO.Windows.Forms.ucButton btnExit;
        private DRADETO.UI.Components.ucToolBar ucToolBar1;
        private DRADETO.Windows.Forms.ucListItem liControllerRunningInfo;
        private DRADETO.Windows.Forms.ucListItem liCommunicationSettings;
        private DRADETO.Windows.Forms.ucListItem liSystemBoardReplace;
        private DRADETO.Windows.Forms.ucListItem liRepairHistory;
        private DRADETO.Windows.Forms.ucListOptionsItem loiBootPasswordProtection;
        private DRADETO.Windows.Forms.ucListItem liExceptionLog;
    }
}
