using SelreFen.Application.Core;

namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// One tolerance formula of a segment, such as "± 0.2 °C", "± (0.1+0.002*|t|) °C" or
    /// "± 0.5%*FS mA", in the unit named by UnitText.
    /// </summary>
    public abstract class TBaseError
    {
        /// <summary>
        /// The number of the formula: the fixed error, the factor of |t| or the percent of full
        /// scale.
        /// </summary>
        public TValue Tolerance { get; protected set; }

        public string UnitText { get; protected set; }

        protected TBaseError(double tolerance, string unitText)
        {
            Tolerance = (TValue)tolerance;
            UnitText = unitText ?? string.Empty;
        }

        /// <summary>
        /// The allowed error (half width of the band) at the value t, for a range with the given
        /// full scale (span).
        /// </summary>
        public abstract double GetTolerance(double t, double fullScale);
    }
}
