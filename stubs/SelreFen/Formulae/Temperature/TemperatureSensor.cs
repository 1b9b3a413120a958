// Replacement of the maker's framework SelreFen.Formulae.Temperature: TemperatureSensor, the base of the
// temperature sensor formulae (RTD, CVD, SPRT, thermocouple, NTC) converting between the electrical value
// (ohm or mV) and the temperature in °C.
using System;

namespace SelreFen.Formulae.Temperature
{
    /// <summary>
    /// A sensor curve: electrical value to temperature (°C) and back, with its ranges.
    /// </summary>
    public abstract class TemperatureSensor
    {
        protected TemperatureSensor(string id, string name, string officalName, string sn, double tMin, double tMax)
        {
            this.Id = id ?? string.Empty;
            this.Name = name ?? string.Empty;
            this.OfficalName = officalName ?? string.Empty;
            this.Sn = sn ?? string.Empty;
            this.TMin = tMin;
            this.TMax = tMax;
        }

        /// <summary>
        /// Id of the sensor record (a Guid string, empty for built-in curves).
        /// </summary>
        public string Id { get; protected set; }

        /// <summary>
        /// Display name.
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Name of the standard curve the sensor follows, e.g. "Pt100(385)".
        /// </summary>
        public string OfficalName { get; protected set; }

        /// <summary>
        /// Serial number.
        /// </summary>
        public string Sn { get; protected set; }

        /// <summary>
        /// Lowest temperature of the range in °C.
        /// </summary>
        public double TMin { get; protected set; }

        /// <summary>
        /// Highest temperature of the range in °C.
        /// </summary>
        public double TMax { get; protected set; }

        /// <summary>
        /// Lowest electrical value of the range.
        /// </summary>
        public virtual double EMin
        {
            get { return Math.Min(ConvertToElectrical(TMin), ConvertToElectrical(TMax)); }
        }

        /// <summary>
        /// Highest electrical value of the range.
        /// </summary>
        public virtual double EMax
        {
            get { return Math.Max(ConvertToElectrical(TMin), ConvertToElectrical(TMax)); }
        }

        /// <summary>
        /// False for plain electrical "sensors" (resistance or voltage ranges) that give no temperature.
        /// </summary>
        public virtual bool IsTemperatureConvertible
        {
            get { return true; }
        }

        /// <summary>
        /// The sensor library record the sensor was made from, if any.
        /// </summary>
        public object BindingSensorInfo { get; set; }

        /// <summary>
        /// Temperature in °C from the electrical value in values[0]; thermocouples take the cold junction
        /// temperature in °C in values[1].
        /// </summary>
        public abstract double ConvertToTemperature(params double[] values);

        /// <summary>
        /// Electrical value at the temperature in °C.
        /// </summary>
        public abstract double ConvertToElectrical(double temperature);

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Finds t in [lo, hi] with f(t) = value by bisection (f monotonic there); NaN when value is outside.
        /// </summary>
        protected static double Invert(Func<double, double> f, double value, double lo, double hi)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                return double.NaN;
            double flo = f(lo) - value;
            double fhi = f(hi) - value;
            if (flo == 0)
                return lo;
            if (fhi == 0)
                return hi;
            if (Math.Sign(flo) == Math.Sign(fhi))
                return double.NaN;
            for (int i = 0; i < 200 && hi - lo > 1e-10; i++)
            {
                double mid = (lo + hi) / 2;
                double fmid = f(mid) - value;
                if (fmid == 0)
                    return mid;
                if (Math.Sign(fmid) == Math.Sign(flo))
                {
                    lo = mid;
                    flo = fmid;
                }
                else
                {
                    hi = mid;
                }
            }
            return (lo + hi) / 2;
        }
    }
}
