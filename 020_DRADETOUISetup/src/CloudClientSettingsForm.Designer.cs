namespace DRADETO.UI.Setup
{
    partial class CloudClientSettingsForm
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

        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liEnable = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liTelveriaLinkgStatus = new DRADETO.Windows.Forms.ucListItem();
            this.liCloudServiceState = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.HomeButtonVisible = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_CloudServices";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "ACloud Services";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // liEnable
            // 
            this.liEnable.Border = true;
            this.liEnable.HeadText = "Enable";
            this.liEnable.LocalizableHeadTextKeyword = "DRADETO_Enable";
            this.liEnable.LocalizeableOptionsTextKeywords = new string[] {
                "DRADETO_On",
                "DRADETO_Off"};
            this.liEnable.Location = new System.Drawing.Point(4, 60);
            this.liEnable.Name = "liEnable";
            this.liEnable.OptionsTexts = new string[] {
                "",
                ""};
            this.liEnable.Size = new System.Drawing.Size(530, 55);
            this.liEnable.TabIndex = 1;
            this.liEnable.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liEnable_OnOptionsSelectedChanged);
            // 
            // liTelveriaLinkgStatus
            // 
            this.liTelveriaLinkgStatus.HeadText = "Telveria Link";
            this.liTelveriaLinkgStatus.LocalizableHeadTextKeyword = "";
            this.liTelveriaLinkgStatus.Location = new System.Drawing.Point(4, 170);
            this.liTelveriaLinkgStatus.Name = "liTelveriaLinkgStatus";
            this.liTelveriaLinkgStatus.Size = new System.Drawing.Size(530, 55);
            this.liTelveriaLinkgStatus.TabIndex = 3;
            this.liTelveriaLinkgStatus.Text = "liTelveriaLinkgStatus";
            this.liTelveriaLinkgStatus.Tapped += new System.EventHandler(this.liTelveriaLinkgStatus_Tapped);
            // 
            // liCloudServiceState
            // 
            this.liCloudServiceState.LocalizableHeadTextKeyword = "DRADETO_CloudServices_CloudStates";
            this.liCloudServiceState.Location = new System.Drawing.Point(4, 115);
            this.liCloudServiceState.Name = "liUpdateInterval";
            this.liCloudServiceState.Size = new System.Drawing.Size(530, 55);
            this.liCloudServiceState.TabIndex = 7;
            this.liCloudServiceState.Text = "CloudStates";
            // 
            // CloudClientSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liTelveriaLinkgStatus);
            this.Controls.Add(this.liCloudServiceState);
            this.Controls.Add(this.liEnable);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CloudClientSettingsForm";
            this.Text = "LinkToServerSettingsForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CloudClientSettingsForm_Closing);
            this.ResumeLayout(false);
        }

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListOptionsItem liEnable;
        private DRADETO.Windows.Forms.ucListItem liTelveriaLinkgStatus;
        private DRADETO.Windows.Forms.ucListItem liCloudServiceState;
    }
}
