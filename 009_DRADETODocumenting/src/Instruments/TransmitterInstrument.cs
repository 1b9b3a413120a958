/*
 * Models a transmitter instrument whose transfer function and error data are built from its input
 * and output ranges, with extra settings for HART devices. Both constructors let the base class
 * store the common data first, then set the transmitter type, and take the process type only for
 * HART. The transfer function must exist before TErrorInfo.ParseDataInfo runs, and tolerances are
 * filled last from the parsed maximum tolerance. Serialization goes through
 * DIInstrumentTransmitter, and Edit copies the two transmitter settings on top of the base copy.
 */
using System;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.TxFunctions;
using SelreFen.Application.Core;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Results;
using DRADETO.Module.Electric;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// 变送器
    /// </summary>
    public class TransmitterInstrument : TInstrument
    {
        #region 基本数据
        /// <summary>
        /// Shared static range from 0 to 100 percent, with IOType.None.
        /// </summary>
        public static readonly TRange HARTPercentRange =
                new TRange(IOType.None,
                           new TValue(1, 2),
                           0,
                           100,
                           3,
                           6,
                           UndefinedUnit.percent);

        /// <summary>
        /// Shared static electrical range from 4 to 20 mA.
        /// </summary>
        public static readonly TRange HARTOutputRagne =
                new TRange(IOType.Electrical,
                   new TValue(1, 4),
                   4,
                   20,
                   4,
                   6,
            ElectricUnit.mA);
        #endregion


        #region 属性，字段
        TransmitterType _transmitterType = TransmitterType.Analog;

        public TransmitterType TransmitterType
        {
            get { return _transmitterType; }
            set { _transmitterType = value; }
        }

        /// <summary>
        /// Defaults to AO; for non-HART transmitters the constructors never change it.
        /// </summary>
        HartProcessType _hartProcessType = HartProcessType.AO;

        public HartProcessType HartProcessType
        {
            get { return _hartProcessType; }
            set { _hartProcessType = value; }
        }

        public HartProcessItem ProcesItem
        {
            get
            {
                // Maps the stored process type to the HART item: PERCENT to PercentOfRange, AO to
                // PVAO, CA to LoopCurrent, and PV or any other value to PV.
                switch (_hartProcessType)
                {
                    case HartProcessType.PERCENT:
                        return HartProcessItem.PercentOfRange;
                    case HartProcessType.AO:
                        return HartProcessItem.PVAO;
                    case HartProcessType.CA:
                        return HartProcessItem.LoopCurrent;
                    case HartProcessType.PV:
                    default:
                        return HartProcessItem.PV;
                }
            }
        }

        #endregion
        #region 构造函数
        /// <summary>
        /// Seven accuracy grades in ascending order, from 0.1 to 2.5.
        /// </summary>
        public static readonly double[] AccuracyArray =
                new double[] 
            { 
      0.1,
     0.2,
     0.5,
     1,
     1.5,
     2,
     2.5};


        public TransmitterInstrument(InstrumentCategory category, string name, string sn, string location,
            string owner, string note, CreationFlag creationFlag, TRange inputInfo, TRange outputInfo,
            XferFunType functype,
            string accuracy,
            TErrorDataInfo errorDataInfo, DateTime createTime, DateTime updateTime,
            TransmitterType transmitterType, HartProcessType processType,double resolution)
            : base(category, name, sn, location, owner, note, 
            creationFlag, inputInfo, outputInfo, null, accuracy, 
            errorDataInfo, createTime, updateTime, resolution)
        {
            
            // The base receives null for the transfer function, so it is built here from functype
            // and the stored ranges, before parsing the error data that needs it; a null parse
            // result skips the tolerance step.
            TransmitterType = transmitterType;
            if (TransmitterType == TransmitterType.HART)
                HartProcessType = processType;
            XferFunction = new TStandardXferFunction(functype, InputInfo, OutputInfo);

            ErrorInfo = TErrorInfo.ParseDataInfo(errorDataInfo, InputInfo, OutputInfo, XferFunction);
            if (ErrorInfo != null)
                ErrorInfo.ErrorDataInfo.ErrorTolerances = this.GetAllTErrorTolerances(ErrorInfo.MaxTolerance);
        }

        /// <summary>
        /// 构造一个变送器对象
        /// </summary>
        /// <param name="diInstrument"></param>
        internal TransmitterInstrument(DIInstrumentTransmitter diInstrument)
            : base(diInstrument)
        {
            TransmitterType = diInstrument.TransmitterType;
            if (TransmitterType == TransmitterType.HART)
            {
                HartProcessType = diInstrument.HartProcessType;
                // For a HART device reading the primary variable, output is the same quantity as
                // input, so the output range is replaced by the input range and the transfer
                // function and error info are rebuilt against it, keeping the function type the
                // base built.
                if (HartProcessType == HartProcessType.PV)
                {
                    OutputInfo = InputInfo;
                    XferFunction = new TStandardXferFunction(XferFunction.FunType, InputInfo, OutputInfo);
                    ErrorInfo = TErrorInfo.ParseDataInfo(diInstrument.ErrorDataInfo, InputInfo, OutputInfo, XferFunction);
                }
            }
            // Runs on every path, so tolerances match the final ErrorInfo, whether it was rebuilt
            // above or left from the base.
            if (ErrorInfo != null)
                ErrorInfo.ErrorDataInfo.ErrorTolerances = this.GetAllTErrorTolerances(ErrorInfo.MaxTolerance);
        }

        #endregion
        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentTransmitter(this);
        }

        #region IEdit接口实现
        /// <summary>
        /// A source that is not a TransmitterInstrument is ignored entirely, base fields included;
        /// the process type is copied even from non-HART sources.
        /// </summary>
        public override void Edit(TInstrument srcInstrument)
        {
            TransmitterInstrument src = srcInstrument as TransmitterInstrument;
            if (src != null)
            {
                base.Edit(srcInstrument);
                TransmitterType = src.TransmitterType;
                HartProcessType = src.HartProcessType;
            }
            
        }
        #endregion
    }
}
