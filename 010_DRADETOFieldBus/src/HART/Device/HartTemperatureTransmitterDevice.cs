using System.Collections.Generic;
using DRADETO.FieldBus.HART.Common;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using Unit = SelreFen.Application.Core.Unit;

namespace DRADETO.FieldBus.HART.Device
{
    /// <summary>
    /// Base of the temperature transmitter drivers: the cached values of up to two sensor inputs,
    /// the sensor, wiring and cold junction settings the drivers read and write with their
    /// device-specific commands, and the parsers those commands register. What a driver does not
    /// override gives the cached value or, for a setting, the response code "command not
    /// implemented".
    /// </summary>
    public class HartTemperatureTransmitterDevice : HartDDDevice
    {
        /// <summary>
        /// Response code of a command the device does not implement.
        /// </summary>
        private const byte RC_CommandNotImplemented = 64;

        private readonly Dictionary<byte, CommandParserHandler> _TemperatureSensorsCommandParsers = new Dictionary<byte, CommandParserHandler>(10);
        private SensorClass _SensorClassType01 = SensorClass.Unknown;
        private SensorClass _SensorClassType02 = SensorClass.Unknown;
        private TemperatureSensor _TransferSensor;
        private TemperatureUnit _ConformTrimUnit;
        private ushort _TargetTrimSensorUnitID;
        private NotifyProcedureEventHandler _OnNotifyProcedure;

        /// <summary>
        /// Units the device offers: code and symbol.
        /// </summary>
        protected Dictionary<byte, string> supportUnits = new Dictionary<byte, string>()
        {
            {(byte)HartUnitCode.Temp_C, HartUnitCode.Temp_C.ToSymbol()},
            {(byte)HartUnitCode.Temp_F, HartUnitCode.Temp_F.ToSymbol()},
            {(byte)HartUnitCode.Temp_K, HartUnitCode.Temp_K.ToSymbol()},
        };

        protected HValueStatus<byte> _iCJC_Type_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iCJC_Type_02 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iCJC_Unit_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iCJC_Unit_02 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Class_Type_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Class_Type_02 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Status_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Status_02 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Type_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Type_02 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Unit_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Unit_02 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Unit_Code_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iWire_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iWire_02 = new HValueStatus<byte>();
        protected HValueStatus<float> _iCJC_Fixed_Value_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iCJC_Fixed_Value_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_2Wire_Offset_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_2Wire_Offset_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Damping_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Damping_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Lower_Limit_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Lower_Limit_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Lower_Trim_Point_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Lower_Trim_Point_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Min_Span_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Min_Span_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Lower_Limit_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Lower_Limit_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Lower_Max_Limit_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Lower_Max_Limit_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Lower_Min_Limit_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Lower_Min_Limit_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Min_Span_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Min_Span_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Single_Point_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Single_Point_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Upper_Limit_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Upper_Limit_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Upper_Max_Limit_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Upper_Max_Limit_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Upper_Min_Limit_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_Upper_Min_Limit_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Upper_Limit_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Upper_Limit_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Upper_Trim_Point_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Upper_Trim_Point_02 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Value_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Value_02 = new HValueStatus<float>();
        protected HValueStatus<uint> _iSensor_SN_01 = new HValueStatus<uint>();
        protected HValueStatus<uint> _iSensor_SN_02 = new HValueStatus<uint>();

        public HartTemperatureTransmitterDevice(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
        }

        /// <summary>
        /// Parsers of the driver's commands; they take precedence over the common ones.
        /// </summary>
        protected Dictionary<byte, CommandParserHandler> TemperatureSensorsCommandParsers
        {
            get { return _TemperatureSensorsCommandParsers; }
        }

        protected override CommandParserHandler GetCommandParser(byte command)
        {
            CommandParserHandler handler;
            if (_TemperatureSensorsCommandParsers.TryGetValue(command, out handler))
                return handler;
            return base.GetCommandParser(command);
        }

        public override bool IsTemperatureHart
        {
            get { return true; }
        }

        public HValueStatus<byte> iCJC_Type_01
        {
            get { return _iCJC_Type_01; }
        }

        public HValueStatus<byte> iSensor_Type_01
        {
            get { return _iSensor_Type_01; }
        }

        public HValueStatus<byte> iSensor_Type_02
        {
            get { return _iSensor_Type_02; }
        }

        public HValueStatus<byte> iWire_01
        {
            get { return _iWire_01; }
        }

