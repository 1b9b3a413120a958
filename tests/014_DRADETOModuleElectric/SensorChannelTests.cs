/*
 * Checks that thermocouple and resistance channels turn raw electrical readings into process
 * values. Each test builds a channel, assigns its parameters through ChannelParams, feeds
 * SetProcessValues, and then reads PVRaw, PV, CJCCelsius or Unit.
 */
using System;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using Xunit;

namespace Tests.ModuleElectric
{
    public class SensorChannelTests
    {
        [Fact]
        public void TcChannelWithFixedColdJunctionAddsItsEmf()
        {
            TCChannel channel = new TCChannel(ChannelGroup.CHA, "TC", -270, 1820, -270, 1820, 6, 5, 7, 2, string.Empty);
            // A fixed cold junction takes its temperature from these parameters, 25 °C here, and
            // not from a measured channel.
            channel.ChannelParams = new TCParams(ChannelGroup.CHA, CJCType.Fixed, 25, TC.K);

            // Type K: 4.096 mV at 100 °C, 1.000 mV at 25 °C.
            channel.SetProcessValues(3.096, 3.096, 0, 0);
            // The 3.096 mV read plus the 1.000 mV of the 25 °C junction makes 4.096 mV, which the
            // type K curve turns into 100 °C, checked to one decimal.
            Assert.Equal(100.0, channel.PVRaw, 1);
            Assert.Equal(25.0, channel.CJCCelsius);
        }

        [Fact]
        public void TypeATcChannelReadsTheGostReferenceFunction()
        {
            TCChannel channel = new TCChannel(ChannelGroup.CHA, "TC", 0, 2500, 0, 2500, 6, 5, 7, 2, string.Empty);
            // A fixed junction at 0 °C adds no EMF, so the 33.640 mV reading goes straight through
            // the type A curve.
            channel.ChannelParams = new TCParams(ChannelGroup.CHA, CJCType.Fixed, 0, TC.A);

            // GOST R 8.585 type A-1: 33.640 mV at 2500 °C.
            channel.SetProcessValues(33.640, 33.640, 0, 0);
            Assert.Equal(2500.0, channel.PVRaw, 0);
        }

        [Fact]
        public void ResistanceOnlySensorReadsOhmsUpToItsRange()
        {
            RTDChannel channel = new RTDChannel(ChannelGroup.CHA, "RTD", -200, 850, -200, 850, 6, 5, 7, 3, string.Empty);
            channel.ChannelParams = new RTDParams(ChannelGroup.CHA, Wires.Four, RTD.RTD_R400);
            // A resistance-only curve leaves the channel in ohms rather than in a temperature
            // unit.
            Assert.Same(ElectricUnit.ohm, channel.Unit);

            channel.SetProcessValues(123.456, 123.456, 0);
            Assert.Equal(123.456, channel.PV, 6);
            channel.SetProcessValues(450, 450, 0);
            // 450 Ω lies past the 400 Ω range, and the channel reports positive infinity instead
            // of a clipped value.
            Assert.True(double.IsPositiveInfinity(channel.PV));
        }
    }
}
