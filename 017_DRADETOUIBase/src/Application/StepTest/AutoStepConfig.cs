/*
 * Holds the settings of an automatic step test (range limits, step points, step time, cycle count,
 * stroke and two electric channel records) and persists them as indented JSON under the profiles
 * folder. GetStepConfig loads the file, or creates it from a default instance whose step points
 * are the range limits, and SaveStepConfig rewrites it. Convert builds a copy through DeepCopy and
 * moves the range and all step points into another unit. The constructor reads the controller's
 * current channel, so Controller.Entity must be a TemperatureChannel before any instance is built,
 * including during deserialization.
 */
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelreFen.Application.Core;

namespace DRADETO.UI.Base.Application.StepTest
{
    public class AutoStepConfig
    {
        #region Attributes

        private const char SetpointSeparator = ':';

        private int _number;
        private double _rangeLow;
        private double _rangeUpper;

        /// <summary>
        /// Initialised here so the list is never null; a plain instance starts with no step points.
        /// </summary>
        private List<double> _stepPoints = new List<double>();
        private int _stroke;
        private int _stepTime;
        private int _cycleTimes;

        private String _description;
        private DateTime _configDate;

        private Int32 _rangeUnitId;
        private bool _ElectricChannelsAttached = false;
        private ElectricChannelInfo _chaInfo;
        private ElectricChannelInfo _chbInfo;

        /// <summary>
        /// Static, so one handler is shared by every instance; it receives the new flag value
        /// whenever ElectricChannelsAttached actually changes on any instance.
        /// </summary>
        public static AppElectricChannelsAttachedChangedHandler OnAppElectricChannelsAttachedChangedEvent = null;
        #endregion

        #region Constructors

        public AutoStepConfig()
        {
            this._number = -1;
            this._description = "------";
            this._configDate = DateTime.MinValue;
            // Set before the range lines below because RangeUnit resolves from this id; the limits
            // therefore start in Celsius, and Unit.Convert from C to C leaves them as the
            // channel's inner LRV and URV.
            this._rangeUnitId = TemperatureUnit.C.Id;
            this._rangeLow = Unit.Convert(((TemperatureChannel)Controller.Entity).InnerLRV, TemperatureUnit.C, this.RangeUnit);
            this._rangeUpper = Unit.Convert(((TemperatureChannel)Controller.Entity).InnerURV, TemperatureUnit.C, this.RangeUnit);

            this._cycleTimes = 1;
            this._stroke = 0;
            this._stepTime = 60;
            // Each new instance picks up the current global setting rather than a fixed default.
            this._ElectricChannelsAttached = ElectricitySettings.ElectricChannelsAttached;
            this._chaInfo = new ElectricChannelInfo();
            this._chbInfo = new ElectricChannelInfo();
        }

        /// <summary>
        /// With true the list gets exactly two points, low then upper, in the range unit; with
        /// false it stays empty like the parameterless constructor's.
        /// </summary>
        public AutoStepConfig(bool defauLtEnable): this()
        {
            if (defauLtEnable)
            {
                this._stepPoints.Add(_rangeLow);
                this._stepPoints.Add(_rangeUpper);
            }
        }
        #endregion

        #region Properties

        #region number
        public int Number
        {
            get { return this._number; }
            set { this._number = value; }
        }
        #endregion

        #region RangeLow
        public double RangeLow
        {
            get { return this._rangeLow; }
            set { this._rangeLow = value; }
        }
        #endregion

        #region RangeUpper
        public double RangeUpper
        {
            get { return this._rangeUpper; }
            set { this._rangeUpper = value; }
        }
        #endregion

        #region StepPoints
        public List<double> StepPoints
        {
            get { return this._stepPoints; }
            set { this._stepPoints = value; }
        }
        #endregion

        #region Stroke
        public int Stroke
        {
            get { return this._stroke; }
            set { this._stroke = value; }
        }
        #endregion

        #region StepTime
        public int StepTime
        {
            get { return this._stepTime; }
            set { this._stepTime = value; }
        }
        #endregion

        #region CycleTimes
        public int CycleTimes
        {
            get { return this._cycleTimes; }
            set { this._cycleTimes = value; }
        }
        #endregion

        #region Description
        public String Description
        {
            get { return this._description; }
            set { this._description = value; }
        }
        #endregion

        #region ConfigDate
        public DateTime ConfigDate
        {
            get { return this._configDate; }
            set { this._configDate = value; }
        }

        #endregion

        #region RangeUnit
        /// <summary>
        /// Ignored by JSON; the unit is stored and restored only through RangeUnitId and looked up
        /// again on each read.
        /// </summary>
        [JsonIgnore]
        public Unit RangeUnit
        {
            get { return Units.GetUnitById(this.RangeUnitId); }
            set { this.RangeUnitId = value.Id; }
        }
        #endregion

        #region RangeUnitId
        public Int32 RangeUnitId
        {
            get { return this._rangeUnitId; }
            set { this._rangeUnitId = value; }
        }
        #endregion

        #region ElectricChannelsAttached
        /// <summary>
        /// Ignored by JSON so that loading a file does not go through the setter below and raise
        /// the static event.
        /// </summary>
        [JsonIgnore]
        public bool ElectricChannelsAttached
        {
            #region get
            get
            {
                return this._ElectricChannelsAttached;
            }
            #endregion

            #region set
            set
            {
                // An unchanged value returns early, so repeated assignments never raise the event.
                if (this._ElectricChannelsAttached == value)
                {
                    return;
                }

                this._ElectricChannelsAttached = value;

                if (OnAppElectricChannelsAttachedChangedEvent != null)
                {
                    OnAppElectricChannelsAttachedChangedEvent(value);
                }
            }
            #endregion
        }

