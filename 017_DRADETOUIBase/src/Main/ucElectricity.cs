using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using org.mariuszgromada.math.mxparser;
using org.mariuszgromada.math.mxparser.parsertokens;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using DRADETO.FieldBus.HART.Device;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.UI.Base.Main.ElectricityViews;
using DRADETO.UI.Base.Main.ElectricSettings;
using DRADETO.Resources;

using SelreFen.IO.Log;
using SelreFen.Conversion;
using SelreFen.OS;
using System.Threading;


namespace DRADETO.UI.Base.Main
{
    public partial class ucElectricity : ucUserControl
    {
        /// <summary>
        /// Static hook the host assigns to open HART forms by key ("PollingForm", "ItemList",
        /// "ServiceForm", "ProcessForm"). Its object result is cast to DialogResult by the search
        /// handler and to a process item string by the process handler. Every caller checks it for
        /// null first. With no hook assigned, the settings, service and process actions return
        /// quietly, and search only restarts reading of the process info.
        /// </summary>
        public static ShowHartFormsEventHandler ShowHartForms = null;

        /// <summary>
        /// The single Electricity instance this control reads channel state from and subscribes to.
        /// CHA and CHB are read through it at the moment of use, so handlers see whatever channel
        /// objects it holds at that time.
        /// </summary>
        private Electricity electricity = Electricity.Entity;

        /// <summary>
        /// ctor
        /// </summary>
        public ucElectricity()
        {
            // InitializeComponent must run first, because every statement below sets properties on
            // the controls it creates. While it runs, the ResumeLayout override already reads
            // View, whose getter builds a view from the field-initialised ViewMode.
            InitializeComponent();

            // Replaces the view that was built during InitializeComponent with a fresh one, and
            // the View setter unregisters the clicks of the replaced view. ViewMode is still the
            // initial None here, and isViewModeInitialize stays false until ViewMode is first
            // assigned.
            this.View = ElectricityViewManager.GetView(this.ViewMode, this);

            // Layout is suspended while images, menu handlers and the loading box are set. The
            // matching ResumeLayout(false) at the end of the constructor also calls View.RelayOut
            // through the override.
            this.SuspendLayout();

            // Each option label shows its channel's icon before the channel name, which matches
            // the ImageBeforeText style set in InitializeComponent.
            this.lblCHAOptions.Image = ImagesManager.Ch_CH1_Item;
            this.lblCHBOptions.Image = ImagesManager.Ch_CH2_Item;
            this.lblCHAOptions.WidthInImageText = this.lblCHBOptions.WidthInImageText = 12;
            // Both menu buttons share the same tools image.
            this.btnCHAMenu.Image = this.btnCHBMenu.Image = ImagesManager.MainScreen_Tools;

            // Each CHA menu item is bound to a handler and an image here, once. The handlers look
            // up the current channel when clicked, so they follow channel changes without being
            // rewired.
            this.CHAMenu.menuDisplay.ClickedHandler = 
                new EventHandler(this.OnCHAMenuDisplayClick);
            this.CHAMenu.menuDisplay.Image = ImagesManager.Menu_Hide;

            // Both menus share OnMenuCombineFuncClick, so the combination can be started or
            // stopped from either channel's menu.
            this.CHAMenu.menuCombinationFunc.ClickedHandler = 
                new EventHandler(this.OnMenuCombineFuncClick);

            this.CHAMenu.menuZero.ClickedHandler = 
                new EventHandler(this.OnCHAMenuZeroClick);

            this.CHAMenu.menuMinMaxItem.ClickedHandler = 
                new EventHandler(this.OnCHAMenuMinMaxItemClick);

            this.CHAMenu.menuScaleItem.ClickedHandler = 
                new EventHandler(this.OnCHAScaleItemClick);

            // The start variants of the scale, Min/Max and function images mark these features as
            // off. SetCHAScale, SetCHAMinMax and the combination code swap them for the stop
            // variants while a feature is active.
            this.CHAMenu.menuScaleItem.Image = ImagesManager.Menu_ScaleStart;
            this.CHAMenu.menuMinMaxItem.Image = ImagesManager.Menu_MinMaxStart;
            this.CHAMenu.menuZero.Image = ImagesManager.Menu_Zero;
            this.CHAMenu.menuCombinationFunc.Image = ImagesManager.Menu_FuncStart;

            // The search, settings, service, process and HART communicator handlers all cast CHA
            // to ElectricalHartChannel, so they act on CHA as a HART channel.
            this.CHAMenu.menuSearch.ClickedHandler = 
                new EventHandler(this.OnCHAMenuSearchClick);
            this.CHAMenu.menuSearch.Image = ImagesManager.Menu_Search;

            this.CHAMenu.menuDeviceSetup.ClickedHandler = 
                new EventHandler(this.OnCHAMenuSettingsClick);
            this.CHAMenu.menuDeviceSetup.Image = ImagesManager.Menu_Settings;

            this.CHAMenu.menuService.ClickedHandler = 
                new EventHandler(this.OnCHAMenuServiceClick);
            this.CHAMenu.menuService.Image = ImagesManager.Menu_Service;

            this.CHAMenu.menuProcess.ClickedHandler = 
                new EventHandler(this.OnCHAMenuProcessClick);
            this.CHAMenu.menuProcess.Image = ImagesManager.Menu_Process;

            this.CHAMenu.menuHartCommunicator.ClickedHandler = 
                new EventHandler(this.OnCHAMenuHartCommunicatorClick);
            this.CHAMenu.menuHartCommunicator.Image = ImagesManager.Menu_HartCommunicator;
            
            // The CHB menu gets handlers only for display, combination, zero, Min/Max and scale.
            // Its search, settings, service and process items below receive images but no click
            // handler here.
            this.CHBMenu.menuDisplay.ClickedHandler = 
                new EventHandler(this.OnCHBMenuDisplayClick);
            this.CHBMenu.menuDisplay.Image = ImagesManager.Menu_Hide;
            
            this.CHBMenu.menuCombinationFunc.ClickedHandler = 
                new EventHandler(this.OnMenuCombineFuncClick);

            this.CHBMenu.menuZero.ClickedHandler = 
                new EventHandler(this.OnCHBMenuZeroClick);
            
            this.CHBMenu.menuMinMaxItem.ClickedHandler = 
                new EventHandler(this.OnCHBMenuMinMaxItemClick);

            this.CHBMenu.menuScaleItem.ClickedHandler = 
                new EventHandler(this.OnCHBScaleItemClick);

            this.CHBMenu.menuScaleItem.Image = ImagesManager.Menu_ScaleStart;
            this.CHBMenu.menuMinMaxItem.Image = ImagesManager.Menu_MinMaxStart;
            this.CHBMenu.menuZero.Image = ImagesManager.Menu_Zero;
            this.CHBMenu.menuCombinationFunc.Image = ImagesManager.Menu_FuncStart;
            this.CHBMenu.menuSearch.Image = ImagesManager.Menu_Search;
            this.CHBMenu.menuDeviceSetup.Image = ImagesManager.Menu_Settings;
            this.CHBMenu.menuService.Image = ImagesManager.Menu_Service;
            this.CHBMenu.menuProcess.Image = ImagesManager.Menu_Process;

            // The item button image shows whether the channels are attached.
            // SystemSettings_OnElecChannelAttachedChanged keeps it current afterwards.
            this.btnItem.Image = ElectricitySettings.ElectricChannelsAttached ?
                ImagesManager.MainScreen_CH_Attached
                : ImagesManager.MainScreen_CH_UnAttached;

            // The loading animation is created by a field initializer with the Loadings frames. It
            // is sized, placed and parented here in code.
            this.loadingBox.Size = new Size(150, 30);
            this.loadingBox.Visible = false;
            // Worked example with the 640x230 size set in InitializeComponent: X = (640 - 100 -
            // 150) / 2 + 100 = 295 and Y = (230 - 30) / 2 = 100. This centres the 150x30 box in
            // the area to the right of the 100-pixel item button.
            this.loadingBox.Location = new Point((base.Width - 100 - this.loadingBox.Width) / 2 + 100, (base.Height - this.loadingBox.Height) / 2);
            // Setting Parent adds the animation to this control's Controls collection, so it is
            // drawn on the panel and disposed with it.
            this.loadingBox.Parent = this;

            // If CHA already holds a HART channel at construction, the unit, PV and loading box
            // are set from the current connection state now. The HART connection handler is only
            // subscribed later, in electricity_OnChannelChanged.
            if (electricity.CHA.Item == ElectricalChannelItem.CHA_HART)
            {
                this.CHA_HART_OnHartDeviceConnected(
                    ElectricalChannel.CHA_HART.HART.OnlineHartDDDevice,
                    ElectricalChannel.CHA_HART.IsHartConnected);
            }

            this.ResumeLayout(false);
        }

        #region Global

