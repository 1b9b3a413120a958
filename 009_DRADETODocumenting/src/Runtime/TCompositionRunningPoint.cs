using System;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// A running point shared by two units under test: the block goes to one setpoint and each
    /// unit under test records on its own point (either may be null when the point is only
    /// valid for the other).
    /// </summary>
    public class TCompositionRunningPoint : TProcessRunningPoint
    {
        public TProcessRunningPoint FirstDevicePoint { get; private set; }

        public TProcessRunningPoint SecondDevicePoint { get; private set; }

        public TCompositionRunningPoint(TProcessRunningPoint firstDevicePoint, TProcessRunningPoint secondDevicePoint)
            : base(Guid.NewGuid(), (firstDevicePoint ?? secondDevicePoint).SetValue, (firstDevicePoint ?? secondDevicePoint).RepeatIndex,
                   (firstDevicePoint ?? secondDevicePoint).ProcessIndex, (firstDevicePoint ?? secondDevicePoint).ProcessDirection,
                   (firstDevicePoint ?? secondDevicePoint).DwellTimeSeconds, (firstDevicePoint ?? secondDevicePoint).ReadingCount,
                   (firstDevicePoint ?? secondDevicePoint).ReadingIntervalSeconds,
                   firstDevicePoint == null ? RunningPointUUTType.SecondUUTWithRef
                       : (secondDevicePoint == null ? RunningPointUUTType.FirstUUTWithRef : RunningPointUUTType.BothUUTWithRef))
        {
            FirstDevicePoint = firstDevicePoint;
            SecondDevicePoint = secondDevicePoint;
        }
    }
}
