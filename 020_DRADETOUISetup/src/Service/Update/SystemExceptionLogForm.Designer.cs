using DRADETO.Resources;
using DRADETO.UI.Components;
namespace DRADETO.UI.Setup.Service.Update
{
    partial class SystemExceptionLogForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.liManufactorLog = new DRADETO.Windows.Forms.ucListItem();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
            this.liClearDiagLog = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // liManufactorLog
            // 
            this.liManufactorLog.HeadText = "Manufactor Log";
            this.liManufactorLog.LocalizableHeadTextKeyword = "DRADETO_ManufactorLog";
            this.liManufactorLog.Location = new System.Drawing.Point(5, 60);
            this.liManufactorLog.Name = "liManufactorLog";
            this.liManufactorLog.Size = new System.Drawing.Size(530, 55);
            this.liManufactorLog.TabIndex = 6;
            this.liManufactorLog.Tapped += new System.EventHandler(this.liManufactorLog_Tapped);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_BrowseDiagnosisLog";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 10;
            this.titleBar.Title = "System Board Replacement";
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.AutoScroll = true;
            this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // liClearDiagLog
            // 
            this.liClearDiagLog.HeadText = "Clear Diagnosis Log";
            this.liClearDiagLog.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_ClearLog";
            this.liClearDiagLog.Location = new System.Drawing.Point(5, 115);
            this.liClearDiagLog.Name = "liClearDiagLog";
            this.liClearDiagLog.Size = new System.Drawing.Size(530, 55);
            this.liClearDiagLog.TabIndex = 11;
            this.liClearDiagLog.Tapped += new System.EventHandler(this.liClearDiagLog_Tapped);
            // 
            // SystemExceptionLogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liClearDiagLog);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liManufactorLog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SystemExceptionLogForm";
            this.Text = "DRADETO_Setup_DiagnosisInfoForm";
            this.ResumeLayout(false);
        }

        #endregion

        private DRADETO.Windows.Forms.ucListItem liManufactorLog;
        private ucTitleBar titleBar;
        private ucToolBar ucToolBar1;
        private DRADETO.Windows.Forms.ucListItem liClearDiagLog;
    }
}
