/*
 * Lets the user set up and start a switch test. The settings are read from SwitchTestSettings when
 * the form is built, and each edit writes its value straight back, so choices carry over to the
 * next session. Start and end temperatures are held in the controller's unit, and the rate is held
 * per second. When the user taps Go, the enabled switch channels are loaded, a SwitchTestConfig
 * snapshot is built from the current choices, and the test runs in a modal TestRunningForm. A
 * successful run opens the results.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;

using Controller = DRADETO.Module.Controller;

namespace DRADETO.Apps.SwitchTest
{
    public class SwitchTestForm : ucForm
    {
        private ucToolBar toolBar;

        private ucTitleBar titleBar;

        private ucToolButton btnResults;

        private ucListOptionsItem liStroke;

        private ucListOptionsItem liRepeats;

        private ucListItem liCHASwitch;

        private ucListItem liCHBSwitch;

        private ucListItem liSetRange;

        private ucListItem liTRate;

        private IContainer components = null;

        /// <summary>
        /// Carries the control speed between edits, kept per second and shown per minute by
        /// multiplying by 60. OnGo_Click replaces it with a full snapshot.
        /// </summary>
        private SwitchTestConfig config = new SwitchTestConfig();

        /// <summary>
        /// Mirrors SwitchTestSettings.ChaSwitchEnable. It decides whether OnGo_Click loads the
        /// switch channel or the None channel for CHA.
        /// </summary>
        private bool isChaEnable;

        private bool isChbEnable;

        /// <summary>
        /// Only SwitchType is changed on these parameter objects. The group and the two-wire
        /// setting stay as built here.
        /// </summary>
        private SwitchParams chaParams = new SwitchParams(ChannelGroup.Main, Wires.Two);

        private SwitchParams chbParams = new SwitchParams(ChannelGroup.Sub, Wires.Two);

        /// <summary>
        /// Index 0 is the start temperature and index 1 the end temperature, both in the
        /// controller's temperature unit rather than Celsius.
        /// </summary>
        private float[] ranges = new float[2];

        public SwitchTestForm()
        {
            this.InitializeComponent();
            this.SuspendLayout();
            this.titleBar.Title = StringsManager.GetString("DRADETO_Applications_SwitchTest");

            // A two-element array gives the item two option slots, matching the two images below.
            // The stroke setting stores the selected index directly.
            this.liStroke.OptionsTexts = new string[2];
            this.liStroke.OptionImages = new Image[] {
                 ImagesManager.Stroke_Up,
                 ImagesManager.Stroke_UpDown1,
            };

            this.btnResults.Image = ImagesManager.ResultView;
            // The result is set to None so that the tap is handled by OnGo_Click alone.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += OnGo_Click;
            this.toolBar.BottomButton.Image = ImagesManager.Start;

            // A NaN setting means no start temperature was saved, so the controller's LRV is used.
            // Otherwise the stored Celsius value is converted into the controller's unit. The end
            // temperature uses URV the same way.
            this.ranges[0] = float.IsNaN(SwitchTestSettings.TempStart) ? (float)Controller.Controller.Entity.LRV : Controller.Controller.Entity.TemperatureUnit.ConvertFromCelsius(SwitchTestSettings.TempStart);
            this.ranges[1] = float.IsNaN(SwitchTestSettings.TempEnd) ? (float)Controller.Controller.Entity.URV : Controller.Controller.Entity.TemperatureUnit.ConvertFromCelsius(SwitchTestSettings.TempEnd);

            // This must come after the ranges are filled, because InitializeConfig formats them
            // into liSetRange.
            this.InitializeConfig();
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.btnResults = new ucToolButton();
            this.titleBar = new ucTitleBar();
            this.liStroke = new ucListOptionsItem();
            this.liRepeats = new ucListOptionsItem();
            this.liCHASwitch = new ucListItem();
            this.liCHBSwitch = new ucListItem();
            this.liSetRange = new ucListItem();
            this.liTRate = new ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnResults);
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnResults
            // 
            this.btnResults.Font = new Font("Arial", 12F, FontStyle.Bold);
            this.btnResults.IsUpBorder = true;
            this.btnResults.Location = new Point(10, 320);
            this.btnResults.Name = "btnResults";
            this.btnResults.Size = new Size(86, 80);
            this.btnResults.TabIndex = 2;
            this.btnResults.TransParent = false;
            this.btnResults.Tapped += new EventHandler(this.btnResults_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liStroke
            // 
            this.liStroke.Border = true;
            this.liStroke.HeadText = "Stroke";
            this.liStroke.ItemStyle = ListOptionsItemStyle.Image;
            this.liStroke.LocalizableHeadTextKeyword = "DRADETO_Step_Stroke";
            this.liStroke.LocalizeableOptionsTextKeywords = null;
            this.liStroke.Location = new Point(5, 280);
            this.liStroke.Name = "liStroke";
            this.liStroke.OptionsTexts = null;
            this.liStroke.Size = new Size(530, 55);
            this.liStroke.TabIndex = 3;
            this.liStroke.Text = "ucListOptionsItem1";
            this.liStroke.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(this.liStroke_OnOptionsSelectedChanged);
            // 
            // liRepeats
            // 
            this.liRepeats.Border = true;
            this.liRepeats.HeadText = "Repeat";
            this.liRepeats.LocalizableHeadTextKeyword = "DRADETO_Step_Repeats";
            this.liRepeats.LocalizeableOptionsTextKeywords = null;
            this.liRepeats.Location = new Point(5, 335);
            this.liRepeats.Name = "liRepeats";
            this.liRepeats.OptionCount = 3;
            this.liRepeats.OptionsTexts = new string[] { "1", "2", "3" };
            this.liRepeats.Size = new Size(530, 55);
            this.liRepeats.TabIndex = 6;
            this.liRepeats.Text = "ucListOptionsItem1";
            this.liRepeats.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(this.liRepeats_OnOptionsSelectedChanged);
            // 
            // liCHASwitch
            // 
            this.liCHASwitch.HeadText = "CH1";
            this.liCHASwitch.LocalizableHeadTextKeyword = "";
            this.liCHASwitch.Location = new Point(5, 60);
            this.liCHASwitch.Name = "liCHASwitch";
            this.liCHASwitch.Size = new Size(530, 55);
            this.liCHASwitch.TabIndex = 8;
            this.liCHASwitch.Text = "ucListItem1";
            this.liCHASwitch.Tapped += new EventHandler(this.liCHASwitch_Click);
            // 
            // liCHBSwitch
            // 
            this.liCHBSwitch.HeadText = "CH2";
            this.liCHBSwitch.LocalizableHeadTextKeyword = "";
            this.liCHBSwitch.Location = new Point(5, 115);
            this.liCHBSwitch.Name = "liCHBSwitch";
            this.liCHBSwitch.Size = new Size(530, 55);
            this.liCHBSwitch.TabIndex = 8;
            this.liCHBSwitch.Text = "ucListItem1";
            this.liCHBSwitch.Tapped += new EventHandler(this.liCHBSwitch_Click);
            // 
            // liSetRange
            // 
            this.liSetRange.HeadText = "Start and end temperature";
            this.liSetRange.LocalizableHeadTextKeyword = "DRADETO_Applications_SwitchTest_StartEndTemp";
            this.liSetRange.Location = new Point(5, 170);
            this.liSetRange.Name = "liSetRange";
            this.liSetRange.Size = new Size(530, 55);
            this.liSetRange.TabIndex = 8;
            this.liSetRange.Text = "ucListItem1";
            this.liSetRange.Tapped += new EventHandler(this.liSetRange_Click);
            // 
            // liTRate
            // 
            this.liTRate.LocalizableHeadTextKeyword = "";
            this.liTRate.Location = new Point(5, 225);
            this.liTRate.Name = "liTRate";
            this.liTRate.Size = new Size(530, 55);
            this.liTRate.TabIndex = 15;
            this.liTRate.Text = "ucListOptionsItem1";
            this.liTRate.Tapped += new EventHandler(this.liTRate_OnSelectedIndexChanged);
            // 
            // SwitchTestForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liSetRange);
            this.Controls.Add(this.liCHBSwitch);
            this.Controls.Add(this.liCHASwitch);
            this.Controls.Add(this.liRepeats);
            this.Controls.Add(this.liStroke);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.liTRate);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SwitchTestForm";
            this.Text = "SwitchTestForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Pushes the saved settings into the list items and the parameter objects. An enabled
        /// channel shows its switch type name. A disabled channel shows the Off text and an empty
        /// type name.
        /// </summary>
        private void InitializeConfig()
        {
            this.isChaEnable = SwitchTestSettings.ChaSwitchEnable;
            if (this.isChaEnable)
            {
                this.liCHASwitch.TailAdditionalText = string.Empty;
                this.liCHASwitch.TailText = SwitchParams.GetSwitchTypeName((SwitchCategory)SwitchTestSettings.ChaSwitchType);
            }
            else
            {
                this.liCHASwitch.TailAdditionalText = StringsManager.GetString("DRADETO_Off");
                this.liCHASwitch.TailText = string.Empty;
            }

            this.isChbEnable = SwitchTestSettings.ChbSwitchEnable;
            if (this.isChbEnable)
            {
                this.liCHBSwitch.TailAdditionalText = string.Empty;
                this.liCHBSwitch.TailText = SwitchParams.GetSwitchTypeName((SwitchCategory)SwitchTestSettings.ChbSwitchType);
            }
            else
            {
                this.liCHBSwitch.TailAdditionalText = StringsManager.GetString("DRADETO_Off");
                this.liCHBSwitch.TailText = string.Empty;
            }

            // Switch types are copied even for disabled channels, so the setup dialog reopens on
            // the last chosen type.
            this.chaParams.SwitchType = (SwitchCategory)SwitchTestSettings.ChaSwitchType;
            this.chbParams.SwitchType = (SwitchCategory)SwitchTestSettings.ChbSwitchType;

            this.liSetRange.TailAdditionalText = Controller.Controller.Entity.TemperatureUnit.Name;
            this.liSetRange.TailText = string.Format("({0}~{1})", this.ranges[0], this.ranges[1]);

            this.config.ControlSpeedCelsius = SwitchTestSettings.ControlSpeed;
            this.liTRate.HeadText = string.Format("{0}", StringsManager.GetString("DRADETO_Controller_TRate"));
            // The rate is compared per minute. For example, 0.5 per second becomes 30, and with a
            // MaxControlSpeed of 20 the item shows the max-speed text instead of a number.
            if (this.config.ControlSpeedCelsius * 60F > (float)Controller.Controller.Entity.MaxControlSpeed)
            {
                this.liTRate.TailText = StringsManager.GetString("DRADETO_Controller_MaxSpeed");
                this.liTRate.TailAdditionalText = string.Empty;
            }
            else
            {
                this.liTRate.TailText = TextConverter.Format(config.ControlSpeed * 60, Controller.Controller.Entity.Decimals);
                this.liTRate.TailAdditionalText = string.Format("{0}/min", SystemSettings.SystemTemperatureUnit.Name);
            }

            this.liStroke.SelectedIndex = SwitchTestSettings.Stroke;
            // Repeats is stored as a count from 1, but the list index starts at 0. A saved 3
            // selects index 2, whose text is "3".
            this.liRepeats.SelectedIndex = SwitchTestSettings.Repeats - 1;
        }

        private void OnGo_Click(object sender, EventArgs e)
        {
            // Turns the zero-based index back into a repeat count, so index 0 means one run.
            int repeat = this.liRepeats.SelectedIndex + 1;
            int stroke = this.liStroke.SelectedIndex;

            // This runs before the checks below. ReloadChannels at the end is reached only on the
            // path that tries to load channels.
            Electricity.Entity.SaveLoadChannels(true, true, true);
            if (!this.isChaEnable && !this.isChbEnable)
            {
                // With both channels disabled there is nothing to test, so only a warning is
                // shown.
                IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_SwitchTest_MsgChannelEnable"), StringsManager.GetString("DRADETO_Applications_SwitchTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (SwitchTestDataManager.GetCount() >= 100)
            {
                // Starting is refused once SwitchTestDataManager reports 100 or more entries.
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_Msg_OverLimit"), StringsManager.GetString("DRADETO_Applications_SwitchTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // A disabled channel is loaded as its None channel with that channel's own
                // parameters. A false return means the load failed and leads to the message below.
                if (Electricity.Entity.LoadChannels(
                    this.isChaEnable ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHA_None,
                    this.isChaEnable ? this.chaParams : ElectricalChannel.CHA_None.ChannelParams,
                    this.isChbEnable ? ElectricalChannel.CHB_Switch : ElectricalChannel.CHB_None,
                    this.isChbEnable ? this.chbParams : ElectricalChannel.CHB_None.ChannelParams))
                {
                    // The snapshot holds the ranges in the controller's unit, the per-second rate,
                    // the stroke index, the repeat count and both enable flags. Because it
                    // replaces the field, later rate edits change this new object.
                    this.config = new SwitchTestConfig(this.ranges[0], this.ranges[1], this.config.ControlSpeedCelsius, stroke, repeat, this.isChaEnable, this.isChbEnable, Controller.Controller.Entity.UnitName);
                    using (TestRunningForm form = new TestRunningForm(this.config))
                    {
                        // An OK result from the running form opens the results straight away.
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            this.btnResults_Click(sender, e);
                        }
                    }
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Applications_SwitchTest"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // Runs after both a finished run and a failed load.
                Electricity.Entity.ReloadChannels();
            }
        }

        private void btnResults_Click(object sender, EventArgs e)
        {
            // The results dialog is modal and is disposed when it closes.
            using (ResultsForm form = new ResultsForm(true))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Changes take effect only when the dialog returns OK. The enable flag goes to the field
        /// and the setting in one chained assignment, and the switch type is saved as an int. The
        /// tail texts follow the same rules as InitializeConfig.
        /// </summary>
        private void liCHASwitch_Click(object sender, EventArgs e)
        {
            using (ChSwitchSetupForm form = new ChSwitchSetupForm(this.chaParams, this.isChaEnable))
            {
                form.Title = this.liCHASwitch.HeadText;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.isChaEnable = SwitchTestSettings.ChaSwitchEnable = form.IsEnable;
                    this.chaParams.SwitchType = form.ChSwitchType;
                    SwitchTestSettings.ChaSwitchType = (int)form.ChSwitchType;

                    this.liCHASwitch.TailAdditionalText = form.IsEnable ? string.Empty : StringsManager.GetString("DRADETO_Off");
                    this.liCHASwitch.TailText = form.IsEnable ? SwitchParams.GetSwitchTypeName(form.ChSwitchType) : string.Empty;
                }
            }
        }

        private void liCHBSwitch_Click(object sender, EventArgs e)
        {
            // This mirrors the CHA handler for CH2, using chbParams and the Chb settings.
            using (ChSwitchSetupForm form = new ChSwitchSetupForm(this.chbParams, this.isChbEnable))
            {
                form.Title = this.liCHBSwitch.HeadText;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.isChbEnable = SwitchTestSettings.ChbSwitchEnable = form.IsEnable;
                    this.chbParams.SwitchType = form.ChSwitchType;
                    SwitchTestSettings.ChbSwitchType = (int)form.ChSwitchType;
                    this.liCHBSwitch.TailAdditionalText = form.IsEnable ? string.Empty : StringsManager.GetString("DRADETO_Off");
                    this.liCHBSwitch.TailText = form.IsEnable ? SwitchParams.GetSwitchTypeName(form.ChSwitchType) : string.Empty;
                }
            }
        }

        /// <summary>
        /// Limits and current values are rounded to the controller's decimal count before the range
        /// dialog opens. On OK, the displayed range keeps the controller's unit, while the settings
        /// store Celsius.
        /// </summary>
        private void liSetRange_Click(object sender, EventArgs e)
        {
            using (NumericRangeBox numeric = new NumericRangeBox())
            {
                numeric.Title = this.liSetRange.HeadText;

                int digits = Controller.Controller.Entity.Decimals;
                numeric.LowLimit = Math.Round(Controller.Controller.Entity.LRV, digits);
                numeric.HighLimit = Math.Round(Controller.Controller.Entity.URV, digits);
                numeric.Values = new double[] { Math.Round(this.ranges[0], digits), Math.Round(this.ranges[1], digits) };
                numeric.Message = string.Format("({0}~{1}){2}", numeric.LowLimit, numeric.HighLimit, Controller.Controller.Entity.TemperatureUnit);
                numeric.Unit = this.config.Unit;
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // With 1 decimal, a Lower of 25.04 is stored as 25.0. The converted Celsius
                    // value is rounded to the same number of digits.
                    this.ranges[0] = (float)Math.Round(numeric.Lower, digits);
                    SwitchTestSettings.TempStart = (float)Math.Round(Controller.Controller.Entity.TemperatureUnit.ConvertToCelsius(numeric.Lower), digits);
                    this.ranges[1] = (float)Math.Round(numeric.Upper, digits);
                    SwitchTestSettings.TempEnd = (float)Math.Round(Controller.Controller.Entity.TemperatureUnit.ConvertToCelsius(numeric.Upper), digits);
                    this.liSetRange.TailText = string.Format("({0}~{1})", this.ranges[0], this.ranges[1]);
                }
            }
        }

        private void liTRate_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // The dialog works in rate per minute, so the per-second value is multiplied by 60 on
            // the way in.
            using (ControllerTRateSettingForm form = new ControllerTRateSettingForm(this.config.ControlSpeedCelsius * 60))
            {
                form.Title = this.liTRate.HeadText;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The result is divided by 60 to go back to per second. For example, 30 per
                    // minute becomes 0.5.
                    this.config.ControlSpeedCelsius = (float)form.CurrentTRatePerMin / 60;

                    // Uses the same per-minute check against MaxControlSpeed as InitializeConfig.
                    if (this.config.ControlSpeedCelsius * 60F > (float)Controller.Controller.Entity.MaxControlSpeed)
                    {
                        this.liTRate.TailText = StringsManager.GetString("DRADETO_Controller_MaxSpeed");
                        this.liTRate.TailAdditionalText = string.Empty;
                    }
                    else
                    {
                        this.liTRate.TailText = TextConverter.Format(config.ControlSpeed * 60, Controller.Controller.Entity.Decimals);
                        this.liTRate.TailAdditionalText = string.Format("{0}/min", SystemSettings.SystemTemperatureUnit.Name);
                    }

                    // Saved only after an OK result, so a cancelled dialog changes nothing.
                    SwitchTestSettings.ControlSpeed = this.config.ControlSpeedCelsius;
                }
            }
        }

        private void liStroke_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The stroke option index is stored as it is. InitializeConfig restores it directly as
            // SelectedIndex.
            SwitchTestSettings.Stroke = this.liStroke.SelectedIndex;
        }

        private void liRepeats_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Saved as a count from 1, which InitializeConfig turns back into an index by
            // subtracting 1.
            SwitchTestSettings.Repeats = this.liRepeats.SelectedIndex + 1;
        }
    }
}
