/*
 * Defines the default thermistor instrument profile and the JSON path it is stored under in the
 * profiles folder. The static constructor makes sure the task\instrument folder exists before the
 * type is first used, so code writing to FILEPATH finds its folder in place. The instance
 * constructor gives every inherited range, unit, tolerance and transfer setting, plus the
 * thermistor-specific ones, a starting value.
 */
using System;
using System.IO;

using DRADETO.Core;
using DRADETO.Module;
using DRADETO.Resources;
using DRADETO.Documenting.Types;



namespace DRADETO.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// 热敏电阻配置
    /// </summary>
    public class ThermistorProfile
        : InstrumentProfile
    {
        /// <summary>
        /// Built once from FilePath.Profiles and the Thermistor category, so all thermistor
        /// instrument profiles share this one file under task\instrument.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.Thermistor);

        private DRADETO.Documenting.Types.ThermistorType _thermistorType;
        private double _param1;
        private double _param2;
        private double _param3;
        private Wire _wiredType;
        private double _resolution;

        /// <summary>
        /// Runs once, before FILEPATH or any instance is used, so the folder that FILEPATH points
        /// into is present.
        /// </summary>
        static ThermistorProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles))) Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        public ThermistorProfile()
        {
            this.Name = "TM-000";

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

            // The two segment points span the same 0 to 100 as the input range, giving one
            // interval, and each tolerance array below holds one entry.
            this.SegmentPoints = new double[2] { 0, 100 };
            this.ToleranceStrs = new string[1] { "± (0.1+0.002*|t|) °C" };
            this.DisplayToleranceStrs = new string[1] { "± (0.1+0.002*|t|) °C" };

            this.ThermistorType = ThermistorType.NTC;
            // Param1, Param2 and Param3 are plain numbers here; how they are read depends on
            // ThermistorType, which defaults to NTC.
            this.Param1 = 2252;
            this.Param2 = 25;
            this.Param3 = 3891;
            this.WiredType = Wire.Three;
            this.Resolution = 0.1;
        }

        /// <summary>
        /// From here down the properties are plain backing-field accessors: none of them validates
        /// or converts what is set.
        /// </summary>
        public DRADETO.Documenting.Types.ThermistorType ThermistorType
        {
            set { _thermistorType = value; }
            get { return _thermistorType; }
        }

        public double Param1
        {
            set { _param1 = value; }
            get { return _param1; }
        }
        public double Param2
        {
            set { _param2 = value; }
            get { return _param2; }
        }
        public double Param3
        {
            set { _param3 = value; }
            get { return _param3; }
        }
        public Wire WiredType
        {
            set { _wiredType = value; }
            get { return _wiredType; }
        }

        public double Resolution
        {
            set { _resolution = value; }
            get { return _resolution; }
        }
    }
}
