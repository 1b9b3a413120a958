/*
 * Two result states, AsFound 0 and AsLeft 1, each carrying a description string.
 */
namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// 结果状态
    /// </summary>
    public enum TResultType
    {
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_AsFound")]
        AsFound = 0,

        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_AsLeft")]
        AsLeft = 1
    }
}
