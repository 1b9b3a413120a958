/*
 * Stores a standard transfer function in protobuf form, as its input and output ranges plus the
 * function type kept by the base class. ConvertToTXferFunction rebuilds a TStandardXferFunction
 * from it.
 */
using DRADETO.Documenting.TxFunctions;

namespace DRADETO.Documenting.Serialization.DITxFunctions
{
    /// <summary>
    /// Serialized standard transfer function with its ranges.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIStandardXferFunction : DIXferFunction
    {
        [ProtoBuf.ProtoMember(1)]
        public DIRange InputInfo { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public DIRange OutputInfo { get; set; }

        public DIStandardXferFunction() { }

        /// <summary>
        /// The function's ranges are converted to DIRange objects as they are assigned, and FunType
        /// goes to the base constructor.
        /// </summary>
        public DIStandardXferFunction(TStandardXferFunction function)
            : base(function.FunType)
        {
            InputInfo = function.InputInfo;
            OutputInfo = function.OutputInfo;
        }

        public override TXferFuncion ConvertToTXferFunction()
        {
            return new TStandardXferFunction(this);
        }
    }
}
