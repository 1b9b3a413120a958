/*
 * Extends the electrical channel with a temperature sensor taken from its TemperatureParams,
 * deriving range, limits, unit and decimals from that sensor. Range values, limits and decimals
 * are computed lazily and cached behind flags guarded by syncObject. Changing the sensor through
 * ChannelParams, or changing Unit, clears the flags so the next read recomputes them in the new
 * unit. NaN readings and readings beyond the limits are held as infinities and shown as dashes.
 * Without a sensor, the range and limits fall back to the full double range.
 */
using System;
using System.Drawing;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Formulae.Temperature;
using DRADETO.Core.Module;
using SelreFen.Conversion;
using SelreFen.Application.Core;
using DRADETO.Module.Electric.Enums;
namespace DRADETO.Module.Electric
{
    /// <summary>
    /// Temperature sensor channel
    /// </summary>
    public class TemperatureSensorChannel : ElectricalChannel
    {
        #region ElectricChannel members
        /// <summary>
        /// Gets the name of the range.
        /// </summary>
        /// <value>The name of the range.</value>
        public override string RangeText
        {
            get
            {
                // Shows the sensor name for temperature params, or the wire text for plain params.
                return ChannelParams != null ? ChannelParams.ToString() : string.Empty;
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
                TemperatureParams cfg = value as TemperatureParams;
                // Params that are not TemperatureParams or have no sensor, null included, are
                // ignored and the previous params stay in place.
                if (cfg != null && cfg.Sensor != null)
                {
                    // The old sensor is captured before the base setter replaces the params, so
                    // that the two can be compared.
                    var lastTS = TemperatureParams != null ? TemperatureParams.Sensor : null;
                    base.ChannelParams = value;
                    if (lastTS != cfg.Sensor)
                    {
                        lock (syncObject)
                        {
                            // Checked again under the lock. Only a sensor change clears the
                            // caches, so reassigning params with the same sensor keeps the
                            // computed range; isDecimalsSet is not cleared here.
                            if (lastTS != cfg.Sensor)
                            {
                                isLRVCalculated = false;
                                isURVCalculated = false;
                                isLowerLimitCalculated = false;
                                isUpperLimitCalculated = false;
                                isDeicmalsCalculated = false;
                            }
                        }
                    }
                }
            }
        }
        public TemperatureParams TemperatureParams
        {
            get
            {
                return ChannelParams as TemperatureParams;
            }
        }

