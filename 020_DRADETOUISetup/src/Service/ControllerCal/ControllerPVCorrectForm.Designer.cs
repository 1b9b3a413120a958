namespace DRADETO.UI.Setup.Service.ControllerCal
{
    partial class ControllerPVCorrectForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnStop = new DRADETO.Windows.Forms.ucToolButton();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnStop);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((DRADETO.UI.Components.TitleButtons)((DRADETO.UI.Components.TitleButtons.TopButton | DRADETO.UI.Components.TitleButtons.BottomButton)));
            // 
            // btnStop
            // 
            this.btnStop.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnStop.IsUpBorder = true;
            this.btnStop.Location = new System.Drawing.Point(8, 315);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(80, 80);
            this.btnStop.TabIndex = 4;
            this.btnStop.TransParent = false;
            this.btnStop.Visible = false;
            this.btnStop.Tapped += new System.EventHandler(this.btnStop_Click);
            // 
            // panel
            // 
			this.panel.AutoScroll = true; 
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // ControllerPVCorrectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerPVCorrectForm";
            this.Text = "ControllerPVCorrectForm";
            this.Load += new System.EventHandler(this.ControllerPVCorrectForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ControllerPVCorrectForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucPanel panel;
        private DRADETO.Windows.Forms.ucToolButton btnStop;
    }
}
