/*
 * Connects a single-input HART temperature transmitter to the generic transmitter base by mapping
 * its sensor, wiring, 2-wire offset, cold-junction and trim settings onto device-specific commands
 * 190 to 227. Property getters and setters call private Read/Write helpers. Each helper marks the
 * matching cached HValueStatus fields as Reading and sends a command through base.SendCommand. The
 * parsers registered in the constructor store response bytes into those fields and mark them Good
 * only when the response status byte is zero. The three code-to-name tables feed the name lookups
 * and GetSensorClass, so sensor class checks depend on the cached sensor type. Some writes resend
 * cached values, so those values must be read first: the 2-wire offset write needs bias and units,
 * and the fixed CJC value write needs the CJC unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART;
using System.Threading;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.Formulae.Temperature.RTDS;
using DRADETO.FieldBus.HART.Common;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// Adds bias and input/output unit caches for sensor 1. Sensor type, wires, offset and CJC
    /// values use fields declared in the base class.
    /// </summary>
    public class VDD_001A_0D : HartTemperatureTransmitterDevice
    {
        #region ...Variables...
        /// <summary>
        /// Filled only by the 202/203 parsers. It is kept so that a 203 write can send the device's
        /// current bias back unchanged next to a new offset.
        /// </summary>
        protected HValueStatus<float> _iSensor_Bias_01 = new HValueStatus<float>();
        /// <summary>
        /// Filled from byte 9 of a 202/203 response and sent back as byte 9 of every 203 request.
        /// </summary>
        protected HValueStatus<byte> _iSensor_Input_Unit_01 = new HValueStatus<byte>();
        /// <summary>
        /// Filled from byte 10 of a 202/203 response and sent back as the last byte of every 203
        /// request.
        /// </summary>
        protected HValueStatus<byte> _iSensor_Output_Unit_01 = new HValueStatus<byte>();       

        /// <summary>
        /// Device sensor-type codes mapped to display names. GetSensorClass returns Unknown for any
        /// code missing here, so its numeric ranges must stay in line with these keys.
        /// </summary>
        private Dictionary<byte, string> supportSensors = null;
        private Dictionary<byte, string> supportWires1 = null;

        /// <summary>
        /// CJC type codes accepted for sensor 1. Codes outside this table fall back to the base
        /// class name lookup.
        /// </summary>
        private Dictionary<byte, string> supportCJCTypes01 = null; 
        #endregion

        #region ...Init...
        public VDD_001A_0D(Hart hart, UniqueIdentifier uniqIdentifier) : base(hart, uniqIdentifier)
        {
            // The keys fall into groups: 1–2 are resistance ranges, 11–82 are RTDs, 129–130 are
            // millivolt ranges and 131–143 are thermocouples. GetSensorClass classifies codes by
            // these same groups.
            supportSensors = new Dictionary<byte, string>()
            {
                {(byte)1, "0...500 Ohm"},
                {(byte)2, "0...5000 Ohm"},
                {(byte)11, "Pt50 (IEC751)"},
                {(byte)12, "Pt100 (IEC751)"},
                {(byte)13, "Pt200 (IEC751)"},
                {(byte)14, "Pt500 (IEC751)"},
                {(byte)15, "Pt1000 (IEC751)"},
                {(byte)21, "Pt50 (JIS1604)"},
                {(byte)22, "Pt100 (JIS1604)"},
                {(byte)31, "Pt50 (MIL24388)"},
                {(byte)32, "Pt100 (MIL24388)"},
                {(byte)33, "Pt200 (MIL24388)"},
                {(byte)35, "Pt1000 (MIL24388)"},
                {(byte)71, "Ni50 (DIN43760)"},
                {(byte)72, "Ni100 (DIN43760)"},
                {(byte)73, "Ni120 (DIN43760)"},
                {(byte)74, "Ni1000 (DIN43760)"},
                {(byte)81, "Cu10 a=4270"},
                {(byte)82, "Cu100 a=4270"},
                {(byte)129, "-125.. 125 mV"},
                {(byte)130, "-125.. 1200 mV"},
                {(byte)131, "TC Type B (IEC584)"},
                {(byte)132, "TC Type C (ASTME988)"},
                {(byte)133, "TC Type D (ASTME988)"},
                {(byte)134, "TC Type E (IEC584)"},
                {(byte)136, "TC Type J (IEC584)"},
                {(byte)137, "TC Type K (IEC584)"},
                {(byte)138, "TC Type N (IEC584)"},
                {(byte)139, "TC Type R (IEC584)"},
                {(byte)140, "TC Type S (IEC584)"},
                {(byte)141, "TC Type T (IEC584)"},
                {(byte)142, "TC Type L (DIN43710)"},
                {(byte)143, "TC Type U (DIN43710)"}
            };

            supportWires1 = new Dictionary<byte, string>()
            {
                {2, "2Wire"},
                {3, "3Wire"},
                {4, "4Wire"}
            };

            supportCJCTypes01 = new Dictionary<byte, string>()
            {
                {1, "Internal"},
                {3, "Fixed"},
                {251, "None"}
            };


            // Registers a parser for each command number that the helpers below send, keyed by
            // that number. The parser only runs for the response of its own command.
            TemperatureSensorsCommandParsers[190] = Command190_ParseData;
            TemperatureSensorsCommandParsers[195] = Command195_ParseData;
            TemperatureSensorsCommandParsers[202] = Command202_ParseData;
            TemperatureSensorsCommandParsers[203] = Command203_ParseData;
            TemperatureSensorsCommandParsers[191] = Command191_ParseData;
            TemperatureSensorsCommandParsers[198] = Command198_ParseData;
            TemperatureSensorsCommandParsers[199] = Command199_ParseData;
            TemperatureSensorsCommandParsers[226] = Command226_ParseData;
            TemperatureSensorsCommandParsers[227] = Command227_ParseData;
        }
        #endregion

        #region ...Parser Command...
        /// <summary>
        /// Response layout: byte 0 is the status, byte 1 the sensor type and byte 2 the wire count.
        /// A non-zero status leaves both fields in the Reading state set by the sender, so the lazy
        /// getters read again on their next call.
        /// </summary>
        private HartError Command190_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                byte status = rcvFrame.Data[0];
                if (status == 0)
                {
                    _iSensor_Type_01.Value = rcvFrame.Data[1];
                    _iSensor_Type_01.Status = HValueStatus.Good;
                    _iWire_01.Value = rcvFrame.Data[2];
                    _iWire_01.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Command 195 answers with the same layout as 190, so after a type/wires write the cache
        /// holds what the device confirmed rather than what was sent.
        /// </summary>
        private HartError Command195_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                byte status = rcvFrame.Data[0];
                if (status == 0)
                {
                    _iSensor_Type_01.Value = rcvFrame.Data[1];
                    _iSensor_Type_01.Status = HValueStatus.Good;
                    _iWire_01.Value = rcvFrame.Data[2];
                    _iWire_01.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Response layout: byte 0 is the status, bytes 1–4 the 2-wire offset float, bytes 5–8 the
        /// bias float, byte 9 the input unit and byte 10 the output unit, 11 bytes in all.
        /// </summary>
        private HartError Command202_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int status = rcvFrame.Data[0];
                if (status == 0)
                {
                    _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;

                    _iSensor_Bias_01.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                    _iSensor_Bias_01.Status = HValueStatus.Good;

                    _iSensor_Input_Unit_01.Value = rcvFrame.Data[9];
                    _iSensor_Input_Unit_01.Status = HValueStatus.Good;

                    _iSensor_Output_Unit_01.Value = rcvFrame.Data[10];
                    _iSensor_Output_Unit_01.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// The 203 write echoes the 202 layout, so the same offsets refresh all four cached values
        /// after a write.
        /// </summary>
        private HartError Command203_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int status = rcvFrame.Data[0];
                if (status == 0)
                {
                    _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;

                    _iSensor_Bias_01.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                    _iSensor_Bias_01.Status = HValueStatus.Good;

                    _iSensor_Input_Unit_01.Value = rcvFrame.Data[9];
                    _iSensor_Input_Unit_01.Status = HValueStatus.Good;

                    _iSensor_Output_Unit_01.Value = rcvFrame.Data[10];
                    _iSensor_Output_Unit_01.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Response layout: byte 0 is the status and byte 1 is not read. Byte 2 is the CJC type,
        /// byte 3 the CJC unit and bytes 4–7 the fixed CJC value float.
        /// </summary>
        private HartError Command191_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int status = rcvFrame.Data[0];
                if (status == 0)
                {
                    _iCJC_Type_01.Value = rcvFrame.Data[2];
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iCJC_Unit_01.Value = rcvFrame.Data[3];
                    _iCJC_Unit_01.Status = HValueStatus.Good;

                    _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                    _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// A CJC type write response carries only the new type in byte 1. The unit and fixed value
        /// are not touched here.
        /// </summary>
        private HartError Command198_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int status = rcvFrame.Data[0];
                if (status == 0)
                {
                    _iCJC_Type_01.Value = rcvFrame.Data[1];
                    _iCJC_Type_01.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// A CJC fixed-value write response carries the unit in byte 1 and the float in bytes 2–5,
        /// matching the 6-byte 199 request.
        /// </summary>
        private HartError Command199_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int status = rcvFrame.Data[0];
                if (status == 0)
                {
                    _iCJC_Unit_01.Value = rcvFrame.Data[1];
                    _iCJC_Unit_01.Status = HValueStatus.Good;

                    _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                    _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// The trim command's response is not stored. Success is judged only by the HartError that
        /// SendCommand returns.
        /// </summary>
        private HartError Command226_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }
        /// <summary>
        /// The trim restore response is likewise not stored.
        /// </summary>
        private HartError Command227_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }
        #endregion
        #region ...Properties...

        public override TrimInfoMode DeviceTrimInfoMode
        {
            get
            {
                return TrimInfoMode.CouldTrim;
            }
        }

        public override bool IsSecondSensorEnable { get { return false; } }

        /// <summary>
        /// Every read goes to the device through ReadPV and reports any error under this property
        /// name. No cached value is used.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                float rValue = 0.0f;
                HartError rCode = this.ReadPV(true, out rValue);
                ManagerPropertyHartError("SensorValue01", rCode);
                return rValue;
            }
        }
        /// <summary>
        /// The setter writes the unit through WritePVUnit. It reports errors with the extra true
        /// flag that all setters here pass.
        /// </summary>
        public override byte SensorUnit01
        {
            get
            {
                byte rValue = 0;
                HartError rCode = this.ReadPVUnitCode(false, out rValue);
                ManagerPropertyHartError("SensorUnit01", rCode);
                return rValue;
            }
            set
            {
                HartError rCode = this.WritePVUnit(value);
                ManagerPropertyHartError("SensorUnit01", rCode, true);
            }
        }
        /// <summary>
        /// The getter always sends 190, even when the type is already cached. Its value is whatever
        /// the 190 parser stored, which is a stale value if the response status was non-zero.
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                HartError rCode = this.ReadSensorTypeAndWires(1);
                ManagerPropertyHartError("SensorType01", rCode);
                return _iSensor_Type_01.Value;
            }
            set
            {
                // Command 195 sets type and wires together, so changing only the type resends the
                // cached wire count. Reading Wires01 first ensures that count is current.
                HartError rCode = this.WriteSensorTypeAndWires(1, value, this._iWire_01.Value);
                ManagerPropertyHartError("SensorType01", rCode, true);
            }
        }
        /// <summary>
        /// Derived only from the cached sensor type and never reads the device. It returns Unknown
        /// until a 190/195 response has marked the type Good.
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                if (iSensor_Type_01.IsGood)
                {
                    return this.GetSensorClass(iSensor_Type_01.Value);
                }
                else
                {
                    return SensorClass.Unknown;
                }
            }
            protected set
            {
            }
        }
        /// <summary>
        /// Lazy: the getter reads 190 only when the cached wire count is not Good. A failed read
        /// leaves it in the Reading state and returns the old value.
        /// </summary>
        public override byte Wires01
        {
            get
            {
                if (!_iWire_01.IsGood)
                {
                    HartError rCode = this.ReadSensorTypeAndWires(1);
                    ManagerPropertyHartError("Wires01", rCode);
                }
                return _iWire_01.Value;
            }
            set
            {
                // For millivolt and thermocouple inputs, any wire count above 2 is dropped
                // silently with no command and no error. For example, value 3 on a type-137 sensor
                // is ignored, while value 2 is sent.
                if (value > 2 && (this.SensorClassType01 == SensorClass.TwoUv || this.SensorClassType01 == SensorClass.Thermocouple))
                    return;

                // The type travels with the wire count in the same 195 frame, so the cached type
                // is resent unchanged.
                HartError rCode = this.WriteSensorTypeAndWires(1, this._iSensor_Type_01.Value, value);
                ManagerPropertyHartError("Wires01", rCode, true);
            }
        }
        /// <summary>
        /// The getter always sends 202, which also refreshes the bias and both units as a side
        /// effect.
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                HartError rCode = this.ReadSensor2WireOffset(1);
                ManagerPropertyHartError("Sensor2WireOffset01", rCode);
                return this._iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                HartError rCode = this.WriteSensor2WireOffset(1, value);
                ManagerPropertyHartError("Sensor2WireOffset01", rCode, true);
            }
        }
        /// <summary>
        /// Bias, input unit and output unit have no device setter. They change only through 202/203
        /// responses or a derived class.
        /// </summary>
        public HValueStatus<float> iSensor_Bias_01
        {
            get
            {
                return _iSensor_Bias_01;
            }
            protected set
            {
                _iSensor_Bias_01 = value;
            }
        }
        public HValueStatus<byte> iSensor_Input_Unit_01
        {
            get
            {
                return _iSensor_Input_Unit_01;
            }
            protected set
            {
                _iSensor_Input_Unit_01 = value;
            }
        }
        public HValueStatus<byte> iSensor_Output_Unit_01
        {
            get
            {
                return _iSensor_Output_Unit_01;
            }
            protected set
            {
                _iSensor_Output_Unit_01 = value;
            }
        }
        /// <summary>
        /// True only when both type and wires are Good, the class is RTD or resistance range
        /// (TwoUi), and exactly 2 wires are set. For example, type 12 (RTD) with 2 wires gives
        /// true, and with 3 wires gives false.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                if (this.iSensor_Type_01.Status == HValueStatus.Good && this.iWire_01.Status == HValueStatus.Good)
                {
                    return (this.SensorClassType01 == SensorClass.RTD || this.SensorClassType01 == SensorClass.TwoUi)
                            && this.iWire_01.Value == 2;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Requires both type and wires to be Good, a thermocouple class and a cached wire count of
        /// exactly 2.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                if (this.iSensor_Type_01.Status == HValueStatus.Good && this.iWire_01.Status == HValueStatus.Good)
                {
                    return this.SensorClassType01 == SensorClass.Thermocouple && this.iWire_01.Value == 2;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// The getter always sends 191, which refreshes the type, unit and fixed value together.
        /// </summary>
        public override byte CJCType01
        {
            get
            {
                HartError rCode = this.ReadCJCInfo(1);
                ManagerPropertyHartError("CJCType01", rCode);
                return _iCJC_Type_01.Value;
            }
            set
            {
                HartError rCode = this.WriteCJCType(1, value);
                ManagerPropertyHartError("CJCType01", rCode, true);
            }
        }
        /// <summary>
        /// The setter changes only the local cache and sends nothing to the device. The new unit is
        /// used by the next CJCFixedValue01 write, because WriteCJCValue takes the unit from this
        /// property.
        /// </summary>
        public override byte CJCUnit01
        {
            get
            {
                if (!_iCJC_Unit_01.IsGood)
                {
                    HartError rCode = this.ReadCJCInfo(1);
                    ManagerPropertyHartError("CJCUnit01", rCode);
                }
                return _iCJC_Unit_01.Value;
            }
            set
            {
                this._iCJC_Unit_01.Value = value;
                this._iCJC_Unit_01.Status = HValueStatus.Good;
            }
        }
        /// <summary>
        /// Lazy read through 191 when the cached fixed value is not Good. The setter sends 199
        /// together with the current CJC unit.
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                if (!_iCJC_Fixed_Value_01.IsGood)
                {
                    HartError rCode = this.ReadCJCInfo(1);
                    ManagerPropertyHartError("CJCFixedValue01", rCode);
                }
                return _iCJC_Fixed_Value_01.Value;
            }
            set
            {
                HartError rCode = this.WriteCJCValue(1, value);
                ManagerPropertyHartError("CJCFixedValue01", rCode, true);
            }
        }

        /// <summary>
        /// Write-only. Each write first restores the sensor trim, waits, then sends the one-point
        /// trim. See WriteTrimValue.
        /// </summary>
        public override float SensorTrimSinglePoint01
        {
            set
            {
                HartError rCode = this.WriteTrimValue(value);
                ManagerPropertyHartError("SensorTrimSinglePoint01", rCode, true);
            }
        }
        /// <summary>
        /// The assigned value is ignored: any assignment sends the 227 restore command.
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                HartError rCode = this.ResetSensorTrim();
                ManagerPropertyHartError("SensorTrimRestore01", rCode, true);
            }
        }
        #endregion
        #region ...Method...
        /// <summary>
        /// Sensor 1 uses device variable code 0, and any other number uses 250. Only sensor 1's
        /// cached fields are marked Reading, so a non-zero status on a sensor 1 response leaves
        /// them not Good.
        /// </summary>
        private HartError ReadSensorTypeAndWires(int sensorNo)
        {
            byte bDevVarCode = 0;
            if (sensorNo == 1)
            {
                bDevVarCode = 0;
                _iSensor_Type_01.Status = HValueStatus.Reading;
                _iWire_01.Status = HValueStatus.Reading;
            }
            else
            {
                bDevVarCode = 250;
            }
            return base.SendCommand(190, new byte[] { bDevVarCode });
        }
        /// <summary>
        /// Request frame is 3 bytes: device variable code, type and wire count. For example, sensor
        /// 1, type 12 and 3 wires sends {0, 12, 3}.
        /// </summary>
        private HartError WriteSensorTypeAndWires(int sensorNo, byte type, byte wire)
        {
            byte bDevVarCode = 0;
            if (sensorNo == 1)
            {
                bDevVarCode = 0;
                _iSensor_Type_01.Status = HValueStatus.Reading;
                _iWire_01.Status = HValueStatus.Reading;
            }
            else
            {
                bDevVarCode = 250;
            }
            return base.SendCommand(195, new byte[] { bDevVarCode, type, wire });
        }
        /// <summary>
        /// For any sensor other than 1, returns NoError without sending anything.
        /// </summary>
        private HartError ReadSensor2WireOffset(int sensorNo)
        {
            if (sensorNo == 1)
            {
                byte bDevVarCode = 0;
                _iSensor_2Wire_Offset_01.Status = HValueStatus.Reading;
                _iSensor_Bias_01.Status = HValueStatus.Reading;
                _iSensor_Input_Unit_01.Status = HValueStatus.Reading;
                _iSensor_Output_Unit_01.Status = HValueStatus.Reading;
                return base.SendCommand(202, new byte[] { bDevVarCode });
            }
            return HartError.NoError;
        }
        private HartError WriteSensor2WireOffset(int sensorNo, float value)
        {
            if (sensorNo == 1)
            {
                // The 203 frame must carry bias and both units. If any of them is not Good, they
                // are fetched with 202 first. A failed fetch is reported but does not stop the
                // write, which then sends whatever is cached.
                if (!_iSensor_Bias_01.IsGood || !_iSensor_Input_Unit_01.IsGood || !_iSensor_Output_Unit_01.IsGood)
                {
                    HartError rCode_Read = this.ReadSensor2WireOffset(1);
                    ManagerPropertyHartError("Sensor2WireOffset01", rCode_Read);
                }
                // BitConverter produces host byte order. On a little-endian host, reversing the
                // bytes puts the most significant byte first, the big-endian order HART uses for
                // floats.
                byte[] valueByte = System.BitConverter.GetBytes(value);
                System.Array.Reverse(valueByte);
                byte[] biasByte = System.BitConverter.GetBytes(_iSensor_Bias_01.Value);
                System.Array.Reverse(biasByte);

                // Builds 11 bytes: 0, four offset bytes, four bias bytes, input unit, output unit.
                // These are the same byte positions that the 202/203 parsers read.
                List<byte> sendData = new List<byte>();
                sendData.Add(0);
                sendData.AddRange(valueByte);
                sendData.AddRange(biasByte);
                sendData.Add(_iSensor_Input_Unit_01.Value);
                sendData.Add(_iSensor_Output_Unit_01.Value);

                // Marked Reading after the values are copied into the frame, so the parser's Good
                // flags show the device confirmed the write.
                _iSensor_2Wire_Offset_01.Status = HValueStatus.Reading;
                _iSensor_Bias_01.Status = HValueStatus.Reading;
                _iSensor_Input_Unit_01.Status = HValueStatus.Reading;
                _iSensor_Output_Unit_01.Status = HValueStatus.Reading;
                return base.SendCommand(203, sendData.ToArray());
            }
            return HartError.NoError;
        }

        /// <summary>
        /// One 191 request refreshes type, fixed value and unit together, so all three are marked
        /// Reading before it is sent.
        /// </summary>
        private HartError ReadCJCInfo(int sensorNo)
        {
            if (sensorNo == 1)
            {
                this._iCJC_Type_01.Status = HValueStatus.Reading;
                this._iCJC_Fixed_Value_01.Status = HValueStatus.Reading;
                this._iCJC_Unit_01.Status = HValueStatus.Reading;
                return base.SendCommand(191, new byte[] { 0 });
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Sends {0, type}. Only the type is marked Reading, because the 198 response carries
        /// nothing else.
        /// </summary>
        private HartError WriteCJCType(int sensorNo, byte value)
        {
            if (sensorNo == 1)
            {
                this._iCJC_Type_01.Status = HValueStatus.Reading;
                return base.SendCommand(198, new byte[] { 0, value });
            }
            return HartError.NoError;
        }
        private HartError WriteCJCValue(int sensorNo, float value)
        {
            // In this method the variable carries the CJC unit, not a device variable code. The
            // initial 252 is only reached by callers that pass a sensor other than 1, which return
            // before using it.
            byte bDevVarCode = 252;
            if (sensorNo == 1)
            {
                // May send a 191 read first if the cached unit is not Good. It must run before the
                // status is set to Reading, or the getter would always trigger that read.
                bDevVarCode = CJCUnit01;
                this._iCJC_Unit_01.Status = HValueStatus.Reading;
                this._iCJC_Fixed_Value_01.Status = HValueStatus.Reading;
                byte[] cjcValue = System.BitConverter.GetBytes(value);
                System.Array.Reverse(cjcValue);

                // Builds 6 bytes: 0, unit, then the 4 big-endian float bytes. For example, unit 32
                // and 25.0f on a little-endian host gives {0, 32, 0x41, 0xC8, 0x00, 0x00}.
                List<byte> sendData = new List<byte>();
                sendData.Add(0);
                sendData.Add(bDevVarCode);
                sendData.AddRange(cjcValue);

                return base.SendCommand(199, sendData.ToArray());
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Blocks the calling thread for at least 500 ms and makes three device exchanges in order:
        /// restore (227), PV unit read and trim (226).
        /// </summary>
        private HartError WriteTrimValue(float value)
        {
            // Uses the property setter so that a failed restore is reported. The trim is still
            // sent afterwards whatever the restore result.
            this.SensorTrimRestore01 = 1;
            Thread.Sleep(500);
            // The trim value is sent in the unit currently configured for the PV, so it must be
            // given in that unit.
            byte currentUnit = this.SensorUnit01;
            byte[] valueByte = System.BitConverter.GetBytes(value);
            Array.Reverse(valueByte);

            // Builds 7 bytes: 0, 1, the PV unit code, then the 4 big-endian float bytes.
            List<byte> sendData = new List<byte>();
            sendData.Add(0);
            sendData.Add(1);
            sendData.Add(currentUnit);
            sendData.AddRange(valueByte);

            return base.SendCommand(226, sendData.ToArray());
        }
        private HartError ResetSensorTrim()
        {
            return base.SendCommand(227, new byte[] { 0 });
        }

        /// <summary>
        /// Keeps the base class's range values and replaces trimInfo with just two strings, upper
        /// value first, then lower. The strings use the current culture's number format. Always
        /// returns true.
        /// </summary>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            bool hasTrim = true;
            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);
            trimInfo = new string[] { urv.ToString(), lrv.ToString() };
            return hasTrim;
        }
        #region ... Sensor Type Functions ...
        /// <summary>
        /// Only the name "SensorType01" yields a code, and reading that property sends 190. Any
        /// other name, or a code without a case below (such as 1, 21 or 129), leaves the result
        /// null. The null result is still stored in TransferSensor.
        /// </summary>
        public override SelreFen.Formulae.Temperature.TemperatureSensor GetTransferSensor(string sensorType)
        {
            SelreFen.Formulae.Temperature.TemperatureSensor tranferSensor = null;
            byte? sensorTypeCode = null;
            if (sensorType == "SensorType01")
            {
                sensorTypeCode = SensorType01;
            }
            if (sensorTypeCode.HasValue)
            {
                byte sensorCode = sensorTypeCode.GetValueOrDefault();
                if (sensorTypeCode.HasValue)
                    switch (sensorCode)
                    {
                        #region RTD
                        case 11:
                            tranferSensor = RTD.Pt50_385;
                            break;
                        case 12:
                            tranferSensor = RTD.Pt100_385;
                            break;
                        case 13:
                            tranferSensor = RTD.Pt200_385;
                            break;
                        case 14:
                            tranferSensor = RTD.Pt500_385;
                            break;
                        case 15:
                            tranferSensor = RTD.Pt1000_385;
                            break;
                        case 22:
                            tranferSensor = RTD.Pt100_3916;
                            break;
                        case 72:
                            tranferSensor = RTD.Ni100_618;
                            break;
                        case 81:
                            tranferSensor = RTD.Cu10_427;
                            break;
                        #endregion
                        #region Thermocouple
                        case 131:
                            tranferSensor = TC.B;
                            break;
                        case 132:
                            tranferSensor = TC.C;
                            break;
                        case 133:
                            tranferSensor = TC.D;
                            break;
                        case 134:
                            tranferSensor = TC.E;
                            break;
                        case 136:
                            tranferSensor = TC.J;
                            break;
                        case 137:
                            tranferSensor = TC.K;
                            break;
                        case 138:
                            tranferSensor = TC.N;
                            break;
                        case 139:
                            tranferSensor = TC.R;
                            break;
                        case 140:
                            tranferSensor = TC.S;
                            break;
                        case 141:
                            tranferSensor = TC.T;
                            break;
                        case 142:
                            tranferSensor = TC.L;
                            break;
                        case 143:
                            tranferSensor = TC.U;
                            break;
                        #endregion
                    }
            }
            this.TransferSensor = tranferSensor;
            return tranferSensor;
        }
        /// <summary>
        /// Classifies by numeric ranges, but only for codes present in supportSensors. For example,
        /// 137 gives Thermocouple, 1 gives TwoUi, 130 gives TwoUv and 72 gives RTD. Code 135 is not
        /// in the table and gives Unknown.
        /// </summary>
        protected SensorClass GetSensorClass(byte sensorType)
        {
            if (!supportSensors.ContainsKey(sensorType))
            {
            }
            else
            {
                // 2UI
                if (sensorType == 1 || sensorType == 2)
                {
                    return SensorClass.TwoUi;
                }
                // 2UV
                if (sensorType == 129 || sensorType == 130)
                {
                    return SensorClass.TwoUv;
                }
                // TC
                if ((sensorType >= 131 && sensorType <= 134) || (sensorType >= 136 && sensorType <= 143))
                {
                    return SensorClass.Thermocouple;
                }
                // RTD
                if (sensorType >= 11 && sensorType <= 15 || sensorType == 21 || sensorType == 22 || sensorType == 31 ||
                    sensorType == 22 || sensorType == 32 || sensorType == 33 || sensorType == 35 || sensorType >= 71 && sensorType <= 74 ||
                    sensorType == 81 || sensorType == 82)
                {
                    return SensorClass.RTD;
                }
                if (sensorType == 251)
                {
                    return SensorClass.Unknown;
                }
            }
            return SensorClass.Unknown;
        }
        /// <summary>
        /// Looks up the device's own table first. Unknown codes fall through to the base class
        /// naming.
        /// </summary>
        public override string GetSensorName(int sensorNo, byte value)
        {
            if (this.supportSensors.ContainsKey(value))
                return this.supportSensors[value];
            else
                return base.GetSensorName(sensorNo, value);
        }
        /// <summary>
        /// Returns the same dictionary for every sensor number. It is the instance's own object, so
        /// changes made by a caller affect later name lookups and GetSensorClass.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            return this.supportSensors;
        }
        #endregion

        #region ... Wires Functions ...
        public override string GetWiresName(byte value)
        {
            if (this.supportWires1.ContainsKey(value))
            {
                return this.supportWires1[value];
            }
            else
            {
                return base.GetWiresName(value);
            }
        }
        /// <summary>
        /// Returns the instance's own table, not a copy.
        /// </summary>
        public override Dictionary<byte, string> GetWiresNames()
        {
            return supportWires1;
        }

        /// <summary>
        /// Builds a new single-entry dictionary with only key 2, used where only the 2-wire option
        /// may be offered.
        /// </summary>
        public override Dictionary<byte, string> Get2WireName()
        {
            Dictionary<byte, string> d = new Dictionary<byte, string>();
            d.Add(2, this.supportWires1[2]);
            return d;
        }
        #endregion

        #region ... CJC Functions ...
        /// <summary>
        /// Only sensor 1 is supported. Any other sensor number returns an empty string rather than
        /// calling the base lookup.
        /// </summary>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            if (sensorNo == 1)
            {
                if (this.supportCJCTypes01.ContainsKey(value))
                {
                    return supportCJCTypes01[value];
                }
                else
                {
                    return base.GetCJCTypeName(1, value);
                }
            }
            else
                return string.Empty;
        }
        /// <summary>
        /// For any sensor other than 1, returns a new empty dictionary. For sensor 1, returns the
        /// shared table itself.
        /// </summary>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            if (sensorNo == 1)
            {
                return this.supportCJCTypes01;
            }
            else
                return new Dictionary<byte, string>();
        } 
        #endregion
        #endregion
    }
}
