/*
 * Checks that a temperature channel given its range in °C reports that range in its own unit. It
 * also checks that TemperatureUnit converts differences without the offset, while values convert
 * with the offset and survive a round trip.
 */
using System;
using DRADETO.Core.Module;
using SelreFen.Application.Core;
using Xunit;

namespace Tests.Core
{
    public class TemperatureChannelUnitTests
    {
        private static TemperatureChannel Channel(TemperatureUnit unit)
        {
            return new TemperatureChannel(Guid.NewGuid(), "INT", ChannelType.Normal, unit, -25f, 140f, 6, 4, 6, 3);
        }

        [Fact]
        public void RangeIsShownInTheChannelsUnit()
        {
            Assert.Equal(-25.0, Channel(TemperatureUnit.C).LRV, 6);
            // −25 × 1.8 + 32 = −13 and 140 × 1.8 + 32 = 284; in kelvin, 140 + 273.15 = 413.15.
            Assert.Equal(-13.0, Channel(TemperatureUnit.F).LRV, 6);
            Assert.Equal(284.0, Channel(TemperatureUnit.F).URV, 6);
            Assert.Equal(413.15, Channel(TemperatureUnit.K).URV, 6);
        }

        [Fact]
        public void DifferencesConvertWithoutOffsetAndValuesRoundTrip()
        {
            // A difference of 5 °C is 5 × 1.8 = 9 °F with no +32, and stays 5 in kelvin.
            Assert.Equal(9.0, TemperatureUnit.ConvertDiffFromCelsius(5.0, TemperatureUnit.F), 6);
            Assert.Equal(5.0, TemperatureUnit.ConvertDiffFromCelsius(5.0, TemperatureUnit.K), 6);
            Assert.Equal(100.0, TemperatureUnit.F.ConvertToCelsius(TemperatureUnit.F.ConvertFromCelsius(100.0)), 6);
            // 373.15 K is 100 °C, which is 212 °F.
            Assert.Equal(212.0, Unit.Convert(373.15, TemperatureUnit.K, TemperatureUnit.F), 6);
            Assert.Same(TemperatureUnit.F, TemperatureUnit.Parse(TemperatureUnit.F.Id));
        }
    }
}
