using SelreFen.Application.Core;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Called when the unit button of a range box is tapped, to let the caller pick another unit.
    /// </summary>
    public delegate void NumericRangeBoxUnitHandler(NumericRangeBox rangeBox, ucButton btnUnit, Unit unit);
}
