using DRADETO.Documenting;
using SelreFen.Application.Core;
using System.Runtime.CompilerServices;
using DRADETO.Module.Electric;
using DRADETO.UI.Documenting.Common;
using System.Windows.Forms;

namespace DRADETO.UI.Documenting.Datas
{
    /// <summary>
    /// 文档结果查找类型
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// 设备名称
        /// </summary>
        [EnumDescription("DRADETO_Task_Instrument_Name")]
        DeviceName = 1,
        /// <summary>
        /// 设备类型
        /// </summary>
        [EnumDescription("DRADETO_Task_Instrument_Category")]
        DeviceCategory = 2,
        /// <summary>
        /// 任务名称
        /// </summary>
        [EnumDescription("DRADETO_Task_TestName")]
        TaskName = 3,
        /// <summary>
        /// 结果类型
        /// </summary>
        [EnumDescription("DRADETO_Task_ResultType")]
        ResultType = 4,
        /// <summary>
        /// 设备号
        /// </summary>
        [EnumDescription("DRADETO_Task_Instrument_SN")]
        DeviceSN = 5,
        /// <summary>
        /// 操作人员
        /// </summary>
        [EnumDescription("DRADETO_Task_Operator")]
        Operator = 6,
        /// <summary>
        /// 是否合格
        /// </summary>
        [EnumDescription("DRADETO_Task_Passed")]
        IsPass = 7,
        /// <summary>
        /// 执行日期
        /// </summary>
        [EnumDescription("DRADETO_Task_ExecDateTime")]
        ExecuteTime = 8
    }
}
