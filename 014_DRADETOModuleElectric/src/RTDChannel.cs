/*
 * A channel for resistance-thermometer inputs that works in one of two modes, decided by its
 * sensor. Temperature-convertible sensors show temperatures in the system unit, and other sensors
 * show raw resistance in ohms. Assigning ChannelParams switches the display unit and decimals;
 * when the unit actually changes, the base Unit setter clears the cached range and limits.
 * SetProcessValues turns the raw reading into a temperature, or into an over-limit infinity,
 * before passing the values to the base. The constructor loads the channel's profile and applies
 * it through ChannelParams.
 */
using DRADETO.Core.Settings;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using System;
using DRADETO.Core.Module;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// RTD ElectricChannel implement
    /// </summary>
    public class RTDChannel : TemperatureSensorChannel
    {
        public RTDParams RTDParams
        {
            get
            {
                // Null when the current params are not RTDParams.
                return ChannelParams as RTDParams;
            }
        }

        public override ElectricChannelParams ChannelParams
        {
            get
            {
                return base.ChannelParams;
            }
            set
            {
                base.ChannelParams = value;
                // Runs after the base setter, which ignores params without a sensor, so Sensor
                // here is the one actually in effect. A non-convertible sensor gets ohms, with 3
                // decimals for RTD_R400 and 2 for the others.
                if (Sensor != null && !Sensor.IsTemperatureConvertible)
                {
                    Unit = ElectricUnit.ohm;
                    base.Decimals = Sensor == RTD.RTD_R400 ? 3 : 2;
                }
                else
                {
                    Unit = DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit;
                }
            }
        }

        public override ElectricalChannelCode ChannelCode
        {
            // Reads the code from the params, which for an R400 or R4k item depends on group and
            // wire; the base class would return None.
            get { return ChannelParams.ChannelCode; }
        }

        /// <summary>
        /// Gets or sets the decimals.
        /// </summary>
        /// <value>The decimals.</value>
        public override int Decimals
        {
            get
            {
                // A convertible sensor gets the smaller of the configured temperature resolution
                // and the span-based decimals, e.g. resolution 3 and span-based 2 give 2. The
                // value is computed once and kept until a sensor, unit or range change clears
                // isDeicmalsCalculated.
                if (Sensor != null && Sensor.IsTemperatureConvertible)
                {
                    if (!isDeicmalsCalculated)
                    {
                        base.Decimals = Math.Min(ElectricitySettings.CHTemperatureResolution,
                           BaseChannel.GetDecimals(Digits, LRV, URV));
                        isDeicmalsCalculated = true;
                    }
                    return base.Decimals;
                }
                else if (Sensor != null)
                {
                    // Sensors whose EMax exceeds RTD_R400's EMax by more than one get 2 decimals,
                    // the others 3.
                    return Sensor.EMax > RTD.RTD_R400.EMax + 1 ? 2 : 3;
                }
                else
                {
                    return ElectricitySettings.CurrentVoltageResolution;
                }
            }
            set
            {
                // Goes through TemperatureSensorChannel's setter, which also marks the decimals as
                // set.
                base.Decimals = value;
            }
        }

        public override int TVDecimals
        {
            get
            {
                if (Sensor != null && !Sensor.IsTemperatureConvertible)
                {
                    // In resistance mode the R4k sensor gets 2 decimals and every other sensor 3;
                    // in temperature mode the params' range type decides in the same way.
                    return Sensor == RTD.RTD_R4k ? 2 : 3;
                }
                else
                {
                    if (Sensor != null)
                        return RTDParams.RangeType == SensorRanges.R4kRange ? 2 : 3;
                    return base.TVDecimals;
                }
            }
            protected set
            {
                base.TVDecimals = value;
            }
        }

        public override int SVDecimals
        {
            get
            {
                if (Sensor != null && !Sensor.IsTemperatureConvertible)
                {
                    return Sensor == RTD.RTD_R4k ? 2 : 3;
                }
                else
                {
                    if (Sensor != null)
                        return RTDParams.RangeType == SensorRanges.R4kRange ? 2 : 3;
                    return base.TVDecimals;
                }
            }
            protected set
            {
                base.SVDecimals = value;
            }
        }

        public override double SVURV
        {
            get
            {
                // Requires RTDParams to be non-null; the R4k range type selects the higher upper
                // bound.
                if (RTDParams.RangeType == SensorRanges.R4kRange)
                {
                    return 4050;
                }
                return 410;
            }
        }

        public override double SVLRV
        {
            get
            {
                return -1;
            }
        }


        internal override bool Load(ElectricChannelParams chParams, bool isWhetherConfigurationToSave, bool isChannelCodeTransforming)
        {
            // Null params pass through to the base, and any type other than TemperatureParams is
            // rejected with an ArgumentException.
            if (chParams != null && !(chParams is TemperatureParams))
            {
                throw new ArgumentException("argument 1 must be TemperatureParams type");
            }
            return base.Load(chParams, isWhetherConfigurationToSave, isChannelCodeTransforming);
        }

        public bool Load(RTDParams configuration, bool isWhetherConfigurationToSave)
        {
            // Calls the full overload with channel-code transforming enabled.
            return Load(configuration, isWhetherConfigurationToSave, true);
        }

        public override bool SetProcessValues(params double[] processValues)
        {
            // Only calls with at least three values are converted; shorter calls, such as the
            // single value sent by the TemperatureUnit setter, reach the base unchanged. The first
            // value is the raw electrical reading and is overwritten in the caller's array.
            if (processValues != null && processValues.Length >= 3)
            {
                // PVRaw keeps the sensor's temperature in Celsius, matching the PVRawUnit set in
                // the constructor.
                PVRaw = Sensor.ConvertToTemperature(processValues[0]);
                if (Sensor.IsTemperatureConvertible)
                {
                    // The raw reading is checked against the limits of the params' own channel.
                    // NaN or a reading outside those limits becomes an infinity that replaces the
                    // value; otherwise the Celsius temperature is converted to the channel unit.
                    var newValue = GetSVOverLimitValue(processValues[0], TemperatureParams);
                    if (!double.IsInfinity(newValue))
                    {
						processValues[0] = TemperatureUnit.ConvertFromCelsius(PVRaw, TemperatureUnit);
                    }
                    else
                    {
                        processValues[0] = newValue;
                    }
                }
                else
                {
                    // Resistance mode checks against this channel's limits, which for such a
                    // sensor equal its EMin and EMax.
                    processValues[0] = SetValueIsOverLimit(processValues[0], LowerLimit, UpperLimit);
                }
            }
            return base.SetProcessValues(processValues);
        }
		public RTDChannel(ChannelGroup isCHAGroup,
            string name, double lrv, double urv, double lowerLimit, double upperLimit,
            int digits, int minDigits, int maxDigits, int deciamls, string accuracy)
            : this(ElectricalChannelItem.RTD, isCHAGroup, name, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, accuracy)
		{
		}

		/// <summary>
		/// An RTD channel measuring as the given item (RTD, or the PRT reference).
		/// </summary>
		internal RTDChannel(ElectricalChannelItem item, ChannelGroup isCHAGroup,
            string name, double lrv, double urv, double lowerLimit, double upperLimit,
            int digits, int minDigits, int maxDigits, int deciamls, string accuracy)
            : base(item, isCHAGroup, name, 1001, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, accuracy,
                ImagesManager.Ch_RTDIn, ImagesManager.Ch_RTDIn_Small)
		{
            TVUnit = SVUnit = ElectricUnit.ohm;
            PVRawUnit = TemperatureUnit.C;
            // The group is overwritten with InChannelGroup before Load, because Load chooses the
            // profile file by group.
            var cfg = new RTDParams(isCHAGroup);
			if (!SelreFen.OS.Utility.IsDesignTime)
			{
				cfg.IsCHAGroup = InChannelGroup;
				cfg.Load();
				// The reference channel uses four wires whatever the profile holds.
				if (InChannelGroup == ChannelGroup.CHRef)
					cfg.Wire = Wires.Four;
			    // Assigned through the setter so that the unit and decimals follow the loaded
			    // sensor; at design time the params stay unset.
			    ChannelParams = cfg;
			}
            FVUnit = Unit.Empty;
		}
    }
}
