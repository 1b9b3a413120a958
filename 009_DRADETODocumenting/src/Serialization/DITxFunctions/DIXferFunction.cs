/*
 * Base of the serialized transfer functions. It keeps the function type under tag 50, and the
 * ProtoInclude tags 100 and 101 let stored data come back as the right subclass.
 */
using DRADETO.Documenting.TxFunctions;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DITxFunctions
{
    /// <summary>
    /// Serialized transfer function; the subclass tells which kind.
    /// </summary>
    [ProtoBuf.ProtoContract]
    [ProtoBuf.ProtoInclude(100, typeof(DIStandardXferFunction))]
    [ProtoBuf.ProtoInclude(101, typeof(DIFormulaXferFunction))]
    public abstract class DIXferFunction
    {
        [ProtoBuf.ProtoMember(50, IsRequired = true)]
        public XferFunType FunType { get; set; }

        protected DIXferFunction() { }

        protected DIXferFunction(XferFunType funType)
        {
            FunType = funType;
        }

        /// <summary>
        /// Each subclass rebuilds its own TXferFuncion from what it stored.
        /// </summary>
        public abstract TXferFuncion ConvertToTXferFunction();
    }
}
