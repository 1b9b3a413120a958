using DRADETO.Documenting.Serialization.DITxFunctions;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.TxFunctions
{
    /// <summary>
    /// A transfer function: the output an instrument should give for an input, and back.
    /// </summary>
    public abstract class TXferFuncion
    {
        public XferFunType FunType { get; set; }

        public TRange InputInfo { get; set; }

        public TRange OutputInfo { get; set; }

        protected TXferFuncion(XferFunType funType, TRange inputInfo, TRange outputInfo)
        {
            FunType = funType;
            InputInfo = inputInfo;
            OutputInfo = outputInfo;
        }

        /// <summary>
        /// The output for the input.
        /// </summary>
        public abstract double GetOutput(double input);

        /// <summary>
        /// The input that gives the output.
        /// </summary>
        public abstract double GetInput(double output);

        protected abstract DIXferFunction ConvertToDIXferFunction();

        public static implicit operator DIXferFunction(TXferFuncion function)
        {
            return function == null ? null : function.ConvertToDIXferFunction();
        }

        public static implicit operator TXferFuncion(DIXferFunction diFunction)
        {
            return diFunction == null ? null : diFunction.ConvertToTXferFunction();
        }
    }
}
