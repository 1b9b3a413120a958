using System;
using System.Windows.Forms;
using System.Drawing;

using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.UI.Components;
using DRADETO.Documenting.Runtime;
using DRADETO.Windows.Forms;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
	/// <summary>
	/// 1个UUT，两个Channel，一个手动表激励，一个自动表记录值
	/// </summary>
	internal class ucOneUUTWithTwoChannelTestingView : ucSingleManualInputChannelTestingView
	{
		/// <summary>
		/// Field name keeps the spelling of the SeondElectricChannelControl property it backs.
		/// </summary>
		private ucElectricChannelControl _SeondElectricChannelControl;

		private TestChannel _SecondUUTChannel;

		#region Visible
		/// <summary>
		/// Gets or sets the visible.
		/// </summary>
		/// <value>The visible.</value>
		public override bool Visible
		{
			set
			{
				// Only a real change propagates, so setting the same value twice does not touch
				// the second control again.
				if (base.Visible != value)
				{
					base.Visible = value;

					// The second control exists only after InitializeComponents ran with an
					// electric second channel, so it can be null here.
					if (SeondElectricChannelControl != null)
						SeondElectricChannelControl.Visible = base.Visible;
				}
			}
			get
			{
				return base.Visible;
			}
		}
		#endregion


		#region SeondElectricChannelControl
		/// <summary>
		/// Gets or sets the seond electric channel control.
		/// </summary>
		/// <value>The seond electric channel control.</value>
		protected ucElectricChannelControl SeondElectricChannelControl
		{
			get { return _SeondElectricChannelControl; }
			private set { _SeondElectricChannelControl = value; }
		}
		#endregion

		#region SecondUUTChannel
		/// <summary>
		/// Gets or sets the second UUT channel.
		/// </summary>
		/// <value>The second UUT channel.</value>
		protected TestChannel SecondUUTChannel
		{
			get { return _SecondUUTChannel; }
			private set { _SecondUUTChannel = value; }
		}
		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="ucOneUUTWithTwoChannelTestingView"/>
		/// class.
		/// </summary>
		/// <param name="testForm">The test form.</param>
		/// <param name="refChannel">The reference test channel.</param>
		/// <param name="uutChannel">The UUT channel.</param>
		/// <param name="secondUUTChannel">The second UUT channel.</param>
		public ucOneUUTWithTwoChannelTestingView(TestForm testForm,
			RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
			: base(testForm, refChannel, uutChannel)
		{
			// Must be stored before any call to InitializeComponents, which reads it to decide
			// whether the second control is built.
			SecondUUTChannel = secondUUTChannel;
		}

		#region Initialize
		/// <summary>
		/// Initializes the components.
		/// </summary>
		protected override void InitializeComponents()
		{
			//TestInfomation
			TestInfoBar = new ucTestInfoBar();
			TestInfoBar.Location = new Point(0, 1);
			TestInfoBar.Visible = this.Visible;
			TestInfoBar.Parent = this.TestForm;
			TestInfoBar.RunningPointList = this.RunningInfo.RunningPoints;

			// Controls are stacked top to bottom; each block advances top to its own Bottom, so a
			// missing channel leaves no gap.
			int top = TestInfoBar.Bottom;
			if (InputTestCh != null)
			{
				//Manual InputChannelControl
				InputChannelControl = new ucManualInputIndicationChannelControl(InputTestCh);
				InputChannelControl.Location = new Point(0, top);
				InputChannelControl.Size = new Size(538, 150);
				InputChannelControl.Visible = this.Visible;
				InputChannelControl.Parent = this.TestForm;
				// Both DUT names come from the first task instrument; an empty Instruments list
				// throws here rather than being skipped.
				if (this.RunningInfo.Task.Instruments[0] != null)
					InputChannelControl.DUTName = this.RunningInfo.Task.Instruments[0].Name;
				// Unsubscribing first keeps a repeated InitializeComponents from attaching the tap
				// handler twice.
				InputChannelControl.textPV.Tapped -= textPV_Tapped;
				InputChannelControl.textPV.Tapped += textPV_Tapped;

				top = InputChannelControl.Bottom;
			}
			// A second channel that is not an ElectricTestChannel, or is null, gets no control and
			// the reference control moves up.
			if (SecondUUTChannel is ElectricTestChannel)
			{
				//UUT SeondElectricChannelControl
				SeondElectricChannelControl = new ucElectricChannelControl(
					SecondUUTChannel as ElectricTestChannel);
				SeondElectricChannelControl.Location = new Point(0, top);
				SeondElectricChannelControl.Size = new Size(538, 150);
				SeondElectricChannelControl.Visible = this.Visible;
				SeondElectricChannelControl.Parent = this.TestForm;
				if (this.RunningInfo.Task.Instruments[0] != null)
					SeondElectricChannelControl.DUTName = this.RunningInfo.Task.Instruments[0].Name;

				top = SeondElectricChannelControl.Bottom;
			}
			//RefChannelControl
			RefChannelControl = new ucRefChannelControl(RefChannel);
			RefChannelControl.Location = new Point(0, top);
			// Only the height is forced; the reference control keeps its own width, unlike the
			// fixed 538 of the other two.
			RefChannelControl.Size = new Size(RefChannelControl.Width, 150);
			RefChannelControl.Visible = this.Visible;
			RefChannelControl.Parent = this.TestForm;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the <see cref="T:System.Windows.Forms.Control"/> is reclaimed by garbage collection.
		/// </summary>
		/// <param name="disposing">If true then disposing the specific resource.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only references are dropped here; the control stays parented to the test form
				// and is not disposed by this method.
				SecondUUTChannel = null;
				SeondElectricChannelControl = null;
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Event Interface
		#region textPV_Tapped
		private void textPV_Tapped(object sender, EventArgs e)
		{
			// Title follows the running point current at tap time, not the one when the box later
			// closes.
			TRunningPoint curPoint = RunningInfo.RunningPoints.Current;
			string title = GetModelessNumericBoxTitle(curPoint);

			ModelessNumericBox.Show(276, 1, title,
				InputTestCh.Image, InputTestCh.PV,
				new OnNumericBoxPadEnterEventHandler(
					OnModelessNumericBoxPadEnterEventHandler));
		}

		/// <summary>
		/// The entered value is written straight to the manual input channel with no range check.
		/// </summary>
		private void OnModelessNumericBoxPadEnterEventHandler(double value)
		{
			InputTestCh.PV = value;
		}		
		#endregion
		#endregion
	}
}
