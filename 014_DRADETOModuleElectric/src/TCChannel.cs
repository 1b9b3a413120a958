/*
 * Thermocouple input channel. The raw voltage in mV is turned into temperature using a
 * cold-junction temperature. That temperature comes either from the group's CJC channel reading
 * (Auto) or from a fixed value in TCParams (Fixed). SetProcessValues writes the cold-junction
 * value into the incoming array and converts the voltage with the sensor. It then replaces the
 * first entry with the display-unit temperature or an over-limit marker before passing the array
 * to the base. In Auto mode a second channel code also asks for the group's CJC channel.
 */
using System;

using DRADETO.Resources;

using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.OS;
using DRADETO.Core.Settings;

namespace DRADETO.Module.Electric {
    /// <summary>
    /// TC电的通道
    /// </summary>
    public class TCChannel : TemperatureSensorChannel {
        public TCParams TCParams {
            get {
                return this.ChannelParams as TCParams;
            }
        }

        public CJCType CJCType {
            get {
                if (this.TCParams != null)
                    return this.TCParams.CJCType;
                // Without TCParams the channel behaves as Auto.
                return DRADETO.Module.Electric.CJCType.Auto;
            }
        }

        public double CJCCelsius {
            get {
                // Auto reads PV from CJCA or CJCB according to the group, and Fixed uses
                // TCParams.FixedCelsius. Any other type gives NaN, which every text and conversion
                // built from this value then carries.
                switch (CJCType) {
                    case CJCType.Auto:
                        return this.IsInCHAGroup ? CJCA.PV : CJCB.PV;
                    case CJCType.Fixed:
                        return this.TCParams.FixedCelsius;
                    default:
                        return double.NaN;
                }
            }
        }

        public double CJCValue {
            get {
                return TemperatureUnit.ConvertFromCelsius(this.CJCCelsius, this.TemperatureUnit);
            }
        }

        public string CJCCelsiusText {
            get {
                return TextConverter.Format(this.CJCCelsius, this.IsInCHAGroup ? CJCA.Decimals : CJCB.Decimals);
            }
        }

        public string CJCText {
            get {
                // The cold-junction value is shown only if it is not NaN and lies between -30 and
                // 60. Otherwise FormatEx formats NaN instead.
                if (!double.IsNaN(this.CJCCelsius) && this.CJCCelsius <= 60 && this.CJCCelsius >= -30)
                    return TextConverter.Format(TemperatureUnit.ConvertFromCelsius(this.CJCCelsius, this.TemperatureUnit), this.IsInCHAGroup ? CJCA.Decimals : CJCB.Decimals);
                else
                    return SelreFen.Conversion.TextConverter.FormatEx(double.NaN, 5, 2, '-');
            }
        }

        public string CJCInfoText {
            get {
                return string.Format("{0}:{1} {2}", this.CJCType.GetEnumDescription(), this.CJCText, TemperatureUnit.Name);
            }
        }

        public override ElectricChannelParams ChannelParams {
            get {
                return base.ChannelParams;
            }
            set {
                // The unit follows the sensor: mV for a sensor that cannot convert to temperature,
                // otherwise the system temperature unit. A null sensor also gets the system unit.
                base.ChannelParams = value;
                if (Sensor != null && !Sensor.IsTemperatureConvertible) {//如果不是温度传感器是mviu
                    Unit = ElectricUnit.mV;
                }
                else {
                    Unit = SystemSettings.SystemTemperatureUnit;
                }
            }
        }

        public override ElectricalChannelCode ChannelCode {
            get {
                return this.IsInCHAGroup ? ElectricalChannelCode.CHA_TC : ElectricalChannelCode.CHB_TC;
            }
        }

