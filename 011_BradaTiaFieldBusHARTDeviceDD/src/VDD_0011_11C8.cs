/*
 * Implements the device description for a HART temperature transmitter with one sensor channel. It
 * maps sensor-type, wiring and CJC codes to display names, and it sorts sensor codes into the mV,
 * CP, RTD and TC classes. Each read helper marks a cached attribute Invaild and sends command 144
 * with a one-byte attribute code. Each write helper marks the attribute Writing and sends command
 * 145 with the attribute code, a second byte and the new value. Replies go through the two parsers
 * registered in the constructor, which copy the value into the cached attribute and mark it Valid.
 * Getters and enable flags therefore report whatever the parsers last stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.Device;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0011_11C8 : HartTemperatureTransmitterDevice
    {
        //测点1支持传感器列表: Key--测量信号, Value--信号描述
        private Dictionary<byte, string> supportSensors;
        //测点1支持变送器接线方式列表: Key--接线方式, Value--描述
        private Dictionary<byte, string> supportWires;
        //测点1支持CJC方式列表: Key--CJC方式, Value--方式描述
        private Dictionary<byte, string> supportCJCTypes;

        public VDD_0011_11C8(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            DebugEx.TraceLine("created " + GetType().Name);
            DebugEx.TraceLine("Hardware Revision (hw):" + uniqIdentifier.DeviceRevision.ToString());
            DebugEx.TraceLine("Software Revision (sw):" + uniqIdentifier.SoftwareRevisionLevel.ToString());

            // Holds 22 codes: 0x00–0x09 and 0x0b–0x16. Code 0x0a is absent, so GetSensorClass
            // reports Unknown for it. The capacity of 20 only sizes the table at creation and does
            // not cap it.
            supportSensors = new Dictionary<byte, string>(20)
            {
                {0x00, "-10~70mV FS"},
                {0x01, "0~400Ω FS"},
                {0x02, "0~2000Ω FS"},
                {0x03, "Pt100 DIN"},
                {0x04, "Pt100 JIS"},
                {0x05, "Pt500"},
                {0x06, "Pt1000"},
                {0x07, "Ni100"},
                {0x08, "Ni500"},
                {0x09, "Ni1000"},
                {0x0b, "TC-B"},
                {0x0c, "TC-C"},
                {0x0d, "TC-D"},
                {0x0e, "TC-E"},
                {0x0f, "TC-J"},
                {0x10, "TC-K"},
                {0x11, "TC-L"},
                {0x12, "TC-N"},
                {0x13, "TC-R"},
                {0x14, "TC-S"},
                {0x15, "TC-T"},
                {0x16, "TC-U"}
            };
            // Code 0 stands for 2Wire. IsSensor2WireOffsetEnabled01 and Get2WireName both depend
            // on that key.
            supportWires = new Dictionary<byte, string>
            {
                {0, "2Wire"},
                {1, "3Wire"},
                {2, "4Wire"}
            };
            supportCJCTypes = new Dictionary<byte, string>
            {
                {0, "Internal"},
                {1, "Fixed"}
            };
            // Replaces the inherited unit table with the three temperature units, keyed by their
            // HartUnitCode value cast to byte.
            this.supportUnits = new Dictionary<byte, string>()
            {
                {(byte)HartUnitCode.Temp_C, HartUnitCode.Temp_C.ToSymbol()},
                {(byte)HartUnitCode.Temp_F, HartUnitCode.Temp_F.ToSymbol()},
                {(byte)HartUnitCode.Temp_K, HartUnitCode.Temp_K.ToSymbol()},
            };
            // 0x91 and 0x90 equal 145 and 144, the command numbers the write and read helpers pass
            // to SendCommand. Replies to those commands are parsed here and not by the base class.
            this.TemperatureSensorsCommandParsers[0x91] = Command145_ParseData;
            this.TemperatureSensorsCommandParsers[0x90] = Command144_ParseData;
        }

        /// <summary>
        /// The reply layout is attribute code at Data[0] and value from Data[2]. The value is one
        /// byte for the type, wiring and CJC-type codes, and a float decoded by Hart.BytesToFloat
        /// from offset 2 for the others. For example, a reply of {0x20, x, 0x03} stores sensor type
        /// 3 and marks it Valid.
        /// </summary>
        private HartError Command144_ParseData(HartFrame rcvFrame)
        {
            // An empty reply changes nothing, so the attribute keeps the Invaild status its read
            // helper set. HartError.NoError is returned on every path, including empty and unknown
            // replies.
            if (rcvFrame.DataCount > 0)
            {
                byte attrCode = rcvFrame.Data[1];
                switch (rcvFrame.Data[0])
                {
                    case 0x03: //CJC Type
                        _iCJC_Type_01.Status = HValueStatus.Valid;
                        _iCJC_Type_01.Value = rcvFrame.Data[2];
                        break;
                    case 0x04: //CJC Fixed Value
                        _iCJC_Fixed_Value_01.Status = HValueStatus.Valid;
                        _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        break;
                    case 0x05: //Sensor_Trim_Single_Point
                        _iSensor_Trim_Single_Point_01.Status = HValueStatus.Valid;
                        _iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        break;
                    case 0x20: //Sensor 1 Type
                        _iSensor_Type_01.Status = HValueStatus.Valid;
                        _iSensor_Type_01.Value = rcvFrame.Data[2];
                        break;
                    case 0x26: //Wire 1
                        _iWire_01.Status = HValueStatus.Valid;
                        _iWire_01.Value = rcvFrame.Data[2];
                        break;
                    case 0x27: //Sensor 1 2Wire  Offset
                        _iSensor_2Wire_Offset_01.Status = HValueStatus.Valid;
                        _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        break;
                    default:
                        //NOTE: this happens on some specail attrCode as result of 
                        //      some bad request. Ussually, this happens if bad value is
                        //      set into one attribute, and after that the value failed to 
                        //      read again.
                        break;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Uses the same attribute mapping as the read parser. After a write reply has been parsed,
        /// the attribute is Valid and holds the value found in the reply, not the Writing status
        /// the write helper set.
        /// </summary>
        private HartError Command145_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                byte attrCode = rcvFrame.Data[1];
                switch (rcvFrame.Data[0])
                {
                    case 0x03: //CJC Type
                        _iCJC_Type_01.Status = HValueStatus.Valid;
                        _iCJC_Type_01.Value = rcvFrame.Data[2];
                        break;
                    case 0x04: //CJC Fixed Value
                        _iCJC_Fixed_Value_01.Status = HValueStatus.Valid;
                        _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        break;
                    case 0x05: //Sensor_Trim_Single_Point
                        _iSensor_Trim_Single_Point_01.Status = HValueStatus.Valid;
                        _iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        break;
                    case 0x20: //Sensor 1 Type
                        _iSensor_Type_01.Status = HValueStatus.Valid;
                        _iSensor_Type_01.Value = rcvFrame.Data[2];
                        break;
                    case 0x26: //Wire 1
                        _iWire_01.Status = HValueStatus.Valid;
                        _iWire_01.Value = rcvFrame.Data[2];
                        break;
                    case 0x27: //Sensor 1 2Wire  Offset
                        _iSensor_2Wire_Offset_01.Status = HValueStatus.Valid;
                        _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        break;
                    default:
                        //NOTE: this happens on some specail attrCode as result of 
                        //      some bad request. Ussually, this happens if bad value is
                        //      set into one attribute, and after that the value failed to 
                        //      read again.
                        break;
                }
            }
            return HartError.NoError;
        }

        #region abstract methods for Temperature sensors
        #region abstract properties for Temperature sensors
        /// <summary>
        /// 获取仪表是否支持显示AO或者美化后的PV%
        /// </summary>
        /// <remarks>
        /// TT300L HART不支持AO、PV%的显示
        /// </remarks>
        public override TrimInfoMode DeviceTrimInfoMode
        {
            // A fixed answer: the trim information for this device is expressed as a physical
            // range value.
            get { return TrimInfoMode.PhysicalRangValue; }
        }

        /// <summary>
        /// 获取传感器1采样值
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                float sv = 0f;

                // Not cached: every access reads the volatile PV from the device again.
                var err = ReadVolatilePV(out sv);
                // Every getter in this class passes false as the last argument, and every setter
                // passes true.
                ManagerPropertyHartError("SensorValue01", err, false);

                DebugEx.TraceLine(string.Format("SensorValue01 = {0}", sv));
                return sv;
            }
        }

        /// <summary>
        /// 获取、设置传感器1测量单位
        /// </summary>
        public override byte SensorUnit01
        {
            get
            {
                byte val = 0;
                // WriteCJCFixedValue, WriteBiasValue and ResetBiasValue call this getter to get
                // their unit byte. Each of those writes therefore performs an extra unit read
                // first.
                var err = ReadPVUnitCode(false, out val);
                ManagerPropertyHartError("SensorUnit01", err, false);

                DebugEx.TraceLine(string.Format("SensorUnit01={0}, error={1}", val, err));
                return val;
            }
            set
            {
                var err = WritePVUnit(value);
                ManagerPropertyHartError("SensorUnit01", err, true);

                DebugEx.TraceLine(string.Format("SensorUnit01={0}, error={1}", value, err));
            }
        }

        /// <summary>
        /// 获取、设置传感器1种类
        /// </summary>
        /// <remarks>
        /// 测量种类由变量“Wire 1”与“Sensor 1 Type”共同决定，SENSORTYPE属性需要忽略设置的Wire值
        /// </remarks>
        public override SensorClass SensorClassType01
        {
            get
            {
                // Does no device traffic. It classifies the cached iSensor_Type_01, so it returns
                // Unknown until a sensor-type reply has been parsed.
                if (iSensor_Type_01.IsGood)
                {
                    return GetSensorClass(iSensor_Type_01.Value);
                }
                else
                {
                    return SensorClass.Unknown;
                }
            }

            // Assignments have no effect; the class always follows from the sensor type code.
            protected set
            {
            }
        }

        /// <summary>
        ///  获取、设置传感器1类型
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                var err = ReadSensorType();
                ManagerPropertyHartError("SensorType01", err, false);
                // Returns the cached field even when the read failed. In that case it is the last
                // stored value while its Status stays Invaild.
                return _iSensor_Type_01.Value;
            }
            set
            {
                var err = WriteSensorType(value);
                ManagerPropertyHartError("SensorType01", err, true);
            }
        }

        /// <summary>
        ///  获取、设置变送器1接线方式
        /// </summary>
        public override byte Wires01
        {
            get
            {
                var err = ReadWires();
                ManagerPropertyHartError("Wires01", err, false);
                return _iWire_01.Value;
            }
            set
            {
                // A wiring code above 2 is dropped without error when the sensor is mV or TC. For
                // example, assigning 3 with sensor type 0x10 (TC) sends nothing. Assigning 3 with
                // an RTD type is written.
                if ((value > 2) &&
                   ((SensorClassType01 == SensorClass.mV) || (SensorClassType01 == SensorClass.TC)))
                {
                    // Returning here skips ManagerPropertyHartError, so the caller gets no error
                    // report.
                    return;
                }
                var err = WriteWires(value);
                ManagerPropertyHartError("Wires01", err, true);
            }
        }

        /// <summary>
        /// 传感器阻尼（秒）
        /// </summary>
        public override float SensorDamping01
        {
            get
            {
                float val = float.NaN;
                var err = ReadDamping(false, out val);
                ManagerPropertyHartError("SensorDamping01", err, false);
                DebugEx.TraceLine(string.Format("SensorDamping01={0}, error={1})",
                                        val, err));
                return val;
            }
            set
            {
                var err = WriteDamping(value);
                ManagerPropertyHartError("SensorDamping01", err, true);
                DebugEx.TraceLine(string.Format("SensorDamping01={0}, error={1}",
                                        value, err));
            }
        }

        /// <summary>
        ///  获取、设置传感器1测量2线制时的附加量程
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                // Like the other attribute getters, this returns the cached field after the read.
                // That field is up to date only if the reply was parsed.
                var err = ReadSensor2WireOffset();
                ManagerPropertyHartError("Sensor2WireOffset01", err, false);
                return _iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                var err = WriteSensor2WireOffset(value);
                ManagerPropertyHartError("Sensor2WireOffset01", err, true);
            }
        }

        /// <summary>
        ///  如果传感器1测量信号为热电阻且接电方式为2线制时，是否可以设置‘Sensor2WireOffset’
        /// </summary>
        /// <remarks>2线制的附加量程仅存在于热电阻测量的场合</remarks>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                // True only for CP or RTD codes (0x01–0x09) combined with wiring 0 (2Wire). For
                // example, type 0x03 with wire 0 gives true, type 0x03 with wire 1 gives false,
                // and any TC type gives false.
                if (iSensor_Type_01.IsGood && iWire_01.IsGood)
                {
                    return ((SensorClassType01 == SensorClass.RTD) || (SensorClassType01 == SensorClass.CP))
                        && (iWire_01.Value == 0);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        ///  获取、设置传感器1尾端补偿是否有效
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                // True only for TC codes 0x0b–0x16, and only while the cached type is Valid. A
                // type that is still Invaild or Writing gives false.
                if (iSensor_Type_01.Status == HValueStatus.Valid)
                {
                    return SensorClassType01 == SensorClass.TC;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        ///  获取、设置传感器1CJC类型
        /// </summary>
        public override byte CJCType01
        {
            get
            {
                var err = ReadCJCType();
                ManagerPropertyHartError("CJCType01", err, false);
                return _iCJC_Type_01.Value;
            }
            set
            {
                var err = WriteCJCType(value);
                ManagerPropertyHartError("CJCType01", err, true);
            }
        }

        /// <summary>
        ///  获取、设置传感器1 CJC值（值为-100~200）
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                var err = ReadCJCFixedValue();
                ManagerPropertyHartError("CJCFixedValue01", err, false);
                return _iCJC_Fixed_Value_01.Value;
            }
            set
            {

                // The write helper first reads the PV unit and sends it as the second byte, so one
                // assignment means two device exchanges.
                var err = WriteCJCFixedValue(value);
                ManagerPropertyHartError("CJCFixedValue01", err, true);
            }
        }

        /// <summary>
        ///  获取、设置传感器1单点修调值
        /// </summary>
        public override float SensorTrimSinglePoint01
        {
            get
            {
                var err = ReadBiasValue();
                ManagerPropertyHartError("SensorTrimSinglePoint01", err, false);
                return _iSensor_Trim_Single_Point_01.Value;
            }
            set
            {
                // The assigned value is the reading the sensor should show, not the raw trim.
                // WriteBiasValue turns it into a trim using the current trim and PV.
                var err = WriteBiasValue(value);
                ManagerPropertyHartError("SensorTrimSinglePoint01", err, true);
            }
        }

        /// <summary>
        /// 复位传感器1单点修调值
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                // The assigned byte is ignored. Any assignment writes a trim of 0.
                var err = ResetBiasValue();
                ManagerPropertyHartError("SensorTrimRestore01", err, true);
            }
        }
        #endregion abstract properties for Temperature sensors
        #endregion abstract methods for Temperature sensors

        #region helper methods
        /// <summary>
        ///  读取传感器1类型
        /// </summary>
        /// <returns></returns>
        private HartError ReadSensorType()
        {
            // The read pattern: mark the cached attribute Invaild, then send command 144 with the
            // attribute code alone. The parser restores Valid when the reply is handled.
            byte cmdCode = 0x20;
            _iSensor_Type_01.Status = HValueStatus.Invaild;
            return SendCommand(144, cmdCode);
        }

        /// <summary>
        /// 设置传感器1类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private HartError WriteSensorType(byte type)
        {
            // The write pattern: mark the attribute Writing, then send the attribute code, the
            // second byte 0xfb and the value, three bytes in all.
            _iSensor_Type_01.Status = HValueStatus.Writing;
            List<byte> data = new List<byte>();
            data.Add(0x20);
            //变送器的传感器1在本地显示屏上的排序号是1, 该代码只对本地显示屏排序号进行操作
            data.Add(0xfb);
            //设置传感器类型
            data.Add(type);

            return SendCommand(145, data.ToArray());
        }

        /// <summary>
        ///  读取变送器接线方式
        /// </summary>
        /// <returns></returns>
        private HartError ReadWires()
        {
            byte cmdCode = 0x26;
            _iWire_01.Status = HValueStatus.Invaild;
            return SendCommand(144, cmdCode);
        }

        /// <summary>
        ///  设置变送器接线方式
        /// </summary>
        /// <param name="wire"></param>
        /// <returns></returns>
        private HartError WriteWires(byte wire)
        {
            _iWire_01.Status = HValueStatus.Writing;
            List<byte> data = new List<byte>();

            data.Add(0x26);
            //变送器的传感器1在本地显示屏上的排序号是1, 该代码只对本地显示屏排序号进行操作
            data.Add(0xfb);
            //设置变送器接线方式
            data.Add(wire);

            return SendCommand(145, data.ToArray());
        }

        /// <summary>
        ///  读取传感器1测量2线制时的附加量程
        /// </summary>
        /// <returns></returns>
        private HartError ReadSensor2WireOffset()
        {
            byte cmdCode = 0x27;
            _iSensor_2Wire_Offset_01.Status = HValueStatus.Invaild;
            return SendCommand(144, cmdCode);
        }

        /// <summary>
        ///  设置传感器1测量2线制时的附加量程
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private HartError WriteSensor2WireOffset(float value)
        {
            List<byte> data = new List<byte>();
            // Array.Reverse flips BitConverter's native byte order. On a little-endian host the
            // float goes out most significant byte first.
            byte[] valueBytes = BitConverter.GetBytes(value);
            Array.Reverse(valueBytes);

            data.Add(0x27);
            // Here the unit byte is a fixed constant. The CJC-value and trim writes send the
            // current SensorUnit01 instead.
            data.Add(37); //传感器的物理量程单位
            data.AddRange(valueBytes);

            // Status is set only after the frame is built. No device traffic happens before that
            // here, so the order has no effect on other code.
            _iSensor_2Wire_Offset_01.Status = HValueStatus.Writing;
            return SendCommand(145, data.ToArray());
        }

        /// <summary>
        ///  读取CJC类型
        /// </summary>
        /// <returns></returns>
        private HartError ReadCJCType()
        {
            byte cmdCode = 0x03;
            _iCJC_Type_01.Status = HValueStatus.Invaild;
            return SendCommand(144, cmdCode);
        }

        /// <summary>
        ///  设置CJC类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private HartError WriteCJCType(byte type)
        {
            _iCJC_Type_01.Status = HValueStatus.Writing;
            List<byte> data = new List<byte>();

            data.Add(0x03);
            data.Add(0xfb);//变送器的传感器1在本地显示屏上的排序号是1, 该代码只对本地显示屏排序号进行操作
            data.Add(type); //设置CJC类型

            return SendCommand(145, data.ToArray());
        }

        /// <summary>
        ///  读取CJC固定值
        /// </summary>
        /// <returns></returns>
        private HartError ReadCJCFixedValue()
        {
            byte cmdCode = 0x04;
            _iCJC_Fixed_Value_01.Status = HValueStatus.Invaild;
            return SendCommand(144, cmdCode);
        }

        /// <summary>
        /// 设置CJC固定值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private HartError WriteCJCFixedValue(float value)
        {
            // Writing is set before the SensorUnit01 read below, so the attribute shows Writing
            // during that extra exchange too.
            _iCJC_Fixed_Value_01.Status = HValueStatus.Writing;

            List<byte> data = new List<byte>();
            data.Add(0x04);
            // Calling the getter performs a fresh unit read from the device. Its error is passed
            // to ManagerPropertyHartError, not returned from here.
            data.Add(SensorUnit01);
            data.AddRange(Hart.FloatToBytes(value));
            return SendCommand(145, data.ToArray());
        }

        /// <summary>
        ///  读取偏置修调值
        /// </summary>
        /// <returns></returns>
        private HartError ReadBiasValue()
        {
            byte cmdCode = 0x05;
            _iSensor_Trim_Single_Point_01.Status = HValueStatus.Invaild;
            return SendCommand(144, cmdCode);
        }

        /// <summary>
        ///  设置偏置修调值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private HartError WriteBiasValue(float value)
        {
            // Both reads must happen before the write. The trim value cached here and the fresh PV
            // below are the two inputs of the offset formula. If either read fails, its error is
            // returned and nothing is written.
            var err = ReadBiasValue();
            // Warnings are tolerated; only a real error stops the write.
            if (!HartError.IsNullOrNoError(err) && !err.IsWarning)
            {
                return err;
            }
            float preVal = 0f;
            err = ReadPV(true, out preVal);
            if (!HartError.IsNullOrNoError(err) && !err.IsWarning)
            {
                return err;
            }

            DebugEx.TraceLine(string.Format("PV = {0}", preVal));

            _iSensor_Trim_Single_Point_01.Status = HValueStatus.Writing;

            List<byte> data = new List<byte>();
            data.Add(0x05);
            data.Add(SensorUnit01);

            // New trim = current trim + desired reading − current PV. For example, trim 0.5, PV
            // 100.2 and desired 100.0 give 0.5 + 100.0 − 100.2 = 0.3.
            float valueToWrite = _iSensor_Trim_Single_Point_01.Value + value - preVal;

            DebugEx.TraceLine(string.Format("Bias Sensor = {0}, InputValue = {1}, ValueToWrite = {2}", 
                _iSensor_Trim_Single_Point_01.Value, value, valueToWrite));

            // The float is encoded with Hart.FloatToBytes after the unit byte, giving six bytes in
            // all.
            data.AddRange(Hart.FloatToBytes(valueToWrite));
            return SendCommand(145, data.ToArray());
        }

        /// <summary>
        /// 复位偏置修调值到出厂状态
        /// </summary>
        /// <returns></returns>
        private HartError ResetBiasValue()
        {
            // Uses the same frame layout as WriteBiasValue but skips both reads. It sends a trim
            // of 0 in the current unit.
            _iSensor_Trim_Single_Point_01.Status = HValueStatus.Writing;
            List<byte> data = new List<byte>();
            data.Add(0x05);
            data.Add(SensorUnit01);
            data.AddRange(Hart.FloatToBytes(0f));
            return SendCommand(145, data.ToArray());
        }
        #endregion helper methods

        /// <summary>
        /// GetSensorMinMaxLimitType
        /// </summary>
        /// <param name="sensorNo"></param>
        /// <param name="trimInfo"></param>
        /// <param name="lrv"></param>
        /// <param name="urv"></param>
        /// <returns></returns>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            bool success = true;
            // Only lrv and urv are kept from the base call. The base trimInfo is replaced just
            // below.
            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);
            trimInfo = null;

            float lowerLimit;
            // The results of both limit reads are not checked; the out values are formatted as
            // they come back.
            this.ReadSensorLowerLimit(false, out lowerLimit);

            float upperLimit;
            this.ReadSensorUpperLimit(false, out upperLimit);
            // The order is upper limit at index 0, lower limit at index 1. ToString uses the
            // current culture.
            trimInfo = new string[2] { upperLimit.ToString(), lowerLimit.ToString() };
            // Every path in this method returns true.
            return success;
        }

        /// <summary>
        /// 获取传感器种类
        /// </summary>
        /// <param name="sensorType">传感器的类型</param>
        /// <returns>传感器种类</returns>
        /// <see cref="SensorClass"/>
        protected SensorClass GetSensorClass(byte sensorType)
        {
            // Rejects codes missing from supportSensors first, so 0x0a and anything above 0x16
            // give Unknown. For example, 0x10 (TC-K) passes the check and falls into the TC range.
            if (!supportSensors.ContainsKey(sensorType))
            {
                return SensorClass.Unknown;
            }
            // Codes 1 and 2 are the two resistance full-scale ranges, classed as CP.
            // IsSensor2WireOffsetEnabled01 treats CP like RTD.
            if ((sensorType == 1) || (sensorType == 2))
            {
                return SensorClass.CP;
            }
            else if (sensorType == 0)
            {
                return SensorClass.mV;
            }
            else if ((sensorType >= 0xb) && (sensorType <= 0x16))
            {
                // Codes 0x0b–0x16 are the thermocouple entries. Wires01 and
                // IsCJCFixedValueEnable01 both depend on this class.
                return SensorClass.TC;
            }
            else if ((sensorType >= 0x03) && (sensorType <= 0x09))
            {
                // Codes 0x03–0x09 are the Pt and Ni entries.
                return SensorClass.RTD;
            }

            return SensorClass.Unknown;
        }

        #region 传感器种类与单位
        public override string GetSensorName(int sensorNo, byte value)
        {
            // Only sensor 1 has its own table. Other sensor numbers, and unknown codes for sensor
            // 1, go to the base implementation.
            if (sensorNo == 1)
            {
                if(supportSensors.ContainsKey(value))
                    return supportSensors[value];
            }
            return base.GetSensorName(sensorNo, value);
        }

        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            if (sensorNo == 1)
            {
                // Returns the device's own table, not a copy, so a caller that changes it changes
                // later lookups as well.
                return supportSensors;
            }

            // Any sensor number other than 1 gets a new empty table.
            return new Dictionary<byte, string>();
        }

        public override string GetWiresName(byte value)
        {
            if (supportWires.ContainsKey(value))
            {
                return supportWires[value];
            }
            else
            {
                return base.GetWiresName(value);
            }
        }

        public override Dictionary<byte, string> GetWiresNames()
        {
            // Like GetSensorNames, this returns the shared table itself.
            return supportWires;
        }

        public override Dictionary<byte, string> Get2WireName()
        {
            // Builds a new one-entry table holding only code 0 (2Wire), which is the only wiring
            // for which the 2-wire offset applies.
            Dictionary<byte, string> _2wire = new Dictionary<byte, string>();
            _2wire.Add(0, supportWires[0]);
            return _2wire;
        }

        public override Dictionary<byte, string> GetSensorRTDUnitNames()
        {
            Dictionary<byte, string> rtdUnits = new Dictionary<byte, string>();
            // The three units match supportUnits, but the symbols here are fixed literals rather
            // than ToSymbol results.
            rtdUnits.Add((byte)HartUnitCode.Temp_C, "°C");
            rtdUnits.Add((byte)HartUnitCode.Temp_F, "°F");
            rtdUnits.Add((byte)HartUnitCode.Temp_K, "K");
            return rtdUnits;
        }

        public override Dictionary<byte, string> GetSensorTCUnitNames()
        {
            Dictionary<byte, string> tcUnits = new Dictionary<byte, string>();
            // Gives the same three units as the RTD list; both lists are rebuilt on each call.
            tcUnits.Add((byte)HartUnitCode.Temp_C, "°C");
            tcUnits.Add((byte)HartUnitCode.Temp_F, "°F");
            tcUnits.Add((byte)HartUnitCode.Temp_K, "K");
            return tcUnits;
        }

        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            // sensorNo is not used for the lookup. An unknown code falls back to the base class
            // with sensor number 1.
            if (supportCJCTypes.ContainsKey(value))
            {
                return supportCJCTypes[value];
            }
            else
            {
                return base.GetCJCTypeName(1, value);
            }
        }

        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            // Returns the shared CJC table for any sensor number.
            return supportCJCTypes;
        }
        #endregion
    }//VDD_0011_11C8
}
