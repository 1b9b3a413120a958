namespace DRADETO.UI.Setup.Communication
{
    partial class WlanInfoForm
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
            this.toolBar = new UI.Components.ucToolBar();
            this.liWLANOnOff = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liSSID = new DRADETO.Windows.Forms.ucListItem();
            this.liPort = new DRADETO.Windows.Forms.ucListItem();
            this.liMAC = new DRADETO.Windows.Forms.ucListItem();
            this.liWLANAdvanced = new DRADETO.Windows.Forms.ucListItem();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liWLANOnOff
            // 
            this.liWLANOnOff.Border = true;
            this.liWLANOnOff.HeadText = "WLAN";
            this.liWLANOnOff.LocalizableHeadTextKeyword = "";
            this.liWLANOnOff.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_On",
        "DRADETO_Off"};
            this.liWLANOnOff.Location = new System.Drawing.Point(5, 55);
            this.liWLANOnOff.Name = "liWLANOnOff";
            this.liWLANOnOff.OptionsTexts = new string[] {
        "ON",
        "OFF"};
            this.liWLANOnOff.Size = new System.Drawing.Size(530, 55);
            this.liWLANOnOff.TabIndex = 3;
            this.liWLANOnOff.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liWLANOnOff_SelectedChanged);
            // 
            // liSSID
            // 
            this.liSSID.HeadText = "SSID";
            this.liSSID.LocalizableHeadTextKeyword = "DRADETO_WLAN_SSID";
            this.liSSID.Location = new System.Drawing.Point(5, 110);
            this.liSSID.Name = "liSSID";
            this.liSSID.Size = new System.Drawing.Size(530, 55);
            this.liSSID.TabIndex = 4;
            this.liSSID.Tapped += new System.EventHandler(this.liSSID_Click);
            // 
            // liPort
            // 
            this.liPort.HeadText = "Network Port";
            this.liPort.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Simple;
            this.liPort.LocalizableHeadTextKeyword = "DRADETO_WLAN_NetwrokPort";
            this.liPort.Location = new System.Drawing.Point(5, 165);
            this.liPort.Name = "liPort";
            this.liPort.Size = new System.Drawing.Size(530, 55);
            this.liPort.TabIndex = 5;
            this.liPort.Text = "ucListItem1";
            // 
            // liMAC
            // 
            this.liMAC.HeadText = "MAC";
            this.liMAC.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Simple;
            this.liMAC.LocalizableHeadTextKeyword = "";
            this.liMAC.Location = new System.Drawing.Point(5, 220);
            this.liMAC.Name = "liMAC";
            this.liMAC.Size = new System.Drawing.Size(530, 55);
            this.liMAC.TabIndex = 6;
            // 
            // liWLANAdvanced
            // 
            this.liWLANAdvanced.HeadText = "Advanced";
            this.liWLANAdvanced.LocalizableHeadTextKeyword = "DRADETO_WLAN_Advanced";
            this.liWLANAdvanced.Location = new System.Drawing.Point(5, 275);
            this.liWLANAdvanced.Name = "liWLANAdvanced";
            this.liWLANAdvanced.Size = new System.Drawing.Size(530, 55);
            this.liWLANAdvanced.TabIndex = 7;
            this.liWLANAdvanced.Tapped += new System.EventHandler(this.liWLANAdvanced_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_WLAN_Title";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 9;
            this.titleBar.Title = "WLAN";
            this.titleBar.HomeButtonVisible = true;
            // 
            // WlanInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liWLANAdvanced);
            this.Controls.Add(this.liMAC);
            this.Controls.Add(this.liPort);
            this.Controls.Add(this.liSSID);
            this.Controls.Add(this.liWLANOnOff);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WlanInfoForm";
            this.Text = "DRADETO_Setup_WlanInfoForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WlanInfoForm_Closing);
            this.ResumeLayout(false);
        }
        #endregion
        private UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListOptionsItem liWLANOnOff;
        private DRADETO.Windows.Forms.ucListItem liSSID;
        private DRADETO.Windows.Forms.ucListItem liPort;
        private DRADETO.Windows.Forms.ucListItem liMAC;
        private DRADETO.Windows.Forms.ucListItem liWLANAdvanced;
        private DRADETO.UI.Components.ucTitleBar titleBar;
    }
}
