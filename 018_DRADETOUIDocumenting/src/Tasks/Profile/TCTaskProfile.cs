/*
 * Sets up a task profile: the static constructor makes sure the task\test folder under
 * FilePath.Profiles exists and fixes the default JSON path from the TC category name, and the
 * instance constructor gives the inherited settings their starting values plus IsFirstCH1Group.
 */
using System.IO;
using DRADETO.Core;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Tasks.Profile;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
    /// <summary>
    /// 温度巡检仪任务
    /// </summary>
    public class TCTaskProfile : TaskProfile
    {
        /// <summary>
        /// 默认交互文件路径
        /// </summary>
        internal static readonly string FILEPATH;

        /// <summary>
        /// Runs once before the type is first used, so the folder exists before anything writes to
        /// FILEPATH, which comes out as FilePath.Profiles\task\test\TC.json.
        /// </summary>
        static TCTaskProfile()
        {
            if(!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
            FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.TC.ToString());
        }

        public TCTaskProfile()
        {
            Name = "TC_TEST-000";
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
            IsFirstCH1Group = true;
        }

        bool _isFirstCH1Group;
        public bool IsFirstCH1Group
        {
            get { return _isFirstCH1Group; }
            set { _isFirstCH1Group = value; }
        }
    }
}
