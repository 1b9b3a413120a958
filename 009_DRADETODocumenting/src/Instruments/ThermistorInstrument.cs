/*
 * Extends TInstrument with the wiring and the three curve parameters of a thermistor. Both
 * constructors let the base set the shared fields first and then set the four extra ones. The
 * conversion override stores the instrument as DIInstrumentThermistor, and Edit copies the extra
 * fields after the shared ones.
 */
using System;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// A thermistor under test: its wiring and the three coefficients of its resistance curve.
    /// </summary>
    public class ThermistorInstrument : TInstrument
    {
        public DRADETO.Module.Electric.Wires WiredType { get; set; }

        public double Param1 { get; set; }

        public double Param2 { get; set; }

        public double Param3 { get; set; }

        /// <summary>
        /// The single range is passed as both input and output range, and no transfer function is
        /// given. The base therefore parses the error data against that range with a null transfer
        /// function.
        /// </summary>
        public ThermistorInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime,
            DRADETO.Module.Electric.Wires wiredType, double param1, double param2, double param3, double resolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, range, null, accuracy,
                   errorDataInfo, createTime, updateTime, resolution)
        {
            WiredType = wiredType;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
        }

        /// <summary>
        /// Takes the four extra values from the stored form after the base has restored the shared
        /// fields.
        /// </summary>
        internal ThermistorInstrument(DIInstrumentThermistor di)
            : base(di)
        {
            WiredType = di.WiredType;
            Param1 = di.Param1;
            Param2 = di.Param2;
            Param3 = di.Param3;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentThermistor(this);
        }

        public override void Edit(TInstrument srcInstrument)
        {
            base.Edit(srcInstrument);
            // When the source is another kind of instrument, the shared fields still change, but
            // the wiring and the parameters keep their current values.
            ThermistorInstrument src = srcInstrument as ThermistorInstrument;
            if (src != null)
            {
                WiredType = src.WiredType;
                Param1 = src.Param1;
                Param2 = src.Param2;
                Param3 = src.Param3;
            }
        }
    }
}
