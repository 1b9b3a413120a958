/*
 * Holds a global switch and a table of verdicts by code that let the voltage checks report an
 * error or a pass regardless of the real readings. A code missing from the table counts as no
 * error, and setting a code again replaces its earlier value.
 */
using System.Collections.Generic;

namespace DRADETO.Diagnosis
{
    /// <summary>
    /// 虚拟诊断管理类
    /// </summary>
    public class VirtualDiagnosisManager
    {
        /// <summary>
        /// 虚拟诊断是否开启
        /// </summary>
        public static bool IsVirtualStateOn = false;
        /// <summary>
        /// 已经设定好状态的诊断项
        /// </summary>
        public static Dictionary<int, bool> SettledItemDic = new Dictionary<int, bool>();

        /// <summary>
        /// 指定异常码是否被设定为有异常
        /// </summary>
        public static bool IsVirtualError(int exceptionCode)
        {
            if (SettledItemDic.ContainsKey(exceptionCode))
            {
                return SettledItemDic[exceptionCode];
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 设置诊断项状态
        /// </summary>
        public static void SetItemState(int exceptionCode,bool isError)
        {
            // A code is added on first use, so any code can be set, including codes that no check
            // reads.
            if (SettledItemDic.ContainsKey(exceptionCode))
            {
                SettledItemDic[exceptionCode] = isError;
            }
            else
            {
                SettledItemDic.Add(exceptionCode, isError);
            }
        }
    }
}
