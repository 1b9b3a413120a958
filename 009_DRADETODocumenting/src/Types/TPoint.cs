using System;
using SelreFen.Application.Core;
using DRADETO.Documenting.Serialization.DITasks;

namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// A test point (setpoint) of a task; an invalid point is kept in the list but not run.
    /// </summary>
    public class TPoint
    {
        public Guid Id { get; set; }

        public bool IsValid { get; set; }

        public TValue SetValue { get; set; }

        public TPoint(Guid id, bool isValid, TValue setValue)
        {
            Id = id;
            IsValid = isValid;
            SetValue = setValue;
        }

        public static implicit operator DIPoint(TPoint point)
        {
            return point == null ? null : new DIPoint(point);
        }

        public static implicit operator TPoint(DIPoint diPoint)
        {
            return diPoint == null ? null : new TPoint(diPoint.Id, diPoint.IsValid, new TValue(diPoint.SetValue, diPoint.Decimals));
        }
    }
}
