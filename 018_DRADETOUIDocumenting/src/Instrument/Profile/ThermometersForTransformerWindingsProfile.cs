/*
 * Holds the default settings for a transformer-winding thermometer instrument profile. It carries
 * the shared InstrumentProfile values (ranges, digits, unit ids, accuracy, tolerance text), a
 * display scale interval and two contact setpoints, each with a lower and an upper limit. A static
 * constructor makes sure the task\instrument folder under FilePath.Profiles exists on first use of
 * the type. FILEPATH names a JSON file in that folder after the category enum name. The added
 * properties are plain field wrappers with no range checks.
 */
using System;
using System.IO;

using SelreFen.IO.Profile;

using DRADETO.Core;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
namespace DRADETO.UI.Documenting.Instrument.Profile
{
    public class ThermometersForTransformerWindingsProfile : InstrumentProfile
    {
        /// <summary>
        /// The file name is built once from the enum member name, so renaming
        /// ThermometersForTransformerWindings in InstrumentCategory changes which file is used.
        /// </summary>
        internal static readonly String FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.ThermometersForTransformerWindings.ToString());
        static ThermometersForTransformerWindingsProfile()
        {
            // The explicit static constructor runs before the first instance or static member
            // access, after FILEPATH has been initialised. CreateDirectory is reached only when
            // the folder is missing.
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        private double _scaleInterval;//显示刻度间距

        /// <summary>
        /// Starts at 0 and the constructor sets it to 0 again; the contact setpoints below keep
        /// their values whatever this count is.
        /// </summary>
        private int _contactCount = 0;
        private double _firstContact;
        private double _secondContact;
        private double _firstContactLower;
        private double _firstContactUpper;
        private double _secondContactLower;
        private double _secondContactUpper;

        public ThermometersForTransformerWindingsProfile()
            : base()
        {

            this.Name = "TW-000";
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
            this.ToleranceStrs = new string[] { "± 1.0%*FS °C" };
            this.DisplayToleranceStrs = new string[] { "± 1.0%*FS °C" };
            this.ScaleInterval = 1;
            this.ContactCount = 0;
            // The default windows are centred on the setpoints, each ±10: contact one at 50 within
            // 40..60, and contact two at 80 within 70..90.
            this.FirstContact = 50;
            this.SecondContact = 80;
            this.FirstContactLower = 40;
            this.FirstContactUpper = 60;
            this.SecondContactLower = 70;
            this.SecondContactUpper = 90;
           
        }

        /// <summary>
        /// 显示刻度间距
        /// </summary>
        public Double ScaleInterval
        {
            get { return _scaleInterval; }
            set { _scaleInterval = value; }
        }
        /// <summary>
        /// 触点数量
        /// </summary>
        public int ContactCount
        {
            get { return _contactCount; }
            set { _contactCount = value; }
        }

        /// <summary>
        /// 一号动作设定值
        /// </summary>
        public double FirstContact
        {
            get { return _firstContact; }
            set { _firstContact = value; }
        }

        /// <summary>
        /// 二号动作设定值
        /// </summary>
        public double SecondContact
        {
            get { return _secondContact; }
            set { _secondContact = value; }
        }

        /// <summary>
        /// 一号动作误差范围
        /// </summary>
        public double FirstContactLower
        {
            get { return _firstContactLower; }
            set { _firstContactLower = value; }
        }

        /// <summary>
        /// Pairs with FirstContactLower. Nothing here checks that lower stays below upper or that
        /// the setpoint lies between them.
        /// </summary>
        public double FirstContactUpper
        {
            get { return _firstContactUpper; }
            set { _firstContactUpper = value; }
        }

        /// <summary>
        /// 二号动作误差范围
        /// </summary>
        public double SecondContactLower
        {
            get { return _secondContactLower; }
            set { _secondContactLower = value; }
        }

        public double SecondContactUpper
        {
            get { return _secondContactUpper; }
            set { _secondContactUpper = value; }
        }
    }
}
