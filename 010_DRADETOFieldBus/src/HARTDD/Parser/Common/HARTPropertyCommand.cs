/*
 * A HARTCommand with an empty name, a zero second base argument and empty request, reply and
 * response-code lists, whose only content is its operation and the PropertyParam it acts on.
 */
using System.Collections.Generic;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HARTDD.Parser;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class HARTPropertyCommand : HARTCommand
    {

        private PropertyParam propertyParam;

        public HARTPropertyCommand(OperationTypes opera, PropertyParam property)
            : base(string.Empty, 0, opera, 
            LogicTypes.HardInstruction, 
                   new List<DataItem>(),
                   new List<DataItem>(),
                   new List<ResponseCode>())
        {
            this.propertyParam = property;
        }

        public PropertyParam PropertyParam { get { return propertyParam; } }

        /// <summary>
        /// The same operation on the clone's property value.
        /// </summary>
        internal override HARTCommand ForClone(Param original, Param clone)
        {
            // clone must be a PropertyParam, otherwise the cast throws InvalidCastException;
            // original is not used.
            return new HARTPropertyCommand(Operation, (PropertyParam)clone);
        }

    }
}
