/*
 * Describes pressure units as HUnit entries, each with a Factor giving how many of that unit equal
 * one kPa, so kPa has 1 and Pa has 1000. Converting between two units multiplies by the
 * destination factor and divides by the source factor. Lookups by code or name search
 * UnitCollection through the HUnit base helpers and cast the result.
 */
using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class HPressureUnit : HUnit
    {
        public static HPressureUnit ReferenceUnit
        {
            get
            {
                return _ReferenceUnit;
            }
        }
        /// <summary>
        /// This is a separate object from the code-12 kPa entry in UnitCollection.
        /// </summary>
        private static readonly HPressureUnit _ReferenceUnit = new HPressureUnit(12, "kPa", "KPA", "kPa", 1);

        /// <summary>
        /// Units per kPa. The value is read at each conversion, so changing it on a UnitCollection
        /// entry changes every later conversion that uses that entry.
        /// </summary>
        public double Factor
        {
            get
            {
                return _Factor;
            }
            set
            {
                _Factor = value;
            }
        }

        private double _Factor = 0d;

        /// <summary>
        /// Searched by GetUnitByCode and GetUnitByName; entries built with the three-argument
        /// constructor reuse the name as alias and official text.
        /// </summary>
        public static readonly HPressureUnit[] UnitCollection = new HPressureUnit[] { 

            new HPressureUnit(1, "inH2O@68°F", "INH2O@68F", "inH2O @ 68°F", 4.02185799382484), 
            new HPressureUnit(2, "inHg@0°C", "INHG", "inHg @ 0°C", 0.295299833), 
            new HPressureUnit(3, "ftH2O@68°F", "FTH2O@68F", "ftH2O @ 68°F", 0.335154529531354), 
            new HPressureUnit(4, "mmH2O@68°F", "MMH2O@68@F", "mmH2O @ 68°F", 102.155100782), 
            new HPressureUnit(5, "mmHg@0°C", "HG", "mmHg @ 0°C", 7.500615758), 
            new HPressureUnit(6, "psi", "PSI", "psi", 0.1450377), 
            new HPressureUnit(7, "bar", "BAR", "bar", 0.01), 
            new HPressureUnit(8, "mbar", "MBAR", "mbar", 10.0), 
            new HPressureUnit(9, "gf/cm2", 10.1971621), 
            new HPressureUnit(10, "kgf/cm2", 0.0101971621), 
            new HPressureUnit(11, "Pa", "PA", "Pa", 1000), 
            new HPressureUnit(12, "kPa", "KPA", "kPa", 1.0), 
            new HPressureUnit(13, "torr", "TORR", "torr", 7.50061682823), 
            new HPressureUnit(14, "atm", "ATM", "atm", 0.0098692), 
            new HPressureUnit(145, "inH2O@60°F", "INH2O@60F", "inH2O @ 60°F", 4.019871740701961), 
            new HPressureUnit(170, "cmH2O@4°C", "CMH2O@4C", "cmH2O @ 4°C", 10.19716213), 
            new HPressureUnit(171, "mH2O@4°C", "MH2O@4C", "mH2O @ 4°C", 0.1019716213), 
            new HPressureUnit(172, "cmHg@0°C", "CMHG@0C", "cmHg @ 0°C", 0.7500615758), 
            new HPressureUnit(173, "psf", "PSF", "psf", 20.8854342), 
            new HPressureUnit(174, "hPa", "HPA", "hPa", 10.0), 
            new HPressureUnit(175, "psia", "PSIA", "psia", 0.1450377), 
            new HPressureUnit(176, "kg/m2", "KGM", "kg/m2", 101.9716213), 
            new HPressureUnit(177, "ftH2O@4°C", "FTH2O@4C", "ftH2O @ 4°C", 0.33455256331297), 
            new HPressureUnit(178, "ftH2O@60°F", "FTH2O@60F", "ftH2O @ 60°F", 0.334989311680276), 
            new HPressureUnit(179, "mHg@0°C", "MHG@0C", "mHg @ 0°C", 0.007500615758), 
            new HPressureUnit(237, "MPa", "MPA", "MPa", 0.001), 
            new HPressureUnit(238, "inH2O@4°C", "INH2O@4C", "inH2O @ 4°C", 4.0146307597556), 
            new HPressureUnit(239, "mmH2O@4°C", "MMH2O@4C", "mmH2O @ 4°C", 101.9716213) 

        };

        public HPressureUnit(ushort code, string name, string alias, string offical, double factor)
            : base(code, name, alias, offical)
        {
            this.Factor = factor;
        }

        public HPressureUnit(ushort code, string name, double factor)
            : base(code, name, name, name)
        {
            this.Factor = factor;
        }

        #region Public Functionality

        /// <summary>
        /// Returns NaN when destUnit is not a pressure unit; otherwise it scales by destUnit.Factor
        /// / Factor, so 2 bar to kPa is 2 * (1 / 0.01) = 200.
        /// </summary>
        public override double Convert(double sourceValue, HUnit destUnit)
        {
            if (destUnit is HPressureUnit)
                return sourceValue * (((HPressureUnit)destUnit).Factor / Factor);
            else
                return double.NaN;
        }

        /// <summary>
        /// A null unit on either side gives NaN; for example, 100 kPa to psi is 100 * 0.1450377 / 1
        /// = 14.50377.
        /// </summary>
        public static double Convert(HPressureUnit sourceUnit, double sourceValue, HPressureUnit destUnit)
        {
            if (sourceUnit != null && destUnit != null)
                return sourceValue * destUnit.Factor / sourceUnit.Factor;
            else
                return double.NaN;
        }

        public double ConvertTokPa(double value)
        {
            return ConvertTokPa(this, value);
        }

        /// <summary>
        /// Dividing by the source factor yields kPa, so 500 Pa gives 500 / 1000 = 0.5; a null unit
        /// gives NaN.
        /// </summary>
        public static double ConvertTokPa(HPressureUnit sourceUnit, double sourceValue)
        {
            if (sourceUnit != null)
                return sourceValue / sourceUnit.Factor;
            else
                return double.NaN;
        }

        /// <summary>
        /// Casts the result of the base lookup over UnitCollection to HPressureUnit.
        /// </summary>
        public static HPressureUnit GetUnitByCode(ushort code)
        {
            return (HPressureUnit)GetUnitByCode(code, UnitCollection);
        }

        public static HPressureUnit GetUnitByName(string name)
        {
            return (HPressureUnit)GetUnitByName(name, UnitCollection);
        }
        #endregion




    }
}
