/*
 * Checks the set point logic of the automatic step test. It covers how the stroke setting orders
 * the set points into a run sequence and how evenly spread points are generated over a range. It
 * also checks that StepTestProcess records a step and moves its target only after the reading has
 * stayed stable for the whole step time. Update takes a stable flag, a timestamp and a pair of
 * readings, and returns true only when a step is recorded. Move steps by hand across set points
 * and repeats until IsFinished.
 */
using System;
using System.Collections.Generic;
using DRADETO.Apps.StepTest;
using DRADETO.UI.Base.Application.StepTest;
using Xunit;

namespace Tests.StepTest
{
    public class StepTestProcessTests
    {
        [Fact]
        public void StrokesOrderTheSetPoints()
        {
            var points = new List<double> { 10, 50, 90 };
            // Stroke 0 runs up only. Stroke 1 comes back down without repeating the top point.
            // Stroke 2 comes back down and repeats the top point.
            Assert.Equal(new double[] { 10, 50, 90 }, StepTestProcess.GetSequence(points, 0));
            Assert.Equal(new double[] { 10, 50, 90, 50, 10 }, StepTestProcess.GetSequence(points, 1));
            Assert.Equal(new double[] { 10, 50, 90, 90, 50, 10 }, StepTestProcess.GetSequence(points, 2));
        }

        [Fact]
        public void EvenlySpreadSetPointsCoverTheRange()
        {
            // Five points from -20 to 120 leave four gaps of (120 - (-20)) / 4 = 35, giving -20,
            // 15, 50, 85, 120.
            Assert.Equal(new List<double> { -20, 15, 50, 85, 120 }, SetpointsAvgConfigForm.GetAveragePoints(-20, 120, 5, 1));
        }
    
        [Fact]
        public void StepIsRecordedAfterStableDwellAndInstabilityRestartsTheDwell()
        {
            var config = new AutoStepConfig();
            config.StepPoints = new List<double> { 20, 60 };
            config.Stroke = 0;
            config.StepTime = 60;
            config.CycleTimes = 2;
            var process = new StepTestProcess(config);
            var t0 = new DateTime(2026, 1, 1, 8, 0, 0);

            Assert.Equal(20, process.Target);
            // An unstable reading does not start the dwell; the stable Update at 10 s is what
            // starts it.
            Assert.False(process.Update(false, t0, new double[] { 20, 18 }));
            Assert.False(process.Update(true, t0.AddSeconds(10), new double[] { 20, 19.9 }));
            // At 40 s, 30 s of the 60 s step time have passed since the dwell began at 10 s, which
            // leaves 30 s.
            Assert.Equal(TimeSpan.FromSeconds(30), process.GetDwellRemaining(t0.AddSeconds(40)));
            // Losing stability starts the dwell again.
            Assert.False(process.Update(false, t0.AddSeconds(50), new double[] { 20, 20.3 }));
            // The dwell starts over at 60 s, so 110 s is still short of the step time and only the
            // update at 120 s records the step.
            Assert.False(process.Update(true, t0.AddSeconds(60), new double[] { 20, 20 }));
            Assert.False(process.Update(true, t0.AddSeconds(110), new double[] { 20, 20 }));
            Assert.True(process.Update(true, t0.AddSeconds(120), new double[] { 20, 20.01 }));

            Assert.Equal(60, process.Target);
            // The pair passed to the recording Update is the one kept in Data.Points.
            Assert.Equal(new double[] { 20, 20.01 }, process.Data.Points[1][0]);

            // By hand to the next step, past the last step into the second repeat, and back.
            process.Move(1);
            // Moving past the last set point of repeat 1 wraps to the first set point of repeat 2,
            // and Move(-1) goes back across that boundary.
            Assert.Equal(2, process.Param.RepeatIndex);
            Assert.Equal(20, process.Target);
            process.Move(-1);
            Assert.Equal(1, process.Param.RepeatIndex);
            Assert.Equal(60, process.Target);
            process.Move(1);
            process.Move(1);
            process.Move(1);
            // From repeat 1 at 60, the three moves reach repeat 2 at 20, then repeat 2 at 60, then
            // pass the end of the last repeat. The run is finished, and later updates record
            // nothing.
            Assert.True(process.IsFinished);
            Assert.False(process.Update(true, t0.AddHours(1), new double[] { 60, 60 }));
        }
    }
}
