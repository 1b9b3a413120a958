/*
 * Settings of a resistance-thermometer channel, mapped to hardware channel codes. The chosen
 * sensor drives the rest. Setting Sensor records its serial number, and the sensor decides the
 * range type (R400 or R4k). Range, wire count and group then pick the channel code and the
 * electrical channel. Load restores the sensor from the profile by name and serial through
 * GetSensorBySensorName, which searches the sensor table before falling back to built-in RTDs.
 */
using System;
using System.Collections.Generic;

using DRADETO.Module.Electric.Enums;

using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.IO.Profile;
using SelreFen.OS;

namespace DRADETO.Module.Electric.Parameters {
    /// <summary>
    /// RTD电的参数
    /// </summary>
    [iProfileContract]
	public class RTDParams : TemperatureParams {
		static RTDParams() {
		}

		public override TemperatureSensor Sensor {
			get {
				return base.Sensor;
			}
			set {
				// This keeps SensorSN, the profile key, in step with the current sensor. A null
				// sensor clears it to empty.
				if (value != ((TemperatureSensor)null))
					this.SensorSN = value.Sn;
				else
					this.SensorSN = string.Empty;

				base.Sensor = value;
			}
		}

		/// <summary>
		/// 当前RTD的量程
		/// </summary>
		public SensorRanges RangeType {
			get {
				// For a sensor that cannot convert to temperature, only the built-in RTD_R4k
				// selects R4k. Every other such sensor gets R400.
				if (this.Sensor != null && !this.Sensor.IsTemperatureConvertible) {//metric type
					if (base.Sensor == ((TemperatureSensor)RTD.RTD_R4k))
						return SensorRanges.R4kRange;
					else
						return SensorRanges.R400Range;
				}
				if (this.Sensor != null) {
					// A temperature sensor is ranged by EMax. For example, EMax 400 gives R400,
					// and 405 or more gives R4k. With no sensor the result is R400.
					if (this.Sensor.EMax < 405.0)
						return SensorRanges.R400Range;
					return SensorRanges.R4kRange;
				}
				return SensorRanges.R400Range;
			}
		}

		public override ElectricalChannelCode ChannelCode {
			get {
				// The reference group always uses the four-wire R400 code, whatever the wire count
				// or range.
				if (base.IsCHAGroup == ChannelGroup.CHRef) {
					return ElectricalChannelCode.REF_R400_4W;
				}
				else if (this.RangeType == SensorRanges.R4kRange) {
					switch (Wire) {
						case Wires.Four:
							return base.IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.CHA_R4k_R_4W : ElectricalChannelCode.CHB_R4k_R_4W;
						case Wires.Three:
							return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.CHA_R4K_R_3W : ElectricalChannelCode.CHB_R4K_R_3W;
						case Wires.Two:
						// Any wire value other than Four or Three is treated as two-wire.
						default:
							return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.CHA_R4K_R_2W : ElectricalChannelCode.CHB_R4K_R_2W;
					}
				}
				else {
					switch (Wire) {
						case Wires.Four:
							return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.CHA_R400_R_4W : ElectricalChannelCode.CHB_R400_R_4W;
						case Wires.Three:
							return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.CHA_R400_R_3W : ElectricalChannelCode.CHB_R400_R_3W;
						case Wires.Two:
						default:
							return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.CHA_R400_R_2W : ElectricalChannelCode.CHB_R400_R_2W;
					}
				}
			}
		}

		[iProfileKey]
		public string SensorSN {
			get {
				return this._sn;
			}
			set {
				this._sn = value;
			}
		}
		private string _sn = string.Empty;

		public override string SensorName {
			get {
				if (this.Sensor != null) {
					return DRADETO.Core.Module.SensorInfosMgr.GetSensorShowStr(this.Sensor);
				}
				else
					return string.Empty;
			}
		}

		public RTDParams(ChannelGroup isChaGroup, Wires wire, TemperatureSensor rtd) : base(isChaGroup,wire, rtd) {	}
		public RTDParams(ChannelGroup isChaGroup, Wires wire, TemperatureSensor sensor, string sn) : base(isChaGroup,wire,sensor) {
			this.SensorSN = sn;
		}
		public RTDParams(ChannelGroup isChaGroup, Wires wire):base(isChaGroup,wire) { }
		public RTDParams(ChannelGroup isChaGroup):base(isChaGroup){ }

		public override bool Load() {
			// The base load runs first. The sensor is then resolved from SensorNameInProfile and
			// SensorSN. Assigning Sensor rewrites SensorSN from the resolved sensor, so it can
			// differ from the saved serial when a fallback sensor is used.
			base.Load();
			TemperatureSensor sensor;
			RTDParams.GetSensorBySensorName(this.SensorNameInProfile, this.SensorSN, out sensor);
			this.Sensor = sensor;
			return true;
		}

		public override ElectricChannelParams Clone() {
			// Clone keeps the group, while Copy moves to the given group. Both share the same
			// sensor object and serial.
			return new RTDParams(IsCHAGroup, Wire, Sensor, SensorSN);
		}

		public override ElectricChannelParams Copy(ChannelGroup isCHAGroup) {
			return new RTDParams(isCHAGroup, Wire, Sensor, SensorSN);
		}

		/// <summary>
		/// Lookup order: an empty name gives Pt100_385 at once. Otherwise the table entries
		/// matching the name are searched, then a built-in RTD found by name, and finally
		/// Pt100_385.
		/// </summary>
		public static void GetSensorBySensorName(string name, string sn, out TemperatureSensor sensor) {
			if (string.IsNullOrEmpty(name)) {
				sensor = RTD.Pt100_385;
				return;
			}
			sensor = null;

			SearchCondition condition = new SearchCondition();
			condition.SearchAll  = false;
			condition.IsReadOnlyEnable = true;
			condition.IsReadOnly = false;
			condition.SensorString = name;

			List<TemperatureSensorInfo> list = TableUUTSensor.GetSensorInfo(condition);
			TemperatureSensorInfo info = null;
			foreach (TemperatureSensorInfo obj in list) {
				// Without a serial, the first entry whose name matches (ignoring case) wins. With
				// a serial, both name and serial must match. For example, two sensors with the
				// same name and serials A and B are told apart only when sn is given.
				if (string.IsNullOrEmpty(sn)) {
					if (obj.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) {
						info = TableUUTSensor.GetSensor(obj.Id);
						break;
					}
				}
				else {
					if (obj.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && obj.SN.Equals(sn, StringComparison.OrdinalIgnoreCase)) {
						info = TableUUTSensor.GetSensor(obj.Id);
						break;
					}
				}
			}
			if (info != null) {
				sensor = DRADETO.Core.Module.SensorInfosMgr.GetSensor(info);
			}
			if (sensor == null) {
				sensor = RTD.GetRTDByName(name, true);
			}
			if (sensor == null) {
				sensor = RTD.Pt100_385;
			}
		}

		public override string ToString() {
			// The wire count is printed as the enum's integer value, followed by the display name.
			return string.Format("{0}W {1}", (int) this.Wire, this.SensorName);
		}

		 public override ElectricalChannel ElecChannel {
			get {
				// Any group other than CHA, including the reference group, maps to a CHB
				// electrical channel.
				if (base.IsCHAGroup == ChannelGroup.CHA) {
					return RangeType == SensorRanges.R400Range ? ElectricalChannel.CHA_R400 : ElectricalChannel.CHA_R4k;
				} else {
					return RangeType == SensorRanges.R400Range ? ElectricalChannel.CHB_R400 : ElectricalChannel.CHB_R4k;
				}
			}
		}
	}
}
