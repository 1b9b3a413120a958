/*
 * Reads and writes a HART temperature transmitter's sensor configuration through four device
 * commands: 140 reads it, 141 writes it, 142 reads a per-sensor cable offset and 143 writes it.
 * The device packs second-sensor mode, cold-junction type and wire count into one measurement-type
 * byte. AssignSensorConfigInfo unpacks a received code into those cached fields, and
 * SetSensorConfigInfo packs edited fields back into a code before WriteSensorType sends it. Each
 * cached value carries a status: reads and writes mark the affected fields Uncertain before
 * sending, and only the registered reply parsers set them Good again, so getters that check IsGood
 * query the device again after a failed or pending exchange. The name lookups limit the offered
 * choices to combinations the packing accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART.Common;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// Extends the base temperature transmitter with this device's sensor tables and its handling
    /// of commands 140–143. The _iSensor_Type_*, _iWire_01, _iCJC_* and _iSensor_2Wire_Offset_*
    /// fields used here are not declared in this class, so they are inherited.
    /// </summary>
    public class VDD_0014_38:HartTemperatureTransmitterDevice
    {
        #region Fields
        /// <summary>
        /// Device code that combines second-sensor mode, cold-junction type and wire count;
        /// AssignSensorConfigInfo holds the full table. For example, 14 means no second sensor,
        /// cold junction 3 and wire code 1.
        /// </summary>
        protected HValueStatus<byte> _iMeasurement_Type = new HValueStatus<byte>();
        /// <summary>
        /// _iMeter_Option, _iRTD_Factor and _iAbs_Max_Value are only filled from the command
        /// 140/141 reply and are sent back unchanged in the command 141 payload, so a write keeps
        /// whatever the device last reported.
        /// </summary>
        protected HValueStatus<byte> _iMeter_Option = new HValueStatus<byte>();
        protected HValueStatus<float> _iRTD_Factor = new HValueStatus<float>();
        protected HValueStatus<float> _iAbs_Max_Value = new HValueStatus<float>();
        /// <summary>
        /// Sensor 1 codes accepted by this device. GetSensorClass groups them as resistance (0),
        /// RTD (1, 2, 5), voltage (128) and thermocouple (129–141).
        /// </summary>
        private Dictionary<byte, string> supportSensors01 = new Dictionary<byte, string>()
        {
            { 0,"Ohms"},
            { 1,"Pt100 IEC 751"},
            { 2,"Ni100 DIN 43760"},
            { 5,"Spcl RTD"},
            { 128,"Millivolts"},
            { 129,"T/C Type B IEC 584"},
            { 130,"T/C Type E IEC 584"},
            { 131,"T/C Type J IEC 584"},
            { 132,"T/C Type K IEC 584"},
            { 133,"T/C Type L DIN 43710"},
            { 134,"T/C Type N IEC 584"},
            { 135,"T/C Type R IEC 584"},
            { 136,"T/C Type S IEC 584"},
            { 137,"T/C Type T IEC 584"},
            { 138,"T/C Type U DIN 43710"},
            { 139,"T/C Type W3 ASTM"},
            { 140,"T/C Type W5 ASTM"},
            { 141,"Spcl T/C"}
        };
        /// <summary>
        /// Second-sensor modes, keyed by the value held in _iSensor_Type_02; mode 0 means no second
        /// sensor.
        /// </summary>
        private Dictionary<byte, string> supportSensors02 = new Dictionary<byte, string>()
        {
            { 0,"Single(None)"},
            { 1,"Differential"},
            { 2,"Average"}
        };
        /// <summary>
        /// Wire choices keyed by the _iWire_01 code. In SetSensorConfigInfo, only code 0 can be
        /// combined with a second sensor or with a cold-junction type other than 3.
        /// </summary>
        private Dictionary<byte, string> supportWires1 = new Dictionary<byte, string>()
        {
           { 0,"2Wire"},
           { 1,"3Wire"},
           { 2,"4Wire"},
            
        };

        /// <summary>
        /// Cold-junction types keyed by the _iCJC_Type_01 code. Codes 0–2 only survive with sensor
        /// codes above 5, because sensor codes 0–5 are forced to 3.
        /// </summary>
        private Dictionary<byte, string> supportCJCTypes01 = new Dictionary<byte, string>()
        {
            { 0,"Internal sensor"},
            { 1,"External Pt100"},
            { 2,"External Ni100"},
            { 3,"Constant (none)"}
        };
        #endregion
        #region Constructs
        /// <summary>
        /// Registers this class's parsers in the inherited parser table under each command number.
        /// Commands 141 and 143 reuse the parsing done for 140 and 142.
        /// </summary>
        public VDD_0014_38(Hart hart, DRADETO.FieldBus.HART.Device.UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            TemperatureSensorsCommandParsers[140] = new CommandParserHandler(Command140_ParseData);
            TemperatureSensorsCommandParsers[141] = new CommandParserHandler(Command141_ParseData);
            TemperatureSensorsCommandParsers[142] = new CommandParserHandler(Command142_ParseData);
            TemperatureSensorsCommandParsers[143] = new CommandParserHandler(Command143_ParseData);
        }
        #endregion
        #region Functions
        /// <summary>
        /// Parses the configuration reply. Byte 0 is the sensor 1 code, byte 1 the measurement type
        /// and byte 2 the meter option. Floats follow at offsets 4, 8 and 12, decoded by
        /// Hart.BytesToFloat. Each field is marked Good, and then the measurement type is unpacked.
        /// The layout matches the payload WriteSensorType builds.
        /// </summary>
        private HartError Command140_ParseData(HartFrame rcvFrame)
        {
            // An empty reply leaves every cached value and status as it was. NoError is returned
            // in both cases.
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Type_01.Value = rcvFrame.Data[0];
                _iSensor_Type_01.Status = HValueStatus.Good;

                _iMeasurement_Type.Value = rcvFrame.Data[1];
                _iMeasurement_Type.Status = HValueStatus.Good;

                _iMeter_Option.Value = rcvFrame.Data[2];
                _iMeter_Option.Status = HValueStatus.Good;
                
                // Byte 3 is not read here; the write payload fills that byte with zero.
                _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                
                _iRTD_Factor.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
                _iRTD_Factor.Status = HValueStatus.Good;
                
                _iAbs_Max_Value.Value = Hart.BytesToFloat(rcvFrame.Data, 12);
                _iAbs_Max_Value.Status = HValueStatus.Good;

                // Must run after _iMeasurement_Type is stored, because it derives second-sensor
                // mode, cold-junction type and wire code from that value. An unknown code marks
                // the sensor fields Uncertain again.
                AssignSensorConfigInfo();
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Parses the command 141 reply with the command 140 layout, so after a write the cache is
        /// refreshed from the reply just as after a read.
        /// </summary>
        private HartError Command141_ParseData(HartFrame rcvFrame)
        {
            return Command140_ParseData(rcvFrame);
        }
        /// <summary>
        /// Parses a cable-offset reply. Byte 0 picks the sensor (0 for sensor 1, 1 for sensor 2)
        /// and the offset float starts at byte 1. Any other index leaves both offsets untouched,
        /// and NoError is returned in every case.
        /// </summary>
        private HartError Command142_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int sensorNo = rcvFrame.Data[0];

                if (sensorNo == 0)
                {
                    _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
                }
                else if (sensorNo == 1)
                {
                    _iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    _iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Parses the command 143 reply with the command 142 layout, so the reply is stored
        /// according to its leading sensor index.
        /// </summary>
        private HartError Command143_ParseData(HartFrame rcvFrame)
        {
            return Command142_ParseData(rcvFrame);
        }
        #endregion
        #region Properties
        /// <summary>
        /// These four properties expose cached values without querying the device. The values
        /// change only when a command 140 or 141 reply is parsed or through the protected setters.
        /// </summary>
        public HValueStatus<byte> iMeasurement_Type
        {
            get { return _iMeasurement_Type; }
            protected set { _iMeasurement_Type = value; }
        }

        public HValueStatus<byte> iMeter_Option
        {
            get { return _iMeter_Option; }
            protected set { _iMeter_Option = value; }
        }

        public HValueStatus<float> iRTD_Factor
        {
            get { return _iRTD_Factor; }
            protected set { _iRTD_Factor = value; }
        }

        public HValueStatus<float> iAbs_Max_Value
        {
            get { return _iAbs_Max_Value; }
            protected set { _iAbs_Max_Value = value; }
        }

        /// <summary>
        /// Uses cached values only. It is true when the sensor 1 code is 128–141 or the wire code
        /// is 0. For example, sensor code 1 with wire code 1 gives false, which matches
        /// SetSensorConfigInfo forcing mode 0 in that case.
        /// </summary>
        public override bool IsSecondSensorEnable
        {
            get
            {
                return (_iSensor_Type_01.Value >= 128 && _iSensor_Type_01.Value <= 141) || _iWire_01.Value == 0;
            }
        }

        /// <summary>
        /// When the cached second-sensor mode is above 0, sensor 1 is read through ReadVolatileSV;
        /// otherwise it is read through ReadVolatilePV. The mode comes from the last parsed reply
        /// or local edit, not from a fresh request.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                float value1 = 0;
                HartError err;

                if (_iSensor_Type_02.Value > 0)
                {
                    err = ReadVolatileSV(false, out value1);
                    ManagerPropertyHartError("SensorValue01", err, false);

                    return value1;
                }
                else
                {
                    err = ReadVolatilePV(out value1);
                    ManagerPropertyHartError("SensorValue01", err, false);

                    return value1;
                }
            }
        }

        /// <summary>
        /// Returns NaN without any device request when no second sensor is configured; otherwise it
        /// reads through ReadVolatileTV.
        /// </summary>
        public override float SensorValue02
        {
            get
            {
                float value1 = 0;

                if (_iSensor_Type_02.Value > 0)
                {
                    HartError err = ReadVolatileTV(false, out value1);
                    ManagerPropertyHartError("SensorValue02", err, false);

                    return value1;
                }

                return float.NaN;
            }
        }

        /// <summary>
        /// The getter returns whatever ReadPVUnitCode wrote to its out argument, whatever err is.
        /// Errors in both directions are passed to ManagerPropertyHartError.
        /// </summary>
        public override byte SensorUnit01
        {
            get
            {
                byte value = 0;
                HartError err = ReadPVUnitCode(false, out value);
                ManagerPropertyHartError("SensorUnit01", err, false);

                return value;
            }
            set
            {
                HartError err = WritePVUnit(value);
                ManagerPropertyHartError("SensorUnit01", err, true);
            }
        }

        /// <summary>
        /// Unlike Wires01 and the CJC getters, this getter always sends command 140 before
        /// returning the cached code.
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                HartError err = ReadSensorConfigData();
                ManagerPropertyHartError("SensorType01", err, false);

                return _iSensor_Type_01.Value;
            }
            set
            {
                // WriteSensorType stores the new code, repacks the measurement type from it and
                // the other cached fields, and sends the full configuration.
                HartError err = WriteSensorType(SensorConfigEditType.Sensor01Type, value);
                ManagerPropertyHartError("SensorType01", err, true);
            }
        }

        public override byte SensorType02
        {
            get
            {
                HartError err = ReadSensorConfigData();
                ManagerPropertyHartError("SensorType02", err, false);

                return _iSensor_Type_02.Value;
            }
            set
            {
                HartError err = WriteSensorType(SensorConfigEditType.Sensor02Type, value);
                ManagerPropertyHartError("SensorType02", err, true);
            }
        }

        /// <summary>
        /// Returns ConfigNotSupported while the sensor 1 code is not Good, for example between a
        /// write and its parsed reply. Otherwise it classifies the code with GetSensorClass, and it
        /// sends no request itself.
        /// </summary>
        public override SensorClass SensorClassType01
        { 
            get 
            { 
                if (base.iSensor_Type_01.IsGood)
                {
                    return GetSensorClass(base.iSensor_Type_01.Value); ;
                }

                return SensorClass.ConfigNotSupported;
            } 
            protected set
            {
            } 
        }

        /// <summary>
        /// Reports a class only for second-sensor modes 1 and 2, and that class is taken from the
        /// sensor 1 code. Mode 0 or any other mode gives ConfigNotSupported.
        /// </summary>
        public override SensorClass SensorClassType02
        {
            get
            {
                if(_iSensor_Type_02.Value >= 1 
                    && _iSensor_Type_02.Value <= 2)
                {
                    return GetSensorClass(base.iSensor_Type_01.Value); ;
                }

                return SensorClass.ConfigNotSupported;
            }
            protected set
            {

            }
        }

        /// <summary>
        /// Queries the configuration only while the cached wire code is not Good. A parsed 140
        /// reply makes it Good through AssignSensorConfigInfo, so later reads come from the cache
        /// until a read or write marks it Uncertain.
        /// </summary>
        public override byte Wires01
        {
            get
            {
                if(!_iWire_01 .IsGood)
                {
                    HartError err = ReadSensorConfigData();
                    ManagerPropertyHartError("Wires01", err, false);
                }
                return _iWire_01.Value;
            }
            set
            {
                HartError err = WriteSensorType(SensorConfigEditType.Wires, value);
                ManagerPropertyHartError("Wires01", err, true);
            }
        }

        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                // Needs sensor 1 classed as a thermocouple, which in turn needs a Good sensor
                // code, together with wire code 0. Both come from cached state.
                return SensorClassType01 == SensorClass.Thermocouple && base .iWire_01.Value == 0;
            }
        }

        public override bool IsCJCFixedValueEnable02
        {
            get
            {
                // Always false, so sensor 2 never offers a fixed cold-junction value.
                return false;
            }
        }

        public override byte CJCType01
        {
            get 
            {
                // Follows the same lazy pattern as Wires01: command 140 is sent only while the
                // cached code is not Good.
                if (!_iCJC_Type_01.IsGood)
                {
                    HartError err = ReadSensorConfigData();
                    ManagerPropertyHartError("CJCType01", err, false);
                }
                return _iCJC_Type_01.Value;
            }
            set
            {
                HartError err = WriteSensorType(SensorConfigEditType.CJCType, value);
                ManagerPropertyHartError("CJCType01", err, true);
            }
        }
        public override float CJCFixedValue01
        {
            get
            {
                if (!_iCJC_Fixed_Value_01.IsGood)
                {
                    HartError err = ReadSensorConfigData();
                    ManagerPropertyHartError("CJCFixedValue01", err, false);
                }
                return _iCJC_Fixed_Value_01.Value;
            }
            // The setter passes a float, which matches the float unboxing in the CJCValue case of
            // WriteSensorType. The value travels in bytes 4–7 of the 140/141 layout.
            set
            {
                HartError err = WriteSensorType(SensorConfigEditType.CJCValue, value);
                ManagerPropertyHartError("CJCFixedValue01", err, true);
            }
        }

        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                // True for measurement types 13, 4 and 16. These are the three codes
                // SetSensorConfigInfo produces for sensor codes 0–5 with wire code 0 and
                // second-sensor mode 0, 1 or 2.
                return iMeasurement_Type.Value == 13 || iMeasurement_Type.Value == 4 || iMeasurement_Type.Value == 16;
            }
        }

        public override bool IsSensor2WireOffsetEnabled02
        {
            // Only codes 4 and 16, which are the sensor-code 0–5, wire-0 cases with a second
            // sensor. The cached value is used without a device request.
            get { return iMeasurement_Type.Value == 16 || iMeasurement_Type.Value == 4; }
        }

        public override float Sensor2WireOffset01
        {
            get
            {
                // Sensor numbers here start at 1. ReadCableResistance turns 1 into index byte 0
                // for command 142, and the parsed reply fills _iSensor_2Wire_Offset_01, which is
                // then returned.
                HartError err = ReadCableResistance(1);
                ManagerPropertyHartError("Sensor2WireOffset01", err, false);

                return _iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                HartError err = WriteCableResistance(1, value);
                ManagerPropertyHartError("Sensor2WireOffset01", err, true);
            }
        }

        public override float Sensor2WireOffset02
        {
            get
            {
                // Sensor 2 uses index byte 1 in commands 142 and 143.
                HartError err = ReadCableResistance(2);
                ManagerPropertyHartError("Sensor2WireOffset02", err, false);

                return _iSensor_2Wire_Offset_02.Value;
            }
            set
            {
                HartError err = WriteCableResistance(2, value);
                ManagerPropertyHartError("Sensor2WireOffset02", err, true);
            }
        }
        #endregion
        #region Functions

        /// <summary>
        /// Marks every field the 140 reply carries as Uncertain before sending. If no reply is
        /// parsed, the lazy getters see a status that is not Good and ask again. Good statuses
        /// return only through Command140_ParseData.
        /// </summary>
        private HartError ReadSensorConfigData()
        {
            _iSensor_Type_01.Status = HValueStatus.Uncertain;
            _iSensor_Type_02.Status = HValueStatus.Uncertain;
            _iMeasurement_Type.Status = HValueStatus.Uncertain;
            _iCJC_Type_01.Status = HValueStatus.Uncertain;
            _iCJC_Fixed_Value_01.Status = HValueStatus.Uncertain;
            _iWire_01.Status = HValueStatus.Uncertain;
            _iMeter_Option.Status = HValueStatus.Uncertain;
            _iRTD_Factor.Status = HValueStatus.Uncertain;
            _iAbs_Max_Value.Status = HValueStatus.Uncertain;

            return SendCommand(140);
        }

        /// <summary>
        /// Unpacks the measurement type. Codes 0–3 give mode 1 with cold junction 0–3; 5–8 give
        /// mode 0 with cold junction 0–3; 9–12 give mode 2 with cold junction 0–3. Codes 13, 14 and
        /// 15 give mode 0, cold junction 3 and wire 0, 1 and 2; codes 4 and 16 give modes 1 and 2
        /// with cold junction 3. Only 14 and 15 give a wire code other than 0.
        /// </summary>
        private void AssignSensorConfigInfo()
        {
            switch (_iMeasurement_Type.Value)
            {
                case 13:
                    _iSensor_Type_02.Value = 0;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 3;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 14:
                    _iSensor_Type_02.Value = 0;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 3;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 1;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 15:
                    _iSensor_Type_02.Value = 0;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 3;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 2;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 4:
                    _iSensor_Type_02.Value = 1;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 3;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 16:
                    _iSensor_Type_02.Value = 2;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 3;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 5:
                    _iSensor_Type_02.Value = 0;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 0;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 6:
                    _iSensor_Type_02.Value = 0;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 1;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 7:
                    _iSensor_Type_02.Value = 0;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 2;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 8:
                    _iSensor_Type_02.Value = 0;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 3;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 0:
                    _iSensor_Type_02.Value = 1;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 0;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 1:
                    _iSensor_Type_02.Value = 1;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 1;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 2:
                    _iSensor_Type_02.Value = 1;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 2;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 3:
                    _iSensor_Type_02.Value = 1;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 3;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 9:
                    _iSensor_Type_02.Value = 2;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 0;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 10:
                    _iSensor_Type_02.Value = 2;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 1;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 11:
                    _iSensor_Type_02.Value = 2;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 2;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                case 12:
                    _iSensor_Type_02.Value = 2;
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iCJC_Type_01.Value = 3;
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = 0;
                    _iWire_01.Status = HValueStatus.Good;
                    break;
                // Codes above 16 mark the unpacked fields, the sensor 1 code, the measurement type
                // and the fixed value Uncertain. As a result SensorClassType01 returns
                // ConfigNotSupported and the lazy getters query again. Meter option, factor and
                // maximum keep their status.
                default:
                    _iSensor_Type_01.Status = HValueStatus.Uncertain;
                    _iSensor_Type_02.Status = HValueStatus.Uncertain;
                    _iMeasurement_Type.Status = HValueStatus.Uncertain;
                    _iCJC_Type_01.Status = HValueStatus.Uncertain;
                    _iCJC_Fixed_Value_01.Status = HValueStatus.Uncertain;
                    _iWire_01.Status = HValueStatus.Uncertain;
                    break;
            }
        }

        /// <summary>
        /// Reverses AssignSensorConfigInfo: it rebuilds _iMeasurement_Type from the cached fields
        /// and overwrites fields the chosen sensor cannot use. For example, sensor code 132 with
        /// mode 1 and cold junction 2 forces wire 0 and yields code 2, which AssignSensorConfigInfo
        /// maps back to mode 1, cold junction 2 and wire 0.
        /// </summary>
        private void SetSensorConfigInfo()
        {
            // Sensor codes 0–5 always get cold junction 3. With wire code 0, the second-sensor
            // mode picks 13, 4 or 16; wire codes 1 and 2 force mode 0 and give 14 or 15. A wire
            // code above 2 leaves the measurement type unchanged.
            if (_iSensor_Type_01.Value <= 5)
            {
                _iCJC_Type_01.Value = 3;

                if (_iWire_01.Value == 0)
                {
                    if (_iSensor_Type_02.Value == 0)
                    {
                        _iMeasurement_Type.Value = 13;
                    }
                    else if (_iSensor_Type_02.Value == 1)
                    {
                        _iMeasurement_Type.Value = 4;
                    }
                    else if (_iSensor_Type_02.Value == 2)
                    {
                        _iMeasurement_Type.Value = 16;
                    }
                }
                else
                {
                    _iSensor_Type_02.Value = 0;

                    if (_iWire_01.Value == 1)
                    {
                        _iMeasurement_Type.Value = 14;
                    }
                    else if (_iWire_01.Value == 2)
                    {
                        _iMeasurement_Type.Value = 15;
                    }
                }
            }
            else
            {
                // Other sensor codes force wire 0. The code then becomes 5 plus the cold junction
                // for mode 0, the cold junction itself for mode 1, and 9 plus the cold junction
                // for mode 2. A mode or cold-junction value outside these cases keeps the previous
                // measurement type.
                _iWire_01.Value = 0;

                switch (_iSensor_Type_02.Value)
                {
                    case 0:
                        {
                            switch (_iCJC_Type_01.Value)
                            {
                                case 0:
                                    _iMeasurement_Type.Value = 5;
                                    break;
                                case 1:
                                    _iMeasurement_Type.Value = 6;
                                    break;
                                case 2:
                                    _iMeasurement_Type.Value = 7;
                                    break;
                                case 3:
                                    _iMeasurement_Type.Value = 8;
                                    break;
                            }
                            break;
                        }
                    case 1:
                        {
                            switch (_iCJC_Type_01.Value)
                            {
                                case 0:
                                    _iMeasurement_Type.Value = 0;
                                    break;
                                case 1:
                                    _iMeasurement_Type.Value = 1;
                                    break;
                                case 2:
                                    _iMeasurement_Type.Value = 2;
                                    break;
                                case 3:
                                    _iMeasurement_Type.Value = 3;
                                    break;
                            }
                            break;
                        }
                    case 2:
                        {
                            switch (_iCJC_Type_01.Value)
                            {
                                case 0:
                                    _iMeasurement_Type.Value = 9;
                                    break;
                                case 1:
                                    _iMeasurement_Type.Value = 10;
                                    break;
                                case 2:
                                    _iMeasurement_Type.Value = 11;
                                    break;
                                case 3:
                                    _iMeasurement_Type.Value = 12;
                                    break;
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Applies one edit to the cache, repacks the measurement type and sends the whole
        /// configuration with command 141. The boxed value must be a byte, or a float for CJCValue,
        /// because unboxing to any other type throws InvalidCastException.
        /// </summary>
        private HartError WriteSensorType(SensorConfigEditType type,object value)
        {
            switch (type)
            {
                case SensorConfigEditType.Sensor01Type:
                    _iSensor_Type_01.Value = (byte)value;
                    break;
                case SensorConfigEditType.Sensor02Type:
                    _iSensor_Type_02.Value = (byte)value;
                    break;
                case SensorConfigEditType.CJCType:
                    _iCJC_Type_01.Value = (byte)value;
                    break;
                case SensorConfigEditType.CJCValue:
                    _iCJC_Fixed_Value_01.Value = (float)value;
                    break;
                case SensorConfigEditType.Wires:
                    _iWire_01.Value = (byte)value;
                    break;
            }

            // Must run before the payload is built, because the payload carries the repacked
            // measurement type rather than the separate edited fields.
            SetSensorConfigInfo();

            // Every field is marked Uncertain before sending, so the cache becomes Good again only
            // when the 141 reply is parsed.
            _iSensor_Type_01.Status = HValueStatus.Uncertain;
            _iSensor_Type_02.Status = HValueStatus.Uncertain;
            _iMeasurement_Type.Status = HValueStatus.Uncertain;
            _iCJC_Type_01.Status = HValueStatus.Uncertain;
            _iCJC_Fixed_Value_01.Status = HValueStatus.Uncertain;
            _iWire_01.Status = HValueStatus.Uncertain;
            _iMeter_Option.Status = HValueStatus.Uncertain;
            _iRTD_Factor.Status = HValueStatus.Uncertain;
            _iAbs_Max_Value.Status = HValueStatus.Uncertain;

            // Fields are written in the order Command140_ParseData reads them: sensor 1 code,
            // measurement type, meter option and a zero byte, followed by the fixed value, factor
            // and maximum for offsets 4, 8 and 12.
            List<byte> p = new List<byte>();
            p.Add(_iSensor_Type_01.Value);
            p.Add(_iMeasurement_Type.Value);
            p.Add(_iMeter_Option.Value);
            p.Add(0);
            p.AddRange(Hart.FloatToBytes(_iCJC_Fixed_Value_01.Value));
            p.AddRange(Hart.FloatToBytes(_iRTD_Factor.Value));
            p.AddRange(Hart.FloatToBytes(_iAbs_Max_Value.Value));

            return SendCommand(141, p.ToArray());
        }

        /// <summary>
        /// Marks the chosen offset Uncertain, then sends command 142 with index byte 0 or 1. Any
        /// other sensor number sends nothing and returns NoError.
        /// </summary>
        private HartError ReadCableResistance(int sensorNo)
        {
            if (sensorNo == 1)
            {
                _iSensor_2Wire_Offset_01.Status = HValueStatus.Uncertain;

                return SendCommand(142, new byte[1] { 0 });
            }
            else if (sensorNo == 2)
            {
                _iSensor_2Wire_Offset_02.Status = HValueStatus.Uncertain;

                return SendCommand(142, new byte[1] { 1 });
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Sends command 143 with the index byte followed by the offset float. The cached offset is
        /// only marked Uncertain here and takes the new value when the reply is parsed. Numbers
        /// other than 1 and 2 send nothing and return NoError.
        /// </summary>
        private HartError WriteCableResistance(int sensorNo, float value)
        {
            if (sensorNo == 1)
            {
                _iSensor_2Wire_Offset_01.Status = HValueStatus.Uncertain;

                List<byte> p = new List<byte>();
                p.Add(0);
                p.AddRange(Hart.FloatToBytes(value));

                return SendCommand(143, p.ToArray());
            }
            else if (sensorNo == 2)
            {
                _iSensor_2Wire_Offset_02.Status = HValueStatus.Uncertain;

                List<byte> p = new List<byte>();
                p.Add(1);
                p.AddRange(Hart.FloatToBytes(value));
                
                return SendCommand(143, p.ToArray());
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Classifies only codes present in supportSensors01: 0 is resistance, 128 is voltage,
        /// 129–141 are thermocouples, and 1, 2 and 5 are RTD. Any other code, such as 3, gives
        /// ConfigNotSupported.
        /// </summary>
        protected SensorClass GetSensorClass(byte sensorType)
        {
            if (!supportSensors01.ContainsKey(sensorType))
            {
                return SensorClass.ConfigNotSupported;
            }
            else
            {
                // 阻值。
                if (sensorType == 0)
                {
                    return SensorClass.Resistance;
                }
                else if(sensorType == 128)
                {
                    return SensorClass.Voltage;
                }
                else if(sensorType >= 129 && sensorType <= 141)
                {
                    return SensorClass.Thermocouple;
                }
                else
                {
                    switch(sensorType)
                    {
                        case 1:
                        case 2:
                        case 5:
                            {
                                return SensorClass.RTD;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }

            return SensorClass.ConfigNotSupported;
        }

        /// <summary>
        /// Looks up sensor 1 codes in supportSensors01 and sensor 2 modes in supportSensors02.
        /// Unknown codes and any other sensor number fall back to the base class.
        /// </summary>
        public override string GetSensorName(int sensorNo,byte value)
        {
            if(sensorNo == 1)
            {
                if (supportSensors01.ContainsKey(value))
                    return supportSensors01[value];
                return base.GetSensorName(sensorNo, value);
            }
            else if(sensorNo == 2)
            {
                if (supportSensors02.ContainsKey(value))
                    return supportSensors02[value];
                return base.GetSensorName(sensorNo, value);
            }

            return base.GetSensorName(sensorNo, value);
        }

        /// <summary>
        /// Returns the field dictionaries themselves rather than copies, so a caller that edits one
        /// changes what this object offers. For sensor 2 with a wire code above 0, only mode 0 is
        /// offered, because SetSensorConfigInfo forces mode 0 whenever the wire code stays above 0.
        /// Other sensor numbers get a new empty dictionary.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            if (sensorNo == 1)
            {
                return supportSensors01;
            }
            else if(sensorNo == 2)
            {
                if (_iWire_01.Value > 0)
                {
                    Dictionary<byte, string> subSensors = new Dictionary<byte, string>();
                    subSensors.Add((byte)0, supportSensors02[(byte)0]);
                    return subSensors;
                }
                else
                {
                    return supportSensors02;
                }
            }
            else
            {
                return new Dictionary<byte, string>();
            }
        }
        /// <summary>
        /// Known wire codes are named from supportWires1; other codes fall back to the base class.
        /// </summary>
        public override string GetWiresName(byte value)
        {
            if (supportWires1.ContainsKey(value))
            {
                return supportWires1[value];
            }
            return base.GetWiresName(value);
        }

        /// <summary>
        /// With a second sensor configured, only wire code 0 is offered, because every
        /// second-sensor measurement type unpacks to wire code 0.
        /// </summary>
        public override Dictionary<byte, string> GetWiresNames()
        {
            if(_iSensor_Type_02.Value > 0)
            {
                Dictionary<byte, string> subWires = new Dictionary<byte, string>();
                subWires.Add((byte)0, supportWires1[(byte)0]);
                return subWires;
            }

            return supportWires1;
        }


        /// <summary>
        /// Always returns a new dictionary whose only entry is wire code 0.
        /// </summary>
        public override Dictionary<byte, string> Get2WireName()
        {
            Dictionary<byte, string> wires = new Dictionary<byte, string>();
            wires.Add(0, supportWires1[0]);
            return wires;
        }

        /// <summary>
        /// Only sensor 1 has cold-junction names here. Any other sensor number gives an empty
        /// string, and an unknown sensor 1 code falls back to the base class.
        /// </summary>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            if(sensorNo == 1)
            {
                if (supportCJCTypes01.ContainsKey(value))
                {
                    return supportCJCTypes01[value];
                }
                return base.GetCJCTypeName(1, value);
            }
            return string.Empty;
        }

        /// <summary>
        /// For sensor 1 codes 0–5, only cold junction 3 is offered, because SetSensorConfigInfo
        /// forces 3 for them. In every other case, the shared full dictionary is returned.
        /// </summary>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            if (sensorNo == 1)
            {
                if (_iSensor_Type_01.Value <= 5)
                {
                    Dictionary<byte, string> subCJCType = new Dictionary<byte, string>();
                    subCJCType.Add((byte)3, supportCJCTypes01[(byte)3]);
                    return subCJCType;
                }
            }
            return supportCJCTypes01;
        }
        #endregion
        #region Enums
        /// <summary>
        /// Picks which cached field WriteSensorType overwrites before repacking. The setters pass
        /// byte values for every case except CJCValue, which takes a float.
        /// </summary>
        private enum SensorConfigEditType
        {
            Sensor01Type,
            Sensor02Type,
            CJCType,
            CJCValue,
            Wires,
        }
        #endregion
    }
}
