namespace DRADETO.UI.Base.Application.StepTest
{
    partial class ucControllerOperate
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            RegisterEvents(false);

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblSetPoint = new DRADETO.Windows.Forms.ucLabel();
            this.btnStandby = new DRADETO.UI.Components.ucProgressFanButton();
            this.lblPV = new DRADETO.Windows.Forms.ucNumericLabel();
            this.lblTime = new DRADETO.Windows.Forms.ucLabel();
            this.lblOptions = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = DRADETO.Windows.Forms.Alignment.TopLeft;
            this.lblUnit.Location = new System.Drawing.Point(350, 145);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(55, 30);
            this.lblUnit.TabIndex = 5;
            this.lblUnit.Text = "°C";
            this.lblUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // lblSetPoint
            // 
            this.lblSetPoint.Alignment = DRADETO.Windows.Forms.Alignment.MiddleRight;
            this.lblSetPoint.Location = new System.Drawing.Point(55, 5);
            this.lblSetPoint.Name = "lblSetPoint";
            this.lblSetPoint.Size = new System.Drawing.Size(150, 30);
            this.lblSetPoint.TabIndex = 9;
            this.lblSetPoint.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblSetPoint.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // btnStandby
            // 
            this.btnStandby.BackColor = System.Drawing.Color.Black;
            this.btnStandby.Enabled = false;
            this.btnStandby.FanSpeed = 0D;
            this.btnStandby.IsReadOnly = true;
            this.btnStandby.Location = new System.Drawing.Point(445, 140);
            this.btnStandby.Name = "btnStandby";
            this.btnStandby.Progress = 0D;
            this.btnStandby.Status = DRADETO.Core.Module.ControlFurnaceStatus.Standby;
            this.btnStandby.TabIndex = 10;
            this.btnStandby.Text = "ucProgressButton1";
            this.btnStandby.TransParent = true;
            // 
            // lblPV
            // 
            this.lblPV.Alignment = DRADETO.Windows.Forms.Alignment.TopRight;
            this.lblPV.Location = new System.Drawing.Point(90, 150);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(260, 58);
            this.lblPV.TabIndex = 3;
            this.lblPV.Text = "0.0000";
            this.lblPV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            this.lblPV.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(350, 180);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(90, 20);
            this.lblTime.TabIndex = 11;
            this.lblTime.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // lblOptions
            // 
            this.lblOptions.Location = new System.Drawing.Point(5, 5);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(50, 30);
            this.lblOptions.TabIndex = 12;
            this.lblOptions.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // ucControllerOperate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.btnStandby);
            this.Controls.Add(this.lblSetPoint);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.lblUnit);
            this.Name = "ucControllerOperate";
            this.Size = new System.Drawing.Size(540, 330);
            this.ResumeLayout(false);

        }
        internal DRADETO.Windows.Forms.ucLabel lblUnit;
        internal DRADETO.Windows.Forms.ucLabel lblSetPoint;
        internal DRADETO.UI.Components.ucProgressFanButton btnStandby;
        internal DRADETO.Windows.Forms.ucNumericLabel lblPV;
        internal DRADETO.Windows.Forms.ucLabel lblTime;
        internal DRADETO.Windows.Forms.ucLabel lblOptions;

        #endregion

    }
}
