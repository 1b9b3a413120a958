/*
 * Supplies the default profile for a resistance thermometer instrument. The constructor sets the
 * inherited range, accuracy, segment points and tolerance text, then the sensor type, R0, the A, B
 * and C coefficients, the wiring and the resolution. Every property declared here only stores its
 * value, with no checks. The JSON path and the folder creation follow the same pattern as the
 * other instrument profiles.
 */
using System;
using DRADETO.Documenting.Types;
using System.IO;

namespace DRADETO.UI.Documenting.Instrument.Profile
{
	/// <summary>
	/// 热电阻校验仪器配置
	/// </summary>
	public class RTDProfile : InstrumentProfile
	{
		internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json",
			Core.FilePath.Profiles, InstrumentCategory.RTD);

		/// <summary>
		/// The static constructor runs before first use of the type, so the task\instrument folder
		/// exists by the time FILEPATH is read.
		/// </summary>
		static RTDProfile()
		{
			if (!Directory.Exists(string.Format("{0}\\task\\instrument", Core.FilePath.Profiles)))
				Directory.CreateDirectory(string.Format("{0}\\task\\instrument", Core.FilePath.Profiles));
		}

		public RTDProfile()
		{
			base.Name = "RTD-000";
			base.InputLRV = 0.0;
			base.InputURV = 100.0;
			base.InputDigits = 6;
			base.InputUnitId = 1001;
			base.OutputLRV = 0.0;
			base.OutputURV = 100.0;
			base.OutputDigits = 6;
			base.OutputUnitId = 1001;
			base.TransferFunctionCode = 0;
            base.Accuracy = "0.1"; 
            // The two points match the default LRV and URV of 0 and 100.
            base.SegmentPoints = new double[]
			{
				0.0
				,100.0				
			};
            // The allowed error grows with temperature: at t = 100 it is 0.1 + 0.002 × 100 = ±0.3
            // °C, and at t = 0 it is ±0.1 °C.
            base.ToleranceStrs = new String[]
			{
                "± (0.1+0.002*|t|) °C"
            };
            base.DisplayToleranceStrs = new String[]
			{
				"± (0.1+0.002*|t|) °C"
			};
            base.ErrorID = System.Guid.Empty;
			this.SensorType = RTDSensorType.Pt_385;
			// The R0, A, B and C defaults go with the Pt_385 sensor type. Because the SensorType
			// setter only stores the value, anyone who changes the type must also set R0 and the
			// coefficients.
			this.R0 = 100.0;
			this.A = 0.0039083;
			this.B = -0.00000057750000;
			this.C = -0.000000000004183;
			this.RTDWiredType = DRADETO.Documenting.Types.Wire.Three;
			this.Resolution = 0.1;
		}

		#region SensorType
		private RTDSensorType _sensorType;
		/// <summary>
		/// 热电阻传感器类型，以传感器类型决定相应的A,B,C符号及其他系数的取值
		/// </summary>
		public RTDSensorType SensorType
		{
			get
			{
				return this._sensorType;
			}
			set
			{
				this._sensorType = value;
			}
		}
		#endregion

		#region R0
		private double _r0;
		/// <summary>
		/// 阻值电阻为0℃时，热电阻的电阻值。
		/// </summary>
		public double R0
		{
			get
			{
				return this._r0;
			}
			set
			{
				this._r0 = value;
			}
		}
		#endregion

		#region A
		private double _a;
		/// <summary>
		/// 非特规系数
		///系数A,在不同的国际热电阻分度表内，系数A的取值不同。
		///此系数随温度传感器类型的不同而相应的变化。
		/// </summary>
		public double A
		{
			get
			{
				return this._a;
			}
			set
			{
				this._a = value;
			}
		}
		#endregion

		#region B
		private double _b;
		/// <summary>
		/// 非特规系数
		///系数B,在不同的国际热电阻分度表内，系数B的取值不同。
		///此系数随温度传感器类型的不同而相应的变化。
		/// </summary>
		public double B
		{
			get
			{
				return this._b;
			}
			set
			{
				this._b = value;
			}
		}
		#endregion

		#region C
		private double _c;
		/// <summary>
		/// 非特规系数
		///系数C,在不同的国际热电阻分度表内，系数C的取值不同。
		///此系数随温度传感器类型的不同而相应的变化。
		/// </summary>
		public double C
		{
			get
			{
				return this._c;
			}
			set
			{
				this._c = value;
			}
		}
		#endregion

		#region RTDWiredType
		private DRADETO.Documenting.Types.Wire _rTDWiredType;
		/// <summary>
		/// 热电阻的接线方式
		/// </summary>
		public DRADETO.Documenting.Types.Wire RTDWiredType
		{
			get
			{
				return this._rTDWiredType;
			}
			set
			{
				this._rTDWiredType = value;
			}
		}
		#endregion

		private Guid _errorID;

		/// <summary>
		/// 基本误差计算的Guid
		/// </summary>
		public Guid ErrorID
		{
			get
			{
				return this._errorID;
			}
			set
			{
				this._errorID = value;
			}
		}

		#region Resolution
		private double _resolution;
		public double Resolution
		{
			get
			{
				return _resolution;
			}
			set
			{
				_resolution = value;
			}
		}
		#endregion
	}
}
