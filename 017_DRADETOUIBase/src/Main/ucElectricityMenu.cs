/*
 * Builds a borderless popup menu of menu items and separator lines whose visibility is driven by
 * boolean flags. Callers set the flags through the properties and then call InitiailizeMenuItems,
 * which walks the groups in a fixed order (close, zero, scale, min/max, the HART block, func).
 * Each visible group is stacked directly under the previous one, and the method then sizes the
 * menu to fit. Flag changes do not affect the display until InitiailizeMenuItems runs again. The
 * constructor runs the designer setup and then applies the theme's background color.
 */
using System;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;

namespace DRADETO.UI.Base.Main
{
   public partial class ucElectricityMenu : ucMenu
   {
      #region Private Fileds

      /// <summary>
      /// Defaults: Scale, MinMax and Func start hidden, while Display, Zero and the HART block
      /// start shown. QuarterStep and Jog are only exposed through their properties;
      /// InitiailizeMenuItems does not read them.
      /// </summary>
      private bool _ScaleEnabled = false;
      private bool _MinMaxEnabled = false;
      private bool _DisplayModeEnabled = true;
      private bool _ZeroEnabled = true;
      private bool _HartMenusEnabled = true;
      private bool _QuarterStepEnable = false;
      private bool _JogEnabled = false;
      private bool _funcEnabled = false;
      /// <summary>
      /// These items are public, so code outside this class can reach them directly.
      /// </summary>
      public ucMenuItem menuScaleItem;
      public ucMenuItem menuMinMaxItem;
      private ucMenuSeparateLine menuSeparateLine3;
      public ucMenuItem menuZero;
      private ucMenuSeparateLine menuSeparateLine2;
      public ucMenuItem menuDisplay;
      private ucMenuSeparateLine menuSeparateLine1;
      private ucMenuSeparateLine menuSeparateLine4;
      private ucMenuSeparateLine menuSeparateLine5;
      public ucMenuItem menuCombinationFunc;
      private ucMenuSeparateLine menuSeparateLine6;
      public ucMenuItem menuSearch;
      private ucMenuSeparateLine menuSeparateLine7;
      private ucMenuSeparateLine menuSeparateLine8;
      public ucMenuItem menuService;
      public ucMenuItem menuProcess;
      public ucMenuItem menuDeviceSetup;
      private ucMenuSeparateLine menuSeparateLine9;
      public ucMenuItem menuHartCommunicator;

      #endregion

      public bool ScaleEnabled
      {
         get { return _ScaleEnabled; }
         set { _ScaleEnabled = value; }
      }

      public bool MinMaxEnabled
      {
         get { return _MinMaxEnabled; }
         set { _MinMaxEnabled = value; }
      }

      /// <summary>
      /// Write-only. Setting it to false drops the top Close item at the next layout, and the Zero
      /// group then moves up to the top.
      /// </summary>
      public bool DisplayModeEnabled
      {
         set { _DisplayModeEnabled = value; }
      }

      public bool ZeroEnabled
      {
         get { return _ZeroEnabled; }
         set { _ZeroEnabled = value; }
      }

      public bool HartMenusEnabled
      {
         get { return _HartMenusEnabled; }
         set { _HartMenusEnabled = value; }
      }

      public bool QuarterStepEnable
      {
         get { return _QuarterStepEnable; }
         set { _QuarterStepEnable = value; }
      }

      public bool JogEnabled
      {
         get { return _JogEnabled; }
         set { _JogEnabled = value; }
      }

      public bool FuncEnabled
      {
         get { return _funcEnabled; }
         set { _funcEnabled = value; }
      }


