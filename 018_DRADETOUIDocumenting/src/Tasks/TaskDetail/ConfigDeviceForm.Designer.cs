namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    partial class ConfigDeviceForm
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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liStabilizationTime = new DRADETO.Windows.Forms.ucListItem();
            this.liStabilityTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_DeviceSetting";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "DUT Settings";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liStabilizationTime
            // 
            this.liStabilizationTime.HeadText = "Stabilization Time";
            this.liStabilizationTime.LocalizableHeadTextKeyword = "DRADETO_Controller_StabilizationTime";
            this.liStabilizationTime.Location = new System.Drawing.Point(5, 115);
            this.liStabilizationTime.Name = "liStabilizationTime";
            this.liStabilizationTime.Size = new System.Drawing.Size(530, 55);
            this.liStabilizationTime.TabIndex = 7;
            this.liStabilizationTime.Tapped += new System.EventHandler(this.liStabilizationTime_Tapped);
            // 
            // liStabilityTolerance
            // 
            this.liStabilityTolerance.HeadText = "Stability Tolerance";
            this.liStabilityTolerance.LocalizableHeadTextKeyword = "DRADETO_Controller_StabilityTolerance";
            this.liStabilityTolerance.Location = new System.Drawing.Point(5, 60);
            this.liStabilityTolerance.Name = "liStabilityTolerance";
            this.liStabilityTolerance.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTolerance.TabIndex = 6;
            this.liStabilityTolerance.Tapped += new System.EventHandler(this.liStabilityTolerance_Tapped);
            // 
            // ConfigDeviceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liStabilizationTime);
            this.Controls.Add(this.liStabilityTolerance);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ConfigDeviceForm";
            this.Text = "ConfigDeviceForm";
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListItem liStabilizationTime;
        private DRADETO.Windows.Forms.ucListItem liStabilityTolerance;
    }
}
