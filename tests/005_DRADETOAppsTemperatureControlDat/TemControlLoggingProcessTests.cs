/*
 * Walks TemControlLoggingProcess through its phases with explicit timestamps: ToStart, Ramp,
 * Dwell, Fluctuation and Done. Update takes the current time and a condition flag and returns true
 * when the phase changes. IsLogDue says whether a value is to be logged at that time, and
 * GetRemaining gives the time left in the current timed phase. Passing true as the first
 * constructor argument skips ToStart, and passing false before the last number leaves out the
 * fluctuation phase.
 */
using System;
using DRADETO.Apps.TemperatureControlDataLogging;
using Xunit;
using Phase = DRADETO.Apps.TemperatureControlDataLogging.TemControlLoggingProcess.Phase;

namespace Tests.TemperatureControlDataLogging
{
    public class TemControlLoggingProcessTests
    {
        [Fact]
        public void RunGoesToStartThenLogsThroughRampDwellAndFluctuation()
        {
            var t0 = new DateTime(2026, 1, 1, 8, 0, 0);
            var process = new TemControlLoggingProcess(false, 5, 2, true, 1, t0);

            Assert.Equal(Phase.ToStart, process.CurrentPhase);
            // Nothing is logged while the process is still heading for the start temperature.
            Assert.False(process.IsLogDue(t0));
            // Reaching the start moves the process to Ramp, and logging begins from that moment.
            Assert.True(process.Update(t0.AddMinutes(3), true));
            Assert.Equal(Phase.Ramp, process.CurrentPhase);

            // One value every interval of 5 s.
            Assert.True(process.IsLogDue(t0.AddMinutes(3)));
            Assert.False(process.IsLogDue(t0.AddMinutes(3).AddSeconds(4)));
            // The next value is due 5 s after the last logged time, not at 4 s.
            Assert.True(process.IsLogDue(t0.AddMinutes(3).AddSeconds(5)));

            Assert.False(process.Update(t0.AddMinutes(5), false));
            Assert.True(process.Update(t0.AddMinutes(10), true));
            Assert.Equal(Phase.Dwell, process.CurrentPhase);
            // The dwell began at 10 min and lasts 2 min here, so 30 s into it 90 s remain.
            Assert.Equal(TimeSpan.FromSeconds(90), process.GetRemaining(t0.AddMinutes(10).AddSeconds(30)));
            Assert.False(process.Update(t0.AddMinutes(11), true));
            Assert.True(process.Update(t0.AddMinutes(12), true));
            Assert.Equal(Phase.Fluctuation, process.CurrentPhase);
            // The fluctuation phase ends on time even with the flag false, and Done stops all
            // logging.
            Assert.True(process.Update(t0.AddMinutes(13), false));
            Assert.Equal(Phase.Done, process.CurrentPhase);
            Assert.False(process.IsLogDue(t0.AddMinutes(14)));
        }

        [Fact]
        public void CurrentStartTemperatureStartsLoggingAtOnceAndNoFluctuationEndsAfterDwell()
        {
            var t0 = new DateTime(2026, 1, 1, 8, 0, 0);
            var process = new TemControlLoggingProcess(true, 1, 1, false, 5, t0);
            Assert.Equal(Phase.Ramp, process.CurrentPhase);
            // Starting at the current temperature goes straight to Ramp, and with no fluctuation
            // phase the run passes from Dwell straight to Done.
            Assert.True(process.Update(t0.AddMinutes(1), true));
            Assert.True(process.Update(t0.AddMinutes(2), true));
            Assert.Equal(Phase.Done, process.CurrentPhase);
        }
    }
}
