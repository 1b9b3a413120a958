/*
 * Shows a switch test channel as labels: options text and image, a switch status image, and up to
 * two switch action values with status images. The constructor clears the channel's switch
 * actions, subscribes to the test channel's switch status event and runs the handler once so the
 * labels start filled. The handler runs on the UI thread and fills the value labels by the
 * channel's switch value count. Dispose removes the subscription.
 */
using System.Drawing;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    partial class ucSwitchChannelControl : ucChannelControl
    {
        /// <summary>
        /// Hides the base Size, so only calls through this type reach this setter; e.g. the
        /// designer's 538x150 gives a height of 150 or less, so lblSwStatus moves from Top 64 to
        /// 35, while an unchanged size returns early and moves nothing.
        /// </summary>
        public new Size Size
        {
            get { return base.Size; }
            set
            {
                if (base.Size == value) return;
                base.Size=value;
                lblSwStatus.Top = Size.Height <= 150 ? 35 : 75;
            }
        }

        public SwitchTestChannel SWTestChannel { get; private set; }
        /// <summary>
        /// Initializes a new instance of the ucSwitchChannelControl class.
        /// </summary>
        public ucSwitchChannelControl(SwitchTestChannel swTestChannel) : base(swTestChannel)
        {
            InitializeComponent();
            lblChOptions.Image = swTestChannel.Image;
            lblChOptions.Text = swTestChannel.OptionsText;
            SWTestChannel = swTestChannel;
            // The old switch actions are cleared before the first refresh below, so that refresh
            // reads the cleared actions.
            if(SWTestChannel.Channel != null) SWTestChannel.Channel.ClearSwitchAction();
            TestChannel.OnSwitchStatusChanged += TestChannel_OnSwitchStatusChanged;
            // Primes the labels with the current status; the handler reads only Status, so the
            // undefined value and empty unit are not used.
            TestChannel_OnSwitchStatusChanged(TestChannel, new SwitchAction(swTestChannel.Status, TValue.Undefined, Unit.Empty));
        }

        private void TestChannel_OnSwitchStatusChanged(TestChannel testCh, SwitchAction swAction)
        {
            UIHelper.UIThread(lblSwStatus, delegate
            {
                lblSwStatus.Image = SwitchChannel.GetSwitchStatusImage(swAction.Status);
                SwitchChannel channel = SWTestChannel.Channel;
                // A null channel counts as 0, and counts other than 1 or 2 blank both value
                // labels.
                switch (channel != null ? channel.GetSwitchValueCount() : 0)
                {
                    case 1:
                        lblSwitchValue1.Text = channel.GetSwitchActionFirst().ToString();
                        lblSwitchValue1.Image = SwitchChannel.GetSwitchActionStatusImage(channel.GetSwitchActionFirst().Status);
                        lblSwitchValue2.Text = string.Empty;
                        lblSwitchValue2.Image = null;
                        break;
                    case 2:
                        lblSwitchValue1.Text = channel.GetSwitchActionFirst().ToString();
                        lblSwitchValue1.Image = SwitchChannel.GetSwitchActionStatusImage(channel.GetSwitchActionFirst().Status);
                        lblSwitchValue2.Text = channel.GetSwitchActionSecond().ToString();
                        lblSwitchValue2.Image = SwitchChannel.GetSwitchActionStatusImage(channel.GetSwitchActionSecond().Status);
                        break;
                    default:
                        lblSwitchValue1.Text = string.Empty;
                        lblSwitchValue1.Image = null;
                        lblSwitchValue2.Text = string.Empty;
                        lblSwitchValue2.Image = null;
                        break;
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handler on disposal so later status events no longer update this
                // control's labels.
                TestChannel.OnSwitchStatusChanged -= TestChannel_OnSwitchStatusChanged;
            }
            base.Dispose(disposing);
        }
    }
}
