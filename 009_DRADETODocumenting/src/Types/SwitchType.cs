/*
 * Switch contact types; None has no written value or description, so it follows NC as 2.
 */
namespace DRADETO.Documenting.Types
{
    public enum SwitchType
    {
        [SelreFen.Application.Core.EnumDescription("DRADETO_SwitchTypes_NO")]
        NO = 0,

        [SelreFen.Application.Core.EnumDescription("DRADETO_SwitchTypes_NC")]
        NC = 1,

        None
    }
}
