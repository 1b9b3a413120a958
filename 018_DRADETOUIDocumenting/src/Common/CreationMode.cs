using DRADETO.Documenting;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Common
{

    /// <summary>
    /// How a task is opened. No numbers are assigned, so values follow declaration order and
    /// inserting a member renumbers the later ones.
    /// </summary>
    public enum CreationMode
    {
        /// <summary>
        /// 创建
        /// </summary>
        New,
        /// <summary>
        /// 复制
        /// </summary>
        Copy,
        /// <summary>
        /// 新建/修改
        /// </summary>
        Edit,
        /// <summary>
        /// 任务中修改
        /// </summary>
        TaskEdit,
        /// <summary>
        /// 执行任务
        /// </summary>
        Execute,
        /// <summary>
        /// 上次中断   
        /// </summary>
        Continue
    }
}
