using System;

using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Creates or edits a bimetallic (dial) thermometer: range, tolerance and scale interval. The contact values
    /// come from the edited record, or from the profile for a new one.
    /// </summary>
    public class BimetallicThermometerForm : ThermometerInfoForm
    {
        private int contactCount;
        private double firstContact, firstContactLower, firstContactUpper;
        private double secondContact, secondContactLower, secondContactUpper;

        public BimetallicThermometerForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.BimetallicThermometer,
                   ReadProfile<BimetallicThermometerProfile>(BimetallicThermometerProfile.FILEPATH) ?? new BimetallicThermometerProfile(),
                   BimetallicThermometerProfile.FILEPATH, true)
        {
        }

        protected override void LoadValues(TInstrument instrument)
        {
            TContactThermometerInstrument ci = instrument as TContactThermometerInstrument;
            BimetallicThermometerProfile p = (BimetallicThermometerProfile)Profile;
            if (ci != null)
            {
                scaleInterval = ci.ScaleInterval;
                contactCount = ci.ContactCount;
                firstContact = ci.FirstContact;
                firstContactLower = ci.FirstContactLower;
                firstContactUpper = ci.FirstContactUpper;
                secondContact = ci.SecondContact;
                secondContactLower = ci.SecondContactLower;
                secondContactUpper = ci.SecondContactUpper;
            }
            else
            {
                scaleInterval = p.ScaleInterval;
                contactCount = p.ContactCount;
                firstContact = p.FirstContact;
                firstContactLower = p.FirstContactLower;
                firstContactUpper = p.FirstContactUpper;
                secondContact = p.SecondContact;
                secondContactLower = p.SecondContactLower;
                secondContactUpper = p.SecondContactUpper;
            }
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
            ((BimetallicThermometerProfile)Profile).ScaleInterval = scaleInterval;
        }
    }
}
