/*
 * Holds a mutable set of electrical settings: an attached flag and two ElectricalChannel values,
 * each paired with a scale flag and four doubles named Lrv, Urv, ScaleLrv and ScaleUrv. Each
 * property is a plain get/set over its own backing field, with no validation and no cross-checks
 * between values. The default constructor leaves the flags false, the channels at their type's
 * default and the doubles at 0.0. The copy constructor builds an instance from another one field
 * by field.
 */
using DRADETO.Module.Electric;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    /// <summary>
    /// Electric Configuration
    /// </summary>
    public class ElectricConfig
    {
        /// <summary>
        /// This flag is stored and copied only; no member of this class reads it.
        /// </summary>
        bool _isAttached;

        /// <summary>
        /// Is Attach
        /// </summary>
        public bool IsAttached
        {
            get { return _isAttached; }
            set { _isAttached = value; }
        }

        ElectricalChannel _ch1;

        /// <summary>
        /// Channel 1
        /// </summary>
        public ElectricalChannel Ch1
        {
            get { return _ch1; }
            set { _ch1 = value; }
        }
        
        ElectricalChannel _ch2;

        /// <summary>
        /// Channel 2
        /// </summary>
        public ElectricalChannel Ch2
        {
            get { return _ch2; }
            set { _ch2 = value; }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ElectricConfig()
        {
        }
 
        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="config">Config</param>
        public ElectricConfig(ElectricConfig config)
        {
            // Reads each value through the source's properties and writes all thirteen backing
            // fields directly. A null config throws NullReferenceException at this first read. A
            // field added to the class must also be copied here, or the copy keeps that field's
            // default.
            _isAttached = config.IsAttached;
            _isCh1Scale = config.IsCh1Scale;
            _ch1 = config.Ch1;
            _ch1Lrv = config.Ch1Lrv;
            _ch1Urv = config.Ch1Urv;
            _ch1ScaleLrv = config.Ch1ScaleLrv;
            _ch1ScaleUrv = config.Ch1ScaleUrv;
            _isCh2Scale = config.IsCh2Scale;
            _ch2 = config.Ch2;
            _ch2Lrv = config.Ch2Lrv;
            _ch2Urv = config.Ch2Urv;
            _ch2ScaleLrv = config.Ch2ScaleLrv;
            _ch2ScaleUrv = config.Ch2ScaleUrv;
        }
  
        /// <summary>
        /// The channel 1 scale flag and the four range doubles below are stored independently.
        /// Nothing here links the flag to the scale values or requires Lrv to be below Urv.
        /// </summary>
        bool _isCh1Scale;

        /// <summary>
        /// Channel 1 is scale.
        /// </summary>
        public bool IsCh1Scale
        {
            get { return _isCh1Scale; }
            set { _isCh1Scale = value; }
        }

        double _ch1Lrv;

        /// <summary>
        /// Channel 1 LRV
        /// </summary>
        public double Ch1Lrv
        {
            get { return _ch1Lrv; }
            set { _ch1Lrv = value; }
        }

        double _ch1Urv;

        /// <summary>
        /// Channel 1 URV
        /// </summary>
        public double Ch1Urv
        {
            get { return _ch1Urv; }
            set { _ch1Urv = value; }
        }

        double _ch1ScaleLrv;

        /// <summary>
        /// Channel 1 Scale LRV
        /// </summary>
        public double Ch1ScaleLrv
        {
            get { return _ch1ScaleLrv; }
            set { _ch1ScaleLrv = value; }
        }

        double _ch1ScaleUrv;

        /// <summary>
        /// Channel 1 Scale URV
        /// </summary>
        public double Ch1ScaleUrv
        {
            get { return _ch1ScaleUrv; }
            set { _ch1ScaleUrv = value; }
        }

        /// <summary>
        /// The channel 2 settings mirror channel 1 one for one, each in its own backing field, so
        /// setting one channel's flag or doubles leaves the other's unchanged.
        /// </summary>
        bool _isCh2Scale;

        /// <summary>
        /// Channel 2 is scale.
        /// </summary>
        public bool IsCh2Scale
        {
            get { return _isCh2Scale; }
            set { _isCh2Scale = value; }
        }

        double _ch2Lrv;

        /// <summary>
        /// Channel 2 LRV
        /// </summary>
        public double Ch2Lrv
        {
            get { return _ch2Lrv; }
            set { _ch2Lrv = value; }
        }

        double _ch2Urv;

        /// <summary>
        /// Channel 2 URV
        /// </summary>
        public double Ch2Urv
        {
            get { return _ch2Urv; }
            set { _ch2Urv = value; }
        }

        double _ch2ScaleLrv;

        /// <summary>
        /// Channel 2 Scale LRV
        /// </summary>
        public double Ch2ScaleLrv
        {
            get { return _ch2ScaleLrv; }
            set { _ch2ScaleLrv = value; }
        }

        double _ch2ScaleUrv;

        /// <summary>
        /// Channel 2 Scale URV
        /// </summary>
        public double Ch2ScaleUrv
        {
            get { return _ch2ScaleUrv; }
            set { _ch2ScaleUrv = value; }
        }
    }
}
