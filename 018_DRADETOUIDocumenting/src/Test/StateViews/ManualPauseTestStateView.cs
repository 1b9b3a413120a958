/*
 * Sets up the test form's function keys while a test is manually paused. F4 and F5 are cleared and
 * hidden. F6 gets the start image and a handler that returns the run state to manual running.
 */
using DRADETO.Documenting;
using DRADETO.Resources;
using System;
using System.Windows.Forms;

namespace DRADETO.UI.Documenting.Test.StateViews
{
    internal class ManualPauseTestStateView : TestStateView
    {
        public ManualPauseTestStateView(TestForm testForm)
            : base(testForm)
        {
        }

        public override void Show()
        {
            F4.Image = null;
            F4.Tag = null;
            F4.Visible = false;

            F5.Image = null;
            F5.Tag = null;
            F5.Visible = false;

            F6.Image = ImagesManager.Start;
            // The handler is kept in Tag instead of being attached to an event. F6's visibility is
            // not set here.
            F6.Tag = new EventHandler(this.ManualPause_ToContinue);
        }

        #region  ---------- ManualPause ----------
        protected void ManualPause_ToContinue(object sender, EventArgs e)
        {
            // Only the shared run state changes here; sender and e are not used.
            RunningInfo.State = DRADETO.Documenting.Types.TRunningState.ManualRunning;
        }
        #endregion
    }
}
