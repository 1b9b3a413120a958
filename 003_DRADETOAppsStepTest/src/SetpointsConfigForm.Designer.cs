using System.Drawing;
using System.Windows.Forms;

using DRADETO.UI.Components;

namespace DRADETO.Apps.StepTest
{
    partial class SetpointsConfigForm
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

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // SetpointsConfigForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SetpointsConfigForm";
            this.ResumeLayout(false);
        }
    }
}
