/*
 * The button set for an automatically running test. F2 switches the testing view when there is
 * more than one, F3 goes back a point, F4 skips a point, F5 moves on after a reading, and F6
 * pauses. Show also makes the current testing view visible and subscribes to running-point changes
 * so F3 appears only away from the first point. Hide reverses all of this. Pausing stops the
 * current point and sets the state to AutoPause, which AutoPauseTestStateView later turns back to
 * AutoRunning.
 */
using System;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using System.Windows.Forms;
using DRADETO.Core;

using SelreFen.OS;
using SelreFen.IO.Log;

using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Types;

namespace DRADETO.UI.Documenting.Test.StateViews
{
    internal class AutoRunningTestStateView : TestStateView
    {
        public AutoRunningTestStateView(TestForm testForm)
            : base(testForm)
        {
        }

        public override void Show()
        {
            //判断是否有多测试点
            if (this.TestForm.TestingViewList.Count > 1)
            {
                // F2 shows the icon of the view it will switch to, not of the current one.
                this.F2.Image = this.TestForm.NextTestingView.Image;
                this.F2.Tag = new EventHandler(SwitchTestingView);
                this.F2.Visible = true;
            }
            else
            {
                this.F2.Image = null;
                this.F2.Tag = null;
                this.F2.Visible = false;
            }

            this.F3.Image = ImagesManager.PrevPoint;
            this.F3.Tag = new EventHandler(AutoRunning_ToPrevPoint);
            // F3 starts hidden at the first test point, since there is nothing to go back to.
            this.F3.Visible = !RunningInfo.RunningPoints.IsFirstTestPoint(RunningInfo.RunningPoints.Current);

            this.F4.Image = ImagesManager.SkipPoint;
            this.F4.Tag = new EventHandler(AutoRunning_ToSkipPoint);
            this.F4.Visible = true;

            this.F5.Image = ImagesManager.NextPoint;
            this.F5.Tag = new EventHandler(AutoRunning_ToNextPoint);
            this.F5.Visible = true;

            this.F6.Image = ImagesManager.Pause;
            this.F6.Tag = new EventHandler(AutoRunning_Pause);
            this.F6.Visible = true;

            this.TestForm.CurrentTestingView.Visible = true;


            // The handler is removed before it is added. Delegates on the same method and target
            // compare equal, so calling Show again leaves exactly one subscription instead of
            // piling up duplicates.
            RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
            RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);


        }

        private void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            if (this.TestForm != null)
            {
                // The visibility change is handed to TestForm.UIThread instead of being applied
                // directly in the event callback.
                this.TestForm.UIThread(delegate
                {
                    // F3 is shown only in the AutoRunning state and away from the first point, so
                    // a point change during a pause hides it.
                    if (RunningInfo.State == TRunningState.AutoRunning && !sender.IsFirstTestPoint(curPoint))
                        F3.Visible = true;
                    else
                        F3.Visible = false;

                });
            }
        }

        public override void Hide()
        {
            // Unsubscribing first keeps point changes from setting F3 on a hidden view.
            RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
            
            this.TestForm.CurrentTestingView.Visible = false;

            this.F2.Visible = false;
            this.F3.Visible = false;
            this.F4.Visible = false;
            this.F5.Visible = false;
            this.F6.Visible = false;
            base.Hide();
        }
        
        

        protected void AutoRunning_ToPrevPoint(object sender, EventArgs e)
        {
            // If the move back fails, F3 is hidden so the same request cannot be repeated.
            if (!this.TestMethod.MoveToPreviousTestPoint())
                this.F3.Visible = false;
        }

        protected void AutoRunning_ToNextPoint(object sender, EventArgs e)
        {
            // The test moves on only after the current point has been read successfully; otherwise
            // it stays on the same point.
            if (this.TestMethod.ReadingCurrentTestPoint())
                this.TestMethod.MoveToNextTestPoint();
        }

        protected void AutoRunning_Pause(object sender, EventArgs e)
        {
            // The current point is stopped before the state changes, so the pause takes effect on
            // the point being run.
            this.TestMethod.StopCurrentTestPoint();

            RunningInfo.State = TRunningState.AutoPause;
        }

        protected void AutoRunning_ToSkipPoint(object sender, EventArgs e)
        {
            this.TestMethod.SkipTestPoint();
        }
    }
}
