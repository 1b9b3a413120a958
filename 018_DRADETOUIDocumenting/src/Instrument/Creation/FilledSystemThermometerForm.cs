using System;

using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Creates or edits a filled-system thermometer: range, tolerance and scale interval. The contact values
    /// come from the edited record, or from the profile for a new one.
    /// </summary>
    public class FilledSystemThermometerForm : ThermometerInfoForm
    {
        private int contactCount;
        private double firstContact, firstContactLower, firstContactUpper;
        private double secondContact, secondContactLower, secondContactUpper;

        public FilledSystemThermometerForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.FilledSystemThermometer,
                   ReadProfile<FilledSystemThermometerProfile>(FilledSystemThermometerProfile.FILEPATH) ?? new FilledSystemThermometerProfile(),
                   FilledSystemThermometerProfile.FILEPATH, true)
        {
        }

        protected override void LoadValues(TInstrument instrument)
        {
            TContactThermometerInstrument ci = instrument as TContactThermometerInstrument;
            FilledSystemThermometerProfile p = (FilledSystemThermometerProfile)Profile;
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
            return new FilledSystemThermometerInstrument(InstrumentCategory.FilledSystemThermometer, TaskName, liSN.TailText, liLocation.TailText,
                liOwner.TailText, liNotes.TailText, flag, range, accuracy, tolerance, DateTime.Now, DateTime.Now,
                contactCount, firstContact, firstContactLower, firstContactUpper,
                secondContact, secondContactLower, secondContactUpper, scaleInterval, resolution);
        }

        protected override void FillProfile()
        {
            ((FilledSystemThermometerProfile)Profile).ScaleInterval = scaleInterval;
        }
    }
}
