/*
 * Builds, on first access, one array of all pressure and temperature units sorted by ascending
 * Code, and serves lookups by code or by exact name from it. HGenericUnit<T> instead locates the
 * static UnitCollection field of a unit type by reflection and searches only that array. This lets
 * callers look up units of one kind without naming its collection.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public static class HUnits
    {
        /// <summary>
        /// Null until UnitCollection is first read. After that the cached array is returned, and
        /// later replacements in the source arrays are not reflected.
        /// </summary>
        private static HUnit[] _UnitCollection = null;
        public static HUnit[] UnitCollection
        {
            get
            {
                if (_UnitCollection == null)
                {
                    List<HUnit> units = new List<HUnit>();
                    units.AddRange(HPressureUnit.UnitCollection);
                    units.AddRange(HTemperatureUnit.UnitCollection);
                    // List.Sort is not stable, so units sharing a Code may end up in any order,
                    // and GetUnitByCode then returns whichever comes first.
                    units.Sort(SortByCodeAsc);
                    _UnitCollection = units.ToArray();
                }
                return _UnitCollection;
            }
        }

        /// <summary>
        /// Null sorts before any unit; otherwise units order by Code, and equal codes compare as 0.
        /// </summary>
        private static int SortByCodeAsc(HUnit x, HUnit y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    if(x.Code > y.Code) return 1;
                    else if(x.Code <y.Code) return -1;
                    else return 0;
                }
            }
        }

        public static HUnit GetUnitByCode(ushort code)
        {
            foreach (HUnit unit in UnitCollection)
            {
                if (unit.Code == code)
                {
                    return unit;
                }
            }
            return null;
        }
        /// <summary>
        /// Exact, case-sensitive match on Name only; no alias is tried.
        /// </summary>
        public static HUnit GetUnitByName(string name)
        {
            foreach (HUnit unit in UnitCollection)
            {
                if (unit.Name == name)
                {
                    return unit;
                }
            }
            return null;
        }
    }

    public static class HGenericUnit<T> where T : HUnit, IHUnitConverter
    {
        public static T GetUnitByCode(ushort code)
        {
            System.Type type = typeof(T);
            System.Reflection.FieldInfo info;
            T[] units;
            try
            {
                // Without FlattenHierarchy, GetField finds only a UnitCollection declared on T
                // itself, not one inherited from a base type. If no such field is found, the
                // method returns default(T), which is null.
                info = type.GetField("UnitCollection", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (info != null)
                {
                    // If the field is not a T[], the as cast gives null. Any exception raised in
                    // the search is swallowed and default(T) is returned.
                    units = info.GetValue(null) as T[];
                    return HUnit.GetUnitByCode(code, units) as T;
                }
            }
            catch (System.Exception)
            {
                
            }
            return default(T);
        }
        public static T GetUnitByName(string name)
        {
            System.Type type = typeof(T);
            System.Reflection.FieldInfo info;
            T[] units;
            try
            {
                info = type.GetField("UnitCollection", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (info != null)
                {
                    units = info.GetValue(null) as T[];
                    return HUnit.GetUnitByName(name, units) as T;
                }
            }
            catch (System.Exception)
            {

            }
            return default(T);
        }
        /// <summary>
        /// Defers to the source unit's Convert, so the result follows that unit's override; a null
        /// sourceUnit throws.
        /// </summary>
        public static double Convert(double source, T sourceUnit, T destUnit)
        {
            return sourceUnit.Convert(source, destUnit);
        }
    }
}
