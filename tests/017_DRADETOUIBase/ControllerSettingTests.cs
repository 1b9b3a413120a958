using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using DRADETO.Module.Controller;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using Tests.Windows;
using Xunit;

namespace Tests.UIBase
{
    /// <summary>
    /// Runs in the controller tests' collection: it uses the controller they start on the board
    /// stand-in.
    /// </summary>
    [Collection("Test collection for Tests.Controller.ControllerTests")]
    public class ControllerSettingTests
    {
        /// <summary>
        /// Answers the next message box with the button of the answer.
        /// </summary>
        internal static void Answer(DialogResult answer)
        {
            Finger.WhenOpens<IMessageBox>(f => Finger.Tap(f.Controls["btn" + answer]));
        }

        [Fact]
        public void RestoredDefaultsAreSentToTheController()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            DRADETO.Module.Controller.Controller c = DRADETO.Module.Controller.Controller.Entity;
            ControlOptions kept = new ControlOptions(c.CtrlOptions);
            ControlOptions changed = new ControlOptions(c.CtrlOptions);
            changed.StabilityTolerance = 0.5;
            changed.StabilizationDwellMinutes = 9;
            Assert.True(c.SetControlParams(changed));
            try
            {
                using (ControllerSettingForm form = new ControllerSettingForm())
                {
                    Answer(DialogResult.OK);
                    Finger.Tap(form.Controls.Find("btnRestorePara", true)[0]);
                    Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }

                double stable = c.IsHighTemperatureDryBlock ? DefaultConfig.H_DefaultStable : DefaultConfig.L_DefaultStable;
                Assert.Equal(stable, c.CtrlOptions.StabilityTolerance, 6);
                Assert.Equal(DefaultConfig.DwellTime, c.CtrlOptions.StabilizationDwellMinutes, 6);
            }
            finally
            {
                // The restored defaults limit the block's rate; the later tests take it as they found it.
                c.SetControlParams(kept);
            }
        }

        [Fact]
        public void ReadingsReachTheScreenOnlyOnItsOwnThread()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            using (ControllerSettingForm form = new ControllerSettingForm())
            {
                // Built, not shown yet: the block's polling must not write into it from its thread.
                ucListItem signal = (ucListItem)form.Controls.Find("liSensorSignal", true)[0];
                signal.TailText = null;
                Thread.Sleep(1500);
                Assert.Null(signal.TailText);
                form.Show();
                Assert.True(Finger.WaitFor(() => signal.TailText != null, 5));
            }
        }
    }
}
