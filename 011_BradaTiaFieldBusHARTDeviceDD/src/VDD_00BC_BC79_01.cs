/*
 * Implements a HART temperature transmitter driver whose sensor 1 settings are cached in `_i…_01`
 * value holders, each carrying a value and a Good/Bad status. The constructor builds lookup tables
 * from byte codes to display names. It also registers reply parsers under command numbers; those
 * parsers are the only code here that stores values into the holders or sets them Good. Property
 * getters call a private Read helper, which marks the affected holders Bad and sends a command,
 * then return the cached value. Setters either send a write command or report a fixed
 * `HartCommandError(255, 6)` through `ManagerPropertyHartError`. The name lookups use the local
 * tables when the cached sensor class allows it and fall back to the base class otherwise.
 */
using System;
using System.Collections.Generic;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;

using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART.Common;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_00BC_BC79_01 : HartTemperatureTransmitterDevice
    {
        /// <summary>
        /// Display names keyed by sensor type code, read by `GetSensorName`; a code not listed here
        /// gets the base class name.
        /// </summary>
        protected Dictionary<byte, string> supportSensors;
        /// <summary>
        /// Consulted by `GetWiresName` only when the cached sensor class resolves to RTD.
        /// </summary>
        private Dictionary<byte, string> supportRTDWires;
        /// <summary>
        /// Several codes share one label: 0–2 all show "Single Connection" and 3–5 all show "Double
        /// Connection". Consulted only when the cached class resolves to TC.
        /// </summary>
        private Dictionary<byte, string> supportTCWires;
        /// <summary>
        /// Consulted by `GetCJCTypeName` only for sensor number 1 with a TC class.
        /// </summary>
        private Dictionary<byte, string> cjcTypes;
        /// <summary>
        /// Keys 0x20–0x23 are unit codes as they arrive in byte 0 of the command 143 reply.
        /// </summary>
        private Dictionary<byte, string> cjcUnits;

        /// <summary>
        /// `Dictionary.Add` throws on a duplicate key, so every code added in this constructor must
        /// be unique within its table or construction fails.
        /// </summary>
        public VDD_00BC_BC79_01(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            #region TemperatureSensor

            supportSensors = new Dictionary<byte, string>();
            supportSensors.Add(0, "No linearyzation");
            supportSensors.Add(1, "Linearyzation table");
            supportSensors.Add(100, "Pt10 a=0.003850");
            supportSensors.Add(101, "Pt50 a=0.003850");
            supportSensors.Add(102, "Pt100 a=0.003850");
            supportSensors.Add(103, "Pt200 a=0.003850");
            supportSensors.Add(104, "Pt500 a=0.003850");
            supportSensors.Add(105, "Pt1000 a=0.003850");
            supportSensors.Add(108, "Pt100 a=0.003916");
            supportSensors.Add(240, "Pt98 a=0.003023");
            supportSensors.Add(241, "Ni100");
            supportSensors.Add(242, "Cu100");

            // Thermocouple codes occupy 128–138. `GetTransferSensor` uses the same codes written
            // in hex (0x80–0x8A).
            supportSensors.Add(128, "TC Type B");
            supportSensors.Add(131, "TC Type E");
            supportSensors.Add(133, "TC Type J");
            supportSensors.Add(134, "TC Type K");
            supportSensors.Add(135, "TC Type N");
            supportSensors.Add(136, "TC Type R");
            supportSensors.Add(137, "TC Type S");
            supportSensors.Add(138, "TC Type T");

            supportRTDWires = new Dictionary<byte, string>();
            supportRTDWires.Add(0, "2Wire");
            supportRTDWires.Add(1, "3Wire");
            supportRTDWires.Add(2, "4Wire");
            supportRTDWires.Add(3, "2*2Wire");
            supportRTDWires.Add(4, "2*3Wire");

            supportTCWires = new Dictionary<byte, string>();
            supportTCWires.Add(0, "Single Connection");
            supportTCWires.Add(1, "Single Connection");
            supportTCWires.Add(2, "Single Connection");
            supportTCWires.Add(3, "Double Connection");
            supportTCWires.Add(4, "Double Connection");
            supportTCWires.Add(5, "Double Connection");

            cjcTypes = new Dictionary<byte, string>();
            cjcTypes.Add(0, "No CJC");
            cjcTypes.Add(1, "Internal/Remote CJC");
            cjcTypes.Add(2, "External CJC");

            cjcUnits = new Dictionary<byte, string>();
            cjcUnits.Add(0x20, "degC");
            cjcUnits.Add(0x21, "degF");
            cjcUnits.Add(0x22, "degR");
            cjcUnits.Add(0x23, "Kelvin");

            #endregion

            // Each indexed assignment replaces whatever handler was stored under that command
            // number. The getters below depend on these replies to refill the holders they mark
            // Bad.
            TemperatureSensorsCommandParsers[3] = new CommandParserHandler(this.Command3_ParseData);
            TemperatureSensorsCommandParsers[14] = new CommandParserHandler(this.Command14_ParseData);
            TemperatureSensorsCommandParsers[15] = new CommandParserHandler(this.Command15_ParseData);
            TemperatureSensorsCommandParsers[34] = new CommandParserHandler(this.Command34_ParseData);
            TemperatureSensorsCommandParsers[44] = new CommandParserHandler(this.Command44_ParseData);
            TemperatureSensorsCommandParsers[49] = new CommandParserHandler(this.Command49_ParseData);
            TemperatureSensorsCommandParsers[138] = new CommandParserHandler(this.Command138_ParseData);
            TemperatureSensorsCommandParsers[143] = new CommandParserHandler(this.Command143_ParseData);
            TemperatureSensorsCommandParsers[145] = new CommandParserHandler(this.Command145_ParseData);
            TemperatureSensorsCommandParsers[202] = new CommandParserHandler(this.Command202_ParseData);
            TemperatureSensorsCommandParsers[203] = new CommandParserHandler(this.Command203_ParseData);
        }

        /// <summary>
        /// Runs the base command 3 parse first, then copies the unit and the float value into the
        /// sensor 1 holders. It returns `NoError` regardless of the base result.
        /// </summary>
        protected HartError Command3_ParseData(HartFrame rcvFrame)
        {
            base.Command3_ParseData(rcvFrame);

            // More than 0x0e bytes means at least 15, which keeps the unit at offset 9 and the
            // 4-byte float at offsets 10–13 within the data.
            if (rcvFrame.DataCount > 0x0e)
            {
                _iSensor_Unit_01.Value = rcvFrame.Data[9];
                _iSensor_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 10);

                // Chained assignment sets both holders Good together, so value and unit only turn
                // Good as a pair here.
                _iSensor_Unit_01.Status = _iSensor_Value_01.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Mirrors the five shared sensor fields filled by the base parse into the sensor 1 copies,
        /// including their status. If the base parse left a field Bad, the copy stays Bad and the
        /// getter will re-read next time.
        /// </summary>
        protected HartError Command14_ParseData(HartFrame rcvFrame)
        {
            HartError result = base.Command14_ParseData(rcvFrame);

            _iSensor_SN_01.Value = _iSensor_SN.Value;
            _iSensor_Unit_01.Value = _iSensor_Unit_Code.Value;
            _iSensor_Upper_Limit_01.Value = _iSensor_Upper_Limit.Value;
            _iSensor_Lower_Limit_01.Value = _iSensor_Lower_Limit.Value;
            _iSensor_Min_Span_01.Value = _iSensor_Min_Span.Value;

            _iSensor_SN_01.Status = _iSensor_SN.Status;
            _iSensor_Unit_01.Status = _iSensor_Unit_Code.Status;
            _iSensor_Upper_Limit_01.Status = _iSensor_Upper_Limit.Status;
            _iSensor_Lower_Limit_01.Status = _iSensor_Lower_Limit.Status;
            _iSensor_Min_Span_01.Status = _iSensor_Min_Span.Status;

            return result;
        }

        /// <summary>
        /// Copies damping into the sensor 1 holder after a read reply. `SensorDamping01` depends on
        /// this copy.
        /// </summary>
        protected HartError Command15_ParseData(HartFrame rcvFrame)
        {
            HartError result = base.Command15_ParseData(rcvFrame);

            _iSensor_Damping_01.Value = _iDamping.Value;
            _iSensor_Damping_01.Status = _iDamping.Status;

            return result;
        }

        /// <summary>
        /// Same mirroring after a damping write reply, so a successful `WriteSensorDamping`
        /// refreshes the cache without another read.
        /// </summary>
        protected HartError Command34_ParseData(HartFrame rcvFrame)
        {
            HartError result = base.Command34_ParseData(rcvFrame);

            _iSensor_Damping_01.Value = _iDamping.Value;
            _iSensor_Damping_01.Status = _iDamping.Status;

            return result;
        }

        /// <summary>
        /// Mirrors the PV unit into the sensor unit, so a unit written through `WritePVUnit` shows
        /// up in `SensorUnit01`.
        /// </summary>
        protected HartError Command44_ParseData(HartFrame rcvFrame)
        {
            HartError result = base.Command44_ParseData(rcvFrame);

            _iSensor_Unit_01.Value = _iPV_Unit_Code.Value;
            _iSensor_Unit_01.Status = _iPV_Unit_Code.Status;

            return result;
        }

        /// <summary>
        /// Decodes a 3-byte big-endian serial number into a `uint`. This is the inverse of the
        /// packing in `WriteSensorSN`.
        /// </summary>
        private HartError Command49_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                // Example on a little-endian machine: data 12 34 56 becomes the array {56, 34, 12,
                // 00}, which `ToUInt32` reads as 0x00123456.
                _iSensor_SN_01.Value = BitConverter.ToUInt32(new byte[] { rcvFrame.Data[2], rcvFrame.Data[1], rcvFrame.Data[0], 0 }, 0);
                _iSensor_SN_01.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Accepts the trim restore reply without storing anything.
        /// </summary>
        protected HartError Command138_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        /// <summary>
        /// Needs at least 19 bytes, so the float at offset 15 ends at byte 18. Bytes 5–14 are not
        /// read.
        /// </summary>
        protected HartError Command143_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount >= 0x13)
            {
                _iCJC_Unit_01.Value = rcvFrame.Data[0];
                _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 0x0f);

                // The unit, fixed value and offset turn Good together. `CJCUnit01` relies on this
                // by testing the fixed value's status instead of the unit's.
                _iCJC_Unit_01.Status = _iCJC_Fixed_Value_01.Status = _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// Needs at least 6 bytes. All four holders are set Good together, matching the four that
        /// `ReadMainConfiguration` marks Bad.
        /// </summary>
        protected HartError Command145_ParseData(HartFrame rcvFrame)
        {
            // The reply holds range mode (the sensor class), wire, CJC type, sensor type and
            // measure type in that order; the measure type is not stored.
            if (rcvFrame.DataCount > 5)
            {
                _iSensor_Class_Type_01.Value = rcvFrame.Data[0];
                _iWire_01.Value = rcvFrame.Data[1];
                _iCJC_Type_01.Value = rcvFrame.Data[2];
                _iSensor_Type_01.Value = rcvFrame.Data[3];

                _iSensor_Class_Type_01.Status = _iWire_01.Status = _iCJC_Type_01.Status = _iSensor_Type_01.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        protected HartError Command202_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }

        protected HartError Command203_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }
        /// <summary>
        /// Always reports `transferLRV_URV`, the mode that `GetTrimInfo`'s URV/LRV pair goes with.
        /// </summary>
        public override TrimInfoMode DeviceTrimInfoMode
        {
            get
            {
                return TrimInfoMode.transferLRV_URV;
            }
        }

        /// <summary>
        /// Re-reads on every access, with no cache check. If the read fails, the last stored value
        /// is returned while its status stays Bad. Getters pass false to `ManagerPropertyHartError`
        /// and setters pass true.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                HartError error = ReadSensorValueAndUnit();
                ManagerPropertyHartError("SensorValue01", error, false);

                return this._iSensor_Value_01.Value;
            }
        }

        /// <summary>
        /// The trim point writers read this property, so each trim write first performs a fresh PV
        /// read to obtain the unit byte.
        /// </summary>
        public override byte SensorUnit01
        {
            get
            {
                HartError error = ReadSensorValueAndUnit();
                ManagerPropertyHartError("SensorUnit01", error, false);

                return this._iSensor_Unit_01.Value;
            }
            set
            {
                HartError error = WriteSensorUnit(value);
                ManagerPropertyHartError("SensorUnit01", error, true);

            }
        }

        /// <summary>
        /// Reads the device only when the class is not already Good. Codes 0x00 and 0x01 map to TC,
        /// 0x80 and 0x81 map to RTD, and any other code or a failed read yields `Unknow`. Errors
        /// are reported under the "SensorType01" name.
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                SensorClass result = SensorClass.Unknow;

                if (!_iSensor_Class_Type_01.IsGood)
                {
                    HartError error = this.ReadMainConfiguration();
                    ManagerPropertyHartError("SensorType01", error, false);
                }

                if (_iSensor_Class_Type_01.IsGood)
                {
                    switch (_iSensor_Class_Type_01.Value)
                    {
                        case 0x00:
                        case 0x01:
                            result = SensorClass.TC;
                            break;
                        case 0x80:
                        case 0x81:
                            result = SensorClass.RTD;
                            break;
                    }
                }
                return result;
            }
            // Sends nothing to the device; it only reports a fixed `HartCommandError(255, 6)`. The
            // other setters built the same way below behave identically.
            protected set
            {
                HartError error = new HartCommandError((byte)255, 6);
                ManagerPropertyHartError("SensorType01", error, true);
            }
        }

        /// <summary>
        /// Unlike `Wires01`, this always sends command 145. As a side effect it marks wire, CJC
        /// type and class Bad until the reply refills them.
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                HartError error = ReadMainConfiguration();
                ManagerPropertyHartError("SensorType01", error, false);

                return this._iSensor_Type_01.Value;
            }
            set
            {
                HartError error = new HartCommandError((byte)255, 6);
                ManagerPropertyHartError("SensorType01", error, true);
            }
        }

        /// <summary>
        /// Uses the cached wire code when Good and only reads otherwise.
        /// </summary>
        public override byte Wires01
        {
            get
            {
                if (!_iWire_01.IsGood)
                {
                    HartError error = ReadMainConfiguration();
                    ManagerPropertyHartError("Wires01", error, false);
                }
                return this._iWire_01.Value;
            }
            set
            {
                HartError error = new HartCommandError((byte)255, 6);
                ManagerPropertyHartError("Wires01", error, true);
            }
        }

        /// <summary>
        /// `ReadSensorInfo` marks Bad exactly the five fields that the command 14 parser mirrors. A
        /// read is only issued while the serial number is not Good.
        /// </summary>
        public override uint SensorSN01
        {
            get
            {
                if (!_iSensor_SN_01.IsGood)
                {
                    HartError error = ReadSensorInfo();
                    ManagerPropertyHartError("SensorSN01", error, false);
                }

                return this._iSensor_SN_01.Value;
            }
            set
            {
                HartError error = WriteSensorSN(value);
                ManagerPropertyHartError("SensorSN01", error, true);
            }
        }

        /// <summary>
        /// Cached like the serial number; any of the five sensor-info getters refreshes all five
        /// together.
        /// </summary>
        public override float SensorLowerLimit01
        {
            get
            {
                if (!_iSensor_Lower_Limit_01.IsGood)
                {
                    HartError error = ReadSensorInfo();
                    ManagerPropertyHartError("SensorLowerLimit01", error, false);
                }

                return this._iSensor_Lower_Limit_01.Value;
            }
        }

        public override float SensorUpperLimit01
        {
            get
            {
                if (!_iSensor_Upper_Limit_01.IsGood)
                {
                    HartError error = ReadSensorInfo();
                    ManagerPropertyHartError("SensorUpperLimit01", error, false);
                }

                return this._iSensor_Upper_Limit_01.Value;
            }
        }

        /// <summary>
        /// The setter does not mark damping Bad first. It relies on the command 34 parser to
        /// overwrite the cache with the device's reply.
        /// </summary>
        public override float SensorDamping01
        {
            get
            {
                if (!_iSensor_Damping_01.IsGood)
                {
                    // Damping is mirrored only by the command 15/34 parsers; the output info read
                    // triggers the command 15 reply.
                    HartError error = ReadOutputInfo();
                    ManagerPropertyHartError("SensorDamping01", error, false);
                }

                return this._iSensor_Damping_01.Value;
            }
            set
            {
                HartError error = WriteSensorDamping(value);
                ManagerPropertyHartError("SensorDamping01", error, true);
            }
        }

        /// <summary>
        /// Comes from the command 143 reply at float offset 15; it is read only while not Good.
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                if (!_iSensor_2Wire_Offset_01.IsGood)
                {
                    HartError error = ReadSensorCompensationInfo();
                    ManagerPropertyHartError("Sensor2WireOffset01", error, false);
                }
                return this._iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                HartError error = new HartCommandError((byte)255, 6);
                ManagerPropertyHartError("Sensor2WireOffset01", error, true);
            }
        }

        /// <summary>
        /// True only for an RTD-class sensor with wire code 0, which the RTD table labels "2Wire".
        /// Example: class code 0x80 with wire 0 gives true; with wire 1 it gives false. Evaluating
        /// `SensorClassType01` may itself trigger a command 145 read.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                if (base.iSensor_Type_01.Status == HValueStatus.Good && base.iWire_01.Status == HValueStatus.Good)
                {
                    return (this.SensorClassType01 == SensorClass.Ohm || this.SensorClassType01 == SensorClass.RTD) && base.iWire_01.Value == 0x00;
                }
                return false;
            }
        }

        /// <summary>
        /// Enabled only when the class resolves to TC, for example class code 0x00 or 0x01.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                if (base.iSensor_Type_01.Status == HValueStatus.Good)
                {
                    return this.SensorClassType01 == SensorClass.TC;
                }
                return false;
            }
        }

        /// <summary>
        /// Always sends command 145, like `SensorType01`, instead of using the cache.
        /// </summary>
        public override byte CJCType01
        {
            get
            {
                HartError error = ReadMainConfiguration();
                ManagerPropertyHartError("CJCType01", error, false);

                return this._iCJC_Type_01.Value;
            }
            set
            {
                HartError error = new HartCommandError((byte)255, 6);
                ManagerPropertyHartError("CJCType01", error, true);
            }
        }

        /// <summary>
        /// Tests the fixed value's status because the 143 parser sets the unit and the fixed value
        /// Good together.
        /// </summary>
        public override byte CJCUnit01
        {
            get
            {
                if (!_iCJC_Fixed_Value_01.IsGood)
                {
                    HartError error = this.ReadSensorCompensationInfo();
                    ManagerPropertyHartError("CJCUnit01", error, false);
                }

                return this._iCJC_Unit_01.Value;
            }
            set
            {
                HartError error = new HartCommandError((byte)255, 6);
                ManagerPropertyHartError("CJCUnit01", error, true);
            }
        }

        /// <summary>
        /// Always sends command 143. `ReadSensorCompensationInfo` does not mark anything Bad, so if
        /// the read fails the previous value and status remain.
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                HartError error = ReadSensorCompensationInfo();
                ManagerPropertyHartError("CJCFixedValue01", error, false);

                return this._iCJC_Fixed_Value_01.Value;
            }
            set
            {
                HartError error = new HartCommandError((byte)255, 6);
                ManagerPropertyHartError("CJCFixedValue01", error, true);
            }
        }

        /// <summary>
        /// Sends 5 bytes: the unit byte read fresh from `SensorUnit01`, followed by the 4 bytes
        /// from `Hart.FloatToBytes`.
        /// </summary>
        public override float SensorUpperTrimPoint01
        {
            set
            {
                HartError error = WriteSensorUpperTrimPoint(value);
                ManagerPropertyHartError("SensorUpperTrimPoint01", error, true);
            }
        }

        public override float SensorLowerTrimPoint01
        {
            set
            {
                HartError error = WriteSensorLowerTrimPoint(value);
                ManagerPropertyHartError("SensorLowerTrimPoint01", error, true);
            }
        }

        /// <summary>
        /// The assigned value is ignored; any assignment sends the restore command.
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                HartError error = ResetSensorTrim();
                ManagerPropertyHartError("SensorTrimRestore01", error, true);
            }
        }

        /// <summary>
        /// Marks value and unit Bad so they return to Good only through a parser. The command 3
        /// parser is the only place here that sets the value Good.
        /// </summary>
        private HartError ReadSensorValueAndUnit()
        {
            _iSensor_Value_01.Status = HValueStatus.Bad;
            _iSensor_Unit_01.Status = HValueStatus.Bad;

            float temp = default(float);
            return ReadVolatilePV(out temp);
        }

        /// <summary>
        /// The unit turns Good again only when the command 44 parser copies the PV unit status.
        /// </summary>
        private HartError WriteSensorUnit(byte unit)
        {
            _iSensor_Unit_01.Status = HValueStatus.Bad;
            return WritePVUnit(unit);
        }

        /// <summary>
        /// Sends command 145 with no data. The four holders stay Bad unless a reply of 6 or more
        /// bytes reaches the 145 parser.
        /// </summary>
        private HartError ReadMainConfiguration()
        {
            _iSensor_Type_01.Status = HValueStatus.Bad;
            _iWire_01.Status = HValueStatus.Bad;
            _iCJC_Type_01.Status = HValueStatus.Bad;
            _iSensor_Class_Type_01.Status = HValueStatus.Bad;

            return SendCommand((byte)145, (byte[])null);
        }

        /// <summary>
        /// The `out` unit code is discarded; the result is consumed through the command 14
        /// mirroring into the sensor 1 holders.
        /// </summary>
        private HartError ReadSensorInfo()
        {
            _iSensor_Unit_01.Status = HValueStatus.Bad;
            _iSensor_SN_01.Status = HValueStatus.Bad;
            _iSensor_Lower_Limit_01.Status = HValueStatus.Bad;
            _iSensor_Upper_Limit_01.Status = HValueStatus.Bad;
            _iSensor_Min_Span_01.Status = HValueStatus.Bad;

            byte temp = default(byte);
            return this.ReadSensorUnitCode(true, out temp);
        }

        /// <summary>
        /// Packs the serial number as 3 big-endian bytes and drops the top byte. On a little-endian
        /// machine, 0x01123456 gives {56, 34, 12, 01}, reversed to {01, 12, 34, 56}, and 12 34 56
        /// is sent.
        /// </summary>
        private HartError WriteSensorSN(uint snValue)
        {
            _iSensor_SN_01.Status = HValueStatus.Bad;

            byte[] snBytes = BitConverter.GetBytes(snValue);
            Array.Reverse(snBytes);
            byte[] realBytes = new byte[3];
            Array.Copy(snBytes, 1, realBytes, 0, realBytes.Length);

            return SendCommand((byte)49, new byte[] { realBytes[0], realBytes[1], realBytes[2] });
        }

        /// <summary>
        /// Marks only damping Bad; the LRV read result itself is discarded.
        /// </summary>
        private HartError ReadOutputInfo()
        {
            _iSensor_Damping_01.Status = HValueStatus.Bad;

            float temp = default(float);
            return ReadLRV(true, out temp);
        }

        /// <summary>
        /// Sends the float's 4 bytes most significant first on a little-endian machine. For
        /// example, 1.0f is 0x3F800000, which `GetBytes` yields as 00 00 80 3F; reversed, 3F 80 00
        /// 00 is sent.
        /// </summary>
        private HartError WriteSensorDamping(float value)
        {
            byte[] dampingBytes = BitConverter.GetBytes(value);
            Array.Reverse(dampingBytes);

            var commandBytes = new List<byte>();
            commandBytes.AddRange(dampingBytes);

            return SendCommand((byte)34, commandBytes.ToArray());
        }

        /// <summary>
        /// Unlike the other Read helpers, this clears no status before sending command 143.
        /// </summary>
        private HartError ReadSensorCompensationInfo()
        {
            return SendCommand((byte)143, (byte[])null);
        }

        private HartError WriteSensorLowerTrimPoint(float value)
        {
            List<byte> bytes = new List<byte>();

            //Unit
            bytes.Add(this.SensorUnit01);

            //Value
            bytes.AddRange(Hart.FloatToBytes(value));

            return SendCommand((byte)202, bytes.ToArray());
        }

        /// <summary>
        /// Same 5-byte layout as the lower trim point, sent as command 203 instead of 202.
        /// </summary>
        private HartError WriteSensorUpperTrimPoint(float value)
        {
            List<byte> bytes = new List<byte>();

            //Unit
            bytes.Add(this.SensorUnit01);

            //Value
            bytes.AddRange(Hart.FloatToBytes(value));

            return SendCommand((byte)203, bytes.ToArray());
        }

        /// <summary>
        /// Sends command 138 with a single data byte of 1. Its parser ignores the reply, so no
        /// cached value changes.
        /// </summary>
        protected HartError ResetSensorTrim()
        {
            int command = 138;

            return SendCommand((byte)command, new byte[] { (byte)1 });
        }

        /// <summary>
        /// `sensorNo` is ignored for the local table and only passed on to the base fallback.
        /// </summary>
        public override string GetSensorName(int sensorNo, byte value)
        {
            if (supportSensors.ContainsKey(value)) return supportSensors[value];

            return base.GetSensorName(sensorNo, value);
        }

        /// <summary>
        /// The name lists come entirely from the base class; the local tables affect only
        /// single-name lookups.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            return base.GetSensorNames(sensorNo);
        }

        /// <summary>
        /// Uses the local tables only when the class is already Good, so this lookup never triggers
        /// a read. Example: class 0x80 with value 3 gives "2*2Wire"; class 0x00 with value 3 gives
        /// "Double Connection"; value 7 falls through to the base class.
        /// </summary>
        public override string GetWiresName(byte value)
        {
            if (_iSensor_Class_Type_01.IsGood)
            {
                if (this.SensorClassType01 == SensorClass.RTD)
                {
                    if (supportRTDWires.ContainsKey(value)) return supportRTDWires[value];
                }
                else if (this.SensorClassType01 == SensorClass.TC)
                {
                    if (supportTCWires.ContainsKey(value)) return supportTCWires[value];
                }
            }

            return base.GetWiresName(value);
        }

        public override Dictionary<byte, string> GetWiresNames()
        {
            return base.GetWiresNames();
        }

        public override Dictionary<byte, string> Get2WireName()
        {
            return base.Get2WireName();
        }

        /// <summary>
        /// Only sensor number 1 with a TC class uses the local table. Example: value 2 gives
        /// "External CJC". Any other combination uses the base name.
        /// </summary>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            if (sensorNo == 1 && _iSensor_Class_Type_01.IsGood)
            {
                if (this.SensorClassType01 == SensorClass.TC && cjcTypes.ContainsKey(value)) return cjcTypes[value];
            }
            return base.GetCJCTypeName(sensorNo, value);
        }

        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            return base.GetCJCTypeNames(sensorNo);
        }

        /// <summary>
        /// Example: for a TC class, 0x21 gives "degF". For an RTD class, or when the class is not
        /// Good, the base name is used.
        /// </summary>
        public override string GetCJCUnitName(byte value)
        {
            if (_iSensor_Class_Type_01.IsGood)
            {
                if (this.SensorClassType01 == SensorClass.TC && cjcUnits.ContainsKey(value)) return cjcUnits[value];
            }
            return base.GetCJCUnitName(value);
        }

        public override Dictionary<byte, string> GetCJCUnitNames()
        {
            return base.GetCJCUnitNames();
        }

        /// <summary>
        /// Only the string "SensorType01" is recognized, and reading that property sends command
        /// 145. The hex cases equal the decimal table keys, for example 0x66 = 102 for Pt100
        /// a=0.003850 and 0xF1 = 241 for Ni100. Codes 0, 1, 240 and 242 get null.
        /// </summary>
        public override TemperatureSensor GetTransferSensor(string sensorType)
        {
            TemperatureSensor result = null;
            byte? sensorTypeValue = null;

            if (sensorType == "SensorType01")
            {
                sensorTypeValue = SensorType01;
            }

            if (sensorTypeValue != null)
            {
                switch (sensorTypeValue.GetValueOrDefault())
                {
                    case 0x64: result = RTD.Pt10_385; break;
                    case 0x65: result = RTD.Pt50_385; break;
                    case 0x66: result = RTD.Pt100_385; break;
                    case 0x67: result = RTD.Pt200_385; break;
                    case 0x68: result = RTD.Pt500_385; break;
                    case 0x69: result = RTD.Pt1000_385; break;
                    case 0x6C: result = RTD.Pt100_3916; break;
                    case 0xF1: result = RTD.Ni100_617; break;
                    case 0x80: result = TC.B; break;
                    case 0x83: result = TC.E; break;
                    case 0x85: result = TC.J; break;
                    case 0x86: result = TC.K; break;
                    case 0x87: result = TC.N; break;
                    case 0x88: result = TC.R; break;
                    case 0x89: result = TC.S; break;
                    case 0x8A: result = TC.T; break;
                }
            }

            // Assigned even when null, which clears any earlier transfer sensor.
            TransferSensor = result;
            return result;
        }

        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            //拿到所有值
            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);

            //URV在前，LRV在后
            bool displayAll = true; //如果需要隐藏某些值则改为false
            // `ToString` uses the current culture, so the decimal separator in these strings
            // follows the machine's settings.
            trimInfo = new string[] { urv.ToString(), lrv.ToString() };

            return displayAll;
        }
    }
}
