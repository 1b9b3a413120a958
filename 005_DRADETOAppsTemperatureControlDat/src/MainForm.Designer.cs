namespace DRADETO.Apps.TemperatureControlDataLogging
{
    partial class MainForm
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
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnResult = new DRADETO.Windows.Forms.ucToolButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.liStartTem = new DRADETO.Windows.Forms.ucListItem();
            this.liEndTem = new DRADETO.Windows.Forms.ucListItem();
            this.liControlSettings = new DRADETO.Windows.Forms.ucListItem();
            this.liInterval = new DRADETO.Windows.Forms.ucListItem();
            this.liDwellTime = new DRADETO.Windows.Forms.ucListItem();
            this.liPanel = new DRADETO.Windows.Forms.ucPanel();
            this.liFluctuationEnable = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liECH = new DRADETO.Windows.Forms.ucListItem();
            this.liFluctuationTime = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.liPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnResult);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Bottom;
            // 
            // btnResult
            // 
            this.btnResult.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnResult.IsUpBorder = true;
            this.btnResult.Location = new System.Drawing.Point(10, 320);
            this.btnResult.Name = "btnResult";
            this.btnResult.Size = new System.Drawing.Size(80, 80);
            this.btnResult.TabIndex = 3;
            this.btnResult.TransParent = false;
            this.btnResult.Tapped += new System.EventHandler(this.btnResult_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Applications_TemperatureControlDataLogging";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Temperature Control Data Logging";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liStartTem
            // 
            this.liStartTem.HeadText = "Start Temperature";
            this.liStartTem.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_StartTem";
            this.liStartTem.Location = new System.Drawing.Point(5, 0);
            this.liStartTem.Name = "liStartTem";
            this.liStartTem.Size = new System.Drawing.Size(530, 55);
            this.liStartTem.TabIndex = 3;
            this.liStartTem.Tapped += new System.EventHandler(this.liStartTem_Tapped);
            // 
            // liEndTem
            // 
            this.liEndTem.HeadText = "End Temperature";
            this.liEndTem.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_EndTem";
            this.liEndTem.Location = new System.Drawing.Point(5, 55);
            this.liEndTem.Name = "liEndTem";
            this.liEndTem.Size = new System.Drawing.Size(530, 55);
            this.liEndTem.TabIndex = 4;
            this.liEndTem.Tapped += new System.EventHandler(this.liEndTem_Tapped);
            // 
            // liControlSettings
            // 
            this.liControlSettings.HeadText = "Control Settings";
            this.liControlSettings.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_ControlSettings";
            this.liControlSettings.Location = new System.Drawing.Point(5, 110);
            this.liControlSettings.Name = "liControlSettings";
            this.liControlSettings.Size = new System.Drawing.Size(530, 55);
            this.liControlSettings.TabIndex = 5;
            this.liControlSettings.Tapped += new System.EventHandler(this.liControlSettings_Tapped);
            // 
            // liInterval
            // 
            this.liInterval.HeadText = "Interval";
            this.liInterval.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_Interval";
            this.liInterval.Location = new System.Drawing.Point(5, 165);
            this.liInterval.Name = "liInterval";
            this.liInterval.Size = new System.Drawing.Size(530, 55);
            this.liInterval.TabIndex = 6;
            this.liInterval.Tapped += new System.EventHandler(this.liInterval_Tapped);
            // 
            // liDwellTime
            // 
            this.liDwellTime.HeadText = "Dwell Time";
            this.liDwellTime.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_DwellTime";
            this.liDwellTime.Location = new System.Drawing.Point(5, 220);
            this.liDwellTime.Name = "liDwellTime";
            this.liDwellTime.Size = new System.Drawing.Size(530, 55);
            this.liDwellTime.TabIndex = 7;
            this.liDwellTime.Tapped += new System.EventHandler(this.liDwellTime_Tapped);
            // 
            // liPanel
            // 
            this.liPanel.AutoScroll = true;
            this.liPanel.Controls.Add(this.liFluctuationEnable);
            this.liPanel.Controls.Add(this.liECH);
            this.liPanel.Controls.Add(this.liFluctuationTime);
            this.liPanel.Controls.Add(this.liControlSettings);
            this.liPanel.Controls.Add(this.liDwellTime);
            this.liPanel.Controls.Add(this.liStartTem);
            this.liPanel.Controls.Add(this.liInterval);
            this.liPanel.Controls.Add(this.liEndTem);
            this.liPanel.Location = new System.Drawing.Point(0, 60);
            this.liPanel.Name = "liPanel";
            this.liPanel.Size = new System.Drawing.Size(540, 420);
            // 
            // liFluctuationEnable
            // 
            this.liFluctuationEnable.Border = true;
            this.liFluctuationEnable.HeadText = "Fluctuation Test";
            this.liFluctuationEnable.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_FluctuationTest";
            this.liFluctuationEnable.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_Enable",
        "DRADETO_Disable"};
            this.liFluctuationEnable.Location = new System.Drawing.Point(5, 275);
            this.liFluctuationEnable.Name = "liFluctuationEnable";
            this.liFluctuationEnable.OptionsTexts = new string[] {
        "Enable",
        "Disable"};
            this.liFluctuationEnable.Size = new System.Drawing.Size(530, 55);
            this.liFluctuationEnable.TabIndex = 11;
            this.liFluctuationEnable.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liFluctuationEnable_OnOptionsSelectedChanged);
            // 
            // liECH
            // 
            this.liECH.HeadText = "CH1&CH2";
            this.liECH.LocalizableHeadTextKeyword = "";
            this.liECH.Location = new System.Drawing.Point(5, 385);
            this.liECH.Name = "liECH";
            this.liECH.Size = new System.Drawing.Size(530, 55);
            this.liECH.TabIndex = 9;
            this.liECH.Tapped += new System.EventHandler(this.liECH_Tapped);
            // 
            // liFluctuationTime
            // 
            this.liFluctuationTime.HeadText = "Fluctuation Test Time";
            this.liFluctuationTime.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_FluctuationTestTime";
            this.liFluctuationTime.Location = new System.Drawing.Point(5, 330);
            this.liFluctuationTime.Name = "liFluctuationTime";
            this.liFluctuationTime.Size = new System.Drawing.Size(530, 55);
            this.liFluctuationTime.TabIndex = 8;
            this.liFluctuationTime.Tapped += new System.EventHandler(this.liFluctuationTime_Tapped);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liPanel);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.toolBar.ResumeLayout(false);
            this.liPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucToolButton btnResult;
        private DRADETO.Windows.Forms.ucListItem liStartTem;
        private DRADETO.Windows.Forms.ucListItem liEndTem;
        private DRADETO.Windows.Forms.ucListItem liControlSettings;
        private DRADETO.Windows.Forms.ucListItem liInterval;
        private DRADETO.Windows.Forms.ucListItem liDwellTime;
        private DRADETO.Windows.Forms.ucPanel liPanel;
        private DRADETO.Windows.Forms.ucListItem liECH;
        private DRADETO.Windows.Forms.ucListItem liFluctuationTime;
        private DRADETO.Windows.Forms.ucListOptionsItem liFluctuationEnable;
    }
}
