/*
 * Holds one segment of a switch test as a target value, a rate, a segment type and a process
 * direction, all set by the constructor and freely reassignable through properties. Callers can
 * attach handlers to two public delegate fields for target arrival and switch status changes.
 */
using DRADETO.Documenting.Types;
using DRADETO.Core.Module;
namespace DRADETO.UI.Documenting.Test
{
    public class SwitchTestSegment
    {
        #region VAR
        private SegmentType _type;
        private ProcessDirection _direction;
        private double _rate;
        private double _target;
        #endregion VAR

        #region PUBLIC DELEGATES

        public delegate void TargetArrivedHandler(SwitchTestSegment seg);
        /// <summary>
        /// A plain public field that starts as null, so whoever raises it must check for null
        /// first; += can chain several handlers.
        /// </summary>
        public TargetArrivedHandler TargetArrived = null;

        /// <summary>
        /// The handler receives the sending channel, the switch action and the segment.
        /// </summary>
        public delegate void SwitchStatusChangedHandler(BaseChannel sender, SwitchAction action, SwitchTestSegment seg);
        public SwitchStatusChangedHandler SwitchStatusChanged = null;
        #endregion PUBLIC DELEGATES
        #region PROPERTIES

        #region TYPE

        public SegmentType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        #endregion TYPE

        #region DIRECTION

        public ProcessDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        #endregion DIRECTION

        #region RATE

        public double Rate
        {
            get { return _rate; }
            set { _rate = value; }
        }
        #endregion RATE

        #region TARGET

        public double Target
        {
            get { return _target; }
            set { _target = value; }
        }
        #endregion TARGET

        #endregion PROPERTIES
        #region CONSTRUCTORS

        /// <summary>
        /// Target comes before rate here, and no value is checked.
        /// </summary>
        public SwitchTestSegment(double target, double rate, SegmentType type, ProcessDirection direction)
        {
            _rate = rate;
            _target = target;
            _type = type;
            _direction = direction;
        }
        #endregion CONSTRUCTORS

    }

}
