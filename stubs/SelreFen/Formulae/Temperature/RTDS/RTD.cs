// Replacement of the maker's framework SelreFen.Formulae.Temperature.RTDS: RTD, the standard resistance
// thermometer curves (platinum IEC 60751 / JIS / GOST 6651 Callendar-Van Dusen, nickel DIN 43760 and
// GOST 6651, copper GOST 6651) and the plain 400 ohm / 4 kohm resistance ranges.
using System;
using System.Collections.Generic;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// A resistance thermometer: R(t) = R0 * W(t) with the resistance ratio W of its standard curve.
    /// </summary>
    public class RTD : TemperatureSensor
    {
        /// <summary>
        /// Resistance ratio R(t)/R0 of the curve at t °C; null for a plain resistance range.
        /// </summary>
        private readonly Func<double, double> ratio;

        /// <summary>
        /// Upper end in ohm of a plain resistance range.
        /// </summary>
        private readonly double rangeMax;

        private RTD(string name, double r0, double tMin, double tMax, Func<double, double> ratio)
            : base(string.Empty, name, name, string.Empty, tMin, tMax)
        {
            this.R0 = r0;
            this.ratio = ratio;
        }

        private RTD(string name, double rangeMax)
            : base(string.Empty, name, name, string.Empty, 0, 0)
        {
            this.rangeMax = rangeMax;
        }

        /// <summary>
        /// A sensor on the curve of baseRTD with its own R0, name, record id and serial number.
        /// </summary>
        public RTD(RTD baseRTD, double r0, string name, string id, string sn)
            : base(id, name, baseRTD.OfficalName, sn, baseRTD.TMin, baseRTD.TMax)
        {
            this.R0 = r0;
            this.ratio = baseRTD.ratio;
            this.rangeMax = baseRTD.rangeMax;
        }

        /// <summary>
        /// Resistance at 0 °C in ohm.
        /// </summary>
        public double R0 { get; private set; }

        public override bool IsTemperatureConvertible
        {
            get { return this.ratio != null; }
        }

        public override double EMin
        {
            get { return this.ratio == null ? 0 : base.EMin; }
        }

        public override double EMax
        {
            get { return this.ratio == null ? this.rangeMax : base.EMax; }
        }

        /// <summary>
        /// Temperature in °C from the resistance in ohm (values[0]); a plain resistance range returns the
        /// resistance itself. The curve is followed up to 100 °C beyond its range; farther out gives NaN.
        /// </summary>
        public override double ConvertToTemperature(params double[] values)
        {
            double r = values[0];
            if (this.ratio == null)
                return r;
            return Invert(t => this.R0 * this.ratio(t), r, this.TMin - 100, this.TMax + 100);
        }

        /// <summary>
        /// Resistance in ohm at t °C; a plain resistance range returns the value itself.
        /// </summary>
        public override double ConvertToElectrical(double temperature)
        {
            if (this.ratio == null)
                return temperature;
            return this.R0 * this.ratio(temperature);
        }

        #region Curves

        /// <summary>
        /// Callendar-Van Dusen ratio: 1 + At + Bt² (+ C(t-100)t³ below 0 °C).
        /// </summary>
        internal static double CvdRatio(double t, double a, double b, double c)
        {
            double w = 1 + a * t + b * t * t;
            if (t < 0)
                w += c * (t - 100) * t * t * t;
            return w;
        }

        private static double Pt385(double t)
        {
            // IEC 60751
            return CvdRatio(t, 3.9083e-3, -5.775e-7, -4.183e-12);
        }

        private static double Pt3916(double t)
        {
            // JIS C 1604-1981
            return CvdRatio(t, 3.9739e-3, -5.870e-7, -4.4e-12);
        }

        private static double Pt3910(double t)
        {
            // GOST 6651-2009, alpha 0.00391
            return CvdRatio(t, 3.9690e-3, -5.841e-7, -4.330e-12);
        }

        private static double Ni618(double t)
        {
            // DIN 43760 / DIN EN 60751 nickel, alpha 0.00618
            double t2 = t * t;
            return 1 + 5.485e-3 * t + 6.650e-6 * t2 + 2.805e-11 * t2 * t2 - 2.000e-17 * t2 * t2 * t2;
        }

        private static double Ni617(double t)
        {
            // GOST 6651-2009 nickel, alpha 0.00617
            double w = 1 + 5.4963e-3 * t + 6.7556e-6 * t * t;
            if (t > 100)
                w += 9.2004e-9 * (t - 100) * t * t;
            return w;
        }

        private static double Ni672(double t)
        {
            // Nickel alpha 0.00672 (120 ohm), quadratic through R(100) = 200.64 and R(260) = 380.31 ohm; only
            // R(0) and R(100) (from alpha) are checked, R(260) and the curve below 0 °C are not.
            return 1 + 5.70546e-3 * t + 1.01454e-5 * t * t;
        }

        private static double Cu428(double t)
        {
            // GOST 6651-2009 copper, alpha 0.00428
            double w = 1 + 4.28e-3 * t;
            if (t < 0)
                w += -6.2032e-7 * t * (t + 6.7) + 8.5154e-10 * t * t * t;
            return w;
        }

        private static double Cu426(double t)
        {
            // GOST 6651-94 copper, alpha 0.00426
            return 1 + 4.26e-3 * t;
        }

        private static double Cu427(double t)
        {
            // Copper, alpha 0.00427
            return 1 + 4.27e-3 * t;
        }

        #endregion

        #region Built-in sensors

        public static readonly RTD Pt10_385 = new RTD("Pt10(385)", 10, -200, 850, Pt385);
        public static readonly RTD Pt50_385 = new RTD("Pt50(385)", 50, -200, 850, Pt385);
        public static readonly RTD Pt100_385 = new RTD("Pt100(385)", 100, -200, 850, Pt385);
        public static readonly RTD Pt200_385 = new RTD("Pt200(385)", 200, -200, 850, Pt385);
        public static readonly RTD Pt500_385 = new RTD("Pt500(385)", 500, -200, 850, Pt385);
        public static readonly RTD Pt1000_385 = new RTD("Pt1000(385)", 1000, -200, 850, Pt385);
        public static readonly RTD Pt100_3916 = new RTD("Pt100(3916)", 100, -200, 650, Pt3916);
        public static readonly RTD Pt100_3910 = new RTD("Pt100(3910)", 100, -200, 850, Pt3910);
        public static readonly RTD Ni100_618 = new RTD("Ni100(618)", 100, -60, 180, Ni618);
        public static readonly RTD Ni1000 = new RTD("Ni1000(618)", 1000, -60, 180, Ni618);
        public static readonly RTD Ni100_617 = new RTD("Ni100(617)", 100, -60, 180, Ni617);
        public static readonly RTD Ni120_672 = new RTD("Ni120(672)", 120, -80, 260, Ni672);
        /// <summary>
        /// Copper 10 ohm at 25 °C (Edison winding No. 15), so R0 is 9.035 ohm.
        /// </summary>
        public static readonly RTD Cu10_427 = new RTD("Cu10(427)", 9.035, -100, 260, Cu427);
        public static readonly RTD Cu50_426 = new RTD("Cu50(426)", 50, -50, 200, Cu426);
        public static readonly RTD Cu100_426 = new RTD("Cu100(426)", 100, -50, 200, Cu426);
        public static readonly RTD Cu50_428 = new RTD("Cu50(428)", 50, -180, 200, Cu428);
        public static readonly RTD Cu100_428 = new RTD("Cu100(428)", 100, -180, 200, Cu428);
        public static readonly RTD Cu100_100M = new RTD("100M(428)", 100, -180, 200, Cu428);

        /// <summary>
        /// Plain resistance measurement, 0 to 400 ohm.
        /// </summary>
        public static readonly RTD RTD_R400 = new RTD("R400Ω", 400);

        /// <summary>
        /// Plain resistance measurement, 0 to 4000 ohm.
        /// </summary>
        public static readonly RTD RTD_R4k = new RTD("R4kΩ", 4000);

        /// <summary>
        /// All built-in curves and resistance ranges, in the order they are offered.
        /// </summary>
        public static readonly RTD[] UserRTDs = new RTD[]
        {
            Pt100_385, Pt10_385, Pt50_385, Pt200_385, Pt500_385, Pt1000_385, Pt100_3916, Pt100_3910,
            Ni100_618, Ni1000, Ni100_617, Ni120_672, Cu10_427, Cu50_426, Cu100_426, Cu50_428, Cu100_428, Cu100_100M,
            RTD_R400, RTD_R4k
        };

        #endregion

        /// <summary>
        /// The built-in RTD of that name, or null.
        /// </summary>
        public static RTD GetRTDByName(string name, bool ignoreCase)
        {
            foreach (RTD rtd in UserRTDs)
            {
                if (string.Equals(rtd.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                    return rtd;
            }
            return null;
        }

        /// <summary>
        /// The built-in RTD of that standard curve name, or null.
        /// </summary>
        public static RTD GetRTDByOfficalName(string officalName, bool ignoreCase)
        {
            foreach (RTD rtd in UserRTDs)
            {
                if (string.Equals(rtd.OfficalName, officalName, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                    return rtd;
            }
            return null;
        }
    }
}
