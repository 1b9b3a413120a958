/*
 * Defines the default profile for transmitters, with one JSON file shared by every
 * TransmitterType. It holds the common InstrumentProfile settings plus transmitter type, HART
 * process variable choice and resolution. On first use of the type, the static constructor creates
 * the task\instrument folder under FilePath.Profiles when it is missing.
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
    public class TransmitterProfile : InstrumentProfile
    {
        /// <summary>
        /// One profile file for all transmitter types.
        /// </summary>
        internal static readonly String FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.Transmitter.ToString());

        private TransmitterType _transmitterType;
        private HartProcessType _transmitterProcessType;
        private Double _resolution;//分辨率

        /// <summary>
        /// This is the same folder the thermometer profile creates, so whichever of the two types
        /// is used first makes it and the other skips CreateDirectory.
        /// </summary>
        static TransmitterProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        public TransmitterProfile()
            : base()
        {
            this.Name = "TT-000";
            this.InputLRV = 0;
            this.InputURV = 100;
            this.InputDigits = 6;
            this.InputUnitId = 1001;
            // Input defaults to 0..100 and output to 4..20, on a different unit id from the input.
            // The thermometer profile instead uses 0..100 on unit id 1001 for both.
            this.OutputLRV = 4;
            this.OutputURV = 20;
            this.OutputDigits = 6;
            this.OutputUnitId = 1211;
            this.TransferFunctionCode = 0;
            this.Accuracy = "0.1";
            this.SegmentPoints = null;
            this.ToleranceStrs = new string[] { "± 0.1%*FS °C" };
            this.DisplayToleranceStrs = new string[] { "± 0.1%*FS °C" };
           
            this.TransmitterType = TransmitterType.Analog;
            this.TransmitterProcessType = HartProcessType.PV;
            // Matches the 0.1 accuracy default; the property itself accepts any value, including
            // zero or negative.
            this.Resolution = 0.1;
        }

        /// <summary>
        /// 变送器类型，温度/压力
        /// </summary>
        public TransmitterType TransmitterType
        {
            get { return _transmitterType; }
            set { _transmitterType = value; }
        }

        /// <summary>
        /// HART变送器的类型
        /// </summary>
        public HartProcessType TransmitterProcessType
        {
            get { return _transmitterProcessType; }
            set { _transmitterProcessType = value; }
        }

        public double Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }
    }
}
