/*
 * Keeps an input formula and an output formula as text, but computes values with a linear mapping
 * between the same two ranges. Both directions go to an internal standard function built as
 * Linear, so the formulas never change what GetOutput or GetInput return. Serialization goes
 * through DIFormulaXferFunction in both directions.
 */
using System;
using DRADETO.Documenting.Serialization.DITxFunctions;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.TxFunctions
{
    /// <summary>
    /// A transfer function whose formulas are kept as text for the record; values are mapped
    /// linearly between the input and output ranges.
    /// </summary>
    public class TFormulaXferFunction : TXferFuncion
    {
        public string InputFormula { get; set; }

        public string OutputFormula { get; set; }

        /// <summary>
        /// Always Linear over the ranges given at construction, so later changes to FunType on this
        /// object do not reach it.
        /// </summary>
        private readonly TStandardXferFunction _linear;

        public TFormulaXferFunction(TRange inputInfo, TRange outputInfo, string inputFormula, string outputFormula)
            : base(XferFunType.Formula, inputInfo, outputInfo)
        {
            // Null formulas become empty strings, so the properties start out non-null.
            InputFormula = inputFormula ?? string.Empty;
            OutputFormula = outputFormula ?? string.Empty;
            _linear = new TStandardXferFunction(XferFunType.Linear, inputInfo, outputInfo);
        }

        public TFormulaXferFunction(DIFormulaXferFunction diFunction)
            : this(diFunction.InputInfo, diFunction.OutputInfo, diFunction.InputFormula, diFunction.OutputFormula)
        {
            FunType = diFunction.FunType;
        }

        public override double GetOutput(double input)
        {
            return _linear.GetOutput(input);
        }

        public override double GetInput(double output)
        {
            return _linear.GetInput(output);
        }

        protected override DIXferFunction ConvertToDIXferFunction()
        {
            return new DIFormulaXferFunction(this);
        }
    }
}
