namespace DRADETO.Apps.TemperatureControlDataLogging
{
    using System.IO;
    using DRADETO.Core;
    using DRADETO.Module.Electric;

    /// <summary>
    /// Default parameters for a temperature sweep and two electrical channels. FILEPATH names this
    /// profile's JSON file in the profiles folder.
    /// </summary>
    public class TemControlDataLoggingProfile
    {
        // Fields
        internal static readonly string FILEPATH;
        private bool _isStartTemUseCurrentValue;
        private double _startTem;
        private double _endTem;
        private int _interval;
        private int _dwellTime;
        private bool _isFluctuationEnable;
        private int _fuctuationTime;
        private bool _isAttached;
        private ChannelInfo _ch1Info;
        private ChannelInfo _ch2Info;

        // Methods
        static TemControlDataLoggingProfile()
        {
            FILEPATH = string.Format("{0}\\TemControlLoggingProfile.json", FilePath.Profiles);
            // Creates the profiles folder so that a file can be written at FILEPATH.
            if (!Directory.Exists(string.Format("{0}", FilePath.Profiles))) Directory.CreateDirectory(string.Format("{0}", FilePath.Profiles));
        }

        /// <summary>
        /// Factory defaults: a sweep from 50 to 100, with Interval, DwellTime and FuctuationTime
        /// all 1. Fluctuation is enabled, and the custom start value is used rather than the
        /// current one.
        /// </summary>
        public TemControlDataLoggingProfile()
        {
            this.IsStartTemUseCurrentValue = false;
            this.StartTem = 50;
            this.EndTem = 100;
            this.Interval = 1;
            this.DwellTime = 1;
            this.IsFluctuationEnable = true;
            this.FuctuationTime = 1;
            this.IsAttached = false;
            this.Ch1Info = new ChannelInfo();
            // Both channels start on MV. Each signal type has its own range and scale fields, so
            // changing ChItem leaves the other types' values intact.
            this.Ch1Info.ChItem = ElectricalChannelItem.MV;
            // Ranges start as mA 4 to 20, V 4 to 12, Om 0 to 100 and mV 4 to 20. Every scale pair
            // starts at 50 to 100, except as noted for channel 2.
            this.Ch1Info.MALrv = 4.0;
            this.Ch1Info.MAUrv = 20.0;
            this.Ch1Info.MAScaleLrv = 50;
            this.Ch1Info.MAScaleUrv = 100;
            this.Ch1Info.VLrv = 4.0;
            this.Ch1Info.VUrv = 12.0;
            this.Ch1Info.VScaleLrv = 50;
            this.Ch1Info.VScaleUrv = 100;
            this.Ch1Info.OmLrv = 0.0;
            this.Ch1Info.OmUrv = 100.0;
            this.Ch1Info.OmScaleLrv = 50;
            this.Ch1Info.OmScaleUrv = 100;
            this.Ch1Info.MVLrv = 4.0;
            this.Ch1Info.MVUrv = 20.0;
            this.Ch1Info.MVScaleLrv = 50;
            this.Ch1Info.MVScaleUrv = 100;
            // Channel 2 matches channel 1 except that OmScaleLrv is 30 instead of 50. IsScale is
            // not set, so both channels start with it false.
            this.Ch2Info = new ChannelInfo();
            this.Ch2Info.ChItem = ElectricalChannelItem.MV;
            this.Ch2Info.MALrv = 4.0;
            this.Ch2Info.MAUrv = 20.0;
            this.Ch2Info.MAScaleLrv = 50;
            this.Ch2Info.MAScaleUrv = 100;
            this.Ch2Info.VLrv = 4.0;
            this.Ch2Info.VUrv = 12.0;
            this.Ch2Info.VScaleLrv = 50;
            this.Ch2Info.VScaleUrv = 100;
            this.Ch2Info.OmLrv = 0.0;
            this.Ch2Info.OmUrv = 100.0;
            this.Ch2Info.OmScaleLrv = 30;
            this.Ch2Info.OmScaleUrv = 100;
            this.Ch2Info.MVLrv = 4.0;
            this.Ch2Info.MVUrv = 20.0;
            this.Ch2Info.MVScaleLrv = 50;
            this.Ch2Info.MVScaleUrv = 100;
        }

