using System;
using System.Reflection;

namespace DRADETO.FieldBus.HART.Common.Unit
{
    /// <summary>
    /// T must declare a static field named UnitCollection of type T[]; if it doesn't, lookups
    /// return null.
    /// </summary>
    public static class HGenericUnit<T> where T : HUnit, IHUnitConverter
    {
        /// <summary>
        /// Get the unit from the generic type specific collection by the specific code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static T GetUnitByCode(Byte code)
        {
            Type type = typeof(T);

            try
            {
                FieldInfo field = type.GetField("UnitCollection", (BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic));

                if (field != null)
                {
                    // A field of another array type becomes null here.
                    T[] collection = field.GetValue(null) as T[];

                    return HUnit.GetUnitByCode(code, collection) as T;
                }
            }
            catch (Exception)
            {
            }

            return default(T);
        }

        /// <summary>
        /// Get the unit from generic type specific collection by the specific name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T GetUnitByName(String name)
        {
            Type type = typeof(T);

            try
            {
                FieldInfo field = type.GetField("UnitCollection", (BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic));

                if (field != null)
                {
                    T[] collection = field.GetValue(null) as T[];

                    return HUnit.GetUnitByName(name, collection) as T;
                }
            }
            catch (Exception)
            {
            }

            return default(T);
        }

        public static Double Convert(Double source, T sourceUnit, T destUnit)
        {
            // Throws when sourceUnit is null.
            return sourceUnit.Convert(source, destUnit);
        }
    }
}
