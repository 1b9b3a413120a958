using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;

namespace DRADETO.UI.Base
{
    partial class SetpointBox
    {
        protected ucToolBar toolBar;
        protected ucTextBox textBox;
        protected ucNumericKeyPad numericKeyPad;
        protected ucTextBox textBoxDevi;
        private ucLabel lblTargetValue;
        private ucLabel lblDevi;
        private ucTitleBar titleBar;
        private ucLabel lblTitle;

        private IContainer components = null;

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
            this.numericKeyPad = new ucNumericKeyPad();
            this.textBox = new ucTextBox();
            this.textBoxDevi = new ucTextBox();
            this.lblTargetValue = new ucLabel();
            this.lblDevi = new ucLabel();
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.lblTitle = new ucLabel();
            this.SuspendLayout();
            // 
            // numericKeyPad
            // 
            this.numericKeyPad.Location = new Point(0, 217);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new Size(540, 263);
            this.numericKeyPad.TabIndex = 2;
            this.numericKeyPad.OnPadEnter += new OnPadEnterEventHandler(this.numericKeyPad_OnPadEnter);
            // 
            // textBox
            // 
            this.textBox.Location = new Point(90, 102);
            this.textBox.Name = "textBox";
            this.textBox.Size = new Size(422, 50);
            this.textBox.TabIndex = 1;
            this.textBox.Tapped += new EventHandler(this.textBox_Click);
            // 
            // textBoxDevi
            // 
            this.textBoxDevi.Location = new Point(90, 156);
            this.textBoxDevi.Name = "textBoxDevi";
            this.textBoxDevi.Size = new Size(422, 50);
            this.textBoxDevi.TabIndex = 1;
            this.textBoxDevi.Tapped += new EventHandler(this.textBoxDevi_Click);
            // 
            // lblTargetValue
            // 
            this.lblTargetValue.Alignment = Alignment.MiddleRight;
            this.lblTargetValue.ForeColor = SystemColors.ControlLightLight;
            this.lblTargetValue.Location = new Point(11, 105);
            this.lblTargetValue.Name = "lblTargetValue";
            this.lblTargetValue.Size = new Size(73, 46);
            this.lblTargetValue.TabIndex = 4;
            this.lblTargetValue.Text = "Target";
            this.lblTargetValue.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblDevi
            // 
            this.lblDevi.Alignment = Alignment.MiddleRight;
            this.lblDevi.Location = new Point(11, 156);
            this.lblDevi.Name = "lblDevi";
            this.lblDevi.Size = new Size(73, 46);
            this.lblDevi.TabIndex = 4;
            this.lblDevi.Text = "Diff";
            this.lblDevi.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 5;
            this.titleBar.Title = "";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new Point(5, 61);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(530, 35);
            this.lblTitle.TabIndex = 6;
            this.lblTitle.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // SetpointBox
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblDevi);
            this.Controls.Add(this.lblTargetValue);
            this.Controls.Add(this.numericKeyPad);
            this.Controls.Add(this.textBoxDevi);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SetpointBox";
            this.Text = "INumericInputBox";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
