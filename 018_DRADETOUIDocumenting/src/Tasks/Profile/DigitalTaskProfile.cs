/*
 * Holds the default settings for a digital thermometer test task and the path of the JSON file
 * they are saved to. The path is built from the profiles folder and the DigitalThermometer
 * category name. The static constructor creates the task\test folder once, before the type is
 * first used.
 */
using System.IO;

using SelreFen.IO;
using DRADETO.Core;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
    public class DigitalTaskProfile : TaskProfile
    {
        //文件保存目录文件名称
        static internal readonly string FILEPATH = string.Format(@"{0}\task\test\{1}.json", FilePath.Profiles, InstrumentCategory.DigitalThermometer);
        static DigitalTaskProfile()
        {
            //创建存放配置文件夹
            if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles))) Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        /// <summary>
        /// A new profile defaults to one repeat and one reading per point, 60 for the dwell and
        /// stable times, and 0.5 for the stability limits and control offset. The voltage type
        /// defaults to Voltage30.
        /// </summary>
        public DigitalTaskProfile()
        {
            this.Name = "DT_TEST-000";
            this.Stroke = ProcessMode.NUp;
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
            this.VoltageType = VoltageType.Voltage30;
        }

        private VoltageType _voltageType;
        public VoltageType VoltageType
        {
            get { return _voltageType; }
            set { _voltageType = value; }
        }

        private bool _isFirstCH1Group;
        public bool IsFirstCH1Group
        {
            get { return _isFirstCH1Group; }
            set { _isFirstCH1Group = value; }
        }
    }
}
