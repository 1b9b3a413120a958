/*
 * Drives the setup and calibration screens by showing them and tapping their controls with Finger,
 * and checks the stored calibration and setpoint files they rely on. Any dialog a tap opens is
 * answered by a handler registered with Finger.WhenOpens or Finger.Answering before that tap,
 * because the tap does not return until the dialog closes. Tests that write under the profiles
 * folder first keep the file's old text, then write it back or delete the file. The electrical and
 * controller tests first run those modules' test class constructors, which start the module once
 * per process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Module.Electric;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using DRADETO.UI.Setup.Service;
using DRADETO.UI.Setup.Service.ControllerCal;
using DRADETO.UI.Setup.Service.ElectricalCalibration;
using DRADETO.UI.Setup.Service.Update;
using DRADETO.Windows.Forms;
using Tests.Windows;
using Xunit;

namespace Tests.Setup
{
    public class CalibrationScreensTests
    {
        /// <summary>
        /// Returns the first list row whose control name matches, or null when the form has none
        /// with that name.
        /// </summary>
        private static ucListItem Item(System.Windows.Forms.Form form, string name)
        {
            return Finger.FindAll<ucListItem>(form).Find(i => i.Name == name);
        }

        [Fact]
        public void TemperatureCalibrationOpensItsMeansScreen()
        {
            using (CalibrationSelectForm form = new CalibrationSelectForm(CalibrationRole.Field))
            {
                // The form is shown so its controls exist and are laid out before they are tapped.
                form.Show();
                Assert.NotNull(Finger.Opens<TempCalMeansSelectForm>(() => Finger.Tap(Item(form, "liTempCal"))));
            }
        }

        /// <summary>
        /// Opens the field user's CH1 mA calibration over a stored one with the points 5, 10 and
        /// 15 (the module on the electrical board stand-in), does the steps and closes it.
        /// </summary>
        private static void InMACalibration(Action<ElecCalProcessForm> steps)
        {
            // A class constructor runs at most once, so every test that calls this shares one
            // started module.
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Electric.ElectricityTests).TypeHandle);
            Electricity e = Electricity.Entity;
            // Both channels are kept so the finally can reload them whatever the steps left
            // loaded.
            ElectricalChannel beforeA = e.CHA, beforeB = e.CHB;
            // The stored user calibration has identical point arrays (5, 10, 15), so the field
            // screen opens over known stored points.
            Assert.True(Electricity.Commands.SetCalibrationData(CalibrationRole.User, new ElectricCalibrationData((ushort)ElectricalChannelCode.CHA_mA,
                (ushort)ElectricalChannel.CHA_mA.Unit.Id, new[] { 5f, 10f, 15f }, new[] { 5f, 10f, 15f }, new DateTime(2026, 1, 5))));
            try
            {
                using (ElecCalProcessForm form = new ElecCalProcessForm((ushort)ElectricalChannelCode.CHA_mA, CalibrationRole.Field, "mA", null))
                {
                    form.Show();
                    steps(form);
                }
            }
            finally
            {
                // Runs even when the steps fail, so the next test sees the default calibration and
                // the original channels.
                Electricity.Commands.RestoreCalibration((ushort)ElectricalChannelCode.CHA_mA);
                e.LoadChannels(beforeA, null, beforeB, null);
            }
        }

        /// <summary>
        /// The point button of the row on a calibration screen (the block's uses the same layout).
        /// </summary>
        internal static ucButton PointButton(System.Windows.Forms.Form form, int row)
        {
            // Point buttons are matched by layout: a left edge of 85 px and an int Tag equal to
            // the row, with 0 as the first point. Buttons whose Tag is not an int are skipped.
            return Finger.FindAll<ucButton>(form).Find(b => b.Left == 85 && b.Tag is int && (int)b.Tag == row);
        }

        [Fact]
        public void PointTappedAfterGoingBackToTheStartOffersTheShownValue()
        {
            // NaN makes the final check fail if the numeric box never opens.
            double offered = double.NaN;
            InMACalibration(form =>
            {
                ucToolBar toolBar = Finger.FindAll<ucToolBar>(form)[0];
                // The first point is changed to 6, then the calibration is started and left
                // again from its first point: the stored points are shown anew.
                Finger.WhenOpens<NumericBox>(f => { f.Value = 6; Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].BottomButton); });
                Finger.Tap(PointButton(form, 0));
                // The bottom toolbar button starts the calibration; btnPrevStep then leaves it
                // from its first point.
                Finger.Tap(toolBar.BottomButton);
                Finger.Tap(form.Controls["btnPrevStep"]);
                // The stored 5 is shown with four decimals, not the 6 entered before the start.
                Assert.Equal("5.0000", PointButton(form, 0).Text);

                // Records the value the box opens with, then closes it with the top button, so
                // only the offered value is checked.
                Finger.WhenOpens<NumericBox>(f => { offered = f.Value; Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].TopButton); });
                Finger.Tap(PointButton(form, 0));
            });
            // Compared to three decimal places.
            Assert.Equal(5, offered, 3);
        }

        [Fact]
        public void EditAndCancelZeroComeBackWhenTheFirstPointIsLeft()
        {
            InMACalibration(form =>
            {
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                // Once the calibration has started, restore is hidden; it comes back only after
                // stepping back.
                Assert.False(form.Controls["btnRestore"].Visible);
                Finger.Tap(form.Controls["btnPrevStep"]);
                Assert.True(form.Controls["btnRestore"].Visible);
                Assert.True(form.Controls["btnCancelZero"].Visible);
            });
        }

        [Fact]
        public void CutTemperatureFieldCacheLoadsAsNone()
        {
            string folder = FilePath.Profiles + @"\ControllerCalibration", file = folder + @"\TempFieldUser.JSon";
            // Null means there was no file, so the finally deletes the one written here.
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            Directory.CreateDirectory(folder);
            // The JSON is cut off inside the array; Load must give null for it rather than throw.
            File.WriteAllText(file, "{\"SetPoints\": [100.0, 20");
            try
            {
                Assert.Null(TemperatureFieldDataSave.Load(CalibrationRole.User));
            }
            finally
            {
                if (kept != null) File.WriteAllText(file, kept); else File.Delete(file);
            }
        }

        [Fact]
        public void SavedReadingCorrectionLoadsBack()
        {
            string file = FilePath.Profiles + @"\ControllerCalibration\PVCorrect.JSon";
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            // One point each, with distinct external and internal reference values, so reading
            // back ExtRefValues shows which list was stored where.
            ControllerPVCorrectDataSave data = new ControllerPVCorrectDataSave();
            data.SetPoints.Add(50f);
            data.ExtRefValues.Add(50.2f);
            data.IntRefValues.Add(49.9f);
            try
            {
                Assert.True(data.Save());
                Assert.Equal(new List<float> { 50.2f }, ControllerPVCorrectDataSave.Load().ExtRefValues);
            }
            finally
            {
                if (kept != null) File.WriteAllText(file, kept); else File.Delete(file);
            }
        }

        [Fact]
        public void SetpointCountConfirmedUnchangedKeepsTheListedPoints()
        {
            float[] points = { -25f, 10f, 50f, 100f, 150f };
            using (SetpointListEditForm form = new SetpointListEditForm(-30f, 155f, 2, new List<float>(points), 3, 7, null))
            {
                form.Show();
                // Confirming the count box with its bottom button and no edit must leave all five
                // points in their order.
                Finger.WhenOpens<NumericBox>(f => Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].BottomButton));
                Finger.Tap(form.Controls.Find("btnCount", true)[0]);
                Assert.Equal(points, form.Points);
            }
        }

        [Fact]
        public void SetpointCountRaisedSpreadsThePointsOverTheRange()
        {
            using (SetpointListEditForm form = new SetpointListEditForm(-30f, 155f, 2, new List<float> { -25f, 0f, 50f, 100f, 150f }, 3, 7, null))
            {
                form.Show();
                Finger.Tap(form.Controls.Find("btnCountUp", true)[0]);
                // Raising the count from 5 to 6 gives ends at the range limits -30 and 155 and
                // inner points 0, 40, 80, 120.
                Assert.Equal(new float[] { -30f, 0f, 40f, 80f, 120f, 155f }, form.Points);
            }
        }

        /// <summary>
        /// Runs the controller calibration screen with the taps (message boxes answered Yes or OK)
        /// until it closes, then gives the controller a reading before the screen is disposed.
        /// </summary>
        private static void RunControllerProcessForm(CalibrationRole role, Action<ControllerProcessForm> taps)
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            // A message box gets its Yes button tapped, or OK when Controls["btnYes"] is null; any
            // other form returns null and is left alone.
            Timer answer = Finger.Answering(f => f is IMessageBox ? f.Controls["btnYes"] ?? f.Controls["btnOK"] : null);
            try
            {
                using (ControllerProcessForm form = new ControllerProcessForm(CalItem.mV, role))
                {
                    // Registered before ShowDialog, which blocks until the taps close the screen.
                    Finger.WhenOpens<ControllerProcessForm>(taps);
                    form.ShowDialog();
                    DRADETO.Module.Controller.Controller c = DRADETO.Module.Controller.Controller.Entity;
                    // No assertion follows: the test passes when this reading, sent after the
                    // screen closed, goes through without an exception.
                    c.SetProcessValues(c.PV);
                }
            }
            finally
            {
                // Disposed even when the form throws, so later tests' message boxes are not
                // answered.
                answer.Dispose();
            }
        }

        [Fact]
        public void ControllerCalibrationClosedAfterRestoreHearsNoMoreReadings()
        {
            RunControllerProcessForm(CalibrationRole.Customer, f =>
            {
                // Restore is confirmed by the answering handler, and the top button then leaves
                // the screen.
                Finger.Tap(f.Controls.Find("btnRestore", true)[0]);
                Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].TopButton);
            });
        }

        [Fact]
        public void ControllerCalibrationCancelledAtAPointHearsNoMoreReadings()
        {
            RunControllerProcessForm(CalibrationRole.Manufacturing, f =>
            {
                // The bottom button starts the calibration at its first point, and the top button
                // leaves it there.
                Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].BottomButton);
                Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].TopButton);
            });
        }

        [Fact]
        public void BoardReplacementRowOpensOnATapBesideItsText()
        {
            using (RunInfoForm form = new RunInfoForm(CalibrationRole.Manufacturing))
            {
                form.Show();
                ucListItem row = Item(form, "liSystemBoardReplace");
                // The tap lands 20 px from the row's right edge at half its height, beside the
                // text rather than on it; Opens gives the form the tap opened.
                Assert.NotNull(Finger.Opens<SystemBoardReplacementForm>(() => Finger.Tap(row, new System.Drawing.Point(row.Width - 20, row.Height / 2))));
            }
        }
    }
}
