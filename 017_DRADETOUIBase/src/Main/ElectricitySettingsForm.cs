/*
 * Shows a settings dialog for the electric channels, the sensor temperature options and the mA/V
 * display resolution. The constructor copies the current values into pending fields and binds them
 * to list rows. Each tapped row opens a sub-dialog that updates only those fields, except the two
 * resolution rows, which also push decimal counts to the live Electricity entity straight away.
 * RelayOut stacks the visible rows by hand and sets the scroll range. The bottom button commits
 * everything: it resolves CH2 from the attach mode, reloads the channels if they changed, and
 * writes the settings only if that load succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;

using DRADETO.Core.Settings;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Base.Main.ElectricChannels;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Conversion;

namespace DRADETO.UI.Base.Main
{
    public class ElectricitySettingsForm : DRADETO.Windows.Forms.ucForm
    {
        /// <summary>
        /// Snapshot of the shared entity taken at construction; the commit compares the pending
        /// channels against its CHA and CHB to decide whether a reload is needed.
        /// </summary>
        private Electricity _Electricity = Electricity.Entity;

        /// <summary>
        /// Option texts for the resolution picker; a stored resolution value is an index into this
        /// array, and ShowResolutionForm finds the current index by matching a row's tail text
        /// against these strings.
        /// </summary>
        private static readonly string[] TemperatureResolutions = new string[] { "1", "0.1", "0.01" };
        private int _TemperatureResolution = 0; //0:= 1  1:= 0.1  2:= 0.01
        private static readonly string[] CurrentVoltageResolutions = new string[] { "1", "0.1", "0.01", "0.001", "0.0001" };
        private int _CurrentVoltageResolution = 0; //0:= 1  1:= 0.1  2:= 0.01   3 := 0.001  4:= 0.0001
        /// <summary>
        /// Pending attach mode, driven by the options row; it reaches ElectricitySettings only when
        /// the bottom button commits.
        /// </summary>
        private bool _IsAttached;
        /// <summary>
        /// Pending channel selections and their parameters, replaced by ElectricChannelSettingForm
        /// results and compared by reference on commit.
        /// </summary>
        private ElectricalChannel _CH1;
        private ElectricChannelParams _CH1Params;
        private ElectricalChannel _CH2;
        private ElectricChannelParams _CH2Params;

        /// <summary>
        /// Held as a clone so that tolerance and time edits do not touch ElectricitySettings until
        /// a successful commit.
        /// </summary>
        private ElectricityStabilityOptions _TemperatureStabilityOptions;

        /// <summary>
        /// Only passed through to ElectricChannelSettingForm.
        /// </summary>
        private bool _isApp = false;

        public ElectricitySettingsForm(bool isApp)
        {
            this.InitializeComponent();

            this.lblSensorTitle.Transparent = false;
            this.lblSensorTitle.BackColor = ThemesManager.Theme.LableTitleBackColor;
            this.lblSensorTitle.ForeColor = ThemesManager.Theme.LableTitleForeColor;

            this.lblElectricSignalTitle.Transparent = false;
            this.lblElectricSignalTitle.BackColor = ThemesManager.Theme.LableTitleBackColor;
            this.lblElectricSignalTitle.ForeColor = ThemesManager.Theme.LableTitleForeColor;

            #region Load Settings
            this._IsAttached = ElectricitySettings.ElectricChannelsAttached;

            this._CH1 = this._Electricity.CHA;
            this._CH1Params = this._CH1.ChannelParams;

            this._CH2 = this._Electricity.CHB;
            this._CH2Params = this._CH2.ChannelParams;

            this._TemperatureResolution = ElectricitySettings.CHTemperatureResolution;
            // Cloned here so the edit dialogs below change this copy, not the stored options.
            this._TemperatureStabilityOptions = ElectricitySettings.ChannelStabilityOptions.Clone();

            this._CurrentVoltageResolution = ElectricitySettings.CurrentVoltageResolution;
            #endregion

            #region Bind UI
            this.liChannelAttachableOptions.OptionImages = new Image[] { ImagesManager.Ch_Attached, ImagesManager.Ch_UnAttached };
            this.liChannelAttachableOptions.OptionCount = 2;
            // Option 0 means attached and option 1 means separate; the selection handler maps the
            // index back the same way.
            this.liChannelAttachableOptions.SelectedIndex = this._IsAttached ? 0 : 1;
            this.liTemperatureResolution.TailText = DRADETO.Core.Helper.GetResolutionText(this._TemperatureResolution);
            // Rounds to the stored temperature decimals, e.g. a tolerance of 0.123 with resolution
            // 2 shows as "±0.12".
            this.liStabilityTolerance.TailText = string.Format("{0}{1}", '±', System.Math.Round(this._TemperatureStabilityOptions.StabilityTolerance, ElectricitySettings.CHTemperatureResolution));
            this.liStabilityTolerance.TailAdditionalText = SystemSettings.SystemTemperatureUnit.Name;
            this.liStabilityTime.TailText = this._TemperatureStabilityOptions.StabilizationTime.ToString();
            this.liStabilityTime.TailAdditionalText = "min";
            this.liElectricSignalResolution.TailText = DRADETO.Core.Helper.GetResolutionText(ElectricitySettings.CurrentVoltageResolution);
            // None keeps the button from closing the form by itself; BottomButton_Click sets OK
            // only after a successful commit.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            this._isApp = isApp;
            #endregion

            this.RelayOut(false);
        }

        public ElectricitySettingsForm()
            : this(false)
        {
        }

        /// <summary>
        /// Positions every visible row top to bottom and then sets the panel's scroll range. With
        /// scrollPos 0 and 55-pixel rows and 35-pixel titles: options 0, CH1 55, CH2 110, a 5-pixel
        /// gap, sensor title 170, temperature resolution 205, tolerance 260, time 315, a gap,
        /// signal title 375, signal resolution 410, end 465. If CH2 is hidden, everything after CH1
        /// moves up by 55.
        /// </summary>
        private void RelayOut(bool performLayout)
        {
            this.SuspendLayout();

            int scrollPos = this.pnlList.GetScrollInfo().nPos;
            // Starting at minus the scroll offset keeps the rows in place when a relayout happens
            // while the list is scrolled.
            int y = -scrollPos;

            this.liChannelAttachableOptions.Top = y;
            y += this.liChannelAttachableOptions.Height;

            this.liCH1.Top = y;
            y += this.liCH1.Height;

            this.liCH1.OnDrawItem = liCH1_OnDrawItem;

            // In attached mode one CH1 row stands for both channels, so the CH2 row is hidden.
            if (this._IsAttached)
            {
                this.liCH1.HeadText = StringsManager.GetString("DRADETO_Electricity_Settings_CH12Items");
                this.liCH2.Visible = false;
            }
            else
            {
                // When CH1 is the CH1_24V item, CH2 is taken from CH1 at commit, so there is no
                // separate CH2 row to edit.
                if (this._CH1.Item != ElectricalChannelItem.CH1_24V)
                {
                    this.liCH1.HeadText = StringsManager.GetString("DRADETO_Electricity_Settings_CH1Item");

                    this.liCH2.Top = y;
                    y += this.liCH2.Height;

                    this.liCH2.OnDrawItem = liCH2_OnDrawItem;

                    this.liCH2.Visible = true;
                }
                else
                {
                    this.liCH1.HeadText = StringsManager.GetString("DRADETO_Electricity_Settings_CH1Item");

                    this.liCH2.Visible = false;
                }
            }

            y += 5;

            this.lblSensorTitle.Top = y;
            y += this.lblSensorTitle.Height;

            this.liTemperatureResolution.Top = y;
            y += this.liTemperatureResolution.Height;

            this.liStabilityTolerance.Top = y;
            y += this.liStabilityTolerance.Height;

            this.liStabilityTime.Top = y;
            y += this.liStabilityTime.Height;


            y += 5;

            this.lblElectricSignalTitle.Top = y;
            y += this.lblElectricSignalTitle.Height;

            this.liElectricSignalResolution.Top = y;
            y += this.liElectricSignalResolution.Height;


            // y started at -scrollPos, so y + scrollPos is the full content height measured from
            // the top of the list.
            this.pnlList.SetScrollInfo(new SCROLLINFO(scrollPos, this.pnlList.Height, 0, y + scrollPos));


            this.ResumeLayout(performLayout);
        }

        /// <summary>
        /// Draws the standard head text and then the CH1 image and parameter summary on the right.
        /// </summary>
        private void liCH1_OnDrawItem(ucListItem listItem, Graphics g)
        {
            listItem.OnDrawListHead(g);
            ElectricitySettingsForm.DrawItemTailText(listItem, g, this._CH1, this._CH1Params, true);
        }

        private void liCH2_OnDrawItem(ucListItem listItem, Graphics g)
        {
            listItem.OnDrawListHead(g);
            ElectricitySettingsForm.DrawItemTailText(listItem, g, this._CH2, this._CH2Params, true);
        }


        /// <summary>
        /// Draws a channel's small image 12 pixels in from the item's right edge, 33 by 30 pixels.
        /// Without parameter text, or when bShowParamsInfo is false, the image is centred
        /// vertically: with a 55-pixel item its top is (55 - 30) / 2 = 12. Otherwise the image sits
        /// at y = 2 and the parameter text is drawn bottom-right in the area below it.
        /// </summary>
        internal static void DrawItemTailText(ucListItem listItem, Graphics g, ElectricalChannel ch, ElectricChannelParams chParams, bool bShowParamsInfo)
        {
            Image img = ch.SmallImage;
            // A null parameter object gives empty text, which selects the centred image-only
            // layout.
            string paramsInfo = chParams != null ? chParams.ToString() : string.Empty;
            int IMAGEHEIGHT = 30;
            int WIDTH = 33;

            if (string.IsNullOrEmpty(paramsInfo) || !bShowParamsInfo)
            {
                DRADETO.Windows.Forms.GraphicsHelper.DrawImageWithDefaultColorKey(g,
                    img,
                    new Rectangle(listItem.Right - 12 - WIDTH, (listItem.Height - IMAGEHEIGHT) / 2, WIDTH, IMAGEHEIGHT),
                    new Rectangle(0, 0, img.Width, img.Height));
            }
            else
            {
                DRADETO.Windows.Forms.GraphicsHelper.DrawImageWithDefaultColorKey(g,
                    img,
                    new Rectangle(listItem.Right - 12 - WIDTH, 2, WIDTH, IMAGEHEIGHT),
                    new Rectangle(0, 0, img.Width, img.Height));

                // A bold 13-point font in the item's face is created for each draw and disposed
                // after the text is drawn.
                Font font = new Font(listItem.TextFont.Name, 13f,
                FontStyle.Bold);

                DRADETO.Windows.Forms.GraphicsHelper.DrawString(g, paramsInfo, font,
                    listItem.TailTextColor, new Rectangle(0,
                        IMAGEHEIGHT
                        + 2,
                        listItem.Width, 
                        listItem.Height
                        - (IMAGEHEIGHT + 2)), DRADETO.Windows.Forms.Alignment.BOTTOM_RIGHT, true);

                font.Dispose();
            }
        }


        /// <summary>
        /// On OK, adopts the dialog's channel and parameters and repaints the row. In separate mode
        /// it relays out when the new channel is CH1_24V or when CH1 moves away from CH1_24V,
        /// because that item decides whether the CH2 row is visible.
        /// </summary>
        private void liCH1_Click(object sender, EventArgs e)
        {
            using (ElectricChannelSettingForm setting = new ElectricChannelSettingForm(this._IsAttached, this._CH1, this._CH1Params, this._isApp))
            {
                if (setting.ShowDialog() == DialogResult.OK)
                {
                        // Keeps the previous channel so a change away from CH1_24V can be detected
                        // after the fields are replaced.
                        ElectricalChannel oCH1 = this._CH1;

                        this._CH1 = setting.CH;
                        this._CH1Params = setting.CHParams;

                        this.liCH1.Invalidate();

                        if (!this._IsAttached && this._CH1.Item == ElectricalChannelItem.CH1_24V)
                        {
                            this.RelayOut(true);
                        }
                        else
                        {
                            if (oCH1.Item == ElectricalChannelItem.CH1_24V
                                && this._CH1.Item != ElectricalChannelItem.CH1_24V
                                && !this._IsAttached)
                            {
                                this.RelayOut(true);
                            }
                        }
                }
            }
        }

        /// <summary>
        /// A CH2 change never affects which rows are visible, so a repaint is enough and no
        /// relayout is needed.
        /// </summary>
        private void liCH2_Click(object sender, EventArgs e)
        {
            using (ElectricChannelSettingForm setting = new ElectricChannelSettingForm(this._IsAttached, this._CH2, this._CH2Params, this._isApp))
            {
                if (setting.ShowDialog() == DialogResult.OK)
                {
                        this._CH2 = setting.CH;
                        this._CH2Params = setting.CHParams;

                        this.liCH2.Invalidate();
                }
            }
        }

        private void liChannelAttachableOptions_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Option index 0 is attached; the relayout shows or hides the CH2 row to match.
            this._IsAttached = this.liChannelAttachableOptions.SelectedIndex == 0;
            this.RelayOut(true);
        }

        /// <summary>
        /// Returns the index of the option the user chose. The starting index is the first option
        /// whose text equals valueText, ignoring case; it is 0 if nothing matches or options is
        /// null. Cancelling returns that starting index, e.g. a tail text of "0.01" against
        /// TemperatureResolutions gives 2 whether the user cancels or confirms without changing.
        /// </summary>
        private int ShowResolutionForm(string title, string valueText, string[] options)
        {
            int index = 0;

            if (options != null)
            {
                int optionIndex = 0;

                foreach (string text in options)
                {
                    if (string.Equals(text, valueText, StringComparison.OrdinalIgnoreCase))
                    {
                        index = optionIndex;
                        break;
                    }

                    optionIndex++;
                }
            }

            using (RadioListForm resolutionForm = new RadioListForm(title, options, index))
            {
                if (resolutionForm.ShowDialog() == DialogResult.OK)
                {
                    return resolutionForm.SelectedIndex;
                }

                return index;
            }
        }

        /// <summary>
        /// Takes the picked index as the pending temperature resolution and applies it to both
        /// channels' temperature decimals at once, without waiting for the bottom button.
        /// </summary>
        private void liTemperatureResolution_Click(object sender, EventArgs e)
        {
            int oTemperatureResolution = ElectricitySettings.CHTemperatureResolution;
            this._TemperatureResolution = ShowResolutionForm(this.liTemperatureResolution.HeadText, this.liTemperatureResolution.TailText, TemperatureResolutions);
            // Writing the option text back keeps the next lookup in ShowResolutionForm matching
            // this choice.
            this.liTemperatureResolution.TailText = TemperatureResolutions[this._TemperatureResolution];


            Electricity.Entity.SetCH1TempDecimals(this._TemperatureResolution);
            Electricity.Entity.SetCH2TempDecimals(this._TemperatureResolution);
        }

        /// <summary>
        /// Edits the stability tolerance with as many decimals as the pending temperature
        /// resolution. The lower limit is 0.005 °C converted as a difference into the system
        /// temperature unit. On OK only the cloned options and the row text change.
        /// </summary>
        private void liStabilityTolerance_Click(object sender, EventArgs e)
        {
            using (NumericBox Tole = new NumericBox())
            {
                Tole.Value = ((float)System.Math.Round(this._TemperatureStabilityOptions.StabilityTolerance, this._TemperatureResolution));
                Tole.Decimals = this._TemperatureResolution;
                Tole.Title = this.liStabilityTolerance.HeadText;

                Tole.LowLimit = SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(0.005, DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit);

                Tole.TextSelected = true;

                // The hint shows the lower limit to three decimals, followed by the unit name.
                Tole.Message = string.Format(">={0}{1}",
                    SelreFen.Conversion.TextConverter.Format(Tole.LowLimit, 3),
                    DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit.Name);

                if (Tole.ShowDialog() == DialogResult.OK)
                {
                    this._TemperatureStabilityOptions.StabilityTolerance = Tole.Value;
                    this.liStabilityTolerance.TailText = Tole.ValueText;
                }
            }
        }

        /// <summary>
        /// Edits the stabilization time as a whole number of minutes, limited to 1 through 120; on
        /// OK only the cloned options and the row text change.
        /// </summary>
        private void liStabilityTime_Click(object sender, EventArgs e)
        {

            using (NumericBox sTime = new NumericBox())
            {
                sTime.Style = TextStyle.INT;
                sTime.Value = (double)this._TemperatureStabilityOptions.StabilizationTime;
                sTime.Decimals = 0;
                sTime.LowLimit = 1;
                sTime.HighLimit = 120;
                sTime.TextSelected = true;

                sTime.Message = string.Format("({0}~{1}){2}",
                    SelreFen.Conversion.TextConverter.Format(sTime.LowLimit, 3),
                    SelreFen.Conversion.TextConverter.Format(sTime.HighLimit, 3),
                        this.liStabilityTime.TailAdditionalText);

                if (sTime.ShowDialog() == DialogResult.OK)
                {
                    // The cast is exact because the box uses integer style with zero decimals.
                    this._TemperatureStabilityOptions.StabilizationTime = (int)sTime.Value;
                    this.liStabilityTime.TailText = sTime.ValueText;
                }
            }
        }

        private void liElectricSignalResolution_Click(object sender, EventArgs e)
        {
            int oCurrentVoltageResolution = this._CurrentVoltageResolution;

            
            int nValue=  this.ShowResolutionForm(this.liElectricSignalResolution.HeadText,
                            this.liElectricSignalResolution.TailText, CurrentVoltageResolutions);
            // The new index is compared with this form's pending value, so only a changed
            // choice updates the row and decimals.
            if (!(oCurrentVoltageResolution == nValue))
            {
                // The same index sets both the milliampere and the voltage decimals on the live
                // entity right away.
                this._CurrentVoltageResolution = nValue;
                this.liElectricSignalResolution.TailText =
                    CurrentVoltageResolutions[this._CurrentVoltageResolution];

                Electricity.Entity.SetMilliAmpereDecimals(
              this._CurrentVoltageResolution);
                Electricity.Entity.SetVoltageDecimals(
                     this._CurrentVoltageResolution);
            }
        }

        /// <summary>
        /// Commits the form: it fixes CH2 from the attach mode, records the attach flag, reloads or
        /// re-enables the channels, and powers the 24 V supply when needed. On success it stores
        /// the remaining settings and closes with OK; on failure the form stays open.
        /// </summary>
        private void BottomButton_Click(object sender, EventArgs e)
        {
            bool loadSuccess = true;

            if (this._IsAttached)
            {
                // When attached, CH2 is always CH1's attached channel. Its parameters are a
                // CHAWithCHB copy of CH1's, except for CH1_24V, which keeps CH2's own parameters.
                this._CH2 = this._CH1.AttachedChannel;
                if (this._CH1.Item != ElectricalChannelItem.CH1_24V)
                {
                    this._CH2Params = this._CH1Params.Copy(ChannelGroup.CHAWithCHB);
                }
                else
                {
                    this._CH2Params = this._CH2.ChannelParams;
                }
            }
            else
            {
                // In separate mode, CH1_24V also forces CH2 to the attached channel, matching the
                // hidden CH2 row.
                if (this._CH1.Item == ElectricalChannelItem.CH1_24V)
                {
                    this._CH2 = this._CH1.AttachedChannel;
                    this._CH2Params = this._CH2.ChannelParams;
                }
            }

            // Saved so that a failed load can roll the stored attach flag back.
            bool electricChannelsAttached = ElectricitySettings.ElectricChannelsAttached;

            ElectricitySettings.ElectricChannelsAttached = this._IsAttached;

            // A reload happens only if any of the four pending values differs from what the entity
            // currently holds.
            if (!((object)this._CH1 == (object)this._Electricity.CHA
                && this._CH1Params == this._Electricity.CHA.ChannelParams
                && (object)this._CH2 == (object)this._Electricity.CHB
                && this._CH2Params == this._Electricity.CHB.ChannelParams))
                loadSuccess = this._Electricity.LoadChannels(this._CH1, this._CH1Params, this._CH2, this._CH2Params, true);
            else if (!ElectricitySettings.CHAVisible || !ElectricitySettings.CHBVisible)
                // Confirmed unchanged, a channel closed from its menu is shown again.
                loadSuccess = this._Electricity.SetChannelsEnable(true, true);

            // After a successful CH1_24V load, the 24 V supply is switched on if it is off.
            if (this._CH1.Item == ElectricalChannelItem.CH1_24V && loadSuccess)
            {
                if (!this._Electricity.Supply24VEnabled)
                {
                    this._Electricity.SetSupply24VState(true);
                }
            }

            // On failure, no other setting is written and DialogResult stays None, so the user can
            // correct the choice and retry.
            if (!loadSuccess)
            {
                ElectricitySettings.ElectricChannelsAttached = electricChannelsAttached;//restore previous state

                DRADETO.Core.Sound.Error();
            }
            else
            {
                ElectricitySettings.CHTemperatureResolution = this._TemperatureResolution;
                // The edited clone itself becomes the stored stability options.
                ElectricitySettings.ChannelStabilityOptions = this._TemperatureStabilityOptions;

                // Runs after the temperature settings are stored and before the current/voltage
                // resolution is written.
                Electricity.Entity.ReUpdateSamples();

                ElectricitySettings.CurrentVoltageResolution = this._CurrentVoltageResolution;

                this.DialogResult = DialogResult.OK;
            }
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container before the base form is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.pnlList = new DRADETO.Windows.Forms.ucPanel();
            this.liChannelAttachableOptions = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.lblElectricSignalTitle = new ucLabel();
            this.lblSensorTitle = new ucLabel();
            this.liStabilityTime = new ucListItem();
            this.liStabilityTolerance = new ucListItem();
            this.liElectricSignalResolution = new ucListItem();
            this.liTemperatureResolution = new ucListItem();
            this.liCH2 = new ucListItem();
            this.liCH1 = new ucListItem();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Electricity_Settings_Title";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "UUT Settings";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // pnlList
            // 
            this.pnlList.AutoScroll = true;
            this.pnlList.Controls.Add(this.liChannelAttachableOptions);
            this.pnlList.Controls.Add(this.lblElectricSignalTitle);
            this.pnlList.Controls.Add(this.lblSensorTitle);
            this.pnlList.Controls.Add(this.liStabilityTime);
            this.pnlList.Controls.Add(this.liStabilityTolerance);
            this.pnlList.Controls.Add(this.liElectricSignalResolution);
            this.pnlList.Controls.Add(this.liTemperatureResolution);
            this.pnlList.Controls.Add(this.liCH2);
            this.pnlList.Controls.Add(this.liCH1);
            this.pnlList.Location = new System.Drawing.Point(0, 55);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(540, 425);
            // 
            // liChannelAttachableOptions
            // 
            this.liChannelAttachableOptions.Border = true;
            this.liChannelAttachableOptions.HeadText = "CH1&CH2 Attachable";
            this.liChannelAttachableOptions.ItemStyle = DRADETO.Windows.Forms.ListOptionsItemStyle.BESIDE_HEAD_TEXT;
            this.liChannelAttachableOptions.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_ChannelAttachable";
            this.liChannelAttachableOptions.LocalizeableOptionsTextKeywords = new string[0];
            this.liChannelAttachableOptions.Location = new System.Drawing.Point(5, 0);
            this.liChannelAttachableOptions.Name = "liChannelAttachableOptions";
            this.liChannelAttachableOptions.OptionsTexts = new string[2];
            this.liChannelAttachableOptions.Size = new System.Drawing.Size(530, 55);
            this.liChannelAttachableOptions.TabIndex = 2;
            this.liChannelAttachableOptions.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liChannelAttachableOptions_OnOptionsSelectedChanged);
            // 
            // lblElectricSignalTitle
            // 
            this.lblElectricSignalTitle.Alignment = DRADETO.Windows.Forms.Alignment.MIDDLE_LEFT;
            this.lblElectricSignalTitle.LocalizableTextKeyword = "DRADETO_Electricity_Settings_ElectricSignal";
            this.lblElectricSignalTitle.Location = new System.Drawing.Point(6, 375);
            this.lblElectricSignalTitle.Name = "lblElectricSignalTitle";
            this.lblElectricSignalTitle.Size = new System.Drawing.Size(529, 35);
            this.lblElectricSignalTitle.TabIndex = 1;
            this.lblElectricSignalTitle.Text = "Electric Signal";
            this.lblElectricSignalTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblSensorTitle
            // 
            this.lblSensorTitle.Alignment = DRADETO.Windows.Forms.Alignment.MIDDLE_LEFT;
            this.lblSensorTitle.LocalizableTextKeyword = "DRADETO_Electricity_Settings_SensorUnderTest";
            this.lblSensorTitle.Location = new System.Drawing.Point(5, 170);
            this.lblSensorTitle.Name = "lblSensorTitle";
            this.lblSensorTitle.Size = new System.Drawing.Size(529, 35);
            this.lblSensorTitle.TabIndex = 1;
            this.lblSensorTitle.Text = "Sensor Under Test";
            this.lblSensorTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // liStabilityTime
            // 
            this.liStabilityTime.HeadText = "Stability Time";
            this.liStabilityTime.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_Sensor_StabilityTime";
            this.liStabilityTime.Location = new System.Drawing.Point(5, 315);
            this.liStabilityTime.Name = "liStabilityTime";
            this.liStabilityTime.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTime.TabIndex = 0;
            this.liStabilityTime.Text = "ucListItem1";
            this.liStabilityTime.Tapped += new System.EventHandler(this.liStabilityTime_Click);
            // 
            // liStabilityTolerance
            // 
            this.liStabilityTolerance.HeadText = "Stability Tolerance";
            this.liStabilityTolerance.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_Sensor_StabilityTolerance";
            this.liStabilityTolerance.Location = new System.Drawing.Point(5, 260);
            this.liStabilityTolerance.Name = "liStabilityTolerance";
            this.liStabilityTolerance.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTolerance.TabIndex = 0;
            this.liStabilityTolerance.Text = "ucListItem1";
            this.liStabilityTolerance.Tapped += new System.EventHandler(this.liStabilityTolerance_Click);
            // 
            // liElectricSignalResolution
            // 
            this.liElectricSignalResolution.HeadText = "mA/V Resolution";
            this.liElectricSignalResolution.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_ElectricSignal_Resolution";
            this.liElectricSignalResolution.Location = new System.Drawing.Point(5, 410);
            this.liElectricSignalResolution.Name = "liElectricSignalResolution";
            this.liElectricSignalResolution.Size = new System.Drawing.Size(530, 55);
            this.liElectricSignalResolution.TabIndex = 0;
            this.liElectricSignalResolution.Text = "ucListItem1";
            this.liElectricSignalResolution.Tapped += new System.EventHandler(this.liElectricSignalResolution_Click);
            // 
            // liTemperatureResolution
            // 
            this.liTemperatureResolution.HeadText = "Temperature Resolution";
            this.liTemperatureResolution.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_Sensor_Resolution";
            this.liTemperatureResolution.Location = new System.Drawing.Point(5, 205);
            this.liTemperatureResolution.Name = "liTemperatureResolution";
            this.liTemperatureResolution.Size = new System.Drawing.Size(530, 55);
            this.liTemperatureResolution.TabIndex = 0;
            this.liTemperatureResolution.Text = "ucListItem1";
            this.liTemperatureResolution.Tapped += new System.EventHandler(this.liTemperatureResolution_Click);
            // 
            // liCH2
            // 
            this.liCH2.HeadText = "CH2";
            this.liCH2.LocalizableHeadTextKeyword = "DRADETO_Electricity_Settings_CH2Item";
            this.liCH2.Location = new System.Drawing.Point(5, 110);
            this.liCH2.Name = "liCH2";
            this.liCH2.Size = new System.Drawing.Size(530, 55);
            this.liCH2.TabIndex = 0;
            this.liCH2.Text = "ucListItem1";
            this.liCH2.Tapped += new System.EventHandler(this.liCH2_Click);
            // 
            // liCH1
            // 
            this.liCH1.HeadText = "CH1";
            this.liCH1.LocalizableHeadTextKeyword = "";
            this.liCH1.Location = new System.Drawing.Point(5, 55);
            this.liCH1.Name = "liCH1";
            this.liCH1.Size = new System.Drawing.Size(530, 55);
            this.liCH1.TabIndex = 0;
            this.liCH1.Text = "ucListItem1";
            this.liCH1.Tapped += new System.EventHandler(this.liCH1_Click);
            // 
            // ElectricitySettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ElectricitySettingsForm";
            this.Text = "ElectricitySettingsForm";
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucPanel pnlList;
        /// <summary>
        /// Their designer positions are replaced by RelayOut, which also decides whether liCH2 is
        /// visible.
        /// </summary>
        private DRADETO.Windows.Forms.ucListItem liCH1;
        private DRADETO.Windows.Forms.ucListItem liCH2;
        private DRADETO.Windows.Forms.ucLabel lblSensorTitle;
        private DRADETO.Windows.Forms.ucListItem liTemperatureResolution;
        private DRADETO.Windows.Forms.ucListItem liStabilityTolerance;
        private DRADETO.Windows.Forms.ucListItem liStabilityTime;
        private DRADETO.Windows.Forms.ucLabel lblElectricSignalTitle;
        private DRADETO.Windows.Forms.ucListItem liElectricSignalResolution;
        /// <summary>
        /// Option 0 is attached and option 1 is separate; images are assigned in the constructor.
        /// </summary>
        private DRADETO.Windows.Forms.ucListOptionsItem liChannelAttachableOptions;
        private System.ComponentModel.IContainer components = null;
    }
}
