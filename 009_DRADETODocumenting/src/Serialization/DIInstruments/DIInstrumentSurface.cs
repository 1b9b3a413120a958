/*
 * Stored form of a surface thermometer. It adds only the scale interval to the shared fields and
 * converts back to SurfaceInstrument when read.
 */
using DRADETO.Documenting.Instruments;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized surface thermometer.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentSurface : DIInstrument
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public double ScaleInterval { get; set; }

        public DIInstrumentSurface() { }

        public DIInstrumentSurface(SurfaceInstrument instrument)
            : base(instrument)
        {
            ScaleInterval = instrument.ScaleInterval;
        }

        /// <summary>
        /// Decides which instrument class is built when this type is read back.
        /// </summary>
        public override TInstrument ConvertToTInstrument()
        {
            return new SurfaceInstrument(this);
        }
    }
}
