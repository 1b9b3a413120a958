using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.UI;
using SelreFen.Application.Core;
using Tests.Windows;
using Xunit;

namespace Tests.UIBase
{
    /// <summary>
    /// Runs in the electrical module tests' collection: it uses the module they start on the
    /// electrical board stand-in (its unit under test in a block at 150 °C).
    /// </summary>
    [Collection("Test collection for Tests.Electric.ElectricityTests")]
    public class UnitFollowingTests
    {
        [Fact]
        public void ThermocoupleChannelReadsInTheSystemUnit()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Electric.ElectricityTests).TypeHandle);
            MethodInfo follow = typeof(MainForm).Assembly.GetType("DRADETO.UI.Program")
                .GetMethod("FollowSystemTemperatureUnit", BindingFlags.NonPublic | BindingFlags.Static);
            Electricity e = Electricity.Entity;
            try
            {
                Assert.True(e.LoadChannels(ElectricalChannel.CHA_TC, new TCParams(ChannelGroup.CHA), ElectricalChannel.CHB_None, null));
                Assert.True(Finger.WaitFor(() => Math.Abs(e.CHA.PV - 150.0) < 0.1, 5), e.CHA.PV.ToString());
                follow.Invoke(null, new object[] { TemperatureUnit.F });

                // The value changes with its unit, before the next reading: 150 °C is 302 °F.
                Assert.InRange(e.CHA.PV, 301.9, 302.1);
                Assert.Equal("°F", e.CHA.UnitName);
            }
            finally
            {
                follow.Invoke(null, new object[] { TemperatureUnit.C });
                e.LoadChannels(ElectricalChannel.CHA_None, null, ElectricalChannel.CHB_None, null);
            }
        }
    }
}
