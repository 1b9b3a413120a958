/*
 * Extends the single-channel testing view with a second unit-under-test channel.
 * InitializeComponents stacks controls top to bottom on the test form: an info bar, up to two
 * electric channel controls and a reference channel control. The local named width carries the
 * running bottom edge, so each control starts where the previous one ended. The second control's
 * visibility follows the view through the Visible override.
 */
using System;
using System.Drawing;
using DRADETO.UI.Documenting.Test.Channels;

#nullable enable

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    internal class ucTwoChannelTestingView : ucSingleElecticChannelTestingView
    {
        private ucElectricChannelControl? secondElectricChannelControl;
        private TestChannel? secondUUTChannel;

        public override Boolean Visible
        {
            get => base.Visible;
            set
            {
                // Only an actual change is applied and pushed to the second control, so repeated
                // assignments of the same value do nothing.
                if (base.Visible != value)
                {
                    base.Visible = value;
                    // The second control stays null until InitializeComponents creates it, and for
                    // good if the second channel is not electric.
                    if (this.SeondElectricChannelControl != null)
                    {
                        this.SeondElectricChannelControl.Visible = this.Visible;
                    }
                }
            }
        }

        protected ucElectricChannelControl? SeondElectricChannelControl
        {
            get => this.secondElectricChannelControl;
            private set => this.secondElectricChannelControl = value;
        }

        protected TestChannel? SecondUUTChannel
        {
            get => this.secondUUTChannel;
            private set => this.secondUUTChannel = value;
        }

        public ucTwoChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, refChannel, uutChannel)
        {
            // Stored so InitializeComponents can check whether a second electric control is
            // needed.
            this.SecondUUTChannel = secondUUTChannel;
        }

        protected override void InitializeComponents()
        {
            //--panel
            this.TestInfoBar = new ucTestInfoBar
            {
                Location = new Point(0, 1),
                Visible = this.Visible,
                Parent = this.TestForm,
                RunningPointList = this.RunningInfo.RunningPoints
            };
            // Despite its name, width holds a y coordinate. For example, an info bar ending at 40
            // puts the first channel at 40 to 190, the second at 190 to 340 and the reference
            // channel at 340.
            Int32 width = this.TestInfoBar.Bottom;

            //--electric channel
            if (this.UUTChannel is ElectricTestChannel)
            {
                this.ElectricChannelControl = new ucElectricChannelControl(this.UUTChannel as ElectricTestChannel)
                {
                    Location = new Point(0, width),
                    Size = new Size(538, 150),
                    Visible = this.Visible,
                    Parent = this.TestForm
                };
				// Instrument slot 0 supplies the first channel's DUT name; a null slot leaves the
				// name unset.
				if (this.RunningInfo.Task.Instruments[0] != null)
                    this.ElectricChannelControl.DUTName = this.RunningInfo.Task.Instruments[0]!.Name;
                width = this.ElectricChannelControl.Bottom;
            }
            // If this check fails, no second control is made and the reference channel moves up by
            // 150.
            if (this.SecondUUTChannel is ElectricTestChannel)
            {
                this.SeondElectricChannelControl = new ucElectricChannelControl(this.SecondUUTChannel as ElectricTestChannel)
                {
                    Location = new Point(0, width),
                    Size = new Size(538, 150),
                    Visible = this.Visible,
                    Parent = this.TestForm
                };
                // Slot 1 pairs with the second channel, matching slot 0 for the first.
                if (this.RunningInfo.Task.Instruments[1] != null)
                    this.SeondElectricChannelControl.DUTName = this.RunningInfo.Task.Instruments[1]!.Name;
                width = this.SeondElectricChannelControl.Bottom;
            }

            //---ref channel
            this.RefChannelControl = new ucRefChannelControl(this.RefChannel);
            this.RefChannelControl.Location = new Point(0, width);
            // Keeps the control's own width but forces a height of 150, matching the channel
            // controls.
            this.RefChannelControl.Size = new Size(this.RefChannelControl.Width, 150);
            this.RefChannelControl.Visible = this.Visible;
            this.RefChannelControl.Parent = this.TestForm;
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Only the references are cleared here, before the base class runs its own
                // disposal.
                this.SecondUUTChannel = null;
                this.SeondElectricChannelControl = null;
            }
            base.Dispose(disposing);
        }
    }
}
