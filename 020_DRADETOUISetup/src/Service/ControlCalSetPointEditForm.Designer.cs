using System.Drawing;
using System.Windows.Forms;

using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Setup.Service
{
    partial class ControlCalSetPointEditForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblCalPointsTitle;
        private ucPanel panel;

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
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblCalPointsTitle = new ucLabel();
            this.panel = new ucPanel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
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
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // lblCalPointsTitle
            // 
            this.lblCalPointsTitle.Border = true;
            this.lblCalPointsTitle.ForeColor = SystemColors.ControlLightLight;
            this.lblCalPointsTitle.Location = new Point(85, 20);
            this.lblCalPointsTitle.Name = "lblCalPointsTitle";
            this.lblCalPointsTitle.Size = new Size(150, 50);
            this.lblCalPointsTitle.TabIndex = 5;
            this.lblCalPointsTitle.Text = "校准点";
            this.lblCalPointsTitle.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Controls.Add(this.lblCalPointsTitle);
            this.panel.Location = new Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new Size(540, 425);
            // 
            // ControlCalSetPointEditForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ControlCalSetPointEditForm";
            this.Text = "DRADETO_Setup_ControlCalSetPointEditForm";
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
