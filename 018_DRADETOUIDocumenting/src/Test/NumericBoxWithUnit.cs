using SelreFen.Application.Core;
using SelreFen.Conversion;
using DRADETO.UI.Components;

namespace DRADETO.UI.Documenting.Test
{
    /// <summary>
    /// Numeric entry of a temperature within limits, in the given unit (the hint shows the range
    /// with the unit). The value is returned in that unit.
    /// </summary>
    public class NumericBoxWithUnit : NumericBox
    {
        public TemperatureUnit Unit { get; private set; }

        public NumericBoxWithUnit(double lowLimit, double highLimit, int decimals, TemperatureUnit unit)
        {
            Unit = unit;
            LowLimit = lowLimit;
            HighLimit = highLimit;
            Decimals = decimals;
            Message = string.Format("{0} ~ {1} {2}", TextConverter.Format(lowLimit, decimals), TextConverter.Format(highLimit, decimals), unit.Name);
        }
    }
}