        /// <summary>
        /// OnPaint event handle
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing goes to an off-screen bitmap the size of the control and is copied to the
            // screen in a single DrawImage call. This way the background, the border and the view
            // decorations appear together rather than in stages. A new bitmap is allocated on
            // every paint.
            Bitmap bitmap = new Bitmap(base.Width, base.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(this.BackColor);

            // Only the top edge gets a border line, drawn in BorderColor with BorderWidth. The
            // other three sides are not drawn.
            if (base.Border)
            {
                Pen p = new Pen(base.BorderColor, (float)base.BorderWidth);
                g.DrawLine(p, 0, 0, base.Width, 0);
                p.Dispose();
            }

            // The view draws its mode-specific decorations onto the same bitmap after the
            // background and the border, so they paint over both.
            if (this.View != null)
                this.View.OnDraw(g);

            // The Graphics object and the bitmap are disposed only after the copy to e.Graphics,
            // since the copy reads from the bitmap.
            e.Graphics.DrawImage(bitmap, 0, 0);
            g.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// OnParentChanged event handle
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnParentChanged(EventArgs e)
        {
            // Events are registered only once the control has a parent. The parent is then told,
            // through the RESIZEVIEW message, how many sub-windows the current view needs, so it
            // can size this panel. Dispose calls RegisterEvents(false) to undo the registration.
            if (base.Parent != null)
            {
                this.RegisterEvents(true);

                SelreFen.OS.Native.SendMessage(
                    base.Parent.Handle,
                    WM.RESIZEVIEW,
                    this.Handle,
                    new IntPtr(this.SubWndCount));
            }
            base.OnParentChanged(e);
        }

        #endregion

        #region Events

        /// <summary>
        /// Event register
        /// </summary>
        /// <param name="value">value</param>
        private void RegisterEvents(bool bRegister)
        {
            // At design time nothing is subscribed, so the designer can host the control without
            // the Electricity entity raising events into it.
            if (!SelreFen.OS.Utility.IsDesignTime)
            {
                // Every subscription first removes the same handler and then adds it. Calling
                // RegisterEvents(true) again after another parent change therefore leaves exactly
                // one copy of each handler instead of stacking duplicates.
                if (bRegister)
                {
                    this.electricity.OnChannelChanged -= 
                        new OnChannelChangedEventHandler(electricity_OnChannelChanged);
                    this.electricity.OnChannelChanged +=
                        new OnChannelChangedEventHandler(electricity_OnChannelChanged);

                    this.electricity.OnChannelParamsChanged -= 
                        new OnChannelChangedEventHandler(electricity_OnChannelParamsChanged);
                    this.electricity.OnChannelParamsChanged += 
                        new OnChannelChangedEventHandler(electricity_OnChannelParamsChanged);

                    this.electricity.OnMeasuringValueChanged -= 
                        new OnMeasuringValueChangedEventHandler(electricity_OnMeasuringValueChanged);
                    this.electricity.OnMeasuringValueChanged +=
                        new OnMeasuringValueChangedEventHandler(electricity_OnMeasuringValueChanged);

                    this.electricity.OnMeasureValueOverranged -=
                        new OnMeasureValueOverrangedEventHandler(electricity_OnMeasureValueOverranged);
                    this.electricity.OnMeasureValueOverranged +=
                        new OnMeasureValueOverrangedEventHandler(electricity_OnMeasureValueOverranged);

                    ElectricitySettings.OnElecChannelAttachedChanged -= new ElectricitySettings.ElecChannelAttachedChangedEventHandler(SystemSettings_OnElecChannelAttachedChanged);
                    ElectricitySettings.OnElecChannelAttachedChanged += new ElectricitySettings.ElecChannelAttachedChangedEventHandler(SystemSettings_OnElecChannelAttachedChanged);

                    // Channel-level events are subscribed on the objects electricity.CHA and CHB
                    // return now. electricity_OnChannelChanged repeats this call for the channels
                    // that are current after a change.
                    this.RegisterChannelEvents(true);

                    // If the entity finished initialising before this control got a parent, its
                    // result is applied at once. Otherwise the handler waits on the static
                    // OnElectricityInitialized event.
                    if (Electricity.IsElectricityInitializedFinish)
                        this.OnElectricityInitialized(Electricity.IsElectricityInitializedOk);
                    else
                        Electricity.OnElectricityInitialized += new Electricity.OnElectricityInitializedHandle(OnElectricityInitialized);
                }
                else
                {
                    // Removing a handler that was never added has no effect, so this branch can
                    // run even if registration never happened.
                    this.electricity.OnChannelChanged -= new OnChannelChangedEventHandler(electricity_OnChannelChanged);
                    this.electricity.OnChannelParamsChanged -= new OnChannelChangedEventHandler(electricity_OnChannelParamsChanged);
                    this.electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(electricity_OnMeasuringValueChanged);
                    this.electricity.OnMeasureValueOverranged -= new OnMeasureValueOverrangedEventHandler(electricity_OnMeasureValueOverranged);

                    ElectricitySettings.OnElecChannelAttachedChanged -= new ElectricitySettings.ElecChannelAttachedChangedEventHandler(SystemSettings_OnElecChannelAttachedChanged);

                    this.RegisterChannelEvents(false);
                }
            }
        }

        /// <summary>
        /// The update runs through UIHelper.UIThread before it touches any control. Both the item
        /// image and the visibility of the CHB menu button depend on the attached state.
        /// </summary>
        void SystemSettings_OnElecChannelAttachedChanged(bool isAttached)
        {
            UIHelper.UIThread(
                this,
                delegate
                {
                    this.btnItem.Image = isAttached ?
                        ImagesManager.MainScreen_CH_Attached
                        : ImagesManager.MainScreen_CH_UnAttached;

                    this.SetBtnMenu(isAttached);
                });
        }

        /// <summary>
        /// Uses the same remove-then-add pattern as RegisterEvents, for the unit, parameter and
        /// stabled events of both channels. The false branch only removes.
        /// </summary>
        private void RegisterChannelEvents(bool value)
        {
            if (value)
            {
                electricity.CHA.OnPVUnitChanged -= CHA_OnPVUnitChanged;
                electricity.CHA.OnPVUnitChanged += CHA_OnPVUnitChanged;

                electricity.CHA.OnChannelParamsChanged -= CHA_OnConfigurationChanged;
                electricity.CHA.OnChannelParamsChanged += CHA_OnConfigurationChanged;

                electricity.CHA.OnPVStabledChanged -= CHA_OnPVStabledChanged;
                electricity.CHA.OnPVStabledChanged += CHA_OnPVStabledChanged;

                electricity.CHB.OnPVUnitChanged -= CHB_OnPVUnitChanged;
                electricity.CHB.OnPVUnitChanged += CHB_OnPVUnitChanged;

                electricity.CHB.OnChannelParamsChanged -= CHB_OnConfigurationChanged;
                electricity.CHB.OnChannelParamsChanged += CHB_OnConfigurationChanged;

                electricity.CHB.OnPVStabledChanged -= CHB_OnPVStabledChanged;
                electricity.CHB.OnPVStabledChanged += CHB_OnPVStabledChanged;
            }
            else
            {
                electricity.CHA.OnPVUnitChanged -= CHA_OnPVUnitChanged;
                electricity.CHA.OnChannelParamsChanged -= CHA_OnConfigurationChanged;
                electricity.CHA.OnPVStabledChanged -= CHA_OnPVStabledChanged;

                electricity.CHB.OnPVUnitChanged -= CHB_OnPVUnitChanged;
                electricity.CHB.OnChannelParamsChanged -= CHB_OnConfigurationChanged;
                electricity.CHB.OnPVStabledChanged -= CHB_OnPVStabledChanged;
            }
        }

        /// <summary>
        /// The stabled icon and the prompt sound appear only while CHB has an item, is not switch
        /// testing and has PVStabledEnabled. In every other state the icon is cleared. Under those
        /// conditions the sound plays on every event that reports bStabled as true.
        /// </summary>
        void CHB_OnPVStabledChanged(IChannel ch, bool bStabled)
        {
            UIHelper.UIThread(this, () =>
            {
                if (this.electricity.CHB.Item != ElectricalChannelItem.NONE &&
                    !this.electricity.CHB.IsSwitchTesting &&
                    this.electricity.CHB.PVStabledEnabled)
                {
                    if (bStabled)
                    {
                        Sound.Prompt();
                    }

                    this.lblCHBStabled.Image = bStabled ? ImagesManager.MainScreen_Stabled : null;
                }
                else
                    this.lblCHBStabled.Image = null;
            });
        }

        /// <summary>
        /// Applies the same rule as CHB_OnPVStabledChanged, to CHA and lblCHAStabled.
        /// </summary>
        void CHA_OnPVStabledChanged(IChannel ch, bool bStabled)
        {
            UIHelper.UIThread(this, () =>
            {
                if (this.electricity.CHA.Item != ElectricalChannelItem.NONE &&
                    !this.electricity.CHA.IsSwitchTesting &&
                    this.electricity.CHA.PVStabledEnabled)
                {
                    if (bStabled)
                    {
                        Sound.Prompt();
                    }

                    this.lblCHAStabled.Image = bStabled ? ImagesManager.MainScreen_Stabled : null;
                }
                else
                    this.lblCHAStabled.Image = null;
            });
        }

        /// <summary>
        /// Runs with the initialisation result of the Electricity entity, either called directly
        /// from RegisterEvents or raised by the static event.
        /// </summary>
        private void OnElectricityInitialized(bool bInitialized)
        {
            UIHelper.UIThread(this, () =>
            {
                if (bInitialized)
                {
                    this.SuspendLayout();

                    // Example: with CHAVisible true and CHBVisible false the mode becomes SingleA,
                    // and with both true it becomes SingleA | SingleB. These are the persisted
                    // flags that the ViewMode setter writes.
                    ElectricityViewMode mode = ElectricityViewMode.None;
                    if (ElectricitySettings.CHAVisible)
                    {
                        mode |= ElectricityViewMode.SingleA;
                    }
                    if (ElectricitySettings.CHBVisible)
                    {
                        mode |= ElectricityViewMode.SingleB;
                    }
                    this.ViewMode = mode;

                    // A full refresh of both channels follows, as if both had changed. It resets
                    // scale and Min/Max/Avg for both and recomputes the mode from the channel
                    // items.
                    this.electricity_OnChannelChanged(this.electricity, true, true);

                    this.ResumeLayout(true);
                }
                else
                {
                    // A failed initialisation leaves the panel in None mode.
                    this.ViewMode = ElectricityViewMode.None;
                }
            });
        }

        /// <summary>
        /// Handles a change of parameters rather than a swap of channels. Unlike
        /// electricity_OnChannelChanged, it leaves Min/Max/Avg running and refreshes only the
        /// affected channel.
        /// </summary>
        void electricity_OnChannelParamsChanged(Electricity sender, bool isChAChanged, bool isChBChanged)
        {
            UIHelper.UIThread(this, () =>
            {
                // A channel is refreshed when the event flags it, or when its option label no
                // longer matches the channel name. The second test catches a rename even when the
                // flag is false.
                if (isChAChanged ||
                    this.lblCHAOptions.Text != electricity.CHA.Name)
                {
                    this.CHA_OnConfigurationChanged(this.electricity.CHA, ElectricChannelParams.Empty);
                    this.CHA_OnPVUnitChanged(this.electricity.CHA, this.electricity.CHA.Unit);

                    // An active scale is switched off for a refreshed channel. SetCHAScale(false,
                    // null) also restores the unit label, the unit tap handler and the PV text.
                    if (this.electricity.CHA.IsScale)
                    {
                        this.SetCHAScale(false, null);
                    }
                }

                if (isChBChanged ||
                    this.lblCHBOptions.Text != electricity.CHB.Name)
                {
                    this.CHB_OnConfigurationChanged(this.electricity.CHB, ElectricChannelParams.Empty);
                    this.CHB_OnPVUnitChanged(this.electricity.CHB, this.electricity.CHB.Unit);

                    if (this.electricity.CHB.IsScale)
                    {
                        this.SetCHBScale(false, null);
                    }
                }

                // SV and CJC visibility are reapplied for both channels, whichever one changed.
                this.lblCHASV.Visible = electricity.CHA.SVVisible;
                this.lblCHBSV.Visible = electricity.CHB.SVVisible;


                this.lblCHACJC.Visible = electricity.CHA.CJCVisible;
                this.lblCHBCJC.Visible = electricity.CHB.CJCVisible;

                // Worked example: the option label starts at x = 110, so a width of 185 ends at
                // 295, short of the CJC label at x = 310. With CJC hidden the label may take 300
                // pixels.
                this.lblCHAOptions.Width = this.lblCHACJC.Visible ? 185 : 300;
                this.lblCHBOptions.Width = this.lblCHBCJC.Visible ? 185 : 300;

                // Menu enablement is recomputed from the channels' current items and ZeroEnabled
                // values.
                this.MenuItemsCheck();
            });
        }

        /// <summary>
        /// Central refresh after a channel change. It is also called with both flags true from
        /// OnElectricityInitialized and with both flags false from ExitCombination. It ends a
        /// combination, resets the changed channels, refreshes labels and menus, picks the view
        /// mode, rewires the HART and switch handlers and finally resubscribes the channel events.
        /// </summary>
        void electricity_OnChannelChanged(Electricity sender, bool isChAChannged, bool isChBChannged)
        {
            UIHelper.UIThread(this, () =>
            {
                // Any channel change ends a running combination first. ExitCombination clears
                // isCombine before it calls back into this method, so the nested call does not
                // enter this branch again.
                if (this.isCombine)
                {
                    this.ExitCombination();
                }

                // A changed channel starts over with the default 55-pixel unit width, no stabled
                // icon, and both scale and Min/Max/Avg switched off.
                if (isChAChannged)
                {
                    this.lblCHAUnit.Width = 55;
                    this.lblCHAStabled.Image = null;
                    this.isCHAScaled = false;
                    this.isCHAMMA = false;
                    this.SetCHAScale(false, null);
                    this.SetCHAMinMax(false);
                }

                if (isChBChannged)
                {
                    this.lblCHBStabled.Image = null;
                    this.isCHBScaled = false;
                    this.isCHBMMA = false;
                    this.SetCHBScale(false, null);
                    this.SetCHBMinMax(false);
                }

                // The loading box is hidden here. For a HART CHA, CHA_HART_OnHartDeviceConnected
                // further down shows it again when no device is connected.
                this.loadingBox.Visible = false;

                this.lblCHASV.Visible = electricity.CHA.SVVisible;
                this.lblCHBSV.Visible = electricity.CHB.SVVisible;
                this.lblCHACJC.Visible = electricity.CHA.CJCVisible;
                this.lblCHBCJC.Visible = electricity.CHB.CJCVisible;

                // Here the widths are 200 or 300, while electricity_OnChannelParamsChanged uses
                // 185 or 300. The UIThreadSafe block near the end of this method sets the option
                // label size again, by channel type.
                this.lblCHAOptions.Width = this.lblCHACJC.Visible ? 200 : 300;
                this.lblCHBOptions.Width = this.lblCHBCJC.Visible ? 200 : 300;

                this.CHA_OnConfigurationChanged(this.electricity.CHA, ElectricChannelParams.Empty);
                this.CHB_OnConfigurationChanged(this.electricity.CHB, ElectricChannelParams.Empty);

                // Unit text is refreshed only for unscaled channels. A channel that was not
                // flagged as changed may still be scaled, and it keeps its scale unit.
                if (!this.isCHAScaled)
                    this.CHA_OnPVUnitChanged(this.electricity.CHA, this.electricity.CHA.Unit);

                if (!this.isCHBScaled)
                    this.CHB_OnPVUnitChanged(this.electricity.CHB, this.electricity.CHB.Unit);

                this.MenuItemsCheck();

                #region ViewMode

                // The mode is built up bit by bit. A HART CHA replaces it with HART alone, so in
                // that case CHB is never added to the mode.
                ElectricityViewMode mode = ElectricityViewMode.None;

                if (sender.CHA.Item == ElectricalChannelItem.CHA_HART)
                {
                    // A HART CHA gets a 150-pixel unit label instead of the default 55.
                    this.lblCHAUnit.Width = 150;
                    if (ElectricitySettings.CHAVisible) mode = ElectricityViewMode.HART;

                    // The current connection state is applied first. The connection and
                    // process-item events are then subscribed with the remove-then-add pattern.
                    this.CHA_HART_OnHartDeviceConnected(ElectricalChannel.CHA_HART.HART.OnlineHartDDDevice, 
                        ElectricalChannel.CHA_HART.IsHartConnected);

                    ElectricalChannel.CHA_HART.OnHartDeviceConnected -= 
                        new ElectricalHartChannel.OnDeviceConnectedEventHandler(CHA_HART_OnHartDeviceConnected);
                    ElectricalChannel.CHA_HART.OnHartDeviceConnected += 
                        new ElectricalHartChannel.OnDeviceConnectedEventHandler(CHA_HART_OnHartDeviceConnected);

                    ElectricalChannel.CHA_HART.OnHartProcessItemChanged -= 
                        new ElectricalHartChannel.OnHartProcessItemChangedEventHandler(CHA_HART_OnHartProcessItemChanged);
                    ElectricalChannel.CHA_HART.OnHartProcessItemChanged += 
                        new ElectricalHartChannel.OnHartProcessItemChangedEventHandler(CHA_HART_OnHartProcessItemChanged);
                }
                else
                {
                    // Without a HART CHA, both HART handlers are removed from the static CHA_HART
                    // channel, so its events no longer update this panel.
                    ElectricalChannel.CHA_HART.OnHartProcessItemChanged -=
                        new ElectricalHartChannel.OnHartProcessItemChangedEventHandler(CHA_HART_OnHartProcessItemChanged);
                    ElectricalChannel.CHA_HART.OnHartDeviceConnected -=
                        new ElectricalHartChannel.OnDeviceConnectedEventHandler(CHA_HART_OnHartDeviceConnected);

                    // A channel closed from its menu stays hidden until channels are loaded again.
                    if (sender.CHA.Item != ElectricalChannelItem.NONE && ElectricitySettings.CHAVisible)
                        mode |= ElectricityViewMode.SingleA;

                    if (sender.CHB.Item != ElectricalChannelItem.NONE && ElectricitySettings.CHBVisible)
                        mode |= ElectricityViewMode.SingleB;
                }

                // Goes through the ViewMode setter. On a change of mode, or on the first
                // assignment, the setter rebuilds the view, persists CHAVisible and CHBVisible,
                // notifies the parent and rechecks the CHB menu button.
                this.ViewMode = mode;

                #endregion

                #region Switch Event Register

                // While CHA is switch testing, the PV label shows only the switch status image
                // after an empty text. The unit is hidden and the two switch-value labels take its
                // place. CHA is cast to SwitchChannel to get the image.
                if (this.electricity.CHA.IsSwitchTesting)
                {
                    this.lblCHAUnit.Visible = false;
                    this.lblCHASwitchValue1.Visible = true;
                    this.lblCHASwitchValue2.Visible = true;

                    this.lblCHAPV.Text = string.Empty;
                    this.lblCHAPV.TextImageRelationStyle = TextImageRelationStyle.ImageAfterText;
                    this.lblCHAPV.Image = (this.electricity.CHA as SwitchChannel).SwitchStatusImage;

                    CHASwitchEventRegister(true);
                }
                else
                {
                    // For any other non-empty CHA, the PV label returns to plain text and the
                    // switch labels are cleared and hidden. The unit label is made visible except
                    // for HART, whose unit visibility follows the HART connection handler.
                    if (this.electricity.CHA.Item != ElectricalChannelItem.NONE)
                    {
                        this.lblCHAPV.Image = null;
                        this.lblCHAPV.TextImageRelationStyle = TextImageRelationStyle.Default;

                        if (this.electricity.CHA.Item != ElectricalChannelItem.CHA_HART)
                        {
                            this.lblCHAUnit.Visible = true;
                        }

                        this.lblCHASwitchValue1.Visible = false;
                        this.lblCHASwitchValue1.Text = string.Empty;
                        this.lblCHASwitchValue1.Image = null;

                        this.lblCHASwitchValue2.Visible = false;
                        this.lblCHASwitchValue2.Text = string.Empty;
                        this.lblCHASwitchValue2.Image = null;

                        CHASwitchEventRegister(false);
                    }
                    else
                    {
                        // An empty CHA clears the switch labels and the PV image, but leaves the
                        // visibility of the unit label as it was.
                        this.lblCHASwitchValue1.Visible = false;
                        this.lblCHASwitchValue1.Text = string.Empty;
                        this.lblCHASwitchValue1.Image = null;

                        this.lblCHASwitchValue2.Visible = false;
                        this.lblCHASwitchValue2.Text = string.Empty;
                        this.lblCHASwitchValue2.Image = null;

                        this.lblCHAPV.Image = null;
                        CHASwitchEventRegister(false);
                    }
                }

                // Uses the same switch layout for CHB and its labels.
                if (this.electricity.CHB.IsSwitchTesting)
                {
                    this.lblCHBUnit.Visible = false;
                    this.lblCHBSwitchValue1.Visible = true;
                    this.lblCHBSwitchValue2.Visible = true;

                    this.lblCHBPV.Text = string.Empty;
                    this.lblCHBPV.TextImageRelationStyle = TextImageRelationStyle.ImageAfterText;
                    this.lblCHBPV.Image = (this.electricity.CHB as SwitchChannel).SwitchStatusImage;

                    CHBSwitchEventRegister(true);
                }
                else
                {
                    // The plain-text path for CHB requires both a non-empty CHB and a CHA that is
                    // not HART. Otherwise CHB falls into the clearing branch, which leaves the
                    // visibility of its unit label unchanged.
                    if (this.electricity.CHB.Item != ElectricalChannelItem.NONE
                        && this.electricity.CHA.Item != ElectricalChannelItem.CHA_HART)
                    {
                        this.lblCHBPV.Image = null;
                        this.lblCHBPV.TextImageRelationStyle = TextImageRelationStyle.Default;

                        this.lblCHBUnit.Visible = true;

                        this.lblCHBSwitchValue1.Visible = false;
                        this.lblCHBSwitchValue1.Text = string.Empty;
                        this.lblCHBSwitchValue1.Image = null;

                        this.lblCHBSwitchValue2.Visible = false;
                        this.lblCHBSwitchValue2.Text = string.Empty;
                        this.lblCHBSwitchValue2.Image = null;

                        CHBSwitchEventRegister(false);
                    }
                    else
                    {
                        this.lblCHBSwitchValue1.Visible = false;
                        this.lblCHBSwitchValue1.Text = string.Empty;
                        this.lblCHBSwitchValue1.Image = null;

                        this.lblCHBSwitchValue2.Visible = false;
                        this.lblCHBSwitchValue2.Text = string.Empty;
                        this.lblCHBSwitchValue2.Image = null;

                        this.lblCHBPV.Image = null;

                        CHBSwitchEventRegister(false);
                    }
                }

                #endregion

                // The option label is 400 pixels wide for a HART channel and 200 for any other.
                // This size replaces the width chosen from CJC visibility earlier in this method.
                UIHelper.UIThreadSafe(this, () =>
                {
                    if (this.electricity.CHA is ElectricalHartChannel)
                    {
                        this.lblCHAOptions.Size = new Size(400, 30);
                    }
                    else
                    {
                        this.lblCHAOptions.Size = new Size(200, 30);
                    }

                    if (this.electricity.CHB is ElectricalHartChannel)
                    {
                        this.lblCHBOptions.Size = new Size(400, 30);
                    }
                    else
                    {
                        this.lblCHBOptions.Size = new Size(200, 30);
                    }
                });

                // Channel-level events are resubscribed last, for the channel objects that are
                // current after the change.
                this.RegisterChannelEvents(true);
            });
        }

        /// <summary>
        /// The sender is ignored, and the state is read from the static ElectricalChannel.CHA_HART.
        /// A connection counts only when a device is also known. Otherwise the PV and the unit are
        /// hidden and the loading animation is shown.
        /// </summary>
        void CHA_HART_OnHartDeviceConnected(HartUniversalDevice sender, bool IsConnected)
        {
            UIHelper.UIThread(this, () =>
            {
                if (IsConnected && ElectricalChannel.CHA_HART.HART.OnlineHartDDDevice != null)
                {
                    this.loadingBox.Visible = false;
                    this.lblCHAPV.Visible = true;
                    this.lblCHAUnit.Text = ElectricalChannel.CHA_HART.UnitName;
                    this.lblCHAUnit.Visible = true;
                }
                else
                {
                    this.lblCHAUnit.Text = string.Empty;
                    this.lblCHAPV.Visible = false;
                    this.loadingBox.Visible = true;
                    this.lblCHAUnit.Visible = false;
                }

                // SV visibility and the option text are refreshed in both cases, so the label
                // always shows the name the HART channel currently reports.
                this.lblCHASV.Visible = ElectricalChannel.CHA_HART.SVVisible;
                this.lblCHAOptions.Text = electricity.CHA.Name;
            });
        }

        /// <summary>
        /// A process item change affects only the unit name and SV visibility. The PV text itself
        /// is updated by the measurement handler.
        /// </summary>
        void CHA_HART_OnHartProcessItemChanged(HartUniversalDevice sender, HartProcessItem item)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.lblCHAUnit.Text = ElectricalChannel.CHA_HART.UnitName;
                this.lblCHASV.Visible = ElectricalChannel.CHA_HART.SVVisible;
            });
        }

        #region Menu

        /// <summary>
        /// Enables menu items according to each channel's item. HART allows the HART menus but not
        /// Min/Max or scale, a switch channel allows neither, and every other item allows Min/Max
        /// and scale. ZeroEnabled is taken straight from the channel.
        /// </summary>
        private void MenuItemsCheck()
        {
            this.CHAMenu.ZeroEnabled = this.electricity.CHA.ZeroEnabled;

            if (this.electricity.CHA.Item == ElectricalChannelItem.CHA_HART)
            {
                this.CHAMenu.MinMaxEnabled = this.CHAMenu.ScaleEnabled = false;
                this.CHAMenu.HartMenusEnabled = true;
            }
            else if (this.electricity.CHA.Item == ElectricalChannelItem.CHA_SWITCH)
            {
                this.CHAMenu.MinMaxEnabled = this.CHAMenu.ScaleEnabled = false;
                this.CHAMenu.HartMenusEnabled = false;
            }
            else
            {
                this.CHAMenu.MinMaxEnabled = this.CHAMenu.ScaleEnabled = true;
                this.CHAMenu.HartMenusEnabled = false;
            }

            // The CHB checks compare against the same CHA_HART and CHA_SWITCH item values as the
            // CHA checks.
            this.CHBMenu.ZeroEnabled = this.electricity.CHB.ZeroEnabled;

            if (this.electricity.CHB.Item == ElectricalChannelItem.CHA_HART)
            {
                this.CHBMenu.MinMaxEnabled = this.CHBMenu.ScaleEnabled = false;
                this.CHBMenu.HartMenusEnabled = true;
            }
            else if (this.electricity.CHB.Item == ElectricalChannelItem.CHA_SWITCH)
            {
                this.CHBMenu.MinMaxEnabled = this.CHBMenu.ScaleEnabled = false;
                this.CHBMenu.HartMenusEnabled = false;
            }
            else
            {
                this.CHBMenu.MinMaxEnabled = this.CHBMenu.ScaleEnabled = true;
                this.CHBMenu.HartMenusEnabled = false;
            }
        }

        /// <summary>
        /// While CHA is switch testing, it is subscribed to switch status changes and to system
        /// temperature unit changes. The false branch, called when the channel leaves switch
        /// testing, removes both.
        /// </summary>
        private void CHASwitchEventRegister(bool value)
        {
            if (value)
            {
                ElectricalChannel.CHA_Switch.OnSwitchStatusChanged -= CHA_Switch_OnSwitchStatusChanged;
                ElectricalChannel.CHA_Switch.OnSwitchStatusChanged += CHA_Switch_OnSwitchStatusChanged;

                SystemSettings.OnSystemTemperatureUnitChanged -= SwitchCHA_OnSystemTemperatureUnitChanged;
                SystemSettings.OnSystemTemperatureUnitChanged += SwitchCHA_OnSystemTemperatureUnitChanged;
            }
            else
            {
                SystemSettings.OnSystemTemperatureUnitChanged -= SwitchCHA_OnSystemTemperatureUnitChanged;
                ElectricalChannel.CHA_Switch.OnSwitchStatusChanged -= CHA_Switch_OnSwitchStatusChanged;
            }
        }

        /// <summary>
        /// A throwaway SwitchAction fills the ref parameter. The status handler reads everything
        /// from the channel and marshals itself, so the switch labels are re-rendered after the
        /// unit change.
        /// </summary>
        void SwitchCHA_OnSystemTemperatureUnitChanged(SelreFen.Application.Core.TemperatureUnit unit)
        {
            SwitchAction action = new SwitchAction();
            CHA_Switch_OnSwitchStatusChanged((electricity.CHA as SwitchChannel), ref action);
        }

        private void CHBSwitchEventRegister(bool value)
        {
            if (value)
            {
                ElectricalChannel.CHB_Switch.OnSwitchStatusChanged -= CHB_Switch_OnSwitchStatusChanged;
                ElectricalChannel.CHB_Switch.OnSwitchStatusChanged += CHB_Switch_OnSwitchStatusChanged;

                SystemSettings.OnSystemTemperatureUnitChanged -= SwitchCHB_OnSystemTemperatureUnitChanged;
                SystemSettings.OnSystemTemperatureUnitChanged += SwitchCHB_OnSystemTemperatureUnitChanged;
            }
            else
            {
                SystemSettings.OnSystemTemperatureUnitChanged -= SwitchCHB_OnSystemTemperatureUnitChanged;
                ElectricalChannel.CHB_Switch.OnSwitchStatusChanged -= CHB_Switch_OnSwitchStatusChanged;
            }
        }

        /// <summary>
        /// Unlike the CHA variant, this one wraps the call in UIHelper.UIThread before invoking the
        /// status handler, which marshals again.
        /// </summary>
        void SwitchCHB_OnSystemTemperatureUnitChanged(SelreFen.Application.Core.TemperatureUnit unit)
        {
            UIHelper.UIThread(this, () =>
            {
                SwitchAction action = new SwitchAction();
                CHB_Switch_OnSwitchStatusChanged((electricity.CHB as SwitchChannel), ref action);
            });
        }

        /// <summary>
        /// A lambda cannot capture a ref parameter, so the handler ignores sender and swAction. It
        /// reads the status and the switch actions from CHA when it runs.
        /// </summary>
        private void CHA_Switch_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            UIHelper.UIThread(this, () =>
            {
                SwitchChannel channel = this.electricity.CHA as SwitchChannel;

                this.lblCHAPV.Image = SwitchChannel.GetSwitchStatusImage(channel.SwichStatu);

                // The switch-value count picks the layout. A count of 1 fills the first label and
                // clears the second, 2 fills both, and any other count clears both. Values are
                // formatted with Controller.Entity.Unit and Controller.Entity.Decimals.
                switch (channel.GetSwitchValueCount())
                {
                    case 1:
                        this.lblCHASwitchValue1.Text =
                            channel.GetSwitchActionFirst().ToString(Controller.Entity.Unit, Controller.Entity.Decimals);
                        this.lblCHASwitchValue1.Image =
                            SwitchChannel.GetSwitchActionStatusImage(channel.GetSwitchActionFirst().Status);

                        this.lblCHASwitchValue2.Text = string.Empty;
                        this.lblCHASwitchValue2.Image = null;
                        break;

                    case 2:
                        this.lblCHASwitchValue1.Text =
                            channel.GetSwitchActionFirst().ToString(Controller.Entity.Unit, Controller.Entity.Decimals);
                        this.lblCHASwitchValue1.Image =
                            SwitchChannel.GetSwitchActionStatusImage(channel.GetSwitchActionFirst().Status);

                        this.lblCHASwitchValue2.Text =
                            channel.GetSwitchActionSecond().ToString(Controller.Entity.Unit, Controller.Entity.Decimals);
                        this.lblCHASwitchValue2.Image =
                            SwitchChannel.GetSwitchActionStatusImage(channel.GetSwitchActionSecond().Status);
                        break;

                    default:
                        this.lblCHASwitchValue1.Text = string.Empty;
                        this.lblCHASwitchValue1.Image = null;

                        this.lblCHASwitchValue2.Text = string.Empty;
                        this.lblCHASwitchValue2.Image = null;
                        break;
                }

            });
        }

        /// <summary>
        /// Uses the same layout as the CHA handler. Here the PV image comes from the channel's
        /// SwitchStatusImage property.
        /// </summary>
        private void CHB_Switch_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            UIHelper.UIThread(this, () =>
            {
                SwitchChannel channel = this.electricity.CHB as SwitchChannel;

                this.lblCHBPV.Image = channel.SwitchStatusImage;

                switch (channel.GetSwitchValueCount())
                {
                    case 1:
                        this.lblCHBSwitchValue1.Text =
                            channel.GetSwitchActionFirst().ToString(Controller.Entity.Unit, Controller.Entity.Decimals);
                        this.lblCHBSwitchValue1.Image =
                            SwitchChannel.GetSwitchActionStatusImage(channel.GetSwitchActionFirst().Status);

                        this.lblCHBSwitchValue2.Text = string.Empty;
                        this.lblCHBSwitchValue2.Image = null;
                        break;

                    case 2:
                        this.lblCHBSwitchValue1.Text =
                            channel.GetSwitchActionFirst().ToString(Controller.Entity.Unit, Controller.Entity.Decimals);
                        this.lblCHBSwitchValue1.Image =
                            SwitchChannel.GetSwitchActionStatusImage(channel.GetSwitchActionFirst().Status);

                        this.lblCHBSwitchValue2.Text =
                            channel.GetSwitchActionSecond().ToString(Controller.Entity.Unit, Controller.Entity.Decimals);
                        this.lblCHBSwitchValue2.Image =
                            SwitchChannel.GetSwitchActionStatusImage(channel.GetSwitchActionSecond().Status);
                        break;

                    default:
                        this.lblCHBSwitchValue1.Text = string.Empty;
                        this.lblCHBSwitchValue1.Image = null;

                        this.lblCHBSwitchValue2.Text = string.Empty;
                        this.lblCHBSwitchValue2.Image = null;
                        break;
                }
            });
        }

        #endregion

        /// <summary>
        /// The double arguments are not read. Values are taken from the channel properties at the
        /// time the lambda runs on the UI thread.
        /// </summary>
        private void electricity_OnMeasuringValueChanged(Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature)
        {
            UIHelper.UIThread(this, () =>
            {
                // Combination path: the arguments A and B receive the current PV values, and the
                // expression is evaluated with the tokens cached when the function was set.
                // Example with function A-B, CHA PV 25.123, CHB PV 20.1 and CombineDecimals 2: the
                // result 5.023 rounds to 5.02. A NaN result shows as "------".
                if (this.isCombine)
                {
                    this.A.setArgumentValue(this.electricity.CHA.PV);
                    this.B.setArgumentValue(this.electricity.CHB.PV);

                    double r = Math.Round(this.function.calculate(this.tokens), this.CombineDecimals);
                    this.lblCHAPV.Text = double.IsNaN(r) ?
                        "------"
                        : TextConverter.Format(r, this.CombineDecimals);

                    // SV, CJC and the two small per-channel labels go on showing each channel's
                    // own reading under the combined value.
                    if (this.electricity.CHA.SVVisible)
                        this.lblCHASV.Text = string.Format("{0} {1}",
                            this.electricity.CHA.SVText,
                            this.electricity.CHA.SVUnit.Name);

                    if (this.electricity.CHB.SVVisible)
                        this.lblCHBSV.Text = string.Format("{0} {1}",
                            this.electricity.CHB.SVText,
                            this.electricity.CHB.SVUnit.Name);

                    if (this.electricity.CHA.CJCVisible)
                    {
                        TCChannel chhannel = this.electricity.CHA as TCChannel;
                        this.lblCHACJC.Text = chhannel != null ?
                            chhannel.CJCInfoText : string.Empty;
                    }

                    if (this.electricity.CHB.CJCVisible)
                    {
                        TCChannel chhannel = this.electricity.CHB as TCChannel;
                        this.lblCHBCJC.Text = chhannel != null ?
                            chhannel.CJCInfoText : string.Empty;
                    }

                    // The small labels exist only between CreateLblCHsPV(true) and
                    // CreateLblCHsPV(false), so each slot is checked for null.
                    if (this.lblCHsPV[0] != null)
                    {
                        this.lblCHsPV[0].Text = string.Format(
                            "A:{0} {1}",
                            this.electricity.CHA.PVText,
                            this.electricity.CHA.UnitName);
                    }

                    if (this.lblCHsPV[1] != null)
                    {
                        this.lblCHsPV[1].Text = string.Format(
                            "B:{0} {1}",
                            this.electricity.CHB.PVText,
                            this.electricity.CHB.UnitName);
                    }

                    // In combination the statistics track the combined result r, so a NaN result
                    // resets them through GetMinMaxAvg. They are formatted with CHA.Decimals.
                    if (this.isCHAMMA)
                    {
                        GetMinMaxAvg(r, ref this._AvgCHACount, ref this.colCHA_Min,
                            ref this.colCHA_Max, ref this.colCHA_Avg, ref this._ColCHAList,
                            this.chaScaleConfig.SampleCount);

                        this.lblCHAMin.Text = string.Format("Min:{0}", TextConverter.Format(this.colCHA_Min,
                            this.electricity.CHA.Decimals));
                        this.lblCHAMax.Text = string.Format("Max:{0}", TextConverter.Format(this.colCHA_Max,
                            this.electricity.CHA.Decimals));
                        this.lblCHAAvg.Text = string.Format("Avg:{0}", TextConverter.Format(this.colCHA_Avg,
                            this.electricity.CHA.Decimals));
                    }
                }
                else
                {
                    // preValueA and preValueB stay 0 for a channel that is switch testing.
                    double preValueA = 0, preValueB = 0;

                    // Scaled CHA: the SV label shows the raw PV with its unit, and the big label
                    // shows ScalePV rounded to ScaleDecimal. Example: ScalePV 12.3456 with
                    // ScaleDecimal 2 shows 12.35.
                    if (this.isCHAScaled)
                    {
                        this.lblCHASV.Visible = true;
                        this.lblCHASV.Text = string.Format("{0}{1}", this.electricity.CHA.PVText, this.electricity.CHA.UnitName);
                        preValueA = Math.Round(this.electricity.CHA.ScalePV, this.electricity.CHA.ScaleDecimal);
                        this.lblCHAPV.Text = TextConverter.Format(preValueA, this.electricity.CHA.ScaleDecimal);
                    }
                    else
                    {
                        // While switch testing, the labels are left to the switch status handlers.
                        if (this.electricity.CHA.IsSwitchTesting)
                        {
                        }
                        else
                        {
                            // Plain CHA: the PV text is shown as the channel formats it, and the
                            // unit is re-read on every sample. SV and CJC text are refreshed when
                            // visible, and a missing SVUnit shows no unit name.
                            preValueA = this.electricity.CHA.PV;
                            this.lblCHAPV.Text = this.electricity.CHA.PVText;

                            this.CHA_OnPVUnitChanged(this.electricity.CHA, this.electricity.CHA.Unit);

                            if (this.electricity.CHA.SVVisible)
                                this.lblCHASV.Text = string.Format("{0}{1}",
                                    this.electricity.CHA.SVText,
                                    this.electricity.CHA.SVUnit != null ? this.electricity.CHA.SVUnit.Name : string.Empty);

                            if (this.electricity.CHA.CJCVisible)
                            {
                                TCChannel chhannel = this.electricity.CHA as TCChannel;
                                this.lblCHACJC.Text = chhannel != null ?
                                    chhannel.CJCInfoText : string.Empty;
                            }
                        }
                    }

                    // Handles the same three cases (scaled, switch testing and plain) for CHB.
                    if (this.isCHBScaled)
                    {
                        this.lblCHBSV.Visible = true;
                        this.lblCHBSV.Text = string.Format("{0}{1}", this.electricity.CHB.PVText, this.electricity.CHB.UnitName);
                        preValueB = Math.Round(this.electricity.CHB.ScalePV, this.electricity.CHB.ScaleDecimal);
                        this.lblCHBPV.Text = TextConverter.Format(preValueB, this.electricity.CHB.ScaleDecimal);
                    }
                    else
                    {
                        if (this.electricity.CHB.IsSwitchTesting)
                        {
                        }
                        else
                        {
                            preValueB = this.electricity.CHB.PV;
                            this.lblCHBPV.Text = this.electricity.CHB.PVText;

                            this.CHB_OnPVUnitChanged(this.electricity.CHB, this.electricity.CHB.Unit);

                            if (this.electricity.CHB.SVVisible)
                                this.lblCHBSV.Text = string.Format("{0}{1}",
                                    this.electricity.CHB.SVText,
                                    this.electricity.CHB.SVUnit != null ? this.electricity.CHB.SVUnit.Name : string.Empty);

                            if (this.electricity.CHB.CJCVisible)
                            {
                                TCChannel chhannel = this.electricity.CHB as TCChannel;
                                this.lblCHBCJC.Text = chhannel != null ?
                                    chhannel.CJCInfoText : string.Empty;
                            }
                        }
                    }

                    // An overrange passes NaN, which makes GetMinMaxAvg reset the statistics, and
                    // they start again from the next in-range sample. The decimals follow the
                    // scale profile while scaled and the channel otherwise.
                    if (this.isCHAMMA)
                    {
                        GetMinMaxAvg(this.electricity.CHA.IsPVOverRange ? double.NaN : preValueA, ref this._AvgCHACount, ref this.colCHA_Min,
                            ref this.colCHA_Max, ref this.colCHA_Avg, ref this._ColCHAList, this.chaScaleConfig.SampleCount);

                        int decimals = this.isCHAScaled ?
                            this.chaScaleConfig.ScaleDecimals
                            : this.electricity.CHA.Decimals;

                        this.lblCHAMin.Text = string.Format("Min:{0}", TextConverter.Format(this.colCHA_Min, decimals));
                        this.lblCHAMax.Text = string.Format("Max:{0}", TextConverter.Format(this.colCHA_Max, decimals));
                        this.lblCHAAvg.Text = string.Format("Avg:{0}", TextConverter.Format(this.colCHA_Avg, decimals));
                    }

                    // Uses the same statistics update for CHB, with its own accumulators and
                    // profile.
                    if (this.isCHBMMA)
                    {
                        GetMinMaxAvg(this.electricity.CHB.IsPVOverRange ? double.NaN : preValueB, ref this._AvgCHBCount, ref this.colCHB_Min,
                            ref this.colCHB_Max, ref this.colCHB_Avg, ref this._ColCHBList, this.chbScaleConfig.SampleCount);

                        int decimals = this.isCHBScaled ?
                            this.chbScaleConfig.ScaleDecimals
                            : this.electricity.CHB.Decimals;

                        this.lblCHBMin.Text = string.Format("Min:{0}", TextConverter.Format(this.colCHB_Min, decimals));
                        this.lblCHBMax.Text = string.Format("Max:{0}", TextConverter.Format(this.colCHB_Max, decimals));
                        this.lblCHBAvg.Text = string.Format("Avg:{0}", TextConverter.Format(this.colCHB_Avg, decimals));
                    }
                }
            });
        }

        /// <summary>
        /// Updates running statistics in place through its ref arguments. Min and Max cover every
        /// sample since the last reset, while Avg is the mean of at most SampleCount latest samples
        /// kept in _ColList. Worked example with SampleCount 3 and samples 10, 20, 30, 40: after 10
        /// all three are 10, after 20 Avg is 15, and after 30 Avg is 20. After 40 the window is
        /// full, so Avg = 20 + (40 - 10) / 3 = 30, 10 is dropped, Min stays 10 and Max becomes 40.
        /// </summary>
        private static void GetMinMaxAvg(double currentV, ref int _AvgCount, ref double col_Min, ref double col_Max, ref double col_Avg, ref List<double> _ColList, int SampleCount)
        {
            double CurrValue = currentV;

            // A NaN or infinite sample resets the count and the list and stores that value in Min,
            // Max and Avg. The next finite sample then starts over through the count-zero branch.
            if (double.IsNaN(CurrValue) || double.IsInfinity(CurrValue))
            {
                _AvgCount = 0;

                col_Min = col_Max = col_Avg = CurrValue;
                _ColList.Clear();
            }
            else
            {
                // The first sample after any reset sets all three statistics. Stale values left by
                // callers that reset only the count and the list are overwritten here.
                if (_AvgCount == 0)
                {
                    col_Min = col_Max = col_Avg = CurrValue;
                    _ColList.Add(CurrValue);
                }
                else
                {
                    if (CurrValue > col_Max)
                        col_Max = CurrValue;
                    if (CurrValue < col_Min)
                        col_Min = CurrValue;

                    // Once SampleCount samples have been seen, the oldest sample leaves the
                    // window. The mean is shifted by the difference between the new and the
                    // dropped value divided by SampleCount, without summing the list again.
                    if (_AvgCount >= SampleCount)
                    {
                        col_Avg = col_Avg + (CurrValue - _ColList[0]) / SampleCount;
                        _ColList.RemoveAt(0);
                        _ColList.Add(CurrValue);
                    }
                    else
                    {
                        // Before the window is full, the mean is updated incrementally over
                        // _AvgCount + 1 samples. Example: from 15 over two samples to 15 + (30 -
                        // 15) / 3 = 20 over three.
                        _ColList.Add(CurrValue);
                        col_Avg = col_Avg + (CurrValue - col_Avg) / (_AvgCount + 1);
                    }
                }
                // The count keeps growing past SampleCount. After that point only its comparison
                // with SampleCount matters.
                _AvgCount++;
            }
        }

        /// <summary>
        /// An overrange colours the value red, and otherwise the theme highlight colour is used. In
        /// combination the big label turns red if either channel is out of range, while each small
        /// label follows its own channel.
        /// </summary>
        void electricity_OnMeasureValueOverranged(Electricity sender, bool IsCHAOverrange, bool isCHBOverrange)
        {
            UIHelper.UIThread(this, () =>
            {
                if (this.isCombine)
                {
                    this.lblCHAPV.ForeColor = IsCHAOverrange ||
                        isCHBOverrange ? System.Drawing.Color.Red : ThemesManager.Theme.HighlightTextClr;

                    if (this.lblCHsPV[0] != null)
                        this.lblCHsPV[0].ForeColor = IsCHAOverrange ? System.Drawing.Color.Red : ThemesManager.Theme.HighlightTextClr;
                    if (this.lblCHsPV[1] != null)
                        this.lblCHsPV[1].ForeColor = isCHBOverrange ? System.Drawing.Color.Red : ThemesManager.Theme.HighlightTextClr;
                }
                else
                {
                    this.lblCHAPV.ForeColor = IsCHAOverrange ? System.Drawing.Color.Red : ThemesManager.Theme.HighlightTextClr;
                    this.lblCHBPV.ForeColor = isCHBOverrange ? System.Drawing.Color.Red : ThemesManager.Theme.HighlightTextClr;
                }
            });
        }

        /// <summary>
        /// Refreshes the option label from the channel name and rewires the unit label. Tapping the
        /// unit opens the system temperature unit editor only for temperature channels that report
        /// IsTemperatureConvertible. The handler is removed first, so repeated calls never attach
        /// it twice.
        /// </summary>
        void CHA_OnConfigurationChanged(ElectricalChannel sender, ElectricChannelParams config)
        {
            UIHelper.UIThread(
                this,
                () =>
                {
                    this.lblCHAOptions.Text = electricity.CHA.Name;

                    lblCHAUnit.Tapped -= lblSystemUnits_Click;
                    if (electricity.CHA is TemperatureSensorChannel)
                    {
                        TemperatureSensorChannel channel = electricity.CHA as TemperatureSensorChannel;
                        if (channel.IsTemperatureConvertible)
                        {
                            lblCHAUnit.Tapped += new EventHandler(lblSystemUnits_Click);
                        }
                    }
                });
        }

        /// <summary>
        /// Called on unit events, and also on every measurement for an unscaled plain channel.
        /// </summary>
        void CHA_OnPVUnitChanged(IChannel ch, SelreFen.Application.Core.Unit unit)
        {
            UIHelper.UIThread(
                this,
                () =>
                {
                    // A scaled channel keeps its scale unit.
                    if (!this.isCHAScaled)
                        lblCHAUnit.Text = electricity.CHA.UnitName;
                });
        }

        /// <summary>
        /// Does the same as CHA_OnConfigurationChanged, for CHB and its labels.
        /// </summary>
        void CHB_OnConfigurationChanged(ElectricalChannel sender, ElectricChannelParams config)
        {
            UIHelper.UIThread(
                this,
                () =>
                {
                    this.lblCHBOptions.Text = electricity.CHB.Name;

                    //判断是否是温度
                    lblCHBUnit.Tapped -= lblSystemUnits_Click;
                    if (electricity.CHB is TemperatureSensorChannel)
                    {
                        TemperatureSensorChannel channel = electricity.CHB as TemperatureSensorChannel;
                        if (channel.IsTemperatureConvertible)
                        {
                            lblCHBUnit.Tapped += new EventHandler(lblSystemUnits_Click);
                        }
                    }
                });
        }

        void CHB_OnPVUnitChanged(IChannel ch, SelreFen.Application.Core.Unit unit)
        {
            UIHelper.UIThread(
                this,
                () =>
                {
                    // A scaled channel keeps its scale unit.
                    if (!this.isCHBScaled)
                        lblCHBUnit.Text = electricity.CHB.UnitName;
                });
        }

        #endregion

        #region Mouse Event

        /// <summary>
        /// MousePoint
        /// </summary>
        /// <returns></returns>
        public Point MousePoint()
        {
            // Returns the cursor position in screen coordinates. The control itself is not
            // consulted.
            return Control.MousePosition;
        }

        /// <summary>
        /// Opens the electricity settings dialog modally. On OK only the CHB menu button is
        /// rechecked against the attached flag.
        /// </summary>
        private void btnItem_Click(object sender, EventArgs e)
        {
            using (ElectricitySettingsForm frm = new ElectricitySettingsForm())
            {
                if (DialogResult.OK == frm.ShowDialog())
                {
                    this.SetBtnMenu(ElectricitySettings.ElectricChannelsAttached);
                }
            }
        }

        /// <summary>
        /// When the channels are attached, the CHB menu button is hidden and the CHA menu actions
        /// cover both channels. Otherwise the button is shown only while CHB has an item and CHA is
        /// not HART.
        /// </summary>
        private void SetBtnMenu(bool isAttached)
        {
            if (isAttached)
            {
                this.btnCHBMenu.Visible = false;
            }
            else
            {
                this.btnCHBMenu.Visible = this.electricity.CHB.Item != ElectricalChannelItem.NONE &&
                                          this.electricity.CHA.Item != ElectricalChannelItem.CHA_HART;
            }
        }

        /// <summary>
        /// 点击温度单位 切换当前单位 开氏或摄氏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblSystemUnits_Click(object sender, EventArgs e)
        {
            // This handler is reached only through the Tapped subscriptions made for convertible
            // temperature channels.
            TemperatureUnitsEditor.EditSystemTemperatureUnit();
        }

        #endregion
        
        #region DisableEnable

        /// <summary>
        /// Disables the whole panel and hides the CHA menu button. The CHB menu button is left as
        /// it is.
        /// </summary>
        public void OnDisableFunction()
        {
            this.Enabled = false;
            this.btnCHAMenu.Visible = false;
        }

        /// <summary>
        /// Re-enables the panel and shows the CHA menu button, whatever the current channel items
        /// are.
        /// </summary>
        public void OnEnableFunction()
        {
            this.Enabled = true;
            this.btnCHAMenu.Visible = true;
        }

        #endregion
        
        /// <summary>
        /// Loading animation shown while a HART device is connecting or being re-read. The
        /// constructor places and parents it.
        /// </summary>
        internal Windows.Forms.ucAnimation loadingBox = new Windows.Forms.ucAnimation(ImagesManager.Loadings);
        
        #region ViewMode
        /// <summary>
        /// Stays false until ViewMode is first assigned, so the first assignment always runs the
        /// setter body even when the value equals the initial None.
        /// </summary>
        bool isViewModeInitialize = false;
        ElectricityViewMode viewMode = ElectricityViewMode.None;
        internal ElectricityViewMode ViewMode
        {
            get
            {
                return this.viewMode;
            }

            set
            {
                // The setter acts only on a real change or on the first assignment. Setting the
                // same mode again neither rebuilds the view nor messages the parent.
                if (this.viewMode != value
                    || !this.isViewModeInitialize)
                {
                    ElectricityViewMode oldMode = this.viewMode;
                    this.viewMode = value;

                    // A new view object is created for each accepted mode, and the View setter
                    // unregisters the clicks of the view it replaces.
                    this.View = ElectricityViewManager.GetView(this.viewMode, this);

                    this.isViewModeInitialize = true;

                    // The mode is written back to the persisted visibility flags. CHA counts as
                    // visible when the SingleA bit is set or the mode is exactly HART, and CHB
                    // when the SingleB bit is set. OnElectricityInitialized reads these flags to
                    // rebuild the mode.
                    ElectricitySettings.CHAVisible = 
                        (this.viewMode & ElectricityViewMode.SingleA) == ElectricityViewMode.SingleA
                        || this.viewMode == ElectricityViewMode.HART;
                    ElectricitySettings.CHBVisible =
                        (this.viewMode & ElectricityViewMode.SingleB) == ElectricityViewMode.SingleB;
                    // The parent is told the new sub-window count and the new mode through two
                    // window messages, but only once this control has a parent. Before that,
                    // OnParentChanged sends the resize message itself.
                    if (base.Parent != null)
                    {
                        SelreFen.OS.Native.SendMessage(base.Parent.Handle, WM.RESIZEVIEW, base.Handle, new IntPtr(this.SubWndCount));
                        SelreFen.OS.Native.SendMessage(base.Parent.Handle, WM.CHVISBLECHANGED, 1, (int)this.viewMode);
                    }

                    SetBtnMenu(ElectricitySettings.ElectricChannelsAttached);
                }
            }
        }

        /// <summary>
        /// Lock object for the lazy creation in the View getter.
        /// </summary>
        object syncObject = new object();
        ElectricityView view = null;
        private ElectricityView View
        {
            get
            {
                // Double-checked creation: the view is built under the lock only if it is still
                // null after the lock is entered, so two threads reading View at the same time
                // create a single view. If GetView returns null, the next read tries again.
                if (view == null)
                {
                    Monitor.Enter(this.syncObject);
                    try
                    {
                        if (view == null)
                            view = ElectricityViewManager.GetView(this.ViewMode, this);
                    }
                    finally
                    {
                        Monitor.Exit(this.syncObject);
                    }
                }

                return view;
            }
            set
            {
                // RegisterClicks(false) is called on the old view before it is dropped. The new
                // value is stored as given, including null.
                if (this.view != null)
                {
                    this.view.RegisterClicks(false);
                }
                this.view = value;
            }
        }

        public int SubWndCount
        {
            get
            {
                // The view decides how many sub-windows the panel needs, and the count is 0
                // without a view. This value is sent to the parent in the RESIZEVIEW message.
                return this.View != null ? this.View.SubWndCount : 0;
            }
        }
        #endregion

        /// <summary>
        /// showCH 1 enables CHA and keeps CHB enabled only if CHB has an item. With a HART CHA, a
        /// second call then disables CHB, and its result is not returned. showCH 2 enables CHB, and
        /// CHA if CHA has an item. showCH 3 enables both. Any other value changes nothing and
        /// returns false.
        /// </summary>
        public bool ShowChannel(int showCH)
        {
            bool value = false;
            if (showCH == 1)
            {
                value = this.electricity.SetChannelsEnable(true, !(this.electricity.CHB.Item == ElectricalChannelItem.NONE));
                if (this.electricity.CHA.Item == ElectricalChannelItem.CHA_HART)
                {
                    this.electricity.SetChannelsEnable(true, false);
                }
            }
            else if (showCH == 2)
            {
               value = this.electricity.SetChannelsEnable(!(this.electricity.CHA.Item == ElectricalChannelItem.NONE), true);
            }
            else if (showCH == 3)
            {
               value = this.electricity.SetChannelsEnable(true, true);
            }
            
            return value;
        }

        /// <summary>
        /// With this override, every ResumeLayout, including the one at the end of
        /// InitializeComponent, lays out the current view before the base layout runs. Reading View
        /// here may create the view lazily.
        /// </summary>
        public override void ResumeLayout(bool bPerformLayout)
        {
            if (this.View != null)
            {
                this.View.RelayOut();
            }
            base.ResumeLayout(bPerformLayout);
        }

        #region MinMaxAvg

        /// <summary>
        /// The Min/Max/Avg flags are exposed read-only, so outside code can read them but only this
        /// class changes them.
        /// </summary>
        public bool IsCHAMMA
        {
            get { return this.isCHAMMA; }
        }
        public bool IsCHBMMA
        {
            get { return this.isCHBMMA; }
        }

        #endregion

        #region TestScaleValue
        
        /// <summary>
        /// Set by SetCHAScale and SetCHBScale and cleared on a channel change. While a flag is
        /// true, the measurement handler shows the scaled value and the unit handlers leave the
        /// scale unit in place.
        /// </summary>
        bool isCHAScaled = false;
        bool isCHBScaled = false;

        #endregion

        #region MenuForms

        /// <summary>
        /// Popup menu for each channel, created together with the control. btnMenu_Click positions
        /// and shows it.
        /// </summary>
        ucElectricityMenu _CHAMenu = new ucElectricityMenu();
        public ucElectricityMenu CHAMenu
        {
            get
            {
                return this._CHAMenu;
            }
        }

        ucElectricityMenu _CHBMenu = new ucElectricityMenu();
        public ucElectricityMenu CHBMenu
        {
            get
            {
                return this._CHBMenu;
            }
        }

        /// <summary>
        /// Picks the menu from the sender, and any sender other than the CHA button opens the CHB
        /// menu. FuncEnabled is cleared on both menus before InitiailizeMenuItems runs.
        /// </summary>
        private void btnMenu_Click(object sender, EventArgs e)
        {
            ucElectricityMenu menu = null;
            ucButton btn = null;

            if (sender == this.btnCHAMenu)
            {
                menu = this.CHAMenu;
                btn = this.btnCHAMenu;
            }
            else
            {
                menu = this.CHBMenu;
                btn = this.btnCHBMenu;
            }

            this.CHAMenu.FuncEnabled = this.CHBMenu.FuncEnabled = false;

            menu.InitiailizeMenuItems();

            MenuPopupDirection direction = MenuPopupDirection.PopupAtRightBottom;

            // Worked example: take a 55x55 button whose top-left is at screen point (575, 200), a
            // 40-pixel image and a 200x300 menu. The anchor is (602, 257), X = 602 - 20 - 27 - 200
            // = 355 and Y = 257 - 55 = 202. The menu therefore opens to the left of the button, 2
            // pixels below its top.
            Point location = btn.PointToScreen(new Point(btn.Width / 2, btn.Height + 2));
            location.X = location.X - (btn.Image != null ? btn.Image.Width / 2 : 0) - btn.Width / 2 - menu.Width;
            location.Y = location.Y - btn.Height;

            // Y is moved up when top + 10 + menu height is not below 480. In the example 202 + 10
            // + 300 = 512, so Y = 480 - 55 - 4 - 300 = 121.
            if (!(location.Y + 10 + menu.Height < 480))
            {
                location.Y = 480 - btn.Height - 2 - 2 - menu.Height;
            }
            if (!menu.Location.Equals(location))
                menu.Location = location;

            menu.Show(btn, direction);
        }

        /// <summary>
        /// Hides CHA. When the channels are attached or CHA is HART, both channels are disabled.
        /// Otherwise CHB stays enabled exactly when it has an item.
        /// </summary>
        private void OnCHAMenuDisplayClick(object sender, EventArgs e)
        {
            if (ElectricitySettings.ElectricChannelsAttached
                || this.electricity.CHA.Item == ElectricalChannelItem.CHA_HART)
            {
                this.electricity.SetChannelsEnable(false, false);
            }
            else
            {
                this.electricity.SetChannelsEnable(false, !(this.electricity.CHB.Item == ElectricalChannelItem.NONE));
            }
        }

        /// <summary>
        /// Hides CHB. Attached channels are disabled together. Otherwise CHA stays enabled exactly
        /// when it has an item.
        /// </summary>
        private void OnCHBMenuDisplayClick(object sender, EventArgs e)
        {
            if (ElectricitySettings.ElectricChannelsAttached)
            {
                this.electricity.SetChannelsEnable(false, false);
            }
            else
            {
                this.electricity.SetChannelsEnable(
                !(this.electricity.CHA.Item == ElectricalChannelItem.NONE), false);
            }
        }

        #region Combination

        /// <summary>
        /// Combination state. isCombine selects the combined path in the measurement and overrange
        /// handlers. A and B are the expression arguments that receive the CHA and CHB PV values.
        /// function and tokens hold the parsed expression. CombineUnit and CombineDecimals come
        /// from the function dialog.
        /// </summary>
        bool isCombine = false;
        Argument A = new Argument("A", 0);
        Argument B = new Argument("B", 0);
        Expression function = null;

        List<Token> tokens = new List<Token>();
        string CombineUnit = string.Empty;
        int CombineDecimals = 2;

        /// <summary>
        /// Two small labels that show each channel's own PV under the combined value. Both slots
        /// are null outside combination.
        /// </summary>
        internal ucLabel[] lblCHsPV = new ucLabel[2];

        /// <summary>
        /// Toggles the combination. On OK the function text is parsed with A and B as arguments and
        /// checked with checkSyntax before anything else changes. Only a valid expression switches
        /// the panel into Combine mode.
        /// </summary>
        private void OnMenuCombineFuncClick(object sender, EventArgs e)
        {
            if (isCombine)
            {
                this.ExitCombination();
            }
            else
            {
                using (SetCombinationFuncForm frm = new SetCombinationFuncForm())
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        this.CombineDecimals = frm.Decimals;
                        this.CombineUnit = frm.UnitName;
                        function = new Expression(frm.Function);

                        function.addArguments(new Argument[] { this.A, this.B });
                        bool flag = function.checkSyntax();

                        if (flag)
                        {
                            // The initial tokens are cached here, and every measurement evaluates
                            // this same token list.
                            tokens.Clear();
                            tokens.AddRange(function.getInitialTokens());

                            this.CreateLblCHsPV(true);

                            // isCombine is set before the mode switches to Combine. Min/Max/Avg
                            // and scale are then switched off for both channels.
                            isCombine = true;
                            this.ViewMode = ElectricityViewMode.Combine;
                            this.CHAMenu.menuCombinationFunc.Image = ImagesManager.Menu_FuncStop;

                            this.SetCHAMinMax(false);
                            this.SetCHBMinMax(false);

                            this.SetCHAScale(false,null);
                            this.SetCHBScale(false,null);

                            // In combination the CHA menu allows Min/Max on the combined value,
                            // but not zero, scale or the HART menus.
                            this.CHAMenu.ZeroEnabled = false;
                            this.CHAMenu.ScaleEnabled = false;
                            this.CHAMenu.HartMenusEnabled = false;
                            this.CHAMenu.MinMaxEnabled = true;

                            this.lblCHAUnit.Text = CombineUnit;

                            // Tapping the unit label now reopens the function dialog. Removing the
                            // handler first keeps a single subscription.
                            this.lblCHAUnit.Tapped -= FuncUnit_Click;
                            this.lblCHAUnit.Tapped += FuncUnit_Click;

                            // The first combined value is computed right away, so the label does
                            // not wait for the next measurement event.
                            this.A.setArgumentValue(this.electricity.CHA.PV);
                            this.B.setArgumentValue(this.electricity.CHB.PV);

                            double r = Math.Round(this.function.calculate(tokens), this.CombineDecimals);
                            this.lblCHAPV.Text = double.IsNaN(r) ?
                                "------"
                                : TextConverter.Format(r, this.CombineDecimals);
                        }
                        else
                        {
                            IMessageBox.Show(
                                StringsManager.GetString("DRADETO_ElectricSettings_FunctionSyntaxError"),
                                StringsManager.GetString("DRADETO_ElectricSettings_CombinationFunc"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);

                            // A syntax error goes through ExitCombination. That resets the view to
                            // Dual and refreshes both channels even when no combination was
                            // running.
                            this.ExitCombination();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the normal display. isCombine is cleared before electricity_OnChannelChanged
        /// runs. That call recomputes the view mode and, through MenuItemsCheck, the menu flags set
        /// at the top, so Dual is only an intermediate mode here.
        /// </summary>
        private void ExitCombination()
        {
            UIHelper.UIThread(this, () =>
            {
                // Zero is enabled here only for the CHA_4WIRE_RTDR item. MenuItemsCheck, run by
                // the refresh below, then applies the channel's own ZeroEnabled.
                this.CHAMenu.ZeroEnabled = this.electricity.CHA.Item == ElectricalChannelItem.CHA_4WIRE_RTDR;
                this.CHAMenu.ScaleEnabled = !(this.electricity.CHA.Item == ElectricalChannelItem.CHA_HART);
                this.CHAMenu.HartMenusEnabled = this.electricity.CHA.Item == ElectricalChannelItem.CHA_HART;
                this.ViewMode = ElectricityViewMode.Dual;
                this.CHAMenu.menuCombinationFunc.Image = ImagesManager.Menu_FuncStart;
                this.lblCHAUnit.Tapped -= FuncUnit_Click;
                this.isCombine = false;

                electricity_OnChannelChanged(this.electricity, false, false);

                // Disposing the small labels removes them from Controls and nulls their slots.
                this.CreateLblCHsPV(false);

                // Unit, Min/Max/Avg and both PV texts are restored after the refresh, so no part
                // of the combined display remains.
                this.lblCHAUnit.Text = this.electricity.CHA.UnitName;

                this.SetCHAMinMax(false);

                this.lblCHAPV.Text = this.electricity.CHA.PVText;
                this.lblCHBPV.Text = this.electricity.CHB.PVText;
            });
        }

        /// <summary>
        /// Reopens the function dialog from the unit label while combined. On OK with valid syntax,
        /// the tokens, unit and decimals are replaced in place and Min/Max/Avg starts over, while
        /// the existing small labels are kept. Cancelling keeps the current function.
        /// </summary>
        internal void FuncUnit_Click(object sender, EventArgs e)
        {
            using (SetCombinationFuncForm frm = new SetCombinationFuncForm())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    this.CombineDecimals = frm.Decimals;
                    this.CombineUnit = frm.UnitName;

                    // The expression is created with an empty PrimitiveElement array. The same A
                    // and B argument objects as in OnMenuCombineFuncClick are then added to it.
                    function = new Expression(frm.Function, new PrimitiveElement[] { });

                    function.addArguments(new Argument[] { this.A, this.B });
                    bool flag = function.checkSyntax();

                    if (flag)
                    {
                        tokens.Clear();
                        tokens.AddRange(function.getInitialTokens());

                        isCombine = true;
                        this.ViewMode = ElectricityViewMode.Combine;
                        this.CHAMenu.menuCombinationFunc.Image = ImagesManager.Menu_FuncStop;

                        this.SetCHAMinMax(false);

                        this.CHAMenu.ZeroEnabled = false;
                        this.CHAMenu.ScaleEnabled = false;

                        this.lblCHAUnit.Text = CombineUnit;
                        this.lblCHAUnit.Tapped -= FuncUnit_Click;
                        this.lblCHAUnit.Tapped += FuncUnit_Click;
                    }
                    else
                    {
                        IMessageBox.Show(
                            StringsManager.GetString("DRADETO_ElectricSettings_FunctionSyntaxError"),
                            StringsManager.GetString("DRADETO_ElectricSettings_CombinationFunc"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);

                        // A syntax error ends the combination entirely.
                        this.ExitCombination();
                    }
                }
            }
        }

        /// <summary>
        /// true creates two 120x30 labels at (150, 135) and (380, 135) and adds them to Controls.
        /// false disposes whichever labels exist and nulls their slots, which the measurement and
        /// overrange handlers check.
        /// </summary>
        private void CreateLblCHsPV(bool value)
        {
            if (value)
            {
                ucLabel lblCHsPV0 = new ucLabel();
                ucLabel lblCHsPV1 = new ucLabel();

                lblCHsPV0.Alignment = DRADETO.Windows.Forms.Alignment.CenterMiddle;
                lblCHsPV0.IsForwardingClickToParent = true;
                lblCHsPV0.Location = new System.Drawing.Point(150, 135);
                lblCHsPV0.Name = "lblCHsAPV";
                lblCHsPV0.Size = new System.Drawing.Size(120, 30);
                lblCHsPV0.TabIndex = 2;
                lblCHsPV0.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
                lblCHsPV0.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;


                lblCHsPV1.Alignment = DRADETO.Windows.Forms.Alignment.CenterMiddle;
                lblCHsPV1.IsForwardingClickToParent = true;
                lblCHsPV1.Location = new System.Drawing.Point(380, 135);
                lblCHsPV1.Name = "lblCHsBPV";
                lblCHsPV1.Size = new System.Drawing.Size(120, 30);
                lblCHsPV1.TabIndex = 2;
                lblCHsPV1.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
                lblCHsPV1.Alignment = DRADETO.Windows.Forms.Alignment.LeftMiddle;


                this.Controls.Add(lblCHsPV0);
                this.Controls.Add(lblCHsPV1);

                this.lblCHsPV[0] = lblCHsPV0;
                this.lblCHsPV[1] = lblCHsPV1;
            }
            else
            {
                for (int i = 0; i < this.lblCHsPV.Length; i++)
                {
                    if (this.lblCHsPV[i] != null)
                    {
                        this.lblCHsPV[i].Dispose();
                        this.lblCHsPV[i] = null;
                    }
                }
            }
        }

        #endregion

        #region Display

        /// <summary>
        /// With attached channels, zeroing covers both through ZeroCHACHB. Otherwise only CHA is
        /// zeroed, and a failed zero plays the error sound.
        /// </summary>
        private void OnCHAMenuZeroClick(object sender, EventArgs e)
        {
            if (ElectricitySettings.ElectricChannelsAttached)
            {
                this.ZeroCHACHB();
            }
            else
            {
                if (!this.electricity.Zero(this.electricity.CHA.ChannelCode))
                {
                    Sound.Error();
                }
            }
        }

        /// <summary>
        /// Handles CHB in the same way as the CHA zero handler.
        /// </summary>
        private void OnCHBMenuZeroClick(object sender, EventArgs e)
        {
            if (ElectricitySettings.ElectricChannelsAttached)
            {
                this.ZeroCHACHB();
            }
            else
            {
                if (!this.electricity.Zero(this.electricity.CHB.ChannelCode))
                {
                    Sound.Error();
                }
            }
        }

        /// <summary>
        /// Both zero calls run before the check, so a failure on CHA does not skip CHB. One error
        /// sound covers a failure on either channel.
        /// </summary>
        private void ZeroCHACHB()
        {
            bool zeroA = this.electricity.Zero(this.electricity.CHA.ChannelCode);
            bool zeroB = this.electricity.Zero(this.electricity.CHB.ChannelCode);

            if (!zeroA || !zeroB)
            {
                Sound.Error();
            }
        }

        #region MinMaxAvg

        /// <summary>
        /// Toggles Min/Max/Avg for CHA. Switching it off with attached channels also switches CHB
        /// off.
        /// </summary>
        private void OnCHAMenuMinMaxItemClick(object sender, EventArgs e)
        {
            if (this.isCHAMMA)
            {
                this.SetCHAMinMax(false);
                if (ElectricitySettings.ElectricChannelsAttached)
                    this.SetCHBMinMax(false);
            }
            else
            {
                using (SetMinMaxAvgForm frm = new SetMinMaxAvgForm())
                {
                    // The profile is keyed by the channel Id and by the name with trailing spaces
                    // trimmed and inner spaces turned into underscores, so "TC K " becomes "TC_K".
                    // Its saved sample count preloads the dialog. The field is replaced before the
                    // dialog opens, whether or not the user confirms, and the scaled display reads
                    // ScaleDecimals from it.
                    this.chaScaleConfig = new ScaleProfile(this.electricity.CHA.Id, this.electricity.CHA.Name.TrimEnd(' ').Replace(" ", "_"));
                    frm.SampleCount = this.chaScaleConfig.SampleCount;

                    frm.Title = this.CHAMenu.menuMinMaxItem.Text;
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // Attached channels share one sample count, which SetCHACHBMinMax applies
                        // to both.
                        if (ElectricitySettings.ElectricChannelsAttached)
                        {
                            this.SetCHACHBMinMax(frm.SampleCount);
                        }
                        else
                        {
                            this.chaScaleConfig.SampleCount = frm.SampleCount;

                            // The sample count is saved with the profile before accumulation
                            // starts.
                            this.chaScaleConfig.SaveMinMax();

                            this.SetCHAMinMax(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the CHA handler for CHB. Switching off with attached channels also switches CHA
        /// off.
        /// </summary>
        private void OnCHBMenuMinMaxItemClick(object sender, EventArgs e)
        {
            if (this.isCHBMMA)
            {
                this.SetCHBMinMax(false);
                if (ElectricitySettings.ElectricChannelsAttached)
                    this.SetCHAMinMax(false);
            }
            else
            {
                using (SetMinMaxAvgForm frm = new SetMinMaxAvgForm())
                {
                    this.chbScaleConfig = new ScaleProfile(this.electricity.CHB.Id, this.electricity.CHB.Name.TrimEnd(' ').Replace(" ", "_"));
                    frm.SampleCount = this.chbScaleConfig.SampleCount;

                    frm.Title = this.CHBMenu.menuMinMaxItem.Text;
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        if (ElectricitySettings.ElectricChannelsAttached)
                        {
                            this.SetCHACHBMinMax(frm.SampleCount);
                        }
                        else
                        {
                            this.chbScaleConfig.SampleCount = frm.SampleCount;

                            this.chbScaleConfig.SaveMinMax();

                            this.SetCHBMinMax(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds fresh profiles for both channels, gives both the same sample count, saves both
        /// and starts Min/Max/Avg on both.
        /// </summary>
        private void SetCHACHBMinMax(int sampleCount)
        {
            this.chaScaleConfig = new ScaleProfile(
                this.electricity.CHA.Id, 
                this.electricity.CHA.Name.TrimEnd(' ').Replace(" ", "_"));
            this.chbScaleConfig = new ScaleProfile(
                this.electricity.CHB.Id,
                this.electricity.CHB.Name.TrimEnd(' ').Replace(" ", "_"));

            this.chaScaleConfig.SampleCount =
                this.chbScaleConfig.SampleCount = sampleCount;

            this.chaScaleConfig.SaveMinMax();
            this.chbScaleConfig.SaveMinMax();

            this.SetCHAMinMax(true);
            this.SetCHBMinMax(true);
        }

        /// <summary>
        /// Min/Max/Avg flag for each channel. While true, the measurement handler feeds
        /// GetMinMaxAvg and updates the three labels.
        /// </summary>
        bool isCHAMMA = false;
        bool isCHBMMA = false;

        /// <summary>
        /// Per-channel ScaleProfile shared by the Min/Max/Avg and scale features. It stays null
        /// until one of their menu actions assigns it.
        /// </summary>
        ScaleProfile chaScaleConfig = null;
        ScaleProfile chbScaleConfig = null;

        /// <summary>
        /// Switches the CHA statistics on or off. On shows the three labels with "------"
        /// placeholders and a medium PV font. Off hides them and restores the big font. Both ways
        /// reset the accumulators, so switching on always starts a new collection.
        /// </summary>
        private void SetCHAMinMax(bool value)
        {
            this.isCHAMMA = value;
            if (value)
            {
                this.CHAMenu.menuMinMaxItem.Image = ImagesManager.Menu_MinMaxStop;

                this.lblCHAMin.Visible = true;
                this.lblCHAMin.Transparent = true;
                this.lblCHAMax.Visible = true;
                this.lblCHAMax.Transparent = true;
                this.lblCHAAvg.Visible = true;
                this.lblCHAAvg.Transparent = true;

                this.lblCHAMin.Text = string.Format("Min:{0}", "------");
                this.lblCHAMax.Text = string.Format("Max:{0}", "------");
                this.lblCHAAvg.Text = string.Format("Avg:{0}", "------");

                // The medium font is used while the statistics labels, spanning x 105 to 220,
                // share the left part of the PV label area, which starts at x 170.
                this.lblCHAPV.Font = ThemesManager.Theme.PVMediumFont;
            }
            else
            {
                this.CHAMenu.menuMinMaxItem.Image = ImagesManager.Menu_MinMaxStart;

                this.lblCHAMin.Visible = false;
                this.lblCHAMax.Visible = false;
                this.lblCHAAvg.Visible = false;

                this.lblCHAPV.Font = ThemesManager.Theme.PVBigFont;
            }

            this._AvgCHACount = 0;
            this.colCHA_Max = 0;
            this.colCHA_Min = 0;
            this.colCHA_Avg = 0;
            this._ColCHAList.Clear();
        }

        /// <summary>
        /// Does the same as SetCHAMinMax, for CHB, its labels and its accumulators.
        /// </summary>
        private void SetCHBMinMax(bool value)
        {
            this.isCHBMMA = value;
            if (value)
            {
                this.CHBMenu.menuMinMaxItem.Image = ImagesManager.Menu_MinMaxStop;

                this.lblCHBMin.Visible = true;
                this.lblCHBMin.Transparent = true;
                this.lblCHBMax.Visible = true;
                this.lblCHBMax.Transparent = true;
                this.lblCHBAvg.Visible = true;
                this.lblCHBAvg.Transparent = true;

                this.lblCHBMin.Text = string.Format("Min:{0}", "------");
                this.lblCHBMax.Text = string.Format("Max:{0}", "------");
                this.lblCHBAvg.Text = string.Format("Avg:{0}", "------");

                this.lblCHBPV.Font = ThemesManager.Theme.PVMediumFont;
            }
            else
            {
                this.CHBMenu.menuMinMaxItem.Image = ImagesManager.Menu_MinMaxStart;

                this.lblCHBMin.Visible = false;
                this.lblCHBMax.Visible = false;
                this.lblCHBAvg.Visible = false;

                this.lblCHBPV.Font = ThemesManager.Theme.PVBigFont;
            }

            this._AvgCHBCount = 0;
            this.colCHB_Max = 0;
            this.colCHB_Min = 0;
            this.colCHB_Avg = 0;
            this._ColCHBList.Clear();
        }

        /// <summary>
        /// Accumulators passed by ref to GetMinMaxAvg. A count of 0 means the next sample sets Min,
        /// Max and Avg afresh.
        /// </summary>
        int _AvgCHACount = 0;
        double colCHA_Max = 0, colCHA_Min = 0, colCHA_Avg = 0;
        List<double> _ColCHAList = new List<double>();
        int _AvgCHBCount = 0;
        double colCHB_Max = 0, colCHB_Min = 0, colCHB_Avg = 0;
        List<double> _ColCHBList = new List<double>();

        #endregion

        #region Scale

        /// <summary>
        /// Toggles CHA scaling, and switching off with attached channels also unscales CHB.
        /// Switching on opens SetScaleForm, preloaded with the channel's saved profile.
        /// </summary>
        private void OnCHAScaleItemClick(object sender, EventArgs e)
        {
            if (this.isCHAScaled)
            {
                this.SetCHAScale(false, null);
                if (ElectricitySettings.ElectricChannelsAttached)
                    this.SetCHBScale(false, null);
            }
            else
            {
                using (SetScaleForm frm = new SetScaleForm(this.electricity.CHA))
                {
                    this.chaScaleConfig = new ScaleProfile(this.electricity.CHA.Id, this.electricity.CHA.Name.TrimEnd(' ').Replace(" ", "_"));
                    frm.TScaleConfig = this.chaScaleConfig;

                    frm.Title = StringsManager.GetString("DRADETO_ElectricSettings_Scale");
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        if (ElectricitySettings.ElectricChannelsAttached)
                        {
                            // Attached channels receive copies of the confirmed settings, each
                            // saved under its own channel profile.
                            this.SetCHACHBScale(frm.TScaleConfig);
                        }
                        else
                        {
                            // The dialog's profile replaces the field before SetCHAScale runs,
                            // because SetCHAScale reads ScaleUnit from this field rather than from
                            // its config argument. SaveScale then persists the profile.
                            this.chaScaleConfig = frm.TScaleConfig;

                            this.SetCHAScale(true, this.chaScaleConfig);

                            this.chaScaleConfig.SaveScale();
                        }
                    }
                }
            }
        }

        private void OnCHBScaleItemClick(object sender, EventArgs e)
        {
            if (this.isCHBScaled)
            {
                this.SetCHBScale(false, null);
                if (ElectricitySettings.ElectricChannelsAttached)
                    this.SetCHAScale(false, null);
            }
            else
            {
                using (SetScaleForm frm = new SetScaleForm(this.electricity.CHB))
                {
                    this.chbScaleConfig = new ScaleProfile(this.electricity.CHB.Id, this.electricity.CHB.Name.TrimEnd(' ').Replace(" ", "_"));
                    frm.TScaleConfig = this.chbScaleConfig;

                    frm.Title = StringsManager.GetString("DRADETO_ElectricSettings_Scale");
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        if (ElectricitySettings.ElectricChannelsAttached)
                        {
                            this.SetCHACHBScale(frm.TScaleConfig);
                        }
                        else
                        {
                            this.chbScaleConfig = frm.TScaleConfig;

                            this.SetCHBScale(true, this.chbScaleConfig);

                            this.chbScaleConfig.SaveScale();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies range, decimals, unit and transfer function from the edited profile into fresh
        /// profiles for CHA and CHB. It applies scaling to both and then saves both with Save.
        /// </summary>
        private void SetCHACHBScale(ScaleProfile scaleConfig)
        {
            this.chaScaleConfig = new ScaleProfile(
                this.electricity.CHA.Id, 
                this.electricity.CHA.Name.TrimEnd(' ').Replace(" ", "_"));
            this.chbScaleConfig = new ScaleProfile(
                this.electricity.CHB.Id, 
                this.electricity.CHB.Name.TrimEnd(' ').Replace(" ", "_"));

            this.chaScaleConfig.ChannelLrv =
                this.chbScaleConfig.ChannelLrv = scaleConfig.ChannelLrv;
            this.chaScaleConfig.ChannelUrv =
                this.chbScaleConfig.ChannelUrv = scaleConfig.ChannelUrv;
            this.chaScaleConfig.ScaleDecimals =
                this.chbScaleConfig.ScaleDecimals = scaleConfig.ScaleDecimals;
            this.chaScaleConfig.ScaleLrv =
                this.chbScaleConfig.ScaleLrv = scaleConfig.ScaleLrv;
            this.chaScaleConfig.ScaleUnit =
                this.chbScaleConfig.ScaleUnit = scaleConfig.ScaleUnit;
            this.chaScaleConfig.ScaleUrv =
                this.chbScaleConfig.ScaleUrv = scaleConfig.ScaleUrv;
            this.chaScaleConfig.TransferFunc =
                this.chbScaleConfig.TransferFunc = scaleConfig.TransferFunc;

            this.SetCHAScale(true, this.chaScaleConfig);
            this.SetCHBScale(true, this.chbScaleConfig);

            this.chaScaleConfig.Save();
            this.chbScaleConfig.Save();
        }

        /// <summary>
        /// Sets the scale flag, passes the profile to Electricity.SetScale and rewires the unit
        /// label. When value is true, chaScaleConfig must already hold the profile, because the
        /// unit text is read from it.
        /// </summary>
        private void SetCHAScale(bool value, ScaleProfile config)
        {
            this.isCHAScaled = value;
            this.electricity.SetScale(this.electricity.CHA, value, config);
            if (value)
            {
                // Scaled: tapping the unit opens the scale editor instead of the temperature unit
                // editor. Both handlers are removed first, so only one is ever attached, and the
                // unit label widens to 100 pixels.
                this.lblCHAUnit.Tapped -= lblSystemUnits_Click;
                this.lblCHAUnit.Tapped -= lblCHAScaleUnit_Click;
                this.lblCHAUnit.Tapped += lblCHAScaleUnit_Click;
                this.lblCHAUnit.Width = 100;
            }
            else
            {
                // Unscaled: the width returns to 55, and the temperature editor is attached again
                // only for convertible temperature channels, as in CHA_OnConfigurationChanged.
                this.lblCHAUnit.Tapped -= lblCHAScaleUnit_Click;
                this.lblCHAUnit.Width = 55;

                //判断是否是温度
                lblCHAUnit.Tapped -= lblSystemUnits_Click;
                if (electricity.CHA is TemperatureSensorChannel)
                {
                    TemperatureSensorChannel channel = electricity.CHA as TemperatureSensorChannel;
                    if (channel.IsTemperatureConvertible)
                    {
                        lblCHAUnit.Tapped += new EventHandler(lblSystemUnits_Click);
                    }
                }
            }
            if (value)
            {
                // Scaled: the SV label is forced visible and shows the raw PV text, and the unit
                // label shows the scale unit or nothing. Unscaled restores the channel's SV
                // visibility, PV text and unit.
                this.CHAMenu.menuScaleItem.Image = ImagesManager.Menu_ScaleStop;
                this.lblCHASV.Visible = true;
                this.lblCHASV.Text = this.electricity.CHA.PVText;
                this.lblCHAUnit.Text = this.chaScaleConfig.ScaleUnit != null ?
                    this.chaScaleConfig.ScaleUnit : string.Empty;
            }
            else
            {
                this.CHAMenu.menuScaleItem.Image = ImagesManager.Menu_ScaleStart;
                this.lblCHASV.Visible = this.electricity.CHA.SVVisible;
                this.lblCHAPV.Text = this.electricity.CHA.PVText;
                this.lblCHAUnit.Text = this.electricity.CHA.UnitName;
            }

            // Only the count and the list are reset. Min, Max and Avg are overwritten by the next
            // sample through the count-zero branch of GetMinMaxAvg.
            this._AvgCHACount = 0;
            this._ColCHAList.Clear();
        }

        /// <summary>
        /// Does the same as SetCHAScale for CHB, and likewise reads the unit from chbScaleConfig
        /// rather than from config.
        /// </summary>
        private void SetCHBScale(bool value, ScaleProfile config)
        {
            this.isCHBScaled = value;
            this.electricity.SetScale(this.electricity.CHB, value, config);
            if (value)
            {
                this.lblCHBUnit.Tapped -= lblSystemUnits_Click;
                this.lblCHBUnit.Tapped -= lblCHBScaleUnit_Click;
                this.lblCHBUnit.Tapped += lblCHBScaleUnit_Click;
                this.lblCHBUnit.Width = 100;
            }
            else
            {
                this.lblCHBUnit.Tapped -= lblCHBScaleUnit_Click;
                this.lblCHBUnit.Width = 55;

                //判断是否是温度
                lblCHBUnit.Tapped -= lblSystemUnits_Click;
                if (electricity.CHB is TemperatureSensorChannel)
                {
                    TemperatureSensorChannel channel = electricity.CHB as TemperatureSensorChannel;
                    if (channel.IsTemperatureConvertible)
                    {
                        lblCHBUnit.Tapped += new EventHandler(lblSystemUnits_Click);
                    }
                }
            }
            if (value)
            {
                this.CHBMenu.menuScaleItem.Image = ImagesManager.Menu_ScaleStop;
                this.lblCHBSV.Visible = true;
                this.lblCHBSV.Text = this.electricity.CHB.PVText;
                this.lblCHBUnit.Text = this.chbScaleConfig.ScaleUnit;
            }
            else
            {
                this.CHBMenu.menuScaleItem.Image = ImagesManager.Menu_ScaleStart;
                this.lblCHBSV.Visible = this.electricity.CHB.SVVisible;
                this.lblCHBPV.Text = this.electricity.CHB.PVText;
                this.lblCHBUnit.Text = this.electricity.CHB.UnitName;
            }

            this._AvgCHBCount = 0;
            this._ColCHBList.Clear();
        }

        /// <summary>
        /// Edits the scale again while scaled, starting from the current profile. Statistics are
        /// cleared before the new scale is applied, and the profile is then saved with Save.
        /// </summary>
        private void lblCHAScaleUnit_Click(object sender, EventArgs e)
        {
            using (SetScaleForm frm = new SetScaleForm(this.electricity.CHA))
            {
                frm.TScaleConfig = this.chaScaleConfig;

                frm.Title = StringsManager.GetString("DRADETO_ElectricSettings_Scale");
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (ElectricitySettings.ElectricChannelsAttached)
                    {
                        this.SetCHACHBScale(frm.TScaleConfig);
                    }
                    else
                    {
                        this.chaScaleConfig = frm.TScaleConfig;

                        this._AvgCHACount = 0;
                        this.colCHA_Max = 0;
                        this.colCHA_Min = 0;
                        this.colCHA_Avg = 0;
                        this._ColCHAList.Clear();

                        this.SetCHAScale(true, this.chaScaleConfig);

                        this.chaScaleConfig.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as lblCHAScaleUnit_Click, for CHB and chbScaleConfig.
        /// </summary>
        private void lblCHBScaleUnit_Click(object sender, EventArgs e)
        {
            using (SetScaleForm frm = new SetScaleForm(this.electricity.CHB))
            {
                frm.TScaleConfig = this.chbScaleConfig;

                frm.Title = StringsManager.GetString("DRADETO_ElectricSettings_Scale");
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (ElectricitySettings.ElectricChannelsAttached)
                    {
                        this.SetCHACHBScale(frm.TScaleConfig);
                    }
                    else
                    {
                        this.chbScaleConfig = frm.TScaleConfig;

                        this._AvgCHBCount = 0;
                        this.colCHB_Max = 0;
                        this.colCHB_Min = 0;
                        this.colCHB_Avg = 0;
                        this._ColCHBList.Clear();

                        this.SetCHBScale(true, this.chbScaleConfig);

                        this.chbScaleConfig.Save();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// CHA is taken as an ElectricalHartChannel. OK from the polling form clears the unit and
        /// PV, shows the loading animation and starts reading the HART device. Any other result, or
        /// no hook, only restarts reading of the process info.
        /// </summary>
        private void OnCHAMenuSearchClick(object sender, EventArgs e)
        {
            ElectricalHartChannel ch = this.electricity.CHA as ElectricalHartChannel;

            if (ShowHartForms != null
                && DialogResult.OK == (DialogResult)ShowHartForms("PollingForm"))
            {
                this.lblCHAUnit.Text = string.Empty;

                this.lblCHAUnit.Text = string.Empty;
                this.lblCHAPV.Text = string.Empty;
                this.loadingBox.Visible = true;
                ch.StartToReadHart();
            }
            else
            {
                ch.StartToReadHartProcessInfo();
            }
        }

        /// <summary>
        /// Nothing happens while the HART device is disconnected. If the process info is
        /// initialised and an online device exposes a menu, the item list form is shown through the
        /// hook, and the info of CHA, and of CHB if HART, is read again. Every other outcome,
        /// including a caught exception, which is logged, ends with the error sound.
        /// </summary>
        private void OnCHAMenuSettingsClick(object sender, EventArgs e)
        {
            ElectricalHartChannel ch = this.electricity.CHA as ElectricalHartChannel;

            try
            {
                if (!ch.IsHartConnected)
                    return;

                if (ch.IsHartProcessInfoInitialled
                    && ch.HART.OnlineHartDDDevice != null
                    && ch.HART.OnlineHartDDDevice.Menu != null)
                {
                    if (ShowHartForms != null)
                    {
                        ShowHartForms("ItemList");
                        this.RefreshHartAInfo(ch);

                        if (this.electricity.CHB is ElectricalHartChannel)
                        {
                            this.RefreshHartBInfo(this.electricity.CHB as ElectricalHartChannel);
                        }
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteFatal(this.GetType(), ex.ToString());
            }

            Sound.Error();
        }

        /// <summary>
        /// Refreshes the CHA option text and restarts reading of the process info, but only while
        /// an online device is known.
        /// </summary>
        private void RefreshHartAInfo(ElectricalHartChannel channelA)
        {
            if (channelA.HART.OnlineHartDDDevice != null)
            {
                this.lblCHAOptions.Text = channelA.Name;
                channelA.StartToReadHartProcessInfo();
            }
        }

        /// <summary>
        /// The CHB option label becomes "Hart " followed by the text of the online device type, and
        /// the process info is then read again.
        /// </summary>
        private void RefreshHartBInfo(ElectricalHartChannel channelB)
        {
            if (channelB.HART.OnlineHartDDDevice != null)
            {
                this.lblCHBOptions.Text = string.Format(
                    "Hart {0}", 
                    channelB.HART.OnlineHartDDDevice.DeviceType);
                channelB.StartToReadHartProcessInfo();
            }
        }

        /// <summary>
        /// Uses the same guards as the settings handler, with the service form. Afterwards the CHA
        /// process info is read again, and CHB is refreshed if it is HART. Exceptions are swallowed
        /// without logging before the error sound.
        /// </summary>
        private void OnCHAMenuServiceClick(object sender, EventArgs e)
        {
            ElectricalHartChannel ch = this.electricity.CHA as ElectricalHartChannel;

            try
            {
                if (!ch.IsHartConnected)
                    return;

                if (ch.IsHartProcessInfoInitialled
                    && ch.HART.OnlineHartDDDevice != null
                    && ch.HART.OnlineHartDDDevice.Menu != null)
                {
                    if (ShowHartForms != null)
                    {
                        ShowHartForms("ServiceForm");
                        ch.StartToReadHartProcessInfo();

                        if (this.electricity.CHB is ElectricalHartChannel)
                        {
                            this.RefreshHartBInfo(this.electricity.CHB as ElectricalHartChannel);
                        }
                    }
                    return;
                }

            }
            catch
            {
            }

            Sound.Error();
        }

        /// <summary>
        /// The process form returns the chosen process item as a string, which SetProccessItem
        /// applies. A null result only restarts reading of the process info. CHB is refreshed if it
        /// is HART, even when no hook is set.
        /// </summary>
        private void OnCHAMenuProcessClick(object sender, EventArgs e)
        {
            ElectricalHartChannel ch = this.electricity.CHA as ElectricalHartChannel;

            try
            {
                if (!ch.IsHartConnected)
                    return;

                if (ch.IsHartProcessInfoInitialled
                    && ch.HART.OnlineHartDDDevice != null
                    && ch.HART.OnlineHartDDDevice.Menu != null)
                {
                    string v = string.Empty;
                    if (ShowHartForms != null)
                    {
                        object result = ShowHartForms("ProcessForm");
                        if (result != null)
                        {
                            v = (string)result;
                            ch.SetProccessItem(v);
                        }
                        else
                        {
                            ch.StartToReadHartProcessInfo();
                        }
                    }

                    if (this.electricity.CHB is ElectricalHartChannel)
                    {
                        this.RefreshHartBInfo(this.electricity.CHB as ElectricalHartChannel);
                    }

                    return;

                }
            }
            catch 
            {
            }

            Sound.Error();
        }

        /// <summary>
        /// Before connecting, the current process item is kept in PreProcessItem and set to None,
        /// and AsyncHartWorker's list is cleared. Every exit that does not show the form restores
        /// the saved item.
        /// </summary>
        private void OnCHAMenuHartCommunicatorClick(object sender, EventArgs e)
        {
            ElectricalHartChannel ch = this.electricity.CHA as ElectricalHartChannel;
            ch.PreProcessItem = ch.ProccessItem;
            ch.SetProccessItem(HartProcessItem.None);

            try
            {
                AsyncHartWorker.Entity.ClearList();

                if (!ch.IsHartConnected)
                {
                    ch.SetProccessItem(ch.PreProcessItem);
                    return;
                }

                // The device is polled again at its polling address. If nothing answers, or the
                // identity differs from the known device, the user is told to reconnect, and the
                // channel restarts polling and reading before the saved item is restored.
                if (ch.HART.OnlineHartDDDevice != null)
                {
                    HartUniversalDevice tmp = 
                        ch.HART.StartPolling(ch.HART.OnlineHartDDDevice.PollingAddress);
                    if (tmp == null
                        || !tmp.IdentifierInfo.IsEqual(ch.HART.OnlineHartDDDevice.IdentifierInfo))
                    {
                        DRADETO.Core.Sound.Error();

                        IMessageBox.Show(
                            StringsManager.GetString("SDC_Device_Reconnect_Message"),
                            StringsManager.GetString("SDC_Device_Reconnect_Title"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);

                        ch.HART.OnlineHartDDDevice.ClearParamStatus();
                        ch.FreshProccessInfo();
                        ch.StartToPollDevice();

                        ch.RestartToReadHart();
                        ch.SetProccessItem(ch.PreProcessItem);
                        return;
                    }

                    // HART reading is paused before ConnectToSDC. When SDC is ready its form is
                    // shown and the process item stays None. Otherwise the item is restored and
                    // the error sound plays.
                    ch.PauseToReadHart();
                    ch.ConnectToSDC();
                    if (ch.IsSDCReady)
                    {
                        ch.ShowSDCForm();
                    }
                    else
                    {
                        ch.SetProccessItem(ch.PreProcessItem);

                        DRADETO.Core.Sound.Error();
                    }

                    return;
                }

                // With no online device, the item is restored and control falls through to the
                // error sound, as it also does after a logged exception.
                ch.SetProccessItem(ch.PreProcessItem);
            }
            catch (Exception ex)
            {
                LogHelper.WriteInfo(this.GetType(),
                    string.Format("OnCHAMenuHartCommunicator got exception {0}", ex.ToString()));
                ch.SetProccessItem(ch.PreProcessItem);
            }

            DRADETO.Core.Sound.Error();
        }


        #endregion

        #endregion

    }
}