        public override ElectricalChannelCode SecondChannelCode {
            get {
                if (this.ChannelCode == ElectricalChannelCode.None) {
                    return ElectricalChannelCode.None;
                }
                // Only Auto asks for the CJC channel as a second measurement. Fixed and other
                // types need none.
                switch (this.CJCType) {
                    case CJCType.Auto:
                        return this.IsInCHAGroup ? ElectricalChannelCode.CHA_CJC : ElectricalChannelCode.CHB_CJC;
                    default:
                        return ElectricalChannelCode.None;
                }
            }
        }

        public override bool CJCVisible {
            get { return this.Sensor != null; }
        }

        public override double SVURV {
            get {
                // The span is fixed at -76 to 76, whatever range values were passed to the
                // constructor.
                return 76;
            }
        }

        public override double SVLRV {
            get {
                return -76;
            }
        }

        internal override bool Load(ElectricChannelParams chParams, bool isWhetherConfigurationToSave, bool isChannelCodeTransforming) {
            // Null or any TemperatureParams is accepted. Any other parameter type throws
            // ArgumentException.
            if (chParams != null && !(chParams is TemperatureParams)) {
                throw new ArgumentException("argument 1 must be TCParams type");
            }
            return base.Load(chParams, isWhetherConfigurationToSave, isChannelCodeTransforming);
        }

        public bool Load(TCParams chParams, bool isWhetherConfigurationToSave) {
            // This overload always passes true for isChannelCodeTransforming.
            return this.Load(chParams, isWhetherConfigurationToSave, true);
        }
        
        public override bool SetProcessValues(params double[] processValues) {
            // Arrays shorter than four, or null, go to the base untouched. Entry 3 is overwritten
            // with the cold-junction value, so the array handed on carries the value used to
            // convert entry 0.
            if (processValues != null && processValues.Length >= 4) {
                processValues[3] = this.CJCCelsius;
                this.PVRaw = this.Sensor.ConvertToTemperature(processValues[0], processValues[3]);
                if (Sensor.IsTemperatureConvertible) {
                    // A failed conversion is stored as positive infinity, not NaN.
                    if (double.IsNaN(this.PVRaw) || double.IsInfinity(this.PVRaw)) {
                        this.PVRaw = double.PositiveInfinity;
                    }
                    double v = TemperatureSensorChannel.GetSVOverLimitValue(processValues[0], this.TemperatureParams);
                    // An infinite result from the limit check is written into entry 0. A finite
                    // result is discarded, and entry 0 becomes PVRaw in the display unit.
                    if (!double.IsInfinity(v)) {
                        processValues[0] = TemperatureUnit.ConvertFromCelsius(this.PVRaw, this.TemperatureUnit);
                    }
                    else {
                        processValues[0] = v;
                    }
                }
                else {
                    // A non-temperature sensor keeps its mV reading, checked only against
                    // LowerLimit and UpperLimit.
                    processValues[0] = TemperatureSensorChannel.SetValueIsOverLimit(processValues[0], this.LowerLimit, this.UpperLimit);
                }
            }
            return base.SetProcessValues(processValues);
        }

        public TCChannel(ChannelGroup isCHAGroup, string name, double lrv, double urv, double lowerLimit, double upperLimit, int digits , int minDigits, int maxDigits, int deciamls, string accuracy)
            : base(ElectricalChannelItem.TC, isCHAGroup, name, 1001, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, accuracy, ImagesManager.Ch_TCIn, ImagesManager.Ch_TCIn_Small) {
            this.TVUnit = this.SVUnit = ElectricUnit.mV;
            this.PVRawUnit = TemperatureUnit.C;
            this.FVUnit = TemperatureUnit.C;
            this.FVDecimals=2;
            TCParams phm = new TCParams(isCHAGroup);
            // IsCHAGroup is reset from InChannelGroup before Load. The params are assigned only at
            // run time, so in the designer ChannelParams is left unset and ChannelParams' unit
            // logic does not run.
            if (!Utility.IsDesignTime) {
                phm.IsCHAGroup = this.InChannelGroup;
                phm.Load();
                this.ChannelParams = phm;
            }
        }
    }
}
