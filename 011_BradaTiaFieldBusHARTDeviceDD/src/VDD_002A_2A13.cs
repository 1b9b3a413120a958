/*
 * Acts as the device-specific HART driver for a two-input temperature transmitter. The constructor
 * fills lookup tables that map device codes to display names, then registers reply parsers under
 * the same command numbers that the read and write helpers pass to SendCommand. Each helper first
 * marks the cached HValueStatus fields it touches as Invalid and then sends its command. The
 * matching parser writes the reply bytes back into those fields with UpdateSucceed, and the
 * property getters return the cached Value afterwards. Setters go through multi-step write
 * sequences, mostly command 0xac with a transaction number, and report errors through
 * ManagerPropertyHartError. GetTrimInfo combines these reads into lower and upper trim windows for
 * a sensor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.FieldBus.HART;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// Smart Temperature Transmitter Model：STT3000 Device <p/>
    /// </summary>
    public class VDD_002A_2A13 : HartTemperatureTransmitterDevice
    {
        /// <summary>
        /// sensor lower range limit
        /// </summary>
        private HValueStatus<float> _iSensor_Trim_Lower_Limit_Range = new HValueStatus<float>();

        /// <summary>
        /// sensor upper range limit
        /// </summary>
        private HValueStatus<float> _iSensor_Trim_Upper_Limit_Range = new HValueStatus<float>();

        /// <summary>
        /// Maps each sensor 1 type code to its display name. GetSensorClass classifies a code only
        /// if it is a key here, so a code missing from this table always maps to
        /// SensorClass.RESERVED. GetSensorName and GetSensorNames(1) also read it.
        /// </summary>
        Dictionary<byte, string> supportSensors;
        /// <summary>
        /// 输入模块1的传感器
        /// </summary>       
        Dictionary<byte, string> supportSensors02;
        /// <summary>
        /// 输入模块1支持的连线制
        /// </summary>
        Dictionary<byte, string> supportWires1;
        /// <summary>
        /// 支持的冷端补偿类型
        /// </summary>
        Dictionary<byte, string> supportCJCTypes;

        /// <summary>
        /// Fills the lookup tables before registering the parsers. Assigning through the indexer
        /// replaces any parser the base class already stored under the same command number.
        /// </summary>
        public VDD_002A_2A13(Hart hart,UniqueIdentifier uniqIdentifier):base(hart, uniqIdentifier)
        {                  
            // GetSensorClass groups these codes into classes. 0x00 and 0x06 become
            // TEMPERATURE_RESISTANCE, 0x01, 0x02 and 0x05 become TEMPERATURE_RESISTANCE_2, 0x80
            // and 0xc7 become LINEAR_VOLTAGE, and 0x81–0x89 and 0x8C–0x8E become THERMOCOUPLE.
            supportSensors = new Dictionary<byte, string>()
                {
                { 0x00 , "0...390 Ohm" },
                { 0x06, "0...2200 Ohm" },
                { 0x01, "pt100, iec751" },
                { 0x02, "pt100, jisc1604" },
                { 0x05, "ni100, diniec751" },                
                { 0x80, "-10...70 mV" },
                { 0xc7, "-100...1100 mV"},
                { 0x81, "TC, type_B"},
                { 0x82, "TC, type_E"},
                { 0x83, "TC, type_J"},
                { 0x84, "TC, type_K"},
                { 0x85, "TC, type_N"},
                { 0x86, "TC, type_R"},
                { 0x87, "TC, type_S"},
                { 0x88, "TC, type_T"},
                { 0x89, "TC, type_L"},
                { 0x8C, "TC, type_U"},
                { 0x8D, "TC, type_C_W5"},
                { 0x8E, "TC, type_D_W3"}
            };

            // Only 0x00 keeps the second input unused. GetSensorNames(2) offers just that entry
            // when sensor 1 is a linear voltage input.
            supportSensors02 = new Dictionary<byte, string>()
                {
                    { 0x00,"None"},
                    {0x01, "Differential(S1-S2)"},
                    {0x02, "Differential(S2-S1)"},
                    {0x03, "Averaging"},
                };
            // The keys are the raw wire-count bytes sent with transaction 3 of command 0xac, so 2,
            // 3 and 4 are plain counts and 5 is the differential mode.
            supportWires1 = new Dictionary<byte, string>()
                {
                    { 2,"2Wire" },
                    { 3,"3Wire" },
                    { 4,"4Wire" },
                    { 5,"Diff 2Wire" }
                };
            // GetCJCTypeNames returns this whole table when there is no second sensor, and only
            // entries 0x00, 0x01 and 0x03 when there is one.
            supportCJCTypes = new Dictionary<byte, string>()
                {
                {0x00,"None"},
                { 0x01,"Internal"},
                {0x02, "Ext Pt100,2Wire"},
                {0x03, "Fixed Value"},
                {0x04, "Ext Pt100,3Wire"},
                };
            // supportUnits belongs to the base class and is only assigned here. The RTD and
            // thermocouple unit lists take only the 0x20 and 0x21 entries from it, while
            // GetCJCUnitName looks up all four keys.
            supportUnits = new Dictionary<byte, string>()
                {
                 { 0x20,"°C"},//32
                 {0x21,"°F"},//33
                 {0x24,"mV"},//36
                {0x25,"Ω"}//37
                };
            // Each key is the hex form of the number in the parser's name: 0xaa=170, 0xac=172,
            // 0x9c=156, 0xb4=180, 0x85=133, 0x86=134, 0x8c=140 and 0xb3=179.
            this.TemperatureSensorsCommandParsers[0xaa] = new CommandParserHandler(Command170_ParseData);
            this.TemperatureSensorsCommandParsers[0xac] = new CommandParserHandler(Command172_ParseData);
            this.TemperatureSensorsCommandParsers[0x9c] = new CommandParserHandler(Command156_ParseData);
            this.TemperatureSensorsCommandParsers[0xb4] = new CommandParserHandler(Command180_ParseData);
            this.TemperatureSensorsCommandParsers[0x85] = new CommandParserHandler(Command133_ParseData);
            this.TemperatureSensorsCommandParsers[0x86] = new CommandParserHandler(Command134_ParseData);
            this.TemperatureSensorsCommandParsers[0x8c] = new CommandParserHandler(Command140_ParseData);
            this.TemperatureSensorsCommandParsers[0xb3] = new CommandParserHandler(Command179_ParseData);
        }
        #region parser command170,172,156,180,133,134,140,179
        /// <summary>
        /// command170:SensorClass-type config
        /// </summary>
        /// <param name="rcvFrame"></param>
        private HartError Command170_ParseData(HartFrame rcvFrame)
        {
            // Command-170 replies have a fixed layout. Byte 1 is the sensor 2 type, byte 2 the
            // wiring, byte 3 the sensor 1 type, bytes 8–11 the 2-wire offset of sensor 1, byte 16
            // the CJC type, bytes 17–20 the CJC fixed value and byte 21 the CJC unit. An empty
            // reply skips all writes, so the fields stay Invalid as ReadSensorStaticConfig left
            // them.
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Type_02.Value = rcvFrame.Data[1];
                _iSensor_Type_02.Status = HValueStatus.UpdateSucceed;
                _iWire_01.Value = rcvFrame.Data[2];
                _iWire_01.Status = HValueStatus.UpdateSucceed;
                _iSensor_Type_01.Value = rcvFrame.Data[3];
                _iSensor_Type_01.Status = HValueStatus.UpdateSucceed;
                // Decodes four bytes starting at offset 8 as a float. Bytes 4–7 and 12–15 are not
                // read by this parser, and the second 2-wire offset is not part of this layout.
                _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
                _iSensor_2Wire_Offset_01.Status = HValueStatus.UpdateSucceed;
                _iCJC_Type_01.Value = rcvFrame.Data[16];
                _iCJC_Type_01.Status = HValueStatus.UpdateSucceed;
                _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 17);
                _iCJC_Fixed_Value_01.Status = HValueStatus.UpdateSucceed;
                _iCJC_Unit_01.Value = rcvFrame.Data[21];
                _iCJC_Unit_01.Status = HValueStatus.UpdateSucceed;
            }
            // Returns NoError whether or not any field was updated, so the status of each field is
            // the only sign that the read succeeded.
            return HartError.NoError;
        }
        /// <summary>
        /// command172:写Sensor配置的应答
        /// </summary>
        /// <param name="rcvFrame"></param>
        HartError Command172_ParseData(HartFrame rcvFrame)
        {
            // Command-172 replies echo the transaction number in byte 0 and the written value from
            // byte 1 onward. The switch copies that echo into the same cache field the write
            // helper invalidated. The cases match the transaction numbers used in this class: 1
            // class, 2 sensor 2 type, 3 wires, 4 sensor 1 type, 6 and 7 offsets, 8 CJC type, 9 CJC
            // value and 10 CJC unit.
            if (rcvFrame.DataCount > 0)
            {
                int subCode = rcvFrame.Data[0];//transaction No
                switch (subCode)
                {
                    // No field caches the sensor class. WriteSensorType follows this write with
                    // transaction 4, whose echo refreshes the sensor 1 type.
                    case 1: //SensorClass                                
                        break;//写传感器类型，60603换算关系会读返回报文 而读会导致该关系改变，所以要从新读取传感器类型               
                    case 2://Sensor 2 Type
                        // This echo makes _iSensor_Type_02 good again right after
                        // WriteSensorConnectionType invalidated it. That method then branches on
                        // this value.
                        _iSensor_Type_02.Value = rcvFrame.Data[1];
                        _iSensor_Type_02.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 3://Transmitter Wires   
                        _iWire_01.Value = rcvFrame.Data[1];
                        _iWire_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 4://Sensor 1 Type
                        _iSensor_Type_01.Value = rcvFrame.Data[1];
                        _iSensor_Type_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    // Reads the four-byte float that WriteSensor2WireOffset sent, starting right
                    // after the transaction byte.
                    case 6://2-Wire Sensor 1 Offset
                        _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        _iSensor_2Wire_Offset_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 7://2-Wire Sensor 2 Offset
                        // The only place in this class where the second 2-wire offset is marked
                        // good, because command 170 does not carry it.
                        _iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        _iSensor_2Wire_Offset_02.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 8://CJC Type
                        _iCJC_Type_01.Value = rcvFrame.Data[1];
                        _iCJC_Type_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 9://CJC Fixed Temperature
                        _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        _iCJC_Fixed_Value_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 0x0a://CJC unit
                        _iCJC_Unit_01.Value = rcvFrame.Data[1];
                        _iCJC_Unit_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    // Other transaction numbers, such as 5, are ignored and leave every cache
                    // untouched.
                    default:
                        break;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// command156，读setting的Sensor配置的应答
        /// </summary>
        /// <param name="rcvFrame"></param>
        HartError Command156_ParseData(HartFrame rcvFrame)
        {
            // Command-156 replies carry the transaction number in byte 0 and the float from offset
            // 2, so byte 1 is skipped. The cases match the numbers ReadSensorTrimInfo sends:
            // 0xc8=200, 0xd2=210, 0xdc=220, 0xe6=230, 0xf0=240, 0xfa=250, 0xfc=252 and 0xfe=254.
            if (rcvFrame.DataCount > 0)
            {
                int subCode = rcvFrame.Data[0];//transaction No
                switch (subCode)
                {
                    case 0xc8://Sensor 1 Trim Lower Limit                      
                        _iSensor_Trim_Lower_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_Lower_Limit_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 0xd2://Sensor 1 Trim Upper Limit
                        _iSensor_Trim_Upper_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_Upper_Limit_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 0xdc://Sensor 2 Trim Lower Limit   
                        _iSensor_Trim_Lower_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_Lower_Limit_02.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 0xe6://Sensor 2 Trim Upper Limit
                        _iSensor_Trim_Upper_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_Upper_Limit_02.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 0xf0://Trim Lower Limit Range
                        _iSensor_Trim_Lower_Limit_Range.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_Lower_Limit_Range.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 0xfa://Trim Upper Limit Range
                        _iSensor_Trim_Upper_Limit_Range.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_Upper_Limit_Range.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 0xfc://Sensor 1 Single Trim Point
                        _iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_Single_Point_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 0xfe://Sensor 2 Single Trim Point
                        _iSensor_Trim_Single_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_Single_Point_02.Status = HValueStatus.UpdateSucceed;
                        break;
                    // A transaction number not listed leaves every field unchanged, including the
                    // one ReadSensorTrimInfo invalidated, so that field stays Invalid.
                    default:
                        break;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Command-180 replies mirror the request built by WriteSensorSingleTrimPoint: a unit byte,
        /// then the sensor 1 float at offset 1 and the sensor 2 float at offset 5. Both
        /// single-point caches are refreshed by one reply.
        /// </summary>
        private HartError Command180_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                _iSensor_Trim_Single_Point_01.Status = HValueStatus.UpdateSucceed;
                _iSensor_Trim_Single_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data,5);
                _iSensor_Trim_Single_Point_02.Status = HValueStatus.UpdateSucceed;
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Command-133 replies echo the location code (10 for sensor 1, 20 for sensor 2) and a unit
        /// byte, then the float at offset 2. This matches the payload of WriteSensorUpperTrimPoint.
        /// </summary>
        private HartError Command133_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int subCode = rcvFrame.Data[0];//transaction No
                switch (subCode)
                {
                    case 10://Sensor 1                      
                        _iSensor_Upper_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Upper_Trim_Point_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 20://Sensor 2
                        _iSensor_Upper_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Upper_Trim_Point_02.Status = HValueStatus.UpdateSucceed;
                        break;                    
                    // A location code other than 10 or 20, such as the 0x00 that
                    // WriteSensorUpperTrimPoint sends for other sensor numbers, updates nothing.
                    default:
                        break;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Same layout as command 133, but the float goes to the lower trim point caches, matching
        /// WriteSensorLowerTrimPoint.
        /// </summary>
        private HartError Command134_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                int subCode = rcvFrame.Data[0];//transaction No
                switch (subCode)
                {
                    case 10://Sensor 1                      
                        _iSensor_Lower_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Lower_Trim_Point_01.Status = HValueStatus.UpdateSucceed;
                        break;
                    case 20://Sensor 2
                        _iSensor_Lower_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Lower_Trim_Point_02.Status = HValueStatus.UpdateSucceed;
                        break;                    
                    default:
                        break;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Accepts the reply to the trim reset that ResetSensorTrim sends without reading any data,
        /// so no cache changes after a reset.
        /// </summary>
        private HartError Command140_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }
        /// <summary>
        /// Accepts a command-179 reply without reading its data.
        /// </summary>
        private HartError Command179_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        #endregion
        #region 60603生成属性
        /// <summary>
        /// Device Retrim-Info Mode:The mode supported by retrim, including manualtrim,sensortrim,retrim and nothing
        /// </summary>
        public override TrimInfoMode DeviceTrimInfoMode
        {
            get
            {
                // Fixed for this device: manual trimming is the only mode reported.
                return TrimInfoMode.MANUAL_MODE;
            }
        }
        /// <summary>
        /// is the second sensor enable or not
        /// </summary>
        public override bool IsSecondSensorEnable { get { return true; } }
        /// <summary>
        /// Sensor 1's live reading comes from the secondary variable. Errors are passed to
        /// ManagerPropertyHartError and the value from ReadVolatileSV is returned either way.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                float value;
                HartError error = ReadVolatileSV(false, out value);
                ManagerPropertyHartError("SensorValue01", error);
                return value;
            }
        }
        /// <summary>
        /// Gets SensorMeasValue02.
        /// </summary>
        public override float SensorValue02
        {
            get
            {
                float value;
                // Sensor 2's live reading comes from the tertiary variable.
                HartError error = this.ReadVolatileTV(false, out value);
                ManagerPropertyHartError("SensorValue02", error);
                return value;
            }
        }
        /// <summary>
        /// Gets or sets SensorUnit01.
        /// </summary>
        public override byte SensorUnit01
        {
            set
            {
                // Writes go through WritePVUnit. Every setter in this class passes true as the
                // third argument of ManagerPropertyHartError, and every getter leaves it out.
                HartError err = WritePVUnit(value);
                ManagerPropertyHartError("SensorUnit01", err, true);
            }
            get
            {
                byte value;
                // Reads the SV unit code, the variable that SensorValue01 reads its value from.
                HartError error = base.ReadSVUnitCode(false, out value);
                ManagerPropertyHartError("SensorUnit01", error);
                return value;
            }
        }
        /// <summary>
        /// Gets SensorUnit02.
        /// </summary>
        public override byte SensorUnit02
        {
            get
            {
                byte value;
                // Reads the TV unit code, the variable that SensorValue02 reads its value from.
                HartError error = this.ReadTVUnitCode(false, out value);
                ManagerPropertyHartError("SensorUnit02", error);
                return value;
            }           
        }

        /// <summary>
        /// Sensor1的传感器类型
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                // Sends nothing. It classifies the cached sensor 1 type, so it returns RESERVED
                // until a command-170 reply or a transaction-4 echo has made that type good, and
                // also for codes missing from supportSensors.
                if (_iSensor_Type_01.IsGood)
                {
                    return GetSensorClass(_iSensor_Type_01.Value);
                }
                else
                {
                    return SensorClass.RESERVED;
                }   
            }
            // Empty setter: the class is always derived from the sensor type, and assignments are
            // ignored.
            protected set
            {
            }
        }
        /// <summary>
        /// Sensor2的传感器类型
        /// </summary>
        public override SensorClass SensorClassType02
        {
            get
            {
                // Both types must be good because GetSensorClass02 starts from sensor 1's class.
                // For a thermocouple with no second sensor it also reads the cached CJC type,
                // whose status is not checked here.
                if (_iSensor_Type_02.IsGood&&_iSensor_Type_01.IsGood)
                {
                    return GetSensorClass02(this.SensorClassType01, _iSensor_Type_02.Value);
                }
                else
                {
                    return SensorClass.RESERVED;
                }   
            }
            protected set
            {
            }
        }
        /// <summary>
        /// Sensor1 Type
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                // Every get sends command 170, which invalidates all eight configuration caches
                // first. If the read fails, the old Value is returned while its status stays
                // Invalid.
                HartError error = this.ReadSensorStaticConfig();
                ManagerPropertyHartError("SensorType01", error);
                return _iSensor_Type_01.Value;
            }
            set
            {
                // Goes through WriteSensorType, which writes the class and the type and then
                // re-applies the sensor 2 setting.
                HartError error = this.WriteSensorType(value);
                ManagerPropertyHartError("SensorType01", error, true);
            }
        }

        /// <summary>
        /// Sensor2 Type
        /// </summary>
        public override byte SensorType02
        {
            get
            {
                // Same full configuration reread as SensorType01, so reading both properties sends
                // command 170 twice.
                HartError error = this.ReadSensorStaticConfig();
                ManagerPropertyHartError("SensorType02", error);
                return _iSensor_Type_02.Value;
            }
            set
            {
                // Goes through WriteSensorConnectionType, which also adjusts wiring, CJC type and
                // the measuring range after changing the second input.
                HartError error = this.WriteSensorConnectionType(value);
                ManagerPropertyHartError("SensorType02", error, true);
            }
        }
        /// <summary>
        /// Transmitter Type01(01-02)
        /// </summary>
        public override byte Wires01
        {
            get
            {
                // Also rereads the whole configuration through command 170.
                // WriteSensorConnectionType relies on this when it assigns Wires01 to itself.
                HartError error = this.ReadSensorStaticConfig();
                ManagerPropertyHartError("Wires01", error);
                return _iWire_01.Value;
            }
            set
            {
                // Writes the wiring with transaction 3 of command 0xac.
                HartError error = this.WriteSensorWires(value);
                ManagerPropertyHartError("Wires01", error, true);
            }
        }
        /// <summary>
        /// Sensor damping
        /// </summary>
        public override float SensorDamping01
        {
            get
            {
                // Starts as NaN so a caller can tell that no value arrived if ReadDamping leaves
                // it unset.
                float value = float.NaN;
                HartError error = base.ReadDamping(false, out value);
                ManagerPropertyHartError("SensorDamping01", error);
                return value;
            }
            set
            {
                HartError error = WriteDamping(value);
                ManagerPropertyHartError("SensorDamping01", error, true);
            }
        }
        /// <summary>
        /// Sensor2wire offset 1 Value
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                // Unlike SensorType01, it reads the device only when the cache is not good, so a
                // value already confirmed by a command-172 echo is returned with no traffic.
                if (!_iSensor_2Wire_Offset_01.IsGood)
                {
                    HartError error = this.ReadSensorStaticConfig();
                    ManagerPropertyHartError("Sensor2WireOffset01", error);
                }
                return _iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                // Sensor number 1 selects transaction 6 inside WriteSensor2WireOffset.
                HartError error = WriteSensor2WireOffset(1, value);
                ManagerPropertyHartError("Sensor2WireOffset01", error, true);
            }
        }
        /// <summary>
        /// Sensor2wire offset 2 Value
        /// </summary>
        public override float Sensor2WireOffset02
        {
            get
            {
                // Command 170 does not fill this field, so after the reread its status stays
                // Invalid and the previous Value is returned. Only a transaction-7 echo marks it
                // good.
                if (!_iSensor_2Wire_Offset_02.IsGood)
                {
                    HartError error = this.ReadSensorStaticConfig();
                    ManagerPropertyHartError("Sensor2WireOffset02", error);
                }
                return _iSensor_2Wire_Offset_02.Value;
            }
            set
            {
                // Sensor number 2 selects transaction 7.
                HartError error = WriteSensor2WireOffset(2, value);
                ManagerPropertyHartError("Sensor2WireOffset02", error, true);
            }
        }
        /// <summary>
        /// 2线制补偿是否可用
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                // Enabled only for a resistance class with 2-wire or differential 2-wire
                // connection. For example, type 0x01 (pt100) with wires 3 gives false, and with
                // wires 2 gives true.
                if (_iSensor_Type_01.IsGood && _iWire_01.IsGood)
                {
                    return (SensorClassType01 == SensorClass.TEMPERATURE_RESISTANCE_2 || SensorClassType01 == SensorClass.TEMPERATURE_RESISTANCE) && (_iWire_01.Value == 2 || _iWire_01.Value == 5);
                }
                else
                {
                    return false;
                }               
            }
        }

        /// <summary>
        /// 2线制2补偿
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled02
        {
            get
            {
                // The double negation means "all three caches are good". A resistance sensor on
                // 2-wire or differential wiring is enabled exactly when a second sensor is
                // configured. Any other non-thermocouple class returns false here, and a
                // thermocouple falls through to the check below.
                if (!(!_iSensor_Type_01.IsGood || !_iWire_01.IsGood || !_iSensor_Type_02.IsGood))//STT3000 BUG:when switch differential wire,no response
                {
                    if ((SensorClassType01 == SensorClass.TEMPERATURE_RESISTANCE_2 || SensorClassType01 == SensorClass.TEMPERATURE_RESISTANCE) && (_iWire_01.Value == 5 || _iWire_01.Value == 2))//support diff 2 wire
                    {
                        return this._iSensor_Type_02.Value != 0;
                    }
                    else if (SensorClassType01 != SensorClass.THERMOCOUPLE)
                    {
                        return false;
                    }
                }

                // A thermocouple whose CJC is the external 2-wire Pt100 (0x02) and which has no
                // second sensor enables the second offset. For example, type 0x84 with CJC 0x02
                // and type 2 = 0x00 gives true. With CJC 0x04 it gives false.
                if (!(!_iSensor_Type_01.IsGood || !_iSensor_Type_02.IsGood || !_iCJC_Type_01.IsGood))
                {
                    return (SensorClassType01 == SensorClass.THERMOCOUPLE && this._iCJC_Type_01.Value == 0x02)
                        && this._iSensor_Type_02.Value == 0x00;

                }
                else//_iSensor_Class_Type_02==null||_iCJC_TYPE==null
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// IsCJCFix enable
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {            
            get
            {                
                // Compares the status directly rather than using IsGood. The fixed CJC value is
                // offered only when sensor 1 is a thermocouple.
                if (this._iSensor_Type_01.Status == HValueStatus.UpdateSucceed)
                {
                    return SensorClassType01 == SensorClass.THERMOCOUPLE;
                }
                else
                {
                    return false;
                }              
            }
        }
        /// <summary>
        /// CJCType01
        /// </summary>
        public override byte CJCType01
        {
            set
            {
                // Writes with transaction 8. The cached CJC type is invalidated until the echo or
                // a reread refreshes it.
                HartError error = WriteCJCType(value);
                ManagerPropertyHartError("CJCType01", error, true);
            }
            get
            {
                // Decides whether to reread from the status of the registered parameter named
                // "CJCType01", not from _iCJC_Type_01. A missing parameter also triggers a
                // command-170 read.
                Param p = FindParam("CJCType01");
                if (p == null || !p.IsGood)
                {
                    HartError error = this.ReadSensorStaticConfig();
                    ManagerPropertyHartError("CJCType01", error);
                }
                return _iCJC_Type_01.Value;
            }
        }
        /// <summary>
        /// Gets or sets CJC Fix Value 01.
        /// </summary>
        public override float CJCFixedValue01
        {
            set
            {
                // Transaction 9 with the float sent most-significant byte first, see
                // WriteCJCValue.
                HartError error = WriteCJCValue(value);
                ManagerPropertyHartError("CJCFixedValue01", error, true);
            }
            get
            {
                // Reads the device only when the cached fixed value is not good.
                if (!_iCJC_Fixed_Value_01.IsGood)
                {
                    HartError error = ReadSensorStaticConfig();
                    ManagerPropertyHartError("CJCFixedValue01", error);
                }
                return _iCJC_Fixed_Value_01.Value;
            }
        }
        /// <summary>
        /// Gets or sets CJC Unit 01.
        /// </summary>
        public override byte CJCUnit01
        {
            set
            {

                // Transaction 10 of command 0xac, see WriteCJCUnit.
                HartError error = WriteCJCUnit(value);
                ManagerPropertyHartError("CJCUnit01", error, true);
            }
            get
            {
                // Rereads based on the fixed-value status. The unit and the fixed value arrive in
                // the same command-170 reply.
                if (!_iCJC_Fixed_Value_01.IsGood)
                {
                    HartError error = ReadSensorStaticConfig();
                    ManagerPropertyHartError("CJCUnit01", error);
                }
                return _iCJC_Unit_01.Value;
            }
        }
        /// <summary>
        /// get/set SensorLowerRangeLimit01,refer to 53
        /// </summary>
        public override float SensorTrimLowerLimit01
        {
            get
            {
                HartError error;
                // Every get sends command 156 with transaction 0xc8 (200). If it fails, the old
                // value is returned with status Invalid.
                error = ReadSensorTrimInfo((int)0xc8);
                ManagerPropertyHartError("SensorTrimLowerLimit01", error);
                return _iSensor_Trim_Lower_Limit_01.Value;
            }
        }
        /// <summary>
        /// get/set SensorLowerRangeLimit02,refer to 53
        /// </summary>
        public override float SensorTrimLowerLimit02
        {
            get
            {
                HartError error;
                // Transaction 0xdc (220) for sensor 2's lower trim limit.
                error = this.ReadSensorTrimInfo((int)0xdc);
                ManagerPropertyHartError("SensorTrimLowerLimit02", error);
                return _iSensor_Trim_Lower_Limit_02.Value;
            }
        }
        /// <summary>
        /// get/set SensorUpperRangeLimit01,refer to 54
        /// </summary>
        public override float SensorTrimUpperLimit01
        {
            get
            {
                HartError error;
                // Transaction 0xd2 (210) for sensor 1's upper trim limit.
                error = this.ReadSensorTrimInfo((int)0xd2);
                ManagerPropertyHartError("SensorTrimUpperLimit01", error);
                return _iSensor_Trim_Upper_Limit_01.Value;
            }
        }
        /// <summary>
        /// get/set SensorUpperRangeLimit02,refer to 54
        /// </summary>
        public override float SensorTrimUpperLimit02
        {
            get
            {
                HartError error;
                // Transaction 0xe6 (230) for sensor 2's upper trim limit.
                error = ReadSensorTrimInfo((int)0xe6);
                ManagerPropertyHartError("SensorTrimUpperLimit02", error);
                return _iSensor_Trim_Upper_Limit_02.Value;
            }
        }

        /// <summary>
        /// get/set SensorLowerRangeLimit01,refer to 53
        /// </summary>
        public float SensorTrimLowerLimitRange
        {
            get
            {
                HartError error;
                // Transaction 0xf0 (240). GetTrimInfo takes this as the lower end of the trim
                // window whenever a resistance input is involved.
                error = ReadSensorTrimInfo((int)0xf0);
                ManagerPropertyHartError("SensorTrimUpperLimit02", error);
                return _iSensor_Trim_Lower_Limit_Range.Value;
            }
        }

        /// <summary>
        /// 调整值
        /// </summary>
        public virtual HValueStatus<float> iSensor_Trim_Lower_Limit_Range
        {
            // Exposes the HValueStatus object itself. Assigning a new object replaces the one
            // Command156_ParseData writes into, and the reference returned to a caller sees later
            // updates.
            set { _iSensor_Trim_Lower_Limit_Range = value; }
            get { return _iSensor_Trim_Lower_Limit_Range; }
        }
        /// <summary>
        /// get/set SensorUpperRangeLimit01,refer to 54
        /// </summary>
        public float SensorTrimUpperLimitRange
        {
            get
            {
                HartError error;
                // Transaction 0xfa (250), the upper end used by GetTrimInfo.
                error = ReadSensorTrimInfo((int)0xfa);
                ManagerPropertyHartError("SensorTrimUpperLimit02", error);
                return _iSensor_Trim_Upper_Limit_Range.Value;
            }
        }
        /// <summary>
        /// 量程
        /// </summary>
        public virtual HValueStatus<float> iSensor_Trim_Upper_Limit_Range
        {
            // Same object exposure as iSensor_Trim_Lower_Limit_Range.
            set { _iSensor_Trim_Upper_Limit_Range = value; }
            get { return _iSensor_Trim_Upper_Limit_Range; }
        }
        /// <summary>
        /// get/set SensorSinglePoint01,param 184
        /// </summary>
        public override float SensorTrimSinglePoint01
        {
            set
            {
                HartError error;
                // The written value is the target reading. WriteSensorSingleTrimPoint turns it
                // into a new offset from the live reading.
                error = WriteSensorSingleTrimPoint(1, value);

                ManagerPropertyHartError("SensorTrimSinglePoint01", error, true);
            }

            get
            {
                HartError error;
                // Transaction 0xfc (252) reads the current single-point offset of sensor 1.
                error = this.ReadSensorTrimInfo((int)0xfc);
                ManagerPropertyHartError("SensorTrimSinglePoint01", error);
                return _iSensor_Trim_Single_Point_01.Value;
            }
        }
        /// <summary>
        /// get/set SensorSinglePoint02,param 184
        /// </summary>
        public override float SensorTrimSinglePoint02
        {
            set
            {
                HartError error;
                // Target reading for sensor 2. Sensor 1's offset is sent again unchanged in the
                // same command.
                error = WriteSensorSingleTrimPoint(2, value);

                ManagerPropertyHartError("SensorTrimSinglePoint02", error, true);
            }

            get
            {
                HartError error;
                // Transaction 0xfe (254) for sensor 2's single-point offset.
                error = ReadSensorTrimInfo((int)0xfe);
                ManagerPropertyHartError("SensorTrimSinglePoint02", error);
                return _iSensor_Trim_Single_Point_02.Value;
            }
        }
        /// <summary>
        /// get/set SensorUpperTrimPoint01,refer to 137
        /// </summary>
        public override float SensorUpperTrimPoint01
        {
            set
            {
                HartError error;
                // Write-only property: command 133 with location code 10.
                error = WriteSensorUpperTrimPoint(1, value);
                ManagerPropertyHartError("SensorUpperTrimPoint01", error, true);
            }
        }

        /// <summary>
        /// get/set SensorUpperTrimPoint02,refer to 137
        /// </summary>
        public override float SensorUpperTrimPoint02
        {
            set
            {
                HartError error;
                // Location code 20 selects sensor 2 for the upper trim point.
                error = WriteSensorUpperTrimPoint(2, value);

                ManagerPropertyHartError("SensorUpperTrimPoint02", error, true);
            }
        }

        /// <summary>
        /// get/set SensorLowerTrimPoint01,refer to 138
        /// </summary>
        public override float SensorLowerTrimPoint01
        {
            set
            {
                HartError error;
                // Command 134 with location code 10.
                error = WriteSensorLowerTrimPoint(1, value);

                ManagerPropertyHartError("SensorLowerTrimPoint01", error, true);
            }
        }

        /// <summary>
        /// get/set SensorLowerTrimPoint02,refer to 138
        /// </summary>
        public override float SensorLowerTrimPoint02
        {
            set
            {
                HartError error;
                // Location code 20 for sensor 2's lower trim point.
                error = WriteSensorLowerTrimPoint(2, value);

                ManagerPropertyHartError("SensorLowerTrimPoint02", error, true);
            }
        }
        /// <summary>
        /// 把传感器调整值归零
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                HartError error;
                // The assigned byte is ignored. Any assignment sends command 140 with data byte
                // 0x01.
                error = ResetSensorTrim();
                ManagerPropertyHartError("SensorTrimRestore01", error, true);
            }
        }
        #endregion
        #region 读写
        /// <summary>
        /// 读取传感器数据
        /// </summary>
        HartError ReadSensorValue()
        {
            // Both live readings are invalidated before command 3 so that stale values do not look
            // current.
            this._iSensor_Value_01.Status = HValueStatus.Invalid;
            this._iSensor_Value_02.Status = HValueStatus.Invalid;
            return this.SendCommand(0x03);
        }
        HartError WriteSensorUnit(byte value)
        {
            // Command 0x2c (44) with the unit byte. The cached unit stays Invalid until something
            // refreshes it.
            this._iSensor_Unit_Code_01.Status = HValueStatus.Invalid;
            return this.SendCommand(0x2c,value);
        }
        /// <summary>
        /// 读取传感器设置参数，20121024 change to read cmd-170
        /// </summary>
        HartError ReadSensorStaticConfig()
        {
            // Invalidates exactly the fields that the command-170 parser writes, plus the second
            // 2-wire offset, which that parser does not write. Any IsGood check made while the
            // reply is pending sees them as not good.
            this._iSensor_Type_01.Status = HValueStatus.Invalid;
            this._iSensor_Type_02.Status = HValueStatus.Invalid;
            this._iWire_01.Status = HValueStatus.Invalid;
            this._iSensor_2Wire_Offset_01.Status = HValueStatus.Invalid;
            this._iSensor_2Wire_Offset_02.Status = HValueStatus.Invalid;
            _iCJC_Type_01.Status = HValueStatus.Invalid;
            _iCJC_Fixed_Value_01.Status = HValueStatus.Invalid;
            _iCJC_Unit_01.Status = HValueStatus.Invalid;
            return this.SendCommand(0xaa);
        }

        /// <summary>
        /// write Sensor Class Type
        /// </summary>
        HartError WriteSensorClass(byte value)
        {
            // Transaction 1 carries the class code from GetSensorClassValue. The parser keeps no
            // cache for it.
            return this.SendCommand(0xac, 1, value);
        }
        /// <summary>
        /// write Sensor1 Type
        /// </summary>
        HartError WriteSensorType(byte type)
        {
            // Derives the class from the new type and its class code first. For example, 0x84 (TC
            // type K) becomes THERMOCOUPLE, which becomes class code 0x03. A code missing from
            // supportSensors becomes RESERVED and is sent as 0xFA.
            SensorClass sensorClass = this.GetSensorClass(type);
            byte sensorClassValue = this.GetSensorClassValue(sensorClass);
            HartError error = WriteSensorClass(sensorClassValue);// write sensor class first
            // Waits 200 ms after each write before the next step. Warnings count as success, like
            // NoError.
            Thread.Sleep(200);
            if (error.IsNoError || error.IsWarning)
            {
                // Invalidated before transaction 4 is sent. The echo handled by
                // Command172_ParseData makes it good again, which SensorClassType01 relies on just
                // below.
                _iSensor_Type_01.Status = HValueStatus.Invalid;//need to reread
                error = this.SendCommand(0xac, 4, type);
                Thread.Sleep(200);
                if (error.IsNoError || error.IsWarning)
                {
                    try
                    {
                        //When type01  is RES or TC,clear type02 and then the transaction Device=error 0x10
                        if (this.SensorClassType01 == SensorClass.LINEAR_VOLTAGE)//mv type01 the tyep02 must be 0x00
                        {
                            this.SensorType02 = 0x00;
                        }
                        else
                        {
                            // The self-assignment does work: the getter rereads the configuration
                            // through command 170, and the setter runs WriteSensorConnectionType,
                            // which reconciles wiring, CJC and range with the new sensor 1.
                            this.SensorType02 = this.SensorType02;
                        }
                        Thread.Sleep(200);
                    }
                    catch (HartException ex)
                    {
                        // A HartException thrown inside the chained property calls becomes this
                        // method's return value instead of propagating.
                        error = ex.Error;
                    }
                }

            }
            return error;
        }
        /// <summary>
        /// write Sensor2 Type
        /// </summary>
        HartError WriteSensorConnectionType(byte type)
        {            
            // The status is invalidated before transaction 2. The decisions below read
            // _iSensor_Type_02.Value, which the command-172 echo refreshes.
            this._iSensor_Type_02.Status = HValueStatus.Invalid;//need to reread

            try
            {
                HartError sensorTypeErr = this.SendCommand(0xac, 2, type);
                if (!sensorTypeErr.IsNoError && !sensorTypeErr.IsWarning)
                {
                    // A real error stops here before wiring, CJC or range are touched. Warnings
                    // let the sequence continue.
                    return sensorTypeErr;
                }
                // Each later step is separated by 500 ms.
                Thread.Sleep(500);
                //写完type2后正常设置2线制和diff2wire，STT3000 BUG
                if (this.SensorClassType01 == SensorClass.TEMPERATURE_RESISTANCE || this.SensorClassType01 == SensorClass.TEMPERATURE_RESISTANCE_2)
                {
                    // Resistance sensors get wiring 2 when there is no second sensor and wiring 5
                    // otherwise. For example, second type 0x03 (averaging) sets wires 5.
                    if (this._iSensor_Type_02.Value == 0)
                    {
                        this.Wires01 = 0x02;
                    }
                    else
                    {
                        this.Wires01 = 0x05;
                    }
                }
                else
                {
                    // For other classes, a second sensor forces wiring 5. Returning to none from
                    // wiring 5 restores wiring 2. Otherwise the current wiring is reread and
                    // written back unchanged.
                    if (this._iSensor_Type_02.Value > 0)
                    {
                        this.Wires01 = 0x05;
                    }
                    else if (this._iSensor_Type_02.Value == 0 && this._iWire_01.Value == 0x05)
                    {
                        this.Wires01 = 0x02;
                    }
                    else
                    {
                        this.Wires01 = this.Wires01;
                    }
                }
                Thread.Sleep(500);
                // With a second sensor in use, the external Pt100 CJC types 0x02 and 0x04 are
                // replaced by internal (0x01). GetCJCTypeNames leaves them out in that state.
                if (this._iSensor_Type_02.Value != 0 && (this._iCJC_Type_01.Value == 0x02 || this._iCJC_Type_01.Value == 0x04))
                {
                    this.CJCType01 = 0x01;
                }
                else
                {
                    // Rereads the CJC type through the getter and writes it back, which sends
                    // transaction 8 again.
                    this.CJCType01 = this.CJCType01;
                }
                Thread.Sleep(500);            
                float lrl;
                // The error results of these base-class limit reads are not checked. The values go
                // straight into the command-0x23 payload.
                this.ReadSensorLowerLimit(true,out lrl); 
                float url;
                this.ReadSensorUpperLimit(true,out url);            
                // Uses the cached PV unit without rereading it.
                byte sensorUnit = this.iPV_Unit_Code.Value;
                // Reversing the BitConverter bytes gives most-significant-byte-first order on a
                // little-endian host. For example, 100.0f is sent as 42 C8 00 00.
                byte[] lrlArray = BitConverter.GetBytes(lrl);
                Array.Reverse(lrlArray);

                byte[] urlArray = BitConverter.GetBytes(url);
                Array.Reverse(urlArray);

                // The payload is 9 bytes: unit, then upper limit, then lower limit, each limit as
                // 4 bytes.
                List<byte> dataList = new List<byte>();
                dataList.Add(sensorUnit);
                dataList.AddRange(urlArray);
                dataList.AddRange(lrlArray);

                // Command 0x23 (35). Only its result is returned. Failures from the earlier wiring
                // and CJC property writes surface only as thrown exceptions.
                HartError urlError = this.SendCommand(0x23, dataList.ToArray());
                return urlError;
            }
            catch (HartException ex)
            {
                return ex.Error;
            }
        }
        /// <summary>
        /// write Sensor Connection Type: 02 for 2W RTD,03 for 3W RTD,04 for 4W RTD and 05 for diff 2W RTD
        /// </summary>
        HartError WriteSensorWires(byte type)
        {
            // Transaction 3. The echo refreshes the cached wiring.
            _iWire_01.Status = HValueStatus.Invalid;//need to reread
            return this.SendCommand(0xac, 3, type);
        }
        /// <summary>
        /// 读取传感器量程上下限单位等
        /// </summary>  
        HartError ReadSensorInfo()
        {
            // Command 0x0e (14). The three sensor-limit caches are invalidated first.
            this._iSensor_Lower_Limit_01.Status = HValueStatus.Invalid;
            this._iSensor_Upper_Limit_01.Status = HValueStatus.Invalid;
            _iSensor_Min_Span_01.Status = HValueStatus.Invalid;
            return SendCommand(0x0e);
        }
        HartError WriteSensor2WireOffset(int sensorNo, float value)
        {
            List<byte> byteList;
            byte[] offsetValue;
            // The payload is the transaction byte followed by the offset, 5 bytes in all. For
            // example, sensor 1 with 1.5f sends 06 3F C0 00 00.
            if (1 == sensorNo)
            {
                byteList = new List<byte>();
                offsetValue = BitConverter.GetBytes(value);
                Array.Reverse(offsetValue);
                byteList.Add((byte)6);
                byteList.AddRange(offsetValue);
                this._iSensor_2Wire_Offset_01.Status = HValueStatus.Invalid;
                return this.SendCommand(0xac, byteList.ToArray());
            }
            else if (2 == sensorNo)
            {
                byteList = new List<byte>();
                offsetValue = BitConverter.GetBytes(value);
                Array.Reverse(offsetValue);
                byteList.Add((byte)7);
                byteList.AddRange(offsetValue);
                // The cache is invalidated before sending. The transaction-7 echo is the only
                // thing that makes it good again.
                this._iSensor_2Wire_Offset_02.Status = HValueStatus.Invalid;
                return this.SendCommand(0xac, byteList.ToArray());
            }
            else
                return HartError.NoError;
        }
        /// <summary>
        /// write CJC1 type
        /// </summary>
        /// <param name="value"></param>
        HartError WriteCJCType(byte value)
        {
            // Transaction 8 with the raw CJC code byte.
            _iCJC_Type_01.Status = HValueStatus.Invalid;        
            return this.SendCommand(0xac, 8, value);
        }
        /// <summary>
        /// write CJC1 Value
        /// </summary>
        /// <param name="value"></param>
        HartError WriteCJCValue(float value)
        {            
            // The payload is 09 followed by the float in most-significant-byte-first order. For
            // example, 25.0f sends 09 41 C8 00 00.
            _iCJC_Fixed_Value_01.Status = HValueStatus.Invalid;
            byte[] arrayValue = BitConverter.GetBytes(value);
            Array.Reverse(arrayValue);
            List<byte> byteList = new List<byte>();
            byteList.Add(9);
            byteList.AddRange(arrayValue);
            return this.SendCommand(0xac, byteList.ToArray());
        }
        /// <summary>
        /// write CJC1 unit
        /// </summary>
        /// <param name="unit"></param>
        HartError WriteCJCUnit(byte unit)
        {
            // Transaction 10 with the unit byte.
            this._iCJC_Unit_01.Status = HValueStatus.Invalid;      
            return this.SendCommand(0xac, 10, unit);
        }
        /// <summary>
        /// read Min and Lower Span
        /// </summary>
        HartError ReadSensorTrimInfo(int transactionNo)
        {
            // Starts as NoError, so an unlisted transaction number returns success without sending
            // anything.
            HartError error = HartError.NoError;
            // The case labels are the same numbers as the hex codes the callers pass (0xc8 = 200
            // and so on), including 0xfc = 252 and 0xfe = 254 for the single trim points.
            switch (transactionNo)
            {
                case 200:
                    // Each case invalidates only the field it will refresh, then sends command
                    // 0x9c with the one-byte transaction number.
                    _iSensor_Trim_Lower_Limit_01.Status = HValueStatus.Invalid;
                    error = this.SendCommand(0x9c, (byte)200);
                    break;
                case 210:
                    _iSensor_Trim_Upper_Limit_01.Status = HValueStatus.Invalid;
                    error = this.SendCommand(0x9c, (byte)210);
                    break;
                case 220:
                    _iSensor_Trim_Lower_Limit_02.Status = HValueStatus.Invalid;
                    error = this.SendCommand(0x9c, (byte)220);
                    break;
                case 230:
                    _iSensor_Trim_Upper_Limit_02.Status = HValueStatus.Invalid;
                    error = this.SendCommand(0x9c, (byte)230);
                    break;
                case 240:
                    _iSensor_Trim_Lower_Limit_Range.Status = HValueStatus.Invalid;
                    error = this.SendCommand(0x9c, (byte)240);
                    break;
                case 250:
                    _iSensor_Trim_Upper_Limit_Range.Status = HValueStatus.Invalid;
                    error = this.SendCommand(0x9c, (byte)250);
                    break;
                case 252:
                    _iSensor_Trim_Single_Point_01.Status = HValueStatus.Invalid;
                    error = this.SendCommand(0x9c, (byte)252);
                    break;
                case 254:
                    _iSensor_Trim_Single_Point_02.Status = HValueStatus.Invalid;
                    error = this.SendCommand(0x9c, (byte)254);
                    break;                       
                // Unlisted numbers leave every cache untouched.
                default:
                    break;
            }
            return error;
        }
        HartError WriteSensorUpperTrimPoint(int sensorNo, float value)
        {
            // Uses the cached PV unit without rereading it. Sensor numbers other than 1 or 2 keep
            // location code 0x00.
            byte unit = this.iPV_Unit_Code.Value;
            byte loctionCode = 0x00;
            if (sensorNo == 1)
            {
                loctionCode = (byte)10;
            }
            else if (sensorNo == 2)
            {
                loctionCode = 20;
            }
            byte[] valueArray = BitConverter.GetBytes(value);
            Array.Reverse(valueArray);
            List<byte> byteList = new List<byte>();
            // The payload is 6 bytes: location, unit, then the float. For example, sensor 2 at
            // 100.0 with unit 0x20 sends 14 20 42 C8 00 00.
            byteList.Add(loctionCode);
            byteList.Add(unit);
            byteList.AddRange(valueArray);
            return this.SendCommand(0x85, byteList.ToArray());
        }
        HartError WriteSensorLowerTrimPoint(int sensorNo, float value)
        {
            // Same payload shape as the upper trim point, sent with command 0x86 (134).
            byte unit = this.iPV_Unit_Code.Value;
            byte loctionCode = 0x00;
            if (sensorNo == 1)
            {
                loctionCode = (byte)10;
            }
            else if (sensorNo == 2)
            {
                loctionCode = 20;
            }
            byte[] valueArray = BitConverter.GetBytes(value);
            Array.Reverse(valueArray);
            List<byte> byteList=new List<byte>();
            byteList.Add( loctionCode);
            byteList.Add(unit);
            byteList.AddRange(valueArray);   
            HartError error=this.SendCommand(0x86, byteList.ToArray());
            return error;
        }
        /// <summary>
        /// write single point temperature for sensors  
        /// </summary>
        /// <param name="sensorNo"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <remarks>
        /// if write val equals current sensor value then set offset to 0
        /// </remarks>
        HartError WriteSensorSingleTrimPoint(int sensorNo, float value)
        {
            // Each call sends both sensors' offsets. The chosen sensor's offset becomes old offset
            // + target − live reading, and the other offset is sent unchanged. For example, offset
            // 0.2, reading 25.3 and target 25.0 give 0.2 + 25.0 − 25.3 = −0.1.
            HartError error = HartError.NoError;
            try
            {
                
                // These property reads each go to the device. The unit comes from the SV unit
                // code, and both live readings are taken before any offset is read.
                byte sensorUnit = this.SensorUnit01;
                float sensorValue01 = this.SensorValue01;
                float sensorValue02 = this.SensorValue02;
                float valueSensor1 = float.NaN;
                float valueSensor2 = float.NaN;
                // Uses a cached offset when it is good. Otherwise the getter fetches it with
                // command 156.
                if (_iSensor_Trim_Single_Point_01.IsGood)
                {
                    valueSensor1 = _iSensor_Trim_Single_Point_01.Value;
                }
                else
                {
                    valueSensor1 = this.SensorTrimSinglePoint01;
                }

                if (_iSensor_Trim_Single_Point_02.IsGood)
                {
                    valueSensor2 = _iSensor_Trim_Single_Point_02.Value;
                }
                else
                {
                    valueSensor2 = this.SensorTrimSinglePoint02;
                }

                // Sensor numbers other than 1 or 2 send both current offsets unchanged.
                if (sensorNo == 1)
                {
                    valueSensor1 = valueSensor1 + value - sensorValue01;
                }
                else if (sensorNo == 2)
                {
                    valueSensor2 = valueSensor2 + value - sensorValue02;
                }
                // The payload is 9 bytes: unit, sensor 1 offset, sensor 2 offset. This matches the
                // reply layout in Command180_ParseData.
                List<byte> byteList = new List<byte>();
                byte[] sensor1Array = BitConverter.GetBytes(valueSensor1);
                Array.Reverse(sensor1Array);
                byte[] sensor2Array = BitConverter.GetBytes(valueSensor2);
                Array.Reverse(sensor2Array);
                byteList.Add(sensorUnit);
                byteList.AddRange(sensor1Array);
                byteList.AddRange(sensor2Array);
                error = this.SendCommand(0xb4, byteList.ToArray());
            }
            catch (HartException ex)
            {
                // A HartException from the property reads or from the send becomes the returned
                // error.
                error = ex.Error;
            }

            return error;
        }
        /// <summary>
        /// reset all sensor trim
        /// </summary>
        /// <returns></returns>
        HartError ResetSensorTrim()
        {
            // Command 0x8c (140) with data byte 0x01. Its parser reads nothing back.
            return this.SendCommand(0x8c, 0x01);
        }
        /// <summary>
        /// Converts a class into the class code for transaction 1. RESERVED and any other class map
        /// to 0xFA.
        /// </summary>
        protected byte GetSensorClassValue(SensorClass sensorClass)
        {
            switch (sensorClass)
            {
                case SensorClass.TEMPERATURE_RESISTANCE:
                    return 0x00;
                case SensorClass.TEMPERATURE_RESISTANCE_2:
                    return 0x01;
                case SensorClass.THERMOCOUPLE:
                    return 0x03;
                case SensorClass.LINEAR_VOLTAGE:
                    return 0x02;
                default:
                    return 0xFA;
            }
        }
        protected SensorClass GetSensorClass(byte sensorType)
        {
            // The empty branch makes any code not in supportSensors fall through to RESERVED. For
            // example, 0x03 is not a key, so it gives RESERVED even though it sits between
            // resistance codes.
            if (!supportSensors.ContainsKey(sensorType))
            { }
            else
            {
                if (sensorType == 0x00 || sensorType == 0x06)
                {
                    return SensorClass.TEMPERATURE_RESISTANCE;
                }
                else if (sensorType == 0x80 || sensorType == 0xc7)
                {
                    return SensorClass.LINEAR_VOLTAGE;
                }
                else if (sensorType >= 0x81 && sensorType <= 0x89 || sensorType >= 0x8c && sensorType <= 0x8e)
                {
                    return SensorClass.THERMOCOUPLE;
                }
                else if (sensorType == 0x01 || sensorType == 0x02 || sensorType == 0x05)
                {
                    return SensorClass.TEMPERATURE_RESISTANCE_2;
                }
            }
            return SensorClass.RESERVED;
        }
        protected SensorClass GetSensorClass02(SensorClass class01, byte type02)
        {
            // A nonzero second type takes sensor 1's class. With no second sensor, only a
            // thermocouple whose CJC is an external Pt100 (0x02 or 0x04) gets a second class,
            // TEMPERATURE_RESISTANCE_2. For example, a thermocouple with CJC 0x01 gives RESERVED.
            if (class01 == SensorClass.TEMPERATURE_RESISTANCE && type02 != 0x00)
            {
                return SensorClass.TEMPERATURE_RESISTANCE;
            }
            else if (class01 == SensorClass.TEMPERATURE_RESISTANCE_2 && type02 != 0x00)
            {
                return SensorClass.TEMPERATURE_RESISTANCE_2;
            }
            else if (class01 == SensorClass.THERMOCOUPLE && type02 != 0x00)
            {
                return SensorClass.THERMOCOUPLE;
            }

            else if (class01 == SensorClass.THERMOCOUPLE && type02 == 0x00)
            {
                // Reads the cached CJC value without checking its status.
                if (this._iCJC_Type_01.Value == 0x02 || this._iCJC_Type_01.Value == 0x04)
                {
                    return SensorClass.TEMPERATURE_RESISTANCE_2;
                }
                else
                {
                    return SensorClass.RESERVED;
                }
            }            
            else
                return SensorClass.RESERVED;
        }
        #endregion
        #region deviceInfo
        public override string GetSensorName(int sensorNo, byte value)
        {
            // Sensor numbers other than 1 or 2, and codes missing from the matching table, fall
            // back to the base naming.
            if (sensorNo == 1 && this.supportSensors.ContainsKey(value))
                return this.supportSensors[value];
            else if (sensorNo == 2 && this.supportSensors02.ContainsKey(value))
                return this.supportSensors02[value];
            else
                return base.GetSensorName(sensorNo, value);
        }
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            // Returns the shared table itself for sensor 1, so a caller that changes it changes
            // the table used for classification.
            if (sensorNo == 1)
            {
                return this.supportSensors;
            }
            else if (sensorNo == 2)
            {
                // Uses the cached sensor 1 type without a device read. A linear voltage input
                // offers only "None" as its second-sensor choice.
                if (this.SensorClassType01 == SensorClass.LINEAR_VOLTAGE)
                {
                    Dictionary<byte, string> diff2wire = new Dictionary<byte, string>();
                    diff2wire.Add(0x00, supportSensors02[0x00]);
                    return diff2wire;
                }
                else
                {
                    return this.supportSensors02;
                }
            }
            else
                return new Dictionary<byte, string>();
        }

        public override string GetWiresName(byte value)
        {
            // Unknown wiring codes are named by the base class.
            if (this.supportWires1.ContainsKey(value))
            {
                return this.supportWires1[value];
            }
            else
            {
                return base.GetWiresName(value);
            }
        }
        public override Dictionary<byte, string> GetWiresNames()
        {
            // Reads only the cached Value of the second-sensor type, not its status. With a second
            // sensor only differential 2-wire is offered, and without one 2, 3 and 4 wires.
            if (this.iSensor_Type_02.Value != 0x00)
            {
                Dictionary<byte, string> baseDictionary = new Dictionary<byte, string>();
                baseDictionary.Add(0x05, this.supportWires1[0x05]);
                return baseDictionary;
            }
            else
            {                
                Dictionary<byte, string> basicDictionary = new Dictionary<byte, string>();
                basicDictionary.Add(0x02, this.supportWires1[0x02]);
                basicDictionary.Add(0x03, this.supportWires1[0x03]);
                basicDictionary.Add(0x04, this.supportWires1[0x04]);                
                return basicDictionary;
            }
        }
        public override Dictionary<byte, string> Get2WireName()
        {
            // Offers differential 2-wire with a second sensor and plain 2-wire without one.
            if (this.iSensor_Type_02.Value != 0x00)
            {
                Dictionary<byte, string> baseDictionary = new Dictionary<byte, string>();
                baseDictionary.Add(0x05, this.supportWires1[0x05]);
                return baseDictionary;
            }
            else
            {
                Dictionary<byte, string> basicDictionary = new Dictionary<byte, string>();
                basicDictionary.Add(0x02, this.supportWires1[0x02]);
                return basicDictionary;
            }
        }
        /// <summary>
        /// Get the english name of each unit for input RTD sensor.
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, string> GetSensorRTDUnitNames()
        {
            // RTD inputs offer only °C and °F. The mV and Ω entries of supportUnits are left out.
            Dictionary<byte, string> baseDictionary = new Dictionary<byte, string>();
            baseDictionary.Add(0x20, this.supportUnits[0x20]);
            baseDictionary.Add(0x21, this.supportUnits[0x21]);
            return baseDictionary;
        }
        /// <summary>
        /// Get the english name of each unit for input TC sensor.
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, string> GetSensorTCUnitNames()
        {
            // Thermocouple inputs offer the same two temperature units as RTD inputs.
            Dictionary<byte, string> baseDictionary = new Dictionary<byte, string>();
            baseDictionary.Add(0x20, this.supportUnits[0x20]);
            baseDictionary.Add(0x21, this.supportUnits[0x21]);
            return baseDictionary;
        }
        /// <summary>
        /// the english name of CJC type
        /// </summary>
        /// <returns></returns>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            // sensorNo is not used. Unknown codes go to the base method, which is always called
            // with sensor 1.
            if (this.supportCJCTypes.ContainsKey(value))
            {
                return this.supportCJCTypes[value];
            }
            else
            {
                return base.GetCJCTypeName(0x01, value);
            }
        }
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            // Without a second sensor the full shared table is returned. With one, the external
            // Pt100 choices 0x02 and 0x04 are dropped.
            if (this.iSensor_Type_02.Value == 0x00)
            {
                return supportCJCTypes;
            }
            else
            {
                Dictionary<byte, string> basicDictionary = new Dictionary<byte, string>();
                basicDictionary.Add(0x00, supportCJCTypes[0x00]);
                basicDictionary.Add(0x01, supportCJCTypes[0x01]);
                basicDictionary.Add(0x03, supportCJCTypes[0x03]);
                return basicDictionary;
            }
        }
        /// <summary>
        /// Get the english name of each unit.
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, string> GetCJCUnitNames()
        {
            // The keys are 0x32 and 0x33, paired with the names stored under 0x20 and 0x21.
            // GetCJCUnitName looks codes up in supportUnits, whose keys run from 0x20 to 0x25, so
            // 0x32 and 0x33 are named there by the base method.
            Dictionary<byte, string> baseDictionary = new Dictionary<byte, string>();
            baseDictionary.Add(0x32, this.supportUnits[0x20]);
            baseDictionary.Add(0x33, this.supportUnits[0x21]);
            return baseDictionary;
        }
        /// <summary>
        /// Get the english name of Unit
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override string GetCJCUnitName(byte value)
        {
            if (this.supportUnits.ContainsKey(value))
            {
                return this.supportUnits[value];
            }
            else
            {
                return base.GetCJCUnitName(value);
            }
        }

        /// <summary>
        /// read on right after write command to dispaly new param in cmd5
        /// </summary>
        /// <returns></returns>
        public override List<string> GetOnceParams()
        {            
            // Returns an empty list, so no parameter is marked for an extra read after writes.
            return new List<string>();
        }
        #endregion

        #region override method
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            // Any lrv and urv set by the base call are kept, because this override never assigns
            // them again. trimInfo is reset to null and set again only on success.
            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);
            bool isSucceed = false;
            trimInfo = null;
            HartError error = HartError.NoError;
            // check previous param
            float trimLLV = float.NaN;
            float trimULV = float.NaN;

            float trimValueutbb = float.NaN;
            float trimValueutab = float.NaN;
            float trimValueltbb = float.NaN;
            float trimValueltab = float.NaN;

            float up_trim_value_offset = float.NaN;
            float lo_trim_value_offset = float.NaN;

            byte paramType1 = 0;
            byte paramType2 = 0;
            try
            {
                // Each getter rereads the configuration through command 170, which refreshes the
                // caches used by the class checks below.
                byte tmpByte1 = this.SensorType01;
                byte tmpByte2 = this.SensorType02;

                Thread.Sleep(200);

                // If any of these statuses is still not good, the configuration is read once more
                // and the result is ignored.
                if (!this._iSensor_Class_Type_01.IsGood
                    || !this._iSensor_Class_Type_02.IsGood
                    || !this._iCJC_Type_01.IsGood
                    )
                {
                    this.ReadSensorStaticConfig();
                }
                SensorClass type01 = this.SensorClassType01;
                SensorClass type02 = this.SensorClassType02;
                Param pram_SensorLRL = this.FindParam("SensorLowerLimit");
                Param pram_SensorURL = this.FindParam("SensorUpperLimit");

                if (sensorNo == 1)//下传感器
                {
                    // For sensor 1, a resistance input on either side takes the device trim range
                    // (transactions 240 and 250). The other branches read the sensor limits
                    // instead.
                    if (type01 == SensorClass.TEMPERATURE_RESISTANCE
                        || type02 == SensorClass.TEMPERATURE_RESISTANCE
                        || type01 == SensorClass.TEMPERATURE_RESISTANCE_2
                        || type02 == SensorClass.TEMPERATURE_RESISTANCE_2)
                    {
                        trimLLV = this.SensorTrimLowerLimitRange;
                        trimULV = this.SensorTrimUpperLimitRange;
                    }
                    else if (type01 == SensorClass.THERMOCOUPLE && type02 == SensorClass.THERMOCOUPLE)
                    {
                        this.ReadSensorLowerLimit(true,out trimLLV);
                        this.ReadSensorUpperLimit(true,out trimULV);
                    }
                    else
                    {
                        this.ReadSensorLowerLimit(true,out trimLLV);
                        this.ReadSensorUpperLimit(true,out trimULV);
                    }
                    // The window half-width is 5% of the span. For example, LLV −200 and ULV 850
                    // give 52.5, so the windows are −252.5…−147.5 and 797.5…902.5.
                    lo_trim_value_offset = up_trim_value_offset = System.Math.Abs((trimULV - trimLLV) * 0.05f);

                    // If any input is NaN, the windows stay NaN and the check near the end leaves
                    // isSucceed false.
                    if (!float.IsNaN(trimLLV)
                        && (!float.IsNaN(lo_trim_value_offset))
                        && (!float.IsNaN(trimULV))
                        && !float.IsNaN(up_trim_value_offset))
                    {
                        trimValueltab = trimLLV - lo_trim_value_offset;
                        trimValueltbb = trimLLV + lo_trim_value_offset;
                        trimValueutab = trimULV - up_trim_value_offset;
                        trimValueutbb = trimULV + up_trim_value_offset;
                    }
                } // end sensor==1
                else if (sensorNo == 2)//上传感器
                {
                    // For sensor 2, resistance inputs and a thermocouple pair both take the device
                    // trim range. Any other combination returns false at once with trimInfo null.
                    if (type01 == SensorClass.TEMPERATURE_RESISTANCE
                        || type02 == SensorClass.TEMPERATURE_RESISTANCE
                        || type01 == SensorClass.TEMPERATURE_RESISTANCE_2
                        || type02 == SensorClass.TEMPERATURE_RESISTANCE_2)
                    {
                        trimLLV = this.SensorTrimLowerLimitRange;
                        trimULV = this.SensorTrimUpperLimitRange;
                    }
                    else if (type01 == SensorClass.THERMOCOUPLE && type02 == SensorClass.THERMOCOUPLE)
                    {
                        trimLLV = this.SensorTrimLowerLimitRange;
                        trimULV = this.SensorTrimUpperLimitRange;
                    }
                    else
                    {
                        return false;
                    }

                    // Same 5% rule as for sensor 1.
                    lo_trim_value_offset = up_trim_value_offset = System.Math.Abs((trimULV - trimLLV) * 0.05f);

                    if (!float.IsNaN(trimLLV)
                        && (!float.IsNaN(lo_trim_value_offset))
                        && (!float.IsNaN(trimULV))
                        && (!float.IsNaN(up_trim_value_offset)))
                    {
                        trimValueltab = trimLLV - lo_trim_value_offset;
                        trimValueltbb = trimLLV + lo_trim_value_offset;
                        trimValueutab = trimULV - up_trim_value_offset;
                        trimValueutbb = trimULV + up_trim_value_offset;
                    }

                }

                // The four window values are set together, so checking the outermost two is
                // enough.
                if (!(float.IsNaN(trimValueltab) || float.IsNaN(trimValueutbb)))
                {
                    isSucceed = true;
                    // The order is lower−, lower+, upper−, upper+, followed by an empty fifth
                    // entry. ToString formats with the current culture.
                    trimInfo = new string[] { trimValueltab.ToString(), trimValueltbb.ToString(),
                                            trimValueutab.ToString(),  trimValueutbb.ToString(), string.Empty };
                }
            }
            catch (Exception)
            {
                isSucceed = true;
            }

            return isSucceed;
        }
        #endregion
    }
}
