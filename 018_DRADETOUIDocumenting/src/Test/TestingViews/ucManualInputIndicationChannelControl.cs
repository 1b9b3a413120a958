/*
 * Shows a manual-input test channel: the constructor fills the labels from the channel and
 * subscribes to its PV text changes, which are copied into textPV until Dispose removes the
 * subscription.
 */
#pragma warning disable 1591


using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    internal partial class ucManualInputIndicationChannelControl : ucChannelControl
    {
        public ucManualInputIndicationChannelControl(ManualInputTestChannel manualInputTestCh)
            : base(manualInputTestCh)
        {
            // Must run first, because it creates lblChOptions, lblUnit and textPV, which the
            // following lines use.
            InitializeComponent();
            this.lblChOptions.Image = this.TestChannel.Image;
            this.TestChannel.OnPVTextChanged += TestChannel_OnPVTextChanged;
            this.lblUnit.Text = manualInputTestCh.UnitText;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handler added in the constructor, so the channel stops holding and
                // calling this disposed control.
                this.TestChannel.OnPVTextChanged -= TestChannel_OnPVTextChanged;
            }
            base.Dispose(disposing);
        }

        private void TestChannel_OnPVTextChanged(TestChannel testCh, string pvText)
        {
            // The text is written inside UIHelper.UIThread, with textPV as its control.
            UIHelper.UIThread(this.textPV, delegate
            {
                this.textPV.Text = pvText;
            });
        }
    }
}
