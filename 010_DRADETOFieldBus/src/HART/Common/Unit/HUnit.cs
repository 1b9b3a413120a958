/*
 * Unit descriptors identified by a one-byte code and three display strings, with static linear
 * lookups over a caller-supplied array, either by code or by any of the names. The base Convert
 * yields NaN, so conversion exists only where a subclass overrides it. HTempUnit adds optional
 * delegates to and from Celsius. Its own lookups search a static array that is empty, so they
 * return null.
 */
using System;

namespace DRADETO.FieldBus.HART.Common.Unit
{
    public class HUnit : IHUnitConverter
    {
        private byte _Code;
        private string _Name;
        private string _Alias;
        private string _Official;
        private bool _Enabled = true;

        public byte Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Alias
        {
            get { return _Alias; }
            set { _Alias = value; }
        }

        public string Official
        {
            get { return _Official; }
            set { _Official = value; }
        }

        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        private HUnit() { } //You can't use default constructor

        public HUnit(byte code, string name, string alias, string offical)
        {
            Code = code;
            Name = name;
            Alias = alias;
            Official = offical;
        }

        public HUnit(byte code, string name)
        {
            Code = code;
            // The two-argument form uses the one name for Name, Alias and Official, so a name
            // lookup matches it through any of the three.
            Official = Alias = Name = name;
        }

        /// <summary>
        /// Base result for any pair of units: NaN, meaning no conversion is defined.
        /// </summary>
        public virtual double Convert(double source, HUnit destUnit)
        {
            return double.NaN;
        }

        /// <summary>
        /// Returns the first unit in array order whose Code matches, or null when none does; a null
        /// array throws NullReferenceException in the foreach.
        /// </summary>
        public static HUnit GetUnitByCode(byte code, HUnit[] unitCollection)
        {
            foreach (HUnit unit in unitCollection)
            {
                if (unit.Code == code)
                {
                    return unit;
                }
            }
            return null;
        }

        public static HUnit GetUnitByName(string name, HUnit[] unitCollection)
        {
            foreach (HUnit unit in unitCollection)
            {
                // Comparison ignores case by upper-casing both sides, and each unit's Name, then
                // Alias, then Official is tried before moving on, so "c" finds a unit whose Alias
                // is "C". A null name, or a null string on a unit that the test reaches, throws
                // NullReferenceException.
                if (name.ToUpper() == unit.Name.ToUpper() || name.ToUpper() == unit.Alias.ToUpper() || name.ToUpper() == unit.Official.ToUpper())
                {
                    return unit;
                }
            }
            return null;
        }
    }

    public class HTempUnit : HUnit
    {
        /// <summary>
        /// Zero-length array, so both lookups below always return null.
        /// </summary>
        static readonly HTempUnit[] UnitCollection = new HTempUnit[0];

        public delegate double ConvertFromCelsiusHandler(double celsius);
        public delegate double ConvertToCelsiusHandler(double tempValue);

        public ConvertFromCelsiusHandler ConvertFromeCelsiusHandle = null;
        public ConvertToCelsiusHandler ConvertToCelsiusHandle = null;

        public HTempUnit(byte code, string name, string alias, string offical, ConvertFromCelsiusHandler convertFrom, ConvertToCelsiusHandler convertTo)
            : base(code, name, alias, offical)
        {
            ConvertFromeCelsiusHandle = convertFrom;
            ConvertToCelsiusHandle = convertTo;
        }

        /// <summary>
        /// Leaves both Celsius delegates null.
        /// </summary>
        public HTempUnit(byte code, string name)
            : base(code, name, name, name)
        {

        }

        public override double Convert(double source, HUnit destUnit)
        {
            if (destUnit is HTempUnit)
            {
                return 0.0;
            }
            return double.NaN;
        }

        public static HUnit GetUnitByCode(byte code)
        {
            return GetUnitByCode(code, UnitCollection);
        }

        public static HUnit GetUnitByName(string name)
        {
            return GetUnitByName(name, UnitCollection);
        }
    }
}
