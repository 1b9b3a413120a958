/*
 * Sets up the transmitter task profile. The static constructor creates the task\test folder under
 * FilePath.Profiles if it is missing and fixes the default JSON path from the category name. The
 * instance constructor gives the inherited settings their starting values, plus a voltage type and
 * IsFirstCH1Group.
 */
using System.IO;
using DRADETO.Core;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Tasks.Profile;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
    /// <summary>
    /// 变送器测试任务
    /// </summary>
    public class TransmitterTaskProfile : TaskProfile
    {
        /// <summary>
        /// 默认交互文件路径
        /// </summary>
        internal static readonly string FILEPATH;

        /// <summary>
        /// Runs once before the type is first used, so the path comes out as
        /// FilePath.Profiles\task\test\Transmitter.json and its folder already exists.
        /// </summary>
        static TransmitterTaskProfile()
        {
            if(!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
            FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.Transmitter.ToString());
        }

        public TransmitterTaskProfile()
        {
            Name = "TT_TEST-000";
            Stroke = ProcessMode.NUp;
            Repeat = 1;
            DwellTime = 60;
            ReadingTimes = 1;
            ReadingInterval = 0;
            ControllerRefType = 0;
            ControlOffset = 0.5d;
            ControlSpeed = 20;
            StableTime = 60;
            Stability = 0.5;
            DeviceStableTime = 60;
            DeviceStability = 0.5;
            // Every new profile starts with Voltage12; change it here to change what new profiles
            // default to.
            VoltageType = VoltageType.Voltage12;
            IsFirstCH1Group = true;
        }

        VoltageType _voltageType;
        public VoltageType VoltageType
        {
            get { return _voltageType; }
            set { _voltageType = value; }
        }

        bool _isFirstCH1Group;
        public bool IsFirstCH1Group
        {
            get { return _isFirstCH1Group; }
            set { _isFirstCH1Group = value; }
        }
    }
}
