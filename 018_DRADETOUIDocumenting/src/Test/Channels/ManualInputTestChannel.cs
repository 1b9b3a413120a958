/*
 * Adapts a manual input channel to the test screen: it forwards the channel's value, unit, text
 * and image, and raises PV text and over-range events when the channel reports changes. When the
 * running point changes, it writes a PV into the channel. That PV comes from this object's result
 * list, or from the point's set value when nothing is recorded. It then follows the point's
 * reading index so each later reading updates the PV too. For composition points it uses the first
 * device point when RunningProcessResultPointList is RunningInfo's first result list, and the
 * second otherwise. Handlers are detached only by Dispose(true).
 */
using System;
using DRADETO.Core.Module;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Types;
using SelreFen.Application.Core;
using System.Drawing;

namespace DRADETO.UI.Documenting.Test.Channels
{
    internal class ManualInputTestChannel : TestChannel
    {
        ManualInputChannel _Channel = null;

        public ManualInputTestChannel(TRunningInfo runningInfo, DRADETO.Core.Module.ManualInputChannel ch)
            : base(runningInfo)
		{
			this._Channel = ch;
            this.Stabled = true;

		    // Removing a handler that is not attached has no effect, so this call leaves nothing
		    // subscribed twice.
		    this.RemoveAttachedEvents();

            this._Channel.OnPVValueChanged += new OnPVValueChangedEventHandler(Channel_OnPVValueChanged);
            this._Channel.OnPVValueOverranged += new OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
            // Called once by hand so the current over-range state is passed on without waiting for
            // a change.
            Channel_OnPVValueOverranged(this._Channel, this._Channel.IsPVOverRange);

            RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
        }

        /// <summary>
        /// The finalizer passes false, so event handlers are not removed there; they are detached
        /// only when Dispose runs with true.
        /// </summary>
        ~ManualInputTestChannel()
        {
            this.Dispose(false);
        }

        protected override void Dispose(bool disposing) {
            if (disposing)
            {
                this.RemoveAttachedEvents();
            }
            base.Dispose(disposing);
        }

        private void RemoveAttachedEvents() {

			if(this._Channel != null)
            {
				// A new delegate built from the same instance and method compares equal to the
				// attached one, so -= removes it.
				this._Channel.OnPVValueChanged -= new OnPVValueChangedEventHandler(this.Channel_OnPVValueChanged);
				this._Channel.OnPVValueOverranged -= new OnPVValueOverrangedEventHandler(this.Channel_OnPVValueOverranged);
            }

            RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
        }

        void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            if (curPoint != null)
            {
                TRunningPoint processingPoint = curPoint;
                // A composition point holds one point per device; which result list this object
                // uses decides which of the two it reads.
                if (curPoint is TCompositionRunningPoint)
                {
                    TCompositionRunningPoint cpoint = curPoint as TCompositionRunningPoint;
                    if (RunningInfo.FirstRunningResultPointList == RunningProcessResultPointList)
                        processingPoint = cpoint.FirstDevicePoint;
                    else
                        processingPoint = cpoint.SecondDevicePoint;
                }

                if (processingPoint != null)
                {
                    // Only process points are looked up in the result list; other kinds get null
                    // and fall back to the set value.
                    TRunningProcessResultPoint resultPoint = processingPoint is TProcessRunningPoint ? RunningProcessResultPointList[(TProcessRunningPoint)processingPoint] : null;

                    // An existing result with outputs supplies its first output value. Otherwise
                    // the set value of curPoint is used.
                    if (resultPoint != null && resultPoint.ProcessResultPoint != null && !resultPoint.ProcessResultPoint.IsOutputEmpty)
                        this.PV = (double)resultPoint.ProcessResultPoint.FirstOutputProcessValue;
                    else
                        this.PV = (double)curPoint.SetValue;

                    // Removing before adding keeps exactly one subscription if the same point
                    // becomes current again.
                    curPoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
                    curPoint.OnReadingIndexChanged += new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
                }
            }
            if (prePoint != null)
            {
                // Stops following the point that is no longer current.
                prePoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
            }
        }

        void curPoint_OnReadingIndexChanged(TRunningPoint processRunningPoint, int readingIndex)
        {
            // Starts from the current PV, so a NaN result leaves the PV unchanged.
            double pv = PV;
            if (processRunningPoint != null)
            {
                TRunningPoint processingPoint = processRunningPoint;
                if (processRunningPoint is TCompositionRunningPoint)
                {
                    TCompositionRunningPoint cpoint = processRunningPoint as TCompositionRunningPoint;
                    if (RunningInfo.FirstRunningResultPointList == RunningProcessResultPointList)
                        processingPoint = cpoint.FirstDevicePoint;
                    else
                        processingPoint = cpoint.SecondDevicePoint;
                }

                if (processingPoint != null)
                {
                    TRunningProcessResultPoint resultPoint = processingPoint is TProcessRunningPoint ? RunningProcessResultPointList[(TProcessRunningPoint)processingPoint] : null;
                    double value = TRunningProcessResultPoint.GetRunningResultValue(resultPoint, processingPoint.ReadingIndex);
                    if (!double.IsNaN(value))
                        pv = value;
                }
            }
            this.PV = pv;
            // The last reading ends the subscription. With ReadingCount 3, readings 0, 1 and 2
            // arrive, and the handler detaches itself at index 2.
            if (processRunningPoint.ReadingCount - 1 == readingIndex)
            {
                processRunningPoint.OnReadingIndexChanged -= new RunningPointReadingIndexChangedHandler(curPoint_OnReadingIndexChanged);
            }
        }

        /// <summary>
        /// The passed values are ignored; the current PVText is sent instead.
        /// </summary>
        void Channel_OnPVValueChanged(object sender, params double[] value)
        {
            TriggerPVTextChangedEvent(this.PVText);
        }

        void Channel_OnPVValueOverranged(IChannel ch, bool isOverrange)
        {
             TriggerPVOverRangedEvent(isOverrange);
        }

        TRunningProcessResultPointList runningProcessResultPointList;
        /// <summary>
        /// Read by both running point handlers: it is compared by reference with RunningInfo's
        /// first list and indexed to find results.
        /// </summary>
        public TRunningProcessResultPointList RunningProcessResultPointList
        {
            get { return runningProcessResultPointList; }
            set { runningProcessResultPointList = value; }
        }

        public override Image Image
        {
            get { return this._Channel.Image; }
        }

		public override TValue IndicatingValue
        {
			get { return new TValue(this._Channel.PV, this._Channel.Decimals); }
        }

		public override String OptionsText
        {
			get { return "Value"; }
        }

		public override String UnitText
        {
			get { return this._Channel.UnitName; }
        }

		public override String PVText
        {
			get { return this._Channel.PVText; }
        }

		public double PV
        {
			get { return _Channel.PV; }
            // Setting PV writes the value into the channel through SetPVValue.
            set { _Channel.SetPVValue(value); }
        }
    }
}
