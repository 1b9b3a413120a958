// Replacement of the maker's framework SelreFen.Formulae.Temperature.NTCS: NTC, a thermistor following the
// Steinhart-Hart equation 1/T = A + B ln R + C (ln R)³ (T in kelvin, R in ohm).
using System;

namespace SelreFen.Formulae.Temperature.NTCS
{
    /// <summary>
    /// An NTC thermistor with its Steinhart-Hart coefficients.
    /// </summary>
    public class NTC : TemperatureSensor
    {
        /// <summary>
        /// An NTC with its range in °C (tMin, tMax), the unit id its range was given in and the
        /// Steinhart-Hart coefficients a, b, c.
        /// </summary>
        public NTC(string id, string name, string sn, string officalName, int temperatureUnitId, double tMin, double tMax, double a, double b, double c)
            : base(id, name, officalName, sn, tMin, tMax)
        {
            this.TemperatureUnitId = temperatureUnitId;
            this.A = a;
            this.B = b;
            this.C = c;
        }

        /// <summary>
        /// Id of the unit the sensor's temperatures are shown in.
        /// </summary>
        public int TemperatureUnitId { get; private set; }

        public double A { get; private set; }

        public double B { get; private set; }

        public double C { get; private set; }

        /// <summary>
        /// Temperature in °C from the resistance in ohm (values[0]).
        /// </summary>
        public override double ConvertToTemperature(params double[] values)
        {
            double r = values[0];
            if (!(r > 0))
                return double.NaN;
            double x = Math.Log(r);
            return 1 / (this.A + this.B * x + this.C * x * x * x) - 273.15;
        }

        /// <summary>
        /// Resistance in ohm at t °C (the cubic in ln R solved in closed form).
        /// </summary>
        public override double ConvertToElectrical(double temperature)
        {
            double inv = 1 / (temperature + 273.15);
            if (this.C == 0)
                return Math.Exp((inv - this.A) / this.B);
            double y = (this.A - inv) / this.C;
            double xb = this.B / (3 * this.C);
            double z = Math.Sqrt(xb * xb * xb + y * y / 4);
            return Math.Exp(Cbrt(z - y / 2) - Cbrt(z + y / 2));
        }

        private static double Cbrt(double v)
        {
            return v < 0 ? -Math.Pow(-v, 1.0 / 3) : Math.Pow(v, 1.0 / 3);
        }
    }
}
