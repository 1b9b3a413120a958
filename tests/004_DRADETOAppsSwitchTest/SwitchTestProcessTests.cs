/*
 * Checks how SwitchTestProcess turns a run of legs between the start and end temperatures into
 * recorded switch points. Each leg has a LegTarget. AddAction reports a switch change with its
 * value, and NextLeg moves on, returning false after the last leg, when IsFinished is set. Only
 * the first action on a recording leg is kept, and a leg that saw none leaves a null entry. The
 * stored points then feed the deadband and setpoint error calculations on the test data.
 */
using DRADETO.Apps.SwitchTest;
using DRADETO.Core.Module;
using Xunit;

namespace Tests.SwitchTest
{
    public class SwitchTestProcessTests
    {
        [Fact]
        public void UpDownStrokeFindsTheCloseAndOpenPointsOfTheSwitch()
        {
            var config = new SwitchTestConfig(20f, 150f, 0.2f, 1, 1, true, false, "°C");
            var process = new SwitchTestProcess(config);

            // Stroke 1 starts with the leg toward the end temperature, 150, and then returns
            // toward 20.
            Assert.Equal(150f, process.LegTarget);
            process.AddAction(true, SwitchStatus.Close, 100.2);
            // Contact bounce on the same leg is not a new switch point.
            process.AddAction(true, SwitchStatus.Open, 100.3);
            // The open at 100.3 is dropped as bounce, so the first point stays the close at 100.2.
            Assert.True(process.NextLeg());
            Assert.Equal(20f, process.LegTarget);
            process.AddAction(true, SwitchStatus.Open, 97.9);
            Assert.False(process.NextLeg());

            Assert.True(process.IsFinished);
            Assert.Equal(2, process.Data.ChaSwitchData.Count);
            Assert.Equal(SwitchStatus.Close, process.Data.ChaSwitchData[0].Status);
            Assert.Equal(100.2f, process.Data.ChaSwitchData[0].SwitchValue);
            Assert.Equal(97.9f, process.Data.ChaSwitchData[1].SwitchValue);
            Assert.Empty(process.Data.ChbSwitchData);

            // The deadband for repeat 1 is the close minus the open: 100.2 - 97.9 = 2.3.
            Assert.Equal(2.3f, process.Data.GetChaDeadband(1), 3);
            // A normally open switch closes at its setpoint: 100.2 against 100.
            Assert.Equal(0.2f, process.Data.GetChaSetpointError(100f, 1), 3);
            process.Data.Type = SwitchNormalType.NC;
            // Marked normally closed, the open point is compared with the setpoint instead: 97.9 -
            // 100 = -2.1.
            Assert.Equal(-2.1f, process.Data.GetChaSetpointError(100f, 1), 3);
        }

        [Fact]
        public void UpStrokeReturnsAreNotRecordedAndALegWithoutActionIsEmpty()
        {
            var config = new SwitchTestConfig(20f, 150f, 0.2f, 0, 2, false, true, "°C");
            var process = new SwitchTestProcess(config);

            // Stroke 0 with two repeats gives three legs here.
            Assert.Equal(3, process.LegCount);
            process.AddAction(false, SwitchStatus.Close, 101);
            Assert.True(process.NextLeg());
            // The second leg is a return leg that is not recorded, so the open at 95 is discarded.
            Assert.False(process.IsRecordingLeg);
            process.AddAction(false, SwitchStatus.Open, 95);
            Assert.True(process.NextLeg());
            Assert.False(process.NextLeg());

            Assert.Equal(2, process.Data.ChbSwitchData.Count);
            Assert.Equal(101f, process.Data.ChbSwitchData[0].SwitchValue);
            Assert.Null(process.Data.ChbSwitchData[1]);
            // With one entry null, the deadband cannot be formed and GetChbDeadband(0) returns NaN
            // instead of a number.
            Assert.True(float.IsNaN(process.Data.GetChbDeadband(0)));
        }
    }
}
