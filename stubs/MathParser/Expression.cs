// Replacement of the public library org.mariuszgromada.math.mxparser (no registry here serves it):
// Expression, an arithmetic formula over named arguments: numbers, the arguments, + - * / ^,
// unary minus, brackets and the functions abs(x) and sqrt(x). Enough for the channel function
// Func(A,B) of the program (e.g. "A-B", "(A+B)/2").
using System;
using System.Collections.Generic;
using System.Globalization;
using org.mariuszgromada.math.mxparser.parsertokens;

namespace org.mariuszgromada.math.mxparser
{
    /// <summary>
    /// An arithmetic expression over arguments, split into tokens and calculated with the
    /// arguments' current values.
    /// </summary>
    public class Expression
    {
        private readonly string text;
        private readonly Dictionary<string, Argument> arguments = new Dictionary<string, Argument>(StringComparer.Ordinal);

        public Expression(string expressionString, params PrimitiveElement[] elements)
        {
            text = expressionString ?? string.Empty;
            foreach (PrimitiveElement element in elements)
            {
                Argument argument = element as Argument;
                if (argument != null) arguments[argument.Name] = argument;
            }
        }

        public void addArguments(params Argument[] args)
        {
            foreach (Argument argument in args)
                arguments[argument.Name] = argument;
        }

        /// <summary>
        /// True when the text is a well-formed expression over known arguments and functions.
        /// </summary>
        public bool checkSyntax()
        {
            try
            {
                List<Token> tokens = Tokenize(text);
                if (tokens.Count == 0) return false;
                new Evaluator(tokens, arguments).Run();
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// The tokens of the expression text.
        /// </summary>
        public List<Token> getInitialTokens()
        {
            try
            {
                return Tokenize(text);
            }
            catch (FormatException)
            {
                return new List<Token>();
            }
        }

        /// <summary>
        /// The value of the given tokens of this expression with the arguments' current values
        /// (NaN when they are not well formed).
        /// </summary>
        public double calculate(List<Token> tokens)
        {
            try
            {
                return new Evaluator(tokens, arguments).Run();
            }
            catch (FormatException)
            {
                return double.NaN;
            }
        }

        private static List<Token> Tokenize(string s)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (char.IsDigit(c) || c == '.')
                {
                    int start = i;
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < s.Length && (s[i] == 'e' || s[i] == 'E')
                        && i + 1 < s.Length && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < s.Length && char.IsDigit(s[i + 2]))))
                    {
                        i += 2;
                        while (i < s.Length && char.IsDigit(s[i])) i++;
                    }
                    string number = s.Substring(start, i - start);
                    double value;
                    if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        throw new FormatException(number);
                    tokens.Add(new Token() { tokenStr = number, tokenValue = value, isNumber = true });
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                    tokens.Add(new Token() { tokenStr = s.Substring(start, i - start) });
                }
                else if ("+-*/^(),".IndexOf(c) >= 0)
                {
                    tokens.Add(new Token() { tokenStr = c.ToString() });
                    i++;
                }
                else
                {
                    throw new FormatException(c.ToString());
                }
            }
            return tokens;
        }

        /// <summary>
        /// Recursive-descent calculation of a token list.
        /// </summary>
        private class Evaluator
        {
            private readonly List<Token> tokens;
            private readonly Dictionary<string, Argument> arguments;
            private int pos;

            public Evaluator(List<Token> tokens, Dictionary<string, Argument> arguments)
            {
                this.tokens = tokens;
                this.arguments = arguments;
            }

            public double Run()
            {
                double value = Sum();
                if (pos != tokens.Count) throw new FormatException("end");
                return value;
            }

            private bool Accept(string s)
            {
                if (pos < tokens.Count && !tokens[pos].isNumber && tokens[pos].tokenStr == s)
                {
                    pos++;
                    return true;
                }
                return false;
            }

            private double Sum()
            {
                double value = Product();
                while (true)
                {
                    if (Accept("+")) value += Product();
                    else if (Accept("-")) value -= Product();
                    else return value;
                }
            }

            private double Product()
            {
                double value = Unary();
                while (true)
                {
                    if (Accept("*")) value *= Unary();
                    else if (Accept("/")) value /= Unary();
                    else return value;
                }
            }

            private double Unary()
            {
                if (Accept("-")) return -Unary();
                if (Accept("+")) return Unary();
                return Power();
            }

            private double Power()
            {
                double value = Primary();
                if (Accept("^")) return Math.Pow(value, Unary());
                return value;
            }

            private double Primary()
            {
                if (pos >= tokens.Count) throw new FormatException("missing operand");
                Token t = tokens[pos++];
                if (t.isNumber) return t.tokenValue;
                if (t.tokenStr == "(")
                {
                    double value = Sum();
                    if (!Accept(")")) throw new FormatException(")");
                    return value;
                }
                Argument argument;
                if (arguments.TryGetValue(t.tokenStr, out argument)) return argument.getArgumentValue();
                if (t.tokenStr == "abs" || t.tokenStr == "sqrt")
                {
                    if (!Accept("(")) throw new FormatException("(");
                    double x = Sum();
                    if (!Accept(")")) throw new FormatException(")");
                    return t.tokenStr == "abs" ? Math.Abs(x) : Math.Sqrt(x);
                }
                // Any other name fails here. So checkSyntax gives false, and calculate gives NaN,
                // for functions and constants the mXparser library knows, such as sin, ln or pi.
                throw new FormatException(t.tokenStr);
            }
        }
    }
}
