/*
 * Builds a menu panel of four entries split by thin separator lines, tints it with the current
 * theme's back color and stacks the entries vertically when it is constructed.
 */
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;

namespace DRADETO.UI.Documenting.Test
{
    public partial class ucHartMenu : ucMenu
    {
        #region "Property"

        #endregion

        #region "Constructor"
        public ucHartMenu()
            : base()
        {
            InitializeComponent();
            this.SuspendLayout();
            this.BackColor = ThemesManager.Theme.BackColor;
            InitiailizeMenuItems();
            this.ResumeLayout(false);
        }


        #endregion

        #region "Methods"
        /// <summary>
        /// Places each control directly below the previous one, then sizes the panel to fit. With
        /// the designer sizes (59-pixel items, 1-pixel lines, 220-pixel width), Search spans 1–60,
        /// DeviceSetup 61–120, Service 121–180 and Process 181–240. Height then becomes 241 and
        /// Width 240, leaving a 10-pixel margin on each side.
        /// </summary>
        void InitiailizeMenuItems()
        {
            this.SuspendLayout();
            int nNextTop = 1;
            menuSearch.Visible = true;
            menuSearch.Top = nNextTop;
            menuSeparateLine1.Visible = true;
            menuSeparateLine1.Top = menuSearch.Bottom;
            menuDeviceSetup.Visible = true;
            menuDeviceSetup.Top = menuSeparateLine1.Bottom;
            menuSeparateLine2.Visible = true;
            menuSeparateLine2.Top = menuDeviceSetup.Bottom;
            menuService.Visible = true;
            menuService.Top = menuSeparateLine2.Bottom;
            menuSeparateLine3.Visible = true;
            menuSeparateLine3.Top = menuService.Bottom;
            menuProcess.Visible = true;
            menuProcess.Top = menuSeparateLine3.Bottom;
            nNextTop = menuProcess.Bottom;
            this.Height = nNextTop + 1;
            this.PresetWidth = menuSearch.Width + 2 * 10;
            this.Width = menuSearch.Width + 2 * 10;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
