// Replacement of the maker's framework SelreFen.Formulae.Temperature.SPRTS: SPRT, a standard platinum
// resistance thermometer on the ITS-90: the reference functions Wr(T90) and the deviation functions of
// the subranges TPW to Al/Ag (a, b, c, d) and Ar to TPW (a4, b4).
using System;

namespace SelreFen.Formulae.Temperature.SPRTS
{
    /// <summary>
    /// An SPRT with its resistance at the triple point of water and its ITS-90 deviation coefficients.
    /// </summary>
    public class SPRT : TemperatureSensor
    {
        private static readonly double[] Ai = { -2.13534729, 3.18324720, -1.80143597, 0.71727204, 0.50344027, -0.61899395, -0.05332322, 0.28021362, 0.10715224, -0.29302865, 0.04459872, 0.11868632, -0.05248134 };
        private static readonly double[] Ci = { 2.78157254, 1.64650916, -0.13714390, -0.00649767, -0.00234444, 0.00511868, 0.00187982, -0.00204472, -0.00046122, 0.00045724 };

        private readonly double a, b, c, d, w660, a4, b4;

        /// <summary>
        /// An SPRT with Rtp in ohm, the deviation coefficients a, b, c, d above 0.01 °C (d with W(660.323 °C)
        /// for the range up to the Ag point, 0 otherwise) and a4, b4 below.
        /// </summary>
        public SPRT(string id, string name, string sn, double rtp, double a, double b, double c, double d, double w660_323, double a4, double b4)
            : base(id, name, "SPRT", sn, -189.3442, d != 0 ? 961.78 : 660.323)
        {
            this.Rtp = rtp;
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
            this.w660 = w660_323;
            this.a4 = a4;
            this.b4 = b4;
        }

        /// <summary>
        /// Resistance at the triple point of water (0.01 °C) in ohm.
        /// </summary>
        public double Rtp { get; private set; }

        /// <summary>
        /// ITS-90 reference function Wr at t90 in °C (13.8033 K to 961.78 °C).
        /// </summary>
        private static double ReferenceW(double t90)
        {
            double T = t90 + 273.15;
            double sum = 0;
            if (T < 273.16)
            {
                double x = (Math.Log(T / 273.16) + 1.5) / 1.5;
                double p = 1;
                for (int i = 0; i < Ai.Length; i++, p *= x)
                    sum += Ai[i] * p;
                return Math.Exp(sum);
            }
            else
            {
                double x = (T - 754.15) / 481;
                double p = 1;
                for (int i = 0; i < Ci.Length; i++, p *= x)
                    sum += Ci[i] * p;
                return sum;
            }
        }

        /// <summary>
        /// Temperature t90 in °C of the reference resistance ratio Wr.
        /// </summary>
        private static double ReferenceTemperature(double wr)
        {
            return Invert(ReferenceW, wr, -259.3467, 962.78);
        }

        /// <summary>
        /// W - Wr of this thermometer at the resistance ratio W.
        /// </summary>
        private double DeviationW(double w)
        {
            if (w < 1)
                return this.a4 * (w - 1) + this.b4 * (w - 1) * Math.Log(w);
            double x = w - 1;
            double dw = this.a * x + this.b * x * x + this.c * x * x * x;
            if (this.d != 0 && w > this.w660)
                dw += this.d * (w - this.w660) * (w - this.w660);
            return dw;
        }

        /// <summary>
        /// Temperature in °C from the resistance in ohm (values[0]).
        /// </summary>
        public override double ConvertToTemperature(params double[] values)
        {
            double w = values[0] / this.Rtp;
            if (!(w > 0))
                return double.NaN;
            return ReferenceTemperature(w - DeviationW(w));
        }

        /// <summary>
        /// Resistance in ohm at t °C.
        /// </summary>
        public override double ConvertToElectrical(double temperature)
        {
            double wr = ReferenceW(temperature);
            double w = wr;
            for (int i = 0; i < 20; i++)
                w = wr + DeviationW(w);
            return w * this.Rtp;
        }
    }
}
