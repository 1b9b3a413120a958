/*
 * Builds the default settings for a surface thermometer instrument profile and works out where its
 * JSON file is kept. The static constructor runs before the type is first used: it builds the file
 * path under the profiles folder and creates the task\instrument directory if it is missing. The
 * instance constructor then sets a matching 0 to 100 input and output range.
 */
using DRADETO.Core;
using DRADETO.Documenting.Types;
using System.IO;

namespace DRADETO.UI.Documenting.Instrument.Profile
{
    public class SurfaceThermometerProfile : InstrumentProfile
    {
        internal static readonly string FILEPATH;

        private double _scaleInterval;

        static SurfaceThermometerProfile()
        {
            // The file name is the enum member's name, giving
            // ...\task\instrument\SurfaceThermometer.json.
            SurfaceThermometerProfile.FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", (object)FilePath.Profiles, (object)InstrumentCategory.SurfaceThermometer.ToString());
            if (Directory.Exists(string.Format("{0}\\task\\instrument", (object)FilePath.Profiles))) return;
            Directory.CreateDirectory(string.Format("{0}\\task\\instrument", (object)FilePath.Profiles));
        }

        public SurfaceThermometerProfile()
        {
            this.Name = "ST-000";
            this.InputLRV = 0.0;
            this.InputURV = 100.0;
            this.InputDigits = 6;
            this.InputUnitId = 1001;
            this.OutputLRV = 0.0;
            this.OutputURV = 100.0;
            this.OutputDigits = 6;
            this.OutputUnitId = 1001;
            this.TransferFunctionCode = 0;
            this.Accuracy = "0.1";
            this.SegmentPoints = new double[2]
            {
                0.0,
                100.0
            };
            // The tolerance grows with the reading: at 50 °C it is ±0.1 °C.
            this.ToleranceStrs = new string[1]
            {
                "± (0.002*|t|) °C"
            };
            this.DisplayToleranceStrs = new string[1]
            {
                "± (0.002*|t|) °C"
            };
            this.ScaleInterval = 1.0;
        }

        public double ScaleInterval
        {
            get
            {
                return this._scaleInterval;
            }
            set
            {
                // Any double is stored as given, because the setter does no range check.
                this._scaleInterval = value;
            }
        }
    }
}
