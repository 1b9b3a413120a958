/*
 * Lists the kinds of result-management form: a general view without instruments, an instrument
 * view, and a task-routine view.
 */
using DRADETO.Documenting;
using DRADETO.Documenting.Runtime;
using DRADETO.Module.Electric;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using DRADETO.UI.Documenting.Datas;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Documenting.Results
{
    /// <summary>
    /// No explicit values are given, so Normal is 0 and is the default for an unset field.
    /// </summary>
    public enum ResultMgrFormType
    {
        /// <summary>
        /// 一般的界面，没有显示仪表
        /// </summary>
        Normal,
        /// <summary>
        /// 仪表
        /// </summary>
        Instrument,
        /// <summary>
        /// 任务例程
        /// </summary>
        Task
    }
}
