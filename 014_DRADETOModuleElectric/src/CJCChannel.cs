/*
 * Cold-junction compensation channel, a temperature-sensor channel whose resistance reading
 * (TVUnit is ohm) is converted to temperature by an RTD sensor. Readings outside -50 to 100 are
 * reported as NaN.
 */
using DRADETO.Resources;

using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.OS;

namespace DRADETO.Module.Electric {
    /// <summary>
    /// CJC电的通道
    /// </summary>
    public class CJCChannel : TemperatureSensorChannel {
        public override ElectricalChannelCode ChannelCode {
            get {
                // Only the channel group decides the code, so every CJC channel maps to either
                // CHA_CJC or CHB_CJC.
                return this.IsInCHAGroup ? ElectricalChannelCode.CHA_CJC : ElectricalChannelCode.CHB_CJC;
            }
        }

        public override bool SetProcessValues(params double[] processValues) {
            // Arrays with fewer than three entries, or null, go to the base unconverted.
            if (processValues != null && processValues.Length >= 3) {
                // The first entry becomes Celsius in PVRaw and is then rewritten in place in the
                // channel's unit. This changes the caller's array.
                if (this.Sensor.IsTemperatureConvertible) {
                    this.PVRaw = this.Sensor.ConvertToTemperature(processValues[0]);
                    processValues[0] = TemperatureUnit.ConvertFromCelsius(this.PVRaw, this.TemperatureUnit);
                }
            }
            return base.SetProcessValues(processValues);
        }

        public override double PV {
            get {
                // Values below -50 or above 100 give NaN. The stored base value itself is not
                // changed.
                if (base.PV < -50 || base.PV > 100) {
                    return double.NaN;
                }
                else
                    return base.PV;
            }
            protected set {
                base.PV = value;
            }
        }

        public bool Load(double r0) {
            // This keeps the current RTD's curve and name but swaps in the new nominal resistance
            // r0. A non-RTD sensor falls back to the Pt100_385 curve. The method always returns
            // true.
            RTD rtd = this.Sensor as RTD;
            if (rtd != null)
                this.TemperatureParams.Sensor = new RTD(rtd, r0, rtd.Name, string.Empty, string.Empty);
            else
                this.TemperatureParams.Sensor = new RTD(RTD.Pt100_385, r0, RTD.Pt100_385.Name, string.Empty, string.Empty);
            return true;
        }

        public CJCChannel(ChannelGroup isCHAGroup, string name) : base(ElectricalChannelItem.CJC, isCHAGroup, name, 1001, -10, 50, -10, 50, 5, 5, 5, 2, string.Empty, ImagesManager.Ch_CJC, ImagesManager.Ch_CJC_Small) {
            this.TVUnit = this.SVUnit = ElectricUnit.ohm;
            this.PVRawUnit = TemperatureUnit.C;
            // The default is a four-wire Pt100_385 setup. Load(r0) later replaces the sensor
            // inside these params.
            this.ChannelParams = new TemperatureParams(isCHAGroup, Wires.Four, RTD.Pt100_385);
        }
    }
}
