using DRADETO.UI.Documenting;
using System;
using DRADETO.Documenting.Runtime;
using DRADETO.Resources;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Test.StateViews
{
	/// <summary>
	/// Function-key bar while a test is stepped by hand: F2 switches views, F4 goes back, F5 skips,
	/// F6 reads and advances.
	/// </summary>
	internal class ManualRunningTestStateView : TestStateView
	{
		public ManualRunningTestStateView(TestForm testForm)
			: base(testForm)
		{ }

		#region Show
		/// <summary>
		/// Shows this instance.
		/// </summary>
		public override void Show()
		{
			//F2
			//Visible
			if (TestForm.TestingViewList.Count > 1)
			{
				// F2 shows the image of the view it would switch to, and is only offered when
				// there is more than one view.
				F2.Image = TestForm.NextTestingView.Image;
				F2.Tag = new EventHandler(SwitchTestingView);
				F2.Visible = true;
			}
			else
			{
				F2.Image = null;
				F2.Tag = null;
				F2.Visible = false;
			}
			//F3
			F3.Image = null;
			F3.Tag = null;
			F3.Visible = false;
			//F4
			F4.Image = ImagesManager.PrevPoint;
			// F4 is wired but hidden; it becomes visible only after a point change that leaves the
			// first test point.
			F4.Tag = new EventHandler(ManualRunning_ToPrevPoint);
			F4.Visible = false;
			//F5
			F5.Image = ImagesManager.SkipPoint;
			F5.Tag = new EventHandler(ManualRunning_ToSkipPoint);
			F5.Visible = true;
			//F6
			F6.Image = ImagesManager.NextPoint;
			F6.Tag = new EventHandler(ManualRunning_ToNextPoint);
			F6.Visible = true;

			TestForm.CurrentTestingView.Visible = true;

			// Unsubscribe before subscribe so showing this state repeatedly leaves one handler
			// attached.
			this.RunningInfo.RunningPoints.OnRunningPointChanged -= RunningPoints_OnRunningPointChanged;
			this.RunningInfo.RunningPoints.OnRunningPointChanged += RunningPoints_OnRunningPointChanged;
		}

		void RunningPoints_OnRunningPointChanged(
			TRunningPointList sender, TRunningPoint curPoint, 
			TRunningPoint prePoint, RunningPointChangedType changedType)
		{
			if (TestForm != null)
			{
				// The point-changed event can arrive off the UI thread, so the button is updated
				// through the form.
				UIHelper.UIThread(TestForm, new UIThreadDelegate(delegate()
				{
					if (!sender.IsFirstTestPoint(curPoint))
						this.F4.Visible = true;
					else
						this.F4.Visible = false;
				}));
			}
		}
		#endregion

		#region Hide
		/// <summary>
		/// Hides this instance.
		/// </summary>
		public override void Hide()
		{
			// Detached before hiding so a late point change cannot show F4 on a state that is
			// gone.
			this.RunningInfo.RunningPoints.OnRunningPointChanged -= RunningPoints_OnRunningPointChanged;

			TestForm.CurrentTestingView.Visible = false;

			F2.Visible = false;
			F4.Visible = false;
			F5.Visible = false;
			F6.Visible = false;

			base.Hide();
		}
		#endregion

		#region Event Interface
		/// <summary>
		/// Manuals the running_ to prev point.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void ManualRunning_ToPrevPoint(object sender, EventArgs e)
		{
			// A failed move back is taken as being at the start, so F4 is hidden.
			if (!TestMethod.MoveToPreviousTestPoint())
				this.F4.Visible = false;
		}

		/// <summary>
		/// Manuals the running_ to next point.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void ManualRunning_ToNextPoint(object sender, EventArgs e)
		{
			// Advance only when the reading succeeded; a failed reading stays on the same point.
			if (TestMethod.ReadingCurrentTestPoint())
			{
				TestMethod.MoveToNextTestPoint();
			}
		}

		/// <summary>
		/// Manuals the running_ to skip point.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void ManualRunning_ToSkipPoint(object sender, EventArgs e)
		{
			TestMethod.SkipTestPoint();
		}
		#endregion
	}
}
