using System;

using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Creates or edits a bimetallic (dial) thermometer: range, tolerance and scale interval. The contact values
    /// come from the edited record, or from the profile for a new one. The filled-system form is this form with
    /// its own category, profile and record type.
    /// </summary>
    public class BimetallicThermometerForm : ThermometerInfoForm
    {
        protected int contactCount;
        protected double firstContact, firstContactLower, firstContactUpper;
        protected double secondContact, secondContactLower, secondContactUpper;

        public BimetallicThermometerForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : this(title, instrument, mode, oldName, InstrumentCategory.BimetallicThermometer,
                   ReadProfile<BimetallicThermometerProfile>(BimetallicThermometerProfile.FILEPATH) ?? new BimetallicThermometerProfile(),
                   BimetallicThermometerProfile.FILEPATH)
        {
        }

        protected BimetallicThermometerForm(string title, TInstrument instrument, CreationMode mode, string oldName,
            InstrumentCategory category, InstrumentProfile profile, string profilePath)
            : base(title, instrument, mode, oldName, category, profile, profilePath, true)
        {
        }

        protected override void LoadValues(TInstrument instrument)
        {
            // The contact records and the bimetallic and filled-system profiles name these values
            // alike but share no type.
            dynamic source = (object)(instrument as TContactThermometerInstrument) ?? Profile;
            scaleInterval = source.ScaleInterval;
            contactCount = source.ContactCount;
            firstContact = source.FirstContact;
            firstContactLower = source.FirstContactLower;
            firstContactUpper = source.FirstContactUpper;
            secondContact = source.SecondContact;
            secondContactLower = source.SecondContactLower;
            secondContactUpper = source.SecondContactUpper;
        }

        protected override TInstrument CreateInstrument(CreationFlag flag)
        {
            return new BimetallicThermometerInstrument(InstrumentCategory.BimetallicThermometer, TaskName, liSN.TailText, liLocation.TailText,
                liOwner.TailText, liNotes.TailText, flag, range, accuracy, tolerance, DateTime.Now, DateTime.Now,
                contactCount, firstContact, firstContactLower, firstContactUpper,
                secondContact, secondContactLower, secondContactUpper, scaleInterval, resolution);
        }

        protected override void FillProfile()
        {
            ((dynamic)Profile).ScaleInterval = scaleInterval;
        }
    }
}
