/*
 * Adapts a HART temperature-transmitter base class to one device's own commands. Commands 130–135
 * and 49 carry the sensor, wiring, cold-junction (CJC), offset and serial-number settings, and the
 * constructor registers a reply parser for each of them. Each parser unpacks reply bytes into
 * HValueStatus caches and marks them Good, while the read operations first mark the matching
 * caches Bad. Getters either always re-read or re-read only when their cache is not Good, and
 * setters report errors through ManagerPropertyHartError. Writes resend a whole settings block, so
 * each writer refreshes stale fields, patches one value and sends the block built from the caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_006B_EF_03 : HartTemperatureTransmitterDevice
    {
        /// <summary>
        /// Sensor mode: the low nibble of byte 1 in command 130/131 payloads. The high nibble of
        /// that byte holds the second sensor's type.
        /// </summary>
        protected HValueStatus<byte> _iSensor_Mode = new HValueStatus<byte>();
        /// <summary>
        /// Two-byte value sent and received big-endian: bytes 12–13 of a 130 reply, bytes 3–4 of a
        /// 131 payload.
        /// </summary>
        protected HValueStatus<UInt16> _iPtx_Value = new HValueStatus<UInt16>();
        /// <summary>
        /// Single byte at offset 14 of a 130 reply and offset 5 of a 131 payload.
        /// </summary>
        protected HValueStatus<byte>   _iPot_Value = new HValueStatus<byte>();
        /// <summary>
        /// Shared by the 130, 132 and 134/135 reply layouts, so whichever of those replies is
        /// parsed last sets it.
        /// </summary>
        protected HValueStatus<byte> _iTemperature_Unit = new HValueStatus<byte>();
        /// <summary>
        /// Float at offset 6 of a 134/135 reply. Writers resend it unchanged unless it is the value
        /// being written.
        /// </summary>
        protected HValueStatus<float> _iCJC_Offset_Value = new HValueStatus<float>();

        /// <summary>
        /// Codes for the first sensor's type (byte 0 of 130/131). GetSensorClass accepts only these
        /// keys.
        /// </summary>
        protected Dictionary<byte, string> supportSensors01;
        /// <summary>
        /// Codes for the second sensor's type, which travels in the high nibble of byte 1. All keys
        /// fit in four bits.
        /// </summary>
        protected Dictionary<byte, string> supportSensors02;
        /// <summary>
        /// Wiring codes (byte 2 of 130/131). Code 5 is the dual-sensor wiring that the type and
        /// wire writers switch to and from.
        /// </summary>
        protected Dictionary<byte, string> supportWires1;
        /// <summary>
        /// CJC type codes as carried in byte 0 of the 134/135 layout.
        /// </summary>
        protected Dictionary<byte, string> supportCJCTypes01;

        /// <summary>
        /// Selects which input GetSensorMode derives the mode from: a new sensor type or a new unit
        /// code.
        /// </summary>
        public enum SensorInfoEditType
        {
            SensorType = 0,
            SensorUnit = 1,
        }

        public HValueStatus<byte> iSensor_Mode 
        {
            get { return _iSensor_Mode; }
            protected set { _iSensor_Mode = value; }
        }

        public HValueStatus<UInt16> iPtx_Value
        {
            get { return _iPtx_Value; }
            protected set { _iPtx_Value = value; }
        }
        public HValueStatus<byte> iPot_Value
        {
            get { return _iPot_Value; }
            protected set { _iPot_Value = value; }
        }

        public HValueStatus<byte> iTemperature_Unit
        {
            get { return _iTemperature_Unit; }
            protected set { _iTemperature_Unit = value; }
        }

        public HValueStatus<float> iCJC_Offset_Value
        {
            get { return _iCJC_Offset_Value; }
            protected set { _iCJC_Offset_Value = value; }
        }

        /// <summary>
        /// Fills the name tables, then registers parsers by command number. Command 135 shares
        /// 134's parser because a 135 write uses the same byte layout as a 134 read reply.
        /// </summary>
        public VDD_006B_EF_03(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            supportSensors01 = new Dictionary<byte, string>();
            supportSensors01.Add(0, "Pt100");
            supportSensors01.Add(22, "Pt10-1000");
            supportSensors01.Add(1, "JPt100");
            supportSensors01.Add(2, "Ni100");
            supportSensors01.Add(5, "TC type K");
            supportSensors01.Add(6, "TC type L");
            supportSensors01.Add(7, "TC type N");
            supportSensors01.Add(8, "TC type R");
            supportSensors01.Add(9, "TC type S");
            supportSensors01.Add(10, "TC type T");
            supportSensors01.Add(11, "TC type B");
            supportSensors01.Add(12, "TC type E");
            supportSensors01.Add(13, "TC type J");
            supportSensors01.Add(14, "TC type U");
            supportSensors01.Add(15, "voltage 1");
            supportSensors01.Add(18, "voltage 2");
            supportSensors01.Add(19, "voltage 3");
            supportSensors01.Add(16, "voltage 4");
            supportSensors01.Add(3, "res 1");
            supportSensors01.Add(20, "res 2");
            supportSensors01.Add(21, "res 3");
            supportSensors01.Add(4, "res 4");
            supportSensors01.Add(17, "custom");
            supportSensors01.Add(23, "Potentiometer");

            supportSensors02 = new Dictionary<byte, string>();
            supportSensors02.Add(9, "Sensor 1, Sensor 2 redundant");
            supportSensors02.Add(10, "Average, redundant");
            supportSensors02.Add(11, "Minimum, redundant");
            supportSensors02.Add(12, "Maximum, redundant");
            supportSensors02.Add(13, "Difference");
            supportSensors02.Add(0, "Single sensor");

            supportWires1 = new Dictionary<byte, string>();
            supportWires1.Add(2, "2Wire");
            supportWires1.Add(3, "3Wire");
            supportWires1.Add(4, "4Wire");
            supportWires1.Add(5, "2*2 wire (dual sensor)"); 

            supportCJCTypes01 = new Dictionary<byte, string>();
            supportCJCTypes01.Add(0, "off");
            supportCJCTypes01.Add(1, "fixed");
            supportCJCTypes01.Add(2, "internal");
            supportCJCTypes01.Add(3, "external PT100");
        
            #region command handle
            this.TemperatureSensorsCommandParsers[130] = Command130_ParseData;
            this.TemperatureSensorsCommandParsers[131] = Command131_ParseData;
            this.TemperatureSensorsCommandParsers[49] = Command49_ParseData;
            this.TemperatureSensorsCommandParsers[134] = Command134_ParseData;
            this.TemperatureSensorsCommandParsers[135] = Command135_ParseData;
            this.TemperatureSensorsCommandParsers[133] = Command133_ParseData;
            this.TemperatureSensorsCommandParsers[132] = Command132_ParseData;
            #endregion
        }

        #region implement command parser

        /// <summary>
        /// 读传感器配置信息
        /// </summary>
        protected virtual HartError Command130_ParseData(HartFrame rcvFrame)
        {
            // Payload of 130: type 1, type-2/mode nibbles, wire, unit, trim float at 4, offset-1
            // float at 8, big-endian UInt16 at 12–13, byte 14, offset-2 float at 15. Only an empty
            // payload is rejected; then nothing changes and NoError is still returned.
            if (rcvFrame.DataCount > 0)
            {
                this._iSensor_Type_01.Value = rcvFrame.Data[0];
                this._iSensor_Type_01.Status = HValueStatus.Good;

                // High nibble gives type 2 and low nibble gives the mode; for example 0x91 yields
                // type 9 and mode 1.
                this._iSensor_Type_02.Value =  (byte)((rcvFrame.Data[1] & 0xF0) >>4);
                this._iSensor_Type_02.Status = HValueStatus.Good;

                this._iSensor_Mode.Value = (byte)(rcvFrame.Data[1] & 0x0F);
                this._iSensor_Mode.Status = HValueStatus.Good;

                this._iWire_01.Value = rcvFrame.Data[2];
                this._iWire_01.Status = HValueStatus.Good;

                this._iTemperature_Unit.Value = rcvFrame.Data[3];
                this._iTemperature_Unit.Status = HValueStatus.Good;

                this._iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                this._iSensor_Trim_Single_Point_01.Status = HValueStatus.Good;

                this._iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
                this._iSensor_2Wire_Offset_01.Status = HValueStatus.Good;

                // The bytes are swapped before BitConverter, which reads little-endian on common
                // platforms. Data[12]=0x01 and Data[13]=0x2C give 0x012C = 300.
                this._iPtx_Value.Value = BitConverter.ToUInt16(new byte[]{rcvFrame.Data[13], rcvFrame.Data[12]},0);
                this._iPtx_Value.Status = HValueStatus.Good;

                this._iPot_Value.Value = rcvFrame.Data[14];
                this._iPot_Value.Status = HValueStatus.Good;

                this._iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 15);
                this._iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// 读传感器配置信息
        /// </summary>
        protected virtual HartError Command131_ParseData(HartFrame rcvFrame)
        {
            // Payload of 131 is the short block that the writers send: type 1, nibble byte, wire,
            // big-endian UInt16, one byte. It leaves the unit, trim and offsets untouched.
            if (rcvFrame.DataCount > 0)
            {
                this._iSensor_Type_01.Value = rcvFrame.Data[0];
                this._iSensor_Type_01.Status = HValueStatus.Good;

                this._iSensor_Type_02.Value = (byte)((rcvFrame.Data[1] & 0xF0) >> 4);
                this._iSensor_Type_02.Status = HValueStatus.Good;

                this._iSensor_Mode.Value = (byte)(rcvFrame.Data[1] & 0x0F); 
                this._iSensor_Mode.Status = HValueStatus.Good;

                this._iWire_01.Value = rcvFrame.Data[2];
                this._iWire_01.Status = HValueStatus.Good;

                this._iPtx_Value.Value = BitConverter.ToUInt16(new byte[]{rcvFrame.Data[4],rcvFrame.Data[3]}, 0);
                this._iPtx_Value.Status = HValueStatus.Good;

                this._iPot_Value.Value = rcvFrame.Data[5];
                this._iPot_Value.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Rebuilds a three-byte big-endian serial into a UInt32 with a zero top byte: 0x12 0x34
        /// 0x56 becomes 0x00123456.
        /// </summary>
        protected HartError Command49_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                this._iSensor_SN.Value = BitConverter.ToUInt32(new byte[] { rcvFrame.Data[2], rcvFrame.Data[1], rcvFrame.Data[0], 0 }, 0);
                this._iSensor_SN.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// CJC多种类型配置
        /// </summary>
        protected HartError Command134_ParseData(HartFrame rcvFrame)
        {
            // Payload: CJC type, unit, fixed value float at 2, offset float at 6. This is also the
            // layout that WriteCJCType and WriteCJCValue send with 135.
            if (rcvFrame.DataCount > 0)
            {
                this._iCJC_Type_01.Value = rcvFrame.Data[0];
                this._iCJC_Type_01.Status = HValueStatus.Good;

                this._iTemperature_Unit.Value = rcvFrame.Data[1];
                this._iTemperature_Unit.Status = HValueStatus.Good;

                this._iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                this._iCJC_Fixed_Value_01.Status = HValueStatus.Good;

                this._iCJC_Offset_Value.Value = Hart.BytesToFloat(rcvFrame.Data, 6);
                this._iCJC_Offset_Value.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// The write command echoes the 134 layout, so the same field updates apply.
        /// </summary>
        protected HartError Command135_ParseData(HartFrame rcvFrame)
        {
            return this.Command134_ParseData(rcvFrame);
        }

        /// <summary>
        /// 温度与两线制传感器补偿配置
        /// </summary>
        protected HartError Command133_ParseData(HartFrame rcvFrame)
        {
            // Two consecutive floats: the 2-wire offset for sensor 1 at 0 and for sensor 2 at 4,
            // matching what WriteSensor2WireOffset sends.
            if (rcvFrame.DataCount > 0)
            {
                this._iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data,0);
                this._iSensor_2Wire_Offset_01.Status = HValueStatus.Good;

                this._iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data,4);
                this._iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// 温度单位与传感器外部偏移
        /// </summary>
        protected HartError Command132_ParseData(HartFrame rcvFrame)
        {
            // Unit byte followed by the single-point trim float, the same layout that
            // WriteTemperatureOffset and ResetTemperatureOffset send.
            if (rcvFrame.DataCount > 0)
            {
                this._iTemperature_Unit.Value = rcvFrame.Data[0];
                this._iTemperature_Unit.Status = HValueStatus.Good;

                this._iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                this._iSensor_Trim_Single_Point_01.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }
        #endregion

        /// <summary>
        /// Fixed answers that tell base-class callers this device uses the second trim-info style
        /// and has a second sensor channel.
        /// </summary>
        public override TrimInfoMode DeviceTrimInfoMode
        {
            get { return TrimInfoMode.Second; }
        }

        public override bool IsSecondSensorEnable
        {
            get { return true; }
        }

        #region Temperature sensor interface
        /// <summary>
        /// Each read performs a live PV read; on error the outcome is passed to
        /// ManagerPropertyHartError and val stays as left by ReadVolatilePV.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                float val = 0;
                HartError err = this.ReadVolatilePV(out val);
                this.ManagerPropertyHartError("SensorValue01", err);
                return val;
            }
        }
        /// <summary>
        /// The getter always queries the device; the setter goes through the overridden
        /// WritePVUnit, which also rewrites the sensor mode.
        /// </summary>
        public override byte SensorUnit01
        {
            get
            {
                byte value = 0;
                HartError err = this.ReadPVUnitCode(false, out value);
                this.ManagerPropertyHartError("SensorUnit01", err);
                return value;
            }
            set
            {
                HartError err = this.WritePVUnit(value);
                this.ManagerPropertyHartError("SensorUnit01", err, true);
            }
        }

        /// <summary>
        /// Unlike the cached getters below, this always re-sends command 130, so every read costs a
        /// device round trip.
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                HartError err = this.ReadSensorInfo();
                this.ManagerPropertyHartError("SensorType01", err);
                return this._iSensor_Type_01.Value;
            }
            set
            {
                HartError err = this.WriteSensorType(1, value);
                this.ManagerPropertyHartError("SensorType01", err, true);
            }
        }

        /// <summary>
        /// Also re-sends command 130 on each read. The value is the high nibble of reply byte 1.
        /// </summary>
        public override byte SensorType02
        {
            get
            {
                HartError err = this.ReadSensorInfo();
                this.ManagerPropertyHartError("SensorType02", err);
                return this._iSensor_Type_02.Value;
            }
            set
            {
                HartError err = this.WriteSensorType(2, value);
                this.ManagerPropertyHartError("SensorType02", err, true);
            }
        }

        /// <summary>
        /// Derived only from the cached type without any device read. It gives NoClass until a
        /// 130/131 reply has made the type Good.
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                if (this._iSensor_Type_01.IsGood)
                    return GetSensorClass(this._iSensor_Type_01.Value);
                else
                    return SensorClass.NoClass;
            }
            protected set
            {
                ;
            }
        }

        /// <summary>
        /// The class comes from sensor 1's type whenever the second-sensor code is non-zero. Code 0
        /// ("Single sensor") gives NoClass.
        /// </summary>
        public override SensorClass SensorClassType02
        {
            get
            {
                if (this._iSensor_Type_01.IsGood && this._iSensor_Type_02.IsGood)
                {
                    if(this._iSensor_Type_02.Value != 0)
                        return GetSensorClass(this._iSensor_Type_01.Value);
                    else
                        return SensorClass.NoClass;
                }
                else
                    return SensorClass.NoClass;
            }
            protected set
            {
                ;
            }
        }

        /// <summary>
        /// Reads go through the base ReadSensorSN; writes use command 49 with a three-byte serial.
        /// </summary>
        public override uint SensorSN01
        {
            get
            {
                uint value = 0;
                HartError err = this.ReadSensorSN(false, out value);
                this.ManagerPropertyHartError("SensorSN01", err);
                return value;
            }
            set
            {
                HartError err = this.WriteSensorSN(value);
                this.ManagerPropertyHartError("SensorSN01", err, true);
            }
        }

        /// <summary>
        /// Reads the device only when the cached wire code is not Good; otherwise it returns the
        /// cache.
        /// </summary>
        public override byte Wires01
        {
            get
            {
                if(!this._iWire_01.IsGood)
                {
                    HartError err = this.ReadSensorInfo();
                    this.ManagerPropertyHartError("Wires01", err);
                }
                return this._iWire_01.Value;
            }
            set
            {
                HartError err = this.WriteWires(value);
                this.ManagerPropertyHartError("Wires01", err, true);
            }
        }

        /// <summary>
        /// True only for a thermocouple on wiring 2 or 5, with both cached values Good; it issues
        /// no device read.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                if((this.iSensor_Type_01.Status == HValueStatus.Good) && (this.iWire_01.Status == HValueStatus.Good))
                    return (this.SensorClassType01 == SensorClass.TemperatureCouple) && ((this.iWire_01.Value == 2) || (this.iWire_01.Value == 5));
                else
                    return false;
            }
        }

  
        /// <summary>
        /// Always re-sends command 134 on read. The setter resends the whole CJC block with only
        /// the type replaced.
        /// </summary>
        public override byte CJCType01
        {
            get
            {
                HartError err = this.ReadCJCInfo();
                this.ManagerPropertyHartError("CJCType01", err);
                return this._iCJC_Type_01.Value;
            }
            set
            {
                HartError err = this.WriteCJCType(value);
                this.ManagerPropertyHartError("CJCType01", err, true);
            }
        }
        /// <summary>
        /// Cached read: command 134 is sent only when the fixed value is not Good.
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                if (!this._iCJC_Fixed_Value_01.IsGood)
                {
                    HartError err = this.ReadCJCInfo();
                    this.ManagerPropertyHartError("CJCFixedValue01", err);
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
        /// Checks the cached wire code whatever its status. Wiring 2 or 5 enables sensor 1's
        /// offset; only 5 enables sensor 2's.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                return (this._iWire_01.Value == 2) || (this._iWire_01.Value == 5);
            }
        }

        public override bool IsSensor2WireOffsetEnabled02
        {
            get
            {
                return (this._iWire_01.Value == 5);
            }
        }

        /// <summary>
        /// Cached reads through command 130; the setter resends both offsets via 133 with one
        /// replaced.
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                if (!this._iSensor_2Wire_Offset_01.IsGood)
                {
                    HartError err = this.ReadSensorInfo();
                    this.ManagerPropertyHartError("Sensor2WireOffset01", err);
                }
                return this._iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                HartError err = this.WriteSensor2WireOffset(1, value);
                this.ManagerPropertyHartError("Sensor2WireOffset01", err, true);
            }
        }

        public override float Sensor2WireOffset02
        {
            get
            {
                if (!this._iSensor_2Wire_Offset_02.IsGood)
                {
                    HartError err = this.ReadSensorInfo();
                    this.ManagerPropertyHartError("Sensor2WireOffset02", err);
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
        /// The setter takes a reference temperature, not an offset; WriteTemperatureOffset turns it
        /// into the new offset.
        /// </summary>
        public override float SensorTrimSinglePoint01
        {
            get
            {
                if (!this._iSensor_Trim_Single_Point_01.IsGood)
                {
                    HartError err = this.ReadSensorInfo();
                    this.ManagerPropertyHartError("SensorTrimSinglePoint01", err);
                }
                return this._iSensor_Trim_Single_Point_01.Value;
            }
            set
            {
                HartError err = this.WriteTemperatureOffset(value);
                this.ManagerPropertyHartError("SensorTrimSinglePoint01", err, true);
            }
        }

        /// <summary>
        /// Write-only trigger: assigning any value resets the offset to 0 through command 132.
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                HartError err = this.ResetTemperatureOffset();
                this.ManagerPropertyHartError("SensorTrimRestore01", err, true);
            }
        }
        #endregion

        #region Operation

        /// <summary>
        /// 读传感器配置信息
        /// </summary>
        protected HartError ReadSensorInfo()
        {
            // Marks every cache filled by a 130 reply Bad before sending, so a failed or empty
            // reply leaves them Bad rather than stale-but-Good. Only Command130_ParseData sets
            // them Good again.
            this._iSensor_Type_01.Status = HValueStatus.Bad;
            this._iSensor_Type_02.Status = HValueStatus.Bad;
            this._iSensor_Mode.Status = HValueStatus.Bad;
            this._iWire_01.Status = HValueStatus.Bad;
            this._iTemperature_Unit.Status = HValueStatus.Bad;
            this._iSensor_Trim_Single_Point_01.Status = HValueStatus.Bad;
            this._iSensor_2Wire_Offset_01.Status = HValueStatus.Bad;
            this._iSensor_2Wire_Offset_02.Status = HValueStatus.Bad;
            this._iPtx_Value.Status = HValueStatus.Bad;
            this._iPot_Value.Status = HValueStatus.Bad;


            return this.SendCommand(130,null);
        }

        // CMD_131
        protected virtual HartError WriteSensorType(int sensorNo, byte type)
        {
            // Read-modify-write of the 131 block. Stale fields that go into the frame are
            // refreshed via 130 first, and a refresh error is reported but does not stop the
            // write. Any sensorNo other than 1 or 2 sends nothing and returns NoError.
            HartError err;
            SensorClass sensorClass;
            byte sensor;
            byte[] data;
            SensorClass val;

            if (sensorNo == 1)
            {
                if ((!this._iSensor_Mode.IsGood) || (!this._iSensor_Type_02.IsGood) || (!this._iWire_01.IsGood) || (!this._iPtx_Value.IsGood) || (!this._iPot_Value.IsGood))
                {
                    err = this.ReadSensorInfo();
                    this.ManagerPropertyHartError("SensorType01", err);
                }

                // Wiring follows the new type. With a second sensor configured it becomes 5.
                // Otherwise a thermocouple or voltage type forces 2, and any other type keeps the
                // current wiring.
                sensorClass = GetSensorClass(type);
                if (this._iSensor_Type_02.Value != 0)
                {
                    this._iWire_01.Value = 5; //>-通道2输入形式
                }
                else
                {
                    if ((sensorClass == SensorClass.TemperatureCouple) || (sensorClass == SensorClass.Voltage))
                    {
                        this._iWire_01.Value = 2; //>-通道1传感器接线方式
                    }
                }

                // SensorUnit01 performs its own device read here, although the SensorType branch
                // of GetSensorMode ignores the unit.
                this._iSensor_Mode.Value = GetSensorMode(SensorInfoEditType.SensorType, type, this.SensorUnit01);

                // Caches go Bad before the send so that only the 131 reply parser can make them
                // Good again. Frame building below reads Value, which these status changes leave
                // alone.
                this._iSensor_Type_01.Status = HValueStatus.Bad;
                this._iSensor_Type_02.Status = HValueStatus.Bad;
                this._iSensor_Mode.Status = HValueStatus.Bad;
                this._iWire_01.Status = HValueStatus.Bad;
                this._iPtx_Value.Status = HValueStatus.Bad;
                this._iPot_Value.Status = HValueStatus.Bad;

                // Packs type 2 into the high nibble and the mode into the low nibble: type 9 with
                // mode 1 gives 0x91.
                sensor =(byte)((this._iSensor_Type_02.Value<<4)|this._iSensor_Mode.Value);

                // Reversal makes the two bytes big-endian, matching how the parsers read them
                // back.
                data = BitConverter.GetBytes(this._iPtx_Value.Value);
                Array.Reverse(data);

                return this.SendCommand(131, new byte[]{type, sensor, this._iWire_01.Value, data[0], data[1], this._iPot_Value.Value});
            }
            else if (sensorNo == 2)
            {
                // Same as above, but sensor 1's type is now kept and the new value goes into the
                // high nibble.
                if ((!this._iSensor_Mode.IsGood) || (!this._iSensor_Type_01.IsGood) || (!this._iWire_01.IsGood) || (!this._iPtx_Value.IsGood) || (!this._iPot_Value.IsGood))
                {
                    err = this.ReadSensorInfo();
                    this.ManagerPropertyHartError("SensorType02", err);
                }

                val = GetSensorClass(this._iSensor_Type_01.Value);
                // A non-zero second-sensor code forces the dual wiring 5. Setting it back to 0
                // drops wiring 5 to 2 and leaves wiring 3 or 4 alone.
                if (type != 0)
                {
                    this._iWire_01.Value = 5; //>-通道2输入形式
                }
                else
                {
                    if (this._iWire_01.Value == 5)
                    {
                        this._iWire_01.Value = 2; //>-通道1传感器接线方式
                    }
                }

                this._iSensor_Mode.Value = GetSensorMode(SensorInfoEditType.SensorType, type, this.SensorUnit01);

                this._iSensor_Type_01.Status = HValueStatus.Bad;
                this._iSensor_Type_02.Status = HValueStatus.Bad;
                this._iSensor_Mode.Status = HValueStatus.Bad;
                this._iSensor_Mode.Status = HValueStatus.Bad;
                this._iWire_01.Status = HValueStatus.Bad;
                this._iPtx_Value.Status = HValueStatus.Bad;
                this._iPot_Value.Status = HValueStatus.Bad;

                // The type is shifted unmasked; supportSensors02 codes (≤13) fit the nibble. For
                // example, type 10 with mode 0 gives 0xA0.
                sensor = (byte)((type << 4) | this._iSensor_Mode.Value);

                data = BitConverter.GetBytes(this._iPtx_Value.Value);
                Array.Reverse(data);

                return this.SendCommand(131, new byte[] { this._iSensor_Type_01.Value, sensor, this._iWire_01.Value, data[0], data[1], this._iPot_Value.Value });
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Starts from the cached mode. A type change forces 0 for resistor and voltage classes and
        /// keeps it otherwise. A unit change sets 1 for unit codes 0x20–0x23 inclusive and 0 for
        /// anything else, so 0x21 gives 1 and 0x25 gives 0.
        /// </summary>
        protected byte GetSensorMode(SensorInfoEditType editType, byte type, byte unit)
        {
            byte mode = this._iSensor_Mode.Value;

            switch (editType)
            {
                case SensorInfoEditType.SensorType:
                    switch (GetSensorClass(type))
                    {
                        case SensorClass.Resistor:
                            mode = (byte)0;
                            break;
                        case SensorClass.TemperatureCouple:
                            break;
                        case SensorClass.Voltage:
                            mode = (byte)0;
                            break;
                        case SensorClass.other:
                            break;
                    }
                    break;
                case SensorInfoEditType.SensorUnit:                    
                    if (unit >= 0x20 && unit <= 0x23)
                    {
                        mode = (byte)0x01;
                    }
                    else
                    {
                        mode = (byte)0x00;
                    }
                    break;
            }
            return mode;
        }

        /// <summary>
        /// Sends the 131 block with only the low-nibble mode replaced. mode is ORed in unmasked, so
        /// values above 15 would change the type-2 nibble too. Refresh errors are reported under
        /// "SensorType01".
        /// </summary>
        public virtual HartError WriteSensorMode(byte mode)
        {
            HartError err;
            if ((!this._iSensor_Type_01.IsGood) || (!this._iSensor_Type_02.IsGood) || (!this._iWire_01.IsGood) || (!this._iPtx_Value.IsGood) || (!this._iPot_Value.IsGood))
            {
                err = this.ReadSensorInfo();
                this.ManagerPropertyHartError("SensorType01", err);
            }

            this._iSensor_Type_01.Status = HValueStatus.Bad;
            this._iSensor_Type_02.Status = HValueStatus.Bad;
            this._iSensor_Mode.Status = HValueStatus.Bad;
            this._iWire_01.Status = HValueStatus.Bad;
            this._iPtx_Value.Status = HValueStatus.Bad;
            this._iPot_Value.Status = HValueStatus.Bad;

            byte sensor = (byte)((this._iSensor_Type_02.Value << 4) | mode);

            byte[] data = BitConverter.GetBytes(this._iPtx_Value.Value);
            Array.Reverse(data);

            return SendCommand(131, new byte[] { this._iSensor_Type_01.Value, sensor, this._iWire_01.Value, data[0], data[1], this._iPot_Value.Value });
        }

        /// <summary>
        /// 设置单位
        /// </summary>
        public override HartError WritePVUnit(byte pvUnitCode)
        {
            // Two steps in a fixed order: the mode derived from the new unit is written via 131
            // first, then the unit itself through the base. The 131 error is only reported and
            // does not stop the unit write.
            this._iSensor_Mode.Value = GetSensorMode(SensorInfoEditType.SensorUnit, this._iSensor_Type_01.Value, pvUnitCode);
            HartError err = this.WriteSensorMode(this._iSensor_Mode.Value);
            this.ManagerPropertyHartError("SensorType01", err, true);

            // Blocks the calling thread for 2 s between the two device writes.
            System.Threading.Thread.Sleep(2000);

            return base.WritePVUnit(pvUnitCode);
        }

        /// <summary>
        /// Converts the serial to big-endian and drops its top byte: 0x00123456 becomes
        /// {00,12,34,56} and sends 12 34 56. Any value above 0xFFFFFF loses its highest byte.
        /// </summary>
        protected HartError WriteSensorSN(uint snValue)
        {
            this._iSensor_SN.Status = HValueStatus.Bad;
            byte[] bs = BitConverter.GetBytes(snValue);
            Array.Reverse(bs);
            byte[] sn = new byte[3];
            Array.Copy(bs, 1,sn,0 , sn.Length);

            return SendCommand(49, new byte[] { sn[0], sn[1], sn[2] });
        }
        /// <summary>
        /// 写传感器连接方式
        /// </summary>
        protected virtual HartError WriteWires(byte wire)
        {
            // Sends the 131 block with a new wire code and adjusts type 2 to match. Dual wiring 5
            // with no second sensor sets type 2 to 9. Wiring 3 or 4 clears type 2 to 0. Wiring 2
            // and other codes leave it alone.
            HartError err;
            if ((!this._iSensor_Mode.IsGood) || (!this._iSensor_Type_02.IsGood) || (!this._iSensor_Type_01.IsGood) || (!this._iPtx_Value.IsGood) || (!this._iPot_Value.IsGood))
            {
                err =this.ReadSensorInfo();
                this.ManagerPropertyHartError("SensorType01", err);
            }

            if (wire == 5)
            {
                if (this._iSensor_Type_02.Value == 0)
                {
                    this._iSensor_Type_02.Value = 9; //>-Sensor 1, Sensor 2 redundant
                }
            }
            else if (wire == 3 || wire == 4)
            {
                this._iSensor_Type_02.Value = 0;
            }

            this._iSensor_Type_01.Status = HValueStatus.Bad;
            this._iSensor_Type_02.Status = HValueStatus.Bad;
            this._iSensor_Mode.Status = HValueStatus.Bad;
            this._iWire_01.Status = HValueStatus.Bad;
            this._iPtx_Value.Status = HValueStatus.Bad;
            this._iPot_Value.Status = HValueStatus.Bad;

            byte sensor = (byte)((this._iSensor_Type_02.Value << 4) | this._iSensor_Mode.Value);

            byte[] data = BitConverter.GetBytes(this._iPtx_Value.Value);
            Array.Reverse(data);

            // The wire byte is the argument itself; the cached wire value is only marked Bad.
            return this.SendCommand(131, new byte[] { this._iSensor_Type_01.Value, sensor, wire, data[0], data[1], this._iPot_Value.Value });
        }
        #endregion

        #region ReadCJCInfo()
        /// <summary>
        /// The unit cache is cleared too, because the 134 reply also carries the unit.
        /// </summary>
        protected HartError ReadCJCInfo()
        {
            this._iCJC_Type_01.Status = HValueStatus.Bad;
            this._iTemperature_Unit.Status = HValueStatus.Bad;
            this._iCJC_Fixed_Value_01.Status = HValueStatus.Bad;
            this._iCJC_Offset_Value.Status = HValueStatus.Bad;

            return this.SendCommand(134,null);
        }

        #endregion

        #region WriteCJCType; WriteCJCValue

        /// <summary>
        /// Refreshes the other three fields when stale, then sends a 10-byte 135 frame: the new
        /// type, the cached unit, the fixed value and the offset.
        /// </summary>
        protected HartError WriteCJCType(byte cjcType)
        {
            HartError err;
            if ((!this._iCJC_Fixed_Value_01.IsGood) || (!this._iTemperature_Unit.IsGood) || (!this._iCJC_Offset_Value.IsGood))
            {
                err = this.ReadCJCInfo();
                this.ManagerPropertyHartError("CJCType01", err);
            }

            this._iCJC_Type_01.Status = HValueStatus.Bad;
            this._iTemperature_Unit.Status = HValueStatus.Bad;
            this._iCJC_Fixed_Value_01.Status = HValueStatus.Bad;
            this._iCJC_Offset_Value.Status = HValueStatus.Bad;

            List<byte> buffer = new List<byte>();
            buffer.Add(cjcType);
            buffer.Add(this._iTemperature_Unit.Value);
            buffer.AddRange(Hart.FloatToBytes(this._iCJC_Fixed_Value_01.Value));
            buffer.AddRange(Hart.FloatToBytes(this._iCJC_Offset_Value.Value));

            return this.SendCommand(135, buffer.ToArray());
        }

        /// <summary>
        /// Mirror of WriteCJCType: the type, unit and offset come from cache and the fixed value is
        /// replaced. Refresh errors are reported under "CJCType01".
        /// </summary>
        protected HartError WriteCJCValue(float value)
        {
            HartError err;
            if ((!this._iCJC_Type_01.IsGood) || (!this._iTemperature_Unit.IsGood) || (!this._iCJC_Offset_Value.IsGood))
            {
                err = this.ReadCJCInfo();
                this.ManagerPropertyHartError("CJCType01", err);
            }

            this._iCJC_Type_01.Status = HValueStatus.Bad;
            this._iTemperature_Unit.Status = HValueStatus.Bad;
            this._iCJC_Fixed_Value_01.Status = HValueStatus.Bad;
            this._iCJC_Offset_Value.Status = HValueStatus.Bad;

            List<byte> buffer = new List<byte>();
            buffer.Add(this._iCJC_Type_01.Value);
            buffer.Add(this._iTemperature_Unit.Value);
            buffer.AddRange(Hart.FloatToBytes(value));
            buffer.AddRange(Hart.FloatToBytes(this._iCJC_Offset_Value.Value));

            return this.SendCommand(135, buffer.ToArray());
        }

        #endregion

        #region WriteSensor2WireOffset

        /// <summary>
        /// Command 133 always carries both offsets, so the one not being written must be current;
        /// only that one is checked before a 130 refresh. Any sensorNo other than 1 or 2 sends
        /// nothing.
        /// </summary>
        protected HartError WriteSensor2WireOffset(int sensorNo, float value)
        {
            if (sensorNo == 1)
            {
                if (!this._iSensor_2Wire_Offset_02.IsGood)
                {
                    HartError err = this.ReadSensorInfo();
                    this.ManagerPropertyHartError("Sensor2WireOffset01", err);
                }

                this._iSensor_2Wire_Offset_01.Status = HValueStatus.Bad;
                this._iSensor_2Wire_Offset_02.Status = HValueStatus.Bad;

                List<byte> buffer = new List<byte>();
                buffer.AddRange(Hart.FloatToBytes(value));
                buffer.AddRange(Hart.FloatToBytes(this._iSensor_2Wire_Offset_02.Value));

                return this.SendCommand(133, buffer.ToArray());
            }
            else if (sensorNo == 2)
            {
                if (!this._iSensor_2Wire_Offset_01.IsGood)
                {
                    HartError err = this.ReadSensorInfo();
                    this.ManagerPropertyHartError("Sensor2WireOffset02", err);
                }

                this._iSensor_2Wire_Offset_01.Status = HValueStatus.Bad;
                this._iSensor_2Wire_Offset_02.Status = HValueStatus.Bad;

                List<byte> buffer = new List<byte>();
                buffer.AddRange(Hart.FloatToBytes(this._iSensor_2Wire_Offset_01.Value));
                buffer.AddRange(Hart.FloatToBytes(value));

                return this.SendCommand(133, buffer.ToArray());
            }

            return HartError.NoError;
        }

        #endregion

        #region WriteTemperatureOffset; ResetTemperatureOffset

        /// <summary>
        /// New offset = reference − live reading + current offset. With an offset of 0.5, a reading
        /// of 25.3 and a reference of 25.0, it sends 0.2. The trim getter may re-read via 130, and
        /// SensorValue01 always reads the PV.
        /// </summary>
        protected HartError WriteTemperatureOffset(float refValue)
        {            
            List<byte> buffer = new List<byte>();
            float val = this.SensorTrimSinglePoint01;
            float val2 = this.SensorValue01;

            // Statuses drop only after both reads above, because those getters would otherwise
            // trigger extra refreshes. The buffer uses the cached unit value regardless.
            this._iTemperature_Unit.Status = HValueStatus.Bad;
            this._iSensor_Trim_Single_Point_01.Status = HValueStatus.Bad;

            buffer.Add(this._iTemperature_Unit.Value);
            buffer.AddRange(Hart.FloatToBytes(refValue-val2+val));

            return this.SendCommand(132, buffer.ToArray());
        }

        /// <summary>
        /// The unit must be current because command 132 resends it together with the zero offset.
        /// </summary>
        protected HartError ResetTemperatureOffset()
        {
            List<byte> buffer = new List<byte>();

            if (!this._iTemperature_Unit.IsGood)
            {
                HartError err = this.ReadSensorInfo();
                this.ManagerPropertyHartError("SensorTrimRestore01", err);
            }

            buffer.Add(this._iTemperature_Unit.Value);
            buffer.AddRange(Hart.FloatToBytes(0));

            this._iTemperature_Unit.Status = HValueStatus.Bad;
            this._iSensor_Trim_Single_Point_01.Status = HValueStatus.Bad;

            return this.SendCommand(132, buffer.ToArray());
        }

        #endregion

        #region temperature sensor interface
        /// <summary>
        /// Base values fill lrv and urv. trimInfo is replaced with their strings, upper first,
        /// formatted in the current culture, and the result is always true whatever the base
        /// returns.
        /// </summary>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            bool res = true;
            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);

            string[] t = new string[2];
            t[0] = urv.ToString();
            t[1] = lrv.ToString();
            trimInfo = t;
            return res;
        }            

        #region Sensor info
        /// <summary>
        /// Codes outside supportSensors01 give NoClass. 3, 4, 20 and 21 are resistor; 15, 16, 18,
        /// 19 and 23 are voltage; 5–14 are thermocouple; 0, 1, 2 and 22 are other. Listed code 17
        /// matches no branch and also ends as NoClass.
        /// </summary>
        protected virtual SensorClass GetSensorClass(byte sensorType)
        {
            if (!this.supportSensors01.ContainsKey(sensorType))
                return SensorClass.NoClass;

            if (sensorType == 3 || sensorType == 4 ||
               sensorType == 20 || sensorType == 21)
            {
                return SensorClass.Resistor;
            }
            else if (sensorType == 15 || sensorType == 16 || sensorType == 18 ||
                    sensorType == 19 || sensorType == 23)
            {
                return SensorClass.Voltage;
            }
            else if (sensorType >= 5 && sensorType <= 14)
            {
                return SensorClass.TemperatureCouple;
            }
            else if (sensorType == 0 || sensorType == 1 || sensorType == 2 || sensorType == 22)
            {
                return SensorClass.other;
            }

            return SensorClass.NoClass;
        }

        /// <summary>
        /// Sensor 1 uses the type table and sensor 2 the second-sensor table. Unknown codes or
        /// other sensor numbers fall back to the base name.
        /// </summary>
        public override string GetSensorName(int sensorNo, byte value)
        {
            if (sensorNo == 1)
            {
                if (this.supportSensors01.ContainsKey(value))
                    return this.supportSensors01[value];
            }
            else if (sensorNo == 2)
            {
                if (this.supportSensors02.ContainsKey(value))
                    return this.supportSensors02[value];
            }

            return base.GetSensorName(sensorNo, value);
        }

        /// <summary>
        /// Returns the internal dictionaries themselves, so callers that modify them change this
        /// object's lookups. Other sensor numbers get a new empty dictionary.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            if (sensorNo == 1)
            {
                return this.supportSensors01;
            }
            else if (sensorNo == 2)
            {
                return this.supportSensors02;
            }

            return new Dictionary<byte, string>();
        }

        public override string GetWiresName(byte value)
        {
            if (this.supportWires1.ContainsKey(value))
            {
                return this.supportWires1[value];
            }

            return base.GetWiresName(value);
        }

        /// <summary>
        /// Returns the field, not a copy.
        /// </summary>
        public override Dictionary<byte, string> GetWiresNames()
        {
            return this.supportWires1;
        }

        /// <summary>
        /// Picks the first and fourth entries by enumeration position rather than by key. The
        /// constructor adds keys 2, 3, 4, 5 in that order. ElementAt throws if fewer than four
        /// entries exist.
        /// </summary>
        public override Dictionary<byte, string> Get2WireName()
        {
            Dictionary<byte, string> dic = new Dictionary<byte, string>();
            dic.Add(this.supportWires1.Keys.ElementAt(0), this.supportWires1.Values.ElementAt(0));
            dic.Add(this.supportWires1.Keys.ElementAt(3), this.supportWires1.Values.ElementAt(3));
            return dic;
        }        
        #endregion

        #region CJC info

        /// <summary>
        /// Only sensor 1 has CJC names; unknown codes fall back to the base, and other sensors get
        /// an empty string.
        /// </summary>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            if (sensorNo == 1)
            {
                if (this.supportCJCTypes01.ContainsKey(value))
                {
                    return this.supportCJCTypes01[value];
                }

                return base.GetCJCTypeName(sensorNo, value);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// The same table is returned for every sensor number.
        /// </summary>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            return this.supportCJCTypes01;
        }
        #endregion 
        #endregion
    }
}
