
/*
 * Holds the default settings for a bimetallic thermometer instrument profile. The constructor
 * fills the inherited range, unit, accuracy and tolerance fields, then adds a scale interval and
 * two contact set points, each with a lower and an upper bound. A static path names this
 * category's JSON file under the profiles folder. The static constructor makes sure that folder
 * exists before any instance or static member is used.
 */
using DRADETO.Documenting.Types;
using System;
using System.IO;

namespace DRADETO.UI.Documenting.Instrument.Profile
{
	/// <summary>
	/// 双金属温度计
	/// </summary>
	public class BimetallicThermometerProfile : InstrumentProfile
	{
		/// <summary>
		/// Formatting the enum writes its member name, so the file ends in
		/// BimetallicThermometer.json. The task\instrument folder is shared with the other
		/// instrument profiles.
		/// </summary>
		internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json",
			Core.FilePath.Profiles, InstrumentCategory.BimetallicThermometer);

		static BimetallicThermometerProfile()
		{
			// Runs once per type; CreateDirectory also builds any missing parent folders, so a
			// fresh profiles root works too.
			if (!Directory.Exists(string.Format("{0}\\task\\instrument", Core.FilePath.Profiles)))
				Directory.CreateDirectory(string.Format("{0}\\task\\instrument", Core.FilePath.Profiles));
		}

		public BimetallicThermometerProfile()
		{
			base.Name = "BT-000";

			base.InputLRV = 0.0;
			base.InputURV = 100.0;
			base.InputDigits = 6;
			base.InputUnitId = 1001;

			base.OutputLRV = 0.0;
			base.OutputURV = 100.0;
			base.OutputDigits = 6;
			base.OutputUnitId = 1001;

			base.TransferFunctionCode = 0;
			base.Accuracy = "1.0";

			// Left null rather than given a two-point list, so code that reads SegmentPoints from
			// this profile must allow for null.
			base.SegmentPoints = null;
            // With the default 0 to 100 span, 1.0% of full scale comes to ±1.0.
            base.ToleranceStrs = new String[]
			{
                "± 1.0%*FS °C"
            };
            base.DisplayToleranceStrs = new String[]
			{
                "± 1.0%*FS °C"
			};

			this.ScaleInterval = 1.0;
			// There are no contacts by default, yet both set points and their windows are still
			// filled in. Each set point sits midway in a ±10 window: 50 in 40–60 and 80 in 70–90.
			this.ContactCount = 0;
			this.FirstContact = 50.0;
			this.SecondContact = 80.0;
			this.FirstContactLower = 40.0;
			this.FirstContactUpper = 60.0;
			this.SecondContactLower = 70.0;
			this.SecondContactUpper = 90.0;
		}

		private double _scaleInterval;

		/// <summary>
		/// 带接点指针刻度间距
		/// </summary>
		public double ScaleInterval
		{
			get
			{
				return this._scaleInterval;
			}
			set
			{
				this._scaleInterval = value;
			}
		}

		private int _contactCount = 0;

		/// <summary>
		/// 触点数量
		/// </summary>
		public int ContactCount
		{
			get
			{
				return this._contactCount;
			}
			set
			{
				this._contactCount = value;
			}
		}

		private double _firstContact;

		/// <summary>
		/// 接点为50为Set1,接点为80为Set2
		/// </summary>
		public double FirstContact
		{
			get
			{
				return this._firstContact;
			}
			set
			{
				this._firstContact = value;
			}
		}

		private double _secondContact;

		/// <summary>
		/// 接点为50为Set1,接点为80为Set2
		/// </summary>
		public double SecondContact
		{
			get
			{
				return this._secondContact;
			}
			set
			{
				this._secondContact = value;
			}
		}

		private double _firstContactLower;

		/// <summary>
		/// 1#触点的下限值
		/// </summary>
		public double FirstContactLower
		{
			get
			{
				return this._firstContactLower;
			}
			set
			{
				this._firstContactLower = value;
			}
		}

		private double _firstContactUpper;

		/// <summary>
		/// 1#触点上限值
		/// </summary>
		public double FirstContactUpper
		{
			get
			{
				return this._firstContactUpper;
			}
			set
			{
				this._firstContactUpper = value;
			}
		}

		private double _secondContactLower;

		/// <summary>
		/// 2#触点下限值
		/// </summary>
		public double SecondContactLower
		{
			get
			{
				return this._secondContactLower;
			}
			set
			{
				this._secondContactLower = value;
			}
		}

		private double _secondContactUpper;

		/// <summary>
		/// 2#触点上限值
		/// </summary>
		public double SecondContactUpper
		{
			get
			{
				return this._secondContactUpper;
			}
			set
			{
				this._secondContactUpper = value;
			}
		}
	}
}
