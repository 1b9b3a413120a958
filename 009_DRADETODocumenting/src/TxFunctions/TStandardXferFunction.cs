/*
 * Maps a value between an input range and an output range in three steps: it normalizes the value
 * to a fraction of span, applies a power chosen by FunType, and scales the result back. GetInput
 * uses the reciprocal exponent, so the two methods invert each other.
 */
using System;
using DRADETO.Documenting.Serialization.DITxFunctions;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.TxFunctions
{
    /// <summary>
    /// The standard transfer functions between the input and output ranges: the output fraction
    /// of span is the input fraction x (Linear), its square root, square, x^1.5 or x^2.5.
    /// </summary>
    public class TStandardXferFunction : TXferFuncion
    {
        public TStandardXferFunction(XferFunType funType, TRange inputInfo, TRange outputInfo)
            : base(funType, inputInfo, outputInfo)
        {
        }

        internal TStandardXferFunction(DIStandardXferFunction diFunction)
            : this(diFunction.FunType, diFunction.InputInfo, diFunction.OutputInfo)
        {
        }

        /// <summary>
        /// Every type outside the four power cases maps to 1, Linear included.
        /// </summary>
        private double Exponent
        {
            get
            {
                switch (FunType)
                {
                    case XferFunType.SquareRoot: return 0.5;
                    case XferFunType.Square: return 2;
                    case XferFunType.Pow3SquareRoot: return 1.5;
                    case XferFunType.Pow5SquareRoot: return 2.5;
                    default: return 1;
                }
            }
        }

        public override double GetOutput(double input)
        {
            double x = (input - InputInfo.Lrv.Value) / InputInfo.Span;
            // The sign is taken off before the power and put back after it, so fractions below
            // zero stay negative; for example, x = -0.25 with Square gives -0.0625. An exponent of
            // 1 skips Math.Pow.
            double y = Exponent == 1 ? x : Math.Sign(x) * Math.Pow(Math.Abs(x), Exponent);
            return OutputInfo.Lrv.Value + y * OutputInfo.Span;
        }

        public override double GetInput(double output)
        {
            double y = (output - OutputInfo.Lrv.Value) / OutputInfo.Span;
            // Example: input range 0..100, output range 4..20, SquareRoot. Output 12 gives y = 0.5
            // and x = 0.5^2 = 0.25, so the input is 25, and GetOutput(25) maps back to 12.
            double x = Exponent == 1 ? y : Math.Sign(y) * Math.Pow(Math.Abs(y), 1 / Exponent);
            return InputInfo.Lrv.Value + x * InputInfo.Span;
        }

        protected override DIXferFunction ConvertToDIXferFunction()
        {
            return new DIStandardXferFunction(this);
        }
    }
}
