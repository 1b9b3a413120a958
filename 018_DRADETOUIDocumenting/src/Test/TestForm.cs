/*
 * Hosts a test run on a 640 by 480 borderless form placed at the screen origin, with six function
 * buttons down the right edge whose actions change at run time. Each button's Tag holds an
 * EventHandler, and one shared tap handler calls whatever is stored there. State views, kept per
 * TRunningState, set those Tags and the button images. The testing views in TestingViewList are
 * cycled with NextTestingView. The form owns the state views, the testing views and the
 * TestMethod, and disposes all of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Test.Methods;
using DRADETO.UI.Documenting.Test.StateViews;
using DRADETO.UI.Documenting.Test.TestingViews;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Documenting.Test
{
    /// <summary>
    /// Base of the screens that run a task: the testing views on the left, the function keys F1 to
    /// F6 on the right. A key runs the EventHandler its Tag holds; the state views set them.
    /// </summary>
    public class TestForm : ucForm
    {
        internal ucButton btnF1;
        internal ucButton btnF2;
        internal ucButton btnF3;
        internal ucButton btnF4;
        internal ucButton btnF5;
        internal ucButton btnF6;

        private TRunningInfo _runningInfo;
        private readonly List<ucTestingView> _testingViewList = new List<ucTestingView>();
        /// <summary>
        /// Holds the state view used for each running state.
        /// </summary>
        private readonly Dictionary<TRunningState, TestStateView> _stateViews = new Dictionary<TRunningState, TestStateView>();

        public TRunningInfo RunningInfo
        {
            get { return _runningInfo; }
        }

        internal TestMethod TestMethod { get; set; }

        internal List<ucTestingView> TestingViewList
        {
            get { return _testingViewList; }
        }

        internal Dictionary<TRunningState, TestStateView> StateViews
        {
            get { return _stateViews; }
        }

        internal ucTestingView CurrentTestingView { get; set; }

        /// <summary>
        /// The testing view after the current one, round the list.
        /// </summary>
        internal ucTestingView NextTestingView
        {
            get
            {
                // An empty list has no next view, and this check also keeps the modulo below from
                // dividing by zero.
                if (_testingViewList.Count == 0)
                    return null;
                // IndexOf gives -1 when CurrentTestingView is null or not in the list, so the
                // result wraps to the first view. With three views and the current one at index 2,
                // (2 + 1) % 3 gives index 0.
                int index = _testingViewList.IndexOf(CurrentTestingView);
                return _testingViewList[(index + 1) % _testingViewList.Count];
            }
        }

        public TestForm(TRunningInfo runningInfo)
        {
            _runningInfo = runningInfo;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ClientSize = new Size(640, 480);
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(0, 0);

            // Buttons are 78 high and stacked 80 apart: F1 spans y 1 to 79, and F6 starts at 401
            // and ends at 479, just inside the 480-high client area and to the right of the
            // 540-wide testing area.
            ucButton[] buttons = new ucButton[6];
            for (int i = 0; i < buttons.Length; i++)
            {
                ucButton btn = new ucButton();
                btn.Name = "btnF" + (i + 1);
                btn.Location = new Point(540, 1 + i * 80);
                btn.Size = new Size(99, 78);
                // All buttons start hidden and unbound; a state view makes a button visible once
                // it has set its Tag.
                btn.Visible = false;
                btn.Tapped += new EventHandler(FunctionButton_Tapped);
                btn.Parent = this;
                buttons[i] = btn;
            }
            btnF1 = buttons[0];
            btnF2 = buttons[1];
            btnF3 = buttons[2];
            btnF4 = buttons[3];
            btnF5 = buttons[4];
            btnF6 = buttons[5];
        }

        private void FunctionButton_Tapped(object sender, EventArgs e)
        {
            ucButton btn = sender as ucButton;
            // A sender that is not a ucButton, or a button with no EventHandler in its Tag, is
            // ignored, so tapping an unbound key does nothing.
            EventHandler handler = btn != null ? btn.Tag as EventHandler : null;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Saves the results of the run into the task.
        /// </summary>
        protected virtual void SaveToTask(object sender, EventArgs e)
        {
            if (TestMethod != null)
                TestMethod.SaveTaskResults(TestMethod.GetIsPasseds());
        }

        /// <summary>
        /// Asks to leave the run; stops the controller and closes with Cancel.
        /// </summary>
        internal void AskToExit(object sender, EventArgs e)
        {
            // Any answer other than OK leaves the run going untouched.
            if (DialogResult.OK != DRADETO.UI.Components.IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Msg_AskToExit"),
                DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                return;
            // The source is stopped before DialogResult is set, because setting DialogResult on a
            // modal form closes it.
            DRADETO.Module.Controller.Controller.Entity.StopSource();
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposal goes state views first, then testing views, then the test method. Each
                // list is cleared afterwards so no disposed entries remain in it.
                foreach (TestStateView view in _stateViews.Values)
                    view.Dispose();
                _stateViews.Clear();
                foreach (ucTestingView view in _testingViewList)
                    view.Dispose();
                _testingViewList.Clear();
                if (TestMethod != null)
                {
                    TestMethod.Dispose();
                    TestMethod = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