        /// <summary>
        /// StartTem is stored separately from this flag, so a custom value survives while the
        /// current value is in use.
        /// </summary>
        public bool IsStartTemUseCurrentValue
        {
            get
            {
                return _isStartTemUseCurrentValue;
            }
            set
            {
                _isStartTemUseCurrentValue = value;
            }
        }

        public double StartTem
        {
            get
            {
                return _startTem;
            }
            set
            {
                _startTem = value;
            }
        }

        /// <summary>
        /// The setter stores any value, including one at or below StartTem.
        /// </summary>
        public double EndTem
        {
            get
            {
                return _endTem;
            }
            set
            {
                _endTem = value;
            }
        }

        /// <summary>
        /// Values are stored as given. Zero and negative values are accepted here, as they are by
        /// DwellTime and FuctuationTime.
        /// </summary>
        public int Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                _interval = value;
            }
        }

        public int DwellTime
        {
            get
            {
                return _dwellTime;
            }
            set
            {
                _dwellTime = value;
            }
        }

        public bool IsFluctuationEnable
        {
            get
            {
                return _isFluctuationEnable;
            }
            set
            {
                _isFluctuationEnable = value;
            }
        }

        public int FuctuationTime
        {
            get
            {
                return _fuctuationTime;
            }
            set
            {
                _fuctuationTime = value;
            }
        }

        public bool IsAttached
        {
            get
            {
                return _isAttached;
            }
            set
            {
                _isAttached = value;
            }
        }

        /// <summary>
        /// Gets or sets the CH1 info.
        /// </summary>
        /// <value>
        /// The CH1 info.
        /// </value>
        public ChannelInfo Ch1Info
        {
            get
            {
                return _ch1Info;
            }
            set
            {
                _ch1Info = value;
            }
        }

        /// <summary>
        /// Gets or sets the CH2 INFO.
        /// </summary>
        /// <value>
        /// The CH2 INFO.
        /// </value>
        public ChannelInfo Ch2Info
        {
            get
            {
                return _ch2Info;
            }
            set
            {
                _ch2Info = value;
            }
        }
    }


    /// <summary>
    /// Settings for one channel. For each signal type (mA, V, Om, mV) it holds a lower and upper
    /// range value plus a lower and upper scale value. A new instance holds zero everywhere, with
    /// ChItem at its enum default and IsScale false.
    /// </summary>
    public class ChannelInfo
    {
        // Fields
        private ElectricalChannelItem _chItem;
        private bool _isScale;
        /// <summary>
        /// Range and scale values are stored unchecked, so an Lrv may equal or exceed its Urv.
        /// </summary>
        private double _mALrv;
        private double _mAUrv;
        private double _mAScaleLrv;
        private double _mAScaleUrv;
        private double _VLrv;
        private double _VUrv;
        private double _VScaleLrv;
        private double _VScaleUrv;
        private double _OmLrv;
        private double _OmUrv;
        private double _OmScaleLrv;
        private double _OmScaleUrv;
        private double _mVLrv;
        private double _mVUrv;
        private double _mVScaleLrv;
        private double _mVScaleUrv;

        // Properties
        /// <summary>
        /// Gets or sets the CH item.
        /// </summary>
        /// <value>
        /// The CH item.
        /// </value>
        public ElectricalChannelItem ChItem
        {
            get
            {
                return _chItem;
            }
            set
            {
                _chItem = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is scale.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is scale; otherwise, <c>false</c>.
        /// </value>
        public bool IsScale
        {
            get
            {
                return _isScale;
            }
            set
            {
                _isScale = value;
            }
        }

        /// <summary>
        /// Gets or sets the M ALRV.
        /// </summary>
        /// <value>
        /// The M ALRV.
        /// </value>
        public double MALrv
        {
            get
            {
                return _mALrv;
            }
            set
            {
                _mALrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the M AURV.
        /// </summary>
        /// <value>
        /// The M AURV.
        /// </value>
        public double MAUrv
        {
            get
            {
                return _mAUrv;
            }
            set
            {
                _mAUrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the M A scale LRV.
        /// </summary>
        /// <value>
        /// The M A scale LRV.
        /// </value>
        public double MAScaleLrv
        {
            get
            {
                return _mAScaleLrv;
            }
            set
            {
                _mAScaleLrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the M A scale URV.
        /// </summary>
        /// <value>
        /// The M A scale URV.
        /// </value>
        public double MAScaleUrv
        {
            get
            {
                return _mAScaleUrv;
            }
            set
            {
                _mAScaleUrv = value;
            }
        }


        /// <summary>
        /// Gets or sets the V LRV.
        /// </summary>
        /// <value>
        /// The V LRV.
        /// </value>
        public double VLrv
        {
            get
            {
                return _VLrv;
            }
            set
            {
                _VLrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the V URV.
        /// </summary>
        /// <value>
        /// The V URV.
        /// </value>
        public double VUrv
        {
            get
            {
                return _VUrv;
            }
            set
            {
                _VUrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the V scale LRV.
        /// </summary>
        /// <value>
        /// The V scale LRV.
        /// </value>
        public double VScaleLrv
        {
            get
            {
                return _VScaleLrv;
            }
            set
            {
                _VScaleLrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the V scale URV.
        /// </summary>
        /// <value>
        /// The V scale URV.
        /// </value>
        public double VScaleUrv
        {
            get
            {
                return _VScaleUrv;
            }
            set
            {
                _VScaleUrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the om LRV.
        /// </summary>
        /// <value>
        /// The om LRV.
        /// </value>
        public double OmLrv
        {
            get
            {
                return _OmLrv;
            }
            set
            {
                _OmLrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the om URV.
        /// </summary>
        /// <value>
        /// The om URV.
        /// </value>
        public double OmUrv
        {
            get
            {
                return _OmUrv;
            }
            set
            {
                _OmUrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the om scale LRV.
        /// </summary>
        /// <value>
        /// The om scale LRV.
        /// </value>
        public double OmScaleLrv
        {
            get
            {
                return _OmScaleLrv;
            }
            set
            {
                _OmScaleLrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the om scale URV.
        /// </summary>
        /// <value>
        /// The om scale URV.
        /// </value>
        public double OmScaleUrv
        {
            get
            {
                return _OmScaleUrv;
            }
            set
            {
                _OmScaleUrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the M V LRV.
        /// </summary>
        /// <value>
        /// The M V LRV.
        /// </value>
        public double MVLrv
        {
            get
            {
                return _mVLrv;
            }
            set
            {
                _mVLrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the M V URV.
        /// </summary>
        /// <value>
        /// The M V URV.
        /// </value>
        public double MVUrv
        {
            get
            {
                return _mVUrv;
            }
            set
            {
                _mVUrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the M V scale LRV.
        /// </summary>
        /// <value>
        /// The M V scale LRV.
        /// </value>
        public double MVScaleLrv
        {
            get
            {
                return _mVScaleLrv;
            }
            set
            {
                _mVScaleLrv = value;
            }
        }

        /// <summary>
        /// Gets or sets the M V scale URV.
        /// </summary>
        /// <value>
        /// The M V scale URV.
        /// </value>
        public double MVScaleUrv
        {
            get
            {
                return _mVScaleUrv;
            }
            set
            {
                _mVScaleUrv = value;
            }
        }
    }
}
