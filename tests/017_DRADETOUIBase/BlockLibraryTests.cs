/*
 * Tests of the block calibration screen, run against the controller that the controller tests'
 * class constructor starts. Each test builds a BlockStyle with calibration points and their
 * measured values and opens a BlockCalibrationForm on it. Handlers for the dialogs it will raise
 * are registered with Finger.WhenOpens before the tap that opens them, because those dialogs open
 * inside the tap. The tests then check what BlockMgr stored or what the NumericBox offered. Blocks
 * saved and temperature units changed are put back in finally blocks, so later tests in the shared
 * collection find them as before.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Devices;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Module.Controller.Blocks;
using DRADETO.Module.Electric;
using DRADETO.UI.Base.Block;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Formulae.Temperature.RTDS;
using Tests.Windows;
using Xunit;

namespace Tests.UIBase
{
    /// <summary>
    /// Runs in the controller tests' collection: the calibration screen reads the controller they
    /// start on the board stand-in.
    /// </summary>
    [Collection("Test collection for Tests.Controller.ControllerTests")]
    public class BlockLibraryTests
    {
        [Fact]
        public void BlockSavedOnItsCalibrationScreenIsFoundInPointOrder()
        {
            // Makes sure the controller tests' static setup has run before the form reads the
            // controller; the runtime runs a class constructor at most once.
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            // Eight hex characters of a fresh GUID keep the name unique, so a block left from an
            // earlier run cannot satisfy the Contains check.
            string name = "Block " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The points are given out of order (100, 0, 50), with each measured value at the same
            // index as its point; the assertions check that sorting moves the pairs together.
            BlockStyle block = new BlockStyle { Name = name, CalPoints = new[] { 100f, 0f, 50f }, Actuals = new[] { 100.4f, 0.1f, 50.2f } };
            try
            {
                using (BlockCalibrationForm form = new BlockCalibrationForm(block))
                {
                    // Registered before the tap because the message box opens during it; answering
                    // OK is what the assertions below rely on for the block to be stored.
                    ControllerSettingTests.Answer(DialogResult.OK);
                    Finger.Tap(form.Controls.Find("btnPrevStep", true)[0]);
                }

                // Saved sorted by point, each measured value staying with its point.
                Assert.Contains(name, BlockMgr.GetFilesNames());
                BlockStyle found = BlockMgr.GetBlockStyle(name);
                // Sorted by point: 0, 50, 100, and the actuals follow their points as 0.1, 50.2,
                // 100.4.
                Assert.Equal(new[] { 0f, 50f, 100f }, found.CalPoints);
                Assert.Equal(new[] { 0.1f, 50.2f, 100.4f }, found.Actuals);
            }
            finally
            {
                // Runs even when an assertion fails, so no test block stays in the library.
                BlockMgr.DeleteBlock(name);
            }
        }

        [Fact]
        public void PointConfirmedUnchangedInFahrenheitKeepsItsValue()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            // Both the system unit and the controller's unit are kept so the finally block can
            // restore each of them.
            TemperatureUnit before = SystemSettings.SystemTemperatureUnit;
            DRADETO.Module.Controller.Controller c = DRADETO.Module.Controller.Controller.Entity;
            TemperatureUnit controllerBefore = c.TemperatureUnit;
            BlockStyle block = new BlockStyle { Name = "Block F", CalPoints = new[] { 50f, 100f }, Actuals = new[] { 50.2f, 100.4f } };
            List<double> shown = new List<double>();
            // The program sets the controller's unit with the system unit.
            SystemSettings.SystemTemperatureUnit = c.TemperatureUnit = TemperatureUnit.F;
            try
            {
                using (BlockCalibrationForm form = new BlockCalibrationForm(block))
                {
                    form.Show();
                    ucButton point = Tests.Setup.CalibrationScreensTests.PointButton(form, 0);
                    // The point is opened twice; the second opening shows whether confirming the
                    // first changed the stored value.
                    for (int i = 0; i < 2; i++)
                    {
                        Finger.WhenOpens<NumericBox>(f =>
                        {
                            shown.Add(f.Value);
                            Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].BottomButton);
                            // If the bottom button did not close the box with OK, the top button
                            // is tapped as well, so no box stays open to block the next tap.
                            if (f.DialogResult != DialogResult.OK) Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].TopButton);
                        });
                        Finger.Tap(point);
                    }
                }
                // 50 °C is offered as 122 °F and stays 50 °C: offered again as 122 °F.
                Assert.Equal(2, shown.Count);
                // 50 °C × 9/5 + 32 = 122 °F, compared to one decimal place; if the confirmed 122
                // had been stored as a different Celsius value, the second offer would differ.
                Assert.All(shown, value => Assert.Equal(122, value, 1));
            }
            finally
            {
                SystemSettings.SystemTemperatureUnit = before;
                c.TemperatureUnit = controllerBefore;
            }
        }

        [Fact]
        public void PointEditedBeforeARunLeftAtItsFirstPointIsDiscarded()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            BlockStyle block = new BlockStyle { Name = "Block left", CalPoints = new[] { 50f, 100f }, Actuals = new[] { 50.2f, 100.4f } };
            // NaN makes the final comparison fail if either box never opened.
            double offered = double.NaN, shown = double.NaN;
            Tests.Controller.ControllerTests.WithOwnElectricalBoard(port =>
            {
                VirtualPorts.Register(port, new ElectricalBoard(null));
                Assert.True(Electricity.Initialize());
                // The reference channel gets a Callendar–Van Dusen equation with R0 = 100 and only
                // its first coefficient nonzero.
                ExternalReferenceChannel.Entity.TemperatureParams = new ExternalRefTemperatureParams(new CVDEquation(string.Empty, "mprt1", "1", 100, 3.9083e-3, 0, 0));
                using (BlockCalibrationForm form = new BlockCalibrationForm(block))
                {
                    form.Show();
                    ucButton point = Tests.Setup.CalibrationScreensTests.PointButton(form, 0);
                    Finger.WhenOpens<NumericBox>(f =>
                    {
                        offered = f.Value;
                        // The value is raised by 10 and confirmed, so the point carries an edit
                        // when the run starts.
                        f.Value = offered + 10;
                        Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].BottomButton);
                    });
                    Finger.Tap(point);
                    // Start with the offered reference channel, then back from the first point.
                    Finger.WhenOpens<BlockStandardMeasureSetupForm>(f => Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].BottomButton));
                    // Starts the run; the handler registered just before accepts the
                    // reference-channel setup form with its bottom button.
                    Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                    Finger.Tap(form.Controls.Find("btnPrevStep", true)[0]);
                    Finger.WhenOpens<NumericBox>(f =>
                    {
                        shown = f.Value;
                        Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].TopButton);
                    });
                    Finger.Tap(point);
                }
            });
            // The point offers its original value again (to one decimal place), not offered + 10,
            // so the edit was dropped when the run was left.
            Assert.Equal(offered, shown, 1);
        }
    }
}
