/*
 * Abstract base for the views of a test form's states. It keeps the form and exposes its running
 * info, buttons F1 to F6 and test method through getters that read the form on each access.
 * Subclasses override Show and Hide. SwitchTestingView has the event-handler signature and moves
 * the form to its next testing view through SetTestingView.
 */
using System;
using DRADETO.Documenting.Runtime;
using DRADETO.UI.Documenting.Test.Methods;
using DRADETO.UI.Documenting.Test.TestingViews;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Documenting.Test.StateViews
{
    internal abstract class TestStateView : IDisposable
    {
        protected TestForm TestForm { get; private set; }

        protected TRunningInfo RunningInfo { get { return this.TestForm.RunningInfo; } }

        protected ucButton F1 { get { return this.TestForm.btnF1; } }
        protected ucButton F2 { get { return this.TestForm.btnF2; } }
        protected ucButton F3 { get { return this.TestForm.btnF3; } }
        protected ucButton F4 { get { return this.TestForm.btnF4; } }
        protected ucButton F5 { get { return this.TestForm.btnF5; } }
        protected ucButton F6 { get { return this.TestForm.btnF6; } }

        protected TestMethod TestMethod { get { return this.TestForm.TestMethod; } }

        public TestStateView(TestForm testForm)
        {
            this.TestForm = testForm;
        }

        public virtual void Show(){}
        public virtual void Hide() { }

        public virtual void SwitchTestingView(object sender, EventArgs e)
        {
            ucTestingView testingView = this.TestForm.NextTestingView;

            SetTestingView(testingView, true);
        }

        protected void SetTestingView(ucTestingView testingView, bool visible)
        {
            // The casts force a reference comparison, so any overloaded equality on the view type
            // is bypassed. A null view, or the view already current, changes nothing.
            if (testingView != null && (object)testingView != (object)this.TestForm.CurrentTestingView)
            {
                // Suspending layout lets the form lay out once for both visibility changes.
                this.TestForm.SuspendLayout();
                testingView.Visible = visible;
                this.TestForm.CurrentTestingView.Visible = false;
                this.TestForm.CurrentTestingView = testingView;
                this.TestForm.ResumeLayout();
            }
        }

        #region IDisposable Members

        ~TestStateView()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Only the explicit Dispose path clears the form reference; the finalizer passes
                // false and leaves it.
                this.TestForm = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);

            // Dispose has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
