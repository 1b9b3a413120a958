/*
 * UP and DOWN follow Unkown at -1, so UP is 0, DOWN is 1.
 */
namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// 过程方向
    /// </summary>
    public enum ProcessDirection
    {
        Unkown = -1,
        UP,
        DOWN
    }
}
