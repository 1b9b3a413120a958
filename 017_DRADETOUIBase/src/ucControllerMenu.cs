/*
 * Builds a borderless drop-down menu of up to four items: display, auto step, manual control and
 * rapid cooling. Each item has an enable flag whose setter only stores the value. Nothing changes
 * on screen until InitializeMenuItems runs. That method hides the disabled items, stacks the
 * enabled ones from the top with a separator between neighbours, and sizes the menu to fit.
 * Callers therefore set the flags first and call InitializeMenuItems afterwards.
 */
using System;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Core;

namespace DRADETO.UI.Base
{
    public partial class ucControllerMenu : ucMenu
    {
        #region Constructor
        public ucControllerMenu()
        {
            InitializeComponent();
            this.SuspendLayout();
            // The background comes from the current theme rather than from the designer.
            this.BackColor = ThemesManager.Theme.BackColor;
            this.ResumeLayout(false);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Defaults: the display and rapid cooling items start disabled, and auto step and manual
        /// control start enabled.
        /// </summary>
        bool _DisplayModeEnabled = false;
        public bool DisplayModeEnabled
        {
            get { return _DisplayModeEnabled; }
            set { _DisplayModeEnabled = value; }
        }

        private bool _AutoStepEnabled = true;
        public bool AutoStepEnabled
        {
            get { return _AutoStepEnabled; }
            set { _AutoStepEnabled = value; }
        }

        private bool _ManualControlEnabled = true;
        public bool ManualControlEnabled
        {
            get { return _ManualControlEnabled; }
            set { _ManualControlEnabled = value; }
        }

        private bool _RapidCoolingEnabled = false;

        public bool RapidCoolingEnabled
        {
            get { return _RapidCoolingEnabled; }
            set { _RapidCoolingEnabled = value; }
        }

        /// <summary>
        /// Counts the display, auto step and manual control flags; with the defaults this gives 2.
        /// </summary>
        public override int DisplayedMenuItemCount
        {
            get
            {
                int n = 0;
                if (DisplayModeEnabled) n++;
                if (AutoStepEnabled) n++;
                if (ManualControlEnabled) n++;
                return n;
            }
        }
        #endregion

        #region Public Methods

        public void InitializeMenuItems()
        {
            this.SuspendLayout();
            // n is the y-coordinate for the next control, and its start value of 1 also marks that
            // nothing has been placed yet, so n > 1 below means an item sits above and a separator
            // is needed.
            int n = 1;
            if (_DisplayModeEnabled)
            {
                menuDisplay.Visible = true;
                menuDisplay.Top = n;
                n = menuDisplay.Bottom;
            }
            else
            {
                menuDisplay.Visible = false;
            }
            if (AutoStepEnabled)
            {
                if (n > 1)
                {
                    menuSeparateLine1.Visible = true;
                    menuSeparateLine1.Top = n;
                    n = menuSeparateLine1.Bottom;
                }
                else
                {
                    menuSeparateLine1.Visible = false;
                }
                menuAutoStep.Visible = true;
                menuAutoStep.Top = n;
                n = menuAutoStep.Bottom;
            }
            else
            {
                menuSeparateLine1.Visible = false;
                menuAutoStep.Visible = false;
            }

            if (ManualControlEnabled)
            {
                if (n > 1)
                {
                    menuSeparateLine2.Visible = true;
                    menuSeparateLine2.Top = n;
                    n = menuSeparateLine2.Bottom;
                }
                else
                    menuSeparateLine2.Visible = false;
                menuManualControl.Visible = true;
                menuManualControl.Top = n;
                n = menuManualControl.Bottom;
            }
            else
            {
                menuSeparateLine2.Visible = false;
                menuManualControl.Visible = false;
            }
            if (RapidCoolingEnabled)
            {
                if (n > 1)
                {
                    menuSeparateLine3.Visible = true;
                    menuSeparateLine3.Top = n;
                    n = menuSeparateLine3.Bottom;
                }
                else
                    menuSeparateLine3.Visible = false;
                menuRapidCooling.Visible = true;
                menuRapidCooling.Top = n;
                n = menuRapidCooling.Bottom;
            }
            else
            {
                menuSeparateLine3.Visible = false;
                menuRapidCooling.Visible = false;
            }
            // Example with only auto step and manual control enabled: auto step spans 1 to 60,
            // separator 2 spans 60 to 62, and manual control spans 62 to 121, so Height = 122,
            // leaving 1 pixel below to match the 1 above.
            this.Height = n + 1;
            // The width follows menuDisplay even when that item is hidden; with the designer size
            // this gives 220 + 20 = 240.
            this.PresetWidth = menuDisplay.Width + 20;
            this.ResumeLayout(false);
        }

        #endregion

        #region Handlers

        private void ucControllerToolsMenu_Activated(object sender, EventArgs e)
        {
        }

        private void ucControllerToolsMenu_Deactivate(object sender, EventArgs e)
        {
        }

        #endregion


    }
}
