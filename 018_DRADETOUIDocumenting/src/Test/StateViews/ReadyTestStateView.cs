using System;
using DRADETO.Documenting.Types;
using DRADETO.Resources;

namespace DRADETO.UI.Documenting.Test.StateViews
{
    /// <summary>
    /// Before the run: F1 leaves, F5 starts stepping by hand (when the controller may be run by
    /// hand), F6 starts the automatic run. Starting goes to the first point, which sets the block's
    /// set point.
    /// </summary>
    internal class ReadyTestStateView : TestStateView
    {
        private readonly bool _isManualController;

        public ReadyTestStateView(TestForm testForm, bool isManualController)
            : base(testForm)
        {
            _isManualController = isManualController;
        }

        public override void Show()
        {
            F1.Image = ImagesManager.Cancel;
            F1.Tag = new EventHandler(this.TestForm.AskToExit);
            F1.Visible = true;

            F2.Visible = F3.Visible = F4.Visible = false;

            F5.Image = ImagesManager.Start;
            F5.Tag = new EventHandler(Ready_ToManualRunning);
            F5.Visible = _isManualController;

            F6.Image = ImagesManager.AutoTest;
            F6.Tag = new EventHandler(Ready_ToAutoRunning);
            F6.Visible = true;

            if (this.TestForm.CurrentTestingView != null)
                this.TestForm.CurrentTestingView.Visible = true;
        }

        public override void Hide()
        {
            F5.Visible = false;
            F6.Visible = false;
        }

        private void Ready_ToManualRunning(object sender, EventArgs e)
        {
            RunningInfo.State = TRunningState.ManualRunning;
            RunningInfo.RunningPoints.Reset();
        }

        private void Ready_ToAutoRunning(object sender, EventArgs e)
        {
            RunningInfo.State = TRunningState.AutoRunning;
            RunningInfo.RunningPoints.Reset();
        }
    }
}
