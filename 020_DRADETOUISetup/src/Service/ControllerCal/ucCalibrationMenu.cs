/*
 * Builds a popup menu with a calibration item, a separator beneath it and a user calibration item.
 * Callers set CalibrationEnabled and UserCaliEnabled, then call InitiailizeItems, which hides
 * disabled items, stacks the rest and resizes the menu to fit.
 */
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    using DRADETO.UI.Components;
    using DRADETO.Windows.Forms;

    public class ucCalibrationMenu : DRADETO.UI.Components.ucMenu
    {
        public ucMenuItem menuUser;

        #region Child Controls

        private ucMenuSeparateLine menuSeparateLine1;
        public ucMenuItem menuCalibration; 

        #endregion

        #region Constructor

        public ucCalibrationMenu()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Only InitiailizeItems reads this flag, so changing it has no visible effect until that
        /// method runs again.
        /// </summary>
        public bool CalibrationEnabled
        {
            get { return _calibrationEnabled; }
            set { _calibrationEnabled = value; }
        }

        public bool UserCaliEnabled
        {
            get { return _userCalEnabled; }
            set { _userCalEnabled = value; }
        }

        /// <summary>
        /// Layout is suspended while positions change so the menu reflows once at the end.
        /// </summary>
        public void InitiailizeItems()
        {
            this.SuspendLayout();

            // Items stack downward from one pixel below the top edge, each starting at the
            // previous visible item's bottom.
            int lastBottom = 1;
            if (CalibrationEnabled)
            {
                menuCalibration.Visible = true;
                menuCalibration.Top = lastBottom;
                lastBottom = menuCalibration.Bottom;
                menuSeparateLine1.Top = lastBottom;
                lastBottom = menuSeparateLine1.Bottom;
            }
            else
            {
                menuCalibration.Visible = false;
                menuSeparateLine1.Visible = false;
            }

            if (UserCaliEnabled)
            {
                menuUser.Visible = true;
                menuUser.Top = lastBottom;
                lastBottom = menuUser.Bottom;
            }
            else
            {
                menuUser.Visible = false;
            }

            // With both items enabled and the designer's 59-pixel item height, calibration spans 1
            // to 60, the separator 60 to 61 and the user item 61 to 120, so Height becomes 121.
            Height = lastBottom + 1;
            // Width follows the calibration item even when it is hidden, giving 240 from its
            // designer width of 220.
            PresetWidth = menuCalibration.Width + 20;
            Width = menuCalibration.Width + 20;

            this.ResumeLayout();
        }

        private bool _calibrationEnabled;
        private bool _userCalEnabled;

        #region Dispose

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.menuUser = new DRADETO.Windows.Forms.ucMenuItem();
            this.menuSeparateLine1 = new DRADETO.Windows.Forms.ucMenuSeparateLine();
            this.menuCalibration = new DRADETO.Windows.Forms.ucMenuItem();
            this.SuspendLayout();
            // 
            // menuUser
            // 
            this.menuUser.AutoAdjustmentFont = true;
            this.menuUser.ClickedHandler = null;
            this.menuUser.LocalizableTextKeyword = "DRADETO_Calibration_Menu_User";
            this.menuUser.Location = new System.Drawing.Point(10, 64);
            this.menuUser.Name = "menuUser";
            this.menuUser.Size = new System.Drawing.Size(220, 59);
            this.menuUser.TabIndex = 6;
            this.menuUser.Text = "User calibration";
            // 
            // menuSeparateLine1
            // 
            this.menuSeparateLine1.Location = new System.Drawing.Point(10, 61);
            this.menuSeparateLine1.Name = "menuSeparateLine1";
            this.menuSeparateLine1.Size = new System.Drawing.Size(217, 1);
            this.menuSeparateLine1.TabIndex = 5;
            this.menuSeparateLine1.Text = "ucMenuSeparateLine2";
            // 
            // menuCalibration
            // 
            this.menuCalibration.AutoAdjustmentFont = true;
            this.menuCalibration.ClickedHandler = null;
            this.menuCalibration.LocalizableTextKeyword = "DRADETO_Calibration_Menu_Calibration";
            this.menuCalibration.Location = new System.Drawing.Point(10, 2);
            this.menuCalibration.Name = "menuCalibration";
            this.menuCalibration.Size = new System.Drawing.Size(220, 59);
            this.menuCalibration.TabIndex = 4;
            this.menuCalibration.Text = "Calibration";
            // 
            // ucCalibrationMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 124);
            this.Controls.Add(this.menuUser);
            this.Controls.Add(this.menuSeparateLine1);
            this.Controls.Add(this.menuCalibration);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ucCalibrationMenu";
            this.Text = "ucCalibrationMenu";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
