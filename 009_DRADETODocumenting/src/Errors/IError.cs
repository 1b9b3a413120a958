using SelreFen.Application.Core;

namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// Judges a test point: the error of the unit under test's value against its tolerance.
    /// </summary>
    public interface IError
    {
        /// <summary>
        /// The error at a point with the setpoint, the reference (input) value and the unit under
        /// test's (output) value.
        /// </summary>
        ErrorResult CalculateError(TValue setValue, TValue input, TValue output);
    }
}
