/*
 * Lists the input/output kinds, each fixed to an explicit number: None 0, Electrical 10,
 * Temperature 20.
 */
namespace DRADETO.Documenting.Types
{
    public enum IOType
    {
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_IOType_None")]
        None = 0,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_IOType_Electricity")]
        Electrical = 10,
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_IOType_Temperature")]
        Temperature = 20
    }
}
