/*
 * Work-flow modes numbered 0 to 2; NUpN1Down carries its display text N↑N-1↓ directly rather than
 * a DRADETO_ name.
 */
namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// 设备的工作流程方式
    /// </summary>
    public enum ProcessMode
    {
        [SelreFen.Application.Core.EnumDescription("DRADETO_ProcessMode_RoundTrip")]
        NUpNDown = 0,

        [SelreFen.Application.Core.EnumDescription("DRADETO_ProcessMode_OneWay")]
        NUp = 1,

        /// <summary>
        /// 上下两个为一组，测试 N 组
        /// </summary>
        [SelreFen.Application.Core.EnumDescription("N↑N-1↓")]
        NUpN1Down = 2
    }
}
