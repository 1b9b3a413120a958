using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.UI;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Components;
using SelreFen.Formulae.Temperature.RTDS;
using Tests.Windows;
using Xunit;

namespace Tests.UIBase
{
    /// <summary>
    /// Runs in the electrical module tests' collection: it uses the module they start on the
    /// electrical board stand-in (its unit under test in a block at 150 °C), and the controller the
    /// controller tests start.
    /// </summary>
    [Collection("Test collection for Tests.Electric.ElectricityTests")]
    public class MainWindowTests
    {
        private static double Shown(Control view, string label)
        {
            double value;
            return double.TryParse(view.Controls.Find(label, true)[0].Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }

        [Fact]
        public void RtdChannelShowsTheTemperatureOfTheUnitUnderTest()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Electric.ElectricityTests).TypeHandle);
            Electricity e = Electricity.Entity;
            ElectricalChannel beforeA = e.CHA, beforeB = e.CHB;
            try
            {
                // CH1 is set to RTD before the window is built, so that the views hold only the
                // channels they let go of when the window is disposed.
                Assert.True(e.LoadChannels(ElectricalChannel.CHA_RTD, new RTDParams(ChannelGroup.CHA, Wires.Four, RTD.Pt100_385), ElectricalChannel.CHB_None, null));
                using (MainForm main = Finger.BuildAnsweringNo(() => new MainForm()))
                {
                    main.Show();
                    ucElectricity view = Finger.FindAll<ucElectricity>(main)[0];

                    // The UUT view shows CH1 below the controller view, with its reading.
                    Assert.True(Finger.WaitFor(() => view.Visible && Math.Abs(Shown(view, "lblCHAPV") - 150.0) < 0.1, 10),
                        string.Format("shown: {0} '{1}'", view.Visible, view.Controls.Find("lblCHAPV", true)[0].Text));
                    Assert.True(Finger.FindAll<ucController>(main)[0].Bottom <= view.Top);
                    Assert.True(view.Height > 0);
                }
            }
            finally
            {
                e.LoadChannels(beforeA, null, beforeB, null);
            }
        }
    }
}
