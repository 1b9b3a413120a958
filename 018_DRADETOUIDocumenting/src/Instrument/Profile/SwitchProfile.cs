/*
 * Holds the settings of a switch-type instrument profile. These are the inherited range and
 * tolerance fields plus switch type, set point and set-point error, a set-point band, dead-band
 * limits, a category and a resolution. The pattern is the same as the other instrument profiles:
 * the static constructor builds the JSON path from the Switch category name and creates the
 * task\instrument folder. The instance constructor assigns defaults, and the properties store
 * values with no validation.
 */
using System;
using System.IO;
using SelreFen.Conversion;
using SelreFen.IO.Profile;
using DRADETO.Documenting.Types;
using DRADETO.Core;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 开关类仪表单位配置文件
    /// </summary>
    public class SwitchProfile : InstrumentProfile
    {
        /// <summary>
        /// 配置文件存储的路径
        /// </summary>
        internal static readonly String FILEPATH;

        private SwitchType _switchType;
        private Double _setPoint;
        private Double _setpointError;

        private Double _setpointLower;
        private Double _setpointUpper;
        private Double _deadBandMax;
        private Double _deadBandMin;

        /// <summary>
        /// The field and its property keep the spelling "Catgory", so any code that reads or writes
        /// them by name must use it.
        /// </summary>
        private SwitchCategory _switchCatgory;
        private Double _resolution;

        static SwitchProfile()
        {
            // Resolves to "<Profiles>\task\instrument\Switch.json", in the same folder as the
            // other instrument profiles and told apart only by the category name.
            FILEPATH = String.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.Switch.ToString());
            if (!Directory.Exists(String.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(String.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        public SwitchProfile()
        {
            this.Name = "SW-000";

            this.InputLRV = 0;
            this.InputURV = 100;
            this.InputDigits = 6;
            this.InputUnitId = 1001;

            // Output starts at 1 while input starts at 0, so the default output range 1..100
            // differs from the input range 0..100.
            this.OutputLRV = 1;
            this.OutputURV = 100;
            this.OutputDigits = 6;
            this.OutputUnitId = 1001;

            this.TransferFunctionCode = 0;

            this.Accuracy = "0.1";
            this.SegmentPoints = null;
            // The tolerance text matches the Accuracy of "0.1" set just above.
            this.ToleranceStrs = new String[] { "± 0.1%*FS °C" };
            this.DisplayToleranceStrs = new String[] { "± 0.1%*FS °C" };

            // A new switch defaults to a normally open type with set point 50 and set-point error 3,
            // and a dead band of 0..0 until limits are entered.
            this.SwitchType = SwitchType.NO;
            this.SetPoint = 50;
            this.SetpointError = 3;

            this.DeadBandMin = 0;
            this.DeadBandMax = 0;


            // The default band is the set point plus or minus 5 (45..55), wider than the set-point
            // error of 3.
            this._setpointLower = 45;
            this._setpointUpper = 55;

            // The category starts as a dry contact, with resolution 0.1.
            this._switchCatgory = SwitchCategory.Switch;
            this._resolution = 0.1;
        }

        /// <summary>
        /// 开关类型
        /// </summary>
        public SwitchType SwitchType
        {
            get { return _switchType; }
            set { _switchType = value; }
        }

        /// <summary>
        /// 设定值
        /// </summary>
        public Double SetPoint
        {
            get { return _setPoint; }
            set { _setPoint = value; }
        }

        /// <summary>
        /// 设定点误差
        /// </summary>
        public Double SetpointError
        {
            get { return _setpointError; }
            set { _setpointError = value; }
        }


        /// <summary>
        /// 设定值下限
        /// </summary>
        public Double SetpointLower
        {
            get { return _setpointLower; }
            set { _setpointLower = value; }
        }

        /// <summary>
        /// 设定值上限
        /// </summary>
        public Double SetpointUpper
        {
            get { return _setpointUpper; }
            set { _setpointUpper = value; }
        }
        /// <summary>
        /// 死区最大值
        /// </summary>
        public Double DeadBandMax
        {
            // The dead-band limits are stored independently, so nothing stops DeadBandMin from
            // exceeding DeadBandMax.
            get { return _deadBandMax; }
            set { _deadBandMax = value; }
        }
        /// <summary>
        /// 死区最小值
        /// </summary>
        public Double DeadBandMin
        {
            get { return _deadBandMin; }
            set { _deadBandMin = value; }
        }

        /// <summary>
        /// 開關類岍
        /// </summary>
        public SwitchCategory SwitchCatgory
        {
            get { return _switchCatgory; }
            set { _switchCatgory = value; }
        }
        /// <summary>
        /// 分辨力
        /// </summary>
        public Double Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }

    }
}
