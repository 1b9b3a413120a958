using System.Collections.Generic;

using DRADETO.Core.Settings;
using SelreFen.Application.Core;

namespace DRADETO.Core
{
    /// <summary>
    /// Small shared helpers: the temperature units offered, resolution texts, the language setting.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The temperature units the system temperature unit can be set to.
        /// </summary>
        public static readonly List<TemperatureUnit> TemperatureUnits =
            new List<TemperatureUnit>() { TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K };

        /// <summary>
        /// The names of <see cref="TemperatureUnits"/>, in the same order.
        /// </summary>
        public static readonly List<string> TemperatureUnitNames =
            TemperatureUnits.ConvertAll(unit => unit.Name);

        /// <summary>
        /// The unit of <see cref="TemperatureUnits"/> with the given name, or °C when none has it.
        /// </summary>
        internal static TemperatureUnit FindTemperatureUnit(string name)
        {
            int index = TemperatureUnitNames.IndexOf(name);
            return index >= 0 ? TemperatureUnits[index] : TemperatureUnit.C;
        }

        /// <summary>
        /// The text of a resolution given by its number of decimals: 0 gives "1", 1 gives "0.1",
        /// 2 gives "0.01", ...
        /// </summary>
        public static string GetResolutionText(int decimals)
        {
            return decimals <= 0 ? "1" : "0." + new string('0', decimals - 1) + "1";
        }

        /// <summary>
        /// The name of the language set for the program's texts.
        /// </summary>
        public static string GetCurrentLanguageName()
        {
            return SystemSettings.Language;
        }

        /// <summary>
        /// Sets the language of the program's texts; it applies from the next start.
        /// </summary>
        public static void SetCurrentLanguageName(string langName)
        {
            SystemSettings.Language = langName;
        }
    }
}
