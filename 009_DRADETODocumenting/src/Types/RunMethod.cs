/*
 * Two run modes with implicit values, Manual 0 and Auto 1, so Manual is also the default.
 */
namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// 运行方式
    /// </summary>
    public enum RunMethod
    {
        [SelreFen.Application.Core.EnumDescription("DRADETO_TProcessMode_Manual")]
        Manual,

        [SelreFen.Application.Core.EnumDescription("DRADETO_TProcessMode_ Auto")]
        Auto
    }
}
