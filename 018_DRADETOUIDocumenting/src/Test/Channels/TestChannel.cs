/*
 * Defines the common base for test channels, which hold the run's TRunningInfo and expose display
 * properties (value text, unit, image, over-range, primitive value) that subclasses override. The
 * defaults here stand for an empty, undefined, in-range reading. Subclasses report changes through
 * the protected Trigger methods, which raise the matching events to the subscribed views. Stabled
 * raises its own event from its setter. Disposing drops every subscriber, so the views no longer
 * receive events from this channel.
 */
using System;
using System.Drawing;
using DRADETO.Core.Module;
using DRADETO.Documenting.Runtime;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Test.Channels
{
    /// <summary>
    /// Base of the channels a test reads: the reference and the units under test. It passes the
    /// channel's value text, over-range and stability changes on to the testing views.
    /// </summary>
    internal abstract class TestChannel : IDisposable
    {
        /// <summary>
        /// Every handler gets the channel itself as its first argument, so one handler can serve
        /// several channels and still tell them apart.
        /// </summary>
        public delegate void OnPVTextChangeHandler(TestChannel testCh, string pvText);
        public delegate void OnPVOverRangeHandler(TestChannel testCh, bool isOverRange);
        public delegate void OnStableChangeHandler(TestChannel testCh, bool stabled);
        public delegate void OnSwitchStatusChangeHandler(TestChannel testCh, SwitchAction swAction);

        public event OnPVTextChangeHandler OnPVTextChanged;
        public event OnPVOverRangeHandler OnPVOverRanged;
        public event OnStableChangeHandler OnStableChanged;
        public event OnSwitchStatusChangeHandler OnSwitchStatusChanged;

        protected TRunningInfo RunningInfo { get; private set; }

        public virtual Image Image { get { return null; } }
        public virtual TValue IndicatingValue { get { return TValue.Undefined; } }
        public virtual string OptionsText { get { return string.Empty; } }
        public virtual string PVText { get { return string.Empty; } }
        public virtual string UnitText { get { return string.Empty; } }
        public virtual bool IsOverRange { get { return false; } }
        public virtual bool IsPrimitiveValueSupplied { get { return false; } }
        public virtual TValue PrimitiveValue { get { return TValue.Undefined; } }

        private bool _stabled = false;
        /// <summary>
        /// Whether the channel reads stable; a change raises OnStableChanged.
        /// </summary>
        public bool Stabled
        {
            get { return _stabled; }
            set
            {
                // The event fires only on a real change: setting the same value twice raises it
                // once, and the initial false never raises it.
                if (_stabled != value)
                {
                    _stabled = value;
                    if (OnStableChanged != null)
                        OnStableChanged(this, value);
                }
            }
        }

        protected TestChannel(TRunningInfo runningInfo)
        {
            RunningInfo = runningInfo;
        }

        /// <summary>
        /// Lets subclasses raise OnPVTextChanged; nothing happens when no view has subscribed.
        /// </summary>
        protected void TriggerPVTextChangedEvent(string pvText)
        {
            if (OnPVTextChanged != null)
                OnPVTextChanged(this, pvText);
        }

        protected void TriggerPVOverRangedEvent(bool isOverRange)
        {
            if (OnPVOverRanged != null)
                OnPVOverRanged(this, isOverRange);
        }

        /// <summary>
        /// Raises OnSwitchStatusChanged with the given action; with no subscribers the call does
        /// nothing.
        /// </summary>
        protected void TriggerSwitchStatusChangedEvent(ref SwitchAction swAction)
        {
            if (OnSwitchStatusChanged != null)
                OnSwitchStatusChanged(this, swAction);
        }

        /// <summary>
        /// Setting the events to null releases every subscriber, so views that outlive the channel
        /// are no longer called through it. This happens only on the explicit Dispose path, not
        /// from a finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnPVTextChanged = null;
                OnPVOverRanged = null;
                OnStableChanged = null;
                OnSwitchStatusChanged = null;
            }
        }

        /// <summary>
        /// Runs the managed cleanup through Dispose(true), which subclasses can extend, and then
        /// suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
