/*
 * Shows the transmitter's PV through a ucHartPV panel and the live reading of a reference channel.
 * The LRV or URV button reads the device's current range and replaces one end with the reference
 * reading. That reading is converted to the device's unit only when both units are of the same
 * Unit type. Both ends are then written back, and the range caption is read again. The constructor
 * subscribes to the reference channel's value changes and Dispose unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.HART.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.UI.HART
{
    /// <summary>
    /// Re-ranges the transmitter against a reference channel: "LRV" or "URV" writes the
    /// reference's present reading, in the transmitter's unit, as the lower or upper range value
    /// and keeps the other end.
    /// </summary>
    public class ReRangeService : ucForm
    {
        private readonly TemperatureChannel refChannel;
        private readonly ElectricalHartChannel hartChannel;
        private ucToolBar toolBar;
        private ucHartPV tmPV;
        private ucLabel lblRefTitle;
        private ucNumericLabel lblRefValue;
        private ucLabel lblRefUnit;
        private ucButton btnLRV;
        private ucButton btnURV;

        public ReRangeService(TemperatureChannel refChannel, ElectricalHartChannel channel)
        {
            InitializeComponent();
            this.refChannel = refChannel;
            this.hartChannel = channel;

            // Sets up the panel to show the transmitter's PV with 4 decimals.
            tmPV.HartChannel = channel;
            tmPV.Hart = channel.HART;
            tmPV.HartProcessName = "PV";
            tmPV.Decimal = 4;
            tmPV.SwitchSize(true);

            lblRefTitle.Image = refChannel.Image;
            lblRefTitle.Text = refChannel.Name;
            refChannel.OnPVValueChanged += RefChannel_OnPVValueChanged;
            // Drawn once now so the reference value is not blank until its first change event.
            ShowReference();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The range is read from the device on load rather than in the constructor.
            ShowRange();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                refChannel.OnPVValueChanged -= RefChannel_OnPVValueChanged;
            base.Dispose(disposing);
        }

        private void RefChannel_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, ShowReference);
        }

        private void ShowReference()
        {
            lblRefValue.Text = refChannel.PVText;
            lblRefUnit.Text = refChannel.UnitName;
        }

        private void ShowRange()
        {
            double lrv, urv, lower, upper;
            Unit unit;
            hartChannel.GetHartRange(out lrv, out urv, out lower, out upper, out unit);
            // The localized PV name is placed first in the caption, then the lower and upper
            // values trimmed to the channel's PV decimals.
            tmPV.btnRange.Text = string.Format("HART-{2}({0} ~ {1})", BaseChannel.TrimF(lrv, hartChannel.PvDecimal),
                BaseChannel.TrimF(urv, hartChannel.PvDecimal), StringsManager.GetString("DRADETO_HART_PV"));
        }

        private void btnLRV_Click(object sender, EventArgs e)
        {
            ReRange(true);
        }

        private void btnURV_Click(object sender, EventArgs e)
        {
            ReRange(false);
        }

        /// <summary>
        /// Writes the reference reading as the lower (or upper) range value.
        /// </summary>
        private void ReRange(bool lower)
        {
            double lrv, urv, lowerLimit, upperLimit;
            Unit unit;
            // The range is read again here, so the end that is kept is written back as the device
            // holds it now.
            hartChannel.GetHartRange(out lrv, out urv, out lowerLimit, out upperLimit, out unit);
            double value = refChannel.PV;
            // Only when both units are of the same Unit type is the reading converted: a reference
            // reading of 25 °C with a device range in °F becomes 77. Otherwise the number is
            // written as it is.
            if (unit != null && refChannel.Unit != null && unit.GetType() == refChannel.Unit.GetType())
                value = Unit.Convert(value, refChannel.Unit, unit);
            if (lower) lrv = value; else urv = value;

            ISplashingBox.ShowBox(this, StringsManager.GetString("DRADETO_HART_Apply_Setting"), StringsManager.GetString("DRADETO_HART"));
            // DoEvents lets the splash box paint before SetHartRange runs on this thread.
            Application.DoEvents();
            bool ok = hartChannel.SetHartRange(lrv, urv, unit);
            // The splash box is closed whether the write succeeded or not.
            ISplashingBox.CloseBox();
            if (!ok)
            {
                Sound.Error();
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ChangeHARTRangeFailed"), StringsManager.GetString("DRADETO_HART"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The range is always read back, so after a failed write the caption still shows what
            // the device holds.
            ShowRange();
        }

        private void InitializeComponent()
        {
            toolBar = new ucToolBar();
            tmPV = new ucHartPV();
            lblRefTitle = new ucLabel();
            lblRefValue = new ucNumericLabel();
            lblRefUnit = new ucLabel();
            btnLRV = new ucButton();
            btnURV = new ucButton();
            SuspendLayout();
            toolBar.Dock = DockStyle.Right;
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.LocalizableTitleKeyword = "DRADETO_HART_ReRange";
            toolBar.TitleButtons = TitleButtons.Top;
            toolBar.BottomButton.Visible = false;
            tmPV.Location = new Point(0, 0);
            tmPV.Name = "tmPV";
            tmPV.Size = new Size(540, 155);
            lblRefTitle.Font = new Font("Lucida Sans Unicode", 12F);
            lblRefTitle.Location = new Point(4, 160);
            lblRefTitle.Size = new Size(530, 30);
            lblRefValue.Font = new Font("Arial Narrow", 36F, FontStyle.Bold);
            lblRefValue.Location = new Point(140, 195);
            lblRefValue.Size = new Size(200, 55);
            lblRefUnit.Font = new Font("Lucida Sans Unicode", 14F);
            lblRefUnit.Location = new Point(345, 195);
            lblRefUnit.Size = new Size(80, 40);
            btnLRV.Border = true;
            btnLRV.Font = new Font("Lucida Sans Unicode", 15F);
            btnLRV.Location = new Point(40, 300);
            btnLRV.Size = new Size(200, 50);
            btnLRV.Text = "LRV";
            btnLRV.Tapped += new EventHandler(btnLRV_Click);
            btnURV.Border = true;
            btnURV.Font = new Font("Lucida Sans Unicode", 15F);
            btnURV.Location = new Point(300, 300);
            btnURV.Size = new Size(200, 50);
            btnURV.Text = "URV";
            btnURV.Tapped += new EventHandler(btnURV_Click);
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(640, 480);
            Controls.Add(tmPV);
            Controls.Add(lblRefTitle);
            Controls.Add(lblRefValue);
            Controls.Add(lblRefUnit);
            Controls.Add(btnLRV);
            Controls.Add(btnURV);
            Controls.Add(toolBar);
            FormBorderStyle = FormBorderStyle.None;
            Name = "ReRangeService";
            Text = "ReRangeService";
            ResumeLayout(false);
        }
    }
}
