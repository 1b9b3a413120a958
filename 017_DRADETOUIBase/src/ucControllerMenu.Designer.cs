using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base
{
    partial class ucControllerMenu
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
            this.menuAutoStep = new DRADETO.Windows.Forms.ucMenuItem();
            this.menuSeparateLine1 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
            this.menuDisplay = new DRADETO.Windows.Forms.ucMenuItem();
            this.menuSeparateLine2 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
            this.menuManualControl = new DRADETO.Windows.Forms.ucMenuItem();
            this.menuSeparateLine3 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
            this.menuRapidCooling = new DRADETO.Windows.Forms.ucMenuItem();
            this.SuspendLayout();
            // 
            // menuAutoStep
            // 
            this.menuAutoStep.AutoAdjustmentFont = true;
            this.menuAutoStep.ClickedHandler = null;
            this.menuAutoStep.LocalizableTextKeyword = "ToolsMenu_AutoStep";
            this.menuAutoStep.Location = new System.Drawing.Point(10, 63);
            this.menuAutoStep.Name = "menuAutoStep";
            this.menuAutoStep.Size = new System.Drawing.Size(220, 59);
            this.menuAutoStep.TabIndex = 3;
            this.menuAutoStep.Text = "Step";
            // 
            // menuSeparateLine1
            // 
            this.menuSeparateLine1.Location = new System.Drawing.Point(10, 60);
            this.menuSeparateLine1.Name = "menuSeparateLine1";
            this.menuSeparateLine1.Size = new System.Drawing.Size(217, 2);
            this.menuSeparateLine1.TabIndex = 2;
            this.menuSeparateLine1.Text = "ucMenuSeparateLine2";
            // 
            // menuDisplay
            // 
            this.menuDisplay.AutoAdjustmentFont = true;
            this.menuDisplay.ClickedHandler = null;
            this.menuDisplay.LocalizableTextKeyword = "ToolsMenu_Collapse";
            this.menuDisplay.Location = new System.Drawing.Point(10, 1);
            this.menuDisplay.Name = "menuDisplay";
            this.menuDisplay.Size = new System.Drawing.Size(220, 59);
            this.menuDisplay.TabIndex = 1;
            this.menuDisplay.Text = "Collapse";
            // 
            // menuSeparateLine2
            // 
            this.menuSeparateLine2.Location = new System.Drawing.Point(10, 123);
            this.menuSeparateLine2.Name = "menuSeparateLine2";
            this.menuSeparateLine2.Size = new System.Drawing.Size(217, 2);
            this.menuSeparateLine2.TabIndex = 6;
            this.menuSeparateLine2.Text = "ucMenuSeparateLine3";
            // 
            // menuManualControl
            // 
            this.menuManualControl.AutoAdjustmentFont = true;
            this.menuManualControl.ClickedHandler = null;
            this.menuManualControl.LocalizableTextKeyword = "ToolsMenu_ManualControl";
            this.menuManualControl.Location = new System.Drawing.Point(10, 125);
            this.menuManualControl.Name = "menuManualControl";
            this.menuManualControl.Size = new System.Drawing.Size(220, 59);
            this.menuManualControl.TabIndex = 7;
            this.menuManualControl.Text = "Manual Control";
            // 
            // menuSeparateLine3
            // 
            this.menuSeparateLine3.Location = new System.Drawing.Point(10, 185);
            this.menuSeparateLine3.Name = "menuSeparateLine3";
            this.menuSeparateLine3.Size = new System.Drawing.Size(217, 2);
            this.menuSeparateLine3.TabIndex = 6;
            this.menuSeparateLine3.Text = "ucMenuSeparateLine3";
            // 
            // menuRapidCooling
            // 
            this.menuRapidCooling.AutoAdjustmentFont = true;
            this.menuRapidCooling.ClickedHandler = null;
            this.menuRapidCooling.LocalizableTextKeyword = "DRADETO_Applications_RapidCooling";
            this.menuRapidCooling.Location = new System.Drawing.Point(10, 187);
            this.menuRapidCooling.Name = "menuRapidCooling";
            this.menuRapidCooling.Size = new System.Drawing.Size(220, 59);
            this.menuRapidCooling.TabIndex = 7;
            this.menuRapidCooling.Text = "Rapid Cooling";
            // 
            // ucControllerMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = false;
            this.ClientSize = new System.Drawing.Size(240, 246);
            this.Controls.Add(this.menuAutoStep);
            this.Controls.Add(this.menuSeparateLine1);
            this.Controls.Add(this.menuRapidCooling);
            this.Controls.Add(this.menuManualControl);
            this.Controls.Add(this.menuSeparateLine3);
            this.Controls.Add(this.menuDisplay);
            this.Controls.Add(this.menuSeparateLine2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ucControllerMenu";
            this.Text = "ucControllerToolsMenu";
            this.Deactivate += new System.EventHandler(this.ucControllerToolsMenu_Deactivate);
            this.Activated += new System.EventHandler(this.ucControllerToolsMenu_Activated);
            this.ResumeLayout(false);
        }

        #endregion

        public ucMenuItem menuAutoStep;
        private ucMenuSeparateLine menuSeparateLine1;
        public ucMenuItem menuDisplay;
        private ucMenuSeparateLine menuSeparateLine2;
        public ucMenuItem menuManualControl;
        private ucMenuSeparateLine menuSeparateLine3;
        public ucMenuItem menuRapidCooling;
    }
}
