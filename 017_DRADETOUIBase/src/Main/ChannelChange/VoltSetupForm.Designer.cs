namespace DRADETO.UI.Base.Main.ChannelChange
{
    partial class VoltSetupForm
    {
        /// <summary>
        /// 必需的設計器變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.rbVolt12 = new DRADETO.Windows.Forms.ucRadioButton();
            this.rbVolt30 = new DRADETO.Windows.Forms.ucRadioButton();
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
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.System;
            // 
            // rbVolt12
            // 
            this.rbVolt12.Image = null;
            this.rbVolt12.Location = new System.Drawing.Point(5, 60);
            this.rbVolt12.Name = "rbVolt12";
            this.rbVolt12.Size = new System.Drawing.Size(530, 55);
            this.rbVolt12.TabIndex = 2;
            this.rbVolt12.Tapped+=new System.EventHandler(this.rbVolt_Click);
            // 
            // rbVolt30
            // 
            this.rbVolt30.Image = null;
            this.rbVolt30.Location = new System.Drawing.Point(5, 120);
            this.rbVolt30.Name = "rbVolt30";
            this.rbVolt30.Size = new System.Drawing.Size(530, 55);
            this.rbVolt30.TabIndex = 3;
            this.rbVolt30.Tapped+= new System.EventHandler(this.rbVolt_Click);
            // 
            // VoltSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.rbVolt30);
            this.Controls.Add(this.rbVolt12);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "VoltSetupForm";
            this.Text = "VoltSetupForm";
            this.ResumeLayout(false);

        }

        #endregion

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucRadioButton rbVolt12;
        private DRADETO.Windows.Forms.ucRadioButton rbVolt30;
    }
}
