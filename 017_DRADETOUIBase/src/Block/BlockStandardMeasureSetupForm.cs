/*
 * Lets the user pick which standard channel (CH1 or CH2) and which sensor type (RTD or TC) measure
 * the reference temperature, set the sensor and its wiring or cold-junction compensation, then
 * loads that setup into the shared Electricity instance. The constructor starts from whichever
 * channel already holds a temperature sensor, falling back to CH1 RTD. Changing channel or type
 * goes through the StandardCH and CHType setters. These look up a preset channel, which sets
 * CurrentChannel and then CurrentParams. The CurrentParams setter redraws the sensor, wire and CJC
 * rows. Edits either change the current params object in place or replace it with a new one, and
 * OK hands the result to LoadChannels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Module.Electric;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using SelreFen.OS;
using DRADETO.Core.Settings;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Core;
using DRADETO.UI.Base.Main.ChannelChange;
using DRADETO.UI.Base.Main.ElectricChannels;

namespace DRADETO.UI.Base.Block
{
    public class BlockStandardMeasureSetupForm : ucForm
    {
        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        /// <summary>
        /// Defaults are CH1 and RTD. Both fields are written directly in the constructor so that no
        /// channel lookup runs before the controls exist.
        /// </summary>
        StandardChannel standardCH = StandardChannel.CH1;
        ChannelType chType = ChannelType.RTD;
        private TemperatureSensorChannel currentChannel = null;
        private TemperatureParams currentParams = null;
        /// <summary>
        /// Shared instance that receives the final configuration in OnOk_Click.
        /// </summary>
        Electricity _electricity = Electricity.Entity;

        private StandardChannel StandardCH
        {
            set 
            {
                // Only a real change looks up a new channel. If the option list raises its change
                // event for the value already stored, nothing is reloaded.
                if (standardCH != value)
                {
                    standardCH = value;
                    CurrentChannel = GetTemperatureSensorCH(value, chType);
                }
            }
            get { return this.standardCH; }
        }

        private ChannelType CHType
        {
            set 
            {
                if (chType != value)
                {
                    chType = value;
                    CurrentChannel = GetTemperatureSensorCH(StandardCH, value);
                }
            }
            get { return this.chType; }
        }

        /// <summary>
        /// Maps channel and type onto one of four preset channels, for example CH2 with TC gives
        /// CHB_TC. A channel value other than CH1 or CH2 returns null.
        /// </summary>
        private static TemperatureSensorChannel GetTemperatureSensorCH(StandardChannel value, ChannelType chType)
        {
            switch (value)
            {
                case StandardChannel.CH1:
                    return (chType == ChannelType.RTD ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHA_TC) as TemperatureSensorChannel;
                case StandardChannel.CH2:
                    return (chType == ChannelType.RTD ? ElectricalChannel.CHB_RTD : ElectricalChannel.CHB_TC) as TemperatureSensorChannel;
            }
            return null;
        }

        /// <summary>
        /// Setting a channel also pulls its TemperatureParams into CurrentParams. The value must
        /// not be null, because the setter reads from it straight away.
        /// </summary>
        public TemperatureSensorChannel CurrentChannel
        {
            private set
            {
                currentChannel = value;
                CurrentParams = value.TemperatureParams;
            }
            get { return this.currentChannel; }
        }

        public TemperatureParams CurrentParams
        {
            private set
            {
                // The rows are only refreshed when the reference changes. In-place edits from the
                // wire and CJC handlers keep the same object, so they do not trigger a redraw.
                if (this.currentParams != value)
                {
                    this.currentParams = value;
                    // Control updates are wrapped in UIThread, so assigning params does not have
                    // to happen on the UI thread.
                    this.UIThread(() =>
                    {
                        this.liSensorType.TailText = value.SensorName;

                        if (currentParams is RTDParams)
                        {
                            liWires.Visible = true;
                            // The wire options read 2, 3 and 4, so the integer value of Wires
                            // minus 2 gives the index. A value of 3 selects index 1, the "3"
                            // option.
                            this.liWires.SelectedIndex = (int)((ElectricalChannel)CurrentChannel).ChannelParams.Wire - 2;
                            liCJCType.Visible = false;
                            liCJCFixedValue.Visible = false;
                        }
                        else
                        {
                            liWires.Visible = false;
                            liCJCType.Visible = true;
                            liCJCType.SelectedIndex = (int)((currentParams as TCParams).CJCType);
                            // Index 1 is "Fixed" in the CJC option list, so the fixed-value row
                            // only appears for a fixed junction.
                            liCJCFixedValue.Visible = liCJCType.SelectedIndex == 1;
                            // FixedCelsius is stored in Celsius and shown in the system
                            // temperature unit with 2 decimals.
                            liCJCFixedValue.TailText =
                                TextConverter.Format(TemperatureUnit.ConvertFromCelsius((currentParams as TCParams).FixedCelsius, SystemSettings.SystemTemperatureUnit), 2);
                        }
                    });
                }
            }
            get { return this.currentParams; }
        }

        public BlockStandardMeasureSetupForm()
        {
            InitializeComponent();

            SuspendLayout();
            // The bottom button no longer closes the form by itself. OnOk_Click sets DialogResult
            // only after the load succeeds.
            toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(this.OnOk_Click);


            // The initial selection follows the hardware: CHA if it is a temperature channel,
            // otherwise CHB, otherwise the CH1 RTD preset. Being an RTDChannel decides the type.
            if (_electricity.CHA is TemperatureSensorChannel)
            {
                standardCH = StandardChannel.CH1;
                CurrentChannel = _electricity.CHA as TemperatureSensorChannel;

                this.chType = (CurrentChannel is RTDChannel) ? ChannelType.RTD : ChannelType.TC;

            }
            else if (_electricity.CHB is TemperatureSensorChannel)
            {
                standardCH = StandardChannel.CH2;
                CurrentChannel = _electricity.CHB as TemperatureSensorChannel;

                this.chType = (CurrentChannel is RTDChannel) ? ChannelType.RTD : ChannelType.TC;
            }
            else
            {
                standardCH = StandardChannel.CH1;
                CurrentChannel = ElectricalChannel.CHA_RTD as TemperatureSensorChannel;

                this.chType = ChannelType.RTD;
            }

            // The option lists are set after the backing fields, so any change handler they raise
            // sees the values already in place.
            liSelectCH.SelectedIndex = (int)StandardCH;
            liChannelType.SelectedIndex = (int)CHType;

            liSensorType.TailText = CurrentChannel.TemperatureParams.SensorName;

            // The CJC rows are moved up to sit directly under the sensor row, into the slot
            // liWires uses. Only one of the two groups is ever visible.
            liCJCType.Top = liSensorType.Bottom;
            liCJCFixedValue.Top = liCJCType.Bottom;

            // This mirrors the visibility logic in the CurrentParams setter. It is needed here
            // because CurrentParams was assigned before the controls were positioned and selected.
            if (CHType == ChannelType.RTD)
            {
                liWires.Visible = true;
                this.liWires.SelectedIndex = (int)((ElectricalChannel)CurrentChannel).ChannelParams.Wire - 2;
                this.liCJCType.Visible = false;
                this.liCJCFixedValue.Visible = false;
            }
            else
            {
                liWires.Visible = false;
                this.liCJCType.Visible = true;
                liCJCType.SelectedIndex = (int)((CurrentChannel as TCChannel).TCParams.CJCType);
                liCJCFixedValue.Visible = liCJCType.SelectedIndex != 0;
                liCJCFixedValue.TailText =
                    TextConverter.Format(TemperatureUnit.ConvertFromCelsius((CurrentChannel as TCChannel).TCParams.FixedCelsius, SystemSettings.SystemTemperatureUnit), 2);
            }

            // The unit suffix is set once, so the fixed value is always labelled in the system
            // temperature unit.
            liCJCFixedValue.TailAdditionalText = SystemSettings.SystemTemperatureUnit.Name;
            ResumeLayout(false);
        }

        private void OnOk_Click(object sender, EventArgs e)
        {
            bool ret = false;
            // Only the chosen side gets the temperature channel. The other side is loaded with its
            // None channel and that channel's own params.
            if (StandardCH == StandardChannel.CH1)
            {
                ret = _electricity.LoadChannels(CurrentChannel as ElectricalChannel, CurrentParams, ElectricalChannel.CHB_None, ElectricalChannel.CHB_None.ChannelParams);
            }
            else
            {
                ret = _electricity.LoadChannels(ElectricalChannel.CHA_None, ElectricalChannel.CHA_None.ChannelParams, CurrentChannel as ElectricalChannel, CurrentParams);
            }

            // If loading fails, the form stays open and an error sound plays.
            if (ret)
                DialogResult = System.Windows.Forms.DialogResult.OK;
            else
                Sound.Error();
        }

        private void liWires_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Reverses the index mapping: index 0 gives wire value 2. This writes into the current
            // params object without replacing it.
            CurrentParams.Wire = (Wires)(this.liWires.SelectedIndex + 2);
        }

        private void liSelectCH_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            StandardCH = (StandardChannel)liSelectCH.SelectedIndex;
        }

        private void liChannelType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            CHType = (ChannelType)liChannelType.SelectedIndex;
        }

        private void liSensorType_Click(object sender, EventArgs e)
        {
            // A new params object is built with the newly chosen sensor. Group, wiring or CJC
            // settings carry over. The new reference makes the setter refresh the rows.
            if (CHType == ChannelType.RTD)
            {
                using (var selectSensor = new RTDSensorSelectForm(true))
                {
                    if (selectSensor.ShowDialog() == DialogResult.OK)
                    {
                        this.CurrentParams = new RTDParams(CurrentParams.IsCHAGroup, CurrentParams.Wire, selectSensor.Sensor, selectSensor.SN);
                    }
                }
            }
            else
            {
                using (var selectSensor = new TCSensorSelectForm())
                {
                    selectSensor.Title = liSensorType.HeadText;
                    if (selectSensor.ShowDialog() == DialogResult.OK)
                    {
                        TCParams param = this.CurrentParams as TCParams;
                        this.CurrentParams = new TCParams(param.IsCHAGroup, param.CJCType, param.FixedCelsius, selectSensor.Sensor);
                    }
                }
            }
        }

        private void liCJCType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            (CurrentParams as TCParams).CJCType = (CJCType)liCJCType.SelectedIndex;
            liCJCFixedValue.Visible = liCJCType.SelectedIndex == 1;
        }

        private void liCJCFixedValue_Click(object sender, EventArgs e)
        {
            using (var f = new NumericBox())
            {
                f.Title = liCJCFixedValue.HeadText;
                f.Value = (double)TemperatureUnit.ConvertFromCelsius((CurrentParams as TCParams).FixedCelsius, SystemSettings.SystemTemperatureUnit);
                f.Decimals = 3;
                // The allowed range is -10 to 50 °C expressed in the system unit. In Fahrenheit
                // that is 14 to 122, and the message shows it as "(14~122)".
                f.LowLimit = TemperatureUnit.ConvertFromCelsius(-10, SystemSettings.SystemTemperatureUnit);
                f.HighLimit = TemperatureUnit.ConvertFromCelsius(50, SystemSettings.SystemTemperatureUnit);
                f.Message = string.Format("({0}~{1})", f.LowLimit, f.HighLimit);
                f.TextSelected = true;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    TCParams param = this.CurrentParams as TCParams;
                    // Entering a value also forces the CJC type to Fixed; the value entered in the
                    // system unit is converted back to Celsius.
                    this.CurrentParams = new TCParams(param.IsCHAGroup, CJCType.Fixed, TemperatureUnit.ConvertToCelsius(f.ValueF, SystemSettings.SystemTemperatureUnit), param.Sensor);
                }
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. The rows are 55 pixels tall, stacked from y=60, with the
        /// toolbar at x=540. liCJCType and liCJCFixedValue are repositioned afterwards in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liSelectCH = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liChannelType = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liSensorType = new DRADETO.Windows.Forms.ucListItem();
            this.liWires = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liCJCType = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liCJCFixedValue = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liSelectCH
            // 
            this.liSelectCH.Border = true;
            this.liSelectCH.HeadText = "Measuring standard channel";
            this.liSelectCH.LocalizableHeadTextKeyword = "DRADETO_Task_ElectricStd";
            this.liSelectCH.LocalizeableOptionsTextKeywords = null;
            this.liSelectCH.Location = new System.Drawing.Point(5, 60);
            this.liSelectCH.Name = "liSelectCH";
            this.liSelectCH.OptionsTexts = new string[] {
        "CH1",
        "CH2"};
            this.liSelectCH.Size = new System.Drawing.Size(530, 55);
            this.liSelectCH.TabIndex = 1;
            this.liSelectCH.Text = "ucListOptionsItem1";
            this.liSelectCH.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSelectCH_OnOptionsSelectedChanged);
            // 
            // liChannelType
            // 
            this.liChannelType.Border = true;
            this.liChannelType.HeadText = "Channel type";
            this.liChannelType.LocalizableHeadTextKeyword = "DRADETO_Serivice_BlockMgr_ChannelType";
            this.liChannelType.LocalizeableOptionsTextKeywords = null;
            this.liChannelType.Location = new System.Drawing.Point(5, 115);
            this.liChannelType.Name = "liChannelType";
            this.liChannelType.OptionsTexts = new string[] {
        "RTD",
        "TC"};
            this.liChannelType.Size = new System.Drawing.Size(530, 55);
            this.liChannelType.TabIndex = 2;
            this.liChannelType.Text = "ucListOptionsItem1";
            this.liChannelType.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liChannelType_OnOptionsSelectedChanged);
            // 
            // liSensorType
            // 
            this.liSensorType.HeadText = "Sensor type";
            this.liSensorType.LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorType";
            this.liSensorType.Location = new System.Drawing.Point(5, 170);
            this.liSensorType.Name = "liSensorType";
            this.liSensorType.Size = new System.Drawing.Size(530, 55);
            this.liSensorType.TabIndex = 3;
            this.liSensorType.Text = "ucListItem1";
            this.liSensorType.Tapped += new System.EventHandler(this.liSensorType_Click);
            // 
            // liWires
            // 
            this.liWires.Border = true;
            this.liWires.HeadText = "Wires";
            this.liWires.LocalizableHeadTextKeyword = "";
            this.liWires.LocalizeableOptionsTextKeywords = null;
            this.liWires.Location = new System.Drawing.Point(5, 225);
            this.liWires.Name = "liWires";
            this.liWires.OptionCount = 3;
            this.liWires.OptionsTexts = new string[] {
        "2",
        "3",
        "4"};
            this.liWires.Size = new System.Drawing.Size(530, 55);
            this.liWires.TabIndex = 4;
            this.liWires.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liWires_OnOptionsSelectedChanged);
            // 
            // liCJCType
            // 
            this.liCJCType.Border = true;
            this.liCJCType.HeadText = "CJC Type";
            this.liCJCType.LocalizableHeadTextKeyword = "DRADETO_Sensor_TCCJCType";
            this.liCJCType.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_Sensor_TCAuto",
        "DRADETO_Sensor_TCFixed"};
            this.liCJCType.Location = new System.Drawing.Point(5, 280);
            this.liCJCType.Name = "liCJCType";
            this.liCJCType.OptionsTexts = new string[] {
        "Auto",
        "Fixed"};
            this.liCJCType.Size = new System.Drawing.Size(530, 55);
            this.liCJCType.TabIndex = 5;
            this.liCJCType.Text = "ucListOptionsItem1";
            this.liCJCType.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liCJCType_OnOptionsSelectedChanged);
            // 
            // liCJCFixedValue
            // 
            this.liCJCFixedValue.HeadText = "Fixed value";
            this.liCJCFixedValue.LocalizableHeadTextKeyword = "DRADETO_Sensor_TCFixedValue";
            this.liCJCFixedValue.Location = new System.Drawing.Point(5, 335);
            this.liCJCFixedValue.Name = "liCJCFixedValue";
            this.liCJCFixedValue.Size = new System.Drawing.Size(530, 55);
            this.liCJCFixedValue.TabIndex = 6;
            this.liCJCFixedValue.Text = "ucListItem1";
            this.liCJCFixedValue.Tapped += new System.EventHandler(this.liCJCFixedValue_Click);
            // 
            // BlockStandardMeasureSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liCJCFixedValue);
            this.Controls.Add(this.liSensorType);
            this.Controls.Add(this.liChannelType);
            this.Controls.Add(this.liSelectCH);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liWires);
            this.Controls.Add(this.liCJCType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BlockStandardMeasureSetupForm";
            this.Text = "BlockStandardMeasureSetupForm";
            this.ResumeLayout(false);
        }

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListOptionsItem liSelectCH;
        private DRADETO.Windows.Forms.ucListOptionsItem liChannelType;
        private DRADETO.Windows.Forms.ucListItem liSensorType;
        private DRADETO.Windows.Forms.ucListOptionsItem liWires;
        private DRADETO.Windows.Forms.ucListOptionsItem liCJCType;
        private DRADETO.Windows.Forms.ucListItem liCJCFixedValue;

        #endregion
    }
}
