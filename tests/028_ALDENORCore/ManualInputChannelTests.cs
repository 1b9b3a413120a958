/*
 * Checks a manual input channel: its limits come from the range it is built with, every value set
 * raises OnPVValueChanged, and OnPVValueOverranged fires only when the over-range state flips.
 */
using System.Collections.Generic;
using DRADETO.Core.Module;
using SelreFen.Application.Core;
using Xunit;

namespace Tests.Core
{
    public class ManualInputChannelTests
    {
        [Fact]
        public void LimitsFollowTheRangeAndOverRangeIsReported()
        {
            ManualInputChannel ch = new ManualInputChannel("UUT", TemperatureUnit.C, 0, 100, 6, 2);
            List<bool> overRange = new List<bool>();
            List<double> values = new List<double>();
            ch.OnPVValueOverranged += (c, isOver) => overRange.Add(isOver);
            ch.OnPVValueChanged += (c, v) => values.Add(v[0]);

            Assert.Equal(0, ch.LowerLimit);
            Assert.Equal(100, ch.UpperLimit);
            Assert.Equal(4, ch.DigitsLowerLimit);
            Assert.Equal(6, ch.DigitsUpperLimit);
            Assert.False(ch.IsCanMeasure);

            Assert.True(ch.SetPVValue(50));
            Assert.False(ch.IsPVOverRange);
            Assert.True(ch.SetPVValue(100.5));
            Assert.True(ch.IsPVOverRange);
            Assert.True(ch.SetPVValue(99));

            Assert.Equal(new[] { 50, 100.5, 99 }, values);
            // 50 is in range and raises nothing; 100.5 is above the upper limit of 100 and raises
            // true; 99 is back inside and raises false.
            Assert.Equal(new[] { true, false }, overRange);
            Assert.Equal("99.00", ch.PVText);
            Assert.Equal("°C", ch.UnitName);
        }
    }
}
