/*
 * Maps one two-sensor HART temperature transmitter onto the shared temperature-transmitter model
 * by sending device-specific commands and decoding their replies into the inherited value holders.
 * Property getters call a Read method, which marks the affected holders Updating and sends a read
 * command (185, 174, 190, 191 or 192); the matching parser registered in the constructor then
 * stores the reply fields and marks them Good. Setters build a command 171 payload whose first
 * byte picks the sensor (0x18 or 0x19), whose second byte picks the parameter, and whose rest is a
 * byte or a float. Trim writes first switch the sensor's trim mode and pause for 500 ms. Lookup
 * tables turn sensor, wiring and cold-junction codes into display names and sensor classes.
 */
using System;
using System.Collections.Generic;

using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.Device;

using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// Both sensor channels share one set of parsers; sensor 2 differs from sensor 1 only in the
    /// first payload byte of its writes and in the read command for its additional setup (191
    /// rather than 190).
    /// </summary>
    public class VDD_0011_11CC : HartTemperatureTransmitterDevice
    {
        /// <summary>
        /// Sensor-type code to display name. Holding a key here is the first test in
        /// GetSensorClass, so a code missing from this table is always class NO. Keys 0xF3 and 0xF4
        /// carry the same text, so the name alone does not identify the code.
        /// </summary>
        private Dictionary<Byte, String> supportSensors;

        /// <summary>
        /// Wiring choices for sensor 1 (2, 3 or 4 wires); GetWiresName and Get2WireName also look
        /// up names here, whichever sensor is asked about.
        /// </summary>
        private Dictionary<Byte, String> supportWires1;

        /// <summary>
        /// Wiring choices offered for sensor 2, which has no 4-wire entry.
        /// </summary>
        private Dictionary<Byte, String> supportWires2;

        /// <summary>
        /// Cold-junction compensation codes; code 0x02 is not in the table, so it falls through to
        /// the base name lookup.
        /// </summary>
        private Dictionary<Byte, String> supportCJCTypes;

        /// <summary>
        /// Fills the name tables before registering parsers, so every lookup method works as soon
        /// as the object exists.
        /// </summary>
        public VDD_0011_11CC(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // buffers
            supportSensors = new Dictionary<Byte, String>()
            {
                {0x0C, "Pt100 IEC"},
                {0x0D, "Pt200 IEC"},
                {0x0E, "Pt500 IEC"},
                {0x0F, "Pt1000 IEC"},
                {0x16, "Pt100 JIS"},
                {0x48, "Ni100 DIN"},
                {0x49, "Ni120 DIN"},
                {0xF8, "Ni100 GOST"},
                {0xF9, "Ni120 GOST"},
                {0xF6, "Type A IEC"},
                {0x83, "Type B IEC"},
                {0x84, "Type C"},
                {0x85, "Type D ASTM"},
                {0x86, "Type E"},
                {0x88, "Type J"},
                {0x89, "Type K"},
                {0x8A, "Type N"},
                {0x8B, "Type R"},
                {0x8C, "Type S"},
                {0x8D, "Type T"},
                {0x8E, "Type L DIN"},
                {0x94, "Type L GOST"},
                {0x8F, "Type U"},
                {0xF1, "Pt50 GOST"},
                {0xF2, "Pt100 GOST"},
                {0xF3, "Cu50 GOST"},
                {0x69, "Cu100 GOST"},
                {0xF4, "Cu50 GOST"},
                {0xF5, "Cu50"},
                {0x03, "RTD Cal./v.Dusen"},
                {0xF0, "RTD Polyn Nickel"},
                {0xF7, "RTD Polyn Copper"},
                {0x01, "10...400 Ohm"},
                {0x02, "10...2000 Ohm"},
                {0x81, "-20...100 mV"},
                {0xFB, "No Sensor"}
            };

            supportWires1 = new Dictionary<Byte, String>()
            {
                {0x02, "2Wire"},
                {0x03, "3Wire"},
                {0x04, "4Wire"},
            };

            supportWires2 = new Dictionary<Byte, String>()
            {
                {0x02, "2Wire"},
                {0x03, "3Wire"},
            };

            supportCJCTypes = new Dictionary<Byte, String>()
            {
                {0x00, "No Compensation"},
                {0x01, "Intern Measurement"},
                {0x03, "Fixed Value"},
                {0x04, "Sensor 2 Value"},
            };


            // Each parser is stored under the command number it decodes: 185 sensor values, 174
            // setup bytes, 171 single-parameter write echoes, 190/191 per-sensor additional setup,
            // 170 sensor type, 192 minimum trim spans.
            TemperatureSensorsCommandParsers[185] = new CommandParserHandler(Command185_ParseData);
            TemperatureSensorsCommandParsers[174] = new CommandParserHandler(Command174_ParseData);

            TemperatureSensorsCommandParsers[171] = new CommandParserHandler(Command171_ParseData);
            TemperatureSensorsCommandParsers[190] = new CommandParserHandler(Command190_ParseData);
            TemperatureSensorsCommandParsers[191] = new CommandParserHandler(Command191_ParseData);

            TemperatureSensorsCommandParsers[170] = new CommandParserHandler(Command170_ParseData);
            TemperatureSensorsCommandParsers[192] = new CommandParserHandler(Command192_ParseData);
        }

        #region CommandParser -  Overwrite

        /// <summary>
        /// Decodes both measured values from one reply. The two floats sit at bytes 0 and 8, so
        /// bytes 4 to 7 are skipped.
        /// </summary>
        private HartError Command185_ParseData(HartFrame rcvFrame)
        {
            // A reply with no data leaves both values untouched and still Updating, yet the parser
            // reports NoError.
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Value_01.Status = HValueStatus.Good;
                _iSensor_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 0);

                _iSensor_Value_02.Status = HValueStatus.Good;
                _iSensor_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Decodes the setup reply that ReadSensorsSetupInfo asks for. Each byte is stored as it is
        /// received: bytes 2 and 3 are the sensor types, 6 and 7 the wire counts, 8 and 9 the CJC
        /// types. Bytes 0, 1, 4 and 5 are not used.
        /// </summary>
        private HartError Command174_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Type_01.Value = rcvFrame.Data[2];
                _iSensor_Type_01.Status = HValueStatus.Good;

                _iSensor_Type_02.Value = rcvFrame.Data[3];
                _iSensor_Type_02.Status = HValueStatus.Good;

                _iWire_01.Value = rcvFrame.Data[6];
                _iWire_01.Status = HValueStatus.Good;

                _iWire_02.Value = rcvFrame.Data[7];
                _iWire_02.Status = HValueStatus.Good;

                _iCJC_Type_01.Value = rcvFrame.Data[8];
                _iCJC_Type_01.Status = HValueStatus.Good;

                _iCJC_Type_02.Value = rcvFrame.Data[9];
                _iCJC_Type_02.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Decodes the echo of a command 171 write. The first two bytes form the same
        /// sensor-and-parameter key that the Write methods send, and byte 2 onward holds the new
        /// value.
        /// </summary>
        private HartError Command171_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                // Joins bytes 0 and 1 big-endian; for example 0x19, 0x0B gives 0x190B = 6411, the
                // sensor 2 wiring case. A key that matches no case changes no field, and the
                // holder stays Updating.
                switch ((rcvFrame.Data[0] << 8) | rcvFrame.Data[1])
                {
                    // 6164 = 0x1814, the second byte that WriteSensorType sends.
                    case 6164:
                        _iSensor_Type_01.Value = rcvFrame.Data[2];
                        _iSensor_Type_01.Status = HValueStatus.Good;
                        break;
                    // 6420 = 0x1914: sensor 2 type, the key sent by WriteSensorType(2, …).
                    case 6420:
                        _iSensor_Type_02.Value = rcvFrame.Data[2];
                        _iSensor_Type_02.Status = HValueStatus.Good;
                        break;
                    // 6155/6411 = 0x180B/0x190B wiring, 6158/6414 = 0x180E/0x190E 2-wire offset
                    // (float), 6159/6415 = 0x180F/0x190F CJC type, 6160/6416 = 0x1810/0x1910 CJC
                    // fixed value (float).
                    case 6155:
                        _iWire_01.Value = rcvFrame.Data[2];
                        _iWire_01.Status = HValueStatus.Good;
                        break;
                    case 6411:
                        _iWire_02.Value = rcvFrame.Data[2];
                        _iWire_02.Status = HValueStatus.Good;
                        break;
                    case 6158:
                        // Float values begin right after the two key bytes, at index 2.
                        _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
                        break;
                    case 6414:
                        _iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
                        break;
                    case 6159:
                        _iCJC_Type_01.Value = rcvFrame.Data[2];
                        _iCJC_Type_01.Status = HValueStatus.Good;
                        break;
                    case 6415:
                        _iCJC_Type_02.Value = rcvFrame.Data[2];
                        _iCJC_Type_02.Status = HValueStatus.Good;
                        break;
                    case 6160:
                        _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                        break;
                    case 6416:
                        _iCJC_Fixed_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iCJC_Fixed_Value_02.Status = HValueStatus.Good;
                        break;
                }
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Same key layout as command 171, but only keys 0x181F (6175) and 0x191F (6431) are
        /// decoded; each stores byte 2 as that sensor's type.
        /// </summary>
        private HartError Command170_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                switch ((rcvFrame.Data[0] << 8) | rcvFrame.Data[1])
                {
                    case 6175:
                        _iSensor_Type_01.Value = rcvFrame.Data[2];
                        _iSensor_Type_01.Status = HValueStatus.Good;
                        break;
                    case 6431:
                        _iSensor_Type_02.Value = rcvFrame.Data[2];
                        _iSensor_Type_02.Status = HValueStatus.Good;
                        break;
                }
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Decodes sensor 1's additional setup from command 190. It holds five 4-byte floats:
        /// offset at 0, single trim point at 4, CJC fixed value at 8, lower limit at 12, upper
        /// limit at 16.
        /// </summary>
        private HartError Command190_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 0);  //4个
                _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
                _iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 4);  //4个
                _iSensor_Trim_Single_Point_01.Status = HValueStatus.Good;
                _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 8);  //4个
                _iCJC_Fixed_Value_01.Status = HValueStatus.Good;

                // The upper limit comes from byte 16 and the lower limit from byte 12, so the
                // assignments here run in a different order from the bytes in the frame.
                _iSensor_Upper_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 16); 
                _iSensor_Upper_Limit_01.Status = HValueStatus.Good;
                _iSensor_Lower_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 12);
                _iSensor_Lower_Limit_01.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Same layout as Command190_ParseData, for sensor 2, in reply to command 191.
        /// </summary>
        private HartError Command191_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 0);  //4个
                _iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
                _iSensor_Trim_Single_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 4);  //4个
                _iSensor_Trim_Single_Point_02.Status = HValueStatus.Good;
                _iCJC_Fixed_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 8);  //4个
                _iCJC_Fixed_Value_02.Status = HValueStatus.Good;

                _iSensor_Upper_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 16);
                _iSensor_Upper_Limit_02.Status = HValueStatus.Good;
                _iSensor_Lower_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 12);
                _iSensor_Lower_Limit_02.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Command 192 carries both sensors' minimum trim spans, at bytes 8 and 20; the other bytes
        /// of the reply are not decoded.
        /// </summary>
        private HartError Command192_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Trim_Min_Span_01.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
                _iSensor_Trim_Min_Span_01.Status = HValueStatus.Good;

                _iSensor_Trim_Min_Span_02.Value = Hart.BytesToFloat(rcvFrame.Data, 20);
                _iSensor_Trim_Min_Span_02.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        #endregion

        #region  Common Property - Overwrite

        /// <summary>
        /// Fixed answer for this device; no command is sent.
        /// </summary>
        public override TrimInfoMode DeviceTrimInfoMode
        {
            get { return TrimInfoMode.ValueAfterTrim; }
        }

        /// <summary>
        /// PV
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                // Each read of this property sends command 185, which also refreshes sensor 2's
                // value.
                HartError returnError = ReadSensorValue();

                ManagerPropertyHartError("SensorValue01", returnError, false);
                return _iSensor_Value_01.Value;
            }
        }

        /// <summary>
        /// SV
        /// </summary>
        public override float SensorValue02
        {
            get
            {
                HartError returnError = ReadSensorValue();

                ManagerPropertyHartError("SensorValue02", returnError, false);
                return _iSensor_Value_02.Value;
            }
        }

        public override Byte SensorUnit01
        {
            get
            {
                Byte value = 0;
                // Unlike the other getters, the unit comes back through an out parameter and is
                // not held in a field; it stays 0 if the call does not set it.
                HartError returnError = ReadPVUnitCode(false, out value);

                ManagerPropertyHartError("SensorUnit01", returnError, false);
                return value;
            }

            set
            {
                HartError returnError = WritePVUnit(value);

                ManagerPropertyHartError("SensorUnit01", returnError, true);
            }
        }

        /// <summary>
        /// Reads and writes the same unit code as SensorUnit01, through the PV unit calls; only the
        /// name passed for error reporting differs.
        /// </summary>
        public override Byte SensorUnit02
        {
            get
            {
                Byte value = 0;
                HartError returnError = ReadPVUnitCode(false, out value);

                ManagerPropertyHartError("SensorUnit02", returnError, false);
                return value;
            }

            set
            {
                HartError returnError = WritePVUnit(value);

                ManagerPropertyHartError("SensorUnit02", returnError, true);
            }
        }

        #endregion

        #region Sensor Setup Property - Overwrite

        /// <summary>
        /// The getter always sends command 174, so reading the type also refreshes both wire counts
        /// and both CJC types.
        /// </summary>
        public override Byte SensorType01
        {
            get
            {
                HartError returnError = ReadSensorsSetupInfo();

                ManagerPropertyHartError("SensorType01", returnError, false);
                return _iSensor_Type_01.Value;
            }

            set
            {
                // Sends command 171 with key 0x1814; the echo is decoded by case 6164 in
                // Command171_ParseData.
                HartError returnError = WriteSensorType(1, value);

                ManagerPropertyHartError("SensorType01", returnError, true);
            }
        }

        public override Byte SensorType02
        {
            get
            {
                HartError returnError = ReadSensorsSetupInfo();

                ManagerPropertyHartError("SensorType02", returnError, false);
                return _iSensor_Type_02.Value;
            }

            set
            {
                HartError returnError = WriteSensorType(2, value);

                ManagerPropertyHartError("SensorType02", returnError, true);
            }
        }

        /// <summary>
        /// Sends no command: the class comes from the type last stored. Until that type holds Good
        /// it is NO, which also happens while a read or write is still marked Updating.
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                if (iSensor_Type_01.IsGood)
                {
                    return GetSensorClass(iSensor_Type_01.Value);
                }
                else
                {
                    return SensorClass.NO;
                }
            }
            // Assigning this property has no effect.
            protected set
            {
            }
        }

        public override SensorClass SensorClassType02
        {
            get
            {
                if (iSensor_Type_02.IsGood)
                {
                    return GetSensorClass(iSensor_Type_02.Value);
                }
                else
                {
                    return SensorClass.NO;
                }
            }
            protected set
            {
            }
        }

        public override Byte Wires01
        {
            get
            {
                HartError returnError = ReadSensorsSetupInfo();

                ManagerPropertyHartError("Wires01", returnError, false);
                return _iWire_01.Value;
            }

            set
            {
                // Values above 2 are dropped without a write or an error when sensor 1 is mV or a
                // thermocouple. For example, 3 wires on a Type K (0x89, class TC) sends nothing.
                // When the type is not Good, the class is NO and the write goes ahead.
                if (value > 2 && (SensorClassType01 == SensorClass.MV || SensorClassType01 == SensorClass.TC))
                {
                    return;
                }

                HartError returnError = WriteWires(1, value);

                ManagerPropertyHartError("Wires01", returnError, true);
            }
        }

        /// <summary>
        /// Mirrors Wires01 for sensor 2, using SensorClassType02 for the check and the 0x19 key in
        /// WriteWires.
        /// </summary>
        public override Byte Wires02
        {
            set
            {
                if (value > 2 && (SensorClassType02 == SensorClass.MV || SensorClassType02 == SensorClass.TC))
                {
                    return;
                }

                HartError returnError = WriteWires(2, value);

                ManagerPropertyHartError("Wires02", returnError, true);
            }

            get
            {
                HartError returnError = ReadSensorsSetupInfo();

                ManagerPropertyHartError("Wires02", returnError, false);
                return _iWire_02.Value;
            }
        }

        #endregion

        #region  Sensor Setup - Additional Sensor Setting Info - Overwrite

        /// <summary>
        /// Always sends command 190. Because that reply also carries the upper limit,
        /// SensorUpperLimit01 can then answer from its stored value.
        /// </summary>
        public override float SensorLowerLimit01
        {
            get
            {
                HartError returnError = ReadSensorAdditionalSetupInfo(1);

                ManagerPropertyHartError("SensorLowerLimit01", returnError, false);
                return _iSensor_Lower_Limit_01.Value;
            }
        }

        public override float SensorLowerLimit02
        {
            get
            {
                HartError returnError = ReadSensorAdditionalSetupInfo(2);

                ManagerPropertyHartError("SensorLowerLimit02", returnError, false);
                return _iSensor_Lower_Limit_02.Value;
            }
        }

        public override float SensorUpperLimit01
        {
            get
            {
                // The upper limit is fetched only when its holder is not Good. Once read, it is
                // reused until a later 190 read marks it Updating again.
                if (!_iSensor_Upper_Limit_01.IsGood)
                {
                    HartError returnError = ReadSensorAdditionalSetupInfo(1);
                    ManagerPropertyHartError("SensorUpperLimit01", returnError, false);
                }

                return _iSensor_Upper_Limit_01.Value;
            }
        }

        /// <summary>
        /// 传感器组态时的量程上下限
        /// </summary>
        public override float SensorUpperLimit02
        {
            get
            {
                // Same caching as SensorUpperLimit01, but for sensor 2, filled by command 191.
                if (!_iSensor_Upper_Limit_02.IsGood)
                {
                    HartError returnError = ReadSensorAdditionalSetupInfo(2);
                    ManagerPropertyHartError("SensorUpperLimit02", returnError, false);
                }

                return _iSensor_Upper_Limit_02.Value;
            }
        }

        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                if (iSensor_Type_01.IsGood && iWire_01.IsGood)
                {
                    // True only for RTD or resistance inputs wired with 2 wires. For example, type
                    // 0x0C (class Pt_Ni) with 2 wires gives true, while 0x0C with 3 wires or 0x89
                    // (class TC) gives false. No command is sent.
                    return (SensorClassType01 == SensorClass.Pt_Ni || SensorClassType01 == SensorClass.Ohm)
                        && iWire_01.Value == 2;
                }
                else
                {
                    return false;
                }
            }
        }

        public override bool IsSensor2WireOffsetEnabled02
        {
            get
            {
                if (iSensor_Type_02.IsGood && iWire_02.IsGood)
                {
                    return (SensorClassType02 == SensorClass.Pt_Ni || SensorClassType02 == SensorClass.Ohm)
                        && iWire_02.Value == 2;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Reading sends command 190 and refreshes all five additional setup values of sensor 1.
        /// Writing sends key 0x180E with the float.
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                HartError returnError = ReadSensorAdditionalSetupInfo(1);

                ManagerPropertyHartError("Sensor2WireOffset01", returnError, false);
                return _iSensor_2Wire_Offset_01.Value;
            }

            set
            {
                HartError returnError = WriteSensor2WireOffset(1, value);

                ManagerPropertyHartError("Sensor2WireOffset01", returnError, true);
            }
        }

        public override float Sensor2WireOffset02
        {
            get
            {
                HartError returnError = ReadSensorAdditionalSetupInfo(2);

                ManagerPropertyHartError("Sensor2WireOffset02", returnError, false);
                return _iSensor_2Wire_Offset_02.Value;
            }

            set
            {
                HartError returnError = WriteSensor2WireOffset(2, value);

                ManagerPropertyHartError("Sensor2WireOffset02", returnError, true);
            }
        }

        /// <summary>
        /// Depends only on the stored type: true when it holds Good and its class is TC, whatever
        /// CJC type is selected.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                if (iSensor_Type_01.Status == HValueStatus.Good)
                {
                    return SensorClassType01 == SensorClass.TC;
                }
                else
                {
                    return false;
                }
            }
        }

        public override bool IsCJCFixedValueEnable02
        {
            get
            {
                if (iSensor_Type_02.Status == HValueStatus.Good)
                {
                    return SensorClassType02 == SensorClass.TC;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Reading goes through command 174 like the other setup bytes. Writing sends key 0x180F,
        /// or 0x190F in CJCType02, with the raw code from supportCJCTypes.
        /// </summary>
        public override Byte CJCType01
        {
            get
            {
                HartError returnError = ReadSensorsSetupInfo();

                ManagerPropertyHartError("CJCType01", returnError, false);
                return _iCJC_Type_01.Value;
            }

            set
            {
                HartError returnError = WriteCJCType(1, value);

                ManagerPropertyHartError("CJCType01", returnError, true);
            }
        }

        public override Byte CJCType02
        {
            get
            {
                HartError returnError = ReadSensorsSetupInfo();

                ManagerPropertyHartError("CJCType02", returnError, false);
                return _iCJC_Type_02.Value;
            }

            set
            {
                HartError returnError = WriteCJCType(2, value);

                ManagerPropertyHartError("CJCType02", returnError, true);
            }
        }

        /// <summary>
        /// Reading uses command 190 (or 191 in CJCFixedValue02). Writing sends the float under key
        /// 0x1810 (or 0x1910).
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                HartError returnError = ReadSensorAdditionalSetupInfo(1);

                ManagerPropertyHartError("CJCFixedValue01", returnError, false);
                return _iCJC_Fixed_Value_01.Value;
            }

            set
            {
                HartError returnError = WriteCJCFixedValue(1, value);

                ManagerPropertyHartError("CJCFixedValue01", returnError, true);
            }
        }

        public override float CJCFixedValue02
        {
            get
            {
                HartError returnError = ReadSensorAdditionalSetupInfo(2);

                ManagerPropertyHartError("CJCFixedValue02", returnError, false);
                return _iCJC_Fixed_Value_02.Value;
            }

            set
            {
                HartError returnError = WriteCJCFixedValue(2, value);

                ManagerPropertyHartError("CJCFixedValue02", returnError, true);
            }
        }
        #endregion

        #region Trim - Overwrite

        /// <summary>
        /// Both SensorTrimMinSpan getters send command 192, so reading one also refreshes the other
        /// sensor's span.
        /// </summary>
        public override float SensorTrimMinSpan01
        {
            get
            {
                HartError returnError = ReadTrimMinSpan();

                ManagerPropertyHartError("SensorTrimMinSpan01", returnError, false);
                return _iSensor_Trim_Min_Span_01.Value;
            }
        }

        public override float SensorTrimMinSpan02
        {
            get
            {
                HartError returnError = ReadTrimMinSpan();

                ManagerPropertyHartError("SensorTrimMinSpan02", returnError, false);
                return _iSensor_Trim_Min_Span_02.Value;
            }
        }

        /// <summary>
        /// The getter returns the stored trim point from command 190. The setter takes a target
        /// reading, not a raw trim point; WriteBiasValue turns it into the trim point to write.
        /// </summary>
        public override float SensorTrimSinglePoint01
        {
            get
            {
                HartError returnError = ReadSensorAdditionalSetupInfo(1);

                ManagerPropertyHartError("SensorTrimSinglePoint01", returnError, false);
                return _iSensor_Trim_Single_Point_01.Value;
            }

            set
            {
                HartError returnError = WriteBiasValue(1, value);

                ManagerPropertyHartError("SensorTrimSinglePoint01", returnError, true);
            }
        }

        public override float SensorTrimSinglePoint02
        {
            get
            {
                HartError returnError = ReadSensorAdditionalSetupInfo(2);

                ManagerPropertyHartError("SensorTrimSinglePoint02", returnError, false);
                return _iSensor_Trim_Single_Point_02.Value;
            }

            set
            {
                HartError returnError = WriteBiasValue(2, value);

                ManagerPropertyHartError("SensorTrimSinglePoint02", returnError, true);
            }
        }

        /// <summary>
        /// Write-only. Each assignment switches sensor 1 to trim mode 1 and blocks the caller for
        /// 500 ms before sending the point.
        /// </summary>
        public override float SensorUpperTrimPoint01
        {
            set
            {
                HartError returnError = WriteSensorUpperTrimPoint(1, value);

                ManagerPropertyHartError("SensorUpperTrimPoint01", returnError, true);
            }
        }

        public override float SensorUpperTrimPoint02
        {
            set
            {
                HartError returnError = WriteSensorUpperTrimPoint(2, value);

                ManagerPropertyHartError("SensorUpperTrimPoint02", returnError, true);
            }
        }

        public override float SensorLowerTrimPoint01
        {
            set
            {
                HartError returnError = WriteSensorLowerTrimPoint(1, value);

                ManagerPropertyHartError("SensorLowerTrimPoint01", returnError, true);
            }
        }

        public override float SensorLowerTrimPoint02
        {
            set
            {
                HartError returnError = WriteSensorLowerTrimPoint(2, value);

                ManagerPropertyHartError("SensorLowerTrimPoint02", returnError, true);
            }
        }

        /// <summary>
        /// Sets trim mode 0 for sensor 1 and then writes 0 directly as the single trim point.
        /// </summary>
        public override Byte SensorTrimRestore01
        {
            // The assigned value is ignored; any assignment starts the restore.
            set
            {
                HartError returnError = SetTrimMode(1, 0);

                ManagerPropertyHartError("SensorTrimRestore01", returnError, true);
                // Runs even when the mode write failed; each step's error is reported separately.
                returnError = WriteTrimSinglePoint(1, 0.0f);
                ManagerPropertyHartError("SensorTrimSinglePoint01", returnError, true);
            }
        }

        /// <summary>
        /// Same two steps as SensorTrimRestore01, for sensor 2.
        /// </summary>
        public override Byte SensorTrimRestore02
        {
            set
            {
                HartError returnError = SetTrimMode(2, 0);

               

                ManagerPropertyHartError("SensorTrimRestore02", returnError, true);
                returnError = WriteTrimSinglePoint(2, 0.0f);
                ManagerPropertyHartError("SensorTrimSinglePoint02", returnError, true);
            }
        }

        #endregion

        #region CommandSender

        /// <summary>
        /// Each Read/Write method marks its holders Updating before sending, so they return to Good
        /// only once a parser stores reply data.
        /// </summary>
        private HartError ReadSensorValue()
        {
            _iSensor_Value_01.Status = HValueStatus.Updating;
            _iSensor_Value_02.Status = HValueStatus.Updating;

            return SendCommand(185);
        }

        /// <summary>
        /// Marks all six setup holders, since command 174 returns all of them at once.
        /// </summary>
        private HartError ReadSensorsSetupInfo()
        {
            _iSensor_Type_01.Status = HValueStatus.Updating;
            _iSensor_Type_02.Status = HValueStatus.Updating;

            _iWire_01.Status = HValueStatus.Updating;
            _iWire_02.Status = HValueStatus.Updating;

            _iCJC_Type_01.Status = HValueStatus.Updating;
            _iCJC_Type_02.Status = HValueStatus.Updating;

            return SendCommand(174);
        }

        /// <summary>
        /// sensorNo other than 1 or 2 sends nothing and returns NoError, as in the other per-sensor
        /// helpers here.
        /// </summary>
        private HartError WriteSensorType(Int32 sensorNo, Byte type)
        {
            if (sensorNo == 1)
            {
                _iSensor_Type_01.Status = HValueStatus.Updating;
                // Payload is key 0x18, parameter 0x14, then the raw type code.
                return SendCommand(171, new Byte[] {0x18, 0x14, type});
            }
            else if (sensorNo == 2)
            {
                _iSensor_Type_02.Status = HValueStatus.Updating;
                return SendCommand(171, new Byte[] {0x19, 0x14, type});
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Wire counts go as one raw byte under parameter 0x0B. No range check is done here; only
        /// the Wires setters limit mV and TC inputs.
        /// </summary>
        private HartError WriteWires(Int32 sensorNo, Byte wire)
        {
            if (sensorNo == 1)
            {
                _iWire_01.Status = HValueStatus.Updating;
                return SendCommand(171, new Byte[] {0x18, 0x0B, wire});
            }
            else if (sensorNo == 2)
            {
                _iWire_02.Status = HValueStatus.Updating;
                return SendCommand(171, new Byte[] {0x19, 0x0B, wire });
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Payload is six bytes: the sensor byte, parameter 0x0E, then the four bytes that
        /// Hart.FloatToBytes returns.
        /// </summary>
        private HartError WriteSensor2WireOffset(Int32 sensorNo, Single value)
        {
            if (sensorNo == 1)
            {
                _iSensor_2Wire_Offset_01.Status = HValueStatus.Updating;
                Byte[] wData = Hart.FloatToBytes(value);
                List<Byte> wDataList = new List<Byte>();
                wDataList.Add(0x18);
                wDataList.Add(0x0E);
                wDataList.AddRange(wData);
                return SendCommand(171, wDataList.ToArray());
            }
            else if (sensorNo == 2)
            {
                _iSensor_2Wire_Offset_02.Status = HValueStatus.Updating;
                Byte[] wData = Hart.FloatToBytes(value);
                List<Byte> wDataList = new List<Byte>();
                wDataList.Add(0x19);
                wDataList.Add(0x0E);
                wDataList.AddRange(wData);
                return SendCommand(171, wDataList.ToArray());
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Sensor 1 and sensor 2 use different commands (190 and 191) but the same reply layout.
        /// Each call marks all five holders of that sensor, since one reply carries them all.
        /// </summary>
        private HartError ReadSensorAdditionalSetupInfo(Int32 sensorNo)
        {
            if (sensorNo == 1)
            {
                _iSensor_2Wire_Offset_01.Status = HValueStatus.Updating;
                _iSensor_Trim_Single_Point_01.Status = HValueStatus.Updating;

                _iCJC_Fixed_Value_01.Status = HValueStatus.Updating;

                _iSensor_Upper_Limit_01.Status = HValueStatus.Updating;
                _iSensor_Lower_Limit_01.Status = HValueStatus.Updating;

                return SendCommand(190);
            }
            else if (sensorNo == 2)
            {
                _iSensor_2Wire_Offset_02.Status = HValueStatus.Updating;
                _iSensor_Trim_Single_Point_02.Status = HValueStatus.Updating;

                _iCJC_Fixed_Value_02.Status = HValueStatus.Updating;

                _iSensor_Upper_Limit_02.Status = HValueStatus.Updating;
                _iSensor_Lower_Limit_02.Status = HValueStatus.Updating;

                return SendCommand(191);
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Payload is key 0x18 or 0x19, parameter 0x0F, then the CJC code.
        /// </summary>
        private HartError WriteCJCType(Int32 sensorNo, Byte type)
        {
            if (sensorNo == 1)
            {
                _iCJC_Type_01.Status = HValueStatus.Updating;
                return SendCommand(171, new Byte[] {0x18, 0x0F, type});
            }
            else if (sensorNo == 2)
            {
                _iCJC_Type_02.Status = HValueStatus.Updating;
                return SendCommand(171, new Byte[] {0x19, 0x0F, type});
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Payload is key 0x18 or 0x19, parameter 0x10, then the four float bytes.
        /// </summary>
        private HartError WriteCJCFixedValue(Int32 sensorNo, Single value)
        {
            if (sensorNo == 1)
            {
                _iCJC_Fixed_Value_01.Status = HValueStatus.Updating;

                Byte[] wData = Hart.FloatToBytes(value);
                List<Byte> wDataList = new List<Byte>();
                wDataList.Add(0x18);
                wDataList.Add(0x10);
                wDataList.AddRange(wData);
                return SendCommand(171, wDataList.ToArray());
            }
            else if (sensorNo == 2)
            {
                _iCJC_Fixed_Value_02.Status = HValueStatus.Updating;

                Byte[] wData = Hart.FloatToBytes(value);
                List<Byte> wDataList = new List<Byte>();
                wDataList.Add(0x19);
                wDataList.Add(0x10);
                wDataList.AddRange(wData);
                return SendCommand(171, wDataList.ToArray());
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Turns a wanted reading into a single trim point: new point = wanted − current reading +
        /// current point.
        /// </summary>
        private HartError WriteBiasValue(Int32 sensorNo, Single value)
        {
            HartError retError = null;

            if (sensorNo == 1)
            {
              // Trim mode 0 is set first. A failure is only reported; the steps after it still
              // run.
              retError =   SetTrimMode(1, 0);

              ManagerPropertyHartError("SensorTrimRestore01", retError, true);

                // Blocks the calling thread for 500 ms between the mode write and the two reads.
                System.Threading.Thread.Sleep(500);

                // These property reads send commands 190 (or 191) and 185, so the result uses
                // fresh device values when those replies arrive. If a reply has no data, the last
                // stored values are used instead.
                Single iTemp = SensorTrimSinglePoint01;
                Single iTemp2 = SensorValue01;

                // Example: wanted 100.0, measured 99.5, current point 0.2 gives 100.0 − 99.5 + 0.2
                // = 0.7, which is written as the new point.
                value = value - iTemp2 + iTemp;

                return WriteTrimSinglePoint(1, value);
            }
            else if (sensorNo == 2)
            {
                retError = SetTrimMode(2, 0);

                ManagerPropertyHartError("SensorTrimRestore02", retError, true);

                System.Threading.Thread.Sleep(500);

                Single iTemp = SensorTrimSinglePoint02;
                Single iTemp2 = SensorValue02;

                value = value - iTemp2 + iTemp;

                return WriteTrimSinglePoint(2, value);
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Writes the single trim point of a sensor as it is given (command 171, 0x0A).
        /// </summary>
        private HartError WriteTrimSinglePoint(Int32 sensorNo, Single value)
        {
            // Any sensorNo other than 1 is treated as sensor 2, both here and in the key byte
            // below.
            if (sensorNo == 1)
                _iSensor_Trim_Single_Point_01.Status = HValueStatus.Updating;
            else
                _iSensor_Trim_Single_Point_02.Status = HValueStatus.Updating;

            // Payload is the sensor byte, parameter 0x0A, then the four float bytes.
            List<Byte> wDataList = new List<Byte>() { (Byte)(sensorNo == 1 ? 0x18 : 0x19), 0x0A };
            wDataList.AddRange(Hart.FloatToBytes(value));
            return SendCommand(171, wDataList.ToArray());
        }

        /// <summary>
        /// Writes one mode byte under parameter 0x1E. This file uses mode 0 before a single-point
        /// bias and restore, and mode 1 before an upper or lower trim point.
        /// </summary>
        private HartError SetTrimMode(Int32 sensorNo, Byte value)
        {
            if (sensorNo == 1)
            {
                return SendCommand(171, new Byte[] { 0x18, 0x1E, value });
            }
            else if (sensorNo == 2)
            {
                return SendCommand(171, new Byte[] { 0x19, 0x1E, value });
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Sets trim mode 1 and waits 500 ms, then sends the float under parameter 0x19. Errors
        /// from the mode write are reported under the SensorTrimRestore name, and the point is sent
        /// anyway.
        /// </summary>
        private HartError WriteSensorUpperTrimPoint(Int32 sensorNo, Single value)
        {
            HartError retError = null;

            if (sensorNo == 1)
            {
                retError = SetTrimMode(1, 0x01);

                ManagerPropertyHartError("SensorTrimRestore01", retError, true);

                System.Threading.Thread.Sleep(500);

                // Only this holder's status changes here. The parameter key 0x1819/0x1919 is not
                // among the Command171_ParseData cases.
                _iSensor_Trim_Upper_Limit_01.Status = HValueStatus.Updating;

                Byte[] wData = Hart.FloatToBytes(value);
                List<Byte> wDataList = new List<Byte>();
                wDataList.Add(0x18);
                wDataList.Add(0x19);
                wDataList.AddRange(wData);
                return SendCommand(171, wDataList.ToArray());
            }
            else if (sensorNo == 2)
            {
                retError = SetTrimMode(2, 0x01);

                ManagerPropertyHartError("SensorTrimRestore02", retError, true);

                System.Threading.Thread.Sleep(500);

                _iSensor_Trim_Upper_Limit_02.Status = HValueStatus.Updating;

                Byte[] wData = Hart.FloatToBytes(value);
                List<Byte> wDataList = new List<Byte>();
                wDataList.Add(0x19);
                wDataList.Add(0x19);
                wDataList.AddRange(wData);
                return SendCommand(171, wDataList.ToArray());
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Same sequence as WriteSensorUpperTrimPoint, but with parameter 0x1A and the lower trim
        /// holders.
        /// </summary>
        private HartError WriteSensorLowerTrimPoint(Int32 sensorNo, Single value)
        {
            HartError retError = null;

            if (sensorNo == 1)
            {
                retError = SetTrimMode(1, 0x01);

                ManagerPropertyHartError("SensorTrimRestore01", retError, true);

                System.Threading.Thread.Sleep(500);

                _iSensor_Trim_Lower_Limit_01.Status = HValueStatus.Updating;

                Byte[] wData = Hart.FloatToBytes(value);
                List<Byte> wDataList = new List<Byte>();
                wDataList.Add(0x18);
                wDataList.Add(0x1A);
                wDataList.AddRange(wData);
                return SendCommand(171, wDataList.ToArray());
            }
            else if (sensorNo == 2)
            {
                retError = SetTrimMode(2, 0x01);

                ManagerPropertyHartError("SensorTrimRestore02", retError, true);

                System.Threading.Thread.Sleep(500);

                _iSensor_Trim_Lower_Limit_02.Status = HValueStatus.Updating;

                Byte[] wData = Hart.FloatToBytes(value);
                List<Byte> wDataList = new List<Byte>();
                wDataList.Add(0x19);
                wDataList.Add(0x1A);
                wDataList.AddRange(wData);
                return SendCommand(171, wDataList.ToArray());
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Marks both spans, since one command 192 reply carries them.
        /// </summary>
        private HartError ReadTrimMinSpan()
        {
            _iSensor_Trim_Min_Span_01.Status = HValueStatus.Updating;
            _iSensor_Trim_Min_Span_02.Status = HValueStatus.Updating;

            return SendCommand(192);
        }

        #endregion

        /// <summary>
        /// Resolves the conversion formula for a sensor's current type and stores it in
        /// TransferSensor. Only the strings "SensorType01" and "SensorType02" are recognised; any
        /// other string leaves the type unset, so the result and TransferSensor both become null.
        /// </summary>
        public override TemperatureSensor GetTransferSensor(string sensorType)
        {
            TemperatureSensor transferSensor = null;

            Byte? sensorTypeValue = null;
            if (sensorType == "SensorType01")
            {
                // Reading the property sends command 174 before the type is used.
                sensorTypeValue = this.SensorType01;
            }
            else if (sensorType == "SensorType02")
            {
                sensorTypeValue = this.SensorType02;
            }

            // Codes without a case, such as 0x0E, 0x49, 0x94, 0x03, the ohm and mV ranges or 0xFB,
            // leave the result null even though supportSensors lists them.
            if (sensorTypeValue.HasValue)
            {
                switch (sensorTypeValue.GetValueOrDefault())
                {
                    case 0x0C:
                        transferSensor = RTD.Pt100_385;
                        break;  
                    case 0x0D:
                        transferSensor = RTD.Pt200_385;
                        break;
                    case 0x0F:
                        transferSensor = RTD.Pt1000_385;
                        break;
                    case 0x16:
                        transferSensor = RTD.Pt100_3916;
                        break;
                    case 0x48:
                        transferSensor = RTD.Ni100_618;
                        break;
                    case 0xF8:
                        transferSensor = RTD.Ni100_617;
                        break;
                    case 0xF6:
                        transferSensor = TC.A;
                        break;
                    case 0x83:
                        transferSensor = TC.B;
                        break;
                    case 0x84:
                        transferSensor = TC.C;
                        break;
                    case 0x85:
                        transferSensor = TC.D;
                        break;
                    case 0x86:
                        transferSensor = TC.E;
                        break;
                    case 0x88:
                        transferSensor = TC.J;
                        break;
                    case 0x89:
                        transferSensor = TC.K;
                        break;
                    case 0x8A:
                        transferSensor = TC.N;
                        break;
                    case 0x8B:
                        transferSensor = TC.R;
                        break;
                    case 0x8C:
                        transferSensor = TC.S;
                        break;
                    case 0x8D:
                        transferSensor = TC.T;
                        break;
                    case 0x8E:
                        transferSensor = TC.L;
                        break;
                    case 0x8F:
                        transferSensor = TC.U;
                        break;
                    case 0xF2:
                        transferSensor = RTD.Pt100_3910;
                        break;
                    case 0xF3:
                        transferSensor = RTD.Cu50_428;
                        break;
                    // 0xF4 maps to the same Cu50 formula as 0xF3.
                    case 0xF4:
                        transferSensor = RTD.Cu50_428;
                        break;
                    case 0x69:
                        transferSensor = RTD.Cu100_428;
                        break;
                }
            }

            // TransferSensor is overwritten on every call, with null when nothing matched.
            TransferSensor = transferSensor;
            return transferSensor;
        }
    
        /// <summary>
        /// Returns the sensor's range and minimum trim span as strings in the order upper, lower,
        /// minimum span, and true for sensor 1 or 2. For any other number it returns false, and
        /// trimInfo keeps what the base call gave it.
        /// </summary>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            bool success = false;
            trimInfo = null;
            // The base call supplies lrv and urv; this method never changes them.
            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);
            if (sensorNo == 1)
            {
                // The lower limit is read first. Its 190/191 reply also sets the upper limit Good,
                // so the next line reuses that value without a second request. Minimum span then
                // sends command 192.
                float lower = this.SensorLowerLimit01;
                float upper = this.SensorUpperLimit01;
                float minSpan = this.SensorTrimMinSpan01;
                // float.ToString uses the current culture, so the decimal separator depends on the
                // thread's settings.
                trimInfo = new string[] { upper.ToString(), lower.ToString(), minSpan.ToString() };
                success = true;
            }
            else if (sensorNo == 2)
            {
                float lower = this.SensorLowerLimit02;
                float upper = this.SensorUpperLimit02;
                float minSpan = this.SensorTrimMinSpan02;
                trimInfo = new string[] { upper.ToString(), lower.ToString(), minSpan.ToString() };
                success = true;
            }
            return success;
        }

        #region Get Name - Overwrite

        /// <summary>
        /// Classifies a type code by fixed ranges, after checking that the code is in
        /// supportSensors. For example, 0x10 is not in the table and gives NO, 0x81 gives MV, 0x8E
        /// gives TC, and 0x0E gives Pt_Ni.
        /// </summary>
        protected SensorClass GetSensorClass(Byte sensorType)
        {
            if (!supportSensors.ContainsKey(sensorType))
            {
                return SensorClass.NO;
            }

            // 0x01 and 0x02 are the resistance ranges.
            if (sensorType == 0x01 || sensorType == 0x02)
            {
                return SensorClass.Ohm;
            }
            else if (sensorType == 0x81)
            {
                return SensorClass.MV;
            }
            else if (sensorType >= 0x83 && sensorType <= 0x8F || sensorType == 0xF6||sensorType ==0x94)
            {
                // 0x83–0x8F, 0xF6 and 0x94 are thermocouples. This test runs before the RTD
                // ranges, so 0xF6 is never treated as Pt_Ni even though it lies between 0xF0 and
                // 0xF9.
                return SensorClass.TC;
            }
            else if ((sensorType == 0x03) || (sensorType >= 0x0C && sensorType <= 0x0F) || (sensorType == 0x16)
                || (sensorType >= 0x48 && sensorType <= 0x49) || (sensorType >= 0xF7 && sensorType <= 0xF9)
                || (sensorType >= 0xF0 && sensorType <= 0xF5) || (sensorType == 0x69))
            {
                // RTD group: 0x03, 0x0C–0x0F, 0x16, 0x48–0x49, 0x69, 0xF0–0xF5 and 0xF7–0xF9.
                return SensorClass.Pt_Ni;
            }

            // Reached only by codes that are in the table but in no range above, such as 0xFB.
            return SensorClass.NO;
        }
        /// <summary>
        /// sensorNo matters only for the base fallback; both sensors share one name table.
        /// </summary>
        public override String GetSensorName(Int32 sensorNo, Byte value)
        {
            if (supportSensors.ContainsKey(value))
                return supportSensors[value];
             else
                return base.GetSensorName(sensorNo, value);
        }

        /// <summary>
        /// Returns the field itself for both sensors, so any change a caller makes to it also
        /// changes this object's lookups.
        /// </summary>
        public override Dictionary<Byte, String> GetSensorNames(Int32 sensorNo)
        {
            return supportSensors;
        }

        /// <summary>
        /// Looks up names in the sensor 1 table, which also covers every code in supportWires2.
        /// </summary>
        public override string GetWiresName(byte value)
        {
            if (supportWires1.ContainsKey(value))
            {
                return this.supportWires1[value];
            }
            else
            {
                return base.GetWiresName(value);
            }
        }

        public override Dictionary<Byte, String> GetWiresNames()
        {
            return supportWires1;
        }

        /// <summary>
        /// Builds a new one-entry dictionary on each call, holding only the 2-wire entry from
        /// supportWires1.
        /// </summary>
        public override Dictionary<Byte, String> Get2WireName()
        {
            Dictionary<Byte, string> dic = new Dictionary<byte, string>();
            dic.Add(2, this.supportWires1[2]);
            return dic;
        }



        /// <summary>
        /// Only sensor 2 is limited to 2 or 3 wires; GetWiresNames still offers 4 wires.
        /// </summary>
        public override Dictionary<Byte, String> GetSensor02WiresNames()
        {
            return supportWires2;
        }





        /// <summary>
        /// Builds a new dictionary on each call with unit codes 0x20, 0x21 and 0x23; 0x22 is not
        /// offered. The same set is returned for thermocouples below.
        /// </summary>
        public override Dictionary<Byte, String> GetSensorRTDUnitNames()
        {
            return new Dictionary<Byte, String>()
            {
                {0x20, "°C"},
                {0x21, "°F"},
                {0x23, "K"}
            };
        }

        public override Dictionary<Byte, String> GetSensorTCUnitNames()
        {
            return new Dictionary<Byte, String>()
            {
                {0x20, "°C"},
                {0x21, "°F"},
                {0x23, "K"}
            };
        }
        /// <summary>
        /// Codes outside supportCJCTypes, such as 0x02, go to the base lookup.
        /// </summary>
        public override String GetCJCTypeName(Int32 sensorNo, Byte value)
        {
            if (supportCJCTypes.ContainsKey(value))
            {
                return supportCJCTypes[value];
            }
            else
            {
                // The base lookup always gets sensor number 1, whatever sensorNo was passed.
                return base.GetCJCTypeName(1, value);
            }
        }

        /// <summary>
        /// Returns the shared field for either sensor; callers get the field itself, not a copy.
        /// </summary>
        public override Dictionary<Byte, String> GetCJCTypeNames(Int32 sensorNo)
        {
            return supportCJCTypes;
        }

        #endregion
    }
}
