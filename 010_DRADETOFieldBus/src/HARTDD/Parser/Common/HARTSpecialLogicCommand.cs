/*
 * Passes its name, operation, logic type, request and reply items and response codes straight to
 * HARTCommand, with 0 as the second argument.
 */
using System.Collections.Generic;
using DRADETO.FieldBus.HART;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class HARTSpecialLogicCommand : HARTCommand
    {
        public HARTSpecialLogicCommand(string name, OperationTypes opera, LogicTypes logictype, List<DataItem> req, List<DataItem> reply, List<ResponseCode> rescodes)
            : base(name, 0, opera, logictype, req, reply, rescodes)
        {
        
        }
    }
}
