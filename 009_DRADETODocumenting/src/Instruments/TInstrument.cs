/*
 * Models an instrument under test in memory and converts it to and from its stored DIInstrument
 * form. An instrument built from values gets a fresh Id. One rebuilt from a DIInstrument takes its
 * Id and list fields from the stored header. Both paths rebuild ErrorInfo from the error data
 * together with the ranges and the transfer function. The implicit operators carry every
 * conversion: the one toward storage calls the virtual ConverToDIInstrument, so each subclass
 * emits its own DI subclass, and the one back calls the DI object's virtual ConvertToTInstrument.
 * ToHeader and Edit copy the shared fields, and subclasses extend Edit for their own fields.
 */
using System;
using SelreFen.Application.Core;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.TxFunctions;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// An instrument under test (DUT): its identity, ranges, transfer function, accuracy and
    /// tolerance. Categories without fields of their own use this class as it is.
    /// </summary>
    public class TInstrument
    {
        public Guid Id { get; set; }

        public InstrumentCategory Category { get; set; }

        public string Name { get; set; }

        public string SN { get; set; }

        public string Location { get; set; }

        public string Owner { get; set; }

        public string Note { get; set; }

        public CreationFlag CreationFlag { get; set; }

        public TRange InputInfo { get; set; }

        public TRange OutputInfo { get; set; }

        public TXferFuncion XferFunction { get; set; }

        public string Accuracy { get; set; }

        public TErrorInfo ErrorInfo { get; set; }

        public double Resolution { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// True once a result of this instrument has been saved.
        /// </summary>
        public bool IsExecuted { get; set; }

        /// <summary>
        /// Always assigns a new Id. IsExecuted keeps its default of false, so a new instrument
        /// counts as not yet run.
        /// </summary>
        public TInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange inputInfo, TRange outputInfo, TXferFuncion xferFunction, string accuracy,
            TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime, double resolution)
        {
            Id = Guid.NewGuid();
            Category = category;
            Name = name;
            SN = sn;
            Location = location;
            Owner = owner;
            Note = note;
            CreationFlag = creationFlag;
            InputInfo = inputInfo;
            OutputInfo = outputInfo;
            XferFunction = xferFunction;
            Accuracy = accuracy;
            CreateTime = createTime;
            UpdateTime = updateTime;
            Resolution = resolution;
            // ParseDataInfo reads InputInfo, OutputInfo and XferFunction as they were set above,
            // so this assignment has to stay after them; moved earlier, it would see them unset.
            ErrorInfo = TErrorInfo.ParseDataInfo(errorDataInfo, InputInfo, OutputInfo, XferFunction);
        }

        /// <summary>
        /// Used when rebuilding from the stored form, through DIInstrument.ConvertToTInstrument and
        /// the subclass constructors. A missing header is replaced by a new DIInstrumentHeader, so
        /// the header-based fields take whatever that object holds instead of throwing.
        /// </summary>
        protected internal TInstrument(DIInstrument diInstrument)
        {
            DIInstrumentHeader header = diInstrument.Header ?? new DIInstrumentHeader();
            Id = header.Id;
            Category = header.Category;
            Name = header.Name;
            SN = header.SN;
            CreationFlag = header.CreationFlag;
            CreateTime = header.CreateTime;
            UpdateTime = header.UpdateTime;
            IsExecuted = header.IsExecuted;
            Location = diInstrument.Location;
            Owner = diInstrument.Owner;
            Note = diInstrument.Note;
            // The stored DIRange and DIXferFunction values are assigned directly to the runtime
            // types, which relies on conversions between them.
            InputInfo = diInstrument.InputInfo;
            OutputInfo = diInstrument.OutputInfo;
            XferFunction = diInstrument.XferFunction;
            Accuracy = diInstrument.Accuracy;
            Resolution = diInstrument.Resolution;
            // As in the other constructor, the error info is rebuilt from the stored data only
            // after the ranges and the transfer function are in place.
            ErrorInfo = TErrorInfo.ParseDataInfo(diInstrument.ErrorDataInfo, InputInfo, OutputInfo, XferFunction);
        }

        /// <summary>
        /// The header row of this instrument in the lists.
        /// </summary>
        public DIInstrumentHeader ToHeader()
        {
            // Copies only the identity and list fields. DIInstrument's constructor uses this to
            // fill the stored header.
            DIInstrumentHeader header = new DIInstrumentHeader();
            header.Id = Id;
            header.Category = Category;
            header.Name = Name;
            header.SN = SN;
            header.CreationFlag = CreationFlag;
            header.CreateTime = CreateTime;
            header.UpdateTime = UpdateTime;
            header.IsExecuted = IsExecuted;
            return header;
        }

        /// <summary>
        /// The tolerance set for the largest tolerance: indication, hysteresis, repeatability
        /// and setpoint tolerances are that tolerance; the deadband may lie within it on either
        /// side.
        /// </summary>
        public TErrorTolerances GetAllTErrorTolerances(TValue maxTolerance)
        {
            TErrorTolerances tolerances = new TErrorTolerances();
            // With no tolerance, returns the set with every property left at its default.
            if (maxTolerance == null) return tolerances;
            tolerances.MaxIndicationTolerance = maxTolerance;
            tolerances.HysteresisTolerance = maxTolerance;
            tolerances.RepeatabilityTolerance = maxTolerance;
            tolerances.SetpointTolerance = maxTolerance;
            // The low deadband limit is the negated tolerance with the same decimals. For a
            // tolerance of 0.5 with 1 decimal, the deadband runs from -0.5 to 0.5.
            tolerances.DeadbandToleranceLow = new TValue(-maxTolerance.Value, maxTolerance.Decimals);
            tolerances.DeadbandToleranceHigh = maxTolerance;
            tolerances.DeadbandRepeatabilityTolerance = maxTolerance;
            return tolerances;
        }

        /// <summary>
        /// Takes over the edited values of the source; the id stays.
        /// </summary>
        public virtual void Edit(TInstrument srcInstrument)
        {
            // Id, CreateTime and IsExecuted are never copied, so editing changes neither identity
            // nor the executed flag. ErrorInfo is taken from the source as it is, not parsed
            // again.
            Category = srcInstrument.Category;
            Name = srcInstrument.Name;
            SN = srcInstrument.SN;
            Location = srcInstrument.Location;
            Owner = srcInstrument.Owner;
            Note = srcInstrument.Note;
            CreationFlag = srcInstrument.CreationFlag;
            InputInfo = srcInstrument.InputInfo;
            OutputInfo = srcInstrument.OutputInfo;
            XferFunction = srcInstrument.XferFunction;
            Accuracy = srcInstrument.Accuracy;
            ErrorInfo = srcInstrument.ErrorInfo;
            Resolution = srcInstrument.Resolution;
            // UpdateTime comes from the clock, not from the source.
            UpdateTime = DateTime.Now;
        }

        /// <summary>
        /// Each subclass overrides this to return its own DI type, so the stored object keeps the
        /// category's extra fields and protobuf-net writes it under the matching ProtoInclude tag.
        /// </summary>
        protected virtual DIInstrument ConverToDIInstrument()
        {
            return new DIInstrument(this);
        }

        public static implicit operator DIInstrument(TInstrument instrument)
        {
            // Null maps to null. Otherwise, the runtime type of the instrument picks the DI type
            // through the virtual call.
            return instrument == null ? null : instrument.ConverToDIInstrument();
        }

        public static implicit operator TInstrument(DIInstrument diInstrument)
        {
            // Null maps to null. Otherwise, the stored object's runtime type picks which
            // instrument class is built.
            return diInstrument == null ? null : diInstrument.ConvertToTInstrument();
        }
    }
}
