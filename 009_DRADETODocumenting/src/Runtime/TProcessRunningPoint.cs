/*
 * Process-test running point that passes its timing and reading settings to TRunningPoint and adds
 * only the kind of unit under test.
 */
using System;
using SelreFen.Application.Core;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// A running point of the process (indication) test.
    /// </summary>
    public class TProcessRunningPoint : TRunningPoint
    {
        public TProcessRunningPoint(Guid id, TValue setValue, int repeatIndex, int processIndex, ProcessDirection direction,
            ushort dwellTimeSeconds, ushort readingCount, ushort readingIntervalSeconds, RunningPointUUTType uutType)
            : base(id, setValue, repeatIndex, processIndex, direction, dwellTimeSeconds, readingCount, readingIntervalSeconds)
        {
            // Set after the base constructor has finished, so the base never sees this value
            // during construction.
            UUTType = uutType;
        }
    }
}
