/*
 * Sets up the default settings for a surface thermometer test task. The static constructor builds
 * the path of the JSON profile under the profiles folder's task\test subfolder and creates that
 * folder if it is absent. The instance constructor fills in default process and control values.
 */
using DRADETO.Core;
using System.IO;
using DRADETO.Documenting.Types;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
	/// <summary>
	/// 试验模块配置
	/// </summary>
	public class SurfaceTaskProfile :TaskProfile
	{
		internal static readonly string FILEPATH;
		static SurfaceTaskProfile()
		{
			FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.SurfaceThermometer.ToString()); 
			// This runs once, before the type is first used, so the folder exists before any code
			// works with FILEPATH.
			if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
				Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
		}
		public SurfaceTaskProfile()
		{
            this.Name = "ST_TEST-000";
            this.Stroke = ProcessMode.NUpNDown;
            this.Repeat = 1;
			this.DwellTime = 60;
			this.ReadingTimes = 1;
			this.ReadingInterval = 0;

			ControllerRefType = ControlVariableType.Current;
			ControlOffset = 0.5;
            ControlSpeed = 20;
            StableTime = 60;
            Stability = 0.5;
            DeviceStableTime = 60;
            DeviceStability = 0.5;
		}
	}
}
