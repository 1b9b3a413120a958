/*
 * Defines default settings for the Switch test task profile, saved as a JSON file at FILEPATH. The
 * static constructor creates the test folder on first use of the type, and the instance
 * constructor sets the inherited stroke, timing and stability values plus IsFirstCH1Group.
 */
using DRADETO.Core;
using DRADETO.Documenting;
using DRADETO.Documenting.Types;
using System.IO;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
    /// <summary>
    /// 开关测试原始记录配置类
    /// </summary>
    public class SwitchTaskProfile : TaskProfile
    {
        internal static readonly string FILEPATH = $"{FilePath.Profiles}\\task\\test\\{InstrumentCategory.Switch.ToString()}.json";

        private bool _isFirstCH1Group;

        static SwitchTaskProfile()
        {
            if (!Directory.Exists($"{FilePath.Profiles}\\task\\test")) Directory.CreateDirectory($"{FilePath.Profiles}\\task\\test");
        }

        public SwitchTaskProfile()
        {
            // DwellTime, StableTime and DeviceStableTime all start at 60, and Stability and
            // DeviceStability at 0.5, so controller and device use the same thresholds by default.
            this.Name = "SW_TEST-000";
            this.Stroke = ProcessMode.NUpNDown;
            this.Repeat = 1;
            this.DwellTime = 60;
            this.ReadingTimes = 1;
            this.ReadingInterval = 0;
            this.ControllerRefType = 0;
            this.ControlOffset = 0.5;
            this.ControlSpeed = 20;
            this.StableTime = 60;
            this.Stability = 0.5;

            this.DeviceStableTime = 60;
            this.DeviceStability = 0.5;
            this.IsFirstCH1Group = true;
        }

        /// <summary>
        /// 是否优先从CH1设定
        /// </summary>
        public bool IsFirstCH1Group { get => _isFirstCH1Group; set => _isFirstCH1Group = value; }


    }
}
