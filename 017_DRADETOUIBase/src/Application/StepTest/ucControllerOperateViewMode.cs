/*
 * Selects which controller view layout applies: none, standard or simple.
 */
namespace DRADETO.UI.Base.Application.StepTest
{
    /// <summary>
    /// 控制器视图模式
    /// </summary>
    internal enum ucControllerOperateViewMode
    { 
        None = 0,
        Standard = 1,
        Simple = 2,
    }
}
