/*
 * Drives a dual-input HART temperature transmitter by keeping cached HValueStatus fields, filling
 * them from device replies and exposing them through overridden properties. Reads follow one
 * pattern: a command method marks the affected fields Waiting and calls SendCommand, and the parse
 * handler stored in the constructor for that command number copies reply bytes into the fields and
 * marks them Good. Configuration writes use command 172 with a one-byte item code first, and the
 * same item codes come back in Command172_ParseData. Some setters chain further writes: changing
 * sensor 1's type rewrites the second-sensor connection, which in turn rewrites wiring, CJC type
 * and the range. Lookup dictionaries built in the constructor supply display names and the choices
 * offered for each setting, narrowed by the current second-sensor connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART.Common;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// HART DD设备类：
    ///     双输入智能温度变送器
    /// </summary>
    public class VDD_002A_2A1F : HartTemperatureTransmitterDevice
    {

        //DD特有的变量
        private HValueStatus<float> _iSensor_Trim_Lower_Limit_Range = new HValueStatus<float>();
        /// <summary>
        /// Upper end of the same trim range, filled from command 156 item code 250.
        /// </summary>
        private HValueStatus<float> _iSensor_Trim_Upper_Limit_Range = new HValueStatus<float>();

        /// <summary>
        /// Sensor 1 type codes mapped to display names; GetSensorClass also uses its keys to reject
        /// codes that are not listed.
        /// </summary>
        private Dictionary<byte, string> supportSensors;
        /// <summary>
        /// Second-sensor connection modes keyed by the byte written with item code 2; key 0 (None)
        /// means no second sensor is connected.
        /// </summary>
        private Dictionary<byte, string> supportSensors02;
        /// <summary>
        /// Wiring codes written with item code 3; 5 is the differential two-wire mode chosen when a
        /// second sensor is connected.
        /// </summary>
        private Dictionary<byte, string> supportWires1;
        /// <summary>
        /// CJC type codes written with item code 8; 2 and 4 are the external Pt100 modes that later
        /// checks single out.
        /// </summary>
        private Dictionary<byte, string> supportCJCTypes;

        /// <summary>
        /// Builds the lookup tables, then stores parse handlers under their HART command numbers so
        /// replies to those commands can update this class's cached fields.
        /// </summary>
        public VDD_002A_2A1F(DRADETO.FieldBus.HART.Hart hart, DRADETO.FieldBus.HART.Device.UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // The capacity of 20 is only a sizing hint; 19 entries are added.
            this.supportSensors = new Dictionary<byte, string>(20);
            this.supportSensors.Add(0, "0...390 Ohm");
            this.supportSensors.Add(6, "0...2200 Ohm");
            this.supportSensors.Add(1, "pt100, iec751");
            this.supportSensors.Add(2, "pt100, jisc1604");
            this.supportSensors.Add(5, "ni100, diniec751");
            this.supportSensors.Add(128, "-10...70 mV");
            this.supportSensors.Add(199, "-100...1100 mV");
            this.supportSensors.Add(129, "TC, type_B");
            this.supportSensors.Add(130, "TC, type_E");
            this.supportSensors.Add(131, "TC, type_J");
            this.supportSensors.Add(132, "TC, type_K");
            this.supportSensors.Add(133, "TC, type_N");
            this.supportSensors.Add(134, "TC, type_R");
            this.supportSensors.Add(135, "TC, type_S");
            this.supportSensors.Add(136, "TC, type_T");
            this.supportSensors.Add(137, "TC, type_L");
            this.supportSensors.Add(140, "TC, type_U");
            this.supportSensors.Add(141, "TC, type_C_W5");
            this.supportSensors.Add(142, "TC, type_D_W3");

            this.supportSensors02 = new Dictionary<byte, string>();
            this.supportSensors02.Add(0, "None");
            this.supportSensors02.Add(1, "Differential(S1-S2)");
            this.supportSensors02.Add(2, "Differential(S2-S1)");
            this.supportSensors02.Add(3, "Averaging");

            this.supportWires1 = new Dictionary<byte, string>();
            this.supportWires1.Add(2, "2Wire");
            this.supportWires1.Add(3, "3Wire");
            this.supportWires1.Add(4, "4Wire");
            this.supportWires1.Add(5, "Diff 2Wire");

            this.supportCJCTypes = new Dictionary<byte, string>();
            this.supportCJCTypes.Add(0, "None");
            this.supportCJCTypes.Add(1, "Internal");
            this.supportCJCTypes.Add(2, "Ext Pt100,2Wire");
            this.supportCJCTypes.Add(3, "Fixed Value");
            this.supportCJCTypes.Add(4, "Ext Pt100,3Wire");

            // supportUnits is inherited; it is replaced here with the four unit codes this device
            // uses, which GetCJCUnitNames and GetCJCUnitName also read.
            this.supportUnits = new Dictionary<byte, string>();
            this.supportUnits.Add(32, "°C");
            this.supportUnits.Add(33, "°F");
            this.supportUnits.Add(36, "mV");
            this.supportUnits.Add(37, "Ω");

            // Commands 140 and 179 get handlers that read nothing, so their replies are accepted
            // without touching any field.
            this.TemperatureSensorsCommandParsers[170] = new CommandParserHandler(Command170_ParseData); //170命令 
            this.TemperatureSensorsCommandParsers[172] = new CommandParserHandler(Command172_ParseData); //172命令
            this.TemperatureSensorsCommandParsers[156] = new CommandParserHandler(Command156_ParseData); //156命令 
            this.TemperatureSensorsCommandParsers[180] = new CommandParserHandler(Command180_ParseData); //180命令 
            this.TemperatureSensorsCommandParsers[133] = new CommandParserHandler(Command133_ParseData); //133命令 
            this.TemperatureSensorsCommandParsers[134] = new CommandParserHandler(Command134_ParseData); //134命令 
            this.TemperatureSensorsCommandParsers[140] = new CommandParserHandler(Command140_ParseData); //140命令
            this.TemperatureSensorsCommandParsers[179] = new CommandParserHandler(Command179_ParseData); //179命令   
        }

        #region 数据解析处理

        /// <summary>
        /// Parses the full static configuration reply to command 170 at fixed offsets: byte 1 is
        /// the second-sensor connection, byte 2 the wiring, byte 3 the sensor 1 type, a float at 8
        /// the sensor 1 offset, byte 16 the CJC type, a float at 17 the CJC fixed value and byte 21
        /// its unit. Bytes between these offsets are not read. An empty reply leaves every field as
        /// it was, and NoError is returned either way.
        /// </summary>
        private HartError Command170_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                this._iSensor_Type_02.Value = rcvFrame.Data[1];
                this._iSensor_Type_02.Status = HValueStatus.Good;

                this._iWire_01.Value = rcvFrame.Data[2];
                this._iWire_01.Status = HValueStatus.Good;

                this._iSensor_Type_01.Value = rcvFrame.Data[3];
                this._iSensor_Type_01.Status = HValueStatus.Good;

                this._iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
                this._iSensor_2Wire_Offset_01.Status = HValueStatus.Good;

                this._iCJC_Type_01.Value = rcvFrame.Data[16];
                this._iCJC_Type_01.Status = HValueStatus.Good;

                this._iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 17);
                this._iCJC_Fixed_Value_01.Status = HValueStatus.Good;

                this._iCJC_Unit_01.Value = rcvFrame.Data[21];
                this._iCJC_Unit_01.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Parses the echo of a command 172 write. Byte 0 is the item code the write method sent,
        /// and the new value follows at offset 1 as one byte or, for items 6, 7 and 9, as a
        /// four-byte float. Code 1, the sensor class sent by WriteSensorClass, updates no field,
        /// and unlisted codes are ignored.
        /// </summary>
        private HartError Command172_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int typeCode = rcvFrame.Data[0];
                switch (typeCode)
                {
                    case 1:
                        break;
                    case 2:
                        this._iSensor_Type_02.Value = rcvFrame.Data[1];
                        this._iSensor_Type_02.Status = HValueStatus.Good;
                        break;
                    case 3:
                        this._iWire_01.Value = rcvFrame.Data[1];
                        this._iWire_01.Status = HValueStatus.Good;
                        break;
                    case 4:
                        this._iSensor_Type_01.Value = rcvFrame.Data[1];
                        this._iSensor_Type_01.Status = HValueStatus.Good;
                        break;
                    case 6:
                        this._iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        this._iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
                        break;
                    case 7:
                        this._iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        this._iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
                        break;
                    case 8:
                        this._iCJC_Type_01.Value = rcvFrame.Data[1];
                        this._iCJC_Type_01.Status = HValueStatus.Good;
                        break;
                    case 9:
                        this._iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        this._iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                        break;
                    case 10:
                        this._iCJC_Unit_01.Value = rcvFrame.Data[1];
                        this._iCJC_Unit_01.Status = HValueStatus.Good;
                        break;
                    default:
                        break;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Parses a command 156 reply. Byte 0 repeats the item code requested by ReadSensorTrimInfo
        /// and the float starts at offset 2, so offset 1 is skipped. Example: a request with code
        /// 210 stores into the channel 1 upper trim limit. Codes other than the eight listed change
        /// nothing.
        /// </summary>
        private HartError Command156_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int typeCode = rcvFrame.Data[0];
                switch (typeCode)
                {
                    case 200:
                        this._iSensor_Trim_Lower_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Trim_Lower_Limit_01.Status = HValueStatus.Good;
                        break;
                    case 210:
                        this._iSensor_Trim_Upper_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Trim_Upper_Limit_01.Status = HValueStatus.Good;
                        break;
                    case 220:
                        this._iSensor_Trim_Lower_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Trim_Lower_Limit_02.Status = HValueStatus.Good;
                        break;
                    case 230:
                        this._iSensor_Trim_Upper_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Trim_Upper_Limit_02.Status = HValueStatus.Good;
                        break;
                    case 240:
                        this._iSensor_Trim_Lower_Limit_Range.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Trim_Lower_Limit_Range.Status = HValueStatus.Good;
                        break;
                    case 250:
                        this._iSensor_Trim_Upper_Limit_Range.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Trim_Upper_Limit_Range.Status = HValueStatus.Good;
                        break;
                    case 252:
                        this._iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Trim_Single_Point_01.Status = HValueStatus.Good;
                        break;
                    case 254:
                        this._iSensor_Trim_Single_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Trim_Single_Point_02.Status = HValueStatus.Good;
                        break;
                    default:
                        break;
                }
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Parses command 180's reply with the same layout WriteSensorSingleTrimPoint sends: a byte
        /// at offset 0, then the channel 1 trim float at 1 and the channel 2 trim float at 5.
        /// </summary>
        private HartError Command180_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                this._iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                this._iSensor_Trim_Single_Point_01.Status = HValueStatus.Good;

                this._iSensor_Trim_Single_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                this._iSensor_Trim_Single_Point_02.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Command 133 echo: item code 10 is channel 1 and 20 is channel 2, the same codes
        /// WriteSensorUpperTrimPoint sends, with the float at offset 2 after the unit byte
        /// position.
        /// </summary>
        private HartError Command133_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int typeCode = rcvFrame.Data[0];
                switch (typeCode)
                {
                    case 10:
                        this._iSensor_Upper_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Upper_Trim_Point_01.Status = HValueStatus.Good;
                        break;
                    case 20:
                        this._iSensor_Upper_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Upper_Trim_Point_02.Status = HValueStatus.Good;
                        break;
                    default:
                        break;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Command 134 echo, laid out like command 133 but filling the lower trim points.
        /// </summary>
        private HartError Command134_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int typeCode = rcvFrame.Data[0];
                switch (typeCode)
                {
                    case 10:
                        this._iSensor_Lower_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Lower_Trim_Point_01.Status = HValueStatus.Good;
                        break;
                    case 20:
                        this._iSensor_Lower_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        this._iSensor_Lower_Trim_Point_02.Status = HValueStatus.Good;
                        break;
                    default:
                        break;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// The reply to the trim reset carries nothing this class stores.
        /// </summary>
        private HartError Command140_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        /// <summary>
        /// Gives command 179 replies a handler; nothing is parsed from them.
        /// </summary>
        private HartError Command179_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }


        #endregion

        #region HART 属性(Property)

        /// <summary>
        /// Reports that trim information follows a single device type layout.
        /// </summary>
        public override TrimInfoMode DeviceTrimInfoMode
        {
            get { return TrimInfoMode.SingleDeviceType; }
        }

        /// <summary>
        /// Always reports that a second sensor input exists, whatever connection is configured.
        /// </summary>
        public override bool IsSecondSensorEnable
        {
            get { return true; }
        }


        /// <summary>
        /// 当前测量值(SV)
        /// </summary>
        public override float SensorValue01
        {
            // Sensor 1's reading comes from the device's secondary variable; read errors go to
            // ManagerPropertyHartError with false, the flag used by every read path here.
            get
            {
                float value = 0f;
                HartError err = this.ReadVolatileSV(false, out value);
                this.ManagerPropertyHartError("SensorValue01", err, false);
                return value;
            }
        }

        /// <summary>
        /// 当前测量值(TV)
        /// </summary>
        public override float SensorValue02
        {
            // Sensor 2's reading comes from the tertiary variable, handled the same way as sensor
            // 1.
            get
            {
                float value = 0f;
                HartError err = this.ReadVolatileTV(false, out value);
                this.ManagerPropertyHartError("SensorValue02", err, false);
                return value;
            }
        }

        /// <summary>
        /// Sensor通道测量值单位
        /// </summary>
        public override byte SensorUnit01
        {
            // The getter returns the SV unit code while the setter writes the PV unit; the cast
            // selects HartCommonDevice's WritePVUnit.
            get
            {
                byte value = 0;
                HartError err = this.ReadSVUnitCode(false, out value);
                this.ManagerPropertyHartError("SensorUnit01", err, false);
                return value;
            }
            set
            {
                HartError err = ((HartCommonDevice)this).WritePVUnit(value);
                this.ManagerPropertyHartError("SensorUnit01", err, true);
            }
        }

        /// <summary>
        ///CJC通道测量值单位
        /// </summary>
        public override byte SensorUnit02
        {
            // Read-only unit of the TV channel, which SensorValue02 reads.
            get
            {
                byte value = 0;
                HartError err = this.ReadTVUnitCode(false, out value);
                this.ManagerPropertyHartError("SensorUnit02", err, false);
                return value;
            }
        }

        /// <summary>
        /// 传感器1类型
        /// </summary>
        public override SensorClass SensorClassType01
        {
            // Derived from the cached sensor 1 type without any device traffic; a type that is
            // Waiting or never read gives UnknownSensor.
            get
            {
                if (this.iSensor_Type_01.IsGood)
                {
                    return this.GetSensorClass(this.iSensor_Type_01.Value);
                }
                return SensorClass.UnknownSensor;
            }
            // The setter is empty because the class is always derived from the type code.
            protected set
            {
            }
        }

        /// <summary>
        /// 传感器2类型
        /// </summary>
        public override SensorClass SensorClassType02
        {
            // Both type bytes must be Good, since GetSensorClass02 combines sensor 1's class with
            // the connection mode and, for thermocouples, the CJC type.
            get
            {
                if (this.iSensor_Type_02.IsGood && this._iSensor_Type_01.IsGood)
                {
                    return this.GetSensorClass02(this.SensorClassType01, this._iSensor_Type_02.Value);
                }
                return SensorClass.UnknownSensor;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// 传感器1类型
        /// </summary>
        public override byte SensorType01
        {
            // Every read re-sends command 170, so each access refreshes the whole static
            // configuration cache.
            get
            {
                HartError err = this.ReadSensorStaticConfig();
                this.ManagerPropertyHartError("SensorType01", err, false);
                return this._iSensor_Type_01.Value;
            }
            // Writing the type also rewrites the sensor class and the second-sensor connection;
            // see WriteSensorType.
            set
            {
                HartError err = this.WriteSensorType(value);
                this.ManagerPropertyHartError("SensorType01", err, true);
            }
        }

        /// <summary>
        /// 传感器2类型
        /// </summary>
        public override byte SensorType02
        {
            // Also re-sends command 170 on every access and returns the connection byte from the
            // refreshed cache.
            get
            {
                HartError err = this.ReadSensorStaticConfig();
                this.ManagerPropertyHartError("SensorType02", err, false);
                return this._iSensor_Type_02.Value;
            }
            // Writes the connection mode and then adjusts wiring, CJC type and the range; see
            // WriteSensorConnectionType.
            set
            {
                HartError err = this.WriteSensorConnectionType(value);
                this.ManagerPropertyHartError("SensorType02", err, true);
            }
        }

        /// <summary>
        /// 连线方式
        /// </summary>
        public override byte Wires01
        {
            // Re-sends command 170; the value returned is one of supportWires1's keys.
            get
            {
                HartError err = this.ReadSensorStaticConfig();
                this.ManagerPropertyHartError("Wires01", err, false);
                return this._iWire_01.Value;
            }
            set
            {
                HartError err = this.WriteSensorWires(value);
                this.ManagerPropertyHartError("Wires01", err, true);
            }
        }


        /// <summary>
        /// 阻尼
        /// </summary>
        public override float SensorDamping01
        {
            // NaN is the starting value, so a read that assigns nothing is distinguishable from a
            // real zero damping.
            get
            {
                float value = float.NaN;
                HartError err = this.ReadDamping(false, out value);
                this.ManagerPropertyHartError("SensorDamping01", err, false);
                return value;
            }
            set
            {
                HartError err = this.WriteDamping(value);
                this.ManagerPropertyHartError("SensorDamping01", err, true);
            }
        }

        /// <summary>
        /// 传感器1  2(3)线制 补偿值
        /// </summary>
        public override float Sensor2WireOffset01
        {
            // Goes to the device only when the cached offset is not Good, so after a successful
            // command 170 read or 172 echo the cached value returns without traffic.
            get
            {
                if (!this._iSensor_2Wire_Offset_01.IsGood)
                {
                    HartError err = this.ReadSensorStaticConfig();
                    this.ManagerPropertyHartError("Sensor2WireOffset01", err, false);
                }
                return this._iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                HartError err = this.WriteSensor2WireOffset(1, value);
                this.ManagerPropertyHartError("Sensor2WireOffset01", err, true);
            }
        }

        /// <summary>
        /// 传感器2  2(3)线制 补偿值
        /// </summary>
        public override float Sensor2WireOffset02
        {
            // Uses the same caching rule as sensor 1, sending command 170 only when the second
            // offset is not Good.
            get
            {
                if (!this._iSensor_2Wire_Offset_02.IsGood)
                {
                    HartError err = this.ReadSensorStaticConfig();
                    this.ManagerPropertyHartError("Sensor2WireOffset02", err, false);
                }
                return this._iSensor_2Wire_Offset_02.Value;
            }
            set
            {
                HartError err = this.WriteSensor2WireOffset(2, value);
                this.ManagerPropertyHartError("Sensor2WireOffset02", err, true);
            }
        }

        /// <summary>
        /// 传感器1  2(3)线制 补偿值是否可用
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            // The offset applies only to resistance or RTD inputs wired as plain or differential
            // two-wire. Example: Pt100 (type 1) with wiring 3 gives false. Cached values that are
            // not Good give false rather than triggering a read.
            get
            {
                if (this.iSensor_Type_01.IsGood && this.iWire_01.IsGood)
                {
                    return (this.SensorClassType01 == SensorClass.RTD || this.SensorClassType01 == SensorClass.Resistance)
                        && (this.iWire_01.Value == (byte)Wire.Two || this.iWire_01.Value == (byte)Wire.DifferentTwo);
                }
                return false;
            }
        }

        /// <summary>
        /// 传感器2  2(3)线制 补偿值是否可用
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled02
        {
            // The first branch covers resistive inputs on two-wire wiring with a second sensor
            // connected. A thermocouple skips it and reaches the second branch, where the offset
            // is offered only when the CJC is the two-wire external type and no second sensor is
            // connected.
            get
            {
                if (this.iSensor_Type_01.IsGood && this.iWire_01.IsGood && this.iSensor_Type_02.IsGood
                    && this.SensorClassType01 != SensorClass.Thermocouple)
                {
                    return (this.SensorClassType01 == SensorClass.RTD || this.SensorClassType01 == SensorClass.Resistance)
                        && (this.iWire_01.Value == (byte)Wire.DifferentTwo || this.iWire_01.Value == (byte)Wire.Two)
                        && this.iSensor_Type_02.Value != (byte)SensorConnectionType.None;
                }
                if (this.iSensor_Type_01.IsGood && this.iSensor_Type_02.IsGood && this.iCJC_Type_01.IsGood)
                {
                    return (this.SensorClassType01 == SensorClass.Thermocouple)
                        && (this._iCJC_Type_01.Value == (byte)CJCType.TwoWire)
                          && (this.iSensor_Type_02.Value == (byte)SensorConnectionType.None);
                }
                return false;
            }
        }

        /// <summary>
        /// CJC 当传感器类型为热电偶时,冷端补偿使用固定值(只有此模式固定值才可用)
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            // Only tells whether the CJC fixed-value setting applies, which is true for any
            // thermocouple type; it does not check the current CJC type.
            get
            {
                if (this.iSensor_Type_01.Status == HValueStatus.Good)
                {
                    return this.SensorClassType01 == SensorClass.Thermocouple;
                }
                return false;
            }
        }

        public override byte CJCType01
        {
            get
            {
                // Decides on a refresh from the parameter found by name rather than from the
                // field's own status; a missing or non-Good parameter triggers command 170.
                DRADETO.FieldBus.HARTDD.Parser.Common.Param param = this.FindParam("CJCType01");
                if (param == null || !param.IsGood)
                {
                    HartError err = this.ReadSensorStaticConfig();
                    this.ManagerPropertyHartError("CJCType01", err, false);
                }
                return this._iCJC_Type_01.Value;
            }
            set
            {
                HartError err = this.WriteCJCType(value);
                this.ManagerPropertyHartError("CJCType01", err, true);
            }
        }

        /// <summary>
        /// 冷端补偿固定值
        /// </summary>
        public override float CJCFixedValue01
        {
            // Cached like the wire offsets: command 170 is sent only when the fixed value is not
            // Good.
            get
            {
                if (!this._iCJC_Fixed_Value_01.IsGood)
                {
                    HartError err = this.ReadSensorStaticConfig();
                    this.ManagerPropertyHartError("CJCFixedValue01", err, false);
                }
                return this._iCJC_Fixed_Value_01.Value;
            }
            set
            {
                HartError err = this.WriteCJCValue(value);
                this.ManagerPropertyHartError("CJCFixedValue01", err, true);
            }
        }

        /// <summary>
        /// 冷端补偿固定值单位
        /// </summary>
        public override byte CJCUnit01
        {
            // The refresh depends on the fixed value's status; command 170 fills the fixed value
            // and its unit from the same reply.
            get
            {
                if (!this._iCJC_Fixed_Value_01.IsGood)
                {
                    HartError err = this.ReadSensorStaticConfig();
                    this.ManagerPropertyHartError("CJCUnit01", err, false);
                }
                return this._iCJC_Unit_01.Value;
            }
            set
            {
                HartError err = this.WriteCJCUnit(value);
                this.ManagerPropertyHartError("CJCUnit01", err, true);
            }
        }

        #region 传感器校正

        /// <summary>
        /// 通道1传感器校准极限值下限
        /// </summary>
        public override float SensorTrimLowerLimit01
        {
            get
            {
                // Always sends command 156 with code 200 before returning, so each access costs
                // one device round trip.
                HartError err = this.ReadSensorTrimInfo(200);
                this.ManagerPropertyHartError("SensorTrimLowerLimit01", err, false);
                return this._iSensor_Trim_Lower_Limit_01.Value;
            }
        }

        /// <summary>
        /// 通道2传感器校准极限值下限
        /// </summary>
        public override float SensorTrimLowerLimit02
        {
            get
            {
                // Code 220 selects the channel 2 lower trim limit.
                HartError err = this.ReadSensorTrimInfo(220);
                this.ManagerPropertyHartError("SensorTrimLowerLimit02", err, false);
                return this._iSensor_Trim_Lower_Limit_02.Value;
            }
        }

        /// <summary>
        /// 通道1传感器校准极限值上限
        /// </summary>
        public override float SensorTrimUpperLimit01
        {
            get
            {
                // Code 210 selects the channel 1 upper trim limit.
                HartError err = this.ReadSensorTrimInfo(210);
                this.ManagerPropertyHartError("SensorTrimUpperLimit01", err, false);
                return this._iSensor_Trim_Upper_Limit_01.Value;
            }
        }

        /// <summary>
        /// 通道2传感器校准极限值上限
        /// </summary>
        public override float SensorTrimUpperLimit02
        {
            get
            {
                // Code 230 selects the channel 2 upper trim limit.
                HartError err = this.ReadSensorTrimInfo(230);
                this.ManagerPropertyHartError("SensorTrimUpperLimit02", err, false);
                return this._iSensor_Trim_Upper_Limit_02.Value;
            }
        }

        /// <summary>
        /// 传感器校正下限值范围
        /// </summary>
        public float SensorTrimLowerLimitRange
        {
            get
            {
                // Item code 240 returns the lower end of the trim range that GetTrimInfo uses for
                // matched sensor pairs.
                HartError err = this.ReadSensorTrimInfo(240);
                this.ManagerPropertyHartError("SensorTrimUpperLimit02", err, false);
                return this._iSensor_Trim_Lower_Limit_Range.Value;
            }
        }

        /// <summary>
        /// Exposes the cached range object directly; the setter swaps the whole object, and later
        /// 156 replies with code 240 write into whichever object is held.
        /// </summary>
        public virtual HValueStatus<float> iSensor_Trim_Lower_Limit_Range
        {
            get { return _iSensor_Trim_Lower_Limit_Range; }
            set { _iSensor_Trim_Lower_Limit_Range = value; }
        }

        /// <summary>
        /// 传感器校正上限值范围
        /// </summary>
        public float SensorTrimUpperLimitRange
        {
            get
            {
                // Item code 250 returns the upper end of the same range.
                HartError err = this.ReadSensorTrimInfo(250);
                this.ManagerPropertyHartError("SensorTrimUpperLimit02", err, false);
                return this._iSensor_Trim_Upper_Limit_Range.Value;
            }
        }

        public virtual HValueStatus<float> iSensor_Trim_Upper_Limit_Range
        {
            get { return _iSensor_Trim_Upper_Limit_Range; }
            set { _iSensor_Trim_Upper_Limit_Range = value; }
        }

        /// <summary>
        /// 1通道的单点校正值读取和写入的结果值一样
        /// </summary>
        public override float SensorTrimSinglePoint01
        {
            // Always re-reads code 252; WriteSensorSingleTrimPoint falls back to this getter when
            // the cached trim is not Good.
            get
            {
                HartError err = this.ReadSensorTrimInfo(252);
                this.ManagerPropertyHartError("SensorTrimSinglePoint01", err, false);
                return this._iSensor_Trim_Single_Point_01.Value;
            }
            // The value set is the reading the sensor should show, not the trim itself;
            // WriteSensorSingleTrimPoint turns it into a correction.
            set
            {
                HartError err = this.WriteSensorSingleTrimPoint(1, value);
                this.ManagerPropertyHartError("SensorTrimSinglePoint01", err, true);
            }
        }

        /// <summary>
        /// 2通道的单点校正值读取和写入的结果值一样
        /// </summary>
        public override float SensorTrimSinglePoint02
        {
            get
            {
                // Code 254 fetches channel 2's single-point trim.
                HartError err = this.ReadSensorTrimInfo(254);
                this.ManagerPropertyHartError("SensorTrimSinglePoint02", err, false);
                return this._iSensor_Trim_Single_Point_02.Value;
            }
            set
            {
                HartError err = this.WriteSensorSingleTrimPoint(2, value);
                this.ManagerPropertyHartError("SensorTrimSinglePoint02", err, true);
            }
        }

        /// <summary>
        /// 设置上限校正点
        /// </summary>
        public override float SensorUpperTrimPoint01
        {
            // Write-only: sends command 133 with channel code 10 and the cached PV unit.
            set
            {
                HartError err = this.WriteSensorUpperTrimPoint(1, value);
                this.ManagerPropertyHartError("SensorUpperTrimPoint01", err, true);
            }
        }

        public override float SensorUpperTrimPoint02
        {
            set
            {
                // Channel 2 goes out as code 20 in the same command 133 request.
                HartError err = this.WriteSensorUpperTrimPoint(2, value);
                this.ManagerPropertyHartError("SensorUpperTrimPoint02", err, true);
            }
        }

        /// <summary>
        /// 设置下限校正点
        /// </summary>
        public override float SensorLowerTrimPoint01
        {
            set
            {
                // Write-only: sends command 134 with channel code 10.
                HartError err = this.WriteSensorLowerTrimPoint(1, value);
                this.ManagerPropertyHartError("SensorLowerTrimPoint01", err, true);
            }
        }

        public override float SensorLowerTrimPoint02
        {
            set
            {
                // Channel 2 goes out as code 20 in command 134.
                HartError err = this.WriteSensorLowerTrimPoint(2, value);
                this.ManagerPropertyHartError("SensorLowerTrimPoint02", err, true);
            }
        }

        /// <summary>
        /// 恢复出厂默认值
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                // Any byte value triggers the same reset; the value itself is not sent.
                HartError err = this.ResetSensorTrim();
                this.ManagerPropertyHartError("SensorTrimRestore01", err, true);
            }
        }

        #endregion

        #endregion

        #region HART 命令(Command)

        /// <summary>
        /// 命令3
        /// 读传感器1,传感器2 的测量值
        /// </summary>
        private HartError ReadSensorValue()
        {
            // Command 3 with no request data; both sensor readings are set to Waiting before
            // sending.
            this._iSensor_Value_01.Status = HValueStatus.Waiting;
            this._iSensor_Value_02.Status = HValueStatus.Waiting;
            return this.SendCommand(0x03, new byte[0]);
        }

        /// <summary>
        /// 命令44
        /// 写传感器Sensor  PV 单位 ,一般PV,SV,TV使用相同的pv单位
        /// </summary>
        private HartError WriteSensorUnit(byte value)
        {
            // Command 44 takes the unit code as its only data byte.
            return this.SendCommand(0x2c, new byte[] { value }); //使用通用的命令
        }

        /// <summary>
        /// 命令 170
        /// 读传感器配置参数
        /// </summary>
        private HartError ReadSensorStaticConfig()
        {
            // All eight static-configuration fields are set to Waiting before command 170 is sent;
            // Command170_ParseData sets the ones it reads back to Good.
            this._iSensor_Type_01.Status = HValueStatus.Waiting;
            this._iSensor_Type_02.Status = HValueStatus.Waiting;
            this._iWire_01.Status = HValueStatus.Waiting;
            this._iSensor_2Wire_Offset_01.Status = HValueStatus.Waiting;
            this._iSensor_2Wire_Offset_02.Status = HValueStatus.Waiting;
            this._iCJC_Type_01.Status = HValueStatus.Waiting;
            this._iCJC_Fixed_Value_01.Status = HValueStatus.Waiting;
            this._iCJC_Unit_01.Status = HValueStatus.Waiting;
            return this.SendCommand(0xaa, new byte[0]);
        }

        /// <summary>
        /// 命令172
        /// 传感器配置
        /// </summary>
        private HartError WriteSensorClass(byte value)
        {
            // Item code 1 of command 172 carries the class byte produced by GetSensorClassValue.
            return this.SendCommand(0xac, new byte[] { 0x01, value });
        }

        /// <summary>
        /// Writes sensor 1 in three steps: its class (item 1), then the exact type (item 4), then
        /// the second-sensor connection again. Each step runs only if the previous one returned no
        /// error or just a warning, and 200 ms pauses separate them. Example: type 132 maps to
        /// Thermocouple, so that class byte goes first, then 132.
        /// </summary>
        private HartError WriteSensorType(byte type)
        {
            SensorClass orgCls = this.GetSensorClass(type);
            byte writeCls = this.GetSensorClassValue(orgCls);
            HartError err = this.WriteSensorClass(writeCls);
            System.Threading.Thread.Sleep(200);
            if (err.IsNoError || err.IsWarning)
            {
                this._iSensor_Type_01.Status = HValueStatus.Waiting;
                // With the type marked Waiting, SensorClassType01 reports UnknownSensor unless the
                // echo handled by Command172_ParseData (item 4) sets it Good again.
                err = this.SendCommand(0xac, new byte[] { 0x4, type });
                System.Threading.Thread.Sleep(200);
                if (err.IsNoError || err.IsWarning)
                {
                    //切换主传感器类型,会使次传感器重置为额定值
                    try
                    {
                        // A voltage input forces the connection to None; any other input rewrites
                        // the current connection, whose getter re-reads command 170 and whose
                        // setter runs WriteSensorConnectionType with its wiring, CJC and range
                        // updates.
                        if (this.SensorClassType01 == SensorClass.Voltage)
                        {
                            this.SensorType02 = (byte)SensorConnectionType.None;
                        }
                        else
                        {
                            this.SensorType02 = this.SensorType02;
                        }
                        System.Threading.Thread.Sleep(200);
                    }
                    catch (HartException hexp)
                    {
                        // A HartException raised by the property calls above becomes this method's
                        // returned error.
                        err = hexp.Error;
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// Sends the connection (item 2) and stops on an error that is not a warning. Otherwise it
        /// re-applies wiring and CJC type to fit the connection and writes the range back with
        /// command 35 (0x23), with 500 ms pauses between the steps. Property setters used here may
        /// throw HartException, which is caught and returned as the error.
        /// </summary>
        private HartError WriteSensorConnectionType(byte type)
        {
            this._iSensor_Type_02.Status = HValueStatus.Waiting;
            HartError err;
            //切换主传感器的连线方式,会使默认的上下限值发生突变
            try
            {
                float Temp_OldLower = 0, Temp_OldUpper = 0;
                err = this.SendCommand(0xac, new byte[] { 2, type });
                if (!err.IsNoError && !err.IsWarning)
                {
                    return err;
                }
                System.Threading.Thread.Sleep(500);
                // Non-resistive inputs always get a two-wire mode: differential when
                // _iSensor_Class_Type_02 is above zero, plain otherwise.
                if (this.SensorClassType01 != SensorClass.Resistance && this.SensorClassType01 != SensorClass.RTD)
                {
                    if (this._iSensor_Class_Type_02.Value > 0)
                    {
                        this.Wires01 = (byte)Wire.DifferentTwo;
                    }
                    else
                    {
                        this.Wires01 = (byte)Wire.Two;
                    }
                }
                else
                {
                    // Resistive inputs keep their current wiring unless a second sensor is
                    // present, which gives differential two-wire, or the wiring is differential
                    // two-wire with none present, which gives plain two-wire. The last branch
                    // reads command 170 and writes the same value back.
                    if (this._iSensor_Class_Type_02.Value > 0)
                    {
                        this.Wires01 = (byte)Wire.DifferentTwo;
                    }
                    else if (this._iSensor_Class_Type_02.Value == 0 && this.iWire_01.Value == (byte)Wire.DifferentTwo)
                    {
                        this.Wires01 = (byte)Wire.Two;
                    }
                    else
                    {
                        this.Wires01 = this.Wires01;
                    }
                }
                System.Threading.Thread.Sleep(500);
                // With a second sensor present, the external Pt100 CJC types 2 and 4 are replaced
                // by 1 (Internal), the same narrowing GetCJCTypeNames applies; otherwise the
                // current CJC type is read and written back.
                if ((this._iSensor_Class_Type_02.Value != 0) && (this._iCJC_Type_01.Value == 2 || this._iCJC_Type_01.Value == 4))
                {
                    this.CJCType01 = 1;
                }
                else
                {
                    this.CJCType01 = this.CJCType01;
                }

                System.Threading.Thread.Sleep(500);
                // The sensor limits are read from the device with true, and these values become
                // the range written below.
                this.ReadSensorLowerLimit(true, out Temp_OldLower);
                this.ReadSensorUpperLimit(true, out Temp_OldUpper);

                // Command 35 data is the PV unit code, then the upper value, then the lower value;
                // each float is reversed so its bytes go out most significant first on a
                // little-endian host, as HART sends floats.
                byte byte_Type = iPV_Unit_Code.Value;
                byte[] byte_LRV = System.BitConverter.GetBytes(Temp_OldLower);
                Array.Reverse(byte_LRV);

                byte[] byte_URV = System.BitConverter.GetBytes(Temp_OldUpper);
                Array.Reverse(byte_URV);

                List<byte> list = new List<byte>();
                list.Add(byte_Type);
                list.AddRange(byte_URV);
                list.AddRange(byte_LRV);

                err = SendCommand(0x23, list.ToArray());
            }
            catch (HartException hexp)
            {
                err = hexp.Error;
            }
            return err;
        }

        /// <summary>
        /// 三线制 四线制 两线制
        /// </summary>
        private HartError WriteSensorWires(byte type)
        {
            // Item code 3 carries the wiring code, for example 5 for differential two-wire.
            this._iWire_01.Status = HValueStatus.Waiting;
            return this.SendCommand(0xac, new byte[] { 3, type });
        }

        /// <summary>
        /// 命令14
        /// 读传感器的限量,单位，最小跨度 
        /// </summary>
        private HartError ReadSensorInfo()
        {
            // Command 14 with no data; the three limit fields are set to Waiting before it is
            // sent.
            this._iSensor_Lower_Limit_01.Status = HValueStatus.Waiting;
            this._iSensor_Upper_Limit_01.Status = HValueStatus.Waiting;
            this._iSensor_Min_Span_01.Status = HValueStatus.Waiting;
            return this.SendCommand(0x0e, new byte[0]);
        }

        /// <summary>
        /// 写传感器 的 2,3线制修正值
        /// </summary>
        private HartError WriteSensor2WireOffset(int sensorNo, float value)
        {
            // Sensor 1 uses item code 6 and sensor 2 item code 7, each followed by the four-byte
            // float in reversed byte order. Any other sensor number sends nothing and returns
            // NoError.
            if (sensorNo == 1)
            {
                List<byte> cmdData = new List<byte>();
                byte[] values = BitConverter.GetBytes(value);
                Array.Reverse(values);
                cmdData.Add(6);
                cmdData.AddRange(values);
                this._iSensor_2Wire_Offset_01.Status = HValueStatus.Waiting;
                return SendCommand(0xac, cmdData.ToArray());
            }
            else if (sensorNo == 2)
            {
                List<byte> cmdData = new List<byte>();
                byte[] values = BitConverter.GetBytes(value);
                Array.Reverse(values);
                cmdData.Add(7);
                cmdData.AddRange(values);
                this._iSensor_2Wire_Offset_01.Status = HValueStatus.Waiting;
                return SendCommand(0xac, cmdData.ToArray());
            }
            return HartError.NoError;
        }

        /// <summary>
        /// 写冷端CJC 的类型
        /// </summary>
        private HartError WriteCJCType(byte value)
        {
            // Item 8 carries the CJC type byte, one of supportCJCTypes' keys.
            this._iCJC_Type_01.Status = HValueStatus.Waiting;
            return this.SendCommand(0xac, new byte[] { 8, value });
        }

        /// <summary>
        /// 写冷端CJC 的 当CJC类型为固定值时设置具体值
        /// </summary>
        private HartError WriteCJCValue(float value)
        {
            // Item 9 is followed by the fixed value as a four-byte float in reversed byte order.
            this._iCJC_Fixed_Value_01.Status = HValueStatus.Waiting;
            byte[] values = BitConverter.GetBytes(value);
            Array.Reverse(values);
            List<byte> list = new List<byte>();
            list.Add(9);
            list.AddRange(values);

            return this.SendCommand(0xac, list.ToArray());
        }
        /// <summary>
        /// 写冷端CJC 的 当CJC类型为固定值时 设置固定值的单位
        /// </summary>
        private HartError WriteCJCUnit(byte unit)
        {
            // Item 10 (0x0a) carries the unit byte of the fixed value.
            this._iCJC_Unit_01.Status = HValueStatus.Waiting;
            return this.SendCommand(0xac, new byte[] { 0x0a, unit });
        }


        /// <summary>
        /// 命令156
        /// 读校正相关参数
        /// </summary>
        /// <param name="transactionNo">读取内容</param>
        private HartError ReadSensorTrimInfo(int transactionNo)
        {
            // Each known code marks its field Waiting and sends command 156 with the code as the
            // only data byte; Command156_ParseData then stores the returned float. An unknown code
            // sends nothing and returns NoError.
            HartError error = HartError.NoError;
            switch (transactionNo)
            {
                case 200:
                    this._iSensor_Trim_Lower_Limit_01.Status = HValueStatus.Waiting;
                    error = this.SendCommand(0x9c, new byte[] { 200 });// 传感器校正下限(第1通道)  
                    break;
                case 210:
                    this._iSensor_Trim_Upper_Limit_01.Status = HValueStatus.Waiting;
                    error = this.SendCommand(0x9c, new byte[] { 210 });//传感器校正上限(第1通道)  
                    break;
                case 220:
                    this._iSensor_Trim_Lower_Limit_02.Status = HValueStatus.Waiting;
                    error = this.SendCommand(0x9c, new byte[] { 220 });//传感器校正下限(第2通道)  
                    break;
                case 230:
                    this._iSensor_Trim_Upper_Limit_02.Status = HValueStatus.Waiting;
                    error = this.SendCommand(0x9c, new byte[] { 230 });//传感器校正上限(第2通道)  
                    break;
                case 240:
                    this._iSensor_Trim_Lower_Limit_Range.Status = HValueStatus.Waiting;
                    error = this.SendCommand(0x9c, new byte[] { 240 });//传感器校正下限值范围  
                    break;
                case 250:
                    this._iSensor_Trim_Upper_Limit_Range.Status = HValueStatus.Waiting;
                    error = this.SendCommand(0x9c, new byte[] { 250 });//传感器校正上限值范围  
                    break;
                case 252:
                    this._iSensor_Trim_Single_Point_01.Status = HValueStatus.Waiting;
                    error = this.SendCommand(0x9c, new byte[] { 252 });
                    break;
                case 254:
                    this._iSensor_Trim_Single_Point_02.Status = HValueStatus.Waiting;
                    error = this.SendCommand(0x9c, new byte[] { 254 });
                    break;
                default:
                    break;
            }
            return error;
        }

        /// <summary>
        /// 命令133
        /// 校正上限设定值
        /// </summary>
        private HartError WriteSensorUpperTrimPoint(int sensorNo, float value)
        {
            // Channel 1 uses code 10 and channel 2 code 20, while any other number sends code 0.
            // The data is the code, the cached PV unit (not re-read here), then the float in
            // reversed byte order.
            byte unit = this.iPV_Unit_Code.Value;
            byte type = 0;
            if (sensorNo == 1)
            {
                type = 10;
            }
            else if (sensorNo == 2)
            {
                type = 20;
            }
            byte[] val = BitConverter.GetBytes(value);
            Array.Reverse(val);
            List<byte> cmdData = new List<byte>();
            cmdData.Add(type);
            cmdData.Add(unit);
            cmdData.AddRange(val);
            return this.SendCommand(0x85, cmdData.ToArray());
        }

        /// <summary>
        /// 命令134
        /// 校正下限设定值
        /// </summary>
        private HartError WriteSensorLowerTrimPoint(int sensorNo, float value)
        {
            // Uses the same layout as the upper trim point but is sent as command 134.
            byte unit = this.iPV_Unit_Code.Value;
            byte type = 0;
            if (sensorNo == 1)
            {
                type = 10;
            }
            else if (sensorNo == 2)
            {
                type = 20;
            }
            byte[] val = BitConverter.GetBytes(value);
            Array.Reverse(val);
            List<byte> cmdData = new List<byte>();
            cmdData.Add(type);
            cmdData.Add(unit);
            cmdData.AddRange(val);
            return this.SendCommand(0x86, cmdData.ToArray());
        }

        /// <summary>
        /// 命令180 
        /// 单点校正
        /// </summary>
        private HartError WriteSensorSingleTrimPoint(int sensorNo, float value)
        {
            // Turns a desired reading into a new single-point trim: the new trim is the old trim
            // plus the desired reading minus the present reading. Example: old trim 0.5, present
            // reading 99.2 and desired 100 give 0.5 + 100 - 99.2 = 1.3. Both channels' trims go
            // out together, so the other channel's current trim is re-sent unchanged.
            HartError err = HartError.NoError;
            try
            {
                // Reads the unit and both live readings first; these getters talk to the device,
                // and a HartException from them becomes the returned error in the catch.
                byte unit = this.SensorUnit01;
                float Temp_Value01 = this.SensorValue01;
                float Temp_Value02 = this.SensorValue02;

                float Trim_Val_01 = float.NaN;
                float Trim_Val_02 = float.NaN;

                //先获取当前的校正值
                if (this._iSensor_Trim_Single_Point_01.IsGood)
                {
                    Trim_Val_01 = this._iSensor_Trim_Single_Point_01.Value;
                }
                else
                {
                    // The getter sends command 156 with code 252 and returns the value parsed
                    // from the reply.
                    Trim_Val_01 = this.SensorTrimSinglePoint01;
                }
                if (this._iSensor_Trim_Single_Point_02.IsGood)
                {
                    Trim_Val_02 = this._iSensor_Trim_Single_Point_02.Value;
                }
                else
                {
                    Trim_Val_02 = this.SensorTrimSinglePoint02;
                }


                if (sensorNo == 1)
                {
                    // Only the selected channel's trim changes; an unknown sensor number re-sends
                    // both trims unchanged.
                    Trim_Val_01 = Trim_Val_01 + value - Temp_Value01;
                }
                else if (sensorNo == 2)
                {
                    Trim_Val_02 = Trim_Val_02 + value - Temp_Value02;
                }

                // The request is the unit byte, the channel 1 trim and then the channel 2 trim,
                // matching the offsets Command180_ParseData reads back.
                List<byte> cmdData = new List<byte>();
                byte[] val01 = BitConverter.GetBytes(Trim_Val_01);
                Array.Reverse(val01);
                byte[] val02 = BitConverter.GetBytes(Trim_Val_02);
                Array.Reverse(val02);
                cmdData.Add(unit);
                cmdData.AddRange(val01);
                cmdData.AddRange(val02);
                err = this.SendCommand(0xb4, cmdData.ToArray());
                return err;
            }
            catch (HartException hexp)
            {
                err = hexp.Error;
            }
            return err;
        }

        /// <summary>
        /// 命令140
        /// 恢复传感器出厂的校准功能,配置信息保留
        /// </summary>
        private HartError ResetSensorTrim()
        {
            // Command 140 is sent with a single zero byte.
            return this.SendCommand(0x8c, new byte[] { 0x00 });
        }

        #endregion

        #region HART 枚举信息

        /// <summary>
        /// 取得传感器类型对应的传感器类型值。
        /// </summary>
        protected byte GetSensorClassValue(SensorClass sensorClass)
        {
            // Maps a class to the byte written with item code 1; UnknownSensor and any other value
            // map to 250.
            switch (sensorClass)
            {
                case SensorClass.Resistance:
                    return (byte)SensorClass.Resistance;
                case SensorClass.RTD:
                    return (byte)SensorClass.RTD;
                case SensorClass.Thermocouple:
                    return (byte)SensorClass.Thermocouple;
                case SensorClass.Voltage:
                    return (byte)SensorClass.Voltage;
                case SensorClass.UnknownSensor:
                default:
                    return 250;
            }
        }

        /// <summary>
        /// 取得传感器类型值对应的传感器类型。
        /// </summary>
        protected SensorClass GetSensorClass(byte sensorType)
        {
            // Codes missing from supportSensors return UnknownSensor at once, so the range checks
            // below only ever see listed codes.
            if (!this.supportSensors.ContainsKey(sensorType))
            {
                return SensorClass.UnknownSensor;
            }

            // Example: 6 gives Resistance, 199 gives Voltage, 140 gives Thermocouple and 5 gives
            // RTD.
            if (sensorType == 0 || sensorType == 6)//Ohm
            {
                return SensorClass.Resistance;
            }
            else if (sensorType == 128 || sensorType == 199)//mV
            {
                return SensorClass.Voltage;
            }
            else if ((sensorType >= 129 && sensorType <= 137) || (sensorType >= 140 && sensorType <= 142))//TC
            {
                return SensorClass.Thermocouple;
            }
            else if ((sensorType == 1) //pt100, iec751
              || (sensorType == 2)//pt100, jisc1604
              || (sensorType == 5)) //ni100, diniec751
            {
                return SensorClass.RTD;
            }

            return SensorClass.UnknownSensor;
        }

        /// <summary>
        /// Any non-zero connection gives sensor 2 the same class as sensor 1, except voltage, which
        /// yields UnknownSensor. A thermocouple with no second sensor counts as having an RTD
        /// second channel when the CJC is external Pt100 (2 or 4), which GetTrimInfo treats as the
        /// thermocouple-with-RTD case.
        /// </summary>
        protected SensorClass GetSensorClass02(SensorClass class01, byte type02)
        {
            if (class01 == SensorClass.Resistance && type02 != 0)
            {
                return SensorClass.Resistance;
            }
            else if (class01 == SensorClass.RTD && type02 != 0)
            {
                return SensorClass.RTD;
            }
            else if (class01 == SensorClass.Thermocouple && type02 != 0)
            {
                return SensorClass.Thermocouple;
            }
            else if (class01 == SensorClass.Thermocouple && type02 == 0)
            {
                //如果主传感器是热电偶,次传感器当类型是None的时候,冷端类型必须是(RTD2Wire, RTD3Wire)的模式
                if (this._iCJC_Type_01.Value == 2 || this._iCJC_Type_01.Value == 4)
                {
                    return SensorClass.RTD;
                }
                return SensorClass.UnknownSensor;
            }
            return SensorClass.UnknownSensor;
        }

        /// <summary>
        /// The sensor number picks the table, and a code missing from that table falls back to the
        /// base class.
        /// </summary>
        public override string GetSensorName(int sensorNo, byte value)
        {
            if (sensorNo == 1 && this.supportSensors.ContainsKey(value))
                return this.supportSensors[value];
            if (sensorNo == 2 && this.supportSensors02.ContainsKey(value))
                return this.supportSensors02[value];
            return base.GetSensorName(sensorNo, value);
        }

        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            if (sensorNo == 1)
            {
                return this.supportSensors;
            }
            else if (sensorNo == 2)
            {
                // A voltage sensor 1 allows only the None connection, so a new dictionary with
                // that single entry is returned.
                if (this.SensorClassType01 == SensorClass.Voltage)
                {
                    Dictionary<byte, string> settings = new Dictionary<byte, string>();
                    settings.Add(0, this.supportSensors02[0]);
                    return settings;
                }
                return this.supportSensors02;
            }
            // Other sensor numbers get an empty dictionary.
            return new Dictionary<byte, string>();
        }

        /// <summary>
        /// Codes outside supportWires1 fall back to the base class name.
        /// </summary>
        public override string GetWiresName(byte value)
        {
            if (this.supportWires1.ContainsKey(value))
            {
                return this.supportWires1[value];
            }
            return base.GetWiresName(value);
        }

        /// <summary>
        /// The choices depend on the cached connection without reading it: with a second sensor
        /// only differential two-wire is offered, otherwise 2-, 3- or 4-wire.
        /// </summary>
        public override Dictionary<byte, string> GetWiresNames()
        {
            if (iSensor_Type_02.Value != 0)
            {
                Dictionary<byte, string> wires = new Dictionary<byte, string>();
                wires.Add(5, this.supportWires1[5]);
                return wires;
            }

            {
                Dictionary<byte, string> wires = new Dictionary<byte, string>();
                wires.Add(2, this.supportWires1[2]);
                wires.Add(3, this.supportWires1[3]);
                wires.Add(4, this.supportWires1[4]);
                return wires;
            }
        }

        /// <summary>
        /// Only two-wire choices: differential with a second sensor, plain two-wire without one.
        /// </summary>
        public override Dictionary<byte, string> Get2WireName()
        {
            if (iSensor_Type_02.Value != 0)
            {
                Dictionary<byte, string> wires = new Dictionary<byte, string>();
                wires.Add(5, this.supportWires1[5]);
                return wires;
            }

            {
                Dictionary<byte, string> wires = new Dictionary<byte, string>();
                wires.Add(2, this.supportWires1[2]);
                return wires;
            }
        }

        /// <summary>
        /// RTD inputs offer only °C and °F.
        /// </summary>
        public override Dictionary<byte, string> GetSensorRTDUnitNames()
        {
            Dictionary<byte, string> unitCodes = new Dictionary<byte, string>();
            unitCodes.Add(32, "°C");
            unitCodes.Add(33, "°F");
            return unitCodes;
        }

        /// <summary>
        /// Thermocouple inputs offer the same two units.
        /// </summary>
        public override Dictionary<byte, string> GetSensorTCUnitNames()
        {
            Dictionary<byte, string> unitCodes = new Dictionary<byte, string>();
            unitCodes.Add(32, "°C");
            unitCodes.Add(33, "°F");
            return unitCodes;
        }

        /// <summary>
        /// sensorNo plays no part in the lookup, and the fallback always asks the base class for
        /// sensor 1.
        /// </summary>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            if (this.supportCJCTypes.ContainsKey(value))
            {
                return this.supportCJCTypes[value];
            }
            return base.GetCJCTypeName(1, value);
        }

        /// <summary>
        /// With a second sensor connected, the external Pt100 types 2 and 4 are left out, leaving
        /// None, Internal and Fixed Value.
        /// </summary>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            if (base.iSensor_Type_02.Value == 0)
            {
                return this.supportCJCTypes;
            }
            else
            {
                Dictionary<byte, string> types = new Dictionary<byte, string>();
                types.Add(0, this.supportCJCTypes[0]);
                types.Add(1, this.supportCJCTypes[1]);
                types.Add(3, this.supportCJCTypes[3]);
                return types;
            }
        }

        /// <summary>
        /// 特定温度变送器CJC的单位
        /// </summary>
        public override Dictionary<byte, string> GetCJCUnitNames()
        {
            // Keys 50 and 51 are labelled with the °C and °F text stored under supportUnits codes
            // 32 and 33.
            Dictionary<byte, string> cjcs = new Dictionary<byte, string>();
            cjcs.Add(50, this.supportUnits[32]);
            cjcs.Add(51, this.supportUnits[33]);
            return cjcs;
        }

        /// <summary>
        /// 特定温度变送器CJC的单位
        /// </summary>
        public override string GetCJCUnitName(byte value)
        {
            // Looks the code up in supportUnits and falls back to the base class.
            if (this.supportUnits.ContainsKey(value))
            {
                return this.supportUnits[value];
            }
            return base.GetCJCUnitName(value);
        }
        #endregion

        #region 组表(Group List)
        /// <summary>
        /// No parameters are listed for a one-time read.
        /// </summary>
        public override List<string> GetOnceParams()
        {
            return new List<string>();
        }
        #endregion

        /// <summary>
        /// Works out the input windows for a two-point trim on one channel from a lower and an
        /// upper limit and returns them as strings in trimInfo. The limits come from the device
        /// trim range (command 156 codes 240 and 250) for matched class pairs, or from the sensor
        /// limits otherwise, and a margin of 5% of the span is applied on both sides of each end.
        /// It returns true when the windows were computed; NaN limits leave trimInfo null and
        /// return false.
        /// </summary>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            // The base call's trimInfo is replaced by null on the next lines; lrv and urv keep
            // what the base set.
            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);
            bool digitalTrim = false;
            trimInfo = null;
            HartError error = HartError.NoError;
            float LSL = float.NaN, LSU = float.NaN, USL = float.NaN, USU = float.NaN;
            float ILRL = float.NaN, ILRU = float.NaN, IURL = float.NaN, IURU = float.NaN;
            float RD = float.NaN;
            byte org1 = 0, org2 = 0;
            try
            {
                //保存原始模式
                org1 = this.SensorType01;
                org2 = this.SensorType02;

                System.Threading.Thread.Sleep(200);
                // An extra command 170 runs only if the class-type or CJC fields are still not
                // Good after those reads.
                if (!this._iSensor_Class_Type_01.IsGood || !this._iSensor_Class_Type_02.IsGood || !this._iCJC_Type_01.IsGood)
                {
                    this.ReadSensorStaticConfig();
                }

                SensorClass class1 = this.SensorClassType01;
                SensorClass class2 = this.SensorClassType02;

                DRADETO.FieldBus.HARTDD.Parser.Common.Param LL = base.FindParam("SensorLowerLimit");
                DRADETO.FieldBus.HARTDD.Parser.Common.Param UL = base.FindParam("SensorUpperLimit");

                if (sensorNo == 1)
                {
                    // Matched class pairs use the device trim range; any other combination,
                    // including a thermocouple with RTD, uses the sensor limits.
                    if ((class1 == SensorClass.Resistance && class2 == SensorClass.Resistance)
                     || (class1 == SensorClass.RTD && class2 == SensorClass.RTD)
                     || (class1 == SensorClass.Thermocouple && class2 == SensorClass.Thermocouple))
                    {
                        LSL = this.SensorTrimLowerLimitRange;
                        USU = this.SensorTrimUpperLimitRange;
                    }
                    else if (class1 == SensorClass.Thermocouple && class2 == SensorClass.RTD)
                    {
                        this.ReadSensorLowerLimit(true, out LSL);
                        this.ReadSensorUpperLimit(true, out USU);
                    }
                    else
                    {
                        this.ReadSensorLowerLimit(true, out LSL);
                        this.ReadSensorUpperLimit(true, out USU);
                    }

                    // Example: LSL -200 and USU 850 give a span of 1050 and a margin of 52.5, so
                    // IURL is -252.5, LSU -147.5, USL 797.5 and IURU 902.5.
                    ILRL = ILRU = System.Math.Abs((USU - LSL) * 0.05f);
                    if (!float.IsNaN(LSL) && !float.IsNaN(ILRL) && !float.IsNaN(USU) && !float.IsNaN(ILRU))
                    {
                        IURL = LSL - ILRL;
                        LSU = LSL + ILRU;
                        USL = USU - ILRL;
                        IURU = USU + ILRU;
                    }
                }
                else if (sensorNo == 2)
                {
                    // Channel 2 uses the trim range for matched pairs and for thermocouple with
                    // RTD, and returns false for an unknown second class. Any other combination
                    // leaves both limits NaN, so no windows are computed.
                    if ((class1 == SensorClass.Resistance && class2 == SensorClass.Resistance)
                     || (class1 == SensorClass.RTD && class2 == SensorClass.RTD)
                     || (class1 == SensorClass.Thermocouple && class2 == SensorClass.Thermocouple))
                    {
                        LSL = this.SensorTrimLowerLimitRange;
                        USU = this.SensorTrimUpperLimitRange;
                    }
                    else if (class1 == SensorClass.Thermocouple && class2 == SensorClass.RTD)
                    {
                        LSL = this.SensorTrimLowerLimitRange;
                        USU = this.SensorTrimUpperLimitRange;
                    }
                    else if (class2 == SensorClass.UnknownSensor)
                    {
                        return false;
                    }

                    ILRL = ILRU = System.Math.Abs((USU - LSL) * 0.05f);
                    if (!float.IsNaN(LSL) && !float.IsNaN(ILRL) && !float.IsNaN(USU) && !float.IsNaN(ILRU))
                    {
                        IURL = LSL - ILRL;
                        LSU = LSL + ILRU;
                        USL = USU - ILRL;
                        IURU = USU + ILRU;
                    }
                }

                // trimInfo holds IURL, LSU, USL and IURU in that order, then an empty string.
                if (!float.IsNaN(IURL) && !float.IsNaN(IURU))
                {
                    digitalTrim = true;
                    trimInfo = new string[] { IURL.ToString(), 
                        LSU.ToString(), 
                        USL.ToString(), 
                        IURU.ToString(),
                        string.Empty};
                }
            }
            catch (Exception)
            {
                // Any exception, including a HartException from a getter, returns true with
                // trimInfo as it stood when the exception was thrown.
                digitalTrim = true;
            }

            return digitalTrim;
        }
    }
}
