/*
 * Models a surface thermometer, adding only a scale interval to TInstrument. Both constructors set
 * the base and then the interval. DIInstrumentSurface is the stored form, and Edit copies the
 * interval only from another SurfaceInstrument.
 */
using System;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// A surface thermometer under test, read off its scale.
    /// </summary>
    public class SurfaceInstrument : TInstrument
    {
        public double ScaleInterval { get; set; }

        /// <summary>
        /// Passes the one range into both range arguments of the base and null for the argument
        /// after them, as the other single-range instruments do.
        /// </summary>
        public SurfaceInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime,
            double scaleInterval, double resolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, range, null, accuracy,
                   errorDataInfo, createTime, updateTime, resolution)
        {
            ScaleInterval = scaleInterval;
        }

        internal SurfaceInstrument(DIInstrumentSurface di)
            : base(di)
        {
            // The interval is read back from the stored record, after the base has restored the
            // shared fields.
            ScaleInterval = di.ScaleInterval;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentSurface(this);
        }

        /// <summary>
        /// The base copies the common fields first. A source of another instrument kind leaves this
        /// instrument's ScaleInterval unchanged.
        /// </summary>
        public override void Edit(TInstrument srcInstrument)
        {
            base.Edit(srcInstrument);
            SurfaceInstrument src = srcInstrument as SurfaceInstrument;
            if (src != null)
                ScaleInterval = src.ScaleInterval;
        }
    }
}
