// Replacement of the maker's framework SelreFen.Application.Core: ElectricUnit (mA, V, mV, ohm,
// kohm) with conversion between units of the same quantity.
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// An electric unit: a quantity and its scale to the base unit of that quantity.
    /// </summary>
    public class ElectricUnit : Unit
    {
        public static readonly ElectricUnit mA = new ElectricUnit(1211, "mA", "A", 0.001);
        public static readonly ElectricUnit V = new ElectricUnit(1210, "V", "V", 1.0);
        public static readonly ElectricUnit mV = new ElectricUnit(1212, "mV", "V", 0.001);
        public static readonly ElectricUnit ohm = new ElectricUnit(1220, "Ω", "ohm", 1.0);
        public static readonly ElectricUnit kohm = new ElectricUnit(1221, "kΩ", "ohm", 1000.0);

        private readonly string quantity;
        private readonly double scale;

        private ElectricUnit(int id, string name, string quantity, double scale)
            : base(id, name)
        {
            this.quantity = quantity;
            this.scale = scale;
        }

        public override double Convert(double source, Unit destUnit)
        {
            ElectricUnit dest = destUnit as ElectricUnit;
            if (dest == null || dest.quantity != this.quantity)
                return source;
            return source * this.scale / dest.scale;
        }
    }
}
