namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    partial class ElecCalCjcProcessForm
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblChannelName = new DRADETO.Windows.Forms.ucLabel();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnRestore = new DRADETO.Windows.Forms.ucToolButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.lblUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblCalDate = new DRADETO.Windows.Forms.ucLabel();
            this.lblStandardText = new DRADETO.Windows.Forms.ucLabel();
            this.lblStandardValue = new DRADETO.Windows.Forms.ucLabel();
            this.lblValue = new DRADETO.Windows.Forms.ucNumericLabel();
            this.lblElecValue = new DRADETO.Windows.Forms.ucLabel();
            this.lblElecUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblCJCValue = new DRADETO.Windows.Forms.ucLabel();
            this.lblCJCUnit = new DRADETO.Windows.Forms.ucLabel();
            this.toolBar.SuspendLayout();
            this.liSensor = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // lblChannelName
            // 
            this.lblChannelName.ForeColor = global::System.Drawing.SystemColors.ControlLightLight;
            this.lblChannelName.Location = new global::System.Drawing.Point(0, 0);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new global::System.Drawing.Size(80, 52);
            this.lblChannelName.TabIndex = 12;
            this.lblChannelName.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnRestore);
            this.toolBar.Dock = global::System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new global::System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnRestore
            // 
            this.btnRestore.Font = new global::System.Drawing.Font("SimSun", 9F, global::System.Drawing.FontStyle.Regular);
            this.btnRestore.IsDownBorder = true;
            this.btnRestore.Location = new global::System.Drawing.Point(8, 80);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new global::System.Drawing.Size(80, 80);
            this.btnRestore.TabIndex = 23;
            this.btnRestore.TransParent = false;
            this.btnRestore.Visible = false;
            this.btnRestore.Tapped += new global::System.EventHandler(this.btnRestore_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new global::System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // lblUnit
            // 
            this.lblUnit.Font = new global::System.Drawing.Font("Arial", 26F, global::System.Drawing.FontStyle.Regular);
            this.lblUnit.ForeColor = global::System.Drawing.Color.FromArgb(150, 150, 150);
            this.lblUnit.Location = new global::System.Drawing.Point(466, 255);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new global::System.Drawing.Size(68, 60);
            this.lblUnit.TabIndex = 20;
            this.lblUnit.Text = "℃";
            this.lblUnit.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCalDate
            // 
            this.lblCalDate.ForeColor = global::System.Drawing.Color.FromArgb(150, 150, 150);
            this.lblCalDate.Location = new global::System.Drawing.Point(384, 389);
            this.lblCalDate.Name = "lblCalDate";
            this.lblCalDate.Size = new global::System.Drawing.Size(150, 50);
            this.lblCalDate.TabIndex = 24;
            this.lblCalDate.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblStandardText
            // 
            this.lblStandardText.ForeColor = global::System.Drawing.SystemColors.ControlLightLight;
            this.lblStandardText.LocalizableTextKeyword = "DRADETO_Calibration_StandardValue";
            this.lblStandardText.Location = new global::System.Drawing.Point(5, 137);
            this.lblStandardText.Name = "lblStandardText";
            this.lblStandardText.Size = new global::System.Drawing.Size(149, 51);
            this.lblStandardText.TabIndex = 26;
            this.lblStandardText.Text = "Standard value";
            this.lblStandardText.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblStandardValue
            // 
            this.lblStandardValue.Alignment = global::DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblStandardValue.Border = true;
            this.lblStandardValue.Font = new global::System.Drawing.Font("Arial", 20F, global::System.Drawing.FontStyle.Regular);
            this.lblStandardValue.ForeColor = global::System.Drawing.Color.FromArgb(150, 150, 150);
            this.lblStandardValue.Location = new global::System.Drawing.Point(160, 127);
            this.lblStandardValue.Name = "lblStandardValue";
            this.lblStandardValue.Size = new global::System.Drawing.Size(295, 61);
            this.lblStandardValue.TabIndex = 17;
            this.lblStandardValue.Text = "0";
            this.lblStandardValue.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            this.lblStandardValue.Tapped += new global::System.EventHandler(this.lblStandardValue_Click);
            // 
            // lblValue
            // 
            this.lblValue.Alignment = global::DRADETO.Windows.Forms.Alignment.MiddleRight;
            this.lblValue.ForeColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblValue.Location = new global::System.Drawing.Point(5, 255);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new global::System.Drawing.Size(450, 80);
            this.lblValue.TabIndex = 28;
            this.lblValue.Text = "0.000";
            this.lblValue.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblElecValue
            // 
            this.lblElecValue.Alignment = global::DRADETO.Windows.Forms.Alignment.MiddleRight;
            this.lblElecValue.Location = new global::System.Drawing.Point(326, 219);
            this.lblElecValue.Name = "lblElecValue";
            this.lblElecValue.Size = new global::System.Drawing.Size(150, 30);
            this.lblElecValue.TabIndex = 30;
            this.lblElecValue.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblElecUnit
            // 
            this.lblElecUnit.Location = new global::System.Drawing.Point(483, 219);
            this.lblElecUnit.Name = "lblElecUnit";
            this.lblElecUnit.Font = new global::System.Drawing.Font("SimSun", 9F, global::System.Drawing.FontStyle.Regular);
            this.lblElecUnit.Size = new global::System.Drawing.Size(48, 30);
            this.lblElecUnit.TabIndex = 31;
            this.lblElecUnit.Text = "mV";
            this.lblElecUnit.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCJCValue
            // 
            this.lblCJCValue.Alignment = global::DRADETO.Windows.Forms.Alignment.MiddleRight;
            this.lblCJCValue.Location = new global::System.Drawing.Point(52, 219);
            this.lblCJCValue.Name = "lblCJCValue";
            this.lblCJCValue.Size = new global::System.Drawing.Size(150, 30);
            this.lblCJCValue.TabIndex = 30;
            this.lblCJCValue.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblCJCUnit
            // 
            this.lblCJCUnit.Location = new global::System.Drawing.Point(209, 219);
            this.lblCJCUnit.Name = "lblCJCUnit";
            this.lblCJCUnit.Font = new global::System.Drawing.Font("SimSun", 9F, global::System.Drawing.FontStyle.Regular);
            this.lblCJCUnit.Size = new global::System.Drawing.Size(48, 30);
            this.lblCJCUnit.TabIndex = 31;
            this.lblCJCUnit.Text = "℃";
            this.lblCJCUnit.TextImageRelationStyle = global::DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // liSensor
            // 
            this.liSensor.LocalizableHeadTextKeyword = "";
            this.liSensor.Location = new global::System.Drawing.Point(5, 60);
            this.liSensor.Name = "liSensor";
            this.liSensor.Size = new global::System.Drawing.Size(530, 55);
            this.liSensor.TabIndex = 33;
            this.liSensor.Text = "ucListItem1";
            this.liSensor.Tapped += new global::System.EventHandler(this.lblSensor_Click);

            // 
            // ElecCalCjcProcessForm
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new global::System.Drawing.Size(640, 480);
            this.Controls.Add(this.liSensor);
            this.Controls.Add(this.lblCJCUnit);
            this.Controls.Add(this.lblCJCValue);
            this.Controls.Add(this.lblElecUnit);
            this.Controls.Add(this.lblElecValue);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblStandardText);
            this.Controls.Add(this.lblCalDate);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblStandardValue);
            this.Controls.Add(this.lblChannelName);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ElecCalCjcProcessForm";
            this.Text = "DRADETO_Setup_ElecCalCjcProcessForm";
            this.Closing += new global::System.ComponentModel.CancelEventHandler(this.ElecCalCjcProcessForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucLabel lblChannelName;
        private DRADETO.Windows.Forms.ucLabel lblUnit;
        private DRADETO.Windows.Forms.ucLabel lblCalDate;
        private DRADETO.Windows.Forms.ucLabel lblStandardText;
        private DRADETO.Windows.Forms.ucLabel lblStandardValue;
        private DRADETO.Windows.Forms.ucNumericLabel lblValue;
        private DRADETO.Windows.Forms.ucLabel lblElecValue;
        private DRADETO.Windows.Forms.ucLabel lblElecUnit;
        private DRADETO.Windows.Forms.ucLabel lblCJCValue;
        private DRADETO.Windows.Forms.ucLabel lblCJCUnit;
        private DRADETO.Windows.Forms.ucToolButton btnRestore;
        private DRADETO.Windows.Forms.ucListItem liSensor;
    }
}
