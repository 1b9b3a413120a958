/*
 * Checks BaseChannel through ReadingChannel, a subclass that sets stability the way a device
 * reading would. The values passed to SetProcessValues arrive together in one OnPVValueChanged
 * call, the stability event fires only when the flag changes, and GetDecimals works out how many
 * decimals fit into a digit count.
 */
using System;
using System.Collections.Generic;
using DRADETO.Core.Module;
using SelreFen.Application.Core;
using Xunit;

namespace Tests.Core
{
    public class BaseChannelTests
    {
        /// <summary>
        /// A channel fed by a device: it sets its values and its stability as a board reading would.
        /// </summary>
        private class ReadingChannel : BaseChannel
        {
            public ReadingChannel()
                : base(Guid.NewGuid(), "CH", ChannelType.Normal, TemperatureUnit.C.Id, -50, 150, -50, 150, 6, 4, 6, 3)
            {
            }

            public void SetStable(bool stable)
            {
                PVStabled = stable;
            }
        }

        [Fact]
        public void ProcessValuesRaiseValueChangedWithAllValues()
        {
            ReadingChannel ch = new ReadingChannel();
            double[] received = null;
            ch.OnPVValueChanged += (c, values) => received = values;

            Assert.True(ch.SetProcessValues(20.5, 21.25));

            // The first value becomes PV and the second SV, and the handler gets both in one
            // array.
            Assert.Equal(new[] { 20.5, 21.25 }, received);
            Assert.Equal(20.5, ch.PV);
            Assert.Equal(21.25, ch.SV);
            // Three decimals, the number GetDecimals gives for 6 digits over −50 to 150.
            Assert.Equal("20.500", ch.PVText);
            Assert.Same(TemperatureUnit.C, ch.Unit);
        }

        [Fact]
        public void StabilityEventIsRaisedOnlyOnChange()
        {
            ReadingChannel ch = new ReadingChannel();
            List<bool> raised = new List<bool>();
            ch.OnPVStabledChanged += (c, stable) => raised.Add(stable);

            ch.SetStable(true);
            // Setting true a second time raises nothing.
            ch.SetStable(true);
            ch.SetStable(false);

            Assert.Equal(new[] { true, false }, raised);
        }

        [Fact]
        public void DecimalsFitTheLargerRangeEndIntoTheDigits()
        {
            Assert.Equal(3, BaseChannel.GetDecimals(6, -50, 150));
            // The larger end, 1200, has four integer digits, leaving 6 − 4 = 2. For −50 to 150,
            // the three digits of 150 leave 3, and 0.5 counts as one digit, leaving 5.
            Assert.Equal(2, BaseChannel.GetDecimals(6, -200, 1200));
            Assert.Equal(5, BaseChannel.GetDecimals(6, 0, 0.5));
        }
    }
}
