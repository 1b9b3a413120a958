// Replacement of the maker's framework SelreFen.Application.Core: Units, the table of the known
// units, looked up by id or by name.
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// The known units.
    /// </summary>
    public static class Units
    {
        private static readonly Unit[] all = new Unit[]
        {
            TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K,
            ElectricUnit.mA, ElectricUnit.V, ElectricUnit.mV, ElectricUnit.ohm, ElectricUnit.kohm
        };

        /// <summary>
        /// The unit with the id, or null.
        /// </summary>
        public static Unit GetUnitById(int id)
        {
            foreach (Unit u in all)
                if (u.Id == id) return u;
            return null;
        }

        /// <summary>
        /// The unit with the name (exact first, then ignoring case), or null.
        /// </summary>
        public static Unit GetUnitByName(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            foreach (Unit u in all)
                if (u.Name == name) return u;
            foreach (Unit u in all)
                if (string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase)) return u;
            return null;
        }

        /// <summary>
        /// Converts a value from the source unit into the destination unit.
        /// </summary>
        public static double Convert(double source, Unit sourceUnit, Unit destUnit)
        {
            return Unit.Convert(source, sourceUnit, destUnit);
        }

        /// <summary>
        /// Converts a value from the source unit into the destination unit.
        /// </summary>
        public static float Convert(float source, Unit sourceUnit, Unit destUnit)
        {
            return Unit.Convert(source, sourceUnit, destUnit);
        }
    }
}
