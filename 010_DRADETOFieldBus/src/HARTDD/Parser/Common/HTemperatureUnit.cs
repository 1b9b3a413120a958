/*
 * Temperature units that convert through Celsius. Each unit in UnitCollection carries a private
 * handler that maps its own scale to or from Celsius. Convert chains the source handler toward
 * Celsius with the destination handler away from it. Lookups by code or name are passed to the
 * base helpers over UnitCollection.
 */
using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class HTemperatureUnit : HUnit
    {
        /// <summary>
        /// isToCelsius true maps the unit's value to Celsius; false maps a Celsius value into the
        /// unit.
        /// </summary>
        delegate double ConvertHandler(bool isToCelsius, double value);

        public static readonly HTemperatureUnit[] UnitCollection = new HTemperatureUnit[] 
        { 
            new HTemperatureUnit(32, "°C", "C", "°C", C_ConvertHandle),
            new HTemperatureUnit(33, "°F", "F", "°F", F_ConvertHandle),
            new HTemperatureUnit(34, "°R", "R", "°R", Ra_ConvertHandle),
            new HTemperatureUnit(35, "K",  "K", "K",  K_ConvertHandle)
        };

        /// <summary>
        /// Null for units made with the public two-argument constructor. Convert needs this handler
        /// on both the source and the destination unit.
        /// </summary>
        private HTemperatureUnit.ConvertHandler converHandle = null;

        private HTemperatureUnit(ushort code, string name, string alias, string offical, ConvertHandler handle)
            : base(code, name, alias, offical)
        {
            converHandle = handle;
        }
        public HTemperatureUnit(ushort code, string name)
            : base(code, name, name, name)
        { }

        private static double K_ConvertHandle(bool isToCelsius, double value)
        {
            if (isToCelsius)
                return value - 273.15;
            else
                return value + 273.15;
        }
        private static double C_ConvertHandle(bool isToCelsius, double value)
        {
            return value;
        }
        private static double F_ConvertHandle(bool isToCelsius, double value)
        {

            // Example: 212 gives (212 - 32) * 5/9 = 100 Celsius, and 100 Celsius gives 100 * 1.8 +
            // 32 = 212.
            if (isToCelsius)
                return (value - 32) * (5.0 / 9.0);
            else
                return value * 1.8 + 32.0;
        }
        private static double Ra_ConvertHandle(bool isToCelsius, double value)
        {
            // Uses 491.66999 as the Rankine value of 0 Celsius, so 0 Celsius maps to 491.66999.
            if (isToCelsius)
                return (value - 491.66999) * 5.0 / 9.0;
            else
                return value * 9.0 / 5.0 + 491.66999;
        }

        private static double Re_ConvertHandle(bool isToCelsius, double value)
        {
            if (isToCelsius)
                return value * 0.8;
            else
                return value * 1.25;
        }

        public static HUnit GetUnitByCode(ushort code)
        {
            return GetUnitByCode(code, UnitCollection);
        }

        public static HUnit GetUnitByName(string name)
        {
            return GetUnitByName(name, UnitCollection);
        }

        /// <summary>
        /// Example, 212 in the F unit to the K unit: F_ConvertHandle gives 100 Celsius, then
        /// K_ConvertHandle gives 373.15. A destination that is not an HTemperatureUnit gives NaN.
        /// </summary>
        public override double Convert(double sourceValue, HUnit destUnit)
        {
            if (destUnit is HTemperatureUnit)
            {
                HTemperatureUnit destUnitConcreted = destUnit as HTemperatureUnit;
                double celsius = converHandle(true, sourceValue);
                double destValue = destUnitConcreted.converHandle(false, celsius);
                return destValue;
            }            
            return double.NaN;
        }
    }
}
