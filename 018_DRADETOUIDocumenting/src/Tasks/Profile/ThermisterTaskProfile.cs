/*
 * Supplies the default thermistor test-task profile and the JSON path it is stored under in the
 * profiles folder. The static constructor creates the task\test folder before the type is first
 * used, and the instance constructor sets the inherited timing, stability and control defaults.
 */
using System.IO;

using DRADETO.Core;
using DRADETO.Module;
using DRADETO.Documenting.Types;



namespace DRADETO.UI.Documenting.Tasks.Profile
{
    public class ThermisterTaskProfile
        : TaskProfile
    {

        internal static readonly string FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.Thermistor);

        static ThermisterTaskProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles))) Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        public ThermisterTaskProfile()
        {
            this.Name = "TM_TEST-000";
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
        }

        /// <summary>
        /// Backing field for IsFirstCH1Group; the constructor sets it to true, and the property
        /// adds no other logic.
        /// </summary>
        bool _isFirstCH1Group;
        public bool IsFirstCH1Group
        {
            set { _isFirstCH1Group= value; }
            get { return _isFirstCH1Group; }
        }
    }
}
