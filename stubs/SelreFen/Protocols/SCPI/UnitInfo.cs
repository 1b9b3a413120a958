// Replacement of the maker's framework SelreFen.Protocols.SCPI: the units a numeric parameter
// may carry (e.g. 10mV), with the factor to the base unit.

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Quantity a unit belongs to.
    /// </summary>
    public enum UnitType
    {
        Voltage
    }

    /// <summary>
    /// A unit: its name, the base unit and the factor to it.
    /// </summary>
    public class UnitInfo
    {
        /// <summary>
        /// A unit of the given quantity; value in base unit = value * factor.
        /// </summary>
        public UnitInfo(UnitType type, string unit, string baseUnit, double factor)
        {
            Type = type;
            Unit = unit;
            BaseUnit = baseUnit;
            Factor = factor;
        }

        /// <summary>Quantity.</summary>
        public UnitType Type { get; private set; }

        /// <summary>Unit name as received (any case).</summary>
        public string Unit { get; private set; }

        /// <summary>Base unit.</summary>
        public string BaseUnit { get; private set; }

        /// <summary>Factor to the base unit.</summary>
        public double Factor { get; private set; }
    }
}
