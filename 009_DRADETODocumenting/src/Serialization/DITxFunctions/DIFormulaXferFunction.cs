/*
 * Serializable form of a transfer function defined by input and output ranges, each with a formula
 * string. One constructor assembles it from parts and passes the function type to the base. The
 * other copies every field from a TFormulaXferFunction. ConvertToTXferFunction builds a new
 * TFormulaXferFunction from this object.
 */
using DRADETO.Documenting.Types;
using DRADETO.Documenting.TxFunctions;

namespace DRADETO.Documenting.Serialization.DITxFunctions
{
    [ProtoBuf.ProtoContractAttribute()]
    public class DIFormulaXferFunction : DIXferFunction
    {
        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public DIRange InputInfo { get; set; }

        /// <summary>
        /// Starting as an empty string keeps an unassigned formula from being null.
        /// </summary>
        private string _InputFormula = string.Empty;
        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public string InputFormula { get { return _InputFormula; } set { _InputFormula = value; } }

        [ProtoBuf.ProtoMemberAttribute(3, IsRequired = true)]
        public DIRange OutputInfo { get; set; }

        private string _OutputFormula = string.Empty;
        [ProtoBuf.ProtoMemberAttribute(4, IsRequired = true)]
        public string OutputFormula { get { return _OutputFormula; } set { _OutputFormula = value; } }

        public DIFormulaXferFunction() { }

        public DIFormulaXferFunction(XferFunType functionType, DIRange input, DIRange output, string inputFormula, string outputFormula)
            : base(functionType)
        {
            this.InputInfo = input;
            this.OutputInfo = output;
            this.InputFormula = inputFormula;
            this.OutputFormula = outputFormula;
        }

        /// <summary>
        /// This constructor does not chain to base(functionType). The base parameterless
        /// constructor runs first, and FunType is then assigned directly.
        /// </summary>
        public DIFormulaXferFunction(TFormulaXferFunction xferFunction)
        {
            this.FunType = xferFunction.FunType;
            this.InputInfo = xferFunction.InputInfo;
            this.OutputInfo = xferFunction.OutputInfo;
            this.InputFormula = xferFunction.InputFormula;
            this.OutputFormula = xferFunction.OutputFormula;
        }

        public override TXferFuncion ConvertToTXferFunction()
        {
            return new TFormulaXferFunction(this);
        }
    }
}
