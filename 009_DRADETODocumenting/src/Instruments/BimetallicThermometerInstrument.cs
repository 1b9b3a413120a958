/*
 * Models a bimetallic thermometer with no state of its own. All scale, contact and tolerance data
 * lives in TContactThermometerInstrument, and both constructors pass straight through to it.
 * ConverToDIInstrument picks DIInstrumentBimetallic as the stored form, and the internal
 * constructor rebuilds the instrument from that same record type, keeping the kind across a save
 * and load.
 */
using System;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// A bimetallic thermometer (dial, optionally with contacts) under test.
    /// </summary>
    public class BimetallicThermometerInstrument : TContactThermometerInstrument
    {
        /// <summary>
        /// Every argument reaches the base unchanged; nothing is checked or adjusted here.
        /// </summary>
        public BimetallicThermometerInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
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
        internal BimetallicThermometerInstrument(DIInstrumentBimetallic di)
            : base(di)
        {
        }

        /// <summary>
        /// This record type decides which class the instrument comes back as when it is loaded.
        /// </summary>
        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentBimetallic(this);
        }
    }
}
