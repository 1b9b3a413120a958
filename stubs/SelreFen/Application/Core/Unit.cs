// Replacement of the maker's framework SelreFen.Application.Core: Unit, the base of the
// temperature, electric and textual units, with its id, name and conversion between units.
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A measuring unit with its numeric id and display name.
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// The unit of a value that has none.
        /// </summary>
        public static readonly Unit Empty = new Unit(0, string.Empty);

        public Unit(int id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        /// <summary>
        /// Unit code.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Display name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Converts a value of this unit into the destination unit; units of different kinds leave the value as it is.
        /// </summary>
        public virtual double Convert(double source, Unit destUnit)
        {
            return source;
        }

        /// <summary>
        /// Converts a value from the source unit into the destination unit.
        /// </summary>
        public static float Convert(float source, Unit sourceUnit, Unit destUnit)
        {
            return (float)Convert((double)source, sourceUnit, destUnit);
        }

        /// <summary>
        /// Converts a value from the source unit into the destination unit.
        /// </summary>
        public static double Convert(double source, Unit sourceUnit, Unit destUnit)
        {
            if (sourceUnit == null || destUnit == null)
                return source;
            return sourceUnit.Convert(source, destUnit);
        }

        /// <summary>
        /// Finds the unit whose id is the text, else whose name is the text (case sensitive first,
        /// then ignoring case); Empty when none.
        /// </summary>
        public static Unit ParseText(string text)
        {
            int id;
            Unit unit = int.TryParse(text, out id) ? Units.GetUnitById(id) : Units.GetUnitByName(text);
            return unit ?? Empty;
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
