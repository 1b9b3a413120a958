/*
 * Sets up the default parameter profile for a liquid-in-glass thermometer instrument. FILEPATH
 * points to a JSON file named after the instrument category in the profiles task\instrument
 * folder, and the static constructor creates that folder. The instance constructor fills in the
 * defaults: a 0 to 100 input and output range with 6 digits and unit id 1001, one accuracy
 * segment, and a scale interval of 1.
 */
using System.IO;

using DRADETO.Core;

using SelreFen.Conversion;

using DRADETO.Documenting;
using DRADETO.Documenting.Serialization;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Types;

namespace DRADETO.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 液体温度计参数信息配置文件类，仅在程序内部访问
    /// </summary>
    public class LiquidInGlassThermometerProfile : InstrumentProfile
    {
        #region Constants

        /// <summary>
        /// 任务信息文件的文件名
        /// </summary>
        internal static readonly string FILEPATH = string.Format(@"{0}\task\instrument\{1}.json", FilePath.Profiles, InstrumentCategory.LiquidInGlassThermometer.ToString());

        #endregion Constants

        #region Fields

        /// <summary>
        /// Backing field for ScaleInterval. The setter stores any value without a range check,
        /// including zero or negative numbers.
        /// </summary>
        private double _scaleInterval;

        #endregion Fields

        #region Properties

        /// <summary>
        /// 分辨率
        /// </summary>
        public double ScaleInterval
        {
            get
            {
                return _scaleInterval;
            }
            set
            {
                _scaleInterval = value;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// 静态构造函数，确保信息文件所在目录存在
        /// </summary>
        static LiquidInGlassThermometerProfile()
        {
            // This is the folder part of FILEPATH. The static constructor runs before any instance
            // is created or FILEPATH is read, so code that uses the path finds the folder already
            // there.
            string directory = string.Format(@"{0}\task\instrument", FilePath.Profiles);
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public LiquidInGlassThermometerProfile()
        {
            // These are the defaults for a new profile. Input and output share the same 0 to 100
            // range, digit count and unit id, so a new profile starts with a 1:1 mapping under
            // TransferFunctionCode 0.
            Name = "LG-000";

            InputLRV = 0.0;
            InputURV = 100;
            InputDigits = 6;
            InputUnitId = 1001;

            OutputLRV = 0.0;
            OutputURV = 100;
            OutputDigits = 6;
            OutputUnitId = 1001;

            TransferFunctionCode = 0;

            #region 准确度等级配置

            Accuracy = "0.1";

            // The two segment points span the same 0 to 100 range as the input, and the tolerance
            // and display arrays each hold one string.
            SegmentPoints = new double[] { 0, 100 };
            ToleranceStrs = new string[] { "± 0.2 °C" };
            DisplayToleranceStrs = new string[] { "± 0.2 °C" };

            #endregion 准确度等级配置

            #region LIG分辨率

            // A new profile starts with a scale interval of one unit of the 1001 unit id.
            ScaleInterval = 1;

            #endregion LIG分辨率
        }

        #endregion Constructors
    }
}
