using System;
using SelreFen.Application.Core;
using DRADETO.Core.Module;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// A point of the contact (switch) test: the block ramps between the low and high limits at
    /// the slew rate while the switch channel watches the contact act around the setpoint.
    /// </summary>
    public class TContactRunningPoint : TRunningPoint
    {
        public double LowLimit { get; set; }

        public double HighLimit { get; set; }

        public double SlewRate { get; set; }

        public SwitchType SwitchType { get; set; }

        /// <summary>
        /// The channel the contact is wired to.
        /// </summary>
        public BaseChannel SWChannel { get; set; }

        public TErrorInfo ErrorInfo { get; set; }

        /// <summary>
        /// How the block runs through the contact band.
        /// </summary>
        public ProcessMode ProcessMode { get; set; }

        public TContactRunningPoint(Guid id, TValue setValue, double lowLimit, double highLimit, double slewRate)
            : base(id, setValue, 0, 0, ProcessDirection.UP, 0, 1, 0)
        {
            LowLimit = lowLimit;
            HighLimit = highLimit;
            SlewRate = slewRate;
        }

        public TContactRunningPoint(Guid id, TValue setValue, ProcessDirection direction, int repeatIndex, bool isAutoSkipped,
            SwitchType switchType, double lowLimit, double highLimit, double slewRate, ProcessMode processMode, int processIndex,
            BaseChannel swChannel, TErrorInfo errorInfo)
            : this(id, setValue, lowLimit, highLimit, slewRate)
        {
            ProcessDirection = direction;
            RepeatIndex = repeatIndex;
            IsAutoSkipped = isAutoSkipped;
            SwitchType = switchType;
            ProcessMode = processMode;
            ProcessIndex = processIndex;
            SWChannel = swChannel;
            ErrorInfo = errorInfo;
        }
    }
}
