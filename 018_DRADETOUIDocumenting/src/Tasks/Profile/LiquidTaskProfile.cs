/*
 * Sets up the default test task profile for liquid-in-glass thermometers. FILEPATH names a JSON
 * file after the instrument category in the profiles task\test folder, and the static constructor
 * creates that folder before the type is first used. The instance constructor fills in the run
 * defaults: stroke, repeats, readings, controller settings and stability criteria.
 */
using System.IO;

using DRADETO.Core;
using DRADETO.Resources;

using DRADETO.Documenting;
using DRADETO.Documenting.Serialization;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Runtime;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
    /// <summary>
    /// 液体温度计任务的信息类
    /// </summary>
    public class LiquidTaskProfile : TaskProfile
    {
        #region Constants

        /// <summary>
        /// 任务信息文件的文件名
        /// </summary>
        internal static readonly string FILEPATH = string.Format(@"{0}\task\test\{1}.json", FilePath.Profiles, InstrumentCategory.LiquidInGlassThermometer.ToString());

        #endregion Constants

        #region Constructors

        /// <summary>
        /// 静态构造函数，确保任务信息文件所在目录存在
        /// </summary>
        static LiquidTaskProfile()
        {
            // This is the folder part of FILEPATH. It is created once, when the type is first
            // used.
            string directory = string.Format(@"{0}\task\test", FilePath.Profiles);
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public LiquidTaskProfile()
        {
            // These are the defaults for a new task: one repeat, one reading with no interval, and
            // 60 for each of dwell time, stable time and device stable time. Both stability limits
            // are 0.5.
            Name = "LG_TEST-000";
            Stroke = ProcessMode.NUp;
            Repeat = 1;
            DwellTime = 60;
            ReadingTimes = 1;
            ReadingInterval = 0;
            ControllerRefType = 0;
            ControlOffset = 0.5;
            ControlSpeed = 20;
            StableTime = 60;
            Stability = 0.5;
            DeviceStableTime = 60;
            DeviceStability = 0.5;
        }

        #endregion Constructors
    }
}
