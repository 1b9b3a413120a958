/*
 * Describes an engineering unit by a numeric code and three names, and offers linear lookups of a
 * unit in an array by code or by any of its names.
 */
using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
	public class HUnit : IHUnitConverter
	{
		private ushort _Code = 0;
		private string _Name;
		private string _Alias;
		private string _Official;
		private bool _Enabled = true;

		/// <summary>
		/// 单位代码
		/// </summary>
		public ushort Code
		{
			get { return _Code; }
			set { _Code = value; }
		}

		/// <summary>
		/// 单位名称
		/// </summary>
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		/// <summary>
		/// 单位别名
		/// </summary>
		public string Alias
		{
			get { return _Alias; }
			set { _Alias = value; }
		}
		/// <summary>
		/// 标准单位名称
		/// </summary>
		public string Official
		{
			get { return _Official; }
			set { _Official = value; }
		}

		/// <summary>
		/// 该单位是否有效
		/// </summary>
		public bool Enabled
		{
			get { return _Enabled; }
			set { _Enabled = value; }
		}

		private HUnit()
		{
		}

		public HUnit(ushort code, string name, string alias, string offical)
		{
			Code = code;
			Name = name;
			Alias = alias;
			Official = offical;
		}
		public HUnit(ushort code, string name)
		{
			Code = code;
			// With only one name given, Name, Alias and Official all hold it, so a lookup by that
			// name matches on any of the three.
			Official = Alias = Name = name;
		}

		#region IHUnitConverter 成员

		/// <summary>
		/// Returns NaN for every input; because the method is virtual, a derived unit can supply a
		/// real conversion.
		/// </summary>
		public virtual double Convert(double source, HUnit destUnit)
		{
			return double.NaN;
		}

		#endregion

		public static HUnit GetUnitByCode(ushort code, HUnit[] unitCollection)
		{
			// Returns the first unit with the code, so with duplicate codes later entries are
			// never found; returns null when none match.
			foreach (HUnit hunit in unitCollection)
			{
				if (hunit.Code == code)
				{
					return hunit;
				}
			}
			return null;
		}

		public static HUnit GetUnitByName(string name, HUnit[] unitCollection)
		{
			foreach (HUnit hunit in unitCollection)
			{
				// The comparison ignores case through ToUpper on both sides; name and each unit's
				// Name, Alias and Official must be non-null or ToUpper throws.
				if ((name.ToUpper() == hunit.Name.ToUpper())
					|| (name.ToUpper() == hunit.Alias.ToUpper())
					|| (name.ToUpper() == hunit.Official.ToUpper()))
				{
					return hunit;
				}
			}
			return null;
		}
	}
}
