/*
 * The paused state of an automatic test. It keeps the running view's layout but hides the
 * previous, skip and next buttons, and turns F6 into a continue button. Continue restarts the
 * current test point and sets the state back to AutoRunning.
 */
using System;

using DRADETO.Resources;
using DRADETO.Windows.Forms;
using System.Windows.Forms;
using DRADETO.Documenting.Types;

namespace DRADETO.UI.Documenting.Test.StateViews
{
    internal class AutoPauseTestStateView : AutoRunningTestStateView
    {
        public AutoPauseTestStateView(TestForm testForm) : base(testForm) { }

        public override void Show()
        {
            // The base Show runs first and sets up every button; the hiding and the F6 change
            // below must come after it, or the base would make them visible again.
            base.Show();
            // The running-point handler added by the base only shows F3 in the AutoRunning state,
            // so F3 stays hidden while the test is paused.
            this.F3.Visible = this.F4.Visible = this.F5.Visible = false;

            this.F6.Image = ImagesManager.Start;
            // F6's tag now holds the continue handler instead of the base class's pause handler.
            this.F6.Tag = new EventHandler(AutoPause_Continue);
            this.F6.Visible = true;
        }

        #region 暂停状态-->继续显示
        /// <summary>
        /// 暂停状态的显示
        /// </summary>
        protected void AutoPause_Continue(object sender, EventArgs e)
        {
            //继续当前测试点
            this.TestMethod.RestartCurrentTestPoint();
            //模拟运行状态
            RunningInfo.State = TRunningState.AutoRunning;
        }
        #endregion
    }
}
