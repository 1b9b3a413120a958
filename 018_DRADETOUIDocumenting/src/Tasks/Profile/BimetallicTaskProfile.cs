/*
 * Defines the task profile for bimetallic thermometer tests. The constructor fills the settings
 * inherited from TaskProfile with default values and adds one flag, IsFirstContactCH1Group, which
 * starts as true. A static path points to a JSON file named after the instrument category in the
 * profiles' task\test folder, and the static constructor creates that folder if it is missing.
 */
using DRADETO.Core;
using DRADETO.Documenting.Types;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
    public class BimetallicTaskProfile : TaskProfile
    {
        // json文件位置
        internal static readonly string FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.BimetallicThermometer);

        // 是否为首个连接通道(DRADETO-2000A)
        private bool _isFirstContactCH1Group = false;

        //----------------------------------------------------------------------
        // static
        //----------------------------------------------------------------------

        static BimetallicTaskProfile()
        {
            // Runs once, before the first instance is built or a static member is used, so the
            // folder that FILEPATH points into exists by then.
            if (!System.IO.Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
                System.IO.Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        public BimetallicTaskProfile()
        {
            Name = "BT_TEST-000";
            Stroke = ProcessMode.NUp;	// 默认降序
            Repeat = 1;						// 默认仅一次
            DwellTime = 60;					// 默认停留时间一分钟
            ReadingTimes = 1;				// 读数次数仅一次
            ReadingInterval = 0;			// 读数间隔默认为0
            
            // 默认INT为控温通道
            ControllerRefType = 0;

            // 偏差
            ControlOffset = 0.5;

            // 采样速率
            ControlSpeed = 20;

            // 稳定持续时间
            StableTime = 60;

            // 稳定度
            Stability = 0.5;

            // 设备稳定度持续时间
            DeviceStableTime = 60;

            // 设备稳定度
            DeviceStability = 0.5;

            // Goes through the property, so the flag becomes true for every new profile even
            // though the field starts as false.
            IsFirstContactCH1Group = true;
        }

        /// <summary>
        /// 是否为首个连接通道(DRADETO-2000A)
        /// </summary>
        public bool IsFirstContactCH1Group
        {
            get
            {
                return _isFirstContactCH1Group;
            }
            set
            {
                _isFirstContactCH1Group = value;
            }
        }
    }
}
