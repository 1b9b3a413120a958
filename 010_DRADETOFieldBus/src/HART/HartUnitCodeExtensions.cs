/*
 * Gives display symbols for the Celsius, Fahrenheit and Kelvin unit codes; every other unit code
 * falls back to its enum member name.
 */
namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Display symbols of the HART unit codes.
    /// </summary>
    public static class HartUnitCodeExtensions
    {
        public static string ToSymbol(this HartUnitCode code)
        {
            switch (code)
            {
                case HartUnitCode.Temp_C: return "°C";
                case HartUnitCode.Temp_F: return "°F";
                case HartUnitCode.Temp_K: return "K";
            }
            return code.ToString();
        }
    }
}