        public HValueStatus<byte> iWire_02
        {
            get { return _iWire_02; }
        }

        /// <summary>
        /// The temperature sensor the device's sensor type stands for, as GetTransferSensor
        /// last found it.
        /// </summary>
        public TemperatureSensor TransferSensor
        {
            get { return _TransferSensor; }
            protected set { _TransferSensor = value; }
        }

        /// <summary>
        /// Temperature unit the trim values are given in.
        /// </summary>
        public TemperatureUnit ConformTrimUnit
        {
            get { return _ConformTrimUnit; }
            set { _ConformTrimUnit = value; }
        }

        /// <summary>
        /// HART unit code of the sensor input being trimmed.
        /// </summary>
        public ushort TargetTrimSensorUnitID
        {
            get { return _TargetTrimSensorUnitID; }
            set { _TargetTrimSensorUnitID = value; }
        }

        /// <summary>
        /// The instrument's unit of the sensor input being trimmed.
        /// </summary>
        public Unit TargetTrimSensorSystemUnit
        {
            get { return HUnitMaps.GetSystemUnitId(_TargetTrimSensorUnitID); }
        }

        /// <summary>
        /// Receives the progress of a long trim procedure.
        /// </summary>
        public NotifyProcedureEventHandler OnNotifyProcedure
        {
            get { return _OnNotifyProcedure; }
            set { _OnNotifyProcedure = value; }
        }

        /// <summary>
        /// A failed read or write (an error that is no warning) is thrown as a HartException;
        /// the property name and direction go to the trace.
        /// </summary>
        protected void ManagerPropertyHartError(string propertyName, HartError err, bool isWrite = false)
        {
            if (HartError.IsNullOrNoError(err) || err.IsWarning)
                return;

            DebugEx.TraceLine(string.Format("{0} {1} failed: {2}", isWrite ? "write" : "read", propertyName, err));
            throw new HartException(err);
        }

        private static HartError NotImplementedError()
        {
            return new HartCommandError(0, RC_CommandNotImplemented);
        }

        #region properties of the sensor inputs
        /// <summary>
        /// What trim information the device gives.
        /// </summary>
        public virtual TrimInfoMode DeviceTrimInfoMode
        {
            get { return TrimInfoMode.Default; }
        }

        /// <summary>
        /// Measured value of input 1: the primary variable.
        /// </summary>
        public virtual float SensorValue01
        {
            get
            {
                float value;
                ManagerPropertyHartError("SensorValue01", ReadVolatilePV(out value), false);
                return value;
            }
        }

        /// <summary>
        /// Measured value of input 2: the secondary variable.
        /// </summary>
        public virtual float SensorValue02
        {
            get
            {
                float value;
                ManagerPropertyHartError("SensorValue02", ReadVolatileSV(false, out value), false);
                return value;
            }
        }

        /// <summary>
        /// Unit of input 1: the PV unit (command 44 writes it).
        /// </summary>
        public virtual byte SensorUnit01
        {
            get
            {
                byte value;
                ManagerPropertyHartError("SensorUnit01", ReadPVUnitCode(false, out value), false);
                return value;
            }
            set
            {
                ManagerPropertyHartError("SensorUnit01", WritePVUnit(value), true);
            }
        }

        /// <summary>
        /// Damping of input 1 in seconds (commands 15 and 34).
        /// </summary>
        public virtual float SensorDamping01
        {
            get
            {
                float value;
                ManagerPropertyHartError("SensorDamping01", ReadDamping(false, out value), false);
                return value;
            }
            set
            {
                ManagerPropertyHartError("SensorDamping01", WriteDamping(value), true);
            }
        }

        /// <summary>
        /// Serial number of sensor 1 (command 14 reads it, command 49 writes it).
        /// </summary>
        public virtual uint SensorSN01
        {
            get
            {
                uint value;
                ManagerPropertyHartError("SensorSN01", ReadSensorSN(false, out value), false);
                return value;
            }
            set
            {
                HartError err = SendCommand(49, (byte)(value >> 16), (byte)(value >> 8), (byte)value);
                _iSensor_SN.Status = HValueStatus.Invalid;
                ManagerPropertyHartError("SensorSN01", err, true);
            }
        }

        /// <summary>
        /// Lower sensor limit of input 1 (command 14).
        /// </summary>
        public virtual float SensorLowerLimit01
        {
            get
            {
                float value;
                ManagerPropertyHartError("SensorLowerLimit01", ReadSensorLowerLimit(false, out value), false);
                return value;
            }
        }

