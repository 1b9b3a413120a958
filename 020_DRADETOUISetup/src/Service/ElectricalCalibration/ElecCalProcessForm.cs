/*
 * Runs a step-by-step electrical calibration screen for one measuring channel, chosen by a channel
 * code and a calibration role. The constructor maps the code to a channel object, its parameters,
 * a display name and a tolerance factor. Load reads the stored calibration, or default points from
 * GetOCal, and ShowCaliData fills up to seven rows of point and measured-value buttons. The bottom
 * toolbar button moves calIndex from -1 (idle) through each row to the point count, capturing the
 * live reading for each row, and then offers to save through Electricity.Commands. The
 * previous-step, restore or edit, and cancel-zero buttons step back, reset or reload the same
 * shared calData, calIndex and isCalibrated state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.OS;
using SelreFen.IO.Log;
using SelreFen.Resources.Strings;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Communication;
using DRADETO.Resources;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Module.Electric.Enums;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    /// <summary>
    /// Full-screen form (640 by 480, no border) whose working state is calIndex plus the calData
    /// being edited; most handlers below read or change these two together.
    /// </summary>
    public class ElecCalProcessForm : ucForm
    {
        #region Filed

        /// <summary>
        /// Shown in the measured-value column and in the date label when there is no value or date,
        /// for example before any calibration or after stepping back from the first row.
        /// </summary>
        private const string NotExistString = "--------";
        /// <summary>
        /// Text of the date label for the MTE role when the stored calibration is factory data,
        /// shown instead of a date.
        /// </summary>
        private const string FactoryDataString = "********";
        private DRADETO.Windows.Forms.ucLabel lblCalValueTitle;
        private DRADETO.Windows.Forms.ucLabel lblCalPointsTitle;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucToolButton btnRestore;
        private DRADETO.Windows.Forms.ucToolButton btnCancelZero;
        private DRADETO.Windows.Forms.ucLabel lblChannelName;
        private IContainer components = null;
        /// <summary>
        /// Fixed at seven rows, so any data passed to ShowCaliData must have CalPointCount of at
        /// most seven; index i here pairs with valueButtons[i] and with calData.CalPoints[i] and
        /// calData.Actuals[i].
        /// </summary>
        private ucButton[] pointButtons = new ucButton[7];
        /// <summary>
        /// Measured-value column, created with Locked set unlike the point buttons; during a run
        /// MeasuringValueChanging overwrites the current row's text with the live reading.
        /// </summary>
        private ucButton[] valueButtons = new ucButton[7];

        /// <summary>
        /// Created on the first ShowCaliData call and reused afterwards; the step handlers move it
        /// over the current row's value cell and show or hide it.
        /// </summary>
        private ucNumericLabel lblMeasuringValue = null;
        /// <summary>
        /// A new label is made on every ShowCaliData call, and ClearButtonsMessage removes the
        /// previous one from the panel.
        /// </summary>
        private ucLabel lblCalDate = null;

        /// <summary>
        /// True when stored calibration data should appear as measured values; when false the value
        /// cells show dashes.
        /// </summary>
        private bool isCalibrated = false;
        private ucToolButton btnPrevStep;
        private ucPanel panel;

        /// <summary>
        /// Shared Electricity instance whose OnMeasuringValueChanged event supplies the live
        /// reading for both handlers below.
        /// </summary>
        private Electricity _Electricity = DRADETO.Module.Electric.Electricity.Entity;
        /// <summary>
        /// Data as last read from the device, while calData is what the rows show and the run
        /// edits; after Load both refer to the same object until a reload replaces one of them.
        /// </summary>
        private ElectricCalibrationData currentCalData = null;
        private ElectricCalibrationData calData = null;
        private ElectricalChannel channel = null;
        private ElectricChannelParams channelParams = null;
        /// <summary>
        /// -1 means idle, 0 to CalPointCount-1 is the row being measured, and CalPointCount means
        /// every row has a value and the save prompt is pending.
        /// </summary>
        private int calIndex = -1;
        /// <summary>
        /// Code the data is read and saved under; it can differ from the channel's own ChannelCode,
        /// as CHA_mV_2 reuses the CHA_mV channel object.
        /// </summary>
        private readonly ushort calChannelCode;
        private CalibrationRole calRole;
        /// <summary>
        /// Tolerance factor for the unit group, set by the constructor; a code the switch does not
        /// handle leaves NaN, and because every comparison with NaN is false IsExceed then never
        /// flags a non-switch reading.
        /// </summary>
        private float Overproof = float.NaN;
        #endregion

        #region
        /// <summary>
        /// Depends on the numeric order of ElectricalChannelCode: true for every code up to CHB_mV
        /// and for the two contiguous ranges CHA_V_12 to CHB_V_30 and CHA_mV_2 to CHB_mV_2, false
        /// for all others.
        /// </summary>
        private Boolean GetCancelZeroVisible(ushort channelCode)
        {
            return channelCode <= (ushort)ElectricalChannelCode.CHB_mV
                || (channelCode >= (ushort)ElectricalChannelCode.CHA_V_12 && channelCode <= (ushort)ElectricalChannelCode.CHB_V_30)
                || (channelCode >= (ushort)ElectricalChannelCode.CHA_mV_2 && channelCode <= (ushort)ElectricalChannelCode.CHB_mV_2);
        }
        /// <summary>
        /// 控件释放资源
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            // Designer components are released only on an explicit Dispose, not when disposing is
            // false as on a finalizer path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base form's cleanup runs in both cases and after the components, so it is always
            // reached.
            base.Dispose(disposing);
        }


        /// <summary>
        /// 控件初始化
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCalValueTitle = new DRADETO.Windows.Forms.ucLabel();
            this.lblCalPointsTitle = new DRADETO.Windows.Forms.ucLabel();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.btnRestore = new DRADETO.Windows.Forms.ucToolButton();
            this.btnCancelZero = new DRADETO.Windows.Forms.ucToolButton();
            this.lblChannelName = new DRADETO.Windows.Forms.ucLabel();
            this.btnPrevStep = new DRADETO.Windows.Forms.ucToolButton();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCalValueTitle
            // 
            this.lblCalValueTitle.Border = true;
            this.lblCalValueTitle.Location = new System.Drawing.Point(235, 25);
            this.lblCalValueTitle.Name = "lblCalValueTitle";
            this.lblCalValueTitle.Size = new System.Drawing.Size(150, 50);
            this.lblCalValueTitle.TabIndex = 3;
            this.lblCalValueTitle.Text = "Measured Value";
            this.lblCalValueTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblCalPointsTitle
            // 
            this.lblCalPointsTitle.Border = true;
            this.lblCalPointsTitle.Location = new System.Drawing.Point(85, 25);
            this.lblCalPointsTitle.Name = "lblCalPointsTitle";
            this.lblCalPointsTitle.Size = new System.Drawing.Size(150, 50);
            this.lblCalPointsTitle.TabIndex = 1;
            this.lblCalPointsTitle.Text = "Calibration Point";
            this.lblCalPointsTitle.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 6;
            this.titleBar.Title = "";
            // 
            // btnRestore
            // 
            this.btnRestore.IsDownBorder = true;
            this.btnRestore.Location = new System.Drawing.Point(550, 81);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(86, 79);
            this.btnRestore.TabIndex = 8;
            this.btnRestore.TransParent = true;
            // 
            // btnCancelZero
            // 
            this.btnCancelZero.IsDownBorder = true;
            this.btnCancelZero.Location = new System.Drawing.Point(550, 161);
            this.btnCancelZero.Name = "btnCancelZero";
            this.btnCancelZero.Size = new System.Drawing.Size(86, 79);
            this.btnCancelZero.TabIndex = 9;
            this.btnCancelZero.TransParent = true;
            this.btnCancelZero.Tapped += new System.EventHandler(this.btnCancelZero_Click);
            // 
            // lblChannelName
            // 
            this.lblChannelName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblChannelName.Location = new System.Drawing.Point(0, 0);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new System.Drawing.Size(80, 52);
            this.lblChannelName.TabIndex = 11;
            this.lblChannelName.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblChannelName.Transparent = true;
            // 
            // btnPrevStep
            // 
            this.btnPrevStep.IsUpBorder = true;
            this.btnPrevStep.Location = new System.Drawing.Point(550, 319);
            this.btnPrevStep.Name = "btnPrevStep";
            this.btnPrevStep.Size = new System.Drawing.Size(86, 79);
            this.btnPrevStep.TabIndex = 10;
            this.btnPrevStep.TransParent = true;
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Controls.Add(this.lblCalPointsTitle);
            this.panel.Controls.Add(this.lblCalValueTitle);
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // ElecCalProcessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.lblChannelName);
            this.Controls.Add(this.btnPrevStep);
            this.Controls.Add(this.btnCancelZero);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ElecCalProcessForm";
            this.Text = "DRADETO_Setup_ElecCalProcessForm";
            this.Load += new System.EventHandler(this.ElecCalProcessForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ElectricityCaliProcessForm_Closing);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Setting this property also chooses channelParams, so the constructor must assign Channel
        /// before it touches channelParams.Wire.
        /// </summary>
        private ElectricalChannel Channel
        {
            get
            {
                return channel;
            }
            set
            {
                channel = value;
                // A null value is stored as is and leaves channelParams unchanged.
                if (channel != null)
                {
                    // Resistance items take their parameters from ElectricChannelParams.Parse for
                    // the item and its group instead of the channel's current ChannelParams; the
                    // Wire value that the constructor sets afterwards goes onto that object.
                    if (Channel.Item == ElectricalChannelItem.R400 || Channel.Item == ElectricalChannelItem.R4k)
                    {
                        channelParams = ElectricChannelParams.Parse(Channel.Item, Channel.ChannelParams.IsCHAGroup);
                    }
                    else
                    {
                        channelParams = channel.ChannelParams;
                    }
                }
            }
        }


        /// <summary>
        /// channelCode picks the channel and the storage slot, role picks restore or edit behaviour
        /// and the data type, and title and image go to the title bar.
        /// </summary>
        public ElecCalProcessForm(ushort channelCode, CalibrationRole role, String title, Image image)
        {
            // The seven rows are built before the switch so that ShowCaliData later finds every
            // button already in the panel.
            InitializeComponent();
            DrawButtons();

            calChannelCode = channelCode;
            calRole = role;
            btnCancelZero.Visible = GetCancelZeroVisible(channelCode);

            // Each case assigns Channel first, which fills channelParams through the setter, and
            // then adjusts the parameters; a code with no case leaves Channel null and Overproof
            // NaN.
            switch ((ElectricalChannelCode)channelCode)
            {

                case ElectricalChannelCode.CHA_mA:
                    {
                        Channel = ElectricalChannel.CHA_mA;
                        lblChannelName.Text = "CH-1";
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_mA;
                        break;
                    }
                case ElectricalChannelCode.CHB_mA:
                    {
                        Channel = ElectricalChannel.CHB_mA;
                        lblChannelName.Text = "CH-2";
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_mA;
                        break;
                    }
                case ElectricalChannelCode.CHA_mV:
                    {
                        Channel = ElectricalChannel.CHA_mV;
                        lblChannelName.Text = "CH-1";
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Voltage;
                        break;
                    }
                case ElectricalChannelCode.CHB_mV:
                    {
                        Channel = ElectricalChannel.CHB_mV;
                        lblChannelName.Text = "CH-2";
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Voltage;
                        break;
                    }
                // The _2 millivolt codes reuse the same channel objects as CHA_mV and CHB_mV; only
                // calChannelCode keeps them apart when data is read and saved.
                case ElectricalChannelCode.CHA_mV_2:
                    {
                        Channel = ElectricalChannel.CHA_mV;
                        lblChannelName.Text = "CH-1";
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Voltage;
                        break;
                    }
                case ElectricalChannelCode.CHB_mV_2:
                    {
                        Channel = ElectricalChannel.CHB_mV;
                        lblChannelName.Text = "CH-2";
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Voltage;
                        break;
                    }

                // Resistance codes share two channels per range (400 and 4k) and differ only in
                // the Wire value written into the parameters chosen by the Channel setter.
                case ElectricalChannelCode.CHA_R400_2W:
                    {
                        Channel = ElectricalChannel.CHA_R400;
                        lblChannelName.Text = "CH-1";
                        channelParams.Wire = Wires.TwoWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHB_R400_2W:
                    {
                        Channel = ElectricalChannel.CHB_R400;
                        lblChannelName.Text = "CH-2";
                        channelParams.Wire = Wires.TwoWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHA_R400_3W:
                    {
                        Channel = ElectricalChannel.CHA_R400;
                        lblChannelName.Text = "CH-1";
                        channelParams.Wire = Wires.ThreeWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHB_R400_3W:
                    {
                        Channel = ElectricalChannel.CHB_R400;
                        lblChannelName.Text = "CH-2";
                        channelParams.Wire = Wires.ThreeWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHA_R400_4W:
                    {
                        Channel = ElectricalChannel.CHA_R400;
                        lblChannelName.Text = "CH-1";
                        channelParams.Wire = Wires.FourWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHB_R400_4W:
                    {
                        Channel = ElectricalChannel.CHB_R400;
                        lblChannelName.Text = "CH-2";
                        channelParams.Wire = Wires.FourWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHA_R4k_2W:
                    {
                        Channel = ElectricalChannel.CHA_R4k;
                        lblChannelName.Text = "CH-1";
                        channelParams.Wire = Wires.TwoWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHB_R4k_2W:
                    {
                        Channel = ElectricalChannel.CHB_R4k;
                        lblChannelName.Text = "CH-2";
                        channelParams.Wire = Wires.TwoWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHA_R4k_3W:
                    {
                        Channel = ElectricalChannel.CHA_R4k;
                        lblChannelName.Text = "CH-1";
                        channelParams.Wire = Wires.ThreeWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHB_R4k_3W:
                    {
                        Channel = ElectricalChannel.CHB_R4k;
                        lblChannelName.Text = "CH-2";
                        channelParams.Wire = Wires.ThreeWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHA_R4k_4W:
                    {
                        Channel = ElectricalChannel.CHA_R4k;
                        lblChannelName.Text = "CH-1";
                        channelParams.Wire = Wires.FourWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                case ElectricalChannelCode.CHB_R4k_4W:
                    {
                        Channel = ElectricalChannel.CHB_R4k;
                        lblChannelName.Text = "CH-2";
                        channelParams.Wire = Wires.FourWire;
                        Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                        break;
                    }
                // The PRT reference channel is given four-wire RTD_R400 parameters on group CHA,
                // loaded into the channel, and its RefItem is set to R400; it is labelled Ref
                // instead of a channel number.
                case ElectricalChannelCode.CHA_PRT:
                    Channel = _Electricity.PRT;
                    channelParams = new RTDParams(ChannelGroup.CHA, Wires.FourWire, RTD.RTD_R400);
                    Channel.Load(channelParams);
                    PRTChannel prtChannelA = Channel as PRTChannel;
                    prtChannelA.RefItem = ElectricalChannelItem.R400;
                    lblChannelName.Text = "Ref";
                    Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                    break;
                // Voltage codes load a Clone of the 12 V or 30 V preset parameters into the
                // channel rather than the preset object itself.
                case ElectricalChannelCode.CHA_V_12:
                    Channel = ElectricalChannel.CHA_V;
                    channelParams = DRADETO.Module.Electric.Parameters.VoltageParams.CHA_12VoltageParams.Clone();
                    Channel.Load(channelParams);
                    lblChannelName.Text = "CH-1";
                    Overproof = ElectricCalibrationSetting.Entity.Overproof_Voltage;
                    break;
                case ElectricalChannelCode.CHB_V_12:
                    Channel = ElectricalChannel.CHB_V;
                    channelParams = DRADETO.Module.Electric.Parameters.VoltageParams.CHB_12VoltageParams.Clone();
                    Channel.Load(channelParams);
                    lblChannelName.Text = "CH-2";
                    Overproof = ElectricCalibrationSetting.Entity.Overproof_Voltage;
                    break;
                case ElectricalChannelCode.CHA_V_30:
                    Channel = ElectricalChannel.CHA_V;
                    channelParams = DRADETO.Module.Electric.Parameters.VoltageParams.CHA_30VoltageParams.Clone();
                    Channel.Load(channelParams);
                    lblChannelName.Text = "CH-1";
                    Overproof = ElectricCalibrationSetting.Entity.Overproof_Voltage;
                    break;
                case ElectricalChannelCode.CHB_V_30:
                    Channel = ElectricalChannel.CHB_V;
                    channelParams = DRADETO.Module.Electric.Parameters.VoltageParams.CHB_30VoltageParams.Clone();
                    Channel.Load(channelParams);
                    lblChannelName.Text = "CH-2";
                    Overproof = ElectricCalibrationSetting.Entity.Overproof_Voltage;
                    break;
                // Switch codes keep the channel's existing parameters; IsExceed uses its fixed
                // limit of 50 for them when the channel is switch-testing.
                case ElectricalChannelCode.CHA_Switch:
                    Channel = ElectricalChannel.CHA_Switch;
                    channelParams = Channel.ChannelParams;
                    lblChannelName.Text = "CH-1";
                    Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                    break;
                case ElectricalChannelCode.CHB_Switch:
                    Channel = ElectricalChannel.CHB_Switch;
                    channelParams = Channel.ChannelParams;
                    lblChannelName.Text = "CH-2";
                    Overproof = ElectricCalibrationSetting.Entity.Overproof_Ohm;
                    break;

            }
            this.SuspendLayout();
            titleBar.Image = image;
            titleBar.Title = title;

            // The top button cancels, with a prompt during a run, and the bottom button starts and
            // then advances the run; DialogResult None keeps either tap from closing the form by
            // itself.
            toolBar.TitleButtons = TitleButtons.Right | TitleButtons.Top;
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += Cancel_Click;
            toolBar.BottomButton.Visible = true;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.Start;
            toolBar.BottomButton.Tapped += new System.EventHandler(btnNextStep_Click);


            // The previous-step button stays hidden until a run starts.
            btnPrevStep.Image = ImagesManager.PrevPoint;
            btnPrevStep.Visible = false;
            btnPrevStep.Tapped += new System.EventHandler(btnPrevStep_Click);

            btnCancelZero.Image = ImagesManager.CancelZero;
            // The btnRestore slot has two uses: MTE restores the device calibration and Customer
            // edits the point list; any other role gets no image and no handler.
            if (calRole == CalibrationRole.MTE)
            {
                btnRestore.Image = ImagesManager.Restore;
                btnRestore.Tapped += new System.EventHandler(btnRestore_Click);
            }
            else if (calRole == CalibrationRole.Customer)
            {
                btnRestore.Image = ImagesManager.Edit;
                btnRestore.Tapped += new System.EventHandler(btnEdit_Click);
            }

            // Both column titles end with the channel's unit on a second line; this relies on the
            // switch having set Channel.
            String unitText = "\r\n" + Channel.TVUnit;
            lblCalPointsTitle.Text = StringsManager.GetString("DRADETO_Calibration_CalPoint") + unitText;
            lblCalValueTitle.Text = StringsManager.GetString("DRADETO_Calibration_MeasuredValue") + unitText;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs once when the form is shown; nothing is read, drawn or subscribed when the code
        /// gave no channel.
        /// </summary>
        private void ElecCalProcessForm_Load(object sender, EventArgs e)
        {
            if (Channel != null)
            {
                // ok reports whether the read worked; isCalibrated and currentCalData are out
                // values and are used below even when ok is false.
                bool ok = Electricity.Commands.GetCalibrationData(calRole, (ElectricalChannelCode)calChannelCode, out isCalibrated, out currentCalData);
                if (ok && isCalibrated && currentCalData != null && currentCalData.IsUserType)
                {
                    // User-type data is rebuilt with the channel's current unit id and with the
                    // stored date cut down to year, month and day.
                    currentCalData = new ElectricCalibrationData(calChannelCode, (ushort)Channel.Unit.Id, currentCalData.CalPoints, currentCalData.Actuals, new DateTime(currentCalData.Date.Year, currentCalData.Date.Month, currentCalData.Date.Day));
                }
                else if (!isCalibrated || (calRole == CalibrationRole.MTE && currentCalData.IsFactoryType))
                {
                    // With no stored calibration, or factory data seen by the MTE role, the rows
                    // start from GetOCal defaults shown as uncalibrated.
                    isCalibrated = false;
                    currentCalData = GetOCal(Channel, calChannelCode);
                }

                // The data is marked 'U' for MTE and 'F' for any other role, so calData carries
                // that role's type into a later save.
                currentCalData.Type = calRole == CalibrationRole.MTE ? (byte)'U' : (byte)'F';
                calData = currentCalData;
                ShowCaliData(isCalibrated, currentCalData);

                // From here on the live reading refreshes lblMeasuringValue whenever it is
                // visible; the Closing handler removes this subscription.
                _Electricity.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(Electricity_OnMeasuringValueChanged);
            }
        }


        /// <summary>
        /// Builds default points with NaN actuals and today's date. Example: a voltage or current
        /// range of 4 to 20 gives 4, 8 (half the span) and 20, while -10 to 10 gives -10, 0 and 10
        /// because a negative LRV forces the middle point to 0.
        /// </summary>
        private static ElectricCalibrationData GetOCal(ElectricalChannel channel, ushort calChannelCode)
        {
            float[] calPoints = new float[0];
            if (channel.Item == ElectricalChannelItem.VOT2 || channel.Item == ElectricalChannelItem.VOT3 || channel.Item == ElectricalChannelItem.CUR)
            {
                calPoints = new float[3];
                if (channel.URV != double.NaN && channel.LRV != double.NaN)
                {
                    calPoints[0] = channel.LRV.DoubleToFloat();
                    calPoints[1] = channel.LRV < 0 ? 0 : ((channel.URV - channel.LRV) / 2).DoubleToFloat();
                    calPoints[2] = channel.URV.DoubleToFloat();
                }
            }
            else if (channel.Item == ElectricalChannelItem.RTD2)
            {
                // RTD2 channels get the two points 10 and 100.
                calPoints = new float[] { 10, 100 };
            }
            else if (channel.Item == ElectricalChannelItem.PRT)
            {
                // Only the CHA_PRT code gets points; any other PRT code returns an empty array,
                // and ShowCaliData then shows no rows.
                if (calChannelCode == (ushort)ElectricalChannelCode.CHA_PRT)
                {
                    calPoints = new float[7] { 1, 10, 25, 50, 100, 200, 400 };
                }
            }
            else
            {
                // Any other item, such as a resistance range, gets seven points up to 400 for R400
                // and five points up to 4000 otherwise.
                calPoints = new float[3];
                if (channel.Item == ElectricalChannelItem.R400 || (channel.Item == ElectricalChannelItem.PRT && (channel as PRTChannel).RefItem == ElectricalChannelItem.R400))
                {
                    calPoints = new float[] { 1, 10, 25, 50, 100, 200, 400 };

                }
                else
                {
                    calPoints = new float[] { 10, 400, 1000, 2000, 4000 };
                }
            }
            return new ElectricCalibrationData(calChannelCode, (ushort)channel.Unit.Id,
                calPoints, GetEmtryCalPoints(calPoints.Length), DateTimeEx.Now.Date);
        }

        /// <summary>
        /// Returns length NaN values, marking every actual as not yet measured; a length of 0 gives
        /// an empty array.
        /// </summary>
        private static float[] GetEmtryCalPoints(int length)
        {
            List<float> list = new List<float>();
            for (int i = 0; i < length; i++)
            {
                list.Add(float.NaN);
            }
            return list.ToArray();
        }
        /// <summary>
        /// Creates the seven point and value buttons once; a later call reuses the existing ones.
        /// Rows are 50 pixels apart starting just under the titles, so index 0 sits at y 75 and
        /// index 6 at y 375, with points at x 85 and values at x 235 to line up with the two title
        /// labels.
        /// </summary>
        private void DrawButtons()
        {
            this.SuspendLayout();
            int buttonHeight = 50;
            for (Int32 index = 0; index < 7; index++)
            {
                DRADETO.Windows.Forms.ucButton capPoint = pointButtons[index];
                if (capPoint == null)
                {
                    capPoint = new ucButton();
                    capPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
                    capPoint.Location = new System.Drawing.Point(85, 25 + (index + 1) * buttonHeight);
                    capPoint.Size = new System.Drawing.Size(150, buttonHeight);
                    // Tag holds the row index that pointBtn_Click reads back.
                    capPoint.Tag = index;
                    capPoint.Border = true;
                    capPoint.TransParent = true;
                    this.panel.Controls.Add(capPoint);
                    pointButtons[index] = capPoint;
                }
                DRADETO.Windows.Forms.ucButton cvPoint = valueButtons[index];
                if (cvPoint == null)
                {
                    cvPoint = new ucButton();
                    cvPoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
                    cvPoint.Location = new System.Drawing.Point(235, 25 + (index + 1) * buttonHeight);
                    cvPoint.Size = new System.Drawing.Size(150, buttonHeight);
                    cvPoint.Locked = true;
                    cvPoint.Border = true;
                    cvPoint.TransParent = true;
                    this.panel.Controls.Add(cvPoint);
                    valueButtons[index] = cvPoint;
                }
            }
            this.ResumeLayout(false);

        }


        private void ClearButtonsMessage()
        {
            // The date label from the previous redraw is taken off the panel before ShowCaliData
            // adds a new one.
            if (this.panel.Controls.Contains(lblCalDate))
            {
                this.panel.Controls.Remove(lblCalDate);
            }
            foreach (DRADETO.Windows.Forms.ucButton button in pointButtons)
            {
                button.Text = String.Empty;
                button.Visible = false;
                // Unsubscribing here keeps ShowCaliData from stacking a second pointBtn_Click on a
                // button each time the data is redrawn.
                button.Tapped -= new System.EventHandler(this.pointBtn_Click);
            }
            foreach (DRADETO.Windows.Forms.ucButton button in valueButtons)
            {
                button.Image = null;
                // Value cells lose any image and are hidden; their text is replaced when
                // ShowCaliData shows the row again.
                button.Visible = false;
            }

        }
        /// <summary>
        /// Redraws the rows from the data it is given and also makes that data the form's calData,
        /// so callers that pass currentCalData or defaults change what later steps, edits and saves
        /// work on.
        /// </summary>
        private void ShowCaliData(Boolean isCalibrated, ElectricCalibrationData calData)
        {
            this.SuspendLayout();
            ClearButtonsMessage();

            if (calData == null || calData.CalPointCount == 0)
            {
                // Empty or missing data is replaced by defaults.
                calData = GetOCal(Channel, calChannelCode);
            }
            // The field always takes the shown data, so later edits, steps and the save use the
            // same arrays that are shown here.
            this.calData = calData;

            // Requires CalPointCount of at most seven; each shown row gets its point, and its
            // actual only when isCalibrated is true, otherwise dashes.
            for (Int32 index = 0; index < calData.CalPointCount; index++)
            {
                DRADETO.Windows.Forms.ucButton capPoint = pointButtons[index];
                capPoint.Visible = true;
                capPoint.Tapped += new System.EventHandler(this.pointBtn_Click);
                DRADETO.Windows.Forms.ucButton cvPoint = valueButtons[index];
                cvPoint.Visible = true;

                capPoint.Text = TextConverter.Format((double)calData.CalPoints[index], Channel.TVDecimals);
                cvPoint.Text = isCalibrated ? TextConverter.Format((double)calData.Actuals[index], Channel.TVDecimals) : NotExistString;
            }
            // lblMeasuringValue is created once, hidden, and shown and placed only by the step
            // handlers.
            if (lblMeasuringValue == null)
            {
                lblMeasuringValue = new ucNumericLabel();
                lblMeasuringValue.Visible = false;
                lblMeasuringValue.Font = new System.Drawing.Font("Lucida Sans Unicode", 18F, System.Drawing.FontStyle.Bold);
                lblMeasuringValue.Size = new System.Drawing.Size(148, 48);
                this.panel.Controls.Add(lblMeasuringValue);
            }

            // The new date label goes just under the last shown row: with three points it lands at
            // y 25 + 4 × 50 = 225.
            lblCalDate = new ucLabel();
            lblCalDate.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            lblCalDate.Size = new System.Drawing.Size(150, 50);
            lblCalDate.Location = new System.Drawing.Point(235, 25 + (calData.CalPointCount + 1) * 50);
            lblCalDate.Alignment = DRADETO.Windows.Forms.Alignment.MiddleCenter;
            lblCalDate.Transparent = true;
            this.panel.Controls.Add(lblCalDate);
            lblCalDate.Text = FormatCalDate(isCalibrated, calData);
            lblCalDate.Visible = true;

            this.ResumeLayout(true);

        }


        /// <summary>
        /// Returns dashes unless the data is calibrated and present. MTE sees asterisks for factory
        /// data and the date for user data; any other role sees the date only for factory data and
        /// dashes for user data.
        /// </summary>
        private String FormatCalDate(Boolean isCalibrated, ElectricCalibrationData calData)
        {
            String calDate = NotExistString;
            if (isCalibrated)
            {
                if (calData != null)
                {
                    if (calRole == CalibrationRole.MTE)
                    {
                        if (calData.IsFactoryType)
                            calDate = FactoryDataString;
                        else if (calData.IsUserType)
                            calDate = DateTimeEx.ToDateString(calData.Date.DateTime);
                    }
                    else if (calData.IsFactoryType)
                    {
                        calDate = DateTimeEx.ToDateString(calData.Date.DateTime);
                    }
                }
            }
            return calDate;
        }


        /// <summary>
        /// Reports whether a reading is too far from its point. Switch-testing channels use a fixed
        /// limit of 50; others use span times Overproof, e.g. limits 0 to 20 with Overproof 0.05
        /// allow a gap of 1, so point 10 with reading 11.5 exceeds. A null channel never exceeds.
        /// </summary>
        private Boolean IsExceed(ElectricalChannel electricCH, Double calPoint, Double calValue)
        {
            if (electricCH != null && electricCH.IsSwitchTesting)
            {
                if (Math.Abs(calPoint - calValue) > 50)
                {
                    return true;
                }
                return false;
            }
            else if (electricCH != null && Math.Abs(calPoint - calValue) > (electricCH.UpperLimit - electricCH.LowerLimit) * Overproof)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes both live-reading handlers when the form closes, whether or not a run was in
        /// progress.
        /// </summary>
        private void ElectricityCaliProcessForm_Closing(object sender, CancelEventArgs e)
        {
            _Electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(Electricity_OnMeasuringValueChanged);
            _Electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(MeasuringValueChanging);

        }

        /// <summary>
        /// Handler added in Load for the whole life of the form: shows the live text and colours it
        /// as an alarm when it breaks the current row's tolerance.
        /// </summary>
        private void Electricity_OnMeasuringValueChanged(Electricity sender, double value, double valueb, double cjca, double cjcb)
        {
            // The body touches controls, so it runs through UIHelper.UIThreadSafe with this form.
            UIHelper.UIThreadSafe(this, delegate()
            {
                if (lblMeasuringValue != null && lblMeasuringValue.Visible)
                    lblMeasuringValue.Text = Channel.TVText;
                // The range check guards the array read while idle (calIndex -1) and after the
                // last row (calIndex equal to the count), where the normal colour is used.
                if (calIndex >= 0 && calIndex < calData.CalPoints.Length && IsExceed(Channel, calData.CalPoints[calIndex], Channel.TV))
                    lblMeasuringValue.ForeColor = ThemesManager.Theme.AlarmTextClr;
                else
                    lblMeasuringValue.ForeColor = ThemesManager.Theme.InfoTextClr;
            });
        }

        /// <summary>
        /// Lets the user type a new value for one point in a NumericBox limited to the channel
        /// range; the row comes from the button's Tag.
        /// </summary>
        private void pointBtn_Click(object sender, EventArgs e)
        {
            ucButton capButton = sender as ucButton;

            int index = (Int32)capButton.Tag;
            NumericBox numericbox = new NumericBox();
            numericbox.Value = calData.CalPoints[index];
            numericbox.Decimals = Channel.TVDecimals;
            // Cold-junction channels limit entry to the sensor's electrical equivalents of LRV and
            // URV, or to 0 to 404 when no sensor is set.
            if (Channel is CJCChannel)
            {
                if ((Channel as TemperatureSensorChannel).Sensor != null)
                {
                    TemperatureSensor t = (Channel as TemperatureSensorChannel).Sensor;
                    numericbox.LowLimit = Math.Round(t.ConvertToElectrical(Channel.LRV), Channel.TVDecimals);
                    numericbox.HighLimit = Math.Round(t.ConvertToElectrical(Channel.URV), Channel.TVDecimals);
                }
                else
                {
                    numericbox.LowLimit = 0;
                    numericbox.HighLimit = 404;
                }
            }
            else
            {
                // Other channels allow 1 % of the span beyond each end: LRV 0 and URV 20 give a
                // margin of 0.2 and limits -0.2 to 20.2, rounded to TVDecimals.
                double margin = (Channel.URV - Channel.LRV) * 0.01;
                numericbox.LowLimit = Math.Round(Channel.LRV - margin, Channel.TVDecimals);
                numericbox.HighLimit = Math.Round(Channel.URV + margin, Channel.TVDecimals);
            }
            numericbox.Title = StringsManager.GetString("DRADETO_Calibration_CalPoint");
            numericbox.Message = String.Format("({0}~{1})", TextConverter.Format(numericbox.LowLimit, 3), TextConverter.Format(numericbox.HighLimit, 3));

            if (numericbox.ShowDialog() == DialogResult.OK && capButton != null)
            {
                // A zero point on an ohm channel is refused with an error sound and the old point
                // stays.
                if (Channel.TVUnit.Id == ElectricUnit.ohm.Id && numericbox.ValueF == 0)
                {
                    Sound.Error();
                }
                else
                {
                    calData.CalPoints[index] = numericbox.ValueF;
                    // The edited point is shown with one more decimal than TVDecimals, and the
                    // same text is copied into that row's value cell.
                    capButton.Text = TextConverter.Format(calData.CalPoints[index], Channel.TVDecimals + 1, false);

                    valueButtons[index].Text = capButton.Text;
                }
            }
            // The NumericBox is disposed on every path, whether the dialog returned OK or not.
            numericbox.Dispose();
        }
        /// <summary>
        /// Subscribed only during a run: writes the live reading into the current row's value cell,
        /// so calIndex must be a valid row index while it is attached.
        /// </summary>
        private void MeasuringValueChanging(Electricity sender, double valueA, double valueB, double cjcATemperature, double cjcBTemperature)
        {
            UIHelper.UIThreadSafe(this, delegate()
            {
                valueButtons[calIndex].Text = Channel.TVText;
            });
        }


        /// <summary>
        /// Closes the form with Cancel; during a run (calIndex 0 or more) the user must confirm
        /// first, and declining returns without closing.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            if (calIndex >= 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskAbort"),
                    StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    //OK
                    this.DialogResult = DialogResult.Cancel;
                }
                else
                {
                    //Cancel
                    return;
                }
            }
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// One handler for the bottom button's three states: idle starts a run, during a run it
        /// captures the current row and advances, and after the last row it asks to save.
        /// </summary>
        private void btnNextStep_Click(object sender, EventArgs e)
        {
            if (calIndex < 0)
            {
                //Next
                var canLoad = !(channelParams.IsCHAGroup == ChannelGroup.CHA) ? Electricity.Entity.LoadChannels(channel, channelParams, null, null) : Electricity.Entity.LoadChannels(null, null, channel, channelParams);
                // CHA_PRT starts even when loading fails; any other code needs a successful load,
                // otherwise an error sound leaves the form idle.
                if (calChannelCode == (ushort)ElectricalChannelCode.CHA_PRT ||
                    (calChannelCode != (ushort)ElectricalChannelCode.CHA_PRT && canLoad))
                {
                    // Starting hides the date, restore and cancel-zero buttons, shows the
                    // previous-step button and the live reading, and subscribes
                    // MeasuringValueChanging to fill the current row.
                    calIndex = 0;
                    lblCalDate.Visible = false;
                    toolBar.BottomButton.Image = ImagesManager.NextPoint;

                    btnPrevStep.Visible = true;
                    btnCancelZero.Visible = false;
                    btnRestore.Visible = false;

                    lblMeasuringValue.Visible = true;
                    lblMeasuringValue.BringToFront();
                    _Electricity.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(MeasuringValueChanging);
                }
                else
                {
                    //An error sound
                    Sound.Error();
                }
            }
            else
            {
                //Next
                //Save calibration data
                if (calIndex < calData.CalPointCount)
                {
                    // A reading outside the tolerance of the current point is refused with an
                    // error sound and the row stays current, so the source must be adjusted before
                    // tapping again.
                    if (IsExceed(Channel, calData.CalPoints[calIndex], Channel.TV))
                    {
                        Sound.Error();
                        return;
                    }
                    // The live TV is stored as float and shown; the row is then locked and
                    // calIndex moves on, e.g. from 2 to 3 with three points, which leads to the
                    // save step below.
                    calData.Actuals[calIndex] = (float)channel.TV;
                    valueButtons[calIndex].Text = TextConverter.Format((double)calData.Actuals[calIndex], channel.TVDecimals);
                    //The measured value color is not within the scope of the error
                    valueButtons[calIndex].ForeColor = IsExceed(channel, calData.CalPoints[calIndex], calData.Actuals[calIndex]) ? ThemesManager.Theme.AlarmTextClr : ThemesManager.Theme.DisabledTextClr;
                    // A captured row cannot be edited again until the run ends or the user steps
                    // back to it.
                    pointButtons[calIndex].Enabled = false;
                    pointButtons[calIndex].Focused = false;
                    valueButtons[calIndex].Focused = false;

                    calIndex++;
                }

                // After the last row the live updates stop and the button shows a save icon;
                // declining the prompt leaves calIndex at the count, so another tap asks again.
                if (calIndex >= calData.CalPointCount)
                {
                    _Electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(MeasuringValueChanging);
                    toolBar.BottomButton.Image = ImagesManager.File_Save;
                    lblMeasuringValue.Visible = false;

                    if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskToSave"),
                        StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        // Date and item id are set just before the save, so the stored record
                        // carries this run's time and calChannelCode.
                        calData.Date = DateTimeEx.Now;
                        calData.CalItemID = calChannelCode;
                        bool ok = Electricity.Commands.SetCalibrationData(calRole, calData);
                        if (ok)
                        {

                            // A saved four-wire resistance calibration is also written to the two-
                            // and three-wire codes of the same group and range, and to the RTD
                            // code for the 400 ohm range, as copies that differ only in channel
                            // code.
                            switch ((ElectricalChannelCode)calChannelCode)
                            {
                                case ElectricalChannelCode.CHA_R400_4W:
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHA_R400_2W);
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHA_R400_3W);
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHA_RTD);
                                    break;
                                case ElectricalChannelCode.CHB_R400_4W:
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHB_R400_2W);
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHB_R400_3W);
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHB_RTD);
                                    break;
                                case ElectricalChannelCode.CHA_R4k_4W:
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHA_R4k_2W);
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHA_R4k_3W);
                                    break;
                                case ElectricalChannelCode.CHB_R4k_4W:
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHB_R4k_2W);
                                    SetR_2_3W_CJCCalData((ushort)ElectricalChannelCode.CHB_R4k_3W);
                                    break;
                            }

                            // Switch-testing channels also pass the instance's
                            // SwitchCalibrationData to SetCalibrateDataSwitch.
                            if (Channel.IsSwitchTesting)
                            {
                                Electricity.Entity.SetCalibrateDataSwitch(Electricity.Entity.SwitchCalibrationData);
                            }
                            // Redraws the saved rows as calibrated; ShowCaliData recreates the
                            // date label, whose text is set again just below.
                            ShowCaliData(true, calData);
                        }
                        else
                        {
                            IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_SaveFailed"),
                                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                            // On a failed save calIndex stays at the count, so another tap brings
                            // the save prompt back.
                            return;
                        }
                        isCalibrated = true;
                        lblCalDate.Visible = true;
                        // The date text is taken from currentCalData, the data read at Load or at
                        // the last reload.
                        lblCalDate.Text = FormatCalDate(isCalibrated, currentCalData);
                        toolBar.BottomButton.Image = ImagesManager.Start;

                        btnPrevStep.Visible = false;
                        btnCancelZero.Visible = GetCancelZeroVisible(calChannelCode);
                        btnRestore.Visible = true;
                        // Returning to idle re-enables every shown row for point editing and for
                        // another run.
                        calIndex = -1;
                        for (int i = 0; i < calData.CalPointCount; i++)
                        {
                            pointButtons[i].Enabled = true;
                            valueButtons[i].Enabled = true;
                        }
                        return;
                    }
                }
            }

            // Moves focus and the live-reading label onto the new current row, two pixels below
            // the top of its value cell.
            if (calIndex < calData.CalPointCount)
            {
                if (calIndex >= 0)
                {
                    pointButtons[calIndex].Enabled = true;
                    pointButtons[calIndex].Focused = true;

                    valueButtons[calIndex].Enabled = true;
                    valueButtons[calIndex].Focused = true;

                    lblMeasuringValue.BackColor = ThemesManager.Theme.ButtonFocusColor;
                    lblMeasuringValue.Location = new System.Drawing.Point(235, valueButtons[calIndex].Top + 2);
                    if (!lblMeasuringValue.Visible)
                    {
                        lblMeasuringValue.BringToFront();
                        lblMeasuringValue.Visible = true;
                    }
                }
            }


        }

        /// <summary>
        /// Saves a copy of calData under another channel code with the same role; the result of the
        /// save is not checked.
        /// </summary>
        private void SetR_2_3W_CJCCalData(ushort newChannelCode)
        {
            ElectricCalibrationData newCalData = new ElectricCalibrationData(newChannelCode, calData);
            Electricity.Commands.SetCalibrationData(calRole, newCalData);
        }

        /// <summary>
        /// Steps back one row, or from the first row back to the idle page.
        /// </summary>
        private void btnPrevStep_Click(object sender, EventArgs e)
        {
            if (calIndex < 0)
            {
                //Calibration has not started
                return;
            }
            else if (calIndex == 0)
            {
                //Back from the first point to the start page
                _Electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(MeasuringValueChanging);

                // Leaving the run from row 0 clears that row's value, restores the idle buttons
                // for the role, rereads the stored data and redraws it.
                pointButtons[calIndex].Enabled = true;
                pointButtons[calIndex].Focused = false;
                valueButtons[calIndex].Focused = false;
                valueButtons[calIndex].Text = NotExistString;
                valueButtons[calIndex].ForeColor = ThemesManager.Theme.DisabledTextClr;

                calIndex = -1;
                lblMeasuringValue.Visible = false;

                btnRestore.Visible = true;
                if (calRole == CalibrationRole.MTE)
                    btnRestore.Image = ImagesManager.Restore;
                else if (calRole == CalibrationRole.Customer)
                    btnRestore.Image = ImagesManager.Edit;
                else
                {
                    btnRestore.Image = null;
                    btnRestore.Visible = false;
                }

                btnPrevStep.Visible = false;
                btnCancelZero.Image = ImagesManager.CancelZero;
                btnCancelZero.Visible = GetCancelZeroVisible(calChannelCode);
                toolBar.BottomButton.Image = ImagesManager.Start;
                try
                {
                    // Any exception from the reread is discarded, and the redraw uses whatever
                    // isCalibrated and currentCalData then hold; null or empty data gets defaults
                    // inside ShowCaliData.
                    Electricity.Commands.GetCalibrationData(calRole, (ElectricalChannelCode)calChannelCode, out isCalibrated, out currentCalData);
                }
                catch { }


                ShowCaliData(isCalibrated, currentCalData);
            }
            else
            {
                //Back to the previous point
                if (calIndex < pointButtons.Length)
                {
                    // Going back from row n unlocks row n and makes row n-1 current again, e.g.
                    // from the save-pending state of a three-point run calIndex 3 becomes 2.
                    pointButtons[calIndex].Enabled = true;
                    pointButtons[calIndex].Focused = false;
                    valueButtons[calIndex].Focused = false;
                    valueButtons[calIndex].ForeColor = ThemesManager.Theme.DisabledTextClr;

                    calIndex--;
                }
                else
                {
                    // Reached only when calIndex is seven or more, which is the save-pending state
                    // of a seven-point run; it subscribes the live handler again and returns to
                    // the last row.
                    _Electricity.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(MeasuringValueChanging);

                    calIndex = pointButtons.Length - 1;
                    btnCancelZero.Image = ImagesManager.NextPoint;
                }
                lblMeasuringValue.Location = new System.Drawing.Point(235, valueButtons[calIndex].Top + 2);
                lblMeasuringValue.Visible = true;
                lblMeasuringValue.BackColor = ThemesManager.Theme.ButtonFocusColor;

                pointButtons[calIndex].Enabled = true;
                pointButtons[calIndex].Focused = true;
                valueButtons[calIndex].Focused = true;
            }


            // When Channel.IsCanAutoSource is true, the row's stored actual is shown in the live
            // label and SetTargetValue is called with the row's point.
            if (calIndex >= 0 && calIndex < calData.CalPointCount && Channel.IsCanAutoSource)
            {
                lblMeasuringValue.Text = TextConverter.Format(calData.Actuals[calIndex], Channel.TVDecimals + 1, false);
                Channel.SetTargetValue(calData.CalPoints[calIndex], true);
            }


        }

        /// <summary>
        /// MTE only: after confirmation, asks the device to restore calibration for
        /// calData.CalItemID and then shows default points as uncalibrated.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskResotre"),
                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                if (Electricity.Commands.RestoreCalibration(calData.CalItemID))
                {
                    // A successful reread is replaced by GetOCal defaults; a failed reread shows
                    // the message under the ResotreSuccess key with a warning icon.
                    if (Electricity.Commands.GetCalibrationData(calRole, (ElectricalChannelCode)calChannelCode, out isCalibrated, out currentCalData))
                    {
                        isCalibrated = false;
                        currentCalData = GetOCal(Channel, calChannelCode);
                        ShowCaliData(isCalibrated, currentCalData);
                    }
                    else
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_ResotreSuccess"),
                            StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                }
                else
                {
                    // A failed restore leaves the rows and calData as they were.
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_RestoreFailed"),
                        StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
        }

        /// <summary>
        /// Customer only: edits the point list in ElecCalSetPointEditForm; on OK the points are
        /// copied in, the actuals become a zero-filled array of the same length, and the rows
        /// redraw as uncalibrated, with nothing stored until a later save.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            using (ElecCalSetPointEditForm elecCalSetForm = new ElecCalSetPointEditForm(calData.CalPoints, Channel, lblCalPointsTitle.Text, titleBar.Image, this.lblChannelName.Text))
            {
                elecCalSetForm.Title = titleBar.Title;
                if (elecCalSetForm.ShowDialog() == DialogResult.OK)
                {
                    calData.CalPoints = new float[elecCalSetForm.CalPoints.Length];
                    Array.Copy(elecCalSetForm.CalPoints, calData.CalPoints, elecCalSetForm.CalPoints.Length);
                    calData.Actuals = new float[elecCalSetForm.CalPoints.Length];
                    ShowCaliData(false, calData);
                }
            }
        }
        /// <summary>
        /// Cancels the zero calibration of the channel and reloads its calibration data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelZero_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskCancelZero"),
                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                //Restore ZERO calibration
                if (_Electricity.CancelZero(Channel.ChannelCode))
                {
                    //Reload data
                    if (Electricity.Commands.GetCalibrationData(calRole, (ElectricalChannelCode)calChannelCode, out isCalibrated, out currentCalData))
                    {
                        // A successful reread redraws the stored data; CancelZero was given the
                        // channel's own ChannelCode, which can differ from calChannelCode, while
                        // the reread uses calChannelCode.
                        ShowCaliData(isCalibrated, currentCalData);
                    }
                    else
                    {
                        // A failed reread after a successful cancel shows the message under the
                        // CancelZeroSuccess key and leaves the rows as they were.
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_CancelZeroSuccess"),
                            StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                }
                else
                {
                    // When CancelZero reports failure nothing is reread and the rows stay
                    // unchanged.
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_CancelZeroFailed"),
                        StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
        }
    }
}
