/*
 * Drives ucController, the controller's main view, against the controller that ControllerTests
 * starts. A setpoint typed into its box must reach the board in Celsius. A difference in field
 * calibration answered Yes must store the board's factory data. The external reference readout
 * must appear when its probe comes online before the view gets a window. Each test first runs
 * ControllerTests' static constructor, so that the controller exists.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DRADETO.Core.ControllerCalibration;
using Devices;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.UI.Base;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Formulae.Temperature.RTDS;
using Tests.Windows;
using Xunit;

namespace Tests.UIBase
{
    /// <summary>
    /// Runs in the controller tests' collection: it uses the controller they start on the board
    /// stand-in.
    /// </summary>
    [Collection("Test collection for Tests.Controller.ControllerTests")]
    public class ControllerViewTests
    {
        [Fact]
        public void SetpointEnteredOnTheViewReachesTheController()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            DRADETO.Module.Controller.Controller c = DRADETO.Module.Controller.Controller.Entity;
            // The setpoint is entered in the controller's display unit and rounded to one decimal,
            // as typed. 80.5 °C is entered as 80.5 in Celsius and as 176.9 in Fahrenheit.
            double setpoint = Math.Round(c.TemperatureUnit.ConvertFromCelsius(80.5), 1);

            bool entered = false;
            // The setpoint box is modal, so the tap below does not return until the box closes. A
            // Windows Forms timer ticking every 200 ms on the UI thread fills the box in from
            // inside that modal loop.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    SetpointBox box = f as SetpointBox;
                    if (box != null)
                    {
                        // A second tick that still finds the box means the first entry was
                        // refused. The box is then cancelled, so the tap returns and the asserts
                        // report the failure.
                        if (entered)
                        {
                            // The box refused the value: leave it rather than wait forever.
                            timer.Stop();
                            box.DialogResult = DialogResult.Cancel;
                            return;
                        }
                        entered = true;
                        // The invariant culture gives a dot as the decimal separator, whatever the
                        // current culture is.
                        box.Controls.Find("textBox", true)[0].Text = setpoint.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        Finger.Tap(Finger.FindAll<ucToolBar>(box)[0].BottomButton);
                        return;
                    }
                }
            };
            using (ucController view = Finger.BuildAnsweringNo(() => new ucController()))
            {
                timer.Start();
                Finger.Tap(view.Controls.Find("lblSetPoint", true)[0]);
                // Stopping the timer once the tap returns keeps it from touching boxes opened
                // later.
                timer.Stop();
            }

            // TargetValue is held in the display unit, while the parameters sent to the board
            // carry Celsius, so 80.5 must come back whatever unit is shown.
            Assert.Equal(setpoint, c.TargetValue, 3);
            ControlParams sent;
            Assert.True(DRADETO.Module.Controller.Controller.Commands.GetControlParams(out sent));
            Assert.Equal(80.5, ((AutoControlParams)sent).SetpointCelsius, 3);
        }

        [Fact]
        public void DifferenceCalibrationDataAnsweredYesStoresTheBoardsFactoryFieldData()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            using (ucController view = Finger.BuildAnsweringNo(() => new ucController()))
            using (Timer timer = Finger.WhenOpens<IMessageBox>(f => Finger.Tap(f.Controls["btnYes"])))
            {
                view.CheckAndSyncTemperatureFieldCalibration();
            }

            TemperatureFieldCalibrationData factory;
            Assert.True(DRADETO.Module.Controller.Controller.Commands.GetAxialTempCorrection(out factory, CalibrationRole.Measure));
            // The factory data read from the board for the Measure role must equal the
            // TempFieldData stored under the factory entry.
            Assert.Equal(factory.Datagram, TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.FactoryGuid).TempFieldData);
        }

        [Fact]
        public void ExtReadoutShowsWhenTheProbeCameOnlineBeforeTheWindow()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            ExternalReferenceChannel ext = ExternalReferenceChannel.Entity;
            // WithOwnElectricalBoard hands over a port with no board registered yet, so the
            // reference probe starts offline.
            Tests.Controller.ControllerTests.WithOwnElectricalBoard(port =>
            {
                // The probe is described by a CVD equation with an R0 of 100 Ω and an A of
                // 3.9083e-3.
                ext.TemperatureParams = new ExternalRefTemperatureParams(new CVDEquation(string.Empty, "mprt1", "1", 100, 3.9083e-3, 0, 0));
                Assert.True(Tests.Controller.ControllerTests.WaitFor(() => !ext.IsOnline, 5));
                using (Form form = new Form())
                using (ucController view = Finger.BuildAnsweringNo(() => new ucController()))
                {
                    // With no probe online, the view holds only its own window.
                    Assert.Equal(1, view.SubWndCount);
                    // The probe comes online from the boards' polling after the view is made, before its window.
                    VirtualPorts.Register(port, new ElectricalBoard(null));
                    Assert.True(Electricity.Initialize());
                    Assert.True(Tests.Controller.ControllerTests.WaitFor(() => ext.IsOnline, 5));
                    form.Controls.Add(view);
                    form.Show();
                    // Once the view is shown, it must add the external readout window, making two.
                    Assert.True(Finger.WaitFor(() => view.SubWndCount == 2, 5));
                }
            });
        }
    }
}
