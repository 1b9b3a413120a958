/*
 * Lets the user edit an electric channel configuration, a stability tolerance and a stability time
 * in a scrolling list, and hands the results back through public properties once the bottom button
 * sets the dialog result to OK. The constructor builds a working ElectricConfig from the one
 * passed in, then InitialElectricConfig and Relayout run in that order. InitialElectricConfig
 * decides per channel whether range rows apply and loads those ranges from the profile. Relayout
 * stacks the visible rows and sets the scroll range. The attach option and the channel rows rerun
 * both methods whenever they change a channel. The range, tolerance and time rows edit single
 * values in place and only update their own row text.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.UI.Base;
using DRADETO.Core.Module;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Core.Settings;
using DRADETO.UI.Base.Main.ElectricChannels;
using DRADETO.Module.Electric;
using TempController = DRADETO.Module.Controller.Controller;

using SelreFen.Application.Core;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    public partial class ElectricConfigForm : ucForm
    {
        /// <summary>
        /// Profile holding the per-channel measure and scale ranges that InitialElectricConfig
        /// loads from; it must be set before that method first runs in the constructor.
        /// </summary>
        private TemControlDataLoggingProfile _settingProfile = null;
        /// <summary>
        /// Working configuration built from the caller's ElectricConfig in the constructor; every
        /// handler reads and writes this object, and the caller gets it back through
        /// ElectricConfigration.
        /// </summary>
        private ElectricConfig _electricConfigration;
        /// <summary>
        /// Read by the caller after the dialog returns OK to get the edited channels, attach mode
        /// and ranges.
        /// </summary>
        public ElectricConfig ElectricConfigration
        {
            get { return _electricConfigration; }
            set { _electricConfigration = value; }
        }
        /// <summary>
        /// The default is replaced by the constructor argument; it is shown and edited rounded to
        /// ElectricitySettings.CHTemperatureResolution decimals.
        /// </summary>
        private double _stableTolerance = 0.15;
        public double StableTolerance
        {
            get { return _stableTolerance; }
            set { _stableTolerance = value; }
        }

        /// <summary>
        /// Shown with a "min" suffix; the stability time dialog limits it to whole values from 1 to
        /// 60.
        /// </summary>
        private int _stableTime = 1;
        public int StableTime
        {
            get { return _stableTime; }
            set { _stableTime = value; }
        }

        /// <summary>
        /// InitializeComponent must run first because every later line touches the designer-created
        /// controls. Option images and count are set before InitialElectricConfig and Relayout,
        /// since Relayout selects an option index.
        /// </summary>
        public ElectricConfigForm(TemControlDataLoggingProfile settings, ElectricConfig electricConfig, double stableTolerance, int stableTime)
        {
            InitializeComponent();
            SuspendLayout();
            lblCH1.Transparent = lblCH2.Transparent = false;
            lblCH1.BackColor = lblCH2.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblCH1.ForeColor = lblCH2.ForeColor = ThemesManager.Theme.LableTitleForeColor;
            // With DialogResult None, tapping the bottom button does not set a result by itself;
            // BottomButton_Click sets OK on the form instead.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);

            _settingProfile = settings;
            _electricConfigration = new ElectricConfig(electricConfig);
            _stableTolerance = stableTolerance;
            _stableTime = stableTime;

            // Index 0 is the attached choice and index 1 the unattached one, matching how Relayout
            // selects the index and how the change handler reads it back.
            liChannelAttachableOptions.OptionImages = new Image[] { ImagesManager.Ch_Attached, ImagesManager.Ch_UnAttached };
            liChannelAttachableOptions.OptionCount = 2;
            // Must come before Relayout, which reads IsCh1Scale, IsCh2Scale and the range values
            // that this call fills in.
            InitialElectricConfig();
            Relayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Places rows top to bottom by adding each visible row's height to nextTop, so the order
        /// of the assignments is the on-screen order. The start is the negative scroll position, so
        /// rows keep their place in the scrolled view: at position 100 the first row goes to -100
        /// and, being 55 high, the next goes to -45.
        /// </summary>
        private void Relayout(bool performLayout)
        {
            SuspendLayout();
            int nextTop = -pnlList.GetScrollInfo().nPos;

            // Attached mode shows one combined channel row, hides the CH2 row, and never shows the
            // CH2 range section because CH2 mirrors CH1.
            if (_electricConfigration.IsAttached)
            {
                liChannelAttachableOptions.Top = nextTop;
                liChannelAttachableOptions.SelectedIndex = 0;
                nextTop += liChannelAttachableOptions.Height;

                liCH1.Top = nextTop;
                // The same liCH1 row is reused with a combined heading; the unattached branch
                // switches it back to the CH1 heading.
                liCH1.HeadText = StringsManager.GetString("DRADETO_Electricity_Settings_CH12Items");
                // The draw handler is assigned on every layout pass; it paints the channel icon
                // and parameters over the row's tail area.
                liCH1.OnDrawItem = new ucListItem.OnDrawItemHandler(liCH1_OnDrawItem);
                nextTop += liCH1.Height;
                liCH2.Visible = false;

                liStabilityTolerance.Top = nextTop;
                // Rounded to the temperature resolution before display, so a tolerance of 0.1549
                // with a resolution of 2 shows as "±0.15".
                liStabilityTolerance.TailText = string.Format("±{0}", Math.Round(_stableTolerance, ElectricitySettings.CHTemperatureResolution));
                nextTop += liStabilityTolerance.Height;
                liStabilityTime.Top = nextTop;
                liStabilityTime.TailText = _stableTime.ToString();
                liStabilityTime.TailAdditionalText = "min";
                nextTop += liStabilityTime.Height;

                // The range section appears only for channels that InitialElectricConfig marked as
                // needing a scale; the extra 5 pixels separate it from the stability rows.
                if (_electricConfigration.IsCh1Scale)
                {
                    nextTop += 5;
                    lblCH1.Top = nextTop;
                    lblCH1.Visible = true;
                    nextTop += lblCH1.Height;
                    liCH1MeasureRange.Top = nextTop;
                    liCH1MeasureRange.Visible = true;
                    // Measure range is shown in the channel's own unit, while the scale range
                    // below uses the system temperature unit.
                    liCH1MeasureRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch1Lrv, _electricConfigration.Ch1Urv, _electricConfigration.Ch1.Unit.Name);
                    nextTop += liCH1MeasureRange.Height;
                    liCH1ScaleRange.Top = nextTop;
                    liCH1ScaleRange.Visible = true;
                    liCH1ScaleRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch1ScaleLrv, _electricConfigration.Ch1ScaleUrv, SystemSettings.SystemTemperatureUnit);
                    nextTop += liCH1ScaleRange.Height;
                }
                else
                {
                    lblCH1.Visible = false;
                    liCH1MeasureRange.Visible = false;
                    liCH1ScaleRange.Visible = false;
                }

                // Hidden whatever the flags, since in attached mode the CH2 ranges are copies of
                // CH1's.
                lblCH2.Visible = liCH2MeasureRange.Visible = liCH2ScaleRange.Visible = false;
            }
            else
            {
                // Unattached mode lists CH1 and CH2 as separate rows, each followed later by its
                // own optional range section.
                liChannelAttachableOptions.Top = nextTop;
                liChannelAttachableOptions.SelectedIndex = 1;
                nextTop += liChannelAttachableOptions.Height;

                liCH1.Top = nextTop;
                liCH1.HeadText = StringsManager.GetString("DRADETO_Electricity_Settings_CH1Item");
                liCH1.OnDrawItem = new ucListItem.OnDrawItemHandler(liCH1_OnDrawItem);
                nextTop += liCH1.Height;
                liCH2.Top = nextTop;
                liCH2.Visible = true;
                // CH2 gets its draw handler only here because the row is hidden in attached mode.
                liCH2.OnDrawItem = new ucListItem.OnDrawItemHandler(liCH2_OnDrawItem);
                nextTop += liCH2.Height;

                liStabilityTolerance.Top = nextTop;
                liStabilityTolerance.TailText = string.Format("±{0}", Math.Round(_stableTolerance, ElectricitySettings.CHTemperatureResolution));
                nextTop += liStabilityTolerance.Height;
                liStabilityTime.Top = nextTop;
                liStabilityTime.TailText = _stableTime.ToString();
                liStabilityTime.TailAdditionalText = "min";
                nextTop += liStabilityTime.Height;

                if (_electricConfigration.IsCh1Scale)
                {
                    nextTop += 5;
                    lblCH1.Top = nextTop;
                    lblCH1.Visible = true;
                    nextTop += lblCH1.Height;
                    liCH1MeasureRange.Top = nextTop;
                    liCH1MeasureRange.Visible = true;
                    liCH1MeasureRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch1Lrv, _electricConfigration.Ch1Urv, _electricConfigration.Ch1.Unit.Name);
                    nextTop += liCH1MeasureRange.Height;
                    liCH1ScaleRange.Top = nextTop;
                    liCH1ScaleRange.Visible = true;
                    liCH1ScaleRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch1ScaleLrv, _electricConfigration.Ch1ScaleUrv, SystemSettings.SystemTemperatureUnit);
                    nextTop += liCH1ScaleRange.Height;
                }
                else
                {
                    lblCH1.Visible = false;
                    liCH1MeasureRange.Visible = false;
                    liCH1ScaleRange.Visible = false;
                }

                // Same pattern as the CH1 section, placed after it so it moves down when CH1's
                // section is shown.
                if (_electricConfigration.IsCh2Scale)
                {
                    nextTop += 5;
                    lblCH2.Top = nextTop;
                    lblCH2.Visible = true;
                    nextTop += lblCH2.Height;
                    liCH2MeasureRange.Top = nextTop;
                    liCH2MeasureRange.Visible = true;
                    liCH2MeasureRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch2Lrv, _electricConfigration.Ch2Urv, _electricConfigration.Ch2.Unit.Name);
                    nextTop += liCH2MeasureRange.Height;
                    liCH2ScaleRange.Top = nextTop;
                    liCH2ScaleRange.Visible = true;
                    liCH2ScaleRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch2ScaleLrv, _electricConfigration.Ch2ScaleUrv, SystemSettings.SystemTemperatureUnit);
                    nextTop += liCH2ScaleRange.Height;
                }
                else
                {
                    lblCH2.Visible = false;
                    liCH2MeasureRange.Visible = false;
                    liCH2ScaleRange.Visible = false;
                }
            }

            // The scroll range is set from the laid-out height. The page size is the panel height
            // and the maximum is the full height of the rows, measured from the top of the list.
            // The position is kept, as the rows were placed at -position.
            int pos = pnlList.GetScrollInfo().nPos;
            // With position 100 and rows ending at nextTop 500, the content height is 600 and the
            // position stays 100.
            pnlList.SetScrollInfo(new SelreFen.OS.SCROLLINFO(pos, pnlList.Height, 0, nextTop + pos));

            // The constructor passes false because its own ResumeLayout follows; event handlers
            // pass true so the moved rows are laid out at once.
            ResumeLayout(performLayout);
        }

        /// <summary>
        /// Sets IsCh1Scale and IsCh2Scale and, for scaled channels, reloads measure and scale
        /// ranges from the profile. Because it reloads every time, ranges typed in earlier through
        /// the range rows are replaced whenever a channel or the attach option changes.
        /// </summary>
        private void InitialElectricConfig()
        {
            ElectricalChannelItem ch1ID = _electricConfigration.Ch1.Item;
            ElectricalChannelItem ch2ID = _electricConfigration.Ch2.Item;
            // A channel needs a scale when it is not a temperature sensor channel that reports
            // IsTemperatureConvertible and it is not CHA_None; an mA channel qualifies, for
            // example.
            if ((!(_electricConfigration.Ch1 is TemperatureSensorChannel && (_electricConfigration.Ch1 as TemperatureSensorChannel).IsTemperatureConvertible))
                && (_electricConfigration.Ch1 != ElectricalChannel.CHA_None))
            {
                _electricConfigration.IsCh1Scale = true;
                // Only mA, Volt, mV and Ohm load ranges; for any other item the flag is still set
                // true but the existing range values are left unchanged.
                if (ch1ID == ElectricalChannelItem.mA)
                {
                    _electricConfigration.Ch1Lrv = _settingProfile.Ch1Info.MALrv;
                    _electricConfigration.Ch1Urv = _settingProfile.Ch1Info.MAUrv;
                    // Profile scale limits are in Celsius and are converted to the system
                    // temperature unit, the unit the scale rows display and edit.
                    _electricConfigration.Ch1ScaleLrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch1Info.MAScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _electricConfigration.Ch1ScaleUrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch1Info.MAScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (ch1ID == ElectricalChannelItem.Volt)
                {
                    _electricConfigration.Ch1Lrv = _settingProfile.Ch1Info.VLrv;
                    _electricConfigration.Ch1Urv = _settingProfile.Ch1Info.VUrv;
                    _electricConfigration.Ch1ScaleLrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch1Info.VScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _electricConfigration.Ch1ScaleUrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch1Info.VScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (ch1ID == ElectricalChannelItem.mV)
                {
                    _electricConfigration.Ch1Lrv = _settingProfile.Ch1Info.MVLrv;
                    _electricConfigration.Ch1Urv = _settingProfile.Ch1Info.MVUrv;
                    _electricConfigration.Ch1ScaleLrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch1Info.MVScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _electricConfigration.Ch1ScaleUrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch1Info.MVScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (ch1ID == ElectricalChannelItem.Ohm)
                {
                    _electricConfigration.Ch1Lrv = _settingProfile.Ch1Info.OmLrv;
                    _electricConfigration.Ch1Urv = _settingProfile.Ch1Info.OmUrv;
                    _electricConfigration.Ch1ScaleLrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch1Info.OmScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _electricConfigration.Ch1ScaleUrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch1Info.OmScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
            }
            else
            {
                _electricConfigration.IsCh1Scale = false;
            }

            // In attached mode CH2 follows CH1: it takes CH1's item, scale flag and ranges, and
            // any separate CH2 choice is overwritten.
            if (_electricConfigration.IsAttached)
            {
                _electricConfigration.IsCh2Scale = _electricConfigration.IsCh1Scale;
                ch2ID = ch1ID;
                // An item value of -1 maps to CHB_None; any other item becomes the channel of that
                // item in the Ch2 group.
                _electricConfigration.Ch2 = (int)ch2ID == -1 ?
                    ElectricalChannel.CHB_None :
                    ElectricalChannel.GetChannel(ch2ID, DRADETO.Module.Electric.Enums.ChannelGroup.Ch2);
                if (_electricConfigration.IsCh2Scale)
                {
                    // Copies the already converted CH1 values, so no second Celsius conversion is
                    // applied.
                    _electricConfigration.Ch2Lrv = _electricConfigration.Ch1Lrv;
                    _electricConfigration.Ch2Urv = _electricConfigration.Ch1Urv;
                    _electricConfigration.Ch2ScaleLrv = _electricConfigration.Ch1ScaleLrv;
                    _electricConfigration.Ch2ScaleUrv = _electricConfigration.Ch1ScaleUrv;
                }
            }
            else
            {
                // Unattached CH2 follows the same rule as CH1 but reads from Ch2Info and compares
                // against CHB_None.
                if ((!(_electricConfigration.Ch2 is TemperatureSensorChannel && (_electricConfigration.Ch2 as TemperatureSensorChannel).IsTemperatureConvertible))
                        && (_electricConfigration.Ch2 != ElectricalChannel.CHB_None))
                {
                    _electricConfigration.IsCh2Scale = true;
                    if (ch2ID == ElectricalChannelItem.mA)
                    {
                        _electricConfigration.Ch2Lrv = _settingProfile.Ch2Info.MALrv;
                        _electricConfigration.Ch2Urv = _settingProfile.Ch2Info.MAUrv;
                        _electricConfigration.Ch2ScaleLrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch2Info.MAScaleLrv, SystemSettings.SystemTemperatureUnit);
                        _electricConfigration.Ch2ScaleUrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch2Info.MAScaleUrv, SystemSettings.SystemTemperatureUnit);
                    }
                    else if (ch2ID == ElectricalChannelItem.Volt)
                    {
                        _electricConfigration.Ch2Lrv = _settingProfile.Ch2Info.VLrv;
                        _electricConfigration.Ch2Urv = _settingProfile.Ch2Info.VUrv;
                        _electricConfigration.Ch2ScaleLrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch2Info.VScaleLrv, SystemSettings.SystemTemperatureUnit);
                        _electricConfigration.Ch2ScaleUrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch2Info.VScaleUrv, SystemSettings.SystemTemperatureUnit);
                    }
                    else if (ch2ID == ElectricalChannelItem.mV)
                    {
                        _electricConfigration.Ch2Lrv = _settingProfile.Ch2Info.MVLrv;
                        _electricConfigration.Ch2Urv = _settingProfile.Ch2Info.MVUrv;
                        _electricConfigration.Ch2ScaleLrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch2Info.MVScaleLrv, SystemSettings.SystemTemperatureUnit);
                        _electricConfigration.Ch2ScaleUrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch2Info.MVScaleUrv, SystemSettings.SystemTemperatureUnit);
                    }
                    else if (ch2ID == ElectricalChannelItem.Ohm)
                    {
                        _electricConfigration.Ch2Lrv = _settingProfile.Ch2Info.OmLrv;
                        _electricConfigration.Ch2Urv = _settingProfile.Ch2Info.OmUrv;
                        _electricConfigration.Ch2ScaleLrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch2Info.OmScaleLrv, SystemSettings.SystemTemperatureUnit);
                        _electricConfigration.Ch2ScaleUrv = SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(_settingProfile.Ch2Info.OmScaleUrv, SystemSettings.SystemTemperatureUnit);
                    }
                }
                else
                {
                    _electricConfigration.IsCh2Scale = false;
                }
            }
        }

        /// <summary>
        /// Setting the form's result to OK is how the caller learns the edits should be kept; the
        /// values themselves stay in the fields and properties.
        /// </summary>
        private void BottomButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Lets the list item draw its head, then overlays the channel icon and parameter text for
        /// CH1 with parameter info turned on.
        /// </summary>
        private void liCH1_OnDrawItem(ucListItem listItem, Graphics g)
        {
            listItem.OnDrawListHead(g);
            DrawItemTailText(listItem, g, _electricConfigration.Ch1, _electricConfigration.Ch1.ChannelParams, true);
        }

        private void liCH2_OnDrawItem(ucListItem listItem, Graphics g)
        {
            // 繪製Item標題。
            listItem.OnDrawListHead(g);
            // Same as the CH1 handler but for Ch2 and its parameters.
            DrawItemTailText(listItem, g, _electricConfigration.Ch2, _electricConfigration.Ch2.ChannelParams, true);
        }

        /// <summary>
        /// Internal and static so other code in the assembly can draw a channel tail the same way.
        /// The icon is drawn 33 by 30 with its left edge at listItem.Right minus 12 minus the icon
        /// width, so with Right 535 it starts at x 490. Its source rectangle is the whole small
        /// image.
        /// </summary>
        internal static void DrawItemTailText(ucListItem listItem, Graphics g, ElectricalChannel ch, DRADETO.Module.Electric.Parameters.ElectricChannelParams chParams, bool bShowParamsInfo)
        {
            Image _smallImage = ch.SmallImage;
            String _paramsText = chParams.ToString();
            int ICONHeight = 30, ICONWidth = 33;
            // With no parameter text, or with parameter info turned off, only the icon is drawn,
            // centred vertically: for a 55 high item the top is (55 - 30) / 2 = 12.
            if (string.IsNullOrEmpty(_paramsText) || !bShowParamsInfo)
            {
                // Draw Small Icon Image.
                GraphicsHelper.DrawImageWithDefaultColorKey(g,
                _smallImage,
                new Rectangle(listItem.Right - 12 - ICONWidth, (listItem.Height - ICONHeight) / 2, ICONWidth, ICONHeight),
                new Rectangle(0, 0, _smallImage.Width, _smallImage.Height));
            }
            else
            {
                // Draw Small Icon Image.
                GraphicsHelper.DrawImageWithDefaultColorKey(g,
                _smallImage,
                new Rectangle(listItem.Right - 12 - ICONWidth, 2, ICONWidth, ICONHeight),
                new Rectangle(0, 0, _smallImage.Width, _smallImage.Height));
                // Draw Additional Text.
                Font additionalTextFont = new Font(listItem.TextFont.Name, 13.0f, FontStyle.Bold);
                // The parameter text goes in a right-aligned strip below the icon, from y 32 down
                // to the bottom, which is 23 pixels on a 55 high item.
                GraphicsHelper.DrawString(g,
                    _paramsText,
                    additionalTextFont,
                    listItem.TailTextColor,
                    new Rectangle(0, ICONHeight + 2, listItem.Width, listItem.Height - (ICONHeight + 2)),
                    Alignment.VCenter | Alignment.Right,
                    true);
                // The font is created on every draw, so it is disposed here once the text is
                // drawn.
                additionalTextFont.Dispose();
            }
        }

        /// <summary>
        /// Index 0 means attached. The ranges are then reloaded and the rows relaid, since attach
        /// mode changes which rows exist and what CH2 holds.
        /// </summary>
        private void liChannelAttachableOptions_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            _electricConfigration.IsAttached = liChannelAttachableOptions.SelectedIndex == 0 ? true : false;
            InitialElectricConfig();
            Relayout(true);
        }

        private void liCH1_Tapped(object sender, EventArgs e)
        {
            // Opens the channel editor on the current CH1 channel and its parameters; on OK both
            // are replaced, the ranges are reloaded from the profile, and the layout is rebuilt
            // because the scale section may appear or vanish.
            using (ElectricChannelSettingForm efrm = new ElectricChannelSettingForm(_electricConfigration.IsAttached, _electricConfigration.Ch1, _electricConfigration.Ch1.ChannelParams, true))
            {
                if (efrm.ShowDialog() == DialogResult.OK)
                {
                    _electricConfigration.Ch1 = efrm.CH;
                    _electricConfigration.Ch1.ChannelParams = efrm.CHParams;
                    liCH1.Invalidate();
                    InitialElectricConfig();
                    Relayout(true);
                }
            }
        }

        private void liCH2_Tapped(object sender, EventArgs e)
        {
            // Same flow as the CH1 tap, but it edits and replaces CH2.
            using (ElectricChannelSettingForm efrm = new ElectricChannelSettingForm(_electricConfigration.IsAttached, _electricConfigration.Ch2, _electricConfigration.Ch2.ChannelParams, true))
            {
                if (efrm.ShowDialog() == DialogResult.OK)
                {
                    _electricConfigration.Ch2 = efrm.CH;
                    _electricConfigration.Ch2.ChannelParams = efrm.CHParams;
                    liCH2.Invalidate();
                    InitialElectricConfig();
                    Relayout(true);
                }
            }
        }

        /// <summary>
        /// Limits come from the channel's own LRV and URV, and the message shows them rounded to
        /// the channel's decimals. On OK only this row's text changes, since the row heights and
        /// positions stay the same.
        /// </summary>
        private void liCH1MeasureRange_Tapped(object sender, EventArgs e)
        {
            using (NumericRangeBox nrb = new NumericRangeBox())
            {
                nrb.Title = liCH1MeasureRange.HeadText;
                nrb.LowLimit = _electricConfigration.Ch1.LRV;
                nrb.HighLimit = _electricConfigration.Ch1.URV;
                nrb.Unit = _electricConfigration.Ch1.Unit;
                nrb.Message = string.Format("({0} ~ {1}) {2}", Math.Round(_electricConfigration.Ch1.LRV, _electricConfigration.Ch1.Decimals), Math.Round(_electricConfigration.Ch1.URV, _electricConfigration.Ch1.Decimals), _electricConfigration.Ch1.Unit.Name);
                nrb.Lower = _electricConfigration.Ch1Lrv;
                nrb.Upper = _electricConfigration.Ch1Urv;
                if (nrb.ShowDialog() == DialogResult.OK)
                {
                    _electricConfigration.Ch1Lrv = nrb.Lower;
                    _electricConfigration.Ch1Urv = nrb.Upper;
                    liCH1MeasureRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch1Lrv, _electricConfigration.Ch1Urv, _electricConfigration.Ch1.Unit.Name);
                }
            }
        }

        /// <summary>
        /// Scale range limits, unit and message come from the temperature controller entity rather
        /// than from the channel; the edited values go into the CH1 scale fields.
        /// </summary>
        private void liCH1ScaleRange_Tapped(object sender, EventArgs e)
        {
            using (NumericRangeBox nrb = new NumericRangeBox())
            {
                nrb.Title = liCH1ScaleRange.HeadText;
                nrb.LowLimit = TempController.Entity.LRV;
                nrb.HighLimit = TempController.Entity.URV;
                nrb.Unit = TempController.Entity.Unit;
                nrb.Message = string.Format("({0} ~ {1}) {2}", Math.Round(TempController.Entity.LRV, TempController.Entity.Decimals), Math.Round(TempController.Entity.URV, TempController.Entity.Decimals), TempController.Entity.Unit.Name);
                nrb.Lower = _electricConfigration.Ch1ScaleLrv;
                nrb.Upper = _electricConfigration.Ch1ScaleUrv;
                if (nrb.ShowDialog() == DialogResult.OK)
                {
                    _electricConfigration.Ch1ScaleLrv = nrb.Lower;
                    _electricConfigration.Ch1ScaleUrv = nrb.Upper;
                    liCH1ScaleRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch1ScaleLrv, _electricConfigration.Ch1ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
            }
        }

        /// <summary>
        /// CH2 version of the measure range edit, bounded by CH2's LRV and URV.
        /// </summary>
        private void liCH2MeasureRange_Tapped(object sender, EventArgs e)
        {
            using (NumericRangeBox nrb = new NumericRangeBox())
            {
                nrb.Title = liCH2MeasureRange.HeadText;
                nrb.LowLimit = _electricConfigration.Ch2.LRV;
                nrb.HighLimit = _electricConfigration.Ch2.URV;
                nrb.Unit = _electricConfigration.Ch2.Unit;
                nrb.Message = string.Format("({0} ~ {1}) {2}", Math.Round(_electricConfigration.Ch2.LRV, _electricConfigration.Ch2.Decimals), Math.Round(_electricConfigration.Ch2.URV, _electricConfigration.Ch2.Decimals), _electricConfigration.Ch2.Unit.Name);
                nrb.Lower = _electricConfigration.Ch2Lrv;
                nrb.Upper = _electricConfigration.Ch2Urv;
                if (nrb.ShowDialog() == DialogResult.OK)
                {
                    _electricConfigration.Ch2Lrv = nrb.Lower;
                    _electricConfigration.Ch2Urv = nrb.Upper;
                    liCH2MeasureRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch2Lrv, _electricConfigration.Ch2Urv, _electricConfigration.Ch2.Unit.Name);
                }
            }
        }

        /// <summary>
        /// CH2 version of the scale range edit, bounded by the temperature controller entity.
        /// </summary>
        private void liCH2ScaleRange_Tapped(object sender, EventArgs e)
        {
            using (NumericRangeBox nrb = new NumericRangeBox())
            {
                nrb.Title = liCH2ScaleRange.HeadText;
                nrb.LowLimit = TempController.Entity.LRV;
                nrb.HighLimit = TempController.Entity.URV;
                nrb.Unit = TempController.Entity.Unit;
                nrb.Message = string.Format("({0} ~ {1}) {2}", Math.Round(TempController.Entity.LRV, TempController.Entity.Decimals), Math.Round(TempController.Entity.URV, TempController.Entity.Decimals), TempController.Entity.Unit.Name);
                nrb.Lower = _electricConfigration.Ch2ScaleLrv;
                nrb.Upper = _electricConfigration.Ch2ScaleUrv;
                if (nrb.ShowDialog() == DialogResult.OK)
                {
                    _electricConfigration.Ch2ScaleLrv = nrb.Lower;
                    _electricConfigration.Ch2ScaleUrv = nrb.Upper;
                    liCH2ScaleRange.TailText = string.Format("({0}~{1}){2}", _electricConfigration.Ch2ScaleLrv, _electricConfigration.Ch2ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
            }
        }

        /// <summary>
        /// The box opens on the tolerance rounded to the temperature resolution and keeps that many
        /// decimals. Its lower bound is 0.005 Celsius passed through ConvertDiffFromCelsius into
        /// the system unit, and the message shows that bound with the unit name.
        /// </summary>
        private void liStabilityTolerance_Tapped(object sender, EventArgs e)
        {
            using (NumericBox nb = new NumericBox())
            {
                nb.Value = Math.Round(_stableTolerance, ElectricitySettings.CHTemperatureResolution);
                nb.Decimals = ElectricitySettings.CHTemperatureResolution;
                nb.Title = liStabilityTolerance.HeadText;
                nb.LowLimit = SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(0.005, SystemSettings.SystemTemperatureUnit);
                nb.TextSelected = true;
                nb.Message = string.Format(">={0}{1}", nb.LowLimit, SystemSettings.SystemTemperatureUnit.Name);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    _stableTolerance = nb.Value;
                    // The row takes the box's own formatted text instead of reformatting with the
                    // "±" prefix used by Relayout.
                    liStabilityTolerance.TailText = nb.ValueText;
                }
            }
        }

        /// <summary>
        /// Edits whole minutes from 1 to 60 in a clock-style box. The message reuses the row's
        /// "min" suffix, and the result is cast to int before it is stored.
        /// </summary>
        private void liStabilityTime_Tapped(object sender, EventArgs e)
        {
            using (NumericBox nb = new NumericBox())
            {
                nb.Style = TextStyle.Clock;
                nb.Value = _stableTime;
                nb.Decimals = 0;
                nb.LowLimit = 1;
                nb.HighLimit = 60;
                nb.TextSelected = true;
                nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit, nb.HighLimit, liStabilityTime.TailAdditionalText);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    _stableTime = (int)nb.Value;
                    liStabilityTime.TailText = nb.ValueText;
                }
            }
        }
    }
}
