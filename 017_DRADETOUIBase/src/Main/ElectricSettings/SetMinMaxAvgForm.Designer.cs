using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;

namespace DRADETO.UI.Base.Main.ElectricSettings
{
    partial class SetMinMaxAvgForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liCountItem;
        private ucLabel liAvgHead;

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
            this.liCountItem = new ucListItem();
            this.liAvgHead = new ucLabel();
            this.toolBar = new ucToolBar();
            this.titleBar = new ucTitleBar();
            this.SuspendLayout();
            // 
            // liCountItem
            // 
            this.liCountItem.HeadText = "Samples";
            this.liCountItem.LocalizableHeadTextKeyword = "DRADETO_ElectricSettings_SampleCount";
            this.liCountItem.Location = new Point(5, 90);
            this.liCountItem.Name = "liCountItem";
            this.liCountItem.Size = new Size(530, 65);
            this.liCountItem.TabIndex = 3;
            this.liCountItem.Text = "ucListItem1";
            this.liCountItem.Tapped += new EventHandler(this.liCountItem_Click);
            // 
            // liAvgHead
            // 
            this.liAvgHead.Alignment = Alignment.MiddleLeft;
            this.liAvgHead.LocalizableTextKeyword = "DRADETO_ElectricSettings_Average";
            this.liAvgHead.Location = new Point(5, 55);
            this.liAvgHead.Name = "liAvgHead";
            this.liAvgHead.Size = new Size(530, 35);
            this.liAvgHead.TabIndex = 4;
            this.liAvgHead.Text = "Average";
            this.liAvgHead.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            this.liAvgHead.Transparent = false;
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
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // SetMinMaxAvgForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liAvgHead);
            this.Controls.Add(this.liCountItem);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SetMinMaxAvgForm";
            this.Text = "SetMinMaxAvgForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
