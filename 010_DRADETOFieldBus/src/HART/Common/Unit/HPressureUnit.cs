/*
 * Describes pressure units as HART unit codes, each with a conversion factor that gives units per
 * kPa, so kPa itself has factor 1, Pa 1000 and bar 0.01. A fixed private table holds one instance
 * per supported code. The static lookups return those shared instances themselves. Converting
 * between two units scales the value by the destination factor over the source factor, so the
 * result passes through kPa. Every conversion returns Double.NaN when a unit is null; the instance
 * method also returns NaN when the destination is not a pressure unit.
 */
using System;

namespace DRADETO.FieldBus.HART.Common.Unit
{
    /// <summary>
    /// Hart Pressure Unit
    /// </summary>
    [Serializable]
    public class HPressureUnit : HUnit
    {
        /// <summary>
        /// Reference Unit
        /// </summary>
        public static HPressureUnit ReferenceUnit
        {
            get { return _ReferenceUnit; }
        }

        /// <summary>
        /// This instance is built apart from the table, so it has the same values as the code 12
        /// entry but is a different object; compare units by code or name, not by reference.
        /// </summary>
        private static readonly HPressureUnit _ReferenceUnit = new HPressureUnit(12, "kPa", "KPA", "kPa", 1);

        /// <summary>
        /// Factor
        /// </summary>
        public Double Factor
        {
            get { return _Factor; }
            // Setting this on an instance returned by a lookup changes that unit for every later
            // caller, because the table holds the instances themselves.
            set { _Factor = value; }
        }

        private Double _Factor = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="alias"></param>
        /// <param name="offical"></param>
        /// <param name="factor"></param>
        public HPressureUnit(Byte code, String name, String alias, String offical, Double factor)
            : base(code, name, alias, offical)
        {
            this.Factor = factor;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="factor"></param>
        public HPressureUnit(Byte code, String name, Double factor)
            : base(code, name, name, name)
        {
            this.Factor = factor;
        }

        /// <summary>
        /// Multiplies by the destination factor and divides by this unit's factor; e.g. 2 bar
        /// (0.01) to psi (0.1450377) gives 2 × 0.1450377 / 0.01 ≈ 29.008.
        /// </summary>
        public override Double Convert(Double sourceValue, HUnit destUnit)
        {
            // The is test is false for null as well as for other unit kinds, so both fall through
            // to NaN.
            if (destUnit is HPressureUnit)
                return sourceValue * (((HPressureUnit)destUnit).Factor / this.Factor);

            return Double.NaN;
        }

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="sourceUnit"></param>
        /// <param name="sourceValue"></param>
        /// <param name="destUnit"></param>
        /// <returns></returns>
        public static Double Convert(HPressureUnit sourceUnit, Double sourceValue, HPressureUnit destUnit)
        {
            // Uses the same formula as the instance overload, but takes its arguments in the order
            // source unit, value, destination unit.
            if (sourceUnit != null && destUnit != null)
                return sourceValue * destUnit.Factor / sourceUnit.Factor;

            return Double.NaN;
        }

        /// <summary>
        /// Convert to kPa
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Double ConvertTokPa(Double value)
        {
            return ConvertTokPa(this, value);
        }

        /// <summary>
        /// Convert to kPa
        /// </summary>
        /// <param name="sourceUnit"></param>
        /// <param name="sourceValue"></param>
        /// <returns></returns>
        public static Double ConvertTokPa(HPressureUnit sourceUnit, Double sourceValue)
        {
            // kPa has factor 1, so dividing by the source factor gives kPa directly; e.g. 500 Pa /
            // 1000 = 0.5 kPa.
            if (sourceUnit != null)
                return sourceValue / sourceUnit.Factor;

            return Double.NaN;
        }

        /// <summary>
        /// Unit Collection
        /// </summary>
        private static readonly HPressureUnit[] UnitCollection = 
        {
            new HPressureUnit(1, "inH2O@68°F", "INH2O@68F", "inH2O @ 68°F", 4.02185799382484),
            new HPressureUnit(2, "inHg@0°C", "INHG", "inHg @ 0°C", 0.295299833),
            new HPressureUnit(3, "ftH2O@68°F", "FTH2O@68F", "ftH2O @ 68°F", 0.335154529531354),
            new HPressureUnit(4, "mmH2O@68°F", "MMH2O@68@F", "mmH2O @ 68°F", 102.155100782),
            new HPressureUnit(5, "mmHg@0°C", "HG", "mmHg @ 0°C", 7.500615758),
            new HPressureUnit(6, "psi", "PSI", "psi", 0.1450377),
            new HPressureUnit(7, "bar", "BAR", "bar", 0.01),
            new HPressureUnit(8, "mbar", "MBAR", "mbar", 10),
            new HPressureUnit(9, "gf/cm2", 10.1971621),
            new HPressureUnit(10, "kgf/cm2", 0.0101971621),
            new HPressureUnit(11, "Pa", "PA", "Pa", 1000),
            new HPressureUnit(12, "kPa", "KPA", "kPa", 1),
            new HPressureUnit(13, "torr", "TORR", "torr", 7.50061682823),
            new HPressureUnit(14, "atm", "ATM", "atm", 0.0098692),
            new HPressureUnit(145, "inH2O@60°F", "INH2O@60F", "inH2O @ 60°F", 4.019871740701961),
            new HPressureUnit(170, "cmH2O@4°C", "CMH2O@4C", "cmH2O @ 4°C", 10.19716213),
            new HPressureUnit(171, "mH2O@4°C", "MH2O@4C", "mH2O @ 4°C", 0.1019716213),
            new HPressureUnit(172, "cmHg@0°C", "CMHG@0C", "cmHg @ 0°C", 0.7500615758),
            new HPressureUnit(173, "psf", "PSF", "psf", 20.8854342),
            new HPressureUnit(174, "hPa", "HPA", "hPa", 10),
            new HPressureUnit(175, "psia", "PSIA", "psia", 0.1450377),
            new HPressureUnit(176, "kg/m2", "KGM", "kg/m2", 101.9716213),
            new HPressureUnit(177, "ftH2O@4°C", "FTH2O@4C", "ftH2O @ 4°C", 0.33455256331297),
            new HPressureUnit(178, "ftH2O@60°F", "FTH2O@60F", "ftH2O @ 60°F", 0.334989311680276),
            new HPressureUnit(179, "mHg@0°C", "MHG@0C", "mHg @ 0°C", 0.007500615758),
            new HPressureUnit(237, "MPa", "MPA", "MPa", 0.001),
            new HPressureUnit(238, "inH2O@4°C", "INH2O@4C", "inH2O @ 4°C", 4.0146307597556),
            new HPressureUnit(239, "mmH2O@4°C", "MMH2O@4C", "mmH2O @ 4°C", 101.9716213)
        };

        /// <summary>
        /// Get the unit from collection by the specific code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static new HPressureUnit GetUnitByCode(Byte code)
        {
            // The as cast yields null when the base lookup returns null or a unit of another type.
            // HGenericUnit reads this same table by reflection under the field name
            // UnitCollection, so renaming that field would make its lookups return null.
            return HUnit.GetUnitByCode(code, UnitCollection) as HPressureUnit;
        }

        /// <summary>
        /// Get the unit from collection by the specific name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static new HPressureUnit GetUnitByName(String name)
        {
            // Name matching follows HUnit.GetUnitByName; the as cast again gives null when nothing
            // matches.
            return HUnit.GetUnitByName(name, UnitCollection) as HPressureUnit;
        }
    }
}
