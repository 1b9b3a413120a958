/*
 * Stored form of the digital thermometer. It adds the analog output flag, range, accuracy and
 * error data to the contact thermometer fields and converts back to DigitGaugeInstrument. Member
 * numbers start again at 1 because protobuf-net keeps each subclass's members in a nested message
 * of their own.
 */
using DRADETO.Documenting.DIErrors;
using DRADETO.Documenting.Instruments;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized digital thermometer.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentDigitGauge : DIContactThermometerInstrument
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public bool IsOutEnable { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public DIRange AnalogOutputInfo { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public string AnalogAccuracy { get; set; }

        [ProtoBuf.ProtoMember(4)]
        public DITErrorDataInfo AnalogErrorDataInfo { get; set; }

        public DIInstrumentDigitGauge() { }

        public DIInstrumentDigitGauge(DigitGaugeInstrument instrument)
            : base(instrument)
        {
            IsOutEnable = instrument.IsOutEnable;
            AnalogOutputInfo = instrument.AnalogOutputInfo;
            AnalogAccuracy = instrument.AnalogAccuracy;
            // As with the main error info, only the raw data is stored, and a missing analog error
            // info gives null.
            AnalogErrorDataInfo = instrument.AnalogErrorInfo == null ? null : instrument.AnalogErrorInfo.ErrorDataInfo;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new DigitGaugeInstrument(this);
        }
    }
}
