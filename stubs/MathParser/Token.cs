// Replacement of the public library org.mariuszgromada.math.mxparser (no registry here serves it):
// Token, one lexical element of an expression (number, name, operator, bracket, comma).
namespace org.mariuszgromada.math.mxparser.parsertokens
{
    /// <summary>
    /// One element of an expression text.
    /// </summary>
    public class Token
    {
        /// <summary>
        /// The text of the token.
        /// </summary>
        public string tokenStr;

        /// <summary>
        /// The value of a number token.
        /// </summary>
        public double tokenValue;

        /// <summary>
        /// True for a number token.
        /// </summary>
        public bool isNumber;
    }
}
