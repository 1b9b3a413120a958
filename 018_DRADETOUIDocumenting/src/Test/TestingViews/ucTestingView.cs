using System;
using System.Drawing;
using DRADETO.Documenting.Runtime;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.UI.Documenting.Test.Methods;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// One page of the test screen. A view places its controls on the test form itself and shows or
    /// hides them with its Visible; F2 goes round the views, showing the next view's Image.
    /// </summary>
    internal abstract class ucTestingView : IDisposable
    {
        private bool _visible = false;

        protected TestForm TestForm { get; private set; }
        protected RefTestChannel RefChannel { get; private set; }
        protected TestChannel UUTChannel { get; private set; }

        protected TRunningInfo RunningInfo
        {
            get { return TestForm.RunningInfo; }
        }

        protected TestMethod TestMethod
        {
            get { return TestForm.TestMethod; }
        }

        public virtual bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public abstract Image Image { get; }

        protected ucTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
        {
            TestForm = testForm;
            RefChannel = refChannel;
            UUTChannel = uutChannel;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
