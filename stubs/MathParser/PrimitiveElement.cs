// Replacement of the public library org.mariuszgromada.math.mxparser (no registry here serves it):
// PrimitiveElement, the base of the elements (arguments) an expression is built with.
namespace org.mariuszgromada.math.mxparser
{
    /// <summary>
    /// An element an expression can be given (here: arguments).
    /// </summary>
    public class PrimitiveElement
    {
    }
}
