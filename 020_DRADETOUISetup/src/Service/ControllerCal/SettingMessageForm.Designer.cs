using DRADETO.Windows.Forms;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    partial class SettingMessageForm
    {
        private System.ComponentModel.IContainer components = null;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucLabel lblMessage;
        private DRADETO.Windows.Forms.ucPictureBox pbImage;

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
            this.lblMessage = new DRADETO.Windows.Forms.ucLabel();
            this.pbImage = new DRADETO.Windows.Forms.ucPictureBox();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblMessage.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblMessage.Location = new System.Drawing.Point(5, 60);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(530, 110);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBottomAligenTextCenter;
            // 
            // pbImage
            // 
            this.pbImage.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.pbImage.Image = null;
            this.pbImage.Location = new System.Drawing.Point(75, 175);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(378, 300);
            this.pbImage.TabIndex = 3;
            this.pbImage.Text = "ucPictureBox1";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // SettingMessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pbImage);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SettingMessageForm";
            this.Text = "SettingMessageForm";
            this.ResumeLayout(false);

        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public Image InfoImage
        {
            get { return pbImage.Image; }
            set { pbImage.Image = value; }
        }
    }
}
