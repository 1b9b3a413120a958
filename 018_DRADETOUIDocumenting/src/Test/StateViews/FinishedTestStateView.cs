/*
 * Shows the end of a run. It halts the current test point and the controller's source, binds F1 to
 * the exit prompt and F6 to saving the per-instrument pass results into the task, and keeps the
 * current testing view on screen.
 */
using System;
using DRADETO.Resources;

namespace DRADETO.UI.Documenting.Test.StateViews
{
    /// <summary>
    /// After the last point: the block stops, F1 leaves, F6 saves the results (passed or failed per
    /// instrument) into the task.
    /// </summary>
    internal class FinishedTestStateView : TestStateView
    {
        public FinishedTestStateView(TestForm testForm)
            : base(testForm)
        {
        }

        public override void Show()
        {
            // The test point is stopped before the source, and both stop every time this state is
            // shown.
            if (this.TestMethod != null)
                this.TestMethod.StopCurrentTestPoint();
            DRADETO.Module.Controller.Controller.Entity.StopSource();

            F1.Image = ImagesManager.Cancel;
            F1.Tag = new EventHandler(this.TestForm.AskToExit);
            F1.Visible = true;

            F6.Image = ImagesManager.File_Save;
            F6.Tag = new EventHandler(Finished_Save);
            F6.Visible = true;

            if (this.TestForm.CurrentTestingView != null)
                this.TestForm.CurrentTestingView.Visible = true;
        }

        /// <summary>
        /// Only F6 is hidden here; F1 keeps its image and its exit handler.
        /// </summary>
        public override void Hide()
        {
            F6.Visible = false;
        }

        /// <summary>
        /// Follows the same save path as TestForm.SaveToTask, passing the pass results from
        /// GetIsPasseds; it does nothing when there is no test method.
        /// </summary>
        private void Finished_Save(object sender, EventArgs e)
        {
            if (this.TestMethod != null)
                this.TestMethod.SaveTaskResults(this.TestMethod.GetIsPasseds());
        }
    }
}
