using System;

using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Creates or edits a liquid-in-glass thermometer: range, tolerance and scale interval. The
    /// record is kept as a <see cref="SurfaceInstrument"/> of the liquid-in-glass category (the
    /// model's instrument with a scale interval and no contacts).
    /// </summary>
    public class LiquidInGlassThermometerForm : ThermometerInfoForm
    {
        public LiquidInGlassThermometerForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.LiquidInGlassThermometer,
                   ReadProfile<LiquidInGlassThermometerProfile>(LiquidInGlassThermometerProfile.FILEPATH) ?? new LiquidInGlassThermometerProfile(),
                   LiquidInGlassThermometerProfile.FILEPATH, true)
        {
        }

        protected override void LoadValues(TInstrument instrument)
        {
            SurfaceInstrument si = instrument as SurfaceInstrument;
            this.scaleInterval = si != null ? si.ScaleInterval : ((LiquidInGlassThermometerProfile)Profile).ScaleInterval;
        }

        protected override TInstrument CreateInstrument(CreationFlag flag)
        {
            return new SurfaceInstrument(InstrumentCategory.LiquidInGlassThermometer, TaskName, liSN.TailText, liLocation.TailText,
                liOwner.TailText, liNotes.TailText, flag, range, accuracy, tolerance, DateTime.Now, DateTime.Now,
                scaleInterval, resolution);
        }

        protected override void FillProfile()
        {
            ((LiquidInGlassThermometerProfile)Profile).ScaleInterval = scaleInterval;
        }
    }
}
