namespace DRADETO.UI.Base.Main.ChannelChange
{
    partial class RTDSensorSelectForm
    {
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnEdit = new DRADETO.Windows.Forms.ucToolButton();
            this.tabControl = new DRADETO.Windows.Forms.ucTabControl();
            this.tpRTDs = new DRADETO.Windows.Forms.ucTabPage();
            this.tpSPRTs = new DRADETO.Windows.Forms.ucTabPage();
            this.tpCVDs = new DRADETO.Windows.Forms.ucTabPage();
            this.tpThermistor = new DRADETO.Windows.Forms.ucTabPage();
            this.toolBar.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnEdit);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnEdit
            // 
            this.btnEdit.IsDownBorder = true;
            this.btnEdit.Location = new System.Drawing.Point(6, 81);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(86, 79);
            this.btnEdit.TabIndex = 8;
            this.btnEdit.TransParent = true;
            this.btnEdit.Tapped += new System.EventHandler(this.btnEdit_Click);
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.tpRTDs);
            this.tabControl.Controls.Add(this.tpSPRTs);
            this.tabControl.Controls.Add(this.tpCVDs);
            this.tabControl.Controls.Add(this.tpThermistor);
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(540, 480);
            // 
            // tpRTDs
            // 
            this.tpRTDs.AutoScroll = true;
            this.tpRTDs.LocalizableTitleKeyword = "DRADETO_Sensor_RTD";
            this.tpRTDs.Location = new System.Drawing.Point(0, 55);
            this.tpRTDs.Name = "tpRTDs";
            this.tpRTDs.Size = new System.Drawing.Size(540, 425);
            this.tpRTDs.Tag = 0;
            this.tpRTDs.TitleText = "RTD";
            // 
            // tpSPRTs
            // 
            this.tpSPRTs.AutoScroll = true;
            this.tpSPRTs.LocalizableTitleKeyword = "DRADETO_Sensor_SPRT";
            this.tpSPRTs.Location = new System.Drawing.Point(0, 55);
            this.tpSPRTs.Name = "tpSPRTs";
            this.tpSPRTs.Size = new System.Drawing.Size(540, 425);
            this.tpSPRTs.Tag = 1;
            this.tpSPRTs.TitleText = "ITS-90";
            // 
            // tpCVDs
            // 
            this.tpCVDs.AutoScroll = true;
            this.tpCVDs.LocalizableTitleKeyword = "DRADETO_Sensor_CVD";
            this.tpCVDs.Location = new System.Drawing.Point(0, 55);
            this.tpCVDs.Name = "tpCVDs";
            this.tpCVDs.Size = new System.Drawing.Size(540, 425);
            this.tpCVDs.Tag = 2;
            this.tpCVDs.TitleText = "CVD";
            // 
            // tpThermistor
            // 
            this.tpThermistor.AutoScroll = true;
            this.tpThermistor.LocalizableTitleKeyword = "DRADETO_Sensor_Thermistor";
            this.tpThermistor.Location = new System.Drawing.Point(0, 55);
            this.tpThermistor.Name = "tpThermistor";
            this.tpThermistor.Size = new System.Drawing.Size(540, 425);
            this.tpThermistor.Tag = 3;
            this.tpThermistor.TitleText = "NTC";
            // 
            // RTDSensorSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RTDSensorSelectForm";
            this.Text = "TemperatureSensorSelectForm";
            this.toolBar.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucTabControl tabControl;
        private DRADETO.Windows.Forms.ucTabPage tpRTDs;
        private DRADETO.Windows.Forms.ucTabPage tpSPRTs;
        private DRADETO.Windows.Forms.ucToolButton btnEdit;
        private DRADETO.Windows.Forms.ucTabPage tpCVDs;
        private DRADETO.Windows.Forms.ucTabPage tpThermistor;


    }
}
