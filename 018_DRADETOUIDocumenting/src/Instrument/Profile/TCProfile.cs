/*
 * Defines the default instrument profile for the TC category, kept as a JSON file whose path is
 * FILEPATH. The static constructor makes sure the folder for that file exists, and because it runs
 * on the first access to any static member, reading FILEPATH is enough to create it. The instance
 * constructor fills the inherited range, unit, accuracy and tolerance settings and this class's
 * own fields with starting values; the properties then simply store and return their backing
 * fields.
 */
using DRADETO.Documenting.Types;
using SelreFen.Application.Core;
using System.IO;
using DRADETO.Core;
using DRADETO.Documenting;

namespace DRADETO.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 温度原始记录配置类
    /// </summary>
    public class TCProfile : InstrumentProfile
    {
        internal static readonly string FILEPATH = $"{FilePath.Profiles}\\task\\instrument\\{InstrumentCategory.TC.ToString()}.json";

        private TCType _tCType;
        private DRADETO.Module.Electric.CJCType _cJCType;
        private double _fixedCJC;
        private System.Guid _errorID;
        private double _resolution;
        static TCProfile()
        {
            // Only the instrument folder is created; the file itself is not written here.
            if (!Directory.Exists($"{FilePath.Profiles}\\task\\instrument")) Directory.CreateDirectory($"{FilePath.Profiles}\\task\\instrument");
        }

        public TCProfile()
        {
            this.Name = "TC-000";
            // Input and output both span 0 to 100 with six digits and the same unit id, and the
            // segment points 0 and 100 repeat that span.
            this.InputLRV = 0;
            this.InputURV = 100;
            this.InputDigits = 6;
            this.InputUnitId = 1001;

            this.OutputLRV = 0;
            this.OutputURV = 100;
            this.OutputDigits = 6;
            this.OutputUnitId = 1001;

            this.TransferFunctionCode = 0;
            this.Accuracy = "0.1";
            this.SegmentPoints = new double[] { 0, 100 };
            this.ToleranceStrs = new string[] { "± (0.1+0.002*|t|) °C" };
            this.DisplayToleranceStrs = new string[] { "± (0.1+0.002*|t|) °C" };
            this.ErrorID = System.Guid.Empty;

            this.TCType = TCType.B;
            this.CJCType = DRADETO.Module.Electric.CJCType.Auto;
            // FixedCJC is kept at 0 because CJCType is Auto; it is a value held for the other
            // cold junction types.
            this.FixedCJC = 0;
            this.Resolution = 0.1;
        }

        public TCType TCType
        {
            get
            {
                return _tCType;
            }

            set
            {
                // The setters do no range or consistency check; any value is kept as given.
                _tCType = value;
            }
        }

        public DRADETO.Module.Electric.CJCType CJCType
        {
            get
            {
                return _cJCType;
            }

            set
            {
                _cJCType = value;
            }
        }

        public double FixedCJC
        {
            get
            {
                return _fixedCJC;
            }

            set
            {
                _fixedCJC = value;
            }
        }

        public System.Guid ErrorID
        {
            get
            {
                return _errorID;
            }

            set
            {
                _errorID = value;
            }
        }

        public double Resolution
        {
            get
            {
                return _resolution;
            }

            set
            {
                _resolution = value;
            }
        }
    }
}
