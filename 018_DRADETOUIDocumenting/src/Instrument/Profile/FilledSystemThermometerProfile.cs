/*
 * Holds the settings of a filled-system thermometer instrument profile. These are the inherited
 * range, unit, digit and tolerance fields plus a scale interval, a contact count, two contact set
 * values and a lower/upper band for each contact. The static constructor fixes the JSON file path
 * under the profiles folder and makes sure its directory exists before any instance is built. The
 * instance constructor only assigns defaults, and every property reads or writes its field with no
 * checks.
 */
using System;
using System.IO;
using SelreFen.Conversion;
using SelreFen.IO.Profile;
using DRADETO.Core;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 灌充式温度仪表 - FilledSystemThermometer
    /// </summary>
    public class FilledSystemThermometerProfile : InstrumentProfile
    {
        /// <summary>
        /// 配置文件存储的路径
        /// </summary>
        internal static readonly String FILEPATH;

        private Double _scaleInterval;
        private Double _firstContact;
        private Double _secondContact;

        private Double _firstContactLower;
        private Double _firstContactUpper;
        private Double _secondContactLower;
        private Double _secondContactUpper;
        static FilledSystemThermometerProfile()
        {
            // The file name is the enum member's name, giving
            // "<Profiles>\task\instrument\FilledSystemThermometer.json", so renaming that enum
            // member points FILEPATH at a different file.
            FILEPATH = String.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.FilledSystemThermometer.ToString());
            // Runs once per application domain before the type is first used, so code that saves
            // to FILEPATH can assume the task\instrument folder is there.
            if (!Directory.Exists(String.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(String.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        public FilledSystemThermometerProfile()
        {
            this.Name = "FT-000";

            // Input and output both default to 0..100 with 6 digits and the same unit id, so the
            // default transfer is one to one.
            this.InputLRV = 0;
            this.InputURV = 100;
            this.InputDigits = 6;
            this.InputUnitId = 1001;

            this.OutputLRV = 0;
            this.OutputURV = 100;
            this.OutputDigits = 6;
            this.OutputUnitId = 1001;

            this.TransferFunctionCode = 0;

            this.Accuracy = "1.0";
            this.SegmentPoints = null;
            // Both tolerance arrays start with the same single entry, matching the Accuracy of
            // "1.0".
            this.ToleranceStrs = new String[] { "± 1.0%*FS °C"};
            this.DisplayToleranceStrs = new String[] { "± 1.0%*FS °C" };

            // ContactCount starts at 0 even though both contact set values below are filled in, so
            // the set values exist before any contact is counted.
            this.ContactCount = 0;
            this.FirstContact = 50;
            this.SecondContact = 80;
            this.ScaleInterval = 1;


            // The bands are written to the fields directly, and each default set value sits in the
            // middle of its band: 50 within 40..60 and 80 within 70..90.
            this._firstContactLower = 40;
            this._firstContactUpper = 60;
            this._secondContactLower = 70;
            this._secondContactUpper = 90;
        }

        /// <summary>
        /// 刻度间隔
        /// </summary>
        public Double ScaleInterval
        {
            get { return _scaleInterval; }
            set { _scaleInterval = value; }
        }

        /// <summary>
        /// 触点个数
        /// </summary>
        private int _contactCount = 0;
        public int ContactCount
        {
            get { return _contactCount; }
            set { _contactCount = value; }
        }

        /// <summary>
        /// 第一触点设定值
        /// </summary>
        public Double FirstContact
        {
            get { return _firstContact; }
            set { _firstContact = value; }
        }

        /// <summary>
        /// 第二触点设定值
        /// </summary>
        public Double SecondContact
        {
            get { return _secondContact; }
            set { _secondContact = value; }
        }
        /// <summary>
        /// 第一触点设定点下限
        /// </summary>
        public Double FirstContactLower
        {
            // None of these accessors check their value, so a lower limit above its upper limit,
            // or a set value outside its band, is stored as given.
            get { return _firstContactLower; }
            set { _firstContactLower = value; }
        }
        /// <summary>
        /// 第一触点设定点上限
        /// </summary>
        public Double FirstContactUpper
        {
            get { return _firstContactUpper; }
            set { _firstContactUpper = value; }
        }
        /// <summary>
        /// 第二触点设定点下限
        /// </summary>
        public Double SecondContactLower
        {
            get { return _secondContactLower; }
            set { _secondContactLower = value; }
        }
        /// <summary>
        /// 第二触点设定点上限
        /// </summary>
        public Double SecondContactUpper
        {
            get { return _secondContactUpper; }
            set { _secondContactUpper = value; }
        }
    }
}
