/*
 * Names four kinds of maximum error with no values written, so they number 0 to 3 in declaration
 * order and reordering them changes their integers.
 */
namespace DRADETO.Documenting.Types
{
    public enum MaxErrorType
    {
        [SelreFen.Application.Core.EnumDescription("DRADETO_MaxError_Indication")]
        IndicationError,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Result_MaxHysteresis")]
        MaxHysteresis,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Result_ZeroError")]
        ZeroError,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_Result_SpanError")]
        SpanError
    }
}
