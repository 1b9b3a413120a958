namespace DRADETO.UI.Documenting.Tasks
{
    partial class TaskSearchForm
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnReset = new DRADETO.Windows.Forms.ucToolButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.liCreateTime = new DRADETO.Windows.Forms.ucListItem();
            this.liExecuted = new DRADETO.Windows.Forms.ucListItem();
            this.liName = new DRADETO.Windows.Forms.ucListItem();
            this.liDeviceName = new DRADETO.Windows.Forms.ucListItem();
            this.liDeviceSn = new DRADETO.Windows.Forms.ucListItem();
            this.liUpdateTIme = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnReset);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnReset
            // 
            this.btnReset.IsDownBorder = true;
            this.btnReset.Location = new System.Drawing.Point(10, 80);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(80, 80);
            this.btnReset.TabIndex = 4;
            this.btnReset.TransParent = true;
            this.btnReset.Tapped += new System.EventHandler(this.btnReset_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_SearchCondition";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Search Condition";
            // 
            // liCreateTime
            // 
            this.liCreateTime.HeadText = "Create Time";
            this.liCreateTime.LocalizableHeadTextKeyword = "DRADETO_Task_CreateTime";
            this.liCreateTime.Location = new System.Drawing.Point(5, 280);
            this.liCreateTime.Name = "liCreateTime";
            this.liCreateTime.Size = new System.Drawing.Size(530, 55);
            this.liCreateTime.TabIndex = 11;
            this.liCreateTime.Tapped += new System.EventHandler(this.liCreateTime_Tapped);
            // 
            // liExecuted
            // 
            this.liExecuted.HeadText = "Executed";
            this.liExecuted.LocalizableHeadTextKeyword = "DRADETO_Task_Executed";
            this.liExecuted.Location = new System.Drawing.Point(5, 225);
            this.liExecuted.Name = "liExecuted";
            this.liExecuted.Size = new System.Drawing.Size(530, 55);
            this.liExecuted.TabIndex = 10;
            this.liExecuted.Tapped += new System.EventHandler(this.liExecuted_Tapped);
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.LocalizableHeadTextKeyword = "DRADETO_Task_Name";
            this.liName.Location = new System.Drawing.Point(5, 60);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(530, 55);
            this.liName.TabIndex = 9;
            this.liName.Tapped += new System.EventHandler(this.liName_Tapped);
            // 
            // liDeviceName
            // 
            this.liDeviceName.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_Name";
            this.liDeviceName.Location = new System.Drawing.Point(5, 115);
            this.liDeviceName.Name = "liDeviceName";
            this.liDeviceName.Size = new System.Drawing.Size(530, 55);
            this.liDeviceName.TabIndex = 12;
            this.liDeviceName.Tapped += new System.EventHandler(this.liDeviceName_Tapped);
            // 
            // liDeviceSn
            // 
            this.liDeviceSn.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_SN";
            this.liDeviceSn.Location = new System.Drawing.Point(5, 170);
            this.liDeviceSn.Name = "liDeviceSn";
            this.liDeviceSn.Size = new System.Drawing.Size(530, 55);
            this.liDeviceSn.TabIndex = 13;
            this.liDeviceSn.Tapped += new System.EventHandler(this.liDeviceSn_Tapped);
            // 
            // liUpdateTIme
            // 
            this.liUpdateTIme.HeadText = "Update Time";
            this.liUpdateTIme.LocalizableHeadTextKeyword = "DRADETO_Task_UpdateTime";
            this.liUpdateTIme.Location = new System.Drawing.Point(5, 335);
            this.liUpdateTIme.Name = "liUpdateTIme";
            this.liUpdateTIme.Size = new System.Drawing.Size(530, 55);
            this.liUpdateTIme.TabIndex = 14;
            this.liUpdateTIme.Tapped += new System.EventHandler(this.liUpdateTIme_Tapped);
            // 
            // TaskSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liUpdateTIme);
            this.Controls.Add(this.liDeviceSn);
            this.Controls.Add(this.liDeviceName);
            this.Controls.Add(this.liCreateTime);
            this.Controls.Add(this.liExecuted);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TaskSearchForm";
            this.Text = "TaskSearchForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucListItem liCreateTime;
        private DRADETO.Windows.Forms.ucListItem liExecuted;
        private DRADETO.Windows.Forms.ucListItem liName;
        private DRADETO.Windows.Forms.ucListItem liDeviceName;
        private DRADETO.Windows.Forms.ucListItem liDeviceSn;
        private DRADETO.Windows.Forms.ucToolButton btnReset;
        private DRADETO.Windows.Forms.ucListItem liUpdateTIme;
    }
}
