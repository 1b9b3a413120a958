namespace DRADETO.UI.Setup.Service.Update
{
    partial class LanguagePackageSelect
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.ucPanel1 = new DRADETO.Windows.Forms.ucPanel();
            this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Update_Language_Select";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 3;
            this.titleBar.Title = "";
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Location = new System.Drawing.Point(5, 60);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(530, 410);
            this.ucPanel1.TransParent = false;
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.Size = new System.Drawing.Size(100, 480);
            this.ucToolBar1.TabIndex = 4;
            // 
            // LanguagePackageSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LanguagePackageSelect";
            this.Text = "LanguagePackageSelect";
            this.ResumeLayout(false);

        }

        #endregion

        private UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucPanel ucPanel1;
        private UI.Components.ucToolBar ucToolBar1;
    }
}