      /// <summary>
      /// nextTop is a running cursor that starts at 1, the same top offset the designer gives
      /// menuDisplay. Each visible group sets its Top to the cursor and advances the cursor to its
      /// Bottom. A separator is placed only when nextTop &gt; 1, meaning something is already above
      /// it. Example: with Display off and Zero and Scale on, Zero gets no separator and sits at
      /// 1–60. Separator2 then sits at 60–62, Scale at 62–121, and Height becomes 122.
      /// </summary>
      public void InitiailizeMenuItems()
      {
         SuspendLayout();

         int nextTop = 1;

         if(_DisplayModeEnabled)
         {
            menuDisplay.Visible = true;
            menuDisplay.Top = nextTop;
            nextTop = menuDisplay.Bottom;
         }
         else
         {
            menuDisplay.Visible = false;
         }
         
         if(ZeroEnabled == true)
         {
            //If we have other things show above this then show a separator line
            if(nextTop > 1)
            {
               menuSeparateLine1.Visible = true;
               menuSeparateLine1.Top = nextTop;
               nextTop = menuSeparateLine1.Bottom;
            }
            else
               menuSeparateLine1.Visible = false;

            //Show the Zero menu item
            menuZero.Visible = true;
            menuZero.Top = nextTop;
            nextTop = menuZero.Bottom;
         }
         else
         {
            menuSeparateLine1.Visible = false;
            menuZero.Visible = false;
         }

         if (ScaleEnabled == true)
         {
            //If we have other things show above this then show a separator line
            if (nextTop > 1)
            {
               menuSeparateLine2.Visible = true;
               menuSeparateLine2.Top = nextTop;
               nextTop = menuSeparateLine2.Bottom;
            }
            else
               menuSeparateLine2.Visible = false;

            //Show the Scale menu item
            menuScaleItem.Visible = true;
            menuScaleItem.Top = nextTop;
            nextTop = menuScaleItem.Bottom;
         }
         else
         {
            menuSeparateLine2.Visible = false;
            menuScaleItem.Visible = false;
         }

         if (MinMaxEnabled == true)
         {
            //If we have other things show above this then show a separator line
            if (nextTop > 1)
            {
               menuSeparateLine3.Visible = true;
               menuSeparateLine3.Top = nextTop;
               nextTop = menuSeparateLine3.Bottom;
            }
            else
               menuSeparateLine3.Visible = false;

            //Show the Min Max menu item
            menuMinMaxItem.Visible = true;
            menuMinMaxItem.Top = nextTop;
            nextTop = menuMinMaxItem.Bottom;
         }
         else
         {
            menuSeparateLine3.Visible = false;
            menuMinMaxItem.Visible = false;
         }

         // Only separator5 depends on earlier content. Search, Setup, Service, Process and the
         // communicator item, with their four inner separators, are always chained to each other.
         // That makes the block 5×59 + 4×2 = 303 pixels tall. If HART is the only group shown,
         // nextTop ends at 304.
         if (HartMenusEnabled == true)
         {
            //If we have other things show above this then show a separator line
            if (nextTop > 1)
            {
               menuSeparateLine5.Visible = true;
               menuSeparateLine5.Top = nextTop;
               nextTop = menuSeparateLine5.Bottom;
            }
            else
               menuSeparateLine5.Visible = false;

            //Show the HART menu items
            //HART Search
            menuSearch.Visible = true;
            menuSearch.Top = nextTop;

            //HART Setup separator line
            menuSeparateLine6.Visible = true;
            menuSeparateLine6.Top = menuSearch.Bottom;

            //HART Setup
            menuDeviceSetup.Visible = true;
            menuDeviceSetup.Top = menuSeparateLine6.Bottom;

            //HART Service separator line
            menuSeparateLine7.Visible = true;
            menuSeparateLine7.Top = menuDeviceSetup.Bottom;

            //HART Service
            menuService.Visible = true;
            menuService.Top = menuSeparateLine7.Bottom;

            //HART Process separator line
            menuSeparateLine8.Visible = true;
            menuSeparateLine8.Top = menuService.Bottom;

            //HART Process
            menuProcess.Visible = true;
            menuProcess.Top = menuSeparateLine8.Bottom;

            //HART Shortcut separator line
            menuSeparateLine9.Visible = true;
            menuSeparateLine9.Top = menuProcess.Bottom;

            //HART Shortcut
            menuHartCommunicator.Visible = true;
            menuHartCommunicator.Top = menuSeparateLine9.Bottom;

            nextTop = menuHartCommunicator.Bottom;
         }
         else
         {
            // Every HART item and separator is hidden here, including separator5. Otherwise a line
            // left over from a previous layout pass could stay visible.
            menuSeparateLine5.Visible = false;
            menuSearch.Visible = false;
            menuSeparateLine6.Visible = false;
            menuDeviceSetup.Visible = false;
            menuSeparateLine7.Visible = false;
            menuService.Visible = false;
            menuSeparateLine8.Visible = false;
            menuProcess.Visible = false;
            menuHartCommunicator.Visible = false;
            menuSeparateLine9.Visible = false;
         }

         // Func is placed last. Screen order comes from the order of these blocks, not from the
         // designer Locations, which put Func above Search.
         if (FuncEnabled == true)
         {
            //If we have other things show above this then show a separator line
            if (nextTop > 1)
            {
               menuSeparateLine4.Visible = true;
               menuSeparateLine4.Top = nextTop;
               nextTop = menuSeparateLine4.Bottom;
            }
            else
               menuSeparateLine4.Visible = false;

            //Show the Func menu item
            menuCombinationFunc.Visible = true;
            menuCombinationFunc.Top = nextTop;
            nextTop = menuCombinationFunc.Bottom;
         }
         else
         {
            menuSeparateLine4.Visible = false;
            menuCombinationFunc.Visible = false;
         }

         // The extra pixel mirrors the 1-pixel top offset. Width is menuDisplay's 220 plus 20,
         // which gives 240 and matches the designer ClientSize. menuDisplay is measured even when
         // it is hidden.
         Height = nextTop + 1;
         this.PresetWidth = menuDisplay.Width + 20;
         this.Width = menuDisplay.Width + 20;

         // Passing false skips an immediate layout pass, because every Top has already been set
         // explicitly above.
         ResumeLayout(false);
      }

      #region Constructor
      public ucElectricityMenu()
      {
         InitializeComponent();
         // The theme color is set after InitializeComponent so that it replaces whatever
         // background the designer left in place.
         this.SuspendLayout();
         this.BackColor = DRADETO.Resources.ThemesManager.Theme.BackColor;
         this.ResumeLayout(false);
      }
      #endregion

      #region Event Handlers

      /// <summary>
      /// Wired to Activated and Deactivate in InitializeComponent. Both bodies do nothing, so these
      /// events have no menu-specific effect here.
      /// </summary>
      private void ucScaleMinMaxMenu_Activated(object sender, EventArgs e)
      {
      }

      private void ucScaleMinMaxMenu_Deactivate(object sender, EventArgs e)
      {
      }

      #endregion
   }
}