        /// <summary>
        /// Upper sensor limit of input 1 (command 14).
        /// </summary>
        public virtual float SensorUpperLimit01
        {
            get
            {
                float value;
                ManagerPropertyHartError("SensorUpperLimit01", ReadSensorUpperLimit(false, out value), false);
                return value;
            }
        }

        /// <summary>
        /// Minimum span of input 1 (command 14).
        /// </summary>
        public virtual float SensorMinSpan01
        {
            get
            {
                if (!_iSensor_Min_Span.IsGood)
                    ManagerPropertyHartError("SensorMinSpan01", SendCommand(14), false);
                return _iSensor_Min_Span.Value;
            }
        }

        public virtual bool IsCJCFixedValueEnable01
        {
            get { return false; }
        }

        public virtual bool IsCJCFixedValueEnable02
        {
            get { return false; }
        }

        public virtual bool IsSensor2WireOffsetEnabled01
        {
            get { return false; }
        }

        public virtual bool IsSensor2WireOffsetEnabled02
        {
            get { return false; }
        }

        /// <summary>
        /// Sensor type code of input 1.
        /// </summary>
        public virtual byte SensorType01
        {
            get { return _iSensor_Type_01.Value; }
            set { ManagerPropertyHartError("SensorType01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Wiring code of input 1.
        /// </summary>
        public virtual byte Wires01
        {
            get { return _iWire_01.Value; }
            set { ManagerPropertyHartError("Wires01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Cold junction compensation type of input 1.
        /// </summary>
        public virtual byte CJCType01
        {
            get { return _iCJC_Type_01.Value; }
            set { ManagerPropertyHartError("CJCType01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Unit of the fixed cold junction value of input 1.
        /// </summary>
        public virtual byte CJCUnit01
        {
            get { return _iCJC_Unit_01.Value; }
            set { ManagerPropertyHartError("CJCUnit01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Fixed cold junction temperature of input 1.
        /// </summary>
        public virtual float CJCFixedValue01
        {
            get { return _iCJC_Fixed_Value_01.Value; }
            set { ManagerPropertyHartError("CJCFixedValue01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Lead resistance offset of input 1 in 2-wire connection.
        /// </summary>
        public virtual float Sensor2WireOffset01
        {
            get { return _iSensor_2Wire_Offset_01.Value; }
            set { ManagerPropertyHartError("Sensor2WireOffset01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Single point trim (bias) of input 1.
        /// </summary>
        public virtual float SensorTrimSinglePoint01
        {
            get { return _iSensor_Trim_Single_Point_01.Value; }
            set { ManagerPropertyHartError("SensorTrimSinglePoint01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Status code of input 1.
        /// </summary>
        public virtual byte SensorStatus01
        {
            get { return _iSensor_Status_01.Value; }
        }

        /// <summary>
        /// Trim limit of input 1 as last read.
        /// </summary>
        public virtual float SensorTrimLowerLimit01
        {
            get { return _iSensor_Trim_Lower_Limit_01.Value; }
        }

        /// <summary>
        /// Trim limit of input 1 as last read.
        /// </summary>
        public virtual float SensorTrimUpperLimit01
        {
            get { return _iSensor_Trim_Upper_Limit_01.Value; }
        }

        /// <summary>
        /// Trim limit of input 1 as last read.
        /// </summary>
        public virtual float SensorTrimLowerMaxLimit01
        {
            get { return _iSensor_Trim_Lower_Max_Limit_01.Value; }
        }

        /// <summary>
        /// Trim limit of input 1 as last read.
        /// </summary>
        public virtual float SensorTrimLowerMinLimit01
        {
            get { return _iSensor_Trim_Lower_Min_Limit_01.Value; }
        }

        /// <summary>
        /// Trim limit of input 1 as last read.
        /// </summary>
        public virtual float SensorTrimUpperMaxLimit01
        {
            get { return _iSensor_Trim_Upper_Max_Limit_01.Value; }
        }

        /// <summary>
        /// Trim limit of input 1 as last read.
        /// </summary>
        public virtual float SensorTrimUpperMinLimit01
        {
            get { return _iSensor_Trim_Upper_Min_Limit_01.Value; }
        }

        /// <summary>
        /// Trim limit of input 1 as last read.
        /// </summary>
        public virtual float SensorTrimMinSpan01
        {
            get { return _iSensor_Trim_Min_Span_01.Value; }
        }

        /// <summary>
        /// Lower trim point of input 1: trims the sensor at that value.
        /// </summary>
        public virtual float SensorLowerTrimPoint01
        {
            set { ManagerPropertyHartError("SensorLowerTrimPoint01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Upper trim point of input 1: trims the sensor at that value.
        /// </summary>
        public virtual float SensorUpperTrimPoint01
        {
            set { ManagerPropertyHartError("SensorUpperTrimPoint01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Restores the factory trim of input 1.
        /// </summary>
        public virtual byte SensorTrimRestore01
        {
            set { ManagerPropertyHartError("SensorTrimRestore01", NotImplementedError(), true); }
        }

        /// <summary>
        /// Kind of sensor on input 1.
        /// </summary>
        public virtual SensorClass SensorClassType01
        {
            get { return _SensorClassType01; }
            protected set { _SensorClassType01 = value; }
        }

        /// <summary>
        /// Sensor type code of input 2.
        /// </summary>
        public virtual byte SensorType02
        {
            get { return _iSensor_Type_02.Value; }
            set { ManagerPropertyHartError("SensorType02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Wiring code of input 2.
        /// </summary>
        public virtual byte Wires02
        {
            get { return _iWire_02.Value; }
            set { ManagerPropertyHartError("Wires02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Cold junction compensation type of input 2.
        /// </summary>
        public virtual byte CJCType02
        {
            get { return _iCJC_Type_02.Value; }
            set { ManagerPropertyHartError("CJCType02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Unit of the fixed cold junction value of input 2.
        /// </summary>
        public virtual byte CJCUnit02
        {
            get { return _iCJC_Unit_02.Value; }
            set { ManagerPropertyHartError("CJCUnit02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Fixed cold junction temperature of input 2.
        /// </summary>
        public virtual float CJCFixedValue02
        {
            get { return _iCJC_Fixed_Value_02.Value; }
            set { ManagerPropertyHartError("CJCFixedValue02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Lead resistance offset of input 2 in 2-wire connection.
        /// </summary>
        public virtual float Sensor2WireOffset02
        {
            get { return _iSensor_2Wire_Offset_02.Value; }
            set { ManagerPropertyHartError("Sensor2WireOffset02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Single point trim (bias) of input 2.
        /// </summary>
        public virtual float SensorTrimSinglePoint02
        {
            get { return _iSensor_Trim_Single_Point_02.Value; }
            set { ManagerPropertyHartError("SensorTrimSinglePoint02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Status code of input 2.
        /// </summary>
        public virtual byte SensorStatus02
        {
            get { return _iSensor_Status_02.Value; }
        }

        /// <summary>
        /// Trim limit of input 2 as last read.
        /// </summary>
        public virtual float SensorTrimLowerLimit02
        {
            get { return _iSensor_Trim_Lower_Limit_02.Value; }
        }

        /// <summary>
        /// Trim limit of input 2 as last read.
        /// </summary>
        public virtual float SensorTrimUpperLimit02
        {
            get { return _iSensor_Trim_Upper_Limit_02.Value; }
        }

        /// <summary>
        /// Trim limit of input 2 as last read.
        /// </summary>
        public virtual float SensorTrimLowerMaxLimit02
        {
            get { return _iSensor_Trim_Lower_Max_Limit_02.Value; }
        }

        /// <summary>
        /// Trim limit of input 2 as last read.
        /// </summary>
        public virtual float SensorTrimLowerMinLimit02
        {
            get { return _iSensor_Trim_Lower_Min_Limit_02.Value; }
        }

        /// <summary>
        /// Trim limit of input 2 as last read.
        /// </summary>
        public virtual float SensorTrimUpperMaxLimit02
        {
            get { return _iSensor_Trim_Upper_Max_Limit_02.Value; }
        }

        /// <summary>
        /// Trim limit of input 2 as last read.
        /// </summary>
        public virtual float SensorTrimUpperMinLimit02
        {
            get { return _iSensor_Trim_Upper_Min_Limit_02.Value; }
        }

        /// <summary>
        /// Trim limit of input 2 as last read.
        /// </summary>
        public virtual float SensorTrimMinSpan02
        {
            get { return _iSensor_Trim_Min_Span_02.Value; }
        }

        /// <summary>
        /// Lower trim point of input 2: trims the sensor at that value.
        /// </summary>
        public virtual float SensorLowerTrimPoint02
        {
            set { ManagerPropertyHartError("SensorLowerTrimPoint02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Upper trim point of input 2: trims the sensor at that value.
        /// </summary>
        public virtual float SensorUpperTrimPoint02
        {
            set { ManagerPropertyHartError("SensorUpperTrimPoint02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Restores the factory trim of input 2.
        /// </summary>
        public virtual byte SensorTrimRestore02
        {
            set { ManagerPropertyHartError("SensorTrimRestore02", NotImplementedError(), true); }
        }

        /// <summary>
        /// Kind of sensor on input 2.
        /// </summary>
        public virtual SensorClass SensorClassType02
        {
            get { return _SensorClassType02; }
            protected set { _SensorClassType02 = value; }
        }

        /// <summary>
        /// Lower sensor limit of input 2 as last read.
        /// </summary>
        public virtual float SensorLowerLimit02
        {
            get { return _iSensor_Lower_Limit_02.Value; }
        }

        /// <summary>
        /// Upper sensor limit of input 2 as last read.
        /// </summary>
        public virtual float SensorUpperLimit02
        {
            get { return _iSensor_Upper_Limit_02.Value; }
        }

        /// <summary>
        /// Minimum span of input 2 as last read.
        /// </summary>
        public virtual float SensorMinSpan02
        {
            get { return _iSensor_Min_Span_02.Value; }
        }

        /// <summary>
        /// Damping of input 2 as last read.
        /// </summary>
        public virtual float SensorDamping02
        {
            get { return _iSensor_Damping_02.Value; }
        }

        /// <summary>
        /// Unit of input 2.
        /// </summary>
        public virtual byte SensorUnit02
        {
            get { return _iSensor_Unit_02.Value; }
            set { ManagerPropertyHartError("SensorUnit02", NotImplementedError(), true); }
        }

        #endregion

        #region names of the codes
        /// <summary>
        /// Trim range of a sensor input: no limit texts, and the device's LRV and URV.
        /// </summary>
        public virtual bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            trimInfo = null;
            HartError err = ReadLRV(false, out lrv);
            urv = _iURV.Value;
            return HartError.IsNullOrNoError(err) || err.IsWarning;
        }

        public virtual string GetSensorName(int sensorNo, byte value)
        {
            return value.ToString();
        }

        public virtual Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            return new Dictionary<byte, string>();
        }

        public virtual string GetSensorStatusName(byte value)
        {
            return value.ToString();
        }

        public virtual string GetWiresName(byte value)
        {
            return value.ToString();
        }

        public virtual Dictionary<byte, string> GetWiresNames()
        {
            return new Dictionary<byte, string>();
        }

        /// <summary>
        /// Wiring codes for which a 2-wire offset applies.
        /// </summary>
        public virtual Dictionary<byte, string> Get2WireName()
        {
            return new Dictionary<byte, string>();
        }

        public virtual Dictionary<byte, string> GetSensor02WiresNames()
        {
            return new Dictionary<byte, string>();
        }

        public virtual string GetCJCTypeName(int sensorNo, byte value)
        {
            return value.ToString();
        }

        public virtual Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            return new Dictionary<byte, string>();
        }

        public virtual string GetCJCUnitName(byte value)
        {
            string name;
            return supportUnits.TryGetValue(value, out name) ? name : value.ToString();
        }

        public virtual Dictionary<byte, string> GetCJCUnitNames()
        {
            return supportUnits;
        }

        public virtual Dictionary<byte, string> GetSensorRTDUnitNames()
        {
            return supportUnits;
        }

        public virtual Dictionary<byte, string> GetSensorTCUnitNames()
        {
            return supportUnits;
        }

        public virtual Dictionary<byte, string> GetSensorElectricUnitNames()
        {
            return new Dictionary<byte, string>();
        }

        public virtual Dictionary<byte, string> GetSensorResistanceUnitNames()
        {
            return new Dictionary<byte, string>();
        }

        /// <summary>
        /// Names of the parameters that are read only once after connecting.
        /// </summary>
        public virtual List<string> GetOnceParams()
        {
            return new List<string>();
        }

        /// <summary>
        /// The temperature sensor a sensor type name stands for; none in the base.
        /// </summary>
        public virtual TemperatureSensor GetTransferSensor(string sensorType)
        {
            TransferSensor = null;
            return null;
        }
        #endregion
    }
}
