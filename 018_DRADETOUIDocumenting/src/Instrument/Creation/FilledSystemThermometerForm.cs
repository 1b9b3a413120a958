/*
 * Creates or edits filled-system thermometer records by reusing the bimetallic form and giving it
 * the filled-system category and profile file. The constructor reads the saved profile, or starts
 * from a new empty profile when the file is missing. CreateInstrument then packs the entered
 * values into a new record stamped with the current time.
 */
using System;

using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Creates or edits a filled-system thermometer: the bimetallic form with this category, profile and record type.
    /// </summary>
    public class FilledSystemThermometerForm : BimetallicThermometerForm
    {
        /// <summary>
        /// The same FILEPATH is used twice: once now to read the defaults, and again on save to
        /// write them back. The form therefore always works from a single file.
        /// </summary>
        public FilledSystemThermometerForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.FilledSystemThermometer,
                   ReadProfile<FilledSystemThermometerProfile>(FilledSystemThermometerProfile.FILEPATH) ?? new FilledSystemThermometerProfile(),
                   FilledSystemThermometerProfile.FILEPATH)
        {
        }

        protected override TInstrument CreateInstrument(CreationFlag flag)
        {
            // Both date arguments take DateTime.Now. The contact fields, the scale interval and
            // the resolution are inherited from the base forms, not declared here.
            return new FilledSystemThermometerInstrument(InstrumentCategory.FilledSystemThermometer, TaskName, liSN.TailText, liLocation.TailText,
                liOwner.TailText, liNotes.TailText, flag, range, accuracy, tolerance, DateTime.Now, DateTime.Now,
                contactCount, firstContact, firstContactLower, firstContactUpper,
                secondContact, secondContactLower, secondContactUpper, scaleInterval, resolution);
        }
    }
}
