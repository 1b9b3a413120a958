/*
 * Shows one switch channel's status and measured value, with buttons that send the zero and
 * cancel-zero commands for that channel. The constructor fills the labels from the channel, loads
 * the channel into the shared Electricity instance and subscribes to its measurement event and to
 * the channel's switch-status event. Both event handlers update their label through
 * UIHelper.UIThread. The top tool-bar button unsubscribes both handlers before setting the Cancel
 * dialog result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    public class SwitchZeroProcessForm : ucForm
    {
        Electricity _electricity = Electricity.Entity;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        public string Title 
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        SwitchChannel channel = null;
        ucNumericLabel lblStatus;
        ucNumericLabel lblValue;
        ucLabel lblUnit;
        private ucButton btnZero;
        private ucButton btnCancelZero;
        private ucLabel lblChannelName;
        private System.ComponentModel.IContainer components = null;

        public SwitchZeroProcessForm(SwitchChannel switchChannel)
        {
            InitializeComponent();

            this.SuspendLayout();
            // The status and value come from the channel's current state. The value label starts
            // from PVText, while later measurement events show TVText.
            this.lblStatus.Image = SwitchChannel.GetSwitchStatusImage(switchChannel.SwichStatu);
            this.lblValue.Text = switchChannel.PVText;
            this.lblUnit.Text = string.Format("k{0}", ElectricUnit.ohm.Name);
            // Only the CHA group shows "CH-A"; any other group value shows "CH-B".
            this.lblChannelName.Text = switchChannel.ChannelParams.IsCHAGroup == ChannelGroup.CHA ? "CH-A" : "CH-B";

            this.btnZero.Image = DRADETO.Resources.ImagesManager.Zero;
            this.btnCancelZero.Image = DRADETO.Resources.ImagesManager.CancelZero;

            this.lblValue.Font = DRADETO.Resources.ThemesManager.Theme.PVBigFont;
            this.ResumeLayout(false);

            // The channel must be stored before RegisterEvents runs, because that method
            // subscribes to this channel's event.
            channel = switchChannel;
            _electricity.LoadChannels(channel, channel.ChannelParams);
            // With DialogResult None, a tap does not close the form by itself, so OnClose_Click
            // can unsubscribe before the Cancel result is set.
            toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(OnClose_Click);

            this.RegisterEvents(true);
        }

        private void OnClose_Click(object sender, EventArgs e)
        {
            this.RegisterEvents(false);
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        
        /// <summary>
        /// Each handler is removed before it is added, so a second call with true still leaves one
        /// subscription. Removal with a new delegate works because delegates compare equal by
        /// target and method.
        /// </summary>
        private void RegisterEvents(bool value)
        {
            if (value)
            {
                this._electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(_electricity_OnMeasuringValueChanged);
                this._electricity.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(_electricity_OnMeasuringValueChanged);

                this.channel.OnSwitchStatusChanged -= new DRADETO.Core.Module.OnSwitchStatusChangedEventHandler(channel_OnSwitchStatusChanged);
                this.channel.OnSwitchStatusChanged += new DRADETO.Core.Module.OnSwitchStatusChangedEventHandler(channel_OnSwitchStatusChanged);
            }
            else
            {
                this._electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(_electricity_OnMeasuringValueChanged);

                this.channel.OnSwitchStatusChanged -= new DRADETO.Core.Module.OnSwitchStatusChangedEventHandler(channel_OnSwitchStatusChanged);
            }
        }

        /// <summary>
        /// The action argument is not used; the image is read again from the channel.
        /// </summary>
        private void channel_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            UIHelper.UIThread(this, delegate
            {
                this.lblStatus.Image = channel.SwitchStatusImage;
            });
        }

        /// <summary>
        /// The four measured values are ignored; the label shows the channel's own TVText.
        /// </summary>
        void _electricity_OnMeasuringValueChanged(Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature)
        {
            UIHelper.UIThread(this, delegate
            {
                this.lblValue.Text = this.channel.TVText;
            });
        }

        /// <summary>
        /// A false return from Zero only plays the error sound, and the form stays open.
        /// </summary>
        private void btnZero_Click(object sender, EventArgs e)
        {
            if (!_electricity.Zero(channel.ChannelCode))
            { Sound.Error(); }
        }

        private void btnCancelZero_Click(object sender, EventArgs e)
        {
            if (!_electricity.CancelZero(channel.ChannelCode))
            { Sound.Error(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The value label's "0.000" and the form's first Text are overwritten, the Text by the
        /// next assignment and the value label in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblStatus = new ucNumericLabel();
            this.lblValue = new ucNumericLabel();
            this.lblUnit = new ucLabel();
            this.btnZero = new ucButton();
            this.btnCancelZero = new ucButton();
            this.lblChannelName = new ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Dock = DockStyle.Right;
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new Point(110, 145);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(280, 48);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblValue
            // 
            this.lblValue.Alignment = Alignment.MiddleRight;
            this.lblValue.Location = new Point(110, 230);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new Size(280, 48);
            this.lblValue.TabIndex = 3;
            this.lblValue.Text = "0.000";
            this.lblValue.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblUnit
            // 
            this.lblUnit.Location = new Point(409, 218);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new Size(60, 60);
            this.lblUnit.TabIndex = 4;
            this.lblUnit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // btnZero
            // 
            this.btnZero.LocalizableTextKeyword = "DRADETO_Zero";
            this.btnZero.Location = new Point(110, 335);
            this.btnZero.Name = "btnZero";
            this.btnZero.Size = new Size(160, 80);
            this.btnZero.TabIndex = 5;
            this.btnZero.Text = "Zero";
            this.btnZero.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            this.btnZero.TransParent = true;
            this.btnZero.Tapped += new EventHandler(this.btnZero_Click);
            // 
            // btnCancelZero
            // 
            this.btnCancelZero.LocalizableTextKeyword = "DRADETO_Cancel";
            this.btnCancelZero.Location = new Point(309, 335);
            this.btnCancelZero.Name = "btnCancelZero";
            this.btnCancelZero.Size = new Size(160, 80);
            this.btnCancelZero.TabIndex = 6;
            this.btnCancelZero.Text = "Cancel";
            this.btnCancelZero.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            this.btnCancelZero.TransParent = true;
            this.btnCancelZero.Tapped += new EventHandler(this.btnCancelZero_Click);
            // 
            // lblChannelName
            // 
            this.lblChannelName.ForeColor = SystemColors.ControlLightLight;
            this.lblChannelName.Location = new Point(1, 1);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new Size(80, 52);
            this.lblChannelName.TabIndex = 12;
            this.lblChannelName.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            this.lblChannelName.Transparent = true;
            // 
            // SwitchZeroProcessForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.btnCancelZero);
            this.Controls.Add(this.btnZero);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblChannelName);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SwitchZeroProcessForm";
            this.Text = "SwitchZeroProcessForm";
            this.Text = "DRADETO_Setup_SwitchZeroProcessForm";
            this.ResumeLayout(false);
        }
    }
}
