/*
 * Models a digital thermometer with contacts and an optional analog output. It adds the output
 * range, accuracy text and a parsed output tolerance to the contact thermometer base. Both
 * constructors set the base first and then AnalogOutputInfo. Only after that do they parse the
 * output tolerance, because ParseAnalogErrorInfo reads the base's InputInfo and AnalogOutputInfo.
 * Saving goes through DIInstrumentDigitGauge, and loading comes back through the internal
 * constructor. Edit copies the analog fields only when the source is also a DigitGaugeInstrument.
 */
using System;
using DRADETO.Documenting.DIErrors;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.TxFunctions;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// A digital thermometer under test: an indicating thermometer with contacts that may also
    /// have an analog output, linear over its range, with its own accuracy and tolerance.
    /// </summary>
    public class DigitGaugeInstrument : TContactThermometerInstrument
    {
        /// <summary>
        /// Only stored and copied here; nothing in this class reads it when parsing the tolerance.
        /// </summary>
        public bool IsOutEnable { get; set; }

        public TRange AnalogOutputInfo { get; set; }

        public string AnalogAccuracy { get; set; }

        /// <summary>
        /// The tolerance of the analog output (null without one).
        /// </summary>
        public TErrorInfo AnalogErrorInfo { get; set; }

        public DigitGaugeInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime,
            int contactCount, double firstContact, double firstContactLower, double firstContactUpper,
            double secondContact, double secondContactLower, double secondContactUpper,
            bool isOutEnable, TRange analogOutputInfo, TErrorDataInfo analogErrorDataInfo, string analogAccuracy,
            double scaleInterval, double resolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, accuracy, errorDataInfo, createTime, updateTime,
                   contactCount, firstContact, firstContactLower, firstContactUpper,
                   secondContact, secondContactLower, secondContactUpper, scaleInterval, resolution)
        {
            IsOutEnable = isOutEnable;
            AnalogOutputInfo = analogOutputInfo;
            AnalogAccuracy = analogAccuracy;
            // Must run after AnalogOutputInfo is assigned; called earlier, it would always return
            // null.
            AnalogErrorInfo = ParseAnalogErrorInfo(analogErrorDataInfo);
        }

        internal DigitGaugeInstrument(DIInstrumentDigitGauge di)
            : base(di)
        {
            IsOutEnable = di.IsOutEnable;
            AnalogOutputInfo = di.AnalogOutputInfo;
            AnalogAccuracy = di.AnalogAccuracy;
            // The stored tolerance data is parsed again on load rather than read back as a ready
            // TErrorInfo.
            AnalogErrorInfo = ParseAnalogErrorInfo(di.AnalogErrorDataInfo);
        }

        /// <summary>
        /// Maps the input range linearly onto the analog output range and parses the tolerance data
        /// against that mapping.
        /// </summary>
        private TErrorInfo ParseAnalogErrorInfo(TErrorDataInfo dataInfo)
        {
            // Returns null when either range is missing, so callers must handle a gauge without an
            // output tolerance.
            if (InputInfo == null || AnalogOutputInfo == null) return null;
            return TErrorInfo.ParseDataInfo(dataInfo, InputInfo, AnalogOutputInfo,
                new TStandardXferFunction(XferFunType.Linear, InputInfo, AnalogOutputInfo));
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentDigitGauge(this);
        }

        /// <summary>
        /// The base copies the shared instrument and contact fields first; the analog fields follow
        /// only for a matching source.
        /// </summary>
        public override void Edit(TInstrument srcInstrument)
        {
            base.Edit(srcInstrument);
            DigitGaugeInstrument src = srcInstrument as DigitGaugeInstrument;
            if (src != null)
            {
                IsOutEnable = src.IsOutEnable;
                AnalogOutputInfo = src.AnalogOutputInfo;
                AnalogAccuracy = src.AnalogAccuracy;
                // The parsed tolerance object is taken from the source as is, not parsed again
                // from this instrument's ranges.
                AnalogErrorInfo = src.AnalogErrorInfo;
            }
        }
    }
}
