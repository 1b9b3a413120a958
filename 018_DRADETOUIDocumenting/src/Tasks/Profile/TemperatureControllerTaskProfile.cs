/*
 * Sets the default test-run settings for temperature controller checks, inherited from
 * TaskProfile. It adds one flag saying whether the first channel group holds first-contact points.
 * Its JSON file sits under the profiles task\test folder, which the static constructor creates if
 * needed.
 */
using DRADETO.Core;
using DRADETO.Documenting.Types;
using System.IO;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
	/// <summary>
	/// 温度控制器校验作业测试配置
	/// </summary>
	public class TemperatureControllerTaskProfile : TaskProfile
	{
		internal static readonly string FILEPATH = string.Format("{0}\\task\\test\\{1}.json",
			FilePath.Profiles, InstrumentCategory.TC);

		static TemperatureControllerTaskProfile()
		{
			if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
				Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
		}

		public TemperatureControllerTaskProfile()
		{
			base.Name = "TIC_TEST-000";
			base.Stroke = ProcessMode.NUp;
			base.Repeat = 1;
			base.DwellTime = 60;
			base.ReadingTimes = 1;
			base.ReadingInterval = 0;
			base.ControllerRefType = 0;
			base.ControlOffset = 0.5;
			base.ControlSpeed = 20.0;
			base.StableTime = 60;
			base.Stability = 0.5;
			base.DeviceStableTime = 60;
			base.DeviceStability = 0.5;
			// Defaults to true, so points in the first channel group count as first-contact points
			// unless this is changed.
			this.IsFirstContactCH1Group = true;
		}

		private bool _isFirstContactCH1Group;

		/// <summary>
		/// 指第一个通道组中的点是否是第一接点的点
		/// </summary>
		public bool IsFirstContactCH1Group
		{
			get
			{
				return this._isFirstContactCH1Group;
			}
			set
			{
				this._isFirstContactCH1Group = value;
			}
		}
	}
}
