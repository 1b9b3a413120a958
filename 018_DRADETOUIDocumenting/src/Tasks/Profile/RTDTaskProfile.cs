/*
 * Supplies the default parameters for RTD test tasks. The constructor fills in the TaskProfile
 * settings, and the class adds one flag of its own, IsFirstCH1Group.
 */
using Newtonsoft.Json;
using DRADETO.Documenting.Types;
using DRADETO.Core;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
    public class RTDTaskProfile : TaskProfile
    {
        /// <summary>
        /// The file name comes from the string form of InstrumentCategory.RTD, inside the task\test
        /// folder that the static constructor creates.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, DRADETO.Documenting.Types.InstrumentCategory.RTD.ToString());

        static RTDTaskProfile()
        {
            if(!System.IO.Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
                System.IO.Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        /// <summary>
        /// The base constructor runs first, so these assignments replace any values it set.
        /// </summary>
        public RTDTaskProfile() : base()
        {
            Name = "RTD_TEST-000";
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
            IsFirstCH1Group =true;
        }
        /// <summary>
        /// The field itself starts as false; only the constructor makes new profiles start as true.
        /// </summary>
        private bool _isFirstCH1Group;

        public bool IsFirstCH1Group
        {
            get { return _isFirstCH1Group; }
            set { _isFirstCH1Group = value; }
        }

    }
}
