using System.Collections.Generic;
using SelreFen.Application.Core;

namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Maps HART engineering unit codes to the instrument's own units.
    /// </summary>
    public static class HUnitMaps
    {
        /// <summary>
        /// HART unit code to the id of the instrument's unit.
        /// </summary>
        private static readonly Dictionary<ushort, int> Map = new Dictionary<ushort, int>()
        {
            {32, TemperatureUnit.C.Id},
            {33, TemperatureUnit.F.Id},
            {35, TemperatureUnit.K.Id},
            {36, ElectricUnit.mV.Id},
            {37, ElectricUnit.ohm.Id},
            {39, ElectricUnit.mA.Id},
            {58, ElectricUnit.V.Id},
            {163, ElectricUnit.kohm.Id}
        };

        /// <summary>
        /// The id of the instrument's unit for a HART unit code; false (and -1) when there is none.
        /// </summary>
        public static bool GetSystemUnitId(ushort hartUnitCode, out int systemUnitId)
        {
            if (Map.TryGetValue(hartUnitCode, out systemUnitId))
                return true;
            systemUnitId = -1;
            return false;
        }

        /// <summary>
        /// The instrument's unit for a HART unit code, or Unit.Empty.
        /// </summary>
        public static Unit GetSystemUnitId(ushort hartUnitCode)
        {
            int id;
            if (!GetSystemUnitId(hartUnitCode, out id))
                return Unit.Empty;
            return Units.GetUnitById(id) ?? Unit.Empty;
        }
    }
}
