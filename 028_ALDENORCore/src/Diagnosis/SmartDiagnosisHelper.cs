using SelreFen.OS;

namespace DRADETO.Core.Diagnosis
{
    /// <summary>
    /// 智能诊断辅助类
    /// </summary>
    public class SmartDiagnosisHelper
    {
        /// <summary>
        /// 系统的配置状态存储文件
        /// </summary>
        public static string SelfDiagnosisDataPath = string.Format("{0}\\Profiles\\SmartDiagnosisDatas\\StatesOfSystem.dat", Utility.StartupPath);

        /// <summary>
        ///  系统诊断参数配置文件
        /// </summary>
        public static string DiagnosisParamsPath = string.Format("{0}\\Profiles\\SmartDiagnosisDatas\\Configs\\DiagnosisParams.config", Utility.StartupPath);
    }
}
