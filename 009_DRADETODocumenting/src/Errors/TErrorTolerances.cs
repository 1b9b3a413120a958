/*
 * Holds the seven tolerances used to judge test errors, each as a TValue, and converts them to and
 * from the serializable DITErrorTolerances form. The internal constructor builds every TValue from
 * a raw tolerance in the serialized object plus its single shared decimals count. Both implicit
 * operators turn null into null. Non-null values are handed to the other type's conversion method,
 * so either type can be assigned directly where the other is expected.
 */
using DRADETO.Documenting.DIErrors;
using SelreFen.Application.Core;

namespace DRADETO.Documenting.Errors
{
    public class TErrorTolerances
    {
        private TValue _maxIndicationTolerance;
        private TValue _hysteresisTolerance;
        private TValue _repeatabilityTolerance;
        private TValue _setpointTolerance;
        private TValue _deadbandToleranceLow;
        private TValue _deadbandToleranceHigh;
        private TValue _deadbandRepeatabilityTolerance;

        /// <summary>
        /// Maximum indication tolerance
        /// </summary>
        public TValue MaxIndicationTolerance
        {
            get { return _maxIndicationTolerance; }
            set { _maxIndicationTolerance = value; }
        }

        /// <summary>
        /// Hysteresis tolerance
        /// </summary>
        public TValue HysteresisTolerance
        {
            get { return _hysteresisTolerance; }
            set { _hysteresisTolerance = value; }
        }

        /// <summary>
        /// Repeatabilty tolerance
        /// </summary>
        public TValue RepeatabilityTolerance
        {
            get { return _repeatabilityTolerance; }
            set { _repeatabilityTolerance = value; }
        }

        /// <summary>
        /// Set point tolerance
        /// </summary>
        public TValue SetpointTolerance
        {
            get { return _setpointTolerance; }
            set { _setpointTolerance = value; }
        }

        /// <summary>
        /// Low deadband tolerance
        /// </summary>
        public TValue DeadbandToleranceLow
        {
            get { return _deadbandToleranceLow; }
            set { _deadbandToleranceLow = value; }
        }

        /// <summary>
        /// High deadband tolerance
        /// </summary>
        public TValue DeadbandToleranceHigh
        {
            get { return _deadbandToleranceHigh; }
            set { _deadbandToleranceHigh = value; }
        }

        /// <summary>
        /// Deadband repeatability tolerance
        /// </summary>
        public TValue DeadbandRepeatabilityTolerance
        {
            get { return _deadbandRepeatabilityTolerance; }
            set { _deadbandRepeatabilityTolerance = value; }
        }

        /// <summary>
        /// Class Constructor
        /// </summary>
        public TErrorTolerances() { }

        /// <summary>
        /// Internal class constructor 
        /// </summary>
        /// <param name="diInfo"></param>
        internal TErrorTolerances(DITErrorTolerances diInfo)
        {
            // All seven tolerances take their precision from the same diInfo.ToleranceDecimals, so
            // they cannot get different decimal counts here. For example, a MaxIndicationTolerance
            // of 0.5 with ToleranceDecimals 2 becomes new TValue(0.5, 2).
            this.MaxIndicationTolerance = new TValue(diInfo.MaxIndicationTolerance, diInfo.ToleranceDecimals);
            this.HysteresisTolerance = new TValue(diInfo.HysteresisTolerance, diInfo.ToleranceDecimals);
            this.RepeatabilityTolerance = new TValue(diInfo.RepeatabilityTolerance, diInfo.ToleranceDecimals);
            this.SetpointTolerance = new TValue(diInfo.SetpointTolerance, diInfo.ToleranceDecimals);
            this.DeadbandToleranceLow = new TValue(diInfo.DeadbandToleranceLow, diInfo.ToleranceDecimals);
            this.DeadbandToleranceHigh = new TValue(diInfo.DeadbandToleranceHigh, diInfo.ToleranceDecimals);
            this.DeadbandRepeatabilityTolerance = new TValue(diInfo.DeadbandRepeatabilityTolerance, diInfo.ToleranceDecimals);
        }

        /// <summary>
        /// Conver to serialize class
        /// </summary>
        /// <returns></returns>
        protected DITErrorTolerances ConverToDITErrorTolerances()
        {
            // The field mapping is done by the DITErrorTolerances constructor that receives this
            // instance. Because the method is protected, outside callers reach it only through the
            // implicit operator below.
            return new DITErrorTolerances(this);
        }

        /// <summary>
        /// Impliciti convertion to TErrorTorlerance
        /// </summary>
        /// <param name="diInfo"></param>
        /// <returns></returns>
        public static implicit operator TErrorTolerances(DITErrorTolerances diInfo)
        {
            // A null source returns null instead of throwing, so a missing tolerance block stays
            // missing after conversion.
            TErrorTolerances resp = null;
            if (diInfo != null) resp = diInfo.ConvertToTErrorTolerances();
            return resp;
        }

        /// <summary>
        /// Impliciti convertion to DITErrorTorlerance
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static implicit operator DITErrorTolerances(TErrorTolerances info)
        {
            // This mirrors the operator above. A null TErrorTolerances converts to a null
            // DITErrorTolerances, and any other value goes through ConverToDITErrorTolerances.
            if (info != null) return info.ConverToDITErrorTolerances();
            return null;
        }
    }
}
