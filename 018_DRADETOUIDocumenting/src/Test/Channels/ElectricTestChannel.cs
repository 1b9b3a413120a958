/*
 * Wraps an electrical channel so the documenting UI can treat it as a test channel, exposing its
 * value, texts, unit, image and over-range state. The constructor stores the channel, subscribes
 * to its value, over-range and, when the run needs DUT stability, stability events, then pushes
 * the current over-range and stability state so the base class starts in sync. Later channel
 * events are forwarded to the base class's triggers or its Stabled property. Disposing explicitly
 * unsubscribes; the finalizer path does not.
 */
using System.Drawing;

using DRADETO.Module.Electric;


namespace DRADETO.UI.Documenting.Test.Channels
{
    internal class ElectricTestChannel : TestChannel
	{
        internal ElectricalChannel Channel { get { return _Channel; } }
        public override Image Image
        {
            get
            {
                // With no channel there is no image; otherwise membership in the CHA group picks
                // between two item images.
                if (null == _Channel)
			        return null;
                else
                    return _Channel.IsInCHAGroup ? DRADETO.Resources.ImagesManager.Ch_CH1_Item : DRADETO.Resources.ImagesManager.Ch_CH2_Item;
            }
        }

		public override SelreFen.Application.Core.TValue IndicatingValue
		{
			get
			{
                // The upper limit is checked first, so an over-upper reading becomes positive
                // infinity and an over-lower one negative infinity, both keeping the channel's
                // decimals.
                if (_Channel.IsPVOverUpperLimit)
                    return new SelreFen.Application.Core.TValue(double.PositiveInfinity, _Channel.Decimals);
                else if (_Channel.IsPVOverLowerLimit)
                    return new SelreFen.Application.Core.TValue(double.NegativeInfinity, _Channel.Decimals);
                else
				    return new SelreFen.Application.Core.TValue(_Channel.PV, _Channel.Decimals); 
			}
		}
		public override string OptionsText { get { return _Channel.RangeText; } }
        public override string PVText { get { return _Channel.PVText; } }
        public override string UnitText { get { return _Channel.UnitName; } }
        public override bool IsOverRange { get { return _Channel.IsPVOverRange; } }
        /// <summary>
        /// Only temperature sensor channels supply a primitive value, which is their SV with
        /// SVDecimals.
        /// </summary>
        public override bool IsPrimitiveValueSupplied { get { if (_Channel as TemperatureSensorChannel != null) return true; else return false; } }
        public override SelreFen.Application.Core.TValue PrimitiveValue
        {
            get
            {
                if (_Channel as TemperatureSensorChannel != null)
                    return new SelreFen.Application.Core.TValue(_Channel.SV, _Channel.SVDecimals);
                else
                    return SelreFen.Application.Core.TValue.Undefined;
            }
        } 

        public ElectricTestChannel(DRADETO.Documenting.Runtime.TRunningInfo runningInfo, ElectricalChannel ch)
            : base(runningInfo)
        {
            _Channel = ch;

            RemoveAttachedEvents();
            _Channel.OnPVValueChanged += new DRADETO.Core.Module.OnPVValueChangedEventHandler(Channel_OnPVValueChanged);
            _Channel.OnPVValueOverranged += new DRADETO.Core.Module.OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
            if (RunningInfo.IsDUTStabilityNeeded)
            {
                _Channel.OnPVStabledChanged += new DRADETO.Core.Module.OnPVStabledChangedEventHandler(Channel_OnPVStabledChanged);
                // Seeds Stabled with the channel's current state so it is correct before the first
                // change event.
                Channel_OnPVStabledChanged(_Channel, _Channel.PVStabled);
            }
            // Reports the current over-range state at once rather than waiting for the next
            // change.
            Channel_OnPVValueOverranged(_Channel, _Channel.IsPVOverRange);
        }
        ~ElectricTestChannel() { Dispose(false); }
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose unsubscribes; the finalizer path leaves the channel's
            // events untouched.
            if (disposing)
            {
            RemoveAttachedEvents();
            }

            base.Dispose(disposing);
        }
        private void RemoveAttachedEvents()
        {
            if (null != _Channel)
            {
                _Channel.OnPVValueChanged -= new DRADETO.Core.Module.OnPVValueChangedEventHandler(Channel_OnPVValueChanged);
                _Channel.OnPVValueOverranged -= new DRADETO.Core.Module.OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
                // Removing a handler that was never added does nothing, so this is fine when
                // stability was not needed.
                _Channel.OnPVStabledChanged -= new DRADETO.Core.Module.OnPVStabledChangedEventHandler(Channel_OnPVStabledChanged);
            }
        }
        /// <summary>
        /// The event's values are ignored; the text is read again from the channel.
        /// </summary>
        private void Channel_OnPVValueChanged(object sender, params double[] value)
        {
            TriggerPVTextChangedEvent(PVText);
        }
        void Channel_OnPVValueOverranged(DRADETO.Core.Module.IChannel ch, bool isOverrange)
        {
            TriggerPVOverRangedEvent(isOverrange);
        }
        void Channel_OnPVStabledChanged(DRADETO.Core.Module.IChannel ch, bool bStabled) { Stabled = bStabled; }

		private ElectricalChannel _Channel = null;
	}
}