        /// <summary>
        /// Gets the sensor.
        /// </summary>
        /// <value>The sensor.</value>
        public TemperatureSensor Sensor
        {
            get
            {
                if (TemperatureParams != null)
                    return TemperatureParams.Sensor;
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available.
        /// </summary>
        /// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
        public bool IsAvailable
        {
            get
            {
                // True only when the params are TemperatureParams carrying a sensor.
                return TemperatureParams != null && TemperatureParams.Sensor != null;
            }
        }


        public bool IsTemperatureConvertible
        {
            get
            {
                return IsAvailable && TemperatureParams.Sensor.IsTemperatureConvertible;
            }
        }
        #endregion

        #region IElectricalChannel Members

        public override ElectricalChannelCode ChannelCode
        {
            // A plain temperature channel has no hardware code; RTDChannel overrides this.
            get { return ElectricalChannelCode.None; }
        }

        #endregion

        private static double GetLimitedValue(double value)
        {
            // Scales the magnitude by 1.05 and keeps the sign, e.g. -100 gives -105 and 100 gives
            // 105; zero gives NaN because of 0/0.
            return value / Math.Abs(value) * (Math.Abs(value) * 1.05);
        }

        private static double GetLowLimitedValue(double value)
        {
            // Scales by 0.95 instead: -100 gives -95 and 100 gives 95; zero again gives NaN.
            return value / Math.Abs(value) * (Math.Abs(value) * 0.95);
        }

        /// <summary>
        /// Guards the calculated flags together with the cached range, limit and unit values.
        /// </summary>
        private object syncObject = new object();

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deicmals calculated.
        /// </summary>
        /// <value><c>true</c> if this instance is deicmals calculated; otherwise, <c>false</c>.</value>
        protected bool isDeicmalsCalculated = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemperatureSensorChannel"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="isCHAGroup">if set to <c>true</c> [is CHA group].</param>
        /// <param name="name">The name.</param>
        /// <param name="unitId">The unit id.</param>
        /// <param name="lrv">The lrv.</param>
        /// <param name="urv">The urv.</param>
        /// <param name="lowerLimit">The lower limit.</param>
        /// <param name="upperLimit">The upper limit.</param>
        /// <param name="digits">The digits.</param>
        /// <param name="minDigits">The min digits.</param>
        /// <param name="maxDigits">The max digits.</param>
        /// <param name="deciamls">The deciamls.</param>
        /// <param name="accuracy">The accuracy.</param>
        /// <param name="img">The img.</param>
        /// <param name="smallImg">The small img.</param>
        internal TemperatureSensorChannel(ElectricalChannelItem item, ChannelGroup isCHAGroup, string name, short unitId, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls, string accuracy, Image img, Image smallImg)
            : base(item, isCHAGroup, name, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, accuracy, img, smallImg)
        {

        }

        
        #region Sensor channel virtual members
        /// <summary>
        /// Gets a value indicating whether [SV visible].
        /// </summary>
        /// <value><c>true</c> if [SV visible]; otherwise, <c>false</c>.</value>
        public override bool SVVisible
        {
            get
            {
                // SV is shown only for sensors that convert to temperature.
                return Sensor != null ? Sensor.IsTemperatureConvertible : false;
            }
        }



        /// <summary>
        /// Gets the SV LRV.
        /// </summary>
        /// <value>The SV LRV.</value>
        public virtual double SVLRV
        {
            get
            {
                // Default SV bounds; RTDChannel replaces both.
                return -76;
            }
        }

        /// <summary>
        /// Gets the SV URV.
        /// </summary>
        /// <value>The SV URV.</value>
        public virtual double SVURV
        {
            get
            {
                return 4050;
            }
        }

        bool IsSVOverLimit
        {
            get
            {
                // Judged against the limits of the params' channel, not against this channel's own
                // limits.
                return GetSVOverLimitState(SV, TemperatureParams);
            }
        }

		protected static bool GetSVOverLimitState(double sv, TemperatureParams param)
		{
			return Double.IsInfinity(GetSVOverLimitValue(sv, param));
		}

		protected static double GetSVOverLimitValue(double sv, TemperatureParams param)
		{
			double newValue = sv;
			// NaN counts as above the limit. When the params or their channel are missing, only
			// NaN is flagged and sv comes back unchanged. Example: channel limits of -202 and 852
			// with sv 900 give positive infinity.
			if (Double.IsNaN(sv))
				newValue = Double.PositiveInfinity;
			else if (param != null)
			{
				var chan = param.ElecChannel;
				if (chan != null)
				{
					if (sv < chan.LowerLimit)
					{
						newValue = Double.NegativeInfinity;
					}
					else if (sv > chan.UpperLimit)
					{
						newValue = Double.PositiveInfinity;
					}
				}
			}
			return newValue;
		}

		protected static double SetValueIsOverLimit(double value, double lowerLimit, double upperLimit)
		{
			// Values exactly on a limit are kept, and NaN also passes through because both
			// comparisons are false.
			if (value < lowerLimit)
			{
				value = Double.NegativeInfinity;
			}
			else if (value > upperLimit)
			{
				value = Double.PositiveInfinity;
			}
			return value;
		}

		bool IsPVOverLimit
		{
			get
			{
				// PV counts as over the limit when it is NaN or infinite, or when SV is over its
				// limit.
				return Double.IsNaN(PV) || Double.IsInfinity(PV) || IsSVOverLimit;
			}
		}

		public override string PVText
		{
			get
			{
				if (IsPVOverLimit)
				{
					// As many dashes as Digits, e.g. 6 digits show ------.
					return new string('-', Digits);
				}
				else
				{
					string text = TextConverter.Format(PV, Decimals);
					// Formatted text of nine or more characters is also replaced by dashes.
					return text.Length < 9 ? text : new string('-', Digits);
				}
			}
		}

		public override string SVText
		{
			get
			{
				if (IsSVOverLimit)
				{
					return new string('-', Digits);
				}
				return base.SVText;
			}
		}
		
        /// <summary>
        /// Gets a value indicating whether this instance is SV over range.
        /// </summary>
        /// <value><c>true</c> if this instance is SV over range; otherwise, <c>false</c>.</value>
        public bool IsSVOverRange
        {
            get
            {
                return IsSVOverLimit;
            }
        }

        public override bool IsPVOverRange
        {
            get
            {
                // A NaN PV compares false both ways, so it is not reported as over range.
                return PV < LowerLimit || PV > UpperLimit;
            }
        }


        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        public override SelreFen.Application.Core.Unit Unit
        {
            get
            {
                // Non-convertible sensors report SVUnit (ohm in RTDChannel), whatever unit was
                // set.
                if (Sensor != null && !Sensor.IsTemperatureConvertible)
                {
                    return SVUnit;
                }
                return base.Unit;
            }
            set
            {
                // Only a real change clears the caches, so LRV, URV, the limits and the decimals
                // are recomputed in the new unit on their next read.
                if (base.Unit != value)
                {
                    lock (syncObject)
                    {
                        isLRVCalculated = false;
                        isURVCalculated = false;
                        isUpperLimitCalculated = false;
                        isLowerLimitCalculated = false;
                        isDeicmalsCalculated = false;
                        base.Unit = value;
                    }
                }
            }
        }

        public virtual TemperatureUnit TemperatureUnit
        {
            get
            {
                // Falls back to Celsius when the unit is not a temperature unit, such as ohm.
                TemperatureUnit result = Unit as TemperatureUnit;
				return result != null ? result : TemperatureUnit.C;
            }
            set
            {
                // A value and its unit change together: the value held in the old unit is converted.
                TemperatureUnit old = TemperatureUnit;
                Unit = value;
                // Sends a single value, which RTDChannel forwards to the base without sensor
                // conversion.
                if (old != TemperatureUnit) SetProcessValues(Unit.Convert(PV, old, TemperatureUnit));
            }
        }
        

        /// <summary>
        /// True once the decimals are set: the set number is shown from then on.
        /// </summary>
        private bool isDecimalsSet = false;

        /// <summary>
        /// Gets or sets the decimals (derived from the sensor's span or the current/voltage
        /// resolution until they are set).
        /// </summary>
        /// <value>The decimals.</value>
        public override int Decimals
        {
            get
            {
                // A value that was set wins over any derived value, even after a sensor or unit
                // change.
                if (isDecimalsSet)
                {
                    return base.Decimals;
                }
                if (Sensor != null && Sensor.IsTemperatureConvertible)
                {
                    if (!isDeicmalsCalculated)
                    {
                        // Cached until isDeicmalsCalculated is cleared by a sensor, unit, LRV or
                        // URV change; reading LRV and URV here may compute them first.
                        base.Decimals = BaseChannel.GetDecimals(Digits, LRV, URV);
                        isDeicmalsCalculated = true;
                    }
                    return base.Decimals;
                }
                else
                {
                    // Without a convertible sensor, the configured current/voltage resolution is
                    // returned and nothing is cached.
                    return ElectricitySettings.CurrentVoltageResolution;
                }
            }
            set
            {
                isDecimalsSet = true;
                base.Decimals = value;
            }
        }
        
        #endregion

        private bool isLRVCalculated = false;
        private bool isURVCalculated = false;

        /// <summary>
        /// Gets LRV.
        /// </summary>
        /// <value>The LRV.</value>
        public override double LRV
        {
            get
            {
                // Double-checked: the flag is tested outside the lock and again inside it, so only
                // one thread computes the value.
                if (!isLRVCalculated)
                {
                    lock (syncObject)
                    {
                        if (!isLRVCalculated)
                        {
                            if (Sensor != null)
                            {
                                if (Sensor.IsTemperatureConvertible)
                                {
									// TMin is in Celsius and is converted to the channel's
									// temperature unit; resistance sensors use EMin directly, and
									// no sensor gives double.MinValue.
									base.LRV = TemperatureUnit.ConvertFromCelsius(Sensor.TMin, TemperatureUnit);
                                }
                                else
                                {
                                    base.LRV = Sensor.EMin;
                                }
                            }
                            else
                                base.LRV = double.MinValue;
                            isLRVCalculated = true;
                        }
                    }
                }
                return base.LRV;
            }
            protected set
            {
                base.LRV = value;
                // An explicit value is kept until a sensor or unit change, and the decimals are
                // recomputed for the new span.
                isLRVCalculated = true;
                isDeicmalsCalculated = false;
            }
        }

        /// <summary>
        /// Gets the URV.
        /// </summary>
        /// <value>The URV.</value>
        public override double URV
        {
            get
            {
                if (!isURVCalculated)
                {
                    lock (syncObject)
                    {
                        if (!isURVCalculated)
                        {
                            if (Sensor != null)
                            {
                                if (Sensor.IsTemperatureConvertible)
                                {
                                    // Mirrors LRV: TMax converted from Celsius, EMax for
                                    // resistance sensors, and double.MaxValue without a sensor.
                                    base.URV = TemperatureUnit.ConvertFromCelsius(Sensor.TMax, TemperatureUnit);
                                }
                                else
                                    base.URV = Sensor.EMax;
                            }
                            else
                                base.URV = double.MaxValue;
                            isURVCalculated = true;
                        }
                    }
                }
                return base.URV;
            }
            protected set
            {
                base.URV = value;
                isURVCalculated = true;
                isDeicmalsCalculated = false;
            }
        }

        private bool isLowerLimitCalculated = false;
        private bool isUpperLimitCalculated = false;
        
        /// <summary>
        /// Gets the lower limit.
        /// </summary>
        /// <value>The lower limit.</value>
        public override double LowerLimit
        {
            get
            {
                if (!isLowerLimitCalculated)
                {
                    lock (syncObject)
                    {
                        if (!isLowerLimitCalculated)
                        {
                            if (Sensor != null)
                            {
                                // Temperature limits sit 2 Celsius degrees outside the sensor
                                // range before conversion, so a TMin of -200 gives a limit of -202
                                // °C. Resistance sensors use EMin, so their limit equals LRV.
                                if (Sensor.IsTemperatureConvertible)
									base.LowerLimit = TemperatureUnit.ConvertFromCelsius(Sensor.TMin - 2, TemperatureUnit);
                                else
                                    base.LowerLimit = Sensor.EMin;
                            }
                            else
                                base.LowerLimit = double.MinValue;
                            isLowerLimitCalculated = true;
                        }
                    }
                }
                return base.LowerLimit;
            }
        }

        /// <summary>
        /// Gets the upper limit.
        /// </summary>
        /// <value>The upper limit.</value>
        public override double UpperLimit
        {
            get
            {
                if (!isUpperLimitCalculated)
                {
                    lock (syncObject)
                    {
                        if (!isUpperLimitCalculated)
                        {
                            if (Sensor != null)
                            {
                                // Likewise TMax + 2 in Celsius, so a TMax of 850 gives 852 °C;
                                // resistance sensors use EMax.
                                if (Sensor.IsTemperatureConvertible)
									base.UpperLimit = TemperatureUnit.ConvertFromCelsius(Sensor.TMax + 2, TemperatureUnit);
                                else
                                    base.UpperLimit = Sensor.EMax;
                            }
                            else
                                base.UpperLimit = double.MaxValue;
                            isUpperLimitCalculated = true;
                        }
                    }
                }
                return base.UpperLimit;
            }
        }
    }
}
