namespace DRADETO.UI.SmartDiagnosisCenter
{
    partial class NotificationForm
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
            this.btnExport = new DRADETO.Windows.Forms.ucToolButton();
            this.btnDiagnosis = new DRADETO.Windows.Forms.ucToolButton();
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
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Top | DRADETO.UI.Components.TitleButtons.Bottom;
            // 
            // btnExport
            // 
            this.btnExport.IsUpBorder = true;
            this.btnExport.Location = new System.Drawing.Point(548, 240);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(86, 80);
            this.btnExport.TabIndex = 5;
            this.btnExport.TransParent = true;
            this.btnExport.Tapped += new System.EventHandler(this.btnExport_Click);
            // 
            // btnDiagnosis
            // 
            this.btnDiagnosis.IsUpBorder = true;
            this.btnDiagnosis.Location = new System.Drawing.Point(548, 320);
            this.btnDiagnosis.Name = "btnDiagnosis";
            this.btnDiagnosis.Size = new System.Drawing.Size(86, 80);
            this.btnDiagnosis.TabIndex = 6;
            this.btnDiagnosis.TransParent = true;
            this.btnDiagnosis.Tapped += new System.EventHandler(this.btnDiagnosis_Click);
            // 
            // NotificationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnDiagnosis);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "NotificationForm";
            this.Text = "NotificationForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.NotificationForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucToolButton btnExport;
        private DRADETO.Windows.Forms.ucToolButton btnDiagnosis;
    }
}
