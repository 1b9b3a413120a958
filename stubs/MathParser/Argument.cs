// Replacement of the public library org.mariuszgromada.math.mxparser (no registry here serves it):
// Argument, a named value an expression refers to.
namespace org.mariuszgromada.math.mxparser
{
    /// <summary>
    /// A named value (e.g. A or B) whose current value an expression uses when calculated.
    /// </summary>
    public class Argument : PrimitiveElement
    {
        private double value;

        public Argument(string argumentName, double argumentValue)
        {
            Name = argumentName;
            value = argumentValue;
        }

        /// <summary>
        /// Name of the argument in the expression text.
        /// </summary>
        public string Name { get; private set; }

        public void setArgumentValue(double argumentValue)
        {
            value = argumentValue;
        }

        public double getArgumentValue()
        {
            return value;
        }
    }
}
