/*
 * Models a thermocouple under test. It adds the thermocouple type, the cold junction compensation
 * mode and a fixed junction temperature in Celsius to TInstrument. Both constructors set the base
 * first and then these three fields. Saving goes through DIInstrumentTC, and Edit copies the
 * fields only from another TCInstrument.
 */
using System;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// A thermocouple under test: its type and cold junction compensation (built in, or a fixed
    /// junction temperature in Celsius).
    /// </summary>
    public class TCInstrument : TInstrument
    {
        public TCType TCType { get; set; }

        public DRADETO.Module.Electric.CJCType CJCType { get; set; }

        /// <summary>
        /// Stored in every mode, whatever CJCType is set to.
        /// </summary>
        public double FixedCJC { get; set; }

        /// <summary>
        /// Passes the one range into both range arguments of the base and null for the argument
        /// after them.
        /// </summary>
        public TCInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime,
            TCType tcType, DRADETO.Module.Electric.CJCType cjcType, double fixedCJC, double resolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, range, null, accuracy,
                   errorDataInfo, createTime, updateTime, resolution)
        {
            TCType = tcType;
            CJCType = cjcType;
            FixedCJC = fixedCJC;
        }

        /// <summary>
        /// Used when loading; the base restores the shared fields and the three thermocouple fields
        /// are read here.
        /// </summary>
        internal TCInstrument(DIInstrumentTC diInstrument)
            : base(diInstrument)
        {
            TCType = diInstrument.TCType;
            CJCType = diInstrument.CJCType;
            FixedCJC = diInstrument.FixedCJC;
        }

        /// <summary>
        /// This record type decides which class the instrument comes back as when it is loaded.
        /// </summary>
        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentTC(this);
        }

        /// <summary>
        /// A source of another instrument kind updates only the base fields and leaves the
        /// thermocouple settings unchanged.
        /// </summary>
        public override void Edit(TInstrument srcInstrument)
        {
            base.Edit(srcInstrument);
            TCInstrument src = srcInstrument as TCInstrument;
            if (src != null)
            {
                TCType = src.TCType;
                CJCType = src.CJCType;
                FixedCJC = src.FixedCJC;
            }
        }
    }
}
