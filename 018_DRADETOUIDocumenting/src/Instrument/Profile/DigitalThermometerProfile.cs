/*
 * Describes a digital thermometer instrument: base InstrumentProfile settings plus analog
 * accuracy, scale interval, contact points, the mA output switch and the voltage type. FILEPATH is
 * built once from FilePath.Profiles and the category name. The static constructor creates the
 * task\instrument folder before the type is first used, so code writing to FILEPATH finds the
 * folder. The instance constructor fills every field with defaults. The properties only wrap
 * backing fields and do not check values.
 */
using System.IO;
using Newtonsoft.Json;
using DRADETO.Core;
using DRADETO.Documenting.Types;

namespace DRADETO.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 数字温度表配置类
    /// </summary>
    public class DigitalThermometerProfile : InstrumentProfile
    {
        #region 构造函数
        /// <summary>
        /// 数字式温度表配置文件路径
        /// </summary>
        internal static readonly string FILEPATH =
            string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.DigitalThermometer.ToString());

        /// <summary>
        /// 静态构造
        /// </summary>
        static DigitalThermometerProfile()
        {
            //检查目录是否存在，不存在则创建
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DigitalThermometerProfile()
        {
            // Default range maps input 0..100 to an output of 4..20, each shown with 6 digits.
            Name = "DT-000";
            InputLRV = 0;
            InputURV = 100;
            InputDigits = 6;
            InputUnitId = 1001;                    //Field
            OutputLRV = 4;
            OutputURV = 20;
            OutputDigits = 6;
            OutputUnitId = 1240;                   //mA
            TransferFunctionCode = 0;
            Accuracy = "0.1";
            // Null means no segment points. Anything reading SegmentPoints from a default profile
            // gets null, not an empty array.
            SegmentPoints = null;
            // The tolerance and its displayed form start as the same single string.
            ToleranceStrs = new string[] { "± 0.1%*FS °C" };
            DisplayToleranceStrs = new string[] { "± 0.1%*FS °C" };

            //数字温度表自身独有的
            AnalogAccuracy = "1.0";
            // The output range above is filled in, but output starts disabled.
            IsOutEnable = false;
            VoltageType = VoltageType.Voltage12;
            // No contacts are active by default. The contact values below are still set, so they
            // are ready when ContactCount is raised.
            ContactCount = 0;
            FirstContact = 50;
            SecondContact = 80;
            ScaleInterval = 1;
            // Each contact gets a band of ±10 around its point: 40..60 brackets FirstContact 50,
            // and 70..90 brackets SecondContact 80.
            FirstContactLower = 40;
            FirstContactUpper = 60;
            SecondContactLower = 70;
            SecondContactUpper = 90;
        }
        #endregion

        #region Properties

        /// <summary>
        /// 模拟的精度
        /// </summary>
        private string _analogAccuracy;
        /// <summary>
        /// 模拟的精度
        /// </summary>
        public string AnalogAccuracy
        {
            get { return _analogAccuracy; }
            set { _analogAccuracy = value; }
        }

        /// <summary>
        /// 刻度间距
        /// </summary>
        private double _scaleInterval;
        /// <summary>
        /// 刻度间距
        /// </summary>
        public double ScaleInterval
        {
            get { return _scaleInterval; }
            set { _scaleInterval = value; }
        }

        /// <summary>
        /// 触点个数（只有0，1，2）
        /// </summary>
        private int _contactCount;
        /// <summary>
        /// 触点个数（只有0，1，2）
        /// </summary>
        public int ContactCount
        {
            get { return _contactCount; }
            // Any int is accepted here. The 0..2 limit in the summary is not checked by this
            // setter.
            set { _contactCount = value; }
        }

        /// <summary>
        /// 第一组触点（只有开的属性）
        /// </summary>
        private double _firstContact;
        /// <summary>
        /// 第一组触点（只有开的属性）
        /// </summary>
        public double FirstContact
        {
            get { return _firstContact; }
            set { _firstContact = value; }
        }

        /// <summary>
        /// 第二组触点（只有开的属性）
        /// </summary>
        private double _secondContact;
        /// <summary>
        /// 第二组触点（只有开的属性）
        /// </summary>
        public double SecondContact
        {
            get { return _secondContact; }
            set { _secondContact = value; }
        }

        /// <summary>
        /// 第一组触点（闭合）
        /// </summary>
        private double _firstContactLower;
        /// <summary>
        /// 第一组触点（闭合）
        /// </summary>
        public double FirstContactLower
        {
            get { return _firstContactLower; }
            // Neither this setter nor the other contact setters enforce Lower < point < Upper.
            // That relation holds only for the constructor's defaults.
            set { _firstContactLower = value; }
        }

        /// <summary>
        /// 第一组触点（断开）
        /// </summary>
        private double _firstContactUpper;
        /// <summary>
        /// 第一组触点（断开）
        /// </summary>
        public double FirstContactUpper
        {
            get { return _firstContactUpper; }
            set { _firstContactUpper = value; }
        }

        /// <summary>
        /// 第二组触点（闭合）
        /// </summary>
        private double _secondContactLower;
        /// <summary>
        /// 第二组触点（闭合）
        /// </summary>
        public double SecondContactLower
        {
            get { return _secondContactLower; }
            set { _secondContactLower = value; }
        }

        /// <summary>
        /// 第二组触点（断开）
        /// </summary>
        private double _secondContactUpper;
        /// <summary>
        /// 第二组触点（断开）
        /// </summary>
        public double SecondContactUpper
        {
            get { return _secondContactUpper; }
            set { _secondContactUpper = value; }
        }

        /// <summary>
        /// 是否启用mA的输出
        /// </summary>
        private bool _isOutEnable;

        /// <summary>
        /// 是否启用mA的输出
        /// </summary>
        public bool IsOutEnable
        {
            get { return _isOutEnable; }
            set { _isOutEnable = value; }
        }


        /// <summary>
        /// 电压类型(AC/DC)
        /// </summary>
        private VoltageType _voltageType;
        /// <summary>
        /// 电压类型(AC/DC)
        /// </summary>
        public VoltageType VoltageType
        {
            get { return _voltageType; }
            // Defaults to VoltageType.Voltage12 in the constructor.
            set { _voltageType = value; }
        }

        #endregion

    }
}
