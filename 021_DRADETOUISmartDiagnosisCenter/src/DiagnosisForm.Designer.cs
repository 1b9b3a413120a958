namespace DRADETO.UI.SmartDiagnosisCenter
{
    partial class DiagnosisForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.toolBtnStart = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBtnCleanUp = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBtnSelect = new DRADETO.Windows.Forms.ucToolButton();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_Diagnosis";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "System Diagnosis";
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.toolBtnStart);
            this.toolBar.Controls.Add(this.toolBtnCleanUp);
            this.toolBar.Controls.Add(this.toolBtnSelect);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // toolBtnStart
            // 
            this.toolBtnStart.IsUpBorder = true;
            this.toolBtnStart.Location = new System.Drawing.Point(10, 390);
            this.toolBtnStart.Name = "toolBtnStart";
            this.toolBtnStart.Size = new System.Drawing.Size(80, 80);
            this.toolBtnStart.TabIndex = 3;
            this.toolBtnStart.TransParent = true;
            this.toolBtnStart.Tapped += new System.EventHandler(this.toolBtnStart_Click);
            // 
            // toolBtnCleanUp
            // 
            this.toolBtnCleanUp.IsUpBorder = true;
            this.toolBtnCleanUp.Location = new System.Drawing.Point(10, 230);
            this.toolBtnCleanUp.Name = "toolBtnCleanUp";
            this.toolBtnCleanUp.Size = new System.Drawing.Size(80, 80);
            this.toolBtnCleanUp.TabIndex = 6;
            this.toolBtnCleanUp.TransParent = true;
            this.toolBtnCleanUp.Tapped += new System.EventHandler(this.toolBtnCleanUp_Click);
            // 
            // toolBtnSelect
            // 
            this.toolBtnSelect.IsUpBorder = true;
            this.toolBtnSelect.Location = new System.Drawing.Point(10, 310);
            this.toolBtnSelect.Name = "toolBtnSelect";
            this.toolBtnSelect.Size = new System.Drawing.Size(80, 80);
            this.toolBtnSelect.TabIndex = 5;
            this.toolBtnSelect.TransParent = true;
            this.toolBtnSelect.Tapped += new System.EventHandler(this.toolBtnSelect_Click);
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // DiagnosisForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DiagnosisForm";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.DiagnosisForm_Load);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucToolButton toolBtnStart;
        private DRADETO.Windows.Forms.ucPanel panel;
        private DRADETO.Windows.Forms.ucToolButton toolBtnSelect;
        private DRADETO.Windows.Forms.ucToolButton toolBtnCleanUp;
    }
}
