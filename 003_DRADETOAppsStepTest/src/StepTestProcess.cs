using System;
using System.Collections.Generic;

using DRADETO.UI.Base.Application.StepTest;

namespace DRADETO.Apps.StepTest
{
    /// <summary>
    /// The course of a step test: the set points in stroke order, repeated CycleTimes times. A step is
    /// recorded once the block has been stable at its set point for the dwell time (StepTime); losing
    /// stability starts the dwell again.
    /// </summary>
    public class StepTestProcess
    {
        private readonly int cycleTimes;
        private readonly TimeSpan dwell;
        private DateTime stableSince = DateTime.MaxValue;

        public StepTestProcess(AutoStepConfig config)
        {
            this.cycleTimes = config.CycleTimes;
            this.dwell = TimeSpan.FromSeconds(config.StepTime);
            this.Data = new TestData(true);
            this.Param = new StepRuntimeParam();
            this.Param.Stroke = config.Stroke;
            this.Param.StepPoints = GetSequence(config.StepPoints, config.Stroke);
            this.Param.CurrentIndex = 0;
            this.Param.RepeatIndex = 1;
            this.Param.State = AutoStepProgress.Start;
        }

        /// <summary>
        /// The step sequence, the running step and the state (Stop once every step is recorded).
        /// </summary>
        public StepRuntimeParam Param { get; private set; }

        /// <summary>
        /// The recorded rows per repeat.
        /// </summary>
        public TestData Data { get; private set; }

        /// <summary>
        /// Set point of the running step.
        /// </summary>
        public double Target
        {
            get { return this.Param.StepPoints[this.Param.CurrentIndex]; }
        }

        public bool IsFinished
        {
            get { return this.Param.State == AutoStepProgress.Stop; }
        }

        /// <summary>
        /// Time still to dwell at the running step; the whole dwell while the block is not stable.
        /// </summary>
        public TimeSpan GetDwellRemaining(DateTime now)
        {
            if (this.stableSince == DateTime.MaxValue)
            {
                return this.dwell;
            }
            TimeSpan left = this.dwell - (now - this.stableSince);
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }

        /// <summary>
        /// The set points in the order the stroke runs them: 0 up; 1 up and back down without
        /// repeating the top point; 2 up and back down through the top point again.
        /// </summary>
        public static double[] GetSequence(List<double> points, int stroke)
        {
            List<double> sequence = new List<double>(points);
            if (stroke == 1 || stroke == 2)
            {
                for (int i = points.Count - (stroke == 1 ? 2 : 1); i >= 0; i--)
                {
                    sequence.Add(points[i]);
                }
            }
            return sequence.ToArray();
        }

        /// <summary>
        /// Takes the block's state at the moment. When the block has been stable for the dwell time
        /// the readings (set point first) are recorded and the next step starts; true then.
        /// </summary>
        public bool Update(bool isStable, DateTime now, double[] readings)
        {
            if (this.IsFinished)
            {
                return false;
            }
            if (!isStable)
            {
                this.stableSince = DateTime.MaxValue;
                return false;
            }
            if (this.stableSince == DateTime.MaxValue)
            {
                this.stableSince = now;
            }
            if (now - this.stableSince < this.dwell)
            {
                return false;
            }
            this.Data.Add(this.Param.RepeatIndex, this.Param.CurrentIndex, readings);
            Move(1);
            return true;
        }

        /// <summary>
        /// Goes to the next (1) or the previous (-1) step without recording; the first step of the
        /// first repeat has no previous one.
        /// </summary>
        public void Move(int delta)
        {
            this.stableSince = DateTime.MaxValue;
            int index = this.Param.CurrentIndex + delta;
            int repeat = this.Param.RepeatIndex;
            if (index >= this.Param.StepPoints.Length)
            {
                index = 0;
                repeat++;
            }
            else if (index < 0)
            {
                if (repeat == 1)
                {
                    return;
                }
                repeat--;
                index = this.Param.StepPoints.Length - 1;
            }
            if (repeat > this.cycleTimes)
            {
                this.Param.State = AutoStepProgress.Stop;
                return;
            }
            this.Param.RepeatIndex = repeat;
            this.Param.CurrentIndex = index;
        }
    }
}
