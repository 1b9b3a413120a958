/*
 * Models a filled-system thermometer with no state of its own. All scale, contact and tolerance
 * data lives in TContactThermometerInstrument, and both constructors pass straight through to it.
 * ConverToDIInstrument picks DIInstrumentFilledSystem as the stored form, and the internal
 * constructor rebuilds the instrument from that record type, so the kind survives a save and load.
 */
using System;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// A filled-system thermometer (dial, optionally with contacts) under test.
    /// </summary>
    public class FilledSystemThermometerInstrument : TContactThermometerInstrument
    {
        /// <summary>
        /// Every argument reaches the base unchanged; nothing is checked or adjusted here.
        /// </summary>
        public FilledSystemThermometerInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime,
            int contactCount, double firstContact, double firstContactLower, double firstContactUpper,
            double secondContact, double secondContactLower, double secondContactUpper, double scaleInterval, double resolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, accuracy, errorDataInfo, createTime, updateTime,
                   contactCount, firstContact, firstContactLower, firstContactUpper,
                   secondContact, secondContactLower, secondContactUpper, scaleInterval, resolution)
        {
        }

        /// <summary>
        /// Used when loading; the base reads every stored field from the record.
        /// </summary>
        internal FilledSystemThermometerInstrument(DIInstrumentFilledSystem di)
            : base(di)
        {
        }

        /// <summary>
        /// This record type decides which class the instrument comes back as when it is loaded.
        /// </summary>
        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentFilledSystem(this);
        }
    }
}
