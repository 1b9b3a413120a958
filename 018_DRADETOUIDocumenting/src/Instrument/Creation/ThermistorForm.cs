/*
 * Creates or edits thermistor records on the common thermometer form without a scale interval row,
 * which is why the base receives false. LoadValues loads the wiring, the three coefficients and,
 * for a new record, the resolution. This happens once, while the base constructor runs.
 * CreateInstrument passes those values unchanged into the record, and nothing on this form edits
 * them. FillProfile adds nothing, so saving a new record leaves these profile values exactly as
 * they were read.
 */
using System;

using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Creates or edits a thermistor: range and tolerance. Wiring, the three curve coefficients
    /// and the resolution come from the edited record, or from the profile for a new one.
    /// </summary>
    public class ThermistorForm : ThermometerInfoForm
    {
        private DRADETO.Module.Electric.Wires wiredType;
        private double param1, param2, param3;

        public ThermistorForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.Thermistor,
                   ReadProfile<ThermistorProfile>(ThermistorProfile.FILEPATH) ?? new ThermistorProfile(),
                   ThermistorProfile.FILEPATH, false)
        {
        }

        /// <summary>
        /// Runs from inside the base constructor, before this class's constructor body. It must
        /// therefore work only with the fields it sets itself and the shared values the base has
        /// already loaded.
        /// </summary>
        protected override void LoadValues(TInstrument instrument)
        {
            ThermistorInstrument ti = instrument as ThermistorInstrument;
            ThermistorProfile p = (ThermistorProfile)Profile;
            if (ti != null)
            {
                // For an edited record, resolution is not touched here. It keeps the value the
                // base already took from the instrument.
                wiredType = ti.WiredType;
                param1 = ti.Param1;
                param2 = ti.Param2;
                param3 = ti.Param3;
            }
            else
            {
                // Wire and Wires both count the wires.
                wiredType = (DRADETO.Module.Electric.Wires)(int)p.WiredType;
                param1 = p.Param1;
                param2 = p.Param2;
                param3 = p.Param3;
                // Only a new record takes the profile's resolution. Without a scale interval, the
                // base never recomputes it, so this value goes straight into the rebuilt range.
                resolution = p.Resolution;
            }
        }

        protected override TInstrument CreateInstrument(CreationFlag flag)
        {
            return new ThermistorInstrument(InstrumentCategory.Thermistor, TaskName, liSN.TailText, liLocation.TailText,
                liOwner.TailText, liNotes.TailText, flag, range, accuracy, tolerance, DateTime.Now, DateTime.Now,
                wiredType, param1, param2, param3, resolution);
        }

        /// <summary>
        /// Left empty: the saved profile keeps the wiring, coefficients and resolution it was read
        /// with, plus the shared fields the base writes.
        /// </summary>
        protected override void FillProfile()
        {
        }
    }
}
