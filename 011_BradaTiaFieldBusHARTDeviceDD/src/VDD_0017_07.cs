/*
 * Models a HART temperature transmitter whose sensor configuration travels as one 16-byte block:
 * command 140 reads it, command 141 writes it, and commands 142 and 143 read and write a
 * per-sensor cable resistance offset. Parsed replies fill cached HValueStatus fields, and
 * AssignSensorConfigInfo expands the single measurement-type byte into the second-sensor, CJC-type
 * and wire codes. Writes go the other way: WriteSensorType patches one cached field,
 * SetSensorConfigInfo folds the codes back into a measurement-type byte, and the whole block is
 * sent again. Reads and writes reset cached statuses to UnInitialized, so the lazy getters fetch
 * again until a parsed reply marks them Good. The lookup tables built in the constructor feed the
 * name and choice lists for each setting, narrowed by the current configuration.
 */
using System;
using System.Collections.Generic;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.Device;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// 标识码： 0x0017
    /// DDID: 0x0007
    /// </summary>
    public class VDD_0017_07 : HartTemperatureTransmitterDevice
    {
        /// <summary>
        /// Combined configuration code carried in byte 1 of the command 140/141 block.
        /// AssignSensorConfigInfo derives the second-sensor, CJC-type and wire codes from it, and
        /// SetSensorConfigInfo computes it back from them.
        /// </summary>
        protected HValueStatus<byte> _iMeasurement_Type = new HValueStatus<byte>();
        /// <summary>
        /// Byte 2 of the block. This class never changes it, so a write sends back the value last
        /// read.
        /// </summary>
        protected HValueStatus<byte> _iMeter_Option = new HValueStatus<byte>();
        /// <summary>
        /// Float at bytes 8–11 of the block; a write sends back the value last read, the same way.
        /// </summary>
        protected HValueStatus<float> _iRTD_Factor = new HValueStatus<float>();
        /// <summary>
        /// Float at bytes 12–15 of the block; a write sends back the value last read, the same way.
        /// </summary>
        protected HValueStatus<float> _iAbs_Max_Value = new HValueStatus<float>();

        public VDD_0017_07(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // Sensor-1 type codes: 0, 1, 2 and 5 are resistance inputs, and 128 to 141 are
            // millivolt and thermocouple inputs. SetSensorConfigInfo and GetCJCTypeNames branch on
            // whether the code is 5 or below.
            supportSensors01 = new Dictionary<byte, string>();
            supportSensors01.Add(0, "Ohms");
            supportSensors01.Add(1, "Pt100 IEC 751");
            supportSensors01.Add(2, "Ni100 DIN 43760");
            supportSensors01.Add(5, "Spcl RTD");
            supportSensors01.Add(128, "Millivolts");
            supportSensors01.Add(129, "T/C Type B IEC 584");
            supportSensors01.Add(130, "T/C Type E IEC 584");
            supportSensors01.Add(131, "T/C Type J IEC 584");
            supportSensors01.Add(132, "T/C Type K IEC 584");
            supportSensors01.Add(133, "T/C Type L DIN 43710");
            supportSensors01.Add(134, "T/C Type N IEC 584");
            supportSensors01.Add(135, "T/C Type R IEC 584");
            supportSensors01.Add(136, "T/C Type S IEC 584");
            supportSensors01.Add(137, "T/C Type T IEC 584");
            supportSensors01.Add(138, "T/C Type U DIN 43710");
            supportSensors01.Add(139, "T/C Type W3 ASTM");
            supportSensors01.Add(140, "T/C Type W5 ASTM");
            supportSensors01.Add(141, "Spcl T/C");

            // Second-sensor codes, as stored in _iSensor_Type_02. A value above 0 makes
            // SensorValue02 read the device and restricts the wire choices to 2Wire.
            supportSensors02 = new Dictionary<byte, string>();
            supportSensors02.Add(0, "Single(None)");
            supportSensors02.Add(1, "Differential");
            supportSensors02.Add(2, "Average");

            // Wire codes. Only code 0 allows a second sensor, and codes 1 and 2 map to measurement
            // types 14 and 15.
            supportWires1 = new Dictionary<byte, string>();
            supportWires1.Add(0, "2Wire");
            supportWires1.Add(1, "3Wire");
            supportWires1.Add(2, "4Wire");

            // CJC codes. SetSensorConfigInfo forces code 3 for resistance sensor types.
            supportCJCTypes01 = new Dictionary<byte, string>();
            supportCJCTypes01.Add(0, "Internal sensor");
            supportCJCTypes01.Add(1, "External Pt100");
            supportCJCTypes01.Add(2, "External Ni100");
            supportCJCTypes01.Add(3, "Constant (none)");

            // Registers a parser for each command number so that replies update the cache. 141
            // shares the 140 layout and 143 shares the 142 layout, so the write commands reuse the
            // read parsers.
            this.TemperatureSensorsCommandParsers[140] = Command140_ParseData;
            this.TemperatureSensorsCommandParsers[141] = Command141_ParseData;
            this.TemperatureSensorsCommandParsers[142] = Command142_ParseData;
            this.TemperatureSensorsCommandParsers[143] = Command143_ParseData;

        }

        /// <summary>
        /// Decodes the 16-byte configuration block. Byte 0 is the sensor-1 type, byte 1 the
        /// measurement type, byte 2 the meter option and byte 3 is unused, followed by three floats
        /// at offsets 4, 8 and 12. An empty reply leaves every cached value and status untouched
        /// and still returns NoError.
        /// </summary>
        private HartError Command140_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int index = 0;
                this._iSensor_Type_01.Value = rcvFrame.Data[index++];
                this._iMeasurement_Type.Value = rcvFrame.Data[index++];
                this._iMeter_Option.Value = rcvFrame.Data[index++];
                // Byte 3 is skipped; WriteSensorType sends 0 in this position.
                index++;
                this._iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, index);
                index += 4;

                this._iRTD_Factor.Value = Hart.BytesToFloat(rcvFrame.Data, index);
                index += 4;

                this._iAbs_Max_Value.Value = Hart.BytesToFloat(rcvFrame.Data, index);
                // Statuses become Good only after all fields are decoded. AssignSensorConfigInfo
                // runs last because it reads the measurement type just stored, and for an unknown
                // code it resets several of these statuses again.
                this._iSensor_Type_01.Status = HValueStatus.Good;
                this._iMeasurement_Type.Status = HValueStatus.Good;
                this._iMeter_Option.Status = HValueStatus.Good;
                this._iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                this._iRTD_Factor.Status = HValueStatus.Good;
                this._iAbs_Max_Value.Status = HValueStatus.Good;
                this.AssignSensorConfigInfo();
            }
            return HartError.NoError;

        }

        /// <summary>
        /// The write reply carries the same block, so the cache is refreshed with what the device
        /// returns.
        /// </summary>
        private HartError Command141_ParseData(HartFrame rcvFrame)
        {
            return Command140_ParseData(rcvFrame);
        }

        /// <summary>
        /// Decodes a cable-offset reply. Byte 0 picks the sensor (0 for sensor 1, 1 for sensor 2),
        /// and bytes 1–4 hold the float. Any other selector leaves both offsets untouched.
        /// </summary>
        private HartError Command142_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int tmp = rcvFrame.Data[0];
                if (tmp == 0)
                {
                    this._iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    this._iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
                }
                else if (tmp == 1)
                {

                    this._iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    this._iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;

        }

        /// <summary>
        /// Uses the same layout as the read reply, so it reuses the 142 parser.
        /// </summary>
        private HartError Command143_ParseData(HartFrame rcvFrame)
        {
            return Command142_ParseData(rcvFrame);
        }

        #region DD属性。

        /// <summary>
        /// Holds the value last decoded from a 140 or 141 reply. Reading this property sends
        /// nothing to the device.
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

        #endregion

        #region HartTemperatureTransmitterDevice

        /// <summary>
        /// True when sensor 1 is coded 128 to 141 (millivolt or thermocouple) or the wire code is
        /// 0. It uses cached values only and does not contact the device.
        /// </summary>
        public override bool IsSecondSensorEnable
        {
            get
            {
                return ((this._iSensor_Type_01.Value >= 128 && this._iSensor_Type_01.Value <= 141) || this._iWire_01.Value == 0);
            }
        }

        /// <summary>
        /// Sends a read on every call, passes the error to ManagerPropertyHartError and returns the
        /// value as read.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                float value;
                HartError error = this.ReadVolatileSV(false, out value);
                ManagerPropertyHartError("SensorValue01", error, false);
                return value;
            }
        }

        /// <summary>
        /// When the second-sensor code is 0 (Single), nothing is sent and NaN is returned, so
        /// callers must treat NaN as "no second sensor". The cached code is used and is not re-read
        /// here.
        /// </summary>
        public override float SensorValue02
        {
            get
            {
                if (this._iSensor_Type_02.Value > 0)
                {
                    float value;
                    HartError error = this.ReadVolatileTV(false, out value);
                    ManagerPropertyHartError("SensorValue02", error, false);
                    return value;
                }
                return float.NaN;
            }
        }

        /// <summary>
        /// Reads and writes go directly through the PV unit commands and do not use the 140 block
        /// cache.
        /// </summary>
        public override byte SensorUnit01
        {
            get
            {
                byte value;
                HartError error = this.ReadPVUnitCode(false, out value);
                ManagerPropertyHartError("SensorUnit01", error, false);
                return value;
            }
            set
            {
                HartError error = this.WritePVUnit(value);
                ManagerPropertyHartError("SensorUnit01", error, true);
            }
        }

        /// <summary>
        /// Unlike Wires01 or CJCType01, this getter sends command 140 on every call and then
        /// returns the cached value that the parsed reply refreshes.
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                HartError error = this.ReadSensorConfigData();
                ManagerPropertyHartError( "SensorType01",error, false);
                return this._iSensor_Type_01.Value;
            }
            set
            {
                HartError error = this.WriteSensorType(SensorConfigEditType.Sensor01Type, value);
                ManagerPropertyHartError("SensorType01", error, true);
            }
        }

        /// <summary>
        /// Sends command 140 on every call, like SensorType01. The second-sensor code itself is set
        /// by AssignSensorConfigInfo and is not read directly from the block.
        /// </summary>
        public override byte SensorType02
        {
            get
            {
                HartError error = this.ReadSensorConfigData();
                ManagerPropertyHartError("SensorType02", error, false);
                return this._iSensor_Type_02.Value;
            }
            set
            {
                HartError error = this.WriteSensorType(SensorConfigEditType.Sensor02Type, value);
                ManagerPropertyHartError("SensorType02", error, true);
            }
        }

        /// <summary>
        /// Uses the cached type only and returns Undefined until a block read has marked it Good.
        /// For example, a cached type of 132 gives Type_Thermocouples.
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                if (this.iSensor_Type_01.IsGood)
                {
                    return GetSensorClass(this.iSensor_Type_01.Value);
                }
                else
                {
                    return SensorClass.Undefined;
                }
            }
            protected set
            {
            }
        }

        /// <summary>
        /// Only codes 1 and 2 count as an active second sensor, and the class is then taken from
        /// sensor 1's type code. Code 0 or any other value yields Undefined. This getter does not
        /// check the status.
        /// </summary>
        public override SensorClass SensorClassType02
        {
            get
            {

                if (this._iSensor_Type_02.Value >= 1 && this._iSensor_Type_02.Value <= 2)
                {
                    return this.GetSensorClass(this.iSensor_Type_01.Value);
                }
                else
                {
                    return SensorClass.Undefined;
                }
            }
            protected set
            {

            }
        }

        /// <summary>
        /// Lazy getter: command 140 is sent only when the cached wire code is not Good, for example
        /// after a write or after an unknown measurement type.
        /// </summary>
        public override byte Wires01
        {
            get
            {
                if (!this._iWire_01.IsGood)
                {
                    HartError error = this.ReadSensorConfigData();
                    ManagerPropertyHartError("Wires01", error, false);
                    return this._iWire_01.Value;
                }
                return this._iWire_01.Value;
            }
            set
            {
                HartError error = this.WriteSensorType(SensorConfigEditType.Wires, value);
                ManagerPropertyHartError("Wires01", error, true);
            }
        }

        /// <summary>
        /// Enabled only for a thermocouple sensor 1 on wire code 0. Reading SensorClassType01 does
        /// not contact the device.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {

                return this.SensorClassType01 == SensorClass.Type_Thermocouples
                    && this.iWire_01.Value == 0;
            }
        }

        /// <summary>
        /// This block holds a fixed CJC value for sensor 1 only, so the second is reported as
        /// disabled.
        /// </summary>
        public override bool IsCJCFixedValueEnable02
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Lazy getter like Wires01. The CJC type is derived from the measurement type by
        /// AssignSensorConfigInfo.
        /// </summary>
        public override byte CJCType01
        {
            get
            {
                if (!this._iCJC_Type_01.IsGood)
                {
                    HartError error = this.ReadSensorConfigData();
                    ManagerPropertyHartError("CJCType01", error, false);
                    return this._iCJC_Type_01.Value;
                }
                return this._iCJC_Type_01.Value;
            }
            set
            {
                HartError error = this.WriteSensorType(SensorConfigEditType.CJCType, value);
                ManagerPropertyHartError("CJCType01", error, true);
            }
        }

        /// <summary>
        /// Lazy getter like Wires01. The setter passes a float, which matches the float cast in
        /// WriteSensorType for CJCValue.
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                if (!this._iCJC_Fixed_Value_01.IsGood)
                {
                    HartError error = this.ReadSensorConfigData();
                    ManagerPropertyHartError("CJCFixedValue01", error, false);
                    return this._iCJC_Fixed_Value_01.Value;
                }
                return this._iCJC_Fixed_Value_01.Value;
            }
            set
            {
                HartError error = this.WriteSensorType(SensorConfigEditType.CJCValue, value);
                ManagerPropertyHartError("CJCFixedValue01", error, true);
            }
        }

        /// <summary>
        /// True for measurement types 0x0D, 4 and 0x10. These are exactly the codes
        /// SetSensorConfigInfo picks for sensor types 5 or below on wire code 0. For example, type
        /// 1 with 3Wire gives 14, so no offset is offered.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                return (_iMeasurement_Type.Value == 0x0D || this._iMeasurement_Type.Value == 4 || this._iMeasurement_Type.Value == 0x10);
            }
        }

        /// <summary>
        /// Of those codes, only 4 and 0x10 carry a second sensor (second-sensor codes 1 and 2), so
        /// sensor 2's offset requires one of them.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled02
        {
            get
            {
                return (this._iMeasurement_Type.Value == 4 || this._iMeasurement_Type.Value == 0x10);
            }
        }

        /// <summary>
        /// Sends command 142 on every call and then returns the cached offset. The offset stays
        /// UnInitialized if no reply was parsed.
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                HartError error = this.ReadCableResistance(1);
                ManagerPropertyHartError("Sensor2WireOffset01", error, false);
                return this._iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                HartError error = this.WriteCableResistance(1, value);
                ManagerPropertyHartError("Sensor2WireOffset01", error, true);
            }
        }
        /// <summary>
        /// Works the same as for sensor 1, but uses selector byte 1 in commands 142 and 143.
        /// </summary>
        public override float Sensor2WireOffset02
        {
            get
            {
                HartError error = this.ReadCableResistance(2);
                ManagerPropertyHartError("Sensor2WireOffset02", error, false);
                return this._iSensor_2Wire_Offset_02.Value;
            }
            set
            {
                HartError error = this.WriteCableResistance(2, value);
                ManagerPropertyHartError("Sensor2WireOffset02", error, true);
            }
        }


        /// <summary>
        /// Marks all nine block values UnInitialized before sending 140. If no reply is parsed, the
        /// lazy getters see them as not Good and try again later.
        /// </summary>
        private HartError ReadSensorConfigData()
        {
            this._iSensor_Type_01.Status = HValueStatus.UnInitialized;
            this._iSensor_Type_02.Status = HValueStatus.UnInitialized;
            this._iMeasurement_Type.Status = HValueStatus.UnInitialized;
            this._iCJC_Type_01.Status = HValueStatus.UnInitialized;
            this._iCJC_Fixed_Value_01.Status = HValueStatus.UnInitialized;

            this._iWire_01.Status = HValueStatus.UnInitialized;
            this._iMeter_Option.Status = HValueStatus.UnInitialized;
            this._iRTD_Factor.Status = HValueStatus.UnInitialized;
            this._iAbs_Max_Value.Status = HValueStatus.UnInitialized;

            return SendCommand(140);
        }

        /// <summary>
        /// Expands the measurement type into second-sensor, CJC and wire codes; it leaves the
        /// sensor-1 type alone. Codes 0x0D, 14, 15, 4 and 0x10 fix CJC at 3 and vary either the
        /// wire code (0/1/2) or the second sensor (1/2). Codes 5–8, 0–3 and 9–12 keep wire 0 and
        /// run CJC 0 to 3, with second sensor 0, 1 and 2 respectively. For example, 10 gives second
        /// sensor 2, CJC 1 and wire 0.
        /// </summary>
        private void AssignSensorConfigInfo()
        {
            switch (this._iMeasurement_Type.Value)
            {
                case 0x0D:
                    this._iSensor_Type_02.Value = 0;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 3;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;
                    break;

                case 14:
                    this._iSensor_Type_02.Value = 0;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 3;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 1;
                    this._iWire_01.Status = HValueStatus.Good;
                    break;

                case 15:
                    this._iSensor_Type_02.Value = 0;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 3;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 2;
                    this._iWire_01.Status = HValueStatus.Good;
                    break;

                case 4:
                    this._iSensor_Type_02.Value = 1;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 3;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 0x10:
                    this._iSensor_Type_02.Value = 2;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 3;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;

                case 5:
                    this._iSensor_Type_02.Value = 0;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 0;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 6:
                    this._iSensor_Type_02.Value = 0;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 1;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 7:
                    this._iSensor_Type_02.Value = 0;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 2;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;

                case 8:
                    this._iSensor_Type_02.Value = 0;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 3;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 0:
                    this._iSensor_Type_02.Value = 1;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 0;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 1:
                    this._iSensor_Type_02.Value = 1;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 1;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 2:
                    this._iSensor_Type_02.Value = 1;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 2;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 3:
                    this._iSensor_Type_02.Value = 1;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 3;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 9:
                    this._iSensor_Type_02.Value = 2;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 0;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 10:
                    this._iSensor_Type_02.Value = 2;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 1;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 11:
                    this._iSensor_Type_02.Value = 2;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 2;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                case 12:
                    this._iSensor_Type_02.Value = 2;
                    this._iSensor_Type_02.Status = HValueStatus.Good;

                    this._iCJC_Type_01.Value = 3;
                    this._iCJC_Type_01.Status = HValueStatus.Good;

                    this._iWire_01.Value = 0;
                    this._iWire_01.Status = HValueStatus.Good;

                    break;
                default:
                    // For an unknown code, the derived values and the decoded sensor-1 type,
                    // measurement type and CJC fixed value are marked UnInitialized so that lazy
                    // getters re-read. The meter option, RTD factor and maximum value stay Good.
                    this._iSensor_Type_01.Status = HValueStatus.UnInitialized;
                    this._iSensor_Type_02.Status = HValueStatus.UnInitialized;
                    this._iMeasurement_Type.Status = HValueStatus.UnInitialized;
                    this._iCJC_Type_01.Status = HValueStatus.UnInitialized;
                    this._iCJC_Fixed_Value_01.Status = HValueStatus.UnInitialized;
                    this._iWire_01.Status = HValueStatus.UnInitialized;
                    break;

            }
        }

        /// <summary>
        /// Reverses AssignSensorConfigInfo, using the sensor-1 type to choose the branch.
        /// Resistance types (code 5 or below) force CJC 3, and thermocouple and millivolt types
        /// force wire 0. A combination with no case, such as second-sensor code 3, leaves the
        /// previous measurement type in place.
        /// </summary>
        private void SetSensorConfigInfo()
        {
            if (this._iSensor_Type_01.Value <= 5)
            {
                this._iCJC_Type_01.Value = 3;
                if (this._iWire_01.Value == 0)
                {
                    if (this._iSensor_Type_02.Value == 0)
                    {
                        this._iMeasurement_Type.Value = 0x0D;
                    }
                    else if (this._iSensor_Type_02.Value == 1)
                    {
                        this._iMeasurement_Type.Value = 4;
                    }
                    else if (_iSensor_Type_02.Value == 2)
                    {
                        this._iMeasurement_Type.Value = 0x10;
                    }
                }
                else
                {
                    // More than two wires rules out a second sensor, so it is reset to 0 before
                    // picking 14 (3Wire) or 15 (4Wire).
                    this._iSensor_Type_02.Value = 0;
                    if (this._iWire_01.Value == 1)
                    {
                        this._iMeasurement_Type.Value = 14;
                    }
                    else if (this._iWire_01.Value == 2)
                    {
                        this._iMeasurement_Type.Value = 15;
                    }
                }
            }
            else
            {
                // Worked example: type 132 with second sensor 1 and CJC 2 gives measurement type
                // 2. AssignSensorConfigInfo(2) then returns second sensor 1, CJC 2 and wire 0, so
                // the round trip matches.
                this._iWire_01.Value = 0;
                switch(this._iSensor_Type_02.Value)
                {
                    case 0:
                        switch (this._iCJC_Type_01.Value)
                        {
                            case 0:
                                this._iMeasurement_Type.Value = 5;
                                break;
                            case 1:
                                this._iMeasurement_Type.Value = 6;
                                break;
                            case 2:
                                this._iMeasurement_Type.Value = 7;
                                break;
                            case 3:
                                this._iMeasurement_Type.Value = 8;
                                break;
                        }
                        break;
                    case 1:
                        switch(this._iCJC_Type_01.Value)
                        {
                            case 0:
                                this._iMeasurement_Type.Value = 0;
                                break;
                            case 1:
                                this._iMeasurement_Type.Value = 1;
                                break;
                            case 2:
                                this._iMeasurement_Type.Value = 2;
                                break;
                            case 3:
                                this._iMeasurement_Type.Value = 3;
                                break;
                        }
                        break;
                    case 2:
                        switch (this._iCJC_Type_01.Value)
                        {
                            case 0:
                                this._iMeasurement_Type.Value = 9;
                                break;
                            case 1:
                                this._iMeasurement_Type.Value = 10;
                                break;
                            case 2:
                                this._iMeasurement_Type.Value = 11;
                                break;
                            case 3:
                                this._iMeasurement_Type.Value = 12;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one edited field by rebuilding and sending the full command 141 block, since the
        /// device takes the whole record at once. The unedited fields come from the cached values,
        /// which are read first when they are not known. The boxed value must be exactly a byte,
        /// or a float for CJCValue, or the unboxing cast throws an InvalidCastException.
        /// </summary>
        private HartError WriteSensorType(SensorConfigEditType type, object value)
        {
            // Loads the cached block from the device before one field is replaced. The read's
            // error is reported, but the write still goes ahead.
            if (!this._iMeasurement_Type.IsGood)
            {
                ManagerPropertyHartError(type.ToString(), this.ReadSensorConfigData(), false);
            }

            switch (type)
            {
                case SensorConfigEditType.Sensor01Type:
                    this._iSensor_Type_01.Value = (byte)value;
                    break;
                case SensorConfigEditType.Sensor02Type:
                    this._iSensor_Type_02.Value = (byte)value;
                    break;
                case SensorConfigEditType.CJCType:
                    this._iCJC_Type_01.Value = (byte)value;
                    break;
                case SensorConfigEditType.CJCValue:
                    this._iCJC_Fixed_Value_01.Value = (float)value;
                    break;
                case SensorConfigEditType.Wires:
                    this._iWire_01.Value = (byte)value;
                    break;
            }
            // Must run after the field is patched and before the block is built, because one edit
            // can change the measurement type and force other codes such as CJC, wires or the
            // second sensor.
            SetSensorConfigInfo();

            // Statuses are reset so that the next lazy getter reads back from the device. The
            // values stay in place and are used to build the outgoing block below.
            this._iSensor_Type_01.Status = HValueStatus.UnInitialized;
            this._iSensor_Type_02.Status = HValueStatus.UnInitialized;
            this._iMeasurement_Type.Status = HValueStatus.UnInitialized;
            this._iCJC_Type_01.Status = HValueStatus.UnInitialized;
            this._iCJC_Fixed_Value_01.Status = HValueStatus.UnInitialized;

            this._iWire_01.Status = HValueStatus.UnInitialized;
            this._iMeter_Option.Status = HValueStatus.UnInitialized;
            this._iRTD_Factor.Status = HValueStatus.UnInitialized;
            this._iAbs_Max_Value.Status = HValueStatus.UnInitialized;

            // Rebuilds the same 16-byte layout that Command140_ParseData decodes, with byte 3 set
            // to 0 and three 4-byte floats at offsets 4, 8 and 12.
            List<byte> data = new List<byte>();

            data.Add(this._iSensor_Type_01.Value);
            data.Add(this._iMeasurement_Type.Value);
            data.Add(this._iMeter_Option.Value);
            data.Add(0);
            data.AddRange(Hart.FloatToBytes(this._iCJC_Fixed_Value_01.Value));
            data.AddRange(Hart.FloatToBytes(this._iRTD_Factor.Value));
            data.AddRange(Hart.FloatToBytes(this._iAbs_Max_Value.Value));

            return SendCommand(141, data.ToArray());

        }

        /// <summary>
        /// Sensor 1 sends a one-byte request holding 0 (new byte[1] is zero-filled), and sensor 2
        /// sends 1. Any other sensor number sends nothing and returns NoError.
        /// </summary>
        private HartError ReadCableResistance(int sensorNo)
        {
            if (sensorNo == 1)
            {
                this._iSensor_2Wire_Offset_01.Status = HValueStatus.UnInitialized;
                return SendCommand(142, new byte[1]);
            }
            else if (sensorNo == 2)
            {

                this._iSensor_2Wire_Offset_02.Status = HValueStatus.UnInitialized;
                return SendCommand(142, new byte[] { 1 });
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Sends the selector byte followed by the 4-byte float, the same 5-byte layout the 142
        /// parser decodes. Any other sensor number does nothing and returns NoError.
        /// </summary>
        private HartError WriteCableResistance(int sensorNo, float value)
        {
            if (sensorNo == 1)
            {
                this._iSensor_2Wire_Offset_01.Status = HValueStatus.UnInitialized;
                List<byte> data = new List<byte>();
                data.Add(0);
                data.AddRange(Hart.FloatToBytes(value));
                return SendCommand(143, data.ToArray());
            }
            else if (sensorNo == 2)
            {

                this._iSensor_2Wire_Offset_02.Status = HValueStatus.UnInitialized;
                List<byte> data = new List<byte>();
                data.Add(1);
                data.AddRange(Hart.FloatToBytes(value));
                return SendCommand(143, data.ToArray());
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Returns Undefined for codes missing from supportSensors01. Code 0 (Ohms) is reported as
        /// Resistance, while 1, 2 and 5 are reported as RTD.
        /// </summary>
        protected SensorClass GetSensorClass(byte sensorType)
        {
            if (!supportSensors01.ContainsKey(sensorType))
            {
            }
            else
            {
                if (sensorType == 0)
                {
                    return SensorClass.Type_Resistance;
                }

                if (sensorType == 128)
                {
                    return SensorClass.Type_mV;
                }

                // Every code from 129 to 141 in the table is a thermocouple entry, so one range
                // check covers them all.
                if ((sensorType >= 129 && sensorType <= 141))
                {
                    return SensorClass.Type_Thermocouples;
                }

                if (sensorType == 1 || sensorType == 2 || sensorType == 0x5)
                {
                    return SensorClass.Type_RTD;
                }
            }

            return SensorClass.Undefined;
        }

        /// <summary>
        /// Looks up the table for sensor 1 or sensor 2, and defers to the base class for unknown
        /// codes or other sensor numbers.
        /// </summary>
        public override string GetSensorName(int sensorNo, byte value)
        {
            if (sensorNo == 1)
            {
                if (supportSensors01.ContainsKey(value))
                    return supportSensors01[value];
                else
                    return base.GetSensorName(sensorNo, value);
 
            }
            else if (sensorNo == 2)
            {
                if(supportSensors02.ContainsKey(value))
                    return supportSensors02[value];
                else
                    return base.GetSensorName(sensorNo, value);
            }
            else
                return base.GetSensorName(sensorNo, value);
        }

        /// <summary>
        /// The full tables are returned as the same instances the class keeps, so a caller that
        /// changes them also changes later results. Other sensor numbers get a new empty
        /// dictionary.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            if (sensorNo == 1)
            {
                return supportSensors01;
            }
            else if (sensorNo == 2)
            {
                // With more than two wires, only Single(None) is offered. This matches
                // SetSensorConfigInfo, which resets the second sensor to 0 in that case.
                if (this._iWire_01.Value > 0)
                {
                    Dictionary<byte, string> supportSensors;
                    supportSensors = new Dictionary<byte, string>();

                    supportSensors.Add(0, supportSensors02[0]);
                    return supportSensors;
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

        public override string GetWiresName(byte value)
        {
            if (supportWires1.ContainsKey(value))
            {
                return supportWires1[value];
            }
            else
            {
                return base.GetWiresName(value);
            }
        }

        public override Dictionary<byte, string> GetWiresNames()
        {
            // When a second sensor is set, only 2Wire is offered, because SetSensorConfigInfo has
            // no measurement type for two sensors with more wires.
            if (this._iSensor_Type_02.Value > 0)
            {
                Dictionary<byte, string> supportWires;
                supportWires = new Dictionary<byte, string>();

                supportWires.Add(0, supportWires1[0]);
                return supportWires;
            }
            return supportWires1;
        }

        /// <summary>
        /// Always returns a new one-entry dictionary holding only 2Wire.
        /// </summary>
        public override Dictionary<byte, string> Get2WireName()
        {
            Dictionary<byte, string> supportWires;
            supportWires = new Dictionary<byte, string>();

            supportWires.Add(0, supportWires1[0]);
            return supportWires;
        }

        /// <summary>
        /// Only sensor 1 has CJC names. Other sensor numbers get an empty string instead of the
        /// base-class name.
        /// </summary>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {

            if (sensorNo == 1)
            {
                if (supportCJCTypes01.ContainsKey(value))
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
        /// Resistance types (code 5 or below) offer only code 3, Constant (none), because
        /// SetSensorConfigInfo forces that value. Every other case, including other sensor numbers,
        /// returns the full shared table.
        /// </summary>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            if (sensorNo == 1)
            {
                if (_iSensor_Type_01.Value <= 5)
                {
                    Dictionary<byte, string> supportCJCTypes;
                    supportCJCTypes = new Dictionary<byte, string>();

                    supportCJCTypes.Add(3, supportCJCTypes01[3]);
                    return supportCJCTypes;
                }
            }
            return supportCJCTypes01;

        }

        /// <summary>
        /// Selects which cached field WriteSensorType replaces. CJCValue expects a boxed float, and
        /// the other members expect a boxed byte.
        /// </summary>
        private enum SensorConfigEditType
        {
            Sensor01Type,
            Sensor02Type,
            CJCType,
            CJCValue,
            Wires
        };

        private Dictionary<byte, string> supportSensors01;

        private Dictionary<byte, string> supportSensors02;

        private Dictionary<byte, string> supportWires1;

        private Dictionary<byte, string> supportCJCTypes01;

        #endregion

    }
}
