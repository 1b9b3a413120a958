using System.Linq;

namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// Set of methods for evaluating test errors
    /// </summary>
    public static class ErrorEvaluation
    {
        /// <summary>
        /// Return deviation from error
        /// </summary>
        /// <param name="errToleranceLow">Low tolerance</param>
        /// <param name="errToleranceHigh">High tolerance</param>
        /// <param name="errValue">Error value</param>
        /// <returns></returns>
        public static double GetErrorDeviation(double errToleranceLow, double errToleranceHigh, double errValue)
        {
            // With both tolerances zero there is no band to scale by, so positive infinity is
            // returned instead of dividing by zero.
            if (errToleranceLow == 0 && errToleranceHigh == 0) return double.PositiveInfinity;

            //Si el high es menor que el low correjo
            if (errToleranceLow > errToleranceHigh)
            {
                // Swap so low is never above high; the sign tests below depend on that order.
                var temp = errToleranceLow; errToleranceLow = errToleranceHigh;
                errToleranceHigh = temp;
            }
            if (errToleranceLow < 0 && errToleranceHigh > 0)
            {
                // When the band spans zero, the error is divided by the limit on its own side, so
                // 1 means at that limit. For low -2 and high 4, errors 2 and -1 both give 0.5.
                return errValue > 0 ? errValue / errToleranceHigh : errValue / errToleranceLow;
            }
            else
            {
                double errOffest = 0;
                if (errToleranceLow > 0)
                {
                    errOffest = (errToleranceHigh + errToleranceLow) / 2;
                }
                else
                {
                    errOffest = (errToleranceLow + errToleranceHigh) / 2;
                }
                return errValue > errOffest ? (errValue - errOffest) / (errToleranceHigh - errOffest) : (errValue - errOffest) / (errToleranceLow - errOffest);
            }
        }
    }
}
