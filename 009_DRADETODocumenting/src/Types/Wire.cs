/*
 * Each member's value equals its wire count, so a count of 3 casts straight to Three; no member
 * has value 0.
 */
namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// RTD 电阻接线类型
    /// </summary>
    public enum Wire
    {
        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_TwoWires")]
        Two = 2,

        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_ThreeWires")]
        Three = 3,

        [SelreFen.Application.Core.EnumDescription("DRADETO_Task_FourWires")]
        Four = 4
    }
}
