/*
 * Adapts a two-input HART temperature transmitter to the HartTemperatureTransmitterDevice base:
 * public properties read or write per-sensor settings through device-specific commands 0x90 (read)
 * and 0x91 (write), and each request's data starts with a one-byte tag that selects the setting.
 * Every getter sends a read and then returns a cached field that Command144_ParseData fills. The
 * constructor registers that parser for both command bytes, so replies to reads and to writes
 * update the same fields by tag. Before each send the targeted fields are set to Busy, and the
 * parser sets them Good. Name tables built in the constructor back the classification and
 * pick-list methods, which work from cached values (function mode, PV mode, PV unit, sensor type)
 * rather than sending reads of their own.
 */
using System.Collections.Generic;


using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.Device;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// Both sensors share one tag scheme: sensor 1 uses 0x30–0x36 and sensor 2 adds 0x10
    /// (0x40–0x46). Type is 0x30/0x40, wires 0x31/0x41, CJC type 0x32/0x42, CJC fixed value
    /// 0x33/0x43, 2-wire offset 0x34/0x44, single-point trim 0x35/0x45 and unit 0x36/0x46. A new
    /// per-sensor setting has to keep that pairing in the Read/Write helpers and in the parser.
    /// </summary>
    public class VDD_0011_11CA : HartTemperatureTransmitterDevice
    {
        /// <summary>
        /// Cached function mode from tag 0x11. IsSecondSensorEnable reads only this cache and
        /// treats 0x01 as second sensor on, so it reflects the last FunctionMode read.
        /// </summary>
        protected HValueStatus<byte> _iFunctionMode;
        public HValueStatus<byte> iFunctionMode
        {
            get { return _iFunctionMode; }
            protected set { _iFunctionMode = value; }
        }

        /// <summary>
        /// Cached PV mode from tag 0x12. GetSensorNames compares it with 0x20 for sensor 1 and with
        /// 0x00 for sensor 2 to decide whether to offer every sensor type.
        /// </summary>
        protected HValueStatus<byte> _iPVMode;
        public HValueStatus<byte> iPVMode
        {
            get { return _iPVMode; }
            protected set { _iPVMode = value; }
        }

        /// <summary>
        /// List returned by GetOnceParams, filled in the constructor with the two property names
        /// that have no per-sensor form.
        /// </summary>
        protected List<string> onceParams = null;

        /// <summary>
        /// Every input type code known to this class, keyed by the byte sent as the sensor type.
        /// GetSensorClass returns Unknown for codes missing here, and GetSensorName passes them to
        /// the base.
        /// </summary>
        protected Dictionary<byte, string> supportAllSensors;
        /// <summary>
        /// Temperature-only subset of supportAllSensors. GetSensorNames offers it when PV mode does
        /// not open the full list and the PV unit is neither the mV nor the Ohm code.
        /// </summary>
        protected Dictionary<byte, string> supportTemperatureSensors;
        /// <summary>
        /// Wiring choices for sensor 1. GetWiresName also uses this table to name the wiring of
        /// either sensor.
        /// </summary>
        protected Dictionary<byte, string> supportWires01;
        /// <summary>
        /// Wiring choices for sensor 2, which has no 4-wire entry (0x02).
        /// </summary>
        protected Dictionary<byte, string> supportWires02;
        /// <summary>
        /// Only CJC codes 0x01 and 0x03 are named here; any other code, such as 0x02, is passed by
        /// GetCJCTypeName to the base.
        /// </summary>
        protected Dictionary<byte, string> supportCJCTypes;

        /// <summary>
        /// Builds the caches and name tables and, as the last step, registers the reply parsers in
        /// the base's TemperatureSensorsCommandParsers, keyed by command byte.
        /// </summary>
        public VDD_0011_11CA(DRADETO.FieldBus.HART.Hart hart, DRADETO.FieldBus.HART.Device.UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // Both mode caches start at 0. Until FunctionMode is read, IsSecondSensorEnable is
            // false, and GetSensorNames(2) sees PV mode 0x00 and offers every sensor type.
            _iFunctionMode = new HValueStatus<byte>(0);
            _iPVMode = new HValueStatus<byte>(0);

            List<string> onceParam = new List<string>();
            onceParam.Add("FunctionMode");
            onceParam.Add("PVMode");
            onceParams = onceParam;

            // The capacity 20 is only an initial size; the table holds 31 entries and grows as
            // needed. Dictionary.Add throws on a duplicate key, so each code may appear only once.
            supportAllSensors = new Dictionary<byte, string>(20);
            supportAllSensors.Add(0xf1, "Pt50   GOST (a=0.003911)");
            supportAllSensors.Add(0x0c, "Pt100  IEC60751 (a=0.00385)");
            supportAllSensors.Add(0x16, "Pt100  JISC1604-81 (a=0.003916)");
            supportAllSensors.Add(0x2a, "Pt100  SAMA (a=0.003923)");
            supportAllSensors.Add(0xf2, "Pt100  GOST (a=0.003911)");
            supportAllSensors.Add(0x0d, "Pt200  IEC60751 (a=0.00385)");
            supportAllSensors.Add(0x0e, "Pt500  IEC60751 (a=0.00385)");
            supportAllSensors.Add(0x0f, "Pt1000 IEC60751 (a=0.00385)");
            supportAllSensors.Add(0x48, "Ni100  DIN43760 (a=0.006180)");
            supportAllSensors.Add(0x3f, "Ni120  DIN43760 (a=0.006180)");
            supportAllSensors.Add(0x4a, "Ni1000 DIN43760 (a=0.006180)");
            supportAllSensors.Add(0x51, "Cu10   Edison (a=0.004271)");
            supportAllSensors.Add(0xf3, "Cu50   GOST (a=0.004278)");
            supportAllSensors.Add(0xf4, "Cu100  GOST (a=0.004278)");
            supportAllSensors.Add(0x83, "TC Type B (PtRh30-PtRh6) IEC60584");
            supportAllSensors.Add(0x84, "TC Type C (W5Re-W26Re) ASTM E988");
            supportAllSensors.Add(0x85, "TC Type D (W3Re-W25Re) ASTM E988");
            supportAllSensors.Add(0x86, "TC Type E (NiCr-CuNi) IEC60584");
            supportAllSensors.Add(0x88, "TC Type J (Fe-CuNi) IEC60584");
            supportAllSensors.Add(0x89, "TC Type K (NiCr-Ni) IEC60584");
            supportAllSensors.Add(0x8e, "TC Type L (Fe-CuNi) IEC60584");
            supportAllSensors.Add(0x8a, "TC Type N (NiCrSi-NiSi) IEC60584");
            supportAllSensors.Add(0x8b, "TC Type R (PtRh13-Pt) IEC60584");
            supportAllSensors.Add(0x8c, "TC Type S (PtRh10-Pt) IEC60584");
            supportAllSensors.Add(0x8d, "TC Type T (Cu-CuNi) IEC60584");
            supportAllSensors.Add(0x8f, "Tc Type U (Cu-CuNi) IEC60584");
            supportAllSensors.Add(0xf0, "Polynom RTD");
            supportAllSensors.Add(0x03, "Callendar Van-Dusen");
            supportAllSensors.Add(0x01, "10...400 Ohm");
            supportAllSensors.Add(0x02, "10...2000 Ohm");
            supportAllSensors.Add(0x81, "-20...100 mV");

            // Same codes and names as supportAllSensors minus 0x01, 0x02 and 0x81, giving 28
            // entries. A name changed in one table has to be changed in the other too.
            supportTemperatureSensors = new Dictionary<byte, string>(20);
            supportTemperatureSensors.Add(0xf1, "Pt50   GOST (a=0.003911)");
            supportTemperatureSensors.Add(0x0c, "Pt100  IEC60751 (a=0.00385)");
            supportTemperatureSensors.Add(0x16, "Pt100  JISC1604-81 (a=0.003916)");
            supportTemperatureSensors.Add(0x2a, "Pt100  SAMA (a=0.003923)");
            supportTemperatureSensors.Add(0xf2, "Pt100  GOST (a=0.003911)");
            supportTemperatureSensors.Add(0x0d, "Pt200  IEC60751 (a=0.00385)");
            supportTemperatureSensors.Add(0x0e, "Pt500  IEC60751 (a=0.00385)");
            supportTemperatureSensors.Add(0x0f, "Pt1000 IEC60751 (a=0.00385)");
            supportTemperatureSensors.Add(0x48, "Ni100  DIN43760 (a=0.006180)");
            supportTemperatureSensors.Add(0x3f, "Ni120  DIN43760 (a=0.006180)");
            supportTemperatureSensors.Add(0x4a, "Ni1000 DIN43760 (a=0.006180)");
            supportTemperatureSensors.Add(0x51, "Cu10   Edison (a=0.004271)");
            supportTemperatureSensors.Add(0xf3, "Cu50   GOST (a=0.004278)");
            supportTemperatureSensors.Add(0xf4, "Cu100  GOST (a=0.004278)");
            supportTemperatureSensors.Add(0x83, "TC Type B (PtRh30-PtRh6) IEC60584");
            supportTemperatureSensors.Add(0x84, "TC Type C (W5Re-W26Re) ASTM E988");
            supportTemperatureSensors.Add(0x85, "TC Type D (W3Re-W25Re) ASTM E988");
            supportTemperatureSensors.Add(0x86, "TC Type E (NiCr-CuNi) IEC60584");
            supportTemperatureSensors.Add(0x88, "TC Type J (Fe-CuNi) IEC60584");
            supportTemperatureSensors.Add(0x89, "TC Type K (NiCr-Ni) IEC60584");
            supportTemperatureSensors.Add(0x8e, "TC Type L (Fe-CuNi) IEC60584");
            supportTemperatureSensors.Add(0x8a, "TC Type N (NiCrSi-NiSi) IEC60584");
            supportTemperatureSensors.Add(0x8b, "TC Type R (PtRh13-Pt) IEC60584");
            supportTemperatureSensors.Add(0x8c, "TC Type S (PtRh10-Pt) IEC60584");
            supportTemperatureSensors.Add(0x8d, "TC Type T (Cu-CuNi) IEC60584");
            supportTemperatureSensors.Add(0x8f, "Tc Type U (Cu-CuNi) IEC60584");
            supportTemperatureSensors.Add(0xf0, "Polynom RTD");
            supportTemperatureSensors.Add(0x03, "Callendar Van-Dusen");
            

            // Keys are the wire codes sent with tag 0x31/0x41. Code 0x00 is the 2-wire value that
            // IsSensor2WireOffsetEnabled01/02 test for.
            supportWires01 = new Dictionary<byte, string>();
            supportWires01.Add(0x00, "2Wire");
            supportWires01.Add(0x01, "3Wire");
            supportWires01.Add(0x02, "4Wire");

            supportWires02 = new Dictionary<byte, string>();
            supportWires02.Add(0x00, "2Wire");
            supportWires02.Add(0x01, "3Wire");

            supportCJCTypes = new Dictionary<byte, string>();
            supportCJCTypes.Add(0x01, "Internal");
            supportCJCTypes.Add(0x03, "External");

            // 0x91 (145) and 0x90 (144) map to the same decoding. A reply to a write is therefore
            // read with the read-reply layout and refreshes the cached field for the tag it
            // carries.
            this.TemperatureSensorsCommandParsers[(byte)0x91] = new CommandParserHandler(Command145_ParseData);
            this.TemperatureSensorsCommandParsers[(byte)0x90] = new CommandParserHandler(Command144_ParseData);
        }

        /// <summary>
        /// Decodes a reply laid out as tag byte, unit byte and value from offset 2, stores the
        /// value in the cache for that tag and marks it Good. A frame with no data, a tag not
        /// listed, or a tag from 0x37 to 0x3f changes nothing. NoError is returned in every case,
        /// so decoding never reports a failure to the caller.
        /// </summary>
        private HartError Command144_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                // Data[1] is kept as the unit. Only the tags whose reply carries a float next to a
                // unit (0x33/0x43 and 0x35/0x45) use it.
                byte sensorUnit = rcvFrame.Data[1];

                // Data[0] selects the field and matches the tag that the Read/Write helpers put
                // first in their request data.
                switch (rcvFrame.Data[0])
                {
                    case 0x11:
                        {
                            // Byte-valued settings (mode, sensor type, wires, CJC type) take the
                            // single value byte at Data[2].
                            _iFunctionMode.Value = rcvFrame.Data[2];
                            _iFunctionMode.Status = HValueStatus.Good;
                        } break;
                    case 0x12:
                        {
                            _iPVMode.Value = rcvFrame.Data[2];
                            _iPVMode.Status = HValueStatus.Good;
                        } break;
                    case 0x30:
                        {
                            _iSensor_Type_01.Value = rcvFrame.Data[2];
                            _iSensor_Type_01.Status = HValueStatus.Good;
                        } break;
                    case 0x40:
                        {
                            _iSensor_Type_02.Value = rcvFrame.Data[2];
                            _iSensor_Type_02.Status = HValueStatus.Good;
                        } break;
                    case 0x31:
                        {
                            _iWire_01.Value = rcvFrame.Data[2];
                            _iWire_01.Status = HValueStatus.Good;
                        }break;
                    case 0x41:
                        {
                            _iWire_02.Value = rcvFrame.Data[2];
                            _iWire_02.Status = HValueStatus.Good;
                        }break;
                    case 0x32:
                        {
                            _iCJC_Type_01.Value = rcvFrame.Data[2];
                            _iCJC_Type_01.Status = HValueStatus.Good;
                        }break;
                    case 0x42:
                        {
                            _iCJC_Type_02.Value = rcvFrame.Data[2];
                            _iCJC_Type_02.Status = HValueStatus.Good;
                        }break;
                    case 0x33:
                        {
                            // The CJC fixed value reply also carries the sensor unit, so both unit
                            // and value become Good. ReadCJCFixedValue and WriteCJCFixedValue mark
                            // both Busy for this reason.
                            _iSensor_Unit_01.Value = sensorUnit;
                            _iSensor_Unit_01.Status = HValueStatus.Good;

                            // Hart.BytesToFloat reads the float starting at offset 2, after the
                            // tag and unit bytes.
                            _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                            _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                        }break;
                    case 0x43:
                        {
                            _iSensor_Unit_02.Value = sensorUnit;
                            _iSensor_Unit_02.Status = HValueStatus.Good;

                            _iCJC_Fixed_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                            _iCJC_Fixed_Value_02.Status = HValueStatus.Good;
                        }break;
                    case 0x34:
                        {
                            // The 2-wire offset reply carries a float, but its unit byte is not
                            // stored.
                            _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                            _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
                        }break;
                    case 0x44:
                        {
                            _iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                            _iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
                        }break;
                    case 0x35:
                        {
                            // The trim (bias) reply has the same layout as 0x33: a unit plus a
                            // float, and both caches are refreshed.
                            _iSensor_Unit_01.Value = sensorUnit;
                            _iSensor_Unit_01.Status = HValueStatus.Good;

                            _iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                            _iSensor_Trim_Single_Point_01.Status = HValueStatus.Good;
                        }break;
                    case 0x45:
                        {
                            _iSensor_Unit_02.Value = sensorUnit;
                            _iSensor_Unit_02.Status = HValueStatus.Good;

                            _iSensor_Trim_Single_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                            _iSensor_Trim_Single_Point_02.Status = HValueStatus.Good;
                        }break;
                    case 0x36:
                        {
                            // The unit reply carries the unit code itself at Data[2], not at
                            // Data[1] as in the 0x33 and 0x35 replies.
                            _iSensor_Unit_01.Value = rcvFrame.Data[2];
                            _iSensor_Unit_01.Status = HValueStatus.Good;
                        }break;
                    case 0x46:
                        {
                            _iSensor_Unit_02.Value = rcvFrame.Data[2];
                            _iSensor_Unit_02.Status = HValueStatus.Good;
                        }break;
                    // Tags 0x37 to 0x3f are accepted and ignored. Sensor 2 tags 0x47 to 0x4f have
                    // no cases and fall out of the switch the same way.
                    case 0x37: break;
                    case 0x38: break;
                    case 0x39: break;
                    case 0x3a: break;
                    case 0x3b: break;
                    case 0x3c: break;
                    case 0x3d: break;
                    case 0x3e: break;
                    case 0x3f: break;
                }
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Write replies reuse the read decoder because they are decoded with the same tag, unit,
        /// value layout.
        /// </summary>
        private HartError Command145_ParseData(HartFrame rcvFrame)
        {
            return Command144_ParseData(rcvFrame);
        }

        #region Properties

        /// <summary>
        /// Each get sends a 0x90 read for tag 0x11, hands the error to ManagerPropertyHartError
        /// (false marks a read), and then returns the cache without checking the error itself.
        /// </summary>
        public byte FunctionMode
        {
            get
            {
                HartError error = ReadFunctionMode();
                ManagerPropertyHartError("FunctionMode", error, false);
                return _iFunctionMode.Value;
            }
        }

        /// <summary>
        /// Same pattern as FunctionMode, for tag 0x12.
        /// </summary>
        public byte PVMode
        {
            get
            {
                HartError error = ReadPVMode();
                ManagerPropertyHartError("PVMode", error, false);
                return _iPVMode.Value;
            }
        }

        /// <summary>
        /// Reports TrimInfoMode.One regardless of sensor.
        /// </summary>
        public override TrimInfoMode DeviceTrimInfoMode
        {
            get { return TrimInfoMode.One; }
        }

        /// <summary>
        /// Reads only the cached function mode, with no device request. It becomes true after a
        /// FunctionMode read has returned 0x01.
        /// </summary>
        public override bool IsSecondSensorEnable
        {
            get
            {
                return _iFunctionMode.Value == 0x01;
            }
        }

        /// <summary>
        /// Sensor 1's live value is taken through ReadVolatileTV and sensor 2's through
        /// ReadVolatileFV. WriteBiasValue uses these values as the current measurements.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                float value = 0;
                HartError error = ReadVolatileTV(false, out value);
                ManagerPropertyHartError("SensorValue01", error, false);
                return value;
            }
        }

        public override float SensorValue02
        {
            get
            {
                float value = 0;
                HartError error = ReadVolatileFV(false, out value);
                ManagerPropertyHartError("SensorValue02", error, false);
                return value;
            }
        }

        /// <summary>
        /// The unit is read from the device with tag 0x36 (0x46 for sensor 2). The setter is empty,
        /// so assigning a unit here sends nothing.
        /// </summary>
        public override byte SensorUnit01
        {
            get
            {
                HartError error = ReadSensorUnit(1);
                ManagerPropertyHartError("SensorUnit01", error, false);
                return _iSensor_Unit_01.Value;
            }
            set
            {
            }
        }

        public override byte SensorUnit02
        {
            get
            {
                HartError error = ReadSensorUnit(2);
                ManagerPropertyHartError("SensorUnit02", error, false);
                return _iSensor_Unit_02.Value;
            }
            set
            {
            }
        }

        /// <summary>
        /// The setter sends tag 0x30, 0xfb and the new code through 0x91. The cached type changes
        /// only when a reply is parsed.
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                HartError error = ReadSensorType(1);
                ManagerPropertyHartError("SensorType01", error, false);
                return _iSensor_Type_01.Value;
            }
            set
            {
                HartError error = WriteSensorType(1, value);
                ManagerPropertyHartError("SensorType01", error, true);
            }
        }

        public override byte SensorType02
        {
            get
            {
                HartError error = ReadSensorType(2);
                ManagerPropertyHartError("SensorType02", error, false);
                return _iSensor_Type_02.Value;
            }
            set
            {
                HartError error = WriteSensorType(2, value);
                ManagerPropertyHartError("SensorType02", error, true);
            }
        }

        /// <summary>
        /// Classifies the cached type without a device read. A type that is not Good yields
        /// Unknown, and the protected setter ignores assignments.
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                if (iSensor_Type_01.IsGood)
                {
                    return GetSensorClass(iSensor_Type_01.Value);
                }
                else return SensorClass.Unknown;
            }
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
                else return SensorClass.Unknown;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// Wire code for sensor 1 via tag 0x31. Writes pass true to ManagerPropertyHartError, reads
        /// pass false.
        /// </summary>
        public override byte Wires01
        {
            get
            {
                HartError error = ReadWires(1);
                ManagerPropertyHartError("Wires01", error, false);
                return _iWire_01.Value;
            }
            set
            {
                // Values above 0x02 are dropped without any error when sensor 1 is a millivolt or
                // thermocouple input. The class comes from the cached type, so if that type is not
                // Good the class is Unknown and the write is sent. Example: 0x03 with a type-K
                // input (0x89, TC) returns here, while 0x01 is written.
                if (value > 0x02 && (SensorClassType01 == SensorClass.Voltage || SensorClassType01 == SensorClass.TC))
                {
                    return;
                }

                HartError error = WriteWires(1, value);
                ManagerPropertyHartError("Wires01", error, true);
            }
        }

        public override byte Wires02
        {
            get
            {
                HartError error = ReadWires(2);
                ManagerPropertyHartError("Wires02", error, false);
                return _iWire_02.Value;
            }
            set
            {
                // Same rule as Wires01, using sensor 2's cached type.
                if (value > 0x02 && (SensorClassType02 == SensorClass.Voltage || SensorClassType02 == SensorClass.TC))
                {
                    return;
                }

                HartError error = WriteWires(2, value);
                ManagerPropertyHartError("Wires02", error, true);
            }
        }

        /// <summary>
        /// 2-wire offset via tag 0x34 (0x44 for sensor 2). It is written as a float after the tag
        /// and 0xfb.
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                HartError error = ReadSensor2WireOffset(1);
                ManagerPropertyHartError("Sensor2WireOffset01", error, false);
                return _iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                HartError error = WriteSensor2WireOffset(1, value);
                ManagerPropertyHartError("Sensor2WireOffset01", error, true);
            }
        }

        public override float Sensor2WireOffset02
        {
            get
            {
                HartError error = ReadSensor2WireOffset(2);
                ManagerPropertyHartError("Sensor2WireOffset02", error, false);
                return _iSensor_2Wire_Offset_02.Value;
            }
            set
            {
                HartError error = WriteSensor2WireOffset(2, value);
                ManagerPropertyHartError("Sensor2WireOffset02", error, true);
            }
        }

        /// <summary>
        /// True only for RTD or resistance inputs wired 2-wire (code 0x00), using the cached type
        /// and wiring. Example: Pt100 code 0x0c with wires 0x00 gives true, and with 0x01 gives
        /// false. If either cache is not Good the result is false.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                if (iSensor_Type_01.IsGood && iWire_01.IsGood)
                {
                    return (SensorClassType01 == SensorClass.RTD || SensorClassType01 == SensorClass.Resistance) && iWire_01.Value == 0x00;
                }
                else return false;
            }
        }

        public override bool IsSensor2WireOffsetEnabled02
        {
            get
            {
                if (iSensor_Type_02.IsGood && iWire_02.IsGood)
                {
                    return (SensorClassType02 == SensorClass.RTD || SensorClassType02 == SensorClass.Resistance) && iWire_02.Value == 0x00;
                }
                else return false;
            }
        }

        /// <summary>
        /// True for thermocouple inputs, judged from the cached type only.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                if (iSensor_Type_01.Status == HValueStatus.Good)
                {
                    return (SensorClassType01 == SensorClass.TC);
                }
                else return false;
            }
        }

        public override bool IsCJCFixedValueEnable02
        {
            get
            {
                if (iSensor_Type_02.Status == HValueStatus.Good)
                {
                    return (SensorClassType02 == SensorClass.TC);
                }
                else return false;
            }
        }

        /// <summary>
        /// CJC type via tag 0x32 (0x42 for sensor 2), written as tag, 0xfb, code.
        /// </summary>
        public override byte CJCType01
        {
            get
            {
                HartError error = ReadCJCType(1);
                ManagerPropertyHartError("CJCType01", error, false);
                return _iCJC_Type_01.Value;
            }
            set
            {
                HartError error = WriteCJCType(1, value);
                ManagerPropertyHartError("CJCType01", error, true);
            }
        }

        public override byte CJCType02
        {
            get
            {
                HartError error = ReadCJCType(2);
                ManagerPropertyHartError("CJCType02", error, false);
                return _iCJC_Type_02.Value;
            }
            set
            {
                HartError error = WriteCJCType(2, value);
                ManagerPropertyHartError("CJCType02", error, true);
            }
        }

        /// <summary>
        /// The getter reads tag 0x33, whose reply also refreshes the sensor unit. The setter first
        /// reads the unit through SensorUnit01, which adds one more round trip before the write.
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                HartError error = ReadCJCFixedValue(1);
                ManagerPropertyHartError("CJCFixedValue01", error, false);
                return _iCJC_Fixed_Value_01.Value;
            }
            set
            {
                HartError error = WriteCJCFixedValue(1, value);
                ManagerPropertyHartError("CJCFixedValue01", error, true);
            }
        }

        public override float CJCFixedValue02
        {
            get
            {
                HartError error = ReadCJCFixedValue(2);
                ManagerPropertyHartError("CJCFixedValue02", error, false);
                return _iCJC_Fixed_Value_02.Value;
            }
            set
            {
                HartError error = WriteCJCFixedValue(2, value);
                ManagerPropertyHartError("CJCFixedValue02", error, true);
            }
        }

        /// <summary>
        /// Trim value via tag 0x35 (0x45 for sensor 2). The setter does not send the entered number
        /// as is; WriteBiasValue derives a new offset from it.
        /// </summary>
        public override float SensorTrimSinglePoint01
        {
            get
            {
                HartError error = ReadBiasValue(1);
                ManagerPropertyHartError("SensorTrimSinglePoint01", error, false);
                return _iSensor_Trim_Single_Point_01.Value;
            }
            set
            {
                HartError error = WriteBiasValue(1, value);
                ManagerPropertyHartError("SensorTrimSinglePoint01", error, true);
            }
        }

        public override float SensorTrimSinglePoint02
        {
            get
            {
                HartError error = ReadBiasValue(2);
                ManagerPropertyHartError("SensorTrimSinglePoint02", error, false);
                return _iSensor_Trim_Single_Point_02.Value;
            }
            set
            {
                HartError error = WriteBiasValue(2, value);
                ManagerPropertyHartError("SensorTrimSinglePoint02", error, true);
            }
        }

        /// <summary>
        /// Write-only. The assigned value is ignored and the trim is reset to 0.0.
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                HartError error = ResetBiasValue(1);
                ManagerPropertyHartError("SensorTrimRestore01", error, true);
            }
        }

        public override byte SensorTrimRestore02
        {
            set
            {
                HartError error = ResetBiasValue(2);
                ManagerPropertyHartError("SensorTrimRestore02", error, true);
            }
        }

        #endregion Properties

        /// <summary>
        /// Returns the shared list itself, not a copy.
        /// </summary>
        public override List<string> GetOnceParams()
        {
            return onceParams;
        }

        #region Read and Write

        /// <summary>
        /// Marks the cache Busy before sending. The parser sets it Good when a reply for the tag is
        /// decoded, so if none is decoded the status stays Busy.
        /// </summary>
        private HartError ReadFunctionMode()
        {
            const byte tag = (byte)0x11;
            _iFunctionMode.Status = HValueStatus.Busy;
            return SendCommand((byte)0x90, tag);
        }

        private HartError ReadPVMode()
        {
            const byte tag = (byte)0x12;
            _iPVMode.Status = HValueStatus.Busy;
            return SendCommand((byte)0x90, tag);
        }

        /// <summary>
        /// Reads tag 0x36 or 0x46. A sensorNo other than 1 or 2 sends nothing and returns NoError,
        /// as in the other per-sensor helpers.
        /// </summary>
        private HartError ReadSensorUnit(int sensorNo)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x36;
                        _iSensor_Unit_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
                case 2:
                    {
                        tag = (byte)0x46;
                        _iSensor_Unit_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
                default: break;
            }
            return error;
        }

        /// <summary>
        /// Builds a request of tag, 0xfb, unit for command 0x91.
        /// </summary>
        private HartError WriteSensorUnit(int sensorNo, byte unit)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            List<byte> data = new List<byte>();

            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x36;
                        data.Add(tag);
                        data.Add(0xfb);
                        data.Add(unit);
                        _iSensor_Unit_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
                case 2:
                    {
                        tag = (byte)0x46;
                        data.Add(tag);
                        data.Add(0xfb);
                        data.Add(unit);
                        _iSensor_Unit_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
                default: break;
            }
            return error;
        }

        private HartError ReadSensorType(int sensorNo)
        {
            if (sensorNo == 1)
            {
                byte tag = (byte)0x30;
                _iSensor_Type_01.Status = HValueStatus.Busy;
                return SendCommand((byte)0x90, tag);
            }
            else if (sensorNo == 2)
            {
                byte tag = (byte)0x40;
                _iSensor_Type_02.Status = HValueStatus.Busy;
                return SendCommand((byte)0x90, tag);
            }
            else return HartError.NoError;
        }

        /// <summary>
        /// The request is tag, 0xfb, type code. The code is sent as given, without a check against
        /// supportAllSensors.
        /// </summary>
        private HartError WriteSensorType(int sensorNo, byte type)
        {
            if (sensorNo == 1)
            {
                _iSensor_Type_01.Status = HValueStatus.Busy;
                List<byte> data = new List<byte>();
                data.Add((byte)0x30);
                data.Add(0xfb);
                data.Add(type);
                return SendCommand((byte)0x91, data.ToArray());
            }
            else if (sensorNo == 2)
            {
                _iSensor_Type_02.Status = HValueStatus.Busy;
                List<byte> data = new List<byte>();
                data.Add((byte)0x40);
                data.Add(0xfb);
                data.Add(type);
                return SendCommand((byte)0x91, data.ToArray());
            }
            else return HartError.NoError;
        }

        private HartError ReadWires(int sensorNo)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x31;
                        _iWire_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
                case 2:
                    {
                        tag = (byte)0x41;
                        _iWire_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
            }
            return error;
        }

        /// <summary>
        /// Passes the three bytes directly to SendCommand instead of building a list. The layout is
        /// the same tag, 0xfb, value used by the other writers.
        /// </summary>
        private HartError WriteWires(int sensorNo, byte wire)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;

            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x31;
                        _iWire_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, tag, 0xfb, wire);
                    }
                    break;
                case 2:
                    {
                        tag = (byte)0x41;
                        _iWire_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, tag, 0xfb, wire);
                    }
                    break;
            }
            return error;
        }

        private HartError ReadSensor2WireOffset(int sensorNo)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x34;
                        _iSensor_2Wire_Offset_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
                case 2:
                    {
                        tag = (byte)0x44;
                        _iSensor_2Wire_Offset_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
                default: break;
            }
            return error;
        }

        /// <summary>
        /// The request is tag, 0xfb, then the bytes from Hart.FloatToBytes.
        /// </summary>
        private HartError WriteSensor2WireOffset(int sensorNo, float value)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            List<byte> data = new List<byte>();

            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x34;
                        data.Add(tag);
                        data.Add(0xfb);
                        data.AddRange(Hart.FloatToBytes(value));
                        _iSensor_2Wire_Offset_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
                case 2:
                    {
                        tag = (byte)0x44;
                        data.Add(tag);
                        data.Add(0xfb);
                        data.AddRange(Hart.FloatToBytes(value));
                        _iSensor_2Wire_Offset_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
                default: break;
            }
            return error;
        }

        private HartError ReadCJCType(int sensorNo)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x32;
                        _iCJC_Type_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
                case 2:
                    {
                        tag = (byte)0x42;
                        _iCJC_Type_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
            }
            return error;
        }

        private HartError WriteCJCType(int sensorNo, byte type)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            List<byte> data = new List<byte>();

            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x32;
                        data.Add(tag);
                        data.Add(0xfb);
                        data.Add(type);
                        _iCJC_Type_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    }
                    break;
                case 2:
                    {
                        tag = (byte)0x42;
                        data.Add(tag);
                        data.Add(0xfb);
                        data.Add(type);
                        _iCJC_Type_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    }
                    break;
            }
            return error;
        }

        /// <summary>
        /// Both the fixed value and the unit go Busy because the 0x33/0x43 reply sets both.
        /// </summary>
        private HartError ReadCJCFixedValue(int sensorNo)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x33;
                        _iCJC_Fixed_Value_01.Status = HValueStatus.Busy;
                        _iSensor_Unit_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
                case 2:
                    {
                        tag = (byte)0x43;
                        _iCJC_Fixed_Value_02.Status = HValueStatus.Busy;
                        _iSensor_Unit_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    }
                    break;
            }
            return error;
        }

        /// <summary>
        /// Unlike the byte-setting writers, the second byte here is the sensor's current unit. It
        /// is taken from SensorUnit01/02, which means a tag 0x36/0x46 read precedes the write. The
        /// initial 0xfb in unit is replaced for sensors 1 and 2; for any other sensorNo no frame is
        /// sent.
        /// </summary>
        private HartError WriteCJCFixedValue(int sensorNo, float value)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            byte unit = (byte)0xfb;
            List<byte> data = new List<byte>();

            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x33;
                        unit = SensorUnit01;
                        data.Add(tag);
                        data.Add(unit);
                        data.AddRange(Hart.FloatToBytes(value));
                        _iCJC_Fixed_Value_01.Status = HValueStatus.Busy;
                        _iSensor_Unit_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
                case 2:
                    {
                        tag = (byte)0x43;
                        unit = SensorUnit02;
                        data.Add(tag);
                        data.Add(unit);
                        data.AddRange(Hart.FloatToBytes(value));
                        _iCJC_Fixed_Value_02.Status = HValueStatus.Busy;
                        _iSensor_Unit_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
            }
            return error;
        }

        private HartError ReadBiasValue(int sensorNo)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x35;
                        _iSensor_Trim_Single_Point_01.Status = HValueStatus.Busy;
                        _iSensor_Unit_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
                case 2:
                    {
                        tag = (byte)0x45;
                        _iSensor_Trim_Single_Point_02.Status = HValueStatus.Busy;
                        _iSensor_Unit_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x90, tag);
                    } break;
            }
            return error;
        }

        /// <summary>
        /// Single-point trim. The entered value is the reading the sensor should show now. The
        /// method re-reads the current offset and the live value, then sends current offset +
        /// entered value − measured value, together with the refreshed unit. Example: offset 0.5,
        /// measured 100.2 and entered 100.0 give 0.5 + 100.0 − 100.2 = 0.3.
        /// </summary>
        private HartError WriteBiasValue(int sensorNo, float value)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            List<byte> data = new List<byte>();

            float vOriginal = float.NaN;
            float vChanged = float.NaN;

            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x35;
                        // The read result only goes to ManagerPropertyHartError. The computation
                        // continues with whatever offset and unit are cached.
                        error = ReadBiasValue(1);
                        ManagerPropertyHartError("SensorTrimSinglePoint01", error, false);

                        // SensorValue01 makes its own device read, so this is the live value at
                        // the time of the write.
                        vOriginal = SensorValue01;
                        vChanged = _iSensor_Trim_Single_Point_01.Value + value - vOriginal;

                        data.Add(tag);
                        data.Add(_iSensor_Unit_01.Value);
                        data.AddRange(Hart.FloatToBytes(vChanged));
                        _iSensor_Trim_Single_Point_01.Status = HValueStatus.Busy;
                        _iSensor_Unit_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
                case 2:
                    {
                        tag = (byte)0x45;
                        error = ReadBiasValue(2);
                        ManagerPropertyHartError("SensorTrimSinglePoint02", error, false);

                        vOriginal = SensorValue02;
                        vChanged = _iSensor_Trim_Single_Point_02.Value + value - vOriginal;

                        data.Add(tag);
                        data.Add(_iSensor_Unit_02.Value);
                        data.AddRange(Hart.FloatToBytes(vChanged));
                        _iSensor_Trim_Single_Point_02.Status = HValueStatus.Busy;
                        _iSensor_Unit_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
            }
            return error;
        }

        /// <summary>
        /// Sends offset 0.0 with the unit read through SensorUnit01/02, replacing any trim set by
        /// WriteBiasValue.
        /// </summary>
        private HartError ResetBiasValue(int sensorNo)
        {
            HartError error = HartError.NoError;
            byte tag = (byte)0x00;
            List<byte> data = new List<byte>();

            switch (sensorNo)
            {
                case 1:
                    {
                        tag = (byte)0x35;
                        data.Add(tag);
                        data.Add(SensorUnit01);
                        data.AddRange(Hart.FloatToBytes(0.0f));
                        _iSensor_Trim_Single_Point_01.Status = HValueStatus.Busy;
                        _iSensor_Unit_01.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
                case 2:
                    {
                        tag = (byte)0x45;
                        data.Add(tag);
                        data.Add(SensorUnit02);
                        data.AddRange(Hart.FloatToBytes(0.0f));
                        _iSensor_Trim_Single_Point_02.Status = HValueStatus.Busy;
                        _iSensor_Unit_02.Status = HValueStatus.Busy;
                        error = SendCommand((byte)0x91, data.ToArray());
                    } break;
            }
            return error;
        }

        #endregion Read And Write

        #region GetTrimInfo

        /// <summary>
        /// Fills lrv and urv through the base method, then discards the base's trimInfo and return
        /// value. It returns two strings, the upper value first and then the lower, formatted with
        /// the current culture. The result is always true.
        /// </summary>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            bool result = true;

            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);

            trimInfo = null;
            trimInfo = new string[2]
            {
                urv.ToString(),
                lrv.ToString()
            };

            return result;
        }

        #endregion GetTrimInfo

        #region exo

        /// <summary>
        /// The order of tests matters. Codes outside supportAllSensors are Unknown first; then
        /// 0x01/0x02 are Resistance, 0x81 is Voltage, the Pt, Ni, Cu, polynomial and Callendar
        /// Van-Dusen codes are RTD, and the thermocouple codes are TC. Example: 0x89 (type K) is in
        /// the table and in the TC list, so it is TC. A new code needs an entry in the table and in
        /// one of these lists.
        /// </summary>
        protected virtual SensorClass GetSensorClass(byte sensorType)
        {
            if (!supportAllSensors.ContainsKey(sensorType))
                return SensorClass.Unknown;

            if (sensorType == 0x01 || sensorType == 0x02)//ohm
            {
                return SensorClass.Resistance;
            }

            if (sensorType == 0x81)//mV
            {
                return SensorClass.Voltage;
            }

            if (sensorType == 0x03 ||
                sensorType == 0x2a ||
                sensorType == 0x16 ||
                sensorType == 0x0c ||
                sensorType == 0x0d ||
                sensorType == 0x0e ||
                sensorType == 0x0f ||
                sensorType == 0x3f ||
                sensorType == 0x48 ||
                sensorType == 0x4a ||
                sensorType == 0x51 ||
                sensorType == 0xf0 ||
                sensorType == 0xf1 ||
                sensorType == 0xf2 ||
                sensorType == 0xf3 ||
                sensorType == 0xf4)
            {
                return SensorClass.RTD;
            }
            else if (sensorType == 0x83 ||
                    sensorType == 0x84 ||
                    sensorType == 0x85 ||
                    sensorType == 0x86 ||
                    sensorType == 0x87 ||
                    sensorType == 0x88 ||
                    sensorType == 0x89 ||
                    sensorType == 0x8a ||
                    sensorType == 0x8b ||
                    sensorType == 0x8c ||
                    sensorType == 0x8d ||
                    sensorType == 0x8e ||
                    sensorType == 0x8f)
            {
                return SensorClass.TC;
            }

            return SensorClass.Unknown;
        }

        /// <summary>
        /// Looks up any known code whatever the sensorNo; codes not in the table go to the base.
        /// </summary>
        public override string GetSensorName(int sensorNo, byte value)
        {
            if (supportAllSensors.ContainsKey(value))
                return supportAllSensors[value];
            else
                return base.GetSensorName(sensorNo, value);
        }

        /// <summary>
        /// Builds the pick list for one sensor from the cached PV mode and PV unit code, without
        /// reading the device. Sensor 1 gets every type when PV mode is 0x20, and sensor 2 when it
        /// is 0x00. Otherwise PV unit 0x24 limits the list to the millivolt input, 0x25 to the two
        /// resistance ranges, and any other unit to the temperature sensors. A sensorNo other than
        /// 1 or 2 gets an empty dictionary. The all-sensor and temperature cases return the shared
        /// tables, not copies.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            Dictionary<byte, string> sources = new Dictionary<byte, string>();

            switch (sensorNo)
            {
                case 1:
                    // Example: with PV mode 0x00 and PV unit 0x25, sensor 1 is offered only 0x01
                    // and 0x02, while sensor 2 is offered all 31 types.
                    if (_iPVMode.Value == 0x20)
                    {
                        sources = supportAllSensors;
                    }
                    else
                    {
                        switch (_iPV_Unit_Code.Value)
                        {
                            case 0x24: //mV
                                {
                                    Dictionary<byte, string> vTemps = new Dictionary<byte, string>();
                                    vTemps.Add(0x81, supportAllSensors[0x81]);
                                    sources = vTemps;
                                } break;
                            case 0x25: //Ohm
                                {
                                    Dictionary<byte, string> vTemps = new Dictionary<byte, string>();
                                    vTemps.Add(0x01, supportAllSensors[0x01]);
                                    vTemps.Add(0x02, supportAllSensors[0x02]);
                                    sources = vTemps;
                                } break;
                            default:
                                sources = supportTemperatureSensors;
                                break;
                        }
                    }
                    break;
                case 2:
                    if (_iPVMode.Value == 0x00)
                    {
                        sources = supportAllSensors;
                    }
                    else
                    {
                        switch (_iPV_Unit_Code.Value)
                        {
                            case 0x24: //mV
                                {
                                    Dictionary<byte, string> vTemps = new Dictionary<byte, string>();
                                    vTemps.Add(0x81, supportAllSensors[0x81]);
                                    sources = vTemps;
                                }
                                break;
                            case 0x25: //Ohm
                                {
                                    Dictionary<byte, string> vTemps = new Dictionary<byte, string>();
                                    vTemps.Add(0x01, supportAllSensors[0x01]);
                                    vTemps.Add(0x02, supportAllSensors[0x02]);
                                    sources = vTemps;
                                }
                                break;
                            default:
                                sources = supportTemperatureSensors;
                                break;
                        }
                    }
                    break;
            }
            return sources;
        }

        /// <summary>
        /// Names the wiring of both sensors from supportWires01, so 0x02 gets a name even for
        /// sensor 2.
        /// </summary>
        public override string GetWiresName(byte value)
        {
            if (supportWires01.ContainsKey(value))
            {
                return supportWires01[value];
            }
            else
            {
                return base.GetWiresName(value);
            }
        }

        /// <summary>
        /// Returns the shared sensor 1 table, not a copy.
        /// </summary>
        public override Dictionary<byte, string> GetWiresNames()
        {
            return supportWires01;
        }

        /// <summary>
        /// Sensor 2's list omits 4-wire.
        /// </summary>
        public override Dictionary<byte, string> GetSensor02WiresNames()
        {
            return supportWires02;
        }

        /// <summary>
        /// A new dictionary holding only the 2-wire entry.
        /// </summary>
        public override Dictionary<byte, string> Get2WireName()
        {
            Dictionary<byte, string> dic = new Dictionary<byte, string>();
            dic.Add(0x00, supportWires01[0x00]);
            return dic;
        }

        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            if (supportCJCTypes.ContainsKey(value))
            {
                return supportCJCTypes[value];
            }
            else
            {
                return base.GetCJCTypeName(sensorNo, value);
            }
        }

        /// <summary>
        /// Returns the same table for both sensors, since sensorNo is not used.
        /// </summary>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            return supportCJCTypes;
        }

        /// <summary>
        /// Builds a one-entry dictionary from sensor 1's cached unit, without a device read. It
        /// depends on that cached code being a key of supportUnits.
        /// </summary>
        public override Dictionary<byte, string> GetSensorRTDUnitNames()
        {
            Dictionary<byte, string> dic = new Dictionary<byte, string>();
            dic.Add(_iSensor_Unit_01.Value, supportUnits[_iSensor_Unit_01.Value]);
            return dic;
        }

        /// <summary>
        /// Built the same way as the RTD list, from sensor 1's cached unit.
        /// </summary>
        public override Dictionary<byte, string> GetSensorTCUnitNames()
        {
            Dictionary<byte, string> dic = new Dictionary<byte, string>();
            dic.Add(_iSensor_Unit_01.Value, supportUnits[_iSensor_Unit_01.Value]);
            return dic;
        }



        #endregion exo
    }
}
