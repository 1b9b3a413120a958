/*
 * Checks how ucElectricity, the electrical main view, follows the channels loaded in
 * Electricity.Entity. The combined function of both channels must replace CH1's reading. A closed
 * CH2 window must reopen after its settings are confirmed or changed. The channel settings form
 * must stay open when the quantity list closes with nothing picked. The first two tests load their
 * own channels and reload the previous ones in finally, because the module is shared with
 * ElectricityTests.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Base.Main.ElectricChannels;
using DRADETO.UI.Base.Main.ElectricSettings;
using DRADETO.UI.Components;
using SelreFen.Formulae.Temperature.RTDS;
using Tests.Windows;
using Xunit;

namespace Tests.UIBase
{
    /// <summary>
    /// Runs in the electrical module tests' collection: it uses the module they start on the
    /// electrical board stand-in (its unit under test in a block at 150 °C).
    /// </summary>
    [Collection("Test collection for Tests.Electric.ElectricityTests")]
    public class ChannelFunctionTests
    {
        [Fact]
        public void FunctionOfBothChannelsIsShownInPlaceOfCh1()
        {
            // Runs ElectricityTests' static constructor, so the module and its board are up even
            // when this class runs first.
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Electric.ElectricityTests).TypeHandle);
            Electricity e = Electricity.Entity;
            // The current channels and the formula index are kept so they can be restored, because
            // other tests in the collection read them.
            ElectricalChannel beforeA = e.CHA, beforeB = e.CHB;
            int beforeIndex = CombinationFuncProfile.SelectIndex;
            try
            {
                // CH1 reads the 4-20 mA transmitter (16 mA), CH2 the RTD (150 °C); B-A is chosen.
                Assert.True(e.LoadChannels(ElectricalChannel.CHA_mA, null, ElectricalChannel.CHB_RTD, new RTDParams(ChannelGroup.CHB, Wires.Four, RTD.Pt100_385)));
                // Readings arrive from the board over time, so the test polls until both channels
                // settle near 16 mA and 150 °C before it builds the view.
                Assert.True(Finger.WaitFor(() => Math.Abs(e.CHA.PV - 16.0) < 0.01 && Math.Abs(e.CHB.PV - 150.0) < 0.05, 10));
                // Index 1 is the B-A formula named above.
                CombinationFuncProfile.SelectIndex = 1;
                using (Form host = new Form())
                {
                    ucElectricity view = new ucElectricity();
                    host.Controls.Add(view);
                    host.Show();
                    // The handler confirms the combination form unchanged with its bottom button.
                    // It is registered before the menu tap that opens the form.
                    Finger.WhenOpens<SetCombinationFuncForm>(f => Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].BottomButton));
                    Finger.Tap(view.CHAMenu.menuCombinationFunc);

                    double shown = double.NaN;
                    Control label = view.Controls.Find("lblCHAPV", true)[0];
                    // B-A is 150 − 16 = 134, so CH1's label must read 134 within 0.1. The label is
                    // parsed with the invariant culture, and its text is reported if the wait
                    // fails.
                    Assert.True(Finger.WaitFor(() => double.TryParse(label.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out shown) && Math.Abs(shown - 134.0) < 0.1, 10), label.Text);
                }
                // Confirming the screen unchanged keeps the formula chosen.
                Assert.Equal(1, CombinationFuncProfile.SelectIndex);
            }
            finally
            {
                // Reloading the saved channels returns the shared module to its earlier state for
                // the other tests.
                e.LoadChannels(beforeA, null, beforeB, null);
                CombinationFuncProfile.SelectIndex = beforeIndex;
            }
        }

        [Fact]
        public void ClosedChannelShowsAgainWhenItsSettingsAreConfirmed()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Electric.ElectricityTests).TypeHandle);
            Electricity e = Electricity.Entity;
            ElectricalChannel beforeA = e.CHA, beforeB = e.CHB;
            try
            {
                Assert.True(e.LoadChannels(ElectricalChannel.CHA_mA, null, ElectricalChannel.CHB_RTD, new RTDParams(ChannelGroup.CHB, Wires.Four, RTD.Pt100_385)));
                using (Form host = new Form())
                {
                    ucElectricity view = new ucElectricity();
                    host.Controls.Add(view);
                    host.Show();
                    // Both channel windows are open first; menuDisplay on CH2 then closes its
                    // window, and the count drops to 1.
                    Assert.True(Finger.WaitFor(() => view.SubWndCount == 2, 10));
                    Finger.Tap(view.CHBMenu.menuDisplay);
                    Assert.True(Finger.WaitFor(() => view.SubWndCount == 1, 10));

                    // The settings confirmed unchanged show CH2 again.
                    Finger.WhenOpens<ElectricitySettingsForm>(f => Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].BottomButton));
                    // btnItem opens the settings form, whose bottom button the handler registered
                    // above taps.
                    Finger.Tap(view.Controls.Find("btnItem", true)[0]);
                    Assert.True(Finger.WaitFor(() => view.SubWndCount == 2, 10));

                    // So does a change of its parameters (here the wires) once closed again.
                    Finger.Tap(view.CHBMenu.menuDisplay);
                    Assert.True(Finger.WaitFor(() => view.SubWndCount == 1, 10));
                    // Only the wiring changes, from four wires to three, with the same channels,
                    // and the closed CH2 window must reappear.
                    Assert.True(e.LoadChannels(e.CHA, null, e.CHB, new RTDParams(ChannelGroup.CHB, Wires.Three, RTD.Pt100_385)));
                    Assert.True(Finger.WaitFor(() => view.SubWndCount == 2, 10));
                }
            }
            finally
            {
                e.LoadChannels(beforeA, null, beforeB, null);
            }
        }

        [Fact]
        public void QuantityListOkWithNothingPickedLeavesTheSettingsOpen()
        {
            using (ElectricChannelSettingForm form = new ElectricChannelSettingForm(false, ElectricalChannel.CHA_mA))
            {
                form.Show();
                // A finger taps the list's OK where the list shows one, else its back button.
                Finger.WhenOpens<ChannelSelectForm>(f =>
                {
                    ucToolBar bar = Finger.FindAll<ucToolBar>(f)[0];
                    // The bottom button is hidden when the list has nothing to confirm, and the
                    // back button is used then; either way nothing is picked.
                    Finger.Tap(bar.BottomButton.Visible ? bar.BottomButton : bar.TopButton);
                });
                Finger.Tap(form.Controls.Find("liItem", true)[0]);
                // Closing the list without a pick must neither close the settings nor change the
                // channel they edit.
                Assert.True(form.Visible);
                Assert.Same(ElectricalChannel.CHA_mA, form.CH);
            }
        }
    }
}
