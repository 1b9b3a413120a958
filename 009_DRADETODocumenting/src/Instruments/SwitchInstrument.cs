/*
 * Models a temperature switch. It keeps the setpoint as a TValue, its allowed error, the test
 * band, the contact type and category, and the allowed deadband. The public constructor creates a
 * new instrument, stamping both times with the current time. The internal constructor restores one
 * from DIInstrumentSwitch, including the setpoint's decimals. Edit copies the switch fields only
 * when the source is also a SwitchInstrument.
 */
using System;
using SelreFen.Application.Core;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Types;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// A temperature switch under test: the setpoint its contact acts at and the allowed error,
    /// the test band (lower, upper) the block ramps through, the contact type and category, and
    /// the allowed deadband.
    /// </summary>
    public class SwitchInstrument : TInstrument
    {
        /// <summary>
        /// A TValue, so it carries its decimal count as well as the number.
        /// </summary>
        public TValue SetPoint { get; set; }

        public double SetpointError { get; set; }

        public double SetpointLower { get; set; }

        public double SetpointUpper { get; set; }

        public SwitchType SwitchType { get; set; }

        /// <summary>
        /// The spelling is the one the callers use.
        /// </summary>
        public SwitchCategory SwitchCatgory { get; set; }

        public double DeadBandMin { get; set; }

        public double DeadBandMax { get; set; }

        /// <summary>
        /// Unlike the other instruments, this constructor takes no times; creation and update are
        /// both set to DateTime.Now.
        /// </summary>
        public SwitchInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, double setpoint, double setpointError, TErrorDataInfo errorDataInfo,
            SwitchType switchType, double setpointLower, double setpointUpper, SwitchCategory switchCategory,
            double deadBandMin, double deadBandMax, double resolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, range, null, accuracy,
                   errorDataInfo, DateTime.Now, DateTime.Now, resolution)
        {
            // The setpoint takes the range's decimals, for example 80 with a one-decimal range
            // becomes TValue(80, 1). Without a range it gets 0 decimals.
            SetPoint = new TValue(setpoint, range == null ? 0 : range.Decimals);
            SetpointError = setpointError;
            SetpointLower = setpointLower;
            SetpointUpper = setpointUpper;
            SwitchType = switchType;
            SwitchCatgory = switchCategory;
            DeadBandMin = deadBandMin;
            DeadBandMax = deadBandMax;
        }

        internal SwitchInstrument(DIInstrumentSwitch di)
            : base(di)
        {
            // Decimals come from the stored SetPointDecimals, not from the range, so they survive
            // even if the range changes.
            SetPoint = new TValue(di.SetPoint, di.SetPointDecimals);
            SetpointError = di.SetpointError;
            SetpointLower = di.SetpointLower;
            SetpointUpper = di.SetpointUpper;
            SwitchType = di.SwitchType;
            SwitchCatgory = di.SwitchCategory;
            DeadBandMin = di.DeadBandMin;
            DeadBandMax = di.DeadBandMax;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentSwitch(this);
        }

        /// <summary>
        /// The base copies the shared fields first; the switch fields follow only for a matching
        /// source.
        /// </summary>
        public override void Edit(TInstrument srcInstrument)
        {
            base.Edit(srcInstrument);
            SwitchInstrument src = srcInstrument as SwitchInstrument;
            if (src != null)
            {
                // The TValue object is assigned from the source, so both instruments then refer to
                // that same setpoint object.
                SetPoint = src.SetPoint;
                SetpointError = src.SetpointError;
                SetpointLower = src.SetpointLower;
                SetpointUpper = src.SetpointUpper;
                SwitchType = src.SwitchType;
                SwitchCatgory = src.SwitchCatgory;
                DeadBandMin = src.DeadBandMin;
                DeadBandMax = src.DeadBandMax;
            }
        }
    }
}
