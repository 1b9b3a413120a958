// Replacement of the maker's framework SelreFen.Formulae.Temperature.TCS: TC, the thermocouple reference
// functions emf(t) in mV (reference junction at 0 °C): types B, E, J, K, N, R, S, T by the IEC 60584-1
// (ITS-90) polynomials, C (W-5Re/W-26Re) by the ASTM E230/E988 polynomials, A (W-5Re/W-20Re) by the
// GOST R 8.585 type A-1 polynomial; L and U by the DIN 43710 table and LR (GOST R 8.585 type L) by its
// table, in 100 °C steps with monotone cubic interpolation (L and LR of their difference from the sister
// type J and E). Temperatures come from the reference function by inversion. Type D (W-3Re/W-25Re) has no
// reference function here and reads plain mV.
using System;
using System.Collections.Generic;

namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    /// A thermocouple type: emf in mV from the temperature in °C and back, with cold junction compensation.
    /// </summary>
    public class TC : TemperatureSensor
    {
        /// <summary>
        /// One polynomial piece of a reference function, valid up to Upper °C.
        /// </summary>
        private class Piece
        {
            public double Upper;
            public double[] C;
        }

        private readonly Piece[] pieces;
        private readonly double[] tableT;
        private readonly double[] tableE;
        private readonly TC carrier;
        private readonly double lowInvert;

        private TC(string name, double tMin, double tMax, Piece[] pieces, double lowInvert)
            : base(string.Empty, name, "Type " + name, string.Empty, tMin, tMax)
        {
            this.pieces = pieces;
            this.lowInvert = lowInvert;
        }

        /// <summary>
        /// A tabulated type; with a carrier, the table's difference from the carrier type is interpolated.
        /// </summary>
        private TC(string name, TC carrier, double[] tableT, double[] tableE)
            : base(string.Empty, name, "Type " + name, string.Empty, tableT[0], tableT[tableT.Length - 1])
        {
            this.tableT = tableT;
            this.tableE = tableE;
            this.carrier = carrier;
            this.lowInvert = tableT[0];
            if (carrier != null)
            {
                for (int i = 0; i < tableT.Length; i++)
                    tableE[i] -= carrier.ConvertToElectrical(tableT[i]);
            }
        }

        private static Piece P(double upper, params double[] c)
        {
            return new Piece { Upper = upper, C = c };
        }

        /// <summary>
        /// Emf in mV at t °C (reference junction 0 °C).
        /// </summary>
        public override double ConvertToElectrical(double temperature)
        {
            if (this.tableT != null)
                return Interpolate(this.tableT, this.tableE, temperature) + (this.carrier == null ? 0 : this.carrier.ConvertToElectrical(temperature));
            if (this.pieces == null)
                return temperature;
            Piece piece = this.pieces[this.pieces.Length - 1];
            foreach (Piece p in this.pieces)
            {
                if (temperature <= p.Upper)
                {
                    piece = p;
                    break;
                }
            }
            double e = 0;
            for (int i = piece.C.Length - 1; i >= 0; i--)
                e = e * temperature + piece.C[i];
            if (this == K && temperature > 0)
                e += 0.1185976 * Math.Exp(-1.183432e-4 * (temperature - 126.9686) * (temperature - 126.9686));
            return e;
        }

        /// <summary>
        /// Temperature in °C from the emf in mV (values[0]) measured against a cold junction at values[1] °C
        /// (0 °C when not given); NaN outside the range of the type.
        /// </summary>
        public override double ConvertToTemperature(params double[] values)
        {
            double e = values[0];
            if (!this.IsTemperatureConvertible)
                return e;
            if (values.Length > 1)
                e += ConvertToElectrical(values[1]);
            return Invert(ConvertToElectrical, e, this.lowInvert, this.TMax + 10);
        }

        /// <summary>
        /// Monotone cubic (Fritsch-Carlson) interpolation of the table.
        /// </summary>
        private static double Interpolate(double[] x, double[] y, double t)
        {
            int n = x.Length;
            int k = 0;
            while (k < n - 2 && t > x[k + 1])
                k++;
            double h = x[k + 1] - x[k];
            double delta = (y[k + 1] - y[k]) / h;
            double m0 = Slope(x, y, k, delta);
            double m1 = Slope(x, y, k + 1, delta);
            double s = (t - x[k]) / h;
            double h00 = (1 + 2 * s) * (1 - s) * (1 - s);
            double h10 = s * (1 - s) * (1 - s);
            double h01 = s * s * (3 - 2 * s);
            double h11 = s * s * (s - 1);
            return h00 * y[k] + h10 * h * m0 + h01 * y[k + 1] + h11 * h * m1;
        }

        private static double Slope(double[] x, double[] y, int i, double fallback)
        {
            if (i == 0 || i == x.Length - 1)
                return fallback;
            double d0 = (y[i] - y[i - 1]) / (x[i] - x[i - 1]);
            double d1 = (y[i + 1] - y[i]) / (x[i + 1] - x[i]);
            if (d0 * d1 <= 0)
                return 0;
            return 2 / (1 / d0 + 1 / d1);
        }

        #region IEC 60584-1 types

        public static readonly TC B = new TC("B", 0, 1820, new Piece[]
        {
            P(630.615, 0, -0.246508183460E-03, 0.590404211710E-05, -0.132579316360E-08, 0.156682919010E-11, -0.169445292400E-14, 0.629903470940E-18),
            P(1820, -0.389381686210E+01, 0.285717474700E-01, -0.848851047850E-04, 0.157852801640E-06, -0.168353448640E-09, 0.111097940130E-12, -0.445154310330E-16, 0.989756408210E-20, -0.937913302890E-24),
        }, 50);

        public static readonly TC E = new TC("E", -270, 1000, new Piece[]
        {
            P(0, 0, 0.586655087080E-01, 0.454109771240E-04, -0.779980486860E-06, -0.258001608430E-07, -0.594525830570E-09, -0.932140586670E-11, -0.102876055340E-12, -0.803701236210E-15, -0.439794973910E-17, -0.164147763550E-19, -0.396736195160E-22, -0.558273287210E-25, -0.346578420130E-28),
            P(1000, 0, 0.586655087100E-01, 0.450322755820E-04, 0.289084072120E-07, -0.330568966520E-09, 0.650244032700E-12, -0.191974955040E-15, -0.125366004970E-17, 0.214892175690E-20, -0.143880417820E-23, 0.359608994810E-27),
        }, -270);

        public static readonly TC J = new TC("J", -210, 1200, new Piece[]
        {
            P(760, 0, 0.503811878150E-01, 0.304758369300E-04, -0.856810657200E-07, 0.132281952950E-09, -0.170529583370E-12, 0.209480906970E-15, -0.125383953360E-18, 0.156317256970E-22),
            P(1200, 0.296456256810E+03, -0.149761277860E+01, 0.317871039240E-02, -0.318476867010E-05, 0.157208190040E-08, -0.306913690560E-12),
        }, -210);

        public static readonly TC K = new TC("K", -270, 1372, new Piece[]
        {
            P(0, 0, 0.394501280250E-01, 0.236223735980E-04, -0.328589067840E-06, -0.499048287770E-08, -0.675090591730E-10, -0.574103274280E-12, -0.310888728940E-14, -0.104516093650E-16, -0.198892668780E-19, -0.163226974860E-22),
            P(1372, -0.176004136860E-01, 0.389212049750E-01, 0.185587700320E-04, -0.994575928740E-07, 0.318409457190E-09, -0.560728448890E-12, 0.560750590590E-15, -0.320207200030E-18, 0.971511471520E-22, -0.121047212750E-25),
        }, -270);

        public static readonly TC N = new TC("N", -270, 1300, new Piece[]
        {
            P(0, 0, 0.261591059620E-01, 0.109574842280E-04, -0.938411115540E-07, -0.464120397590E-10, -0.263033577160E-11, -0.226534380030E-13, -0.760893007910E-16, -0.934196678350E-19),
            P(1300, 0, 0.259293946010E-01, 0.157101418800E-04, 0.438256272370E-07, -0.252611697940E-09, 0.643118193390E-12, -0.100634715190E-14, 0.997453389920E-18, -0.608632456070E-21, 0.208492293390E-24, -0.306821961510E-28),
        }, -270);

        public static readonly TC R = new TC("R", -50, 1768.1, new Piece[]
        {
            P(1064.18, 0, 0.528961729765E-02, 0.139166589782E-04, -0.238855693017E-07, 0.356916001063E-10, -0.462347666298E-13, 0.500777441034E-16, -0.373105886191E-19, 0.157716482367E-22, -0.281038625251E-26),
            P(1664.5, 0.295157925316E+01, -0.252061251332E-02, 0.159564501865E-04, -0.764085947576E-08, 0.205305291024E-11, -0.293359668173E-15),
            P(1768.1, 0.152232118209E+03, -0.268819888545E+00, 0.171280280471E-03, -0.345895706453E-07, -0.934633971046E-14),
        }, -50);

        public static readonly TC S = new TC("S", -50, 1768.1, new Piece[]
        {
            P(1064.18, 0, 0.540313308631E-02, 0.125934289740E-04, -0.232477968689E-07, 0.322028823036E-10, -0.331465196389E-13, 0.255744251786E-16, -0.125068871393E-19, 0.271443176145E-23),
            P(1664.5, 0.132900444085E+01, 0.334509311344E-02, 0.654805192818E-05, -0.164856259209E-08, 0.129989605174E-13),
            P(1768.1, 0.146628232636E+03, -0.258430516752E+00, 0.163693574641E-03, -0.330439046987E-07, -0.943223690612E-14),
        }, -50);

        public static readonly TC T = new TC("T", -270, 400, new Piece[]
        {
            P(0, 0, 0.387481063640E-01, 0.441944343470E-04, 0.118443231050E-06, 0.200329735540E-07, 0.901380195590E-09, 0.226511565930E-10, 0.360711542050E-12, 0.384939398830E-14, 0.282135219250E-16, 0.142515947790E-18, 0.487686622860E-21, 0.107955392700E-23, 0.139450270620E-26, 0.797951539270E-30),
            P(400, 0, 0.387481063640E-01, 0.332922278800E-04, 0.206182434040E-06, -0.218822568460E-08, 0.109968809280E-10, -0.308157587720E-13, 0.454791352900E-16, -0.275129016730E-19),
        }, -270);

        #endregion

        /// <summary>
        /// ASTM E230/E988 type C (W-5Re/W-26Re).
        /// </summary>
        public static readonly TC C = new TC("C", 0, 2315, new Piece[]
        {
            P(630.615, 0, 1.3406032E-02, 1.1924992E-05, -7.9806354E-09, -5.0787515E-12, 1.3164197E-14, -7.9197332E-18),
            P(2315, 4.0528823E-01, 1.1509355E-02, 1.5696453E-05, -1.3704412E-08, 5.2290873E-12, -9.2082758E-16, 4.5245112E-20),
        }, 0);

        /// <summary>
        /// GOST R 8.585 type A-1 (W-5Re/W-20Re).
        /// </summary>
        public static readonly TC A = new TC("A", 0, 2500, new Piece[]
        {
            P(2500, 0, 1.1951905E-02, 1.6672625E-05, -2.8287807E-08, 2.8397839E-11, -1.8505007E-14, 7.3632123E-18, -1.6148878E-21, 1.4901679E-25),
        }, 0);

        #region Tabulated types

        /// <summary>
        /// DIN 43710 type L (Fe-CuNi).
        /// </summary>
        public static readonly TC L = new TC("L", J,
            new double[] { -200, -100, 0, 100, 200, 300, 400, 500, 600, 700, 800, 900 },
            new double[] { -8.15, -4.75, 0, 5.37, 10.95, 16.56, 22.16, 27.85, 33.67, 39.72, 46.22, 53.14 });

        /// <summary>
        /// DIN 43710 type U (Cu-CuNi), interpolated directly: its sister type T is defined only to 400 °C.
        /// </summary>
        public static readonly TC U = new TC("U", null,
            new double[] { -200, -100, 0, 100, 200, 300, 400, 500, 600 },
            new double[] { -5.70, -3.40, 0, 4.25, 9.20, 14.90, 21.00, 27.41, 34.31 });

        /// <summary>
        /// GOST R 8.585 type L (chromel-copel).
        /// </summary>
        public static readonly TC LR = new TC("LR", E,
            new double[] { -200, -100, 0, 100, 200, 300, 400, 500, 600, 700, 800 },
            new double[] { -9.488, -5.641, 0, 6.862, 14.560, 22.843, 31.492, 40.299, 49.108, 57.859, 66.466 });

        #endregion

        /// <summary>
        /// Type D (W-3Re/W-25Re, ASTM E1751): its reference function could not be checked here, so it
        /// reads plain mV.
        /// </summary>
        public static readonly TC D = new TC("D", 0, 2315, null, 0);

        public override bool IsTemperatureConvertible
        {
            get { return this.pieces != null || this.tableT != null; }
        }

        /// <summary>
        /// The built-in thermocouple types in the order they are offered.
        /// </summary>
        public static readonly TC[] InnerTCs = new TC[] { B, C, E, J, K, L, LR, N, R, S, T, U, A, D };

        /// <summary>
        /// The built-in type of that name (e.g. "K"), ignoring case, or null.
        /// </summary>
        public static TC GetTCByName(string name)
        {
            foreach (TC tc in InnerTCs)
            {
                if (string.Equals(tc.Name, name, StringComparison.OrdinalIgnoreCase))
                    return tc;
            }
            return null;
        }
    }
}
