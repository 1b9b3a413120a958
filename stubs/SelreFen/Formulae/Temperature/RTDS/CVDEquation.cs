// Replacement of the maker's framework SelreFen.Formulae.Temperature.RTDS: CVDEquation, a platinum
// resistance thermometer with its own calibrated Callendar-Van Dusen coefficients R0, A, B, C
// (R = R0(1 + At + Bt² + C(t-100)t³), the C term below 0 °C only, as IEC 60751).
using System;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// A calibrated PRT following the Callendar-Van Dusen equation with its own coefficients.
    /// </summary>
    public class CVDEquation : TemperatureSensor
    {
        public CVDEquation(string id, string name, string sn, double r0, double a, double b, double c)
            : this(id, name, sn, r0, a, b, c, -200, 850)
        {
        }

        /// <summary>
        /// A calibrated PRT used over the range tMin..tMax (°C).
        /// </summary>
        public CVDEquation(string id, string name, string sn, double r0, double a, double b, double c, double tMin, double tMax)
            : base(id, name, "CVD", sn, tMin, tMax)
        {
            this.R0 = r0;
            this.A = a;
            this.B = b;
            this.C = c;
        }

        /// <summary>
        /// Resistance at 0 °C in ohm.
        /// </summary>
        public double R0 { get; private set; }

        public double A { get; private set; }

        public double B { get; private set; }

        public double C { get; private set; }

        /// <summary>
        /// Temperature in °C from the resistance in ohm (values[0]).
        /// </summary>
        public override double ConvertToTemperature(params double[] values)
        {
            return Invert(ConvertToElectrical, values[0], this.TMin - 100, this.TMax + 100);
        }

        /// <summary>
        /// Resistance in ohm at t °C.
        /// </summary>
        public override double ConvertToElectrical(double temperature)
        {
            return this.R0 * RTD.CvdRatio(temperature, this.A, this.B, this.C);
        }
    }
}
