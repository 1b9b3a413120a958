/*
 * Drives a two-input HART temperature transmitter. It registers reply parsers for the commands it
 * uses, keeps decoded values in HValueStatus caches, and builds request frames from those caches.
 * Sensor types exist in two forms: the unified codes keyed in supportSensors and shown to callers,
 * and the device-local type byte that command 145 returns and command 146 writes together with an
 * input-range byte. The parser and the write methods translate between the two forms. Getters
 * either mark caches dirty or check IsGood, request a read, and return what the registered parser
 * refilled. Configuration and compensation setters send whole frames whose unchanged fields come
 * from the cache, so the matching read must have filled it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART.Common;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// Beyond the inherited caches, it adds input-range, measure-type and bias caches. The
    /// constructor fills five code-to-name tables. It also points the parser entries for commands
    /// 3, 14, 15, 34, 44, 49, 138, 143 to 146, 202 and 203 at the handlers below.
    /// </summary>
    public class VDD_00BC_BC7A_AA : HartTemperatureTransmitterDevice
    {

        #region Privates

        /// <summary>
        /// Holds the input-range byte, byte 0 of the command 145 and 146 replies.
        /// Command145_ParseData recognises 0 (V_Type), 1 (VLinear_Type), 128
        /// (GENERAL_RESISTANCE_TYPE) and 129 (GENERAL_LINEAR_TYPE). It uses this byte to turn the
        /// device-local type into a unified code. The write methods derive a fresh range from the
        /// type and fall back to this cached value only when the type matches none of their ranges.
        /// </summary>
        protected HValueStatus<byte> _iInputRange = new HValueStatus<byte>();
        /// <summary>
        /// Holds byte 4 of the command 145 and 146 replies. It goes back as the fifth byte of every
        /// command 146 frame. Each write method first resets it to 0 in place when the wire code is
        /// below 3 and the value is above 2.
        /// </summary>
        protected HValueStatus<byte> _iSensorMeasureType = new HValueStatus<byte>();   // Sensor1 Type         


        /// <summary>
        /// The bias unit and the two bias values come from byte 5, bytes 6 to 9 and bytes 10 to 13
        /// of the command 143 reply. The command 144 write methods only echo them back from this
        /// cache.
        /// </summary>
        protected HValueStatus<byte> _iBiasUnit = new HValueStatus<byte>();
        protected HValueStatus<float> _iBias1 = new HValueStatus<float>();
        protected HValueStatus<float> _iBias2 = new HValueStatus<float>();

        /// <summary>
        /// Maps unified sensor type codes to display names for GetSensorName. The codes form four
        /// families: 0~400 ohm, 0~2000 ohm, -10~100 mV and -100~1000 mV. For the named types, each
        /// second family sits 16 below the first: Pt100 is 102 and 86, and TC Type K is 134 and
        /// 118.
        /// </summary>
        protected Dictionary<byte, string> supportSensors;
        /// <summary>
        /// Wire-code names for resistance sensors, codes 0 to 4. GetWiresName and GetWiresNames use
        /// this table when the sensor class is RTD.
        /// </summary>
        private Dictionary<byte, string> supportRTDWires;
        /// <summary>
        /// Wire codes 0 to 2 read as single connection and 3 to 5 as double. This matches the write
        /// methods, which fold 1 and 2 to 0 and 4 to 3 for thermocouple and mV types.
        /// </summary>
        private Dictionary<byte, string> supportTCWires;
        /// <summary>
        /// CJC type names. GetCJCTypeNames offers all three only for TC and mV classes and lists
        /// just code 0 for the others. WriteCJCTypes likewise refuses any non-zero code for
        /// resistance types.
        /// </summary>
        private Dictionary<byte, string> cjcTypes;
        /// <summary>
        /// CJC unit codes 32 to 35. GetCJCUnitNames returns this table only for TC and mV classes,
        /// while GetCJCUnitName names these codes for any class.
        /// </summary>
        private Dictionary<byte, string> cjcUnits;

        #endregion

        #region 构造

        /// <summary>
        ///  初始化一个新的VDD.
        /// </summary>
        /// <param name="hart">Hart对象</param>
        /// <param name="uniqIdentifier">唯一标识</param>
        public VDD_00BC_BC7A_AA(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // The 0~400 ohm family. Codes 0 and 1 are the unlinearised and table entries, and 100
            // to 108 and 240 to 242 are the named sensors. GetSensorClass and the write methods
            // test these same ranges, so a code added here outside them is classed unknown and
            // gets no range mapping when written.
            supportSensors = new Dictionary<byte, string>();
            supportSensors.Add((byte)0, "No linearyzation (0~400 ohm)");
            supportSensors.Add((byte)1, "Linearyzation table (0~400 ohm)");
            supportSensors.Add((byte)100, "Pt10 a=0.003850 (0~400 ohm)");
            supportSensors.Add((byte)101, "Pt50 a=0.003850 (0~400 ohm)");
            supportSensors.Add((byte)102, "Pt100 a=0.003850 (0~400 ohm)");
            supportSensors.Add((byte)103, "Pt200 a=0.003850 (0~400 ohm)");
            supportSensors.Add((byte)104, "Pt500 a=0.003850 (0~400 ohm)");
            supportSensors.Add((byte)105, "Pt1000 a=0.003850 (0~400 ohm)");
            supportSensors.Add((byte)108, "Pt100 a=0.003916 (0~400 ohm)");
            supportSensors.Add((byte)240, "Pt98 a=0.003023 (0~400 ohm)");
            supportSensors.Add((byte)241, "Ni100 (0~400 ohm)");
            supportSensors.Add((byte)242, "Cu100 (0~400 ohm)");

            // The 0~2000 ohm family, 16 below the first. On the device it uses input range 129.
            // Its named codes go out as the code plus 16 (86 is sent as 102), while 16 and 17 go
            // out as 0 and 1.
            supportSensors.Add((byte)16, "No linearyzation (0~2000 ohm)");
            supportSensors.Add((byte)17, "Linearyzation table (0~2000 ohm)");
            supportSensors.Add((byte)84, "Pt10 a=0.003850 (0~2000 ohm)");
            supportSensors.Add((byte)85, "Pt50 a=0.003850 (0~2000 ohm)");
            supportSensors.Add((byte)86, "Pt100 a=0.003850 (0~2000 ohm)");
            supportSensors.Add((byte)87, "Pt200 a=0.003850 (0~2000 ohm)");
            supportSensors.Add((byte)88, "Pt500 a=0.003850 (0~2000 ohm)");
            supportSensors.Add((byte)89, "Pt1000 a=0.003850 (0~2000 ohm)");
            supportSensors.Add((byte)92, "Pt100 a=0.003916 (0~2000 ohm)");
            supportSensors.Add((byte)224, "Pt98 a=0.003023 (0~2000 ohm)");
            supportSensors.Add((byte)225, "Ni100 (0~2000 ohm)");
            supportSensors.Add((byte)226, "Cu100 (0~2000 ohm)");

            // The -10~100 mV family uses input range 0. Codes 32 and 33 are sent as device types 0
            // and 1, and thermocouple codes 128 to 138 are sent unchanged.
            supportSensors.Add((byte)32, "No linearyzation (-10~100 mV)");
            supportSensors.Add((byte)33, "Linearyzation table (-10~100 mV)");
            supportSensors.Add((byte)128, "TC Type B (-10~100 mV)");
            supportSensors.Add((byte)131, "TC Type E (-10~100 mV)");
            supportSensors.Add((byte)133, "TC Type J (-10~100 mV)");
            supportSensors.Add((byte)134, "TC Type K (-10~100 mV)");
            supportSensors.Add((byte)135, "TC Type N (-10~100 mV)");
            supportSensors.Add((byte)136, "TC Type R (-10~100 mV)");
            supportSensors.Add((byte)137, "TC Type S (-10~100 mV)");
            supportSensors.Add((byte)138, "TC Type T (-10~100 mV)");

            // The -100~1000 mV family uses input range 1. Codes 48 and 49 are sent as 0 and 1, and
            // thermocouple codes 112 to 122 as the code plus 16, so 118 goes out as 134.
            supportSensors.Add((byte)48, "No linearyzation (-100~1000 mV)");
            supportSensors.Add((byte)49, "Linearyzation table (-100~1000 mV)");
            supportSensors.Add((byte)112, "TC Type B (-100~1000 mV)");
            supportSensors.Add((byte)115, "TC Type E (-100~1000 mV)");
            supportSensors.Add((byte)117, "TC Type J (-100~1000 mV)");
            supportSensors.Add((byte)118, "TC Type K (-100~1000 mV)");
            supportSensors.Add((byte)119, "TC Type N (-100~1000 mV)");
            supportSensors.Add((byte)120, "TC Type R (-100~1000 mV)");
            supportSensors.Add((byte)121, "TC Type S (-100~1000 mV)");
            supportSensors.Add((byte)122, "TC Type T (-100~1000 mV)");


            supportRTDWires = new Dictionary<byte, string>();
            supportRTDWires.Add((byte)0, "2Wire");
            supportRTDWires.Add((byte)1, "3Wire");
            supportRTDWires.Add((byte)2, "4Wire");
            supportRTDWires.Add((byte)3, "2*2Wire");
            supportRTDWires.Add((byte)4, "2*3Wire");

            supportTCWires = new Dictionary<byte, string>();
            supportTCWires.Add((byte)0, "Single Connection");
            supportTCWires.Add((byte)1, "Single Connection");
            supportTCWires.Add((byte)2, "Single Connection");
            supportTCWires.Add((byte)3, "Double Connection");
            supportTCWires.Add((byte)4, "Double Connection");
            supportTCWires.Add((byte)5, "Double Connection");

            cjcTypes = new Dictionary<byte, string>();
            cjcTypes.Add((byte)0, "No CJC");
            cjcTypes.Add((byte)1, "Internal/Remote CJC");
            cjcTypes.Add((byte)2, "External CJC");

            cjcUnits = new Dictionary<byte, string>();
            cjcUnits.Add((byte)32, "degC");
            cjcUnits.Add((byte)33, "degF");
            cjcUnits.Add((byte)34, "degR");
            cjcUnits.Add((byte)35, "Kelvin");

            #region  温度2X0系列

            // 命令3： 读取动态变量和温度
            TemperatureSensorsCommandParsers[3] = Command3_ParseData;

            // 命令14：读取变送器的设备信息
            TemperatureSensorsCommandParsers[14] = Command14_ParseData;

            // 命令15：读取变送器信息       
            TemperatureSensorsCommandParsers[15] = Command15_ParseData;

            // 命令34：写阻尼值       
            TemperatureSensorsCommandParsers[34] = Command34_ParseData;

            // 命令44：写PV单位
            TemperatureSensorsCommandParsers[44] = Command44_ParseData;

            // 命令49：写变送器传感器序列号
            TemperatureSensorsCommandParsers[49] = Command49_ParseData;

            // 命令138： 复位
            TemperatureSensorsCommandParsers[138] = Command138_ParseData;

            // 命令143：读取输出和补偿参数
            TemperatureSensorsCommandParsers[143] = Command143_ParseData;

            // 命令144：写输出和补偿参数
            TemperatureSensorsCommandParsers[144] = Command144_ParseData;

            // 命令145：读取通用配置参数
            TemperatureSensorsCommandParsers[145] = Command145_ParseData;

            // 命令146：写通用配置参数
            TemperatureSensorsCommandParsers[146] = Command146_ParseData;

            // 命令202：量程下限微调
            TemperatureSensorsCommandParsers[202] = Command202_ParseData;

            // 命令203：量程上限微调
            TemperatureSensorsCommandParsers[203] = Command203_ParseData;

            #endregion
        }

        #endregion

        #region Command Parsers

        /// <summary>
        /// 命令3：读取变送器的传感器值和单位
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command3_ParseData(HartFrame rcvFrame)
        {
            //  读取PV
            HartError hartError = base.Command3_ParseData(rcvFrame);
            // After the base parser, the sensor 1 unit is at byte 9 with its float at bytes 10 to
            // 13, and the sensor 2 unit is at byte 14 with its float at bytes 15 to 18. The test
            // needs at least 20 bytes. A shorter reply leaves these four fields as they were,
            // which after ReadSensorValueAndUnit means dirty.
            if (rcvFrame.DataCount > 19)
            {
                //iSensor_Unit_01 
                _iSensor_Unit_01.Value = rcvFrame.Data[9];

                _iSensor_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 10);

                //iSensor_Unit_02 
                _iSensor_Unit_02.Value = rcvFrame.Data[14];

                _iSensor_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 15);

                // All four become good together, and only when the whole two-sensor block was
                // present.
                _iSensor_Unit_02.Status = _iSensor_Value_02.Status = _iSensor_Unit_01.Status = _iSensor_Value_01.Status = HValueStatus.IsGood;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// 命令14：读取变送器传感器信息。
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command14_ParseData(HartFrame rcvFrame)
        {
            //  读取PV
            var hartError = base.Command14_ParseData(rcvFrame);
            // The base parser fills the generic sensor fields. Their values and statuses are
            // copied to sensor 1, so each sensor 1 field is good only when its generic source is.
            // _iSensor_SN_01 is also set by the command 49 handler.
            _iSensor_SN_01.Value = _iSensor_SN.Value; //iSensor_SN_01
            _iSensor_Unit_01.Value = _iSensor_Unit_Code.Value; //iSensor_Unit_01
            _iSensor_Upper_Limit_01.Value = _iSensor_Upper_Limit.Value; //iSensor_Upper_Limit_01
            _iSensor_Lower_Limit_01.Value = _iSensor_Lower_Limit.Value; //iSensor_Lower_Limit_01
            _iSensor_Min_Span_01.Value = _iSensor_Min_Span.Value; //iSensor_Min_Span_01

            _iSensor_SN_01.Status = _iSensor_SN.Status; //iSensor_SN_01
            _iSensor_Unit_01.Status = _iSensor_Unit_Code.Status; //iSensor_Unit_01
            _iSensor_Upper_Limit_01.Status = _iSensor_Upper_Limit.Status;  //iSensor_Upper_Limit_01;
            _iSensor_Lower_Limit_01.Status = _iSensor_Lower_Limit.Status;  //iSensor_Lower_Limit_01;
            _iSensor_Min_Span_01.Status = _iSensor_Min_Span.Status; //iSensor_Min_Span_01;

            return hartError;
        }

        /// <summary>
        /// 命令15： 读取变送器信息(暂时只读取阻尼值)
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command15_ParseData(HartFrame rcvFrame)
        {
            var hartError = base.Command15_ParseData(rcvFrame);
            // Takes the damping from the base field _iDamping. Copying the status too keeps
            // SensorDamping01 from caching a value the base did not mark good.
            _iSensor_Damping_01.Value = _iDamping.Value;//阻尼
            _iSensor_Damping_01.Status = _iDamping.Status;//阻尼
            return hartError;
        }

        /// <summary>
        /// 命令34：写变送器的阻尼值。
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command34_ParseData(HartFrame rcvFrame)
        {
            // The damping write reply is handled the same way, so after a write the sensor 1
            // damping cache holds what the base parser took from that reply.
            var hartError = base.Command34_ParseData(rcvFrame);
            _iSensor_Damping_01.Value = _iDamping.Value;//阻尼
            _iSensor_Damping_01.Status = _iDamping.Status;//阻尼
            return hartError;
        }

        /// <summary>
        /// 命令44：写变送器的PV单位
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command44_ParseData(HartFrame rcvFrame)
        {
            var hartError = base.Command44_ParseData(rcvFrame);

            // The command 44 reply updates the base PV unit. Mirroring it into the sensor 1 unit
            // keeps SensorUnit01 in step after a unit write.
            _iSensor_Unit_01.Value = _iPV_Unit_Code.Value; // 传感器单位 
            _iSensor_Unit_01.Status = _iPV_Unit_Code.Status; // 传感器单位 
            return hartError;
        }

        /// <summary>
        /// 命令49：写变送器的传感器序列号
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        private HartError Command49_ParseData(HartFrame rcvFrame)
        {
            // The serial number is three bytes, most significant first. They are laid reversed
            // into a four-byte array with a zero top byte. On a little-endian host, BitConverter
            // then yields the 24-bit value: reply bytes 01 02 03 give 0x010203, which is 66051.
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_SN_01.Value = BitConverter.ToUInt32(new byte[] { rcvFrame.Data[2], rcvFrame.Data[1], rcvFrame.Data[0], 0 }, 0);
                _iSensor_SN_01.Status = HValueStatus.IsGood;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// 命令138：复位命令
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command138_ParseData(HartFrame rcvFrame)
        {
            // Nothing from the reset reply is stored.
            return HartError.NoError;
        }

        /// <summary>
        /// 命令143：读取输出参数。
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command143_ParseData(HartFrame rcvFrame)
        {
            // The command 143 reply is at least 23 bytes. Byte 0 is the CJC unit and bytes 1 to 4
            // the CJC fixed value. Byte 5 is the bias unit, with biases at 6 to 9 and 10 to 13.
            // Byte 14 is not read, and the two-wire offsets sit at 15 to 18 and 19 to 22.
            if (rcvFrame.DataCount >= 23)
            {
                _iCJC_Unit_01.Value = rcvFrame.Data[0];
                _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                _iBiasUnit.Value = rcvFrame.Data[5];
                _iBias1.Value = Hart.BytesToFloat(rcvFrame.Data, 6);
                _iBias2.Value = Hart.BytesToFloat(rcvFrame.Data, 10);
                _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 15);
                _iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 19);

                // Only these four statuses are set. The write methods test _iCJC_Fixed_Value_01 or
                // _iCJC_Unit_01 to decide whether to read the block before echoing it.
                _iSensor_2Wire_Offset_02.Status = _iSensor_2Wire_Offset_01.Status = _iCJC_Fixed_Value_01.Status = _iCJC_Unit_01.Status = HValueStatus.IsGood;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// 命令144：写输出参数。
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command144_ParseData(HartFrame rcvFrame)
        {
            // Decodes the command 144 reply with the command 143 layout, so after a write the
            // cache holds what the reply carried.
            return Command143_ParseData(rcvFrame);
        }

        /// <summary>
        /// 命令145：读取传感器测量类型。
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command145_ParseData(HartFrame rcvFrame)
        {
            // Requires at least six bytes but reads only bytes 0 to 4: input range, wire code, CJC
            // type, device-local sensor type and measure type.
            if (rcvFrame.DataCount > 5)
            {
                _iInputRange.Value = rcvFrame.Data[0];//量程类型
                _iWire_01.Value = rcvFrame.Data[1]; // 接线方式
                _iCJC_Type_01.Value = rcvFrame.Data[2]; // 冷节补偿

                var sensorType = rcvFrame.Data[3];
                _iSensorMeasureType.Value = rcvFrame.Data[4];

                // The device reports the type relative to its input range. This switch turns it
                // into the unified code used by supportSensors and GetSensorClass, the reverse of
                // the mapping in WriteSensorType.
                switch (_iInputRange.Value)
                {
                    case 0: // V_Type

                        // Range 0: device types 0 and 1 become 32 and 33, and thermocouple types
                        // 128 to 138 stay as they are.
                        if (sensorType == 0 || sensorType == 1)
                            _iSensor_Type_01.Value = (byte)(sensorType + 32);
                        else
                            _iSensor_Type_01.Value = sensorType;
                        break;

                    case 1: // VLinear_Type
                        // Range 1: 0 and 1 become 48 and 49, and other types drop by 16. So device
                        // type 134 becomes 118, TC Type K on the -100~1000 mV range.
                        if (sensorType == 0 || sensorType == 1)
                            _iSensor_Type_01.Value = (byte)(sensorType + 48);
                        else
                            _iSensor_Type_01.Value = (byte)(sensorType - 16);
                        break;

                    case 128: // GENERAL_RESISTANCE_TYPE:
                        // Range 128 uses the device byte directly: 0, 1, 100 to 108 and 240 to
                        // 242.
                        _iSensor_Type_01.Value = sensorType;
                        break;

                    case 129: // GENERAL_LINEAR_TYPE:
                        // Range 129: 0 and 1 become 16 and 17, and other types drop by 16. For
                        // example, device 102 becomes 86 and 241 becomes 225.
                        if (sensorType == 0 || sensorType == 1)
                            _iSensor_Type_01.Value = (byte)(sensorType + 16);
                        else
                            _iSensor_Type_01.Value = (byte)(sensorType - 16);
                        break;

                    // Any other range byte leaves _iSensor_Type_01 holding its earlier value, and
                    // the status line below still marks it good.
                    default:
                        break;
                }

                //iSensor_Type_01, iWire_01, CJC_Type_01, sensorType2 
                _iInputRange.Status = _iSensor_Type_01.Status = _iWire_01.Status = _iCJC_Type_01.Status = _iSensorMeasureType.Status = HValueStatus.IsGood;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// 命令146：写传感器测量类型。
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command146_ParseData(HartFrame rcvFrame)
        {
            // Decodes the command 146 reply with the command 145 layout, so the configuration
            // cache refreshes from the write reply.
            return Command145_ParseData(rcvFrame);
        }

        /// <summary>
        /// 命令202：设置传感器下限微调
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command202_ParseData(HartFrame rcvFrame)
        {
            // The trim replies are not decoded. Nothing in this class marks the limit caches dirty
            // after a trim.
            return HartError.NoError;
        }

        /// <summary>
        /// 命令203：设置传感器上限微调
        /// </summary>
        /// <param name="rcvFrame">接收的帧</param>
        /// <returns>错误码</returns>
        protected HartError Command203_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 是否支持主配置，量程转换器可以通过主配置改变量程，但是温度变送器需要独立的设置要求。
        /// </summary>
        public override TrimInfoMode DeviceTrimInfoMode
        {
            get { return TrimInfoMode.SupportSetUrvAndLrv; }
        }

        #region PV值、单位



        /// <summary>
        /// 是否支持双传感器
        /// </summary>
        public override bool IsSecondSensorEnable
        {
            get { return true; }
        }

        public override float SensorValue01
        {
            get
            {
                // Has no IsGood check, so each read of either sensor value or of SensorUnit01
                // calls ReadSensorValueAndUnit again. Reading both values and the unit means three
                // separate reads.
                var hartError = ReadSensorValueAndUnit();
                ManagerPropertyHartError("SensorValue01", hartError);
                return _iSensor_Value_01.Value;
            }
        }

        public override float SensorValue02
        {
            get
            {
                var hartError = ReadSensorValueAndUnit();
                ManagerPropertyHartError("SensorValue02", hartError);
                return _iSensor_Value_02.Value;
            }

        }

        public override byte SensorUnit01
        {
            get
            {
                var hartError = ReadSensorValueAndUnit();
                ManagerPropertyHartError("SensorUnit01", hartError);
                return _iSensor_Unit_01.Value;
            }
            set
            {
                // Goes through the base PV unit write. The command 44 handler then copies the PV
                // unit into the sensor 1 unit.
                var hartError = WriteSensorUnit(value);
                ManagerPropertyHartError("SensorUnit01", hartError, true);
            }
        }
        #endregion

        #region 主配置信息（含量程转换器的PV）
        /// <summary>
        /// These properties hand out the cache objects themselves, so callers see Value and Status
        /// change as later replies are parsed. The protected setters replace the object, not its
        /// value.
        /// </summary>
        public HValueStatus<byte> iInputRange
        {
            get
            {
                return _iInputRange;
            }
            protected set { _iInputRange = value; }
        }

        public HValueStatus<byte> iSensorMeasureType
        {
            get
            {
                return _iSensorMeasureType;
            }
            protected set { _iSensorMeasureType = value; }
        }

        public HValueStatus<byte> iBiasUnit
        {
            get
            {
                return _iBiasUnit;
            }
            protected set { _iBiasUnit = value; }
        }

        public HValueStatus<float> iBias1
        {
            get
            {
                return _iBias1;
            }
            protected set { _iBias1 = value; }
        }

        public HValueStatus<float> iBias2
        {
            get
            {
                return _iBias2;
            }
            protected set { _iBias2 = value; }
        }
        /// <summary>
        /// 获取设备传感器1的类别
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                // Classifies the cached type value without any device read, so it reflects the
                // last command 145 or 146 reply.
                return GetSensorClass(iSensor_Type_01.Value);
            }
            // Assignments are ignored; the class always follows the type.
            protected set { }
        }

        /// <summary>
        /// 获取设备传感器2的类别
        /// </summary>
        public override SensorClass SensorClassType02
        {
            get
            {
                // Sensor 2 has no type of its own here and reports sensor 1's class.
                return SensorClassType01;
            }
            protected set { }
        }

        /// <summary>
        /// 获取或设置传感器1的类型号。
        /// </summary>
        public override byte SensorType01//传感器类型号 RTD/TC/mV/VarLinear
        {
            get
            {
                // Reads command 145 on every get. Wires01, by contrast, uses the cache while it is
                // good.
                var hartError = ReadMainConfiguration();
                ManagerPropertyHartError("SensorType01", hartError);
                return _iSensor_Type_01.Value;
            }
            set
            {
                var hartError = WriteSensorType(value);
                ManagerPropertyHartError("SensorType01", hartError, true);
            }
        }

        /// <summary>
        /// 获取或设置传感器1的接线数。
        /// </summary>
        public override byte Wires01
        {
            get
            {
                // Reuses the cache while it is good. Every configuration write marks it dirty, so
                // the first get after a write fetches again.
                if (!_iWire_01.IsGood)
                {
                    var hartError = ReadMainConfiguration();
                    ManagerPropertyHartError("Wires01", hartError);
                }
                return _iWire_01.Value;
            }
            set
            {
                var hartError = WriteWires(value);
                ManagerPropertyHartError("Wires01", hartError, true);
            }
        }
        #endregion



        #region 传感器信息


        /// <summary>
        /// 获取或设置传感器1的序列号。
        /// </summary>
        public override UInt32 SensorSN01//传感器的序列号。
        {
            get
            {
                if (!_iSensor_SN_01.IsGood)
                {
                    // Serial number, limits, span and unit are refreshed together by
                    // ReadSensorInfo. These getters call it only while their own field is not
                    // good.
                    HartError hartError = ReadSensorInfo();
                    ManagerPropertyHartError("SensorSN01", hartError);
                }

                return _iSensor_SN_01.Value;
            }
            set
            {
                HartError hartError = WriteSensorSN(value);
                ManagerPropertyHartError("SensorSN01", hartError, true);
            }
        }

        /// <summary>
        /// 获取或设置传感器1的微调后的下限值。通常是标准下限+微调下限。
        /// </summary>
        public override float SensorLowerLimit01//传感器1的微调下限值
        {
            get
            {
                if (!_iSensor_Lower_Limit_01.IsGood)
                {
                    HartError hartError = ReadSensorInfo();
                    ManagerPropertyHartError("SensorLowerLimit01", hartError);
                }
                return _iSensor_Lower_Limit_01.Value;
            }
        }

        /// <summary>
        /// 获取或设置传感器1的微调后的上限值。通常是标准上限+微调上限。
        /// </summary>
        public override float SensorUpperLimit01//传感器1的微调上限值
        {
            get
            {
                if (!_iSensor_Upper_Limit_01.IsGood)
                {
                    HartError hartError = ReadSensorInfo();
                    ManagerPropertyHartError("SensorUpperLimit01", hartError);
                }
                return _iSensor_Upper_Limit_01.Value;
            }
        }

        #region 阻尼设置


        /// <summary>
        /// 获取或设置传感器1的阻尼值。
        /// </summary>
        public override float SensorDamping01
        {
            get
            {
                if (!_iSensor_Damping_01.IsGood)
                {
                    // ReadOutputInfo marks the damping dirty. Only the command 15 or 34 handler
                    // sets it good again.
                    HartError hartError = ReadOutputInfo();
                    ManagerPropertyHartError("SensorDamping01", hartError);
                }
                return _iSensor_Damping_01.Value;
            }
            set
            {
                HartError hartError = WriteSensorDamping(value);
                ManagerPropertyHartError("SensorDamping01", hartError, true);
            }
        }
        #endregion

        #endregion

        #region mCalibration 校准信息相关
        /// <summary>
        /// 获取或设置传感器1的2线制补偿值
        /// </summary>
        public override float Sensor2WireOffset01//传感器2线补偿值
        {
            get
            {
                if (!_iSensor_2Wire_Offset_01.IsGood)
                {
                    // Reads the whole compensation block with command 143 while this offset is not
                    // good.
                    HartError hartError = ReadSensorCompensationInfo();
                    ManagerPropertyHartError("Sensor2WireOffset01", hartError);
                }
                return _iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                // The sensor number picks which of the two offset slots in the command 144 frame
                // carries the new value.
                HartError hartError = WriteSensor2WireOffset(1, value);
                ManagerPropertyHartError("Sensor2WireOffset01", hartError, true);
            }
        }

        /// <summary>
        /// 获取或设置传感器2的2线制补偿值
        /// </summary>
        public override float Sensor2WireOffset02//传感器2线补偿值
        {
            get
            {
                if (!_iSensor_2Wire_Offset_02.IsGood)
                {
                    HartError hartError = ReadSensorCompensationInfo();
                    ManagerPropertyHartError("Sensor2WireOffset02", hartError);
                }
                return _iSensor_2Wire_Offset_02.Value;
            }
            set
            {
                HartError hartError = WriteSensor2WireOffset(2, value);
                ManagerPropertyHartError("Sensor2WireOffset02", hartError, true);
            }
        }
        /// <summary>
        /// 获取传感器1的是否需要2线制补偿值。
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01 //是否需要2线制补偿
        {
            get
            {
                // Both type and wire must be known. The offset applies to resistance types wired
                // as code 0 (2Wire) or code 3 (2*2Wire). For example, type 102 with wire 1 gives
                // false, and with wire 3 gives true.
                if (_iSensor_Type_01.Status == HValueStatus.IsGood &&
                    _iWire_01.Status == HValueStatus.IsGood)
                {
                    return ((SensorClassType01 == SensorClass.TypeRTD) ||
                    (SensorClassType01 == SensorClass.ResitanceType)) &&
                   (_iWire_01.Value == 0 || _iWire_01.Value == 3); // 2Wire / 2*2Wire
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 获取传感器2的是否需要2线制补偿值。
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled02 //是否需要2线制补偿
        {
            get
            {
                if (_iSensor_Type_01.Status == HValueStatus.IsGood &&
                     _iWire_01.Status == HValueStatus.IsGood)
                {

                    // For sensor 2 only wire code 3 qualifies. Wire 0 gives true for sensor 1 but
                    // false here.
                    return ((SensorClassType01 == SensorClass.TypeRTD) ||
                   (SensorClassType01 == SensorClass.ResitanceType)) &&
                  (_iWire_01.Value == 3); // 2*2Wire
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #region CJC
        /// <summary>
        /// 获取传感器1是否需要CJC冷节补偿值。
        /// </summary>
        public override bool IsCJCFixedValueEnable01//是否需要冷节补偿。
        {
            get
            {
                // GetSensorClass puts the mV codes 32, 33, 48 and 49 in TypeTC, so those types
                // also report a CJC fixed value. Resistance and unknown types do not.
                if (_iSensor_Type_01.Status == HValueStatus.IsGood)
                {
                    return SensorClassType01 == SensorClass.TypeTC ||
                        SensorClassType01 == SensorClass.TypemV;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 获取或设置传感器1的CJC冷节补偿类型。
        /// </summary>
        public override byte CJCType01//冷节补偿类型
        {
            get
            {
                // Reads command 145 on every get instead of using the cached CJC type.
                var hartError = ReadMainConfiguration();
                ManagerPropertyHartError("CJCType01", hartError);
                return _iCJC_Type_01.Value;
            }
            set
            {
                var hartError = WriteCJCTypes(value);
                ManagerPropertyHartError("CJCType01", hartError, true);
            }
        }

        /// <summary>
        /// 获取或设置传感器1的CJC冷节补偿值的单位。
        /// </summary>
        public override byte CJCUnit01//冷节补偿温度单位
        {
            get
            {
                // The command 143 handler sets unit and fixed value good together, so the fixed
                // value's status serves as the test for both.
                if (!_iCJC_Fixed_Value_01.IsGood)
                {
                    var hartError = ReadSensorCompensationInfo();
                    ManagerPropertyHartError("CJCUnit01", hartError);
                }
                return _iCJC_Unit_01.Value;
            }
            set
            {
                var hartError = WriteCJCUnit(value);
                ManagerPropertyHartError("CJCUnit01", hartError, true);
            }
        }

        /// <summary>
        /// 获取或设置传感器1的CJC冷节补偿固定值。
        /// </summary>
        public override float CJCFixedValue01//冷结补偿固定值
        {
            get
            {
                // Unlike CJCUnit01, reads command 143 on every get.
                var hartError = ReadSensorCompensationInfo();
                ManagerPropertyHartError("CJCFixedValue01", hartError);
                return _iCJC_Fixed_Value_01.Value;
            }
            set
            {
                var hartError = WriteCJCValue(value);
                ManagerPropertyHartError("CJCFixedValue01", hartError, true);
            }
        }
        #endregion

        #region Trim 微调相关
        /// <summary>
        /// 写传感器1的微调上限值。
        /// </summary>
        public override float SensorUpperTrimPoint01//写传感器1的微调上限值
        {
            set
            {
                // WriteSensorUpperTrimPoint reads SensorUnit01 for the frame, so this setter also
                // triggers a sensor value read before sending the trim command.
                HartError hartError = WriteSensorUpperTrimPoint(value);
                ManagerPropertyHartError("SensorUpperTrimPoint01", hartError, true);
            }
        }

        /// <summary>
        /// 写传感器1的微调下限值。
        /// </summary>
        public override float SensorLowerTrimPoint01//写传感器1的微调下限值
        {
            set
            {
                HartError hartError = WriteSensorLowerTrimPoint(value);
                ManagerPropertyHartError("SensorLowerTrimPoint01", hartError, true);
            }
        }

        /// <summary>
        /// 复位传感器1的微调
        /// </summary>
        public override byte SensorTrimRestore01//复位传感器1的微调
        {
            set
            {
                // The assigned byte is ignored; any assignment sends the same reset request.
                HartError hartError = ResetSensorTrim();
                ManagerPropertyHartError("SensorTrimRestore01", hartError, true);
            }
        }
        #endregion
        #endregion

        #region 方法

        #region mSensorInfo 传感器相关
        /// <summary>
        /// 根据类型获取传感器的类别
        /// </summary>
        /// <param name="type">传感器的类型</param>
        /// <returns>传感器类别</returns>
        private SensorClass GetSensorClass(byte type)//传感器分类
        {
            // Uses the same ranges as the write methods. Named resistance sensors and 0, 1, 16 and
            // 17 are RTD. Thermocouple codes and the mV codes 32, 33, 48 and 49 are TC. Anything
            // else is unknown.
            if ((type >= 100 && type <= 108) || (type >= 84 && type <= 92))
                return SensorClass.TypeRTD; //100Ω RTD
            if ((type >= 240 && type <= 242) || (type >= 224 && type <= 226))
                return SensorClass.TypeRTD;
            if ((type >= 128 && type <= 138) || (type >= 112 && type <= 122))
                return SensorClass.TypeTC;
            if (type == 0 || type == 1 || type == 16 || type == 17)
                return SensorClass.TypeRTD;
            if (type == 32 || type == 33 || type == 48 || type == 49)
                return SensorClass.TypeTC;
            return SensorClass.TypeUnknown;
        }

        /// <summary>
        /// 读实际PV和单位
        /// </summary>
        /// <returns>错误码</returns>
        private HartError ReadSensorValueAndUnit()//读实际PV
        {
            // Marks all four dirty first, so a failed or short reply leaves them not good rather
            // than showing the previous reading as fresh.
            _iSensor_Unit_01.Status = _iSensor_Unit_02.Status = _iSensor_Value_01.Status = _iSensor_Value_02.Status = HValueStatus.IsDirty;
            float pvValue = 0;
            // The PV from the out parameter is not used. Callers read the sensor caches, which in
            // this class only Command3_ParseData sets good.
            return ReadVolatilePV(out pvValue);
        }

        /// <summary>
        /// 写传感器1的单位
        /// </summary>
        /// <param name="unit">单位</param>
        /// <returns>错误码</returns>
        private HartError WriteSensorUnit(byte unit)//选择传感器1的温度测量单位
        {
            // Only the dirty mark is done here. The new unit reaches this cache through the
            // command 44 handler.
            _iSensor_Unit_01.Status = HValueStatus.IsDirty;

            return WritePVUnit(unit);
        }

        /// <summary>
        /// 读主配置信息。
        /// </summary>
        /// <returns>错误码</returns>
        private HartError ReadMainConfiguration()//读主配置信息
        {
            // Sends command 145 with no data. These four caches stay not good if the reply is
            // missing or shorter than six bytes. _iSensorMeasureType is not marked and keeps its
            // last status.
            _iInputRange.Status = _iSensor_Type_01.Status = _iWire_01.Status = _iCJC_Type_01.Status = HValueStatus.IsDirty;
            return SendCommand(145, null);
        }

        /// <summary>
        /// 写传感器1的传感器类型
        /// </summary>
        /// <param name="type">传感器类型</param>
        /// <returns>错误码</returns>
        private HartError WriteSensorType(byte type)//选择传感器1的传感器类型
        {
            // The cached configuration is marked dirty before the write, so the next getter
            // refetches it even if the write fails; the Value fields are still read below as the
            // current configuration, which is read first when it is not known.
            if (!_iWire_01.IsGood || !_iCJC_Type_01.IsGood)
                ManagerPropertyHartError("SensorType01", ReadMainConfiguration());
            _iInputRange.Status = _iSensor_Type_01.Status = _iWire_01.Status = _iCJC_Type_01.Status = HValueStatus.IsDirty;

            // Starts from the cached range, wire and CJC bytes. The branches below override the
            // parts that the new type determines.
            var rangeMode = _iInputRange.Value;
            var wire = _iWire_01.Value;
            // Stays 0 when the type matches no branch below. The frame is then sent with device
            // type 0 and the cached range, wire and CJC bytes.
            byte sensorType = 0;
            var cjcType = _iCJC_Type_01.Value;

            // Named 0~400 ohm resistance sensors use range 128 and send their code unchanged. CJC
            // is forced to 0, which is also the only CJC code WriteCJCTypes allows for them.
            if ((type >= 100 && type <= 108) ||
                         (type >= 240 && type <= 242))//RTD
            {
                rangeMode = 128; // GENERAL_RESISTANCE_TYPE
                cjcType = 0; // No CJC
                sensorType = type;
            }
            else if ((type >= 84 && type <= 92) ||
                        (type >= 224 && type <= 226))//VariableResistance(用户自定义电阻量程)
            {
                // Named 0~2000 ohm sensors go out on range 129 with 16 added: 86 is sent as 102,
                // and Command145_ParseData subtracts the 16 again.
                rangeMode = 129; // GENERAL_LINEAR_TYPE
                cjcType = 0; // No CJC
                sensorType = (byte)(type + 16);
            }
            else if (type >= 128 && type <= 138)//TC
            {
                // Thermocouples on -10~100 mV use range 0 with the code unchanged, keeping the
                // cached CJC type. The cached wire is folded to the TC table: 4 becomes 3, 1 or 2
                // become 0, and 0, 3 and 5 pass through.
                rangeMode = 0; // V_TYPE
                if (wire == 4)
                {
                    wire = 3; // Double Connection
                }
                else
                    if (wire == 1 || wire == 2)
                    {
                        wire = 0; // Single Connection
                    }
                sensorType = type;
            }
            else if (type >= 112 && type <= 122)//mVLinear
            {
                // Thermocouples on -100~1000 mV use range 1 with the code plus 16, so 118 goes out
                // as 134. The wire is folded as above.
                rangeMode = 1; // VLINEAR_TYPE
                if (wire == 4)
                {
                    wire = 3; // Double Connection
                }
                else
                    if (wire == 1 || wire == 2)
                    {
                        wire = 0; // Single Connection
                    }
                sensorType = (byte)(type + 16);
            }
            else if (type == 0 || type == 1)//VariableResistance(RTD自定义电阻)
            {
                // The 0~400 ohm unlinearised and table entries are sent as device types 0 and 1 on
                // range 128.
                rangeMode = 128; // GENERAL_RESISTANCE_TYPE
                cjcType = 0; // No CJC
                sensorType = type;
            }
            else if (type == 16 || type == 17)//VariableResistance(用户自定义电阻量程)
            {
                // Codes 16 and 17 are sent as device types 0 and 1 on range 129.
                rangeMode = 129; // GENERAL_LINEAR_TYPE
                cjcType = 0; // No CJC
                sensorType = (byte)(type - 16);
            }
            else if (type == 32 || type == 33)//mV
            {
                // Codes 32 and 33 become device types 0 and 1 on range 0.
                rangeMode = 0; // V_TYPE
                if (wire == 4)
                {
                    wire = 3; // Double Connection
                }
                else
                    if (wire == 1 || wire == 2)
                    {
                        wire = 0; // Single Connection
                    }
                sensorType = (byte)(type - 32);
            }
            else if (type == 48 || type == 49)//mVLinear
            {
                // Codes 48 and 49 become device types 0 and 1 on range 1.
                rangeMode = 1; // VLINEAR_TYPE
                if (wire == 4)
                {
                    wire = 3; // Double Connection
                }
                else
                    if (wire == 1 || wire == 2)
                    {
                        wire = 0; // Single Connection
                    }
                sensorType = (byte)(type - 48);
            }

            // For wire codes 0 to 2, a measure type above 2 is replaced by 0, in the cache itself
            // and not only in the frame. For example, wire 1 with measure type 5 sends 0.
            if (wire < 3)
            {
                if (_iSensorMeasureType.Value > 2)
                    _iSensorMeasureType.Value = 0;
            }
            // Command 146 always carries all five fields: range mode, wire, CJC type, device-local
            // sensor type and measure type. The fields not being changed come from cached values,
            // which command 145 has read.
            return SendCommand(146, new[] { rangeMode, wire, cjcType, sensorType, _iSensorMeasureType.Value });
        }

        /// <summary>
        /// 写传感器1的接线方式
        /// </summary>
        /// <param name="wires">接线方式</param>
        /// <returns>错误码</returns>
        private HartError WriteWires(byte wires)//选择传感器1的传感器接线方式
        {
            // The frame needs the cached type and CJC type, so command 145 is read first when
            // either is not good.
            if (!_iSensor_Type_01.IsGood || !_iCJC_Type_01.IsGood)
                ManagerPropertyHartError("Wires01", ReadMainConfiguration());
            // Marked dirty before any check, so even a rejected wire code below makes the next
            // getter fetch again.
            _iInputRange.Status = _iSensor_Type_01.Status = _iWire_01.Status = _iCJC_Type_01.Status = HValueStatus.IsDirty;

            var rangeMode = _iInputRange.Value;
            var wire = wires;
            var sensorType = _iSensor_Type_01.Value;
            var cjcType = _iCJC_Type_01.Value;


            // Converts the cached type to the device byte as WriteSensorType does. Resistance
            // types accept any wire code and force CJC to 0.
            if ((sensorType >= 100 && sensorType <= 108) ||
                (sensorType >= 240 && sensorType <= 242))//RTD
            {
                rangeMode = 128; // GENERAL_RESISTANCE_TYPE
                cjcType = 0; // No CJC
            }
            else
                if ((sensorType >= 84 && sensorType <= 92) ||
                     (sensorType >= 224 && sensorType <= 226))//VariableResistance(用户自定义电阻量程)
                {
                    rangeMode = 129; // GENERAL_LINEAR_TYPE
                    cjcType = 0; // No CJC
                    sensorType = (byte)(sensorType + 16);
                }
                else
                    if (sensorType >= 128 && sensorType <= 138)//TC
                    {
                        rangeMode = 0; // V_TYPE
                        // Thermocouple and mV types reject wire codes 1, 2 and 4 here instead of
                        // folding them. The error for command 146 is built locally and nothing is
                        // sent.
                        if (wire == 1 || wire == 2 || wire == 4)
                        {
                            return new HartCommandError(146, 10);
                        }
                    }
                    else
                        if (sensorType >= 112 && sensorType <= 122)//mVLinear
                        {
                            rangeMode = 1; // VLINEAR_TYPE
                            if (wire == 1 || wire == 2 || wire == 4)
                            {
                                return new HartCommandError(146, 10);
                            }
                            sensorType = (byte)(sensorType + 16);
                        }
                        else
                            if (sensorType == 0 || sensorType == 1)//VariableResistance(RTD自定义电阻)
                            {
                                rangeMode = 128; // GENERAL_RESISTANCE_TYPE
                                cjcType = 0; // No CJC
                            }
                            else
                                if (sensorType == 16 || sensorType == 17)//VariableResistance(用户自定义电阻量程)
                                {
                                    rangeMode = 129; // GENERAL_LINEAR_TYPE
                                    cjcType = 0; // No CJC
                                    sensorType = (byte)(sensorType - 16);
                                }
                                else
                                    if (sensorType == 32 || sensorType == 33)//mV
                                    {
                                        rangeMode = 0; // V_TYPE
                                        if (wire == 1 || wire == 2 || wire == 4)
                                        {
                                            return new HartCommandError(146, 10);
                                        }
                                        sensorType = (byte)(sensorType - 32);
                                    }
                                    else
                                        if (sensorType == 48 || sensorType == 49)//mVLinear
                                        {
                                            rangeMode = 1; // VLINEAR_TYPE
                                            if (wire == 1 || wire == 2 || wire == 4)
                                            {
                                                return new HartCommandError(146, 10);
                                            }
                                            sensorType = (byte)(sensorType - 48);
                                        }


            if (wire < 3)
            {
                if (_iSensorMeasureType.Value > 2)
                    _iSensorMeasureType.Value = 0;
            }

            return SendCommand(146, new[] { rangeMode, wire, cjcType, sensorType, _iSensorMeasureType.Value });
        }

        /// <summary>
        /// 写传感器1的冷节补偿类型
        /// </summary>
        /// <param name="cjctypes">冷节补偿类型</param>
        /// <returns>错误码</returns>
        private HartError WriteCJCTypes(byte cjctypes)
        {
            // The frame needs the cached type and wire, so command 145 is read first when either
            // is not good.
            if (!_iSensor_Type_01.IsGood || !_iWire_01.IsGood)
                ManagerPropertyHartError("CJCType01", ReadMainConfiguration());
            _iInputRange.Status = _iSensor_Type_01.Status = _iWire_01.Status = _iCJC_Type_01.Status = HValueStatus.IsDirty;

            var rangeMode = _iInputRange.Value;
            var wire = _iWire_01.Value;
            var sensorType = _iSensor_Type_01.Value;
            var cjcType = cjctypes;

            if ((sensorType >= 100 && sensorType <= 108) ||
                 (sensorType >= 240 && sensorType <= 242))//RTD
            {
                rangeMode = 128; // GENERAL_RESISTANCE_TYPE
                // Resistance types allow only CJC code 0. Any other code returns error 11 for
                // command 146 without sending, after the caches were already marked dirty.
                if (cjcType != 0)
                    return new HartCommandError(146, 11);
            }
            else
                if ((sensorType >= 84 && sensorType <= 92) ||
                     (sensorType >= 224 && sensorType <= 226))//VariableResistance(用户自定义电阻量程)
                {
                    rangeMode = 129; // GENERAL_LINEAR_TYPE
                    if (cjcType != 0)
                        return new HartCommandError(146, 11);
                    sensorType = (byte)(sensorType + 16);
                }
                else
                    if (sensorType >= 128 && sensorType <= 138)//TC
                    {
                        rangeMode = 0; // V_TYPE
                        // Thermocouple and mV types pass any CJC code through. The cached wire is
                        // folded as in WriteSensorType.
                        if (wire == 4)
                        {
                            wire = 3; // Double Connection
                        }
                        else
                            if (wire == 1 || wire == 2)
                            {
                                wire = 0; // Single Connection
                            }
                    }
                    else
                        if (sensorType >= 112 && sensorType <= 122)//mVLinear
                        {
                            rangeMode = 1; // VLINEAR_TYPE
                            if (wire == 4)
                            {
                                wire = 3; // Double Connection
                            }
                            else
                                if (wire == 1 || wire == 2)
                                {
                                    wire = 0; // Single Connection
                                }
                            sensorType = (byte)(sensorType + 16);
                        }
                        else
                            if (sensorType == 0 || sensorType == 1)//VariableResistance(RTD自定义电阻)
                            {
                                rangeMode = 128; // GENERAL_RESISTANCE_TYPE
                                if (cjcType != 0)
                                    return new HartCommandError(146, 11);
                            }
                            else
                                if (sensorType == 16 || sensorType == 17)//VariableResistance(用户自定义电阻量程)
                                {
                                    rangeMode = 129; // GENERAL_LINEAR_TYPE
                                    if (cjcType != 0)
                                        return new HartCommandError(146, 11);
                                    sensorType = (byte)(sensorType - 16);
                                }
                                else
                                    if (sensorType == 32 || sensorType == 33)//mV
                                    {
                                        rangeMode = 0; // V_TYPE
                                        if (wire == 4)
                                        {
                                            wire = 3; // Double Connection
                                        }
                                        else
                                            if (wire == 1 || wire == 2)
                                            {
                                                wire = 0; // Single Connection
                                            }
                                        sensorType = (byte)(sensorType - 32);
                                    }
                                    else
                                        if (sensorType == 48 || sensorType == 49)//mVLinear
                                        {
                                            rangeMode = 1; // VLINEAR_TYPE
                                            if (wire == 4)
                                            {
                                                wire = 3; // Double Connection
                                            }
                                            else
                                                if (wire == 1 || wire == 2)
                                                {
                                                    wire = 0; // Single Connection
                                                }
                                            sensorType = (byte)(sensorType - 48);
                                        }

            if (wire < 3)
            {
                if (_iSensorMeasureType.Value > 2)
                    _iSensorMeasureType.Value = 0;
            }

                return SendCommand(146, new[] { rangeMode, wire, cjcType, sensorType, _iSensorMeasureType.Value });
        }
        #endregion

        #region mSensorInfo 传感器相关
        /// <summary>
        /// 读传感器1的相关信息。
        /// </summary>
        /// <returns>错误码</returns>
        private HartError ReadSensorInfo()//读传感器的相关信息
        {
            // Marks serial, limits, span and unit dirty, then discards the unit code out value. In
            // this class only Command14_ParseData sets all five good again.
            _iSensor_Min_Span_01.Status = _iSensor_Upper_Limit_01.Status = _iSensor_Lower_Limit_01.Status = _iSensor_SN_01.Status = _iSensor_Unit_01.Status = HValueStatus.IsDirty;
            byte unitCode = 0;
            return ReadSensorUnitCode(true, out unitCode);
        }

        private HartError WriteSensorSN(uint snValue)
        {
            // SensorSN01 fetches again unless the command 49 reply sets the serial good.
            _iSensor_SN_01.Status = HValueStatus.IsDirty;

            // BitConverter gives host order; on a little-endian host, reversing makes it most
            // significant first. Bytes 1 to 3 are kept, so only the low 24 bits go out: both 66051
            // (0x00010203) and 0x12010203 are sent as 01 02 03.
            var snBytes = BitConverter.GetBytes(snValue);
            Array.Reverse(snBytes);

            byte[] snValues = new byte[3];
            Array.Copy(snBytes, 1, snValues, 0, snValues.Length);

            var data = new List<byte>();
            data.AddRange(new[] { snValues[0], snValues[1], snValues[2] });

            return SendCommand(49, data.ToArray());
        }

        /// <summary>
        /// 读输出信息(主要用来读阻尼值)
        /// </summary>
        /// <returns>错误码</returns>
        private HartError ReadOutputInfo()
        {
            // Discards the LRV out value. The damping cache becomes good only through the command
            // 15 or 34 handler.
            _iSensor_Damping_01.Status = HValueStatus.IsDirty;
            float lrv = 0;
            return ReadLRV(true, out lrv);
        }

        /// <summary>
        /// 写传感器1的阻尼值
        /// </summary>
        /// <param name="value">阻尼值</param>
        /// <returns>错误码</returns>
        private HartError WriteSensorDamping(float value)
        {
            // Serialised as a four-byte float, reversed into most-significant-first order on a
            // little-endian host.
            var bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);

            var data = new List<byte>();
            data.AddRange(bytes);

            // The cache is not marked dirty here; the command 34 handler refreshes it from the
            // reply.
            return SendCommand(34, data.ToArray());
        }
        #endregion

        #region mCalibration 校准信息相关
        /// <summary>
        /// 读传感器的补偿信息。
        /// </summary>
        /// <returns>错误码</returns>
        private HartError ReadSensorCompensationInfo()//读传感器的补偿信息
        {
            // A plain command 143 read with no data. It marks nothing dirty, so cached
            // compensation values keep their status when the reply is shorter than 23 bytes.
            return SendCommand(143, null);
        }

        /// <summary>
        /// 写传感器的2线制补偿值
        /// </summary>
        /// <param name="sensorNo">传感器号</param>
        /// <param name="offset">2线制补偿值</param>
        /// <returns>错误码</returns>
        private HartError WriteSensor2WireOffset(int sensorNo, float offset)//写传感器的2线制补偿值
        {
            // Command 144 rewrites the whole compensation block, so every field except the one
            // being changed is filled from the cache that command 143 last read; the frame matches
            // the layout parsed in Command143_ParseData. If the cache was never read, it is read
            // first.
            if (!_iCJC_Fixed_Value_01.IsGood)
                ManagerPropertyHartError("Sensor2WireOffset0" + sensorNo, ReadSensorCompensationInfo());
            // The frame is 1 + 4 + 1 + 4 + 4 + 1 + 4 + 4 = 23 bytes, the same count
            // Command143_ParseData requires.
            var data = new List<byte>();
            data.Add(_iCJC_Unit_01.Value);
            data.AddRange(Hart.FloatToBytes(_iCJC_Fixed_Value_01.Value));
            data.Add(_iBiasUnit.Value);
            data.AddRange(Hart.FloatToBytes(_iBias1.Value));
            data.AddRange(Hart.FloatToBytes(_iBias2.Value));
            // Byte 14 is always written as 37; the parser does not read that position.
            data.Add(37);

            // Only the chosen sensor's slot takes the new value; the other keeps its cached
            // offset.
            if (sensorNo == 1)
            {
                data.AddRange(Hart.FloatToBytes(offset));
                data.AddRange(Hart.FloatToBytes(_iSensor_2Wire_Offset_02.Value));
                return SendCommand(144, data.ToArray());
            }
            else if (sensorNo == 2)
            {
                data.AddRange(Hart.FloatToBytes(_iSensor_2Wire_Offset_01.Value));
                data.AddRange(Hart.FloatToBytes(offset));
                return SendCommand(144, data.ToArray());
            }

            // Any sensor number other than 1 or 2 sends nothing and returns NoError.
            return HartError.NoError;
        }

        /// <summary>
        /// 写传感器1的CJC补偿单位
        /// </summary>
        /// <param name="unit">CJC补偿单位</param>
        /// <returns>错误码</returns>
        private HartError WriteCJCUnit(byte unit)//写CJC补偿单位
        {
            // Reads the compensation block first when the fixed value is not good. The new unit
            // replaces byte 0, and everything else is echoed from the cache.
            if (!_iCJC_Fixed_Value_01.IsGood)
                ManagerPropertyHartError("CJCUnit01", ReadSensorCompensationInfo());
            var data = new List<byte>();
            data.Add(unit);
            data.AddRange(Hart.FloatToBytes(_iCJC_Fixed_Value_01.Value));
            data.Add(_iBiasUnit.Value);
            data.AddRange(Hart.FloatToBytes(_iBias1.Value));
            data.AddRange(Hart.FloatToBytes(_iBias2.Value));
            data.Add(37);
            data.AddRange(Hart.FloatToBytes(_iSensor_2Wire_Offset_01.Value));
            data.AddRange(Hart.FloatToBytes(_iSensor_2Wire_Offset_02.Value));

            return SendCommand(144, data.ToArray());
        }

        /// <summary>
        /// 写传感器1的CJC补偿值
        /// </summary>
        /// <param name="value">CJC补偿值</param>
        /// <returns>错误码</returns>
        private HartError WriteCJCValue(float value)//写CJC补偿值
        {
            // Here the unit's status decides whether to read first. The new value replaces bytes 1
            // to 4.
            if (!_iCJC_Unit_01.IsGood)
                ManagerPropertyHartError("CJCFixedValue01", ReadSensorCompensationInfo());
            var data = new List<byte>();
            data.Add(_iCJC_Unit_01.Value);
            data.AddRange(Hart.FloatToBytes(value));
            data.Add(_iBiasUnit.Value);
            data.AddRange(Hart.FloatToBytes(_iBias1.Value));
            data.AddRange(Hart.FloatToBytes(_iBias2.Value));
            data.Add(37);
            data.AddRange(Hart.FloatToBytes(_iSensor_2Wire_Offset_01.Value));
            data.AddRange(Hart.FloatToBytes(_iSensor_2Wire_Offset_02.Value));

            return SendCommand(144, data.ToArray());
        }
        #endregion

        #region Trim 微调相关

        /// <summary>
        /// 写传感器1的微调下限值。
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>错误码</returns>
        private HartError WriteSensorLowerTrimPoint(float value)//写传感器1的微调下限值
        {
            var data = new List<byte>();
            // The first byte is the current sensor 1 unit, fetched through the SensorUnit01
            // getter, which reads the sensor values before the trim frame is built.
            data.Add(SensorUnit01);
            data.AddRange(Hart.FloatToBytes(value));
            // Five data bytes: the unit and the four-byte trim value.
            return SendCommand(202, data.ToArray());
        }

        /// <summary>
        /// 写传感器1的微调上限值。
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>错误码</returns>
        private HartError WriteSensorUpperTrimPoint(float value)//写传感器1的微调上限值
        {
            // Same frame as the lower trim, sent as command 203.
            var data = new List<byte>();
            data.Add(SensorUnit01);
            data.AddRange(Hart.FloatToBytes(value));
            return SendCommand(203, data.ToArray());
        }

        /// <summary>
        /// 复位传感器1的微调值
        /// </summary>
        /// <returns>错误码</returns>
        protected HartError ResetSensorTrim()
        {
            // Sends a single data byte of 1. The limit caches are not marked dirty.
            return SendCommand(138, new byte[1] { 1 });
        }
        #endregion

        #region 获取传感器相关配置
        /// <summary>
        /// 获取传感器1可配置的类型名称和值
        /// </summary>
        /// <param name="sensorNo">传感器号。</param>
        /// <param name="value">传感器类型的值。</param>
        /// <returns>传感器类型的名称。</returns>
        public override string GetSensorName(int sensorNo, byte value)
        {
            // Looks up the unified code in supportSensors and falls back to the base for unknown
            // codes. The sensor number is used only by the base.
            if (supportSensors.ContainsKey(value))
                return supportSensors[value];
            else
                return base.GetSensorName(sensorNo, value);
        }
        /// <summary>
        /// 获取传感器1可配置的类型名称和值
        /// </summary>
        /// <param name="sensorNo">传感器号。</param>
        /// <returns></returns>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            // The list comes wholly from the base; supportSensors serves only single-name lookups
            // here.
            return base.GetSensorNames(sensorNo);
        }

        /// <summary>
        /// 获取传感器1可配置的接线方式名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override string GetWiresName(byte value)
        {
            // A table is chosen only when the base class-type cache is good. Codes missing from
            // the table, or an unknown class, fall back to the base.
            if (this._iSensor_Class_Type_01.IsGood)
            {
                if (SensorClassType01 == SensorClass.TypeRTD || SensorClassType01 == SensorClass.ResitanceType)
                {
                    if (supportRTDWires.ContainsKey(value))
                        return supportRTDWires[value];
                }
                else if (SensorClassType01 == SensorClass.TypeTC || SensorClassType01 == SensorClass.TypemV)
                {
                    if (supportTCWires.ContainsKey(value))
                        return supportTCWires[value];
                }
            }
            return base.GetWiresName(value);
        }
        /// <summary>
        /// 获取传感器1可配置的接线方式名称和值
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, string> GetWiresNames()
        {
            if (this._iSensor_Class_Type_01.IsGood)
            {
                if (SensorClassType01 == SensorClass.TypeRTD || SensorClassType01 == SensorClass.ResitanceType)
                {
                    // Returns the table instance itself, so a caller that changes it also changes
                    // later lookups.
                    return supportRTDWires;
                }
                else if (SensorClassType01 == SensorClass.TypeTC || SensorClassType01 == SensorClass.TypemV)
                {
                    return supportTCWires;
                }
            }
            return base.GetWiresNames();
        }

        /// <summary>
        /// 获取传感器1可配置的二线制补偿名称和值
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, string> Get2WireName()
        {
            // For resistance types the codes listed, 0 and 3, are the wire codes for which
            // IsSensor2WireOffsetEnabled01 can be true. A new dictionary is built on every call.
            if (this._iSensor_Class_Type_01.IsGood)
            {
                if (SensorClassType01 == SensorClass.TypeRTD || SensorClassType01 == SensorClass.ResitanceType)
                {
                    Dictionary<byte, string> s = new Dictionary<byte, string>();
                    s.Add((byte)0, "2Wire");
                    s.Add((byte)3, "2*2Wire");
                    return s;
                }
                else if (SensorClassType01 == SensorClass.TypeTC || SensorClassType01 == SensorClass.TypemV)
                {
                    Dictionary<byte, string> s = new Dictionary<byte, string>();
                    s.Add((byte)0, "Single Connection");
                    s.Add((byte)3, "Double Connection");
                    return s;
                }
            }
            return base.Get2WireName();
        }

        /// <summary>
        /// 获取传感器1可配置的冷节补偿名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            if (cjcTypes.ContainsKey(value))
                return cjcTypes[value];
            else
                return base.GetCJCTypeName(sensorNo, value);
        }


        /// <summary>
        /// 获取传感器1可配置的冷节补偿名称和值
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            if (this._iSensor_Class_Type_01.IsGood)
            {
                // Anything that is neither TC nor mV gets only "No CJC", matching the zero-only
                // rule in WriteCJCTypes.
                if (SensorClassType01 != SensorClass.TypeTC && SensorClassType01 != SensorClass.TypemV)
                {
                    Dictionary<byte, string> s = new Dictionary<byte, string>();
                    s.Add((byte)0, "No CJC");
                    return s;
                }
                else
                {
                    // Hands out the shared cjcTypes instance.
                    return cjcTypes;
                }
            }
            else
            {
                return base.GetCJCTypeNames(sensorNo);
            }
        }

        /// <summary>
        /// 获取传感器1可配置的CJC单位
        /// </summary>
        /// <returns></returns>
        public override string GetCJCUnitName(byte value)
        {

            // All four unit codes are named whatever the sensor class.
            if (cjcUnits.ContainsKey(value))
                return cjcUnits[value];
            else
                return base.GetCJCUnitName(value);
        }

        /// <summary>
        /// 获取传感器1可配置的CJC单位名称和值
        /// </summary>
        /// <returns></returns>
        public override Dictionary<byte, string> GetCJCUnitNames()
        {
            // Outside TC and mV classes, or when the class cache is not good, the base list is
            // used.
            if (this._iSensor_Class_Type_01.IsGood)
            {
                if (SensorClassType01 == SensorClass.TypeTC || SensorClassType01 == SensorClass.TypemV)
                {
                    return cjcUnits;
                }
            }
            return base.GetCJCUnitNames();
        }
        #endregion

        #region Temperature
        /// <summary>
        /// 获取传感器转化成的温度传感器
        /// </summary>
        /// <param name="sensorType"></param>
        /// <returns></returns>
        public override SelreFen.Formulae.Temperature.TemperatureSensor GetTransferSensor(string sensorType)
        {
            SelreFen.Formulae.Temperature.TemperatureSensor transferSensor = null;
            byte? t = null;

            byte temp = 0;
            // Only "SensorType01" is understood. Any other string leaves t null and gives a null
            // result.
            if (sensorType == "SensorType01")
            {
                // Reading SensorType01 sends command 145, so this method talks to the device.
                t = SensorType01;
            }


            if (t != null)
            {
                temp = (Byte)t;
                switch (temp)
                {
                    // Each pair holds the 0~2000 ohm and 0~400 ohm codes of one RTD; both 84 and
                    // 100 are Pt10. Thermocouples pair their -100~1000 mV and -10~100 mV codes,
                    // such as 118 and 134 for type K.
                    case 84://RTD	
                    case 100://RTD
                        transferSensor = SelreFen.Formulae.Temperature.RTDS.RTD.Pt10_385;
                        break;

                    case 85:
                    case 101:
                        transferSensor = SelreFen.Formulae.Temperature.RTDS.RTD.Pt50_385;
                        break;

                    case 86:
                    case 102:
                        transferSensor = SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_385;
                        break;

                    case 87:
                    case 103:
                        transferSensor = SelreFen.Formulae.Temperature.RTDS.RTD.Pt200_385;
                        break;

                    case 88:
                    case 104:
                        transferSensor = SelreFen.Formulae.Temperature.RTDS.RTD.Pt500_385;
                        break;

                    case 89:
                    case 105:
                        transferSensor = SelreFen.Formulae.Temperature.RTDS.RTD.Pt1000_385;
                        break;

                    case 92:
                    case 108:
                        transferSensor = SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_3916;
                        break;

                    case 112:
                    case 128://TC
                        transferSensor = SelreFen.Formulae.Temperature.TCS.TC.B;
                        break;

                    case 115:
                    case 131://TC
                        transferSensor = SelreFen.Formulae.Temperature.TCS.TC.E;
                        break;

                    case 117:
                    case 133://TC
                        transferSensor = SelreFen.Formulae.Temperature.TCS.TC.J;
                        break;

                    case 118:
                    case 134://TC
                        transferSensor = SelreFen.Formulae.Temperature.TCS.TC.K;
                        break;

                    case 119:
                    case 135://TC
                        transferSensor = SelreFen.Formulae.Temperature.TCS.TC.N;
                        break;

                    case 120:
                    case 136://TC
                        transferSensor = SelreFen.Formulae.Temperature.TCS.TC.R;
                        break;
                      
                    case 121:
                    case 137://TC
                        transferSensor = SelreFen.Formulae.Temperature.TCS.TC.S;
                        break; 
                        
                    case 122:
                    case 138://TC
                        transferSensor = SelreFen.Formulae.Temperature.TCS.TC.T;
                        break;

                    // Ni100 is mapped from both of its codes. Pt98 (224, 240) and Cu100 (226, 242)
                    // fall to the default.
                    case 225:
                    case 241:
                        transferSensor = SelreFen.Formulae.Temperature.RTDS.RTD.Ni100_617;
                        break;
    
                    // Unmatched codes, including 0, 1, 16, 17, 32, 33, 48 and 49, give null.
                    default:
                        break;
                }
            }

            // The result, null included, also replaces TransferSensor.
            this.TransferSensor = transferSensor;
            return transferSensor;
        }
        #endregion

        /// <summary>
        /// 针对mVLinear、RTD（自定义）等自定义分度表，返回以上限、下限表示的微调范围信息。
        /// </summary>
        /// <param name="sensorNo"></param>
        /// <param name="trimInfo"></param>
        /// <param name="lrv"></param>
        /// <param name="urv"></param>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            // The base call fills lrv and urv. Its return value and trimInfo are not used further,
            // and this method returns true.
            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);    
            bool getDDResult = true;
            // Lists the upper value first, each formatted in the current culture: urv 100 and lrv
            // -50 give {"100", "-50"}.
            trimInfo = new string[] { urv.ToString(), lrv.ToString() };

            return getDDResult;
        }
        #endregion
    }
}
