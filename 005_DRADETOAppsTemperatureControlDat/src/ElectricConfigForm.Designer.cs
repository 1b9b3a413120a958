namespace DRADETO.Apps.TemperatureControlDataLogging
{
    partial class ElectricConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.pnlList = new DRADETO.Windows.Forms.ucPanel();
            this.liCH2ScaleRange = new DRADETO.Windows.Forms.ucListItem();
            this.liCH2MeasureRange = new DRADETO.Windows.Forms.ucListItem();
            this.liCH1ScaleRange = new DRADETO.Windows.Forms.ucListItem();
            this.liCH1MeasureRange = new DRADETO.Windows.Forms.ucListItem();
            this.liChannelAttachableOptions = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.lblCH2 = new DRADETO.Windows.Forms.ucLabel();
            this.lblCH1 = new DRADETO.Windows.Forms.ucLabel();
            this.liStabilityTime = new DRADETO.Windows.Forms.ucListItem();
            this.liStabilityTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.liCH2 = new DRADETO.Windows.Forms.ucListItem();
            this.liCH1 = new DRADETO.Windows.Forms.ucListItem();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Electricity_Settings_Title";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "UUT Settings";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // pnlList
            // 
            this.pnlList.AutoScroll = true;
            this.pnlList.Controls.Add(this.liCH2ScaleRange);
            this.pnlList.Controls.Add(this.liCH2MeasureRange);
            this.pnlList.Controls.Add(this.liCH1ScaleRange);
            this.pnlList.Controls.Add(this.liCH1MeasureRange);
            this.pnlList.Controls.Add(this.liChannelAttachableOptions);
            this.pnlList.Controls.Add(this.lblCH2);
            this.pnlList.Controls.Add(this.lblCH1);
            this.pnlList.Controls.Add(this.liStabilityTime);
            this.pnlList.Controls.Add(this.liStabilityTolerance);
            this.pnlList.Controls.Add(this.liCH2);
            this.pnlList.Controls.Add(this.liCH1);
            this.pnlList.Location = new System.Drawing.Point(0, 55);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(540, 425);
            // 
            // liCH2ScaleRange
            // 
            this.liCH2ScaleRange.HeadText = "Scale Range";
            this.liCH2ScaleRange.LocalizableHeadTextKeyword = "DRADETO_ElectricSettings_Scale_ScaleRange";
            this.liCH2ScaleRange.Location = new System.Drawing.Point(5, 520);
            this.liCH2ScaleRange.Name = "liCH2ScaleRange";
            this.liCH2ScaleRange.Size = new System.Drawing.Size(530, 55);
            this.liCH2ScaleRange.TabIndex = 8;
            this.liCH2ScaleRange.Text = "ucListItem1";
            this.liCH2ScaleRange.Tapped += new System.EventHandler(this.liCH2ScaleRange_Tapped);
            // 
            // liCH2MeasureRange
            // 
            this.liCH2MeasureRange.HeadText = "Measure Range";
            this.liCH2MeasureRange.LocalizableHeadTextKeyword = "DRADETO_ElectricSettings_Scale_MeasureRange";
            this.liCH2MeasureRange.Location = new System.Drawing.Point(5, 465);
            this.liCH2MeasureRange.Name = "liCH2MeasureRange";
            this.liCH2MeasureRange.Size = new System.Drawing.Size(530, 55);
            this.liCH2MeasureRange.TabIndex = 7;
            this.liCH2MeasureRange.Text = "ucListItem1";
            this.liCH2MeasureRange.Tapped += new System.EventHandler(this.liCH2MeasureRange_Tapped);
            // 
            // liCH1ScaleRange
            // 
            this.liCH1ScaleRange.HeadText = "Scale Range";
            this.liCH1ScaleRange.LocalizableHeadTextKeyword = "DRADETO_ElectricSettings_Scale_ScaleRange";
            this.liCH1ScaleRange.Location = new System.Drawing.Point(5, 370);
            this.liCH1ScaleRange.Name = "liCH1ScaleRange";
            this.liCH1ScaleRange.Size = new System.Drawing.Size(530, 55);
            this.liCH1ScaleRange.TabIndex = 4;
            this.liCH1ScaleRange.Text = "ucListItem1";
            this.liCH1ScaleRange.Tapped += new System.EventHandler(this.liCH1ScaleRange_Tapped);
            // 
            // liCH1MeasureRange
            // 
            this.liCH1MeasureRange.HeadText = "Measure Range";
            this.liCH1MeasureRange.LocalizableHeadTextKeyword = "DRADETO_ElectricSettings_Scale_MeasureRange";
            this.liCH1MeasureRange.Location = new System.Drawing.Point(5, 315);
            this.liCH1MeasureRange.Name = "liCH1MeasureRange";
            this.liCH1MeasureRange.Size = new System.Drawing.Size(530, 55);
            this.liCH1MeasureRange.TabIndex = 3;
            this.liCH1MeasureRange.Text = "ucListItem1";
            this.liCH1MeasureRange.Tapped += new System.EventHandler(this.liCH1MeasureRange_Tapped);
            // 
            // liChannelAttachableOptions
            // 
            this.liChannelAttachableOptions.Border = true;
            this.liChannelAttachableOptions.HeadText = "CH1&CH2 Attachable";
            this.liChannelAttachableOptions.ItemStyle = DRADETO.Windows.Forms.ListOptionsItemStyle.OneOptionPerLine;
            this.liChannelAttachableOptions.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_ChannelAttachable";
            this.liChannelAttachableOptions.LocalizeableOptionsTextKeywords = new string[0];
            this.liChannelAttachableOptions.Location = new System.Drawing.Point(5, 0);
            this.liChannelAttachableOptions.Name = "liChannelAttachableOptions";
            this.liChannelAttachableOptions.OptionsTexts = new string[] {
        null,
        null};
            this.liChannelAttachableOptions.Size = new System.Drawing.Size(530, 55);
            this.liChannelAttachableOptions.TabIndex = 2;
            this.liChannelAttachableOptions.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liChannelAttachableOptions_OnOptionsSelectedChanged);
            // 
            // lblCH2
            // 
            this.lblCH2.Alignment = ((DRADETO.Windows.Forms.Alignment)((DRADETO.Windows.Forms.Alignment.HCenter | DRADETO.Windows.Forms.Alignment.VCenter)));
            this.lblCH2.Location = new System.Drawing.Point(5, 430);
            this.lblCH2.Name = "lblCH2";
            this.lblCH2.Size = new System.Drawing.Size(529, 35);
            this.lblCH2.TabIndex = 1;
            this.lblCH2.Text = "CH2";
            this.lblCH2.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextOverlayImage;
            // 
            // lblCH1
            // 
            this.lblCH1.Alignment = ((DRADETO.Windows.Forms.Alignment)((DRADETO.Windows.Forms.Alignment.HCenter | DRADETO.Windows.Forms.Alignment.VCenter)));
            this.lblCH1.Location = new System.Drawing.Point(5, 280);
            this.lblCH1.Name = "lblCH1";
            this.lblCH1.Size = new System.Drawing.Size(529, 35);
            this.lblCH1.TabIndex = 1;
            this.lblCH1.Text = "CH1";
            this.lblCH1.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextOverlayImage;
            // 
            // liStabilityTime
            // 
            this.liStabilityTime.HeadText = "Stability Time";
            this.liStabilityTime.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_Sensor_StabilityTime";
            this.liStabilityTime.Location = new System.Drawing.Point(5, 220);
            this.liStabilityTime.Name = "liStabilityTime";
            this.liStabilityTime.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTime.TabIndex = 0;
            this.liStabilityTime.Text = "ucListItem1";
            this.liStabilityTime.Tapped += new System.EventHandler(this.liStabilityTime_Tapped);
            // 
            // liStabilityTolerance
            // 
            this.liStabilityTolerance.HeadText = "Stability Tolerance";
            this.liStabilityTolerance.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_Sensor_StabilityTolerance";
            this.liStabilityTolerance.Location = new System.Drawing.Point(5, 165);
            this.liStabilityTolerance.Name = "liStabilityTolerance";
            this.liStabilityTolerance.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTolerance.TabIndex = 0;
            this.liStabilityTolerance.Text = "ucListItem1";
            this.liStabilityTolerance.Tapped += new System.EventHandler(this.liStabilityTolerance_Tapped);
            // 
            // liCH2
            // 
            this.liCH2.HeadText = "CH2";
            this.liCH2.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_CH2Item";
            this.liCH2.Location = new System.Drawing.Point(5, 110);
            this.liCH2.Name = "liCH2";
            this.liCH2.Size = new System.Drawing.Size(530, 55);
            this.liCH2.TabIndex = 0;
            this.liCH2.Text = "ucListItem1";
            this.liCH2.Tapped += new System.EventHandler(this.liCH2_Tapped);
            // 
            // liCH1
            // 
            this.liCH1.HeadText = "CH1";
            this.liCH1.LocalizableHeadTextKeyword = "";
            this.liCH1.Location = new System.Drawing.Point(5, 55);
            this.liCH1.Name = "liCH1";
            this.liCH1.Size = new System.Drawing.Size(530, 55);
            this.liCH1.TabIndex = 0;
            this.liCH1.Text = "ucListItem1";
            this.liCH1.Tapped += new System.EventHandler(this.liCH1_Tapped);
            // 
            // ElectricConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ElectricConfigForm";
            this.Text = "ElectricConfigForm";
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucPanel pnlList;
        private DRADETO.Windows.Forms.ucListOptionsItem liChannelAttachableOptions;
        private DRADETO.Windows.Forms.ucLabel lblCH2;
        private DRADETO.Windows.Forms.ucLabel lblCH1;
        private DRADETO.Windows.Forms.ucListItem liStabilityTime;
        private DRADETO.Windows.Forms.ucListItem liStabilityTolerance;
        private DRADETO.Windows.Forms.ucListItem liCH2;
        private DRADETO.Windows.Forms.ucListItem liCH1;
        private DRADETO.Windows.Forms.ucListItem liCH1ScaleRange;
        private DRADETO.Windows.Forms.ucListItem liCH1MeasureRange;
        private DRADETO.Windows.Forms.ucListItem liCH2ScaleRange;
        private DRADETO.Windows.Forms.ucListItem liCH2MeasureRange;
    }
}
