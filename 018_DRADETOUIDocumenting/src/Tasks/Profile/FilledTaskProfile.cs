/*
 * Holds test-task settings for filled-system thermometer runs: the inherited stroke, repeat,
 * dwell, reading, controller and stability values plus one flag about the first contact. The
 * static constructor places the file under task\test and names it after the same category as the
 * instrument profile, so both files share a name but sit in different folders.
 */
using System;
using System.IO;
using SelreFen.Conversion;
using SelreFen.IO.Profile;
using DRADETO.Core;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Documenting.Types;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
    /// <summary>
    /// 灌充氏温度表任务配置文件
    /// </summary>
    public class FilledTaskProfile : TaskProfile
    {
        /// <summary>
        /// 配置文件存储的路径
        /// </summary>
        internal static readonly String FILEPATH;

        private Boolean _isFirstContactCH1Group;

      
        static FilledTaskProfile()
        {
            // Resolves to "<Profiles>\task\test\FilledSystemThermometer.json"; the folder, not the
            // name, keeps it apart from the instrument profile file.
            FILEPATH = String.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.FilledSystemThermometer.ToString());
            if (!Directory.Exists(String.Format("{0}\\task\\test", FilePath.Profiles)))
                Directory.CreateDirectory(String.Format("{0}\\task\\test", FilePath.Profiles));
        }


        public FilledTaskProfile()
        {
            this.Name = "FT_TEST-000";

            this.Stroke = ProcessMode.NUp;
            this.Repeat = 1;
            this.DwellTime = 60;
            this.ReadingTimes = 1;
            this.ReadingInterval = 0;
           

            this.ControllerRefType = 0;
            // The controller defaults use a 0.5 offset and 0.5 stability with 60-second stable
            // times for both the controller and the device.
            this.ControlOffset = 0.5;
            this.ControlSpeed = 20;
            this.StableTime = 60;
            this.Stability = 0.5;

            this.DeviceStableTime = 60;
            this.DeviceStability = 0.5;

            // New tasks default to treating the first contact as the CH1-group one.
            this.IsFirstContactCH1Group = true;

           

        }

        /// <summary>
        /// 是否第一触点为常关触点
        /// </summary>
        public Boolean IsFirstContactCH1Group
        {
            get { return _isFirstContactCH1Group; }
            set { _isFirstContactCH1Group = value; }
        }

    }
}