        // this is only used for serialize.
        public bool ElectricChannelsAttachedSerialize
        {
            // Writes the field directly, so JSON loading restores the flag without notifying the
            // handler.
            set
            {
                this._ElectricChannelsAttached = value;
            }
            get
            {
                return this._ElectricChannelsAttached;
            }
        }
        #endregion

        #region ChAInfo
        public ElectricChannelInfo Ch1Info
        {
            get { return this._chaInfo; }
            set { this._chaInfo = value; }
        }
        #endregion

        #region ChBInfo
        public ElectricChannelInfo Ch2Info
        {
            get { return this._chbInfo; }
            set { this._chbInfo = value; }
        }
        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Returns a loaded or default config and never returns an instance from a failed read: a
        /// missing file is created, and a read or parse error is not caught, so it propagates to
        /// the caller.
        /// </summary>
        public static AutoStepConfig GetStepConfig()
        {
            AutoStepConfig _autoStepConfig = null;

            // TypeNameHandling.All writes type names into the JSON and reads them back, so the
            // file and this method must use the same setting.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            };

            if (!File.Exists(path))        //如果config文件不存在，则新建文件
            {
                string dir = Path.GetDirectoryName(path);

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))  //文件流写到指定路径，如果配置文件不存在，则为文件创建文件夹
                {
                    // The defaults written to disk are the same instance that is returned, so a
                    // first run yields a two-point config over the channel's range.
                    _autoStepConfig = new AutoStepConfig(true);
                    String jsonString = JsonConvert.SerializeObject(_autoStepConfig, Newtonsoft.Json.Formatting.Indented, settings);
                    sw.Write(jsonString);
                }
            }
            else
            {
                using (StreamReader sr = new StreamReader(path, Encoding.UTF8))
                {
                    String jsonString = sr.ReadToEnd(); //从config文件读取jsonString字符串

                    _autoStepConfig = (AutoStepConfig)JsonConvert.DeserializeObject(jsonString, typeof(AutoStepConfig), settings);   //将config文件的jsonString字符串反序列化到autosetpConfig对象
                }
            }

            return _autoStepConfig;
        }

        public static void SaveStepConfig(AutoStepConfig stepConfig)
        {
            // The existing file is removed first; the writer below then creates it again from
            // scratch, so nothing from the old content survives.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            };

            // Unlike GetStepConfig, this does not create the folder, so a save that runs before
            // any load needs the directory to exist already.
            using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
            {
                String jsonString = JsonConvert.SerializeObject(stepConfig, Newtonsoft.Json.Formatting.Indented, settings);
                sw.Write(jsonString);
            }
        }

        /// <summary>
        /// The argument is left unchanged; all changes go to a copy. srcUnit is taken as given and
        /// not checked against the copy's stored unit.
        /// </summary>
        public static AutoStepConfig Convert(AutoStepConfig autoStepConfig, Unit srcUnit, Unit dstUnit)
        {
            AutoStepConfig _convertedStepConfig;
            _convertedStepConfig = AutoStepConfig.DeepCopy(autoStepConfig);

            // Only the unit tag is replaced here; the numbers are converted on the lines below, so
            // the copy ends up both labelled and expressed in dstUnit.
            _convertedStepConfig.RangeUnit = dstUnit;
            _convertedStepConfig.RangeLow = Unit.Convert(_convertedStepConfig.RangeLow, srcUnit, dstUnit);
            _convertedStepConfig.RangeUpper = Unit.Convert(_convertedStepConfig.RangeUpper, srcUnit, dstUnit);

            // Converts points in place on the copy's own list, e.g. points [a, b] become
            // [Convert(a), Convert(b)] in the same order.
            for (int i = 0; i < _convertedStepConfig.StepPoints.Count; i++)
            {
                _convertedStepConfig.StepPoints[i] = Unit.Convert(_convertedStepConfig.StepPoints[i], srcUnit, dstUnit);
            }

            return _convertedStepConfig;
        }

        public static AutoStepConfig DeepCopy(AutoStepConfig autoStepConfig)
        {
            // Built through the parameterless constructor, so Number keeps its value of -1 because
            // it is not copied below, and the range defaults are computed and then overwritten.
            AutoStepConfig _copy = new AutoStepConfig();

            _copy.RangeUnit = autoStepConfig.RangeUnit;
            _copy.RangeLow = autoStepConfig.RangeLow;
            _copy.RangeUpper = autoStepConfig.RangeUpper;
            _copy.StepTime = autoStepConfig.StepTime;
            _copy.Stroke = autoStepConfig.Stroke;
            _copy.CycleTimes = autoStepConfig.CycleTimes;

            // Copying through an array gives the copy its own list, so Convert can change its
            // points without touching the source's list.
            Double[] _stepPoints = new Double[autoStepConfig.StepPoints.Count];
            autoStepConfig.StepPoints.CopyTo(_stepPoints);
            _copy.StepPoints.AddRange(_stepPoints);
            _copy.Description = autoStepConfig.Description;
            _copy.ConfigDate = autoStepConfig.ConfigDate;
            // Goes through the property setter, so if the source's flag differs from the global
            // setting the new copy picked up, the static event fires.
            _copy.ElectricChannelsAttached = autoStepConfig.ElectricChannelsAttached;
            _copy.Ch1Info = new ElectricChannelInfo(autoStepConfig.Ch1Info);
            _copy.Ch2Info = new ElectricChannelInfo(autoStepConfig.Ch2Info);
            return _copy;
        }
        #endregion

        /// <summary>
        /// Computed once when the class is first used, from FilePath.Profiles, with a
        /// backslash-joined relative part, and shared by both load and save.
        /// </summary>
        private static String path = String.Format(@"{0}\Applications\StepTest\StepTest.config", FilePath.Profiles);
    }
}
