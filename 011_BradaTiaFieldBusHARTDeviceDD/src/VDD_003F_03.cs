/*
 * Drives a two-input HART temperature transmitter through the device-specific commands 0xD6/0xD7
 * (sensor configuration), 0xDA/0xDB (cold-junction settings), 0xC5/0xC6 (trim points) and 0x2A
 * (reset), and exposes them through the base class's sensor properties. A read first marks the
 * affected cached values WriteOnly and then sends the command. The parsers registered in the
 * constructor under each command byte copy reply data into those cached fields and mark them Good,
 * and getters return the cached fields. Writes send whole records, so companion values that are
 * not Good are re-read first. The second sensor-type byte decides throughout whether the two-input
 * path is used: 0x02 or 0x10–0x13 select it, and this changes which dynamic variables are read and
 * how many trim points are written.
 */
using System;
using System.Collections.Generic;

using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART.Common;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// Extends the base transmitter's cached values (such as _iSensor_Type_01, _iCJC_Type_01 and
    /// the trim points) with the fields below; the same parsers and helpers update both sets.
    /// </summary>
    public class VDD_003F_03 : HartTemperatureTransmitterDevice
    {
        /// <summary>
        /// Linear mode, meter option and break detection are bytes 1, 3 and 4 of the
        /// sensor-configuration record. They are cached so that a sensor-type write can send the
        /// record back whole.
        /// </summary>
        protected HValueStatus<byte> _iLinear_Mode = new HValueStatus<byte>();
        protected HValueStatus<byte> _iMeter_Option = new HValueStatus<byte>();
        protected HValueStatus<byte> _iBreak_Detection = new HValueStatus<byte>();
        /// <summary>
        /// Measured values for trim points 0 to 3, taken from bytes 2–5 of a 0xC5 reply;
        /// WriteTrimPoint resends them for the points it is not changing.
        /// </summary>
        protected HValueStatus<float> _iSensor_Trim_X0 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_X1 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_X2 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Trim_X3 = new HValueStatus<float>();

        /// <summary>
        /// Sensor 1 type codes: 0x00 ohm, 0x01–0x07 resistance types, 0x40 mV and 0x41–0x4C
        /// thermocouples; GetSensorClass and WriteSensorType rely on exactly these ranges.
        /// </summary>
        private Dictionary<byte, string> supportSensors01;
        /// <summary>
        /// Sensor 2 codes describe the input mode; 0x02 and 0x10–0x13 are the two-input modes
        /// tested by the sensor value, class and trim code.
        /// </summary>
        private Dictionary<byte, string> supportSensors02;
        /// <summary>
        /// Cold-junction type codes for sensor 1, also returned for any sensor number by
        /// GetCJCTypeNames.
        /// </summary>
        private Dictionary<byte, string> supportCJCTypes01;

        /// <summary>
        /// Builds the name tables and registers one reply parser per command byte (0xD6=214,
        /// 0xD7=215, 0xDA=218, 0xDB=219, 0xC5=197, 0xC6=198, 0x2A=42). Each write command shares
        /// the parser of its read, so a write reply updates the cache the same way a read reply
        /// does.
        /// </summary>
        public VDD_003F_03(Hart hart, UniqueIdentifier uniqIdentifier) : base(hart, uniqIdentifier)
        {
            supportSensors01 = new Dictionary<byte, string>() 
            {
                {0x01,"Pt100 DIN IEC"}, {0x02,"Pt100 SAMA"},{0x03,"Ni100 DIN"},{0x04,"SAMA Ni"},{0x05,"Cr228/229 10 Ohm"},{0x06,"MINCO Ni120"},
                {0x41,"T/C Type B"},{0x42,"T/C Type C"},{0x43,"T/C Type E"},{0x44,"T/C Type J"},{0x45,"T/C Type K"},{0x46,"T/C Type DIN L"},
                {0x47,"T/C Type N"},{0x48,"T/C Type R"},{0x49,"T/C Type S"},{0x4A,"T/C Type T"},{0x4B,"T/C Type DIN U"},
                {0x00,"ohm" },                        {0x40    ,"mV"},
                {0x07,"RTD Special"},                 {0x4C    ,"T/C Special"},
            };
            supportSensors02 = new Dictionary<byte, string>()
            {
                {0x00,"Single(millvolts)"},{0x01,"Single(Thermocouple)"},{0x02,"T/C Differential"},
                {0x03,"Single 2-Wire RTD"},{0x04,"Single 3-Wire RTD"},{0x05,"Single 4-Wire RTD"},
                {0x13,"Dual 2-Wire RTD Differntial"},{0x10,"Dual 2-Wire RTD Independ"},
                {0x11,"Dual 2-Wire RTD Secure"},{0x12,"Dual 2-Wire RTD Average"},
            };
            supportCJCTypes01 = new Dictionary<byte, string>()
            {
                {0x00,"Without CJ"},{0x01,"Fixed CJ Temp"},{0x02,"Internal CJ Temp"},{0x03,"External via Ni100"}, 
            };
            // 温度参数
            TemperatureSensorsCommandParsers[0xD6] = Command214_ParseData;
            TemperatureSensorsCommandParsers[0xD7] = Command215_ParseData;
            TemperatureSensorsCommandParsers[0xDA] = Command218_ParseData;
            TemperatureSensorsCommandParsers[0xDB] = Command219_ParseData;
            // 温度校正
            TemperatureSensorsCommandParsers[0xC5] = Command197_ParseData;
            TemperatureSensorsCommandParsers[0xC6] = Command198_ParseData;
            // 复位设备
            TemperatureSensorsCommandParsers[0x2A] = Command42_ParseData;
        }
        #region Command Parser
        /// <summary>
        /// Copies the first five bytes of the configuration record into the cache and marks each
        /// one Good: byte 0 is the sensor 1 type, 1 the linear mode, 2 the sensor 2 type or mode, 3
        /// the meter option and 4 break detection. An empty reply leaves the values as the request
        /// left them (WriteOnly). NoError is returned in both cases.
        /// </summary>
        private HartError Command214_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Type_01.Value = rcvFrame.Data[0];
                _iSensor_Type_01.Status = HValueStatus.Good;
                _iLinear_Mode.Value = rcvFrame.Data[1];
                _iLinear_Mode.Status = HValueStatus.Good;
                _iSensor_Type_02.Value = rcvFrame.Data[2];
                _iSensor_Type_02.Status = HValueStatus.Good;
                _iMeter_Option.Value = rcvFrame.Data[3];
                _iMeter_Option.Status = HValueStatus.Good;
                _iBreak_Detection.Value = rcvFrame.Data[4];
                _iBreak_Detection.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }
        private HartError Command215_ParseData(HartFrame rcvFrame)
        {
            // The 0xD7 reply is parsed like a read, so a successful sensor-type write also
            // refreshes the cache.
            return Command214_ParseData(rcvFrame);
        }
        /// <summary>
        /// Byte 0 is the CJC type and bytes 2–5 hold the fixed CJ temperature. Byte 1 is skipped,
        /// which matches the constant 0x20 that WriteCJCType and WriteCJCValue place there.
        /// </summary>
        private HartError Command218_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iCJC_Type_01.Value = rcvFrame.Data[0];
                _iCJC_Type_01.Status = HValueStatus.Good;
                _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }
        private HartError Command219_ParseData(HartFrame rcvFrame)
        {
            return Command218_ParseData(rcvFrame);
        }
        /// <summary>
        /// Byte 0 names the trim point: 0 and 1 for sensor 1, 2 and 3 for sensor 2. Bytes 2–5
        /// become Trim_Xn (marked Good) and bytes 6–9 the matching trim point, which is stored but
        /// left WriteOnly. Any other index changes nothing.
        /// </summary>
        private HartError Command197_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                switch (rcvFrame.Data[0])
                {
                    case 0x00:
                        _iSensor_Trim_X0.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_X0.Status = HValueStatus.Good;
                        _iSensor_Lower_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 6);
                        _iSensor_Lower_Trim_Point_01.Status = HValueStatus.WriteOnly;
                        break;
                    case 0x01:
                        _iSensor_Trim_X1.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_X1.Status = HValueStatus.Good;
                        _iSensor_Upper_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 6);
                        _iSensor_Upper_Trim_Point_01.Status = HValueStatus.WriteOnly;
                        break;
                    case 0x02:
                        _iSensor_Trim_X2.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_X2.Status = HValueStatus.Good;
                        _iSensor_Lower_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 6);
                        _iSensor_Lower_Trim_Point_02.Status = HValueStatus.WriteOnly;
                        break;
                    case 0x03:
                        _iSensor_Trim_X3.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Trim_X3.Status = HValueStatus.Good;
                        _iSensor_Upper_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 6);
                        _iSensor_Upper_Trim_Point_02.Status = HValueStatus.WriteOnly;
                        break;
                }
            }
            return HartError.NoError;
        }
        private HartError Command198_ParseData(HartFrame rcvFrame)
        {
            return Command197_ParseData(rcvFrame);
        }
        /// <summary>
        /// The reset reply carries nothing to cache.
        /// </summary>
        private HartError Command42_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Setters replace the cached instance itself. Parsers write into the field, so a replaced
        /// instance is the one later replies update.
        /// </summary>
        public HValueStatus<byte> iLinear_Mode
        {
            get
            {
                return _iLinear_Mode;
            }
            protected set
            {
                _iLinear_Mode = value;
            }
        }
        public HValueStatus<byte> iMeter_Option
        {
            get
            {
                return _iMeter_Option;
            }
            protected set
            {
                _iMeter_Option = value;
            }
        }
        public HValueStatus<byte> iBreak_Detection
        {
            get
            {
                return _iBreak_Detection;
            }
            protected set
            {
                _iBreak_Detection = value;
            }
        }
        public HValueStatus<float> iSensor_Trim_X0
        {
            get
            {
                return _iSensor_Trim_X0;
            }
            protected set
            {
                _iSensor_Trim_X0 = value;
            }
        }
        public HValueStatus<float> iSensor_Trim_X1
        {
            get
            {
                return _iSensor_Trim_X1;
            }
            protected set
            {
                _iSensor_Trim_X1 = value;
            }
        }
        public HValueStatus<float> iSensor_Trim_X2
        {
            get
            {
                return _iSensor_Trim_X2;
            }
            protected set
            {
                _iSensor_Trim_X2 = value;
            }
        }
        public HValueStatus<float> iSensor_Trim_X3
        {
            get
            {
                return _iSensor_Trim_X3;
            }
            protected set
            {
                _iSensor_Trim_X3 = value;
            }
        }

        /// <summary>
        /// Fixed for this device, whatever the sensor configuration.
        /// </summary>
        public override TrimInfoMode DeviceTrimInfoMode
        {
            get { return TrimInfoMode.USL; }
        }

        /// <summary>
        /// Always true; whether a second reading exists is decided per read by the sensor 2 mode,
        /// as in SensorValue02.
        /// </summary>
        public override bool IsSecondSensorEnable
        {
            get { return true; }
        }

        /// <summary>
        /// Uses ReadVolatileTV in the two-input modes and ReadVolatilePV otherwise. The mode byte
        /// is the cached one, so it is only as fresh as the last 0xD6/0xD7 reply. Example: mode
        /// 0x11 reads with ReadVolatileTV, mode 0x04 with ReadVolatilePV. The out value is returned
        /// even when an error was reported.
        /// </summary>
        public override float SensorValue01 
        {
            get 
            {
                if ((_iSensor_Type_02.Value == 0x02) || ((_iSensor_Type_02.Value >= 0x10) && (_iSensor_Type_02.Value <= 0x13)))
                {
                    float pvValue;
                    HartError err = ReadVolatileTV(false, out pvValue);
                    ManagerPropertyHartError("SensorValue01", err, false);
                    return pvValue;
                }
                else
                {
                    float tvValue;
                    HartError err = ReadVolatilePV(out tvValue);
                    ManagerPropertyHartError("SensorValue01", err, false);
                    return tvValue;
                }

            }
        }
        /// <summary>
        /// Only the two-input modes have a second reading, taken with ReadVolatileFV; every other
        /// mode returns float.NaN without any bus traffic.
        /// </summary>
        public override float SensorValue02 
        {
            get 
            {
                if ((_iSensor_Type_02.Value == 0x02) || ((_iSensor_Type_02.Value >= 0x10) && (_iSensor_Type_02.Value <= 0x13)))
                {
                    float pvValue;
                    HartError err = ReadVolatileFV(false, out pvValue);
                    ManagerPropertyHartError("SensorValue02", err, false);
                    return pvValue;
                }
                else
                {
                    return float.NaN;
                }
            }
        }

        /// <summary>
        /// Reads the unit on every get. Everywhere in this class, ManagerPropertyHartError gets
        /// false for reads and true for writes.
        /// </summary>
        public override byte SensorUnit01 
        {
            get
            {
                byte unitCode;
                HartError err = ReadPVUnitCode(false, out unitCode);
                ManagerPropertyHartError("SensorUnit01", err, false);
                return unitCode;
            }
            set
            {
                HartError err = WritePVUnit(value);
                ManagerPropertyHartError("SensorUnit01", err, true);
            }
        }
        /// <summary>
        /// Both inputs report the PV unit, so this repeats SensorUnit01's bus read.
        /// </summary>
        public override byte SensorUnit02
        {
            get 
            {
                return SensorUnit01;
            }
        }

        /// <summary>
        /// Every get sends 0xD6 again to refresh the whole configuration record, then returns byte
        /// 0. The setter goes through WriteSensorType, which also resets the transmitter.
        /// </summary>
        public override byte SensorType01
        {
            get 
            {
                HartError err = ReadSensorConfigData();
                ManagerPropertyHartError("SensorType01", err, false);
                return _iSensor_Type_01.Value;
            }
            set 
            {
                HartError err = WriteSensorType(1, value);
                ManagerPropertyHartError("SensorType01", err, true);
            }
        }
        /// <summary>
        /// Same refresh as SensorType01, returning byte 2 of the record.
        /// </summary>
        public override byte SensorType02
        {
            get
            {
                HartError err = ReadSensorConfigData();
                ManagerPropertyHartError("SensorType02", err, false);
                return _iSensor_Type_02.Value;
            }
            set
            {
                HartError err = WriteSensorType(2, value);
                ManagerPropertyHartError("SensorType02", err, true);
            }

        }
        /// <summary>
        /// Uses only the cached type, with no bus read. If the type has not been parsed Good since
        /// it was last requested, the class is Undefine. The setter does nothing.
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                if (base.iSensor_Type_01.IsGood)
                {
                    return GetSensorClass(base.iSensor_Type_01.Value);
                }
                else
                {
                    return SensorClass.Undefine;
                }
            }
            protected set
            {

            }
        }
        /// <summary>
        /// In the two-input modes the class is computed from the cached sensor 1 type byte, without
        /// checking its status; other modes give Undefine.
        /// </summary>
        public override SensorClass SensorClassType02
        {
            get
            {
                if ((_iSensor_Type_02.Value == 0x02) || ((_iSensor_Type_02.Value >= 0x10) && (_iSensor_Type_02.Value <= 0x13)))
                {
                    return GetSensorClass(base.iSensor_Type_01.Value);
                }
                else
                {
                    return SensorClass.Undefine;
                }
            }
            protected set
            {

            }
        }

        /// <summary>
        /// True only while sensor 1 classifies as a thermocouple. Example: 0x45 gives
        /// Temperature_TC and so true; 0x01 gives Temperature_RTD and so false.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get { return SensorClassType01 == SensorClass.Temperature_TC; }
        }
        /// <summary>
        /// Sensor 2 has no CJC fixed value of its own here.
        /// </summary>
        public override bool IsCJCFixedValueEnable02
        {
            get { return false; }
        }
        /// <summary>
        /// Every get resends 0xDA before returning the cached type.
        /// </summary>
        public override byte CJCType01
        {
            get 
            {
                HartError err = ReadCJCInfo();
                ManagerPropertyHartError("CJCType01", err, false); 
                return _iCJC_Type_01.Value; 
            }
            set 
            {
                HartError err = WriteCJCType(value);
                ManagerPropertyHartError("CJCType01", err, true);
            }
        }
        /// <summary>
        /// Unlike CJCType01, the device is asked only when the cached value is not Good, so
        /// repeated gets after one parsed reply cost no bus traffic. Reading CJCType01 also
        /// refreshes this value.
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                if (!_iCJC_Fixed_Value_01.IsGood)
                {
                    HartError err = ReadCJCInfo();
                    ManagerPropertyHartError("CJCFixedValue01", err, false);
                }
                return _iCJC_Fixed_Value_01.Value;
            }
            set 
            {
                HartError err = WriteCJCValue(value);
                ManagerPropertyHartError("CJCFixedValue01", err, true);
            }
        }
        /// <summary>
        /// Trim points are set-only. Each setter passes its point index to WriteTrimPoint (0/1
        /// lower/upper of sensor 1, 2/3 of sensor 2). The fixed sleeps alone make a call take 4 s +
        /// 4 × 0.5 s = 6 s in the two-input modes and 4.5 s otherwise.
        /// </summary>
        public override float SensorLowerTrimPoint01 
        { 
            set
            {
                HartError err = WriteTrimPoint(0, value);
                ManagerPropertyHartError("SensorLowerTrimPoint01", err, true);
            }
        }
        public override float SensorUpperTrimPoint01
        {
            set 
            {
                HartError err = WriteTrimPoint(1, value);
                ManagerPropertyHartError("SensorUpperTrimPoint01", err, true);
            }
        }
        /// <summary>
        /// Indices 2 and 3 are acted on only in the two-input modes. In other modes WriteTrimPoint
        /// sends the trim reset and nothing more.
        /// </summary>
        public override float SensorLowerTrimPoint02
        {
            set 
            {
                HartError err = WriteTrimPoint(2, value);
                ManagerPropertyHartError("SensorLowerTrimPoint02", err, true);
            }
        }
        public override float SensorUpperTrimPoint02
        {
            set 
            {
                HartError err = WriteTrimPoint(3, value);
                ManagerPropertyHartError("SensorUpperTrimPoint02", err, true);
            }
        }
        /// <summary>
        /// The assigned value is ignored; any set triggers ResetSensorTrim.
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                HartError err = ResetSensorTrim();
                ManagerPropertyHartError("SensorTrimRestore01", err, true);
            }
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Marks the record's fields WriteOnly so that only a parsed 0xD6 reply makes them Good
        /// again. The IsGood checks in WriteSensorType and WriteTrimPoint test exactly this.
        /// </summary>
        private HartError ReadSensorConfigData()
        {
            _iSensor_Type_01.Status = HValueStatus.WriteOnly;
            _iSensor_Type_02.Status = HValueStatus.WriteOnly;
            _iSensor_Type_02.Status = HValueStatus.WriteOnly;
            _iMeter_Option.Status = HValueStatus.WriteOnly;
            _iLinear_Mode.Status = HValueStatus.WriteOnly;
            _iBreak_Detection.Status = HValueStatus.WriteOnly;
            return base.SendCommand(0xD6, null);
        }
        /// <summary>
        /// Command 0xD7 writes the whole five-byte record, so the other input's type, the meter
        /// option and break detection are re-read unless all are Good. The other input's type is
        /// adjusted to stay compatible, then the record is sent. After a one-second pause the
        /// transmitter is reset with 0x2A, and the reset's result is returned; the write's own
        /// error is only reported. A sensorNo other than 1 or 2 sends nothing and returns NoError.
        /// </summary>
        private HartError WriteSensorType(int sensorNo, byte type)
        {
            // Sets linear mode to 0x00 in the cache. If the re-read below is parsed, it replaces
            // this with the device's byte before the record is built.
            _iLinear_Mode.Value = 0x00;
            HartError err = HartError.NoError;
            byte[] data;
            if (sensorNo == 1)
            {
                if (!(_iSensor_Type_02.IsGood && _iMeter_Option.IsGood && _iBreak_Detection.IsGood))
                {
                    err = ReadSensorConfigData();
                    ManagerPropertyHartError("SensorType02", err, false);
                }
                // The new sensor 1 type decides the sensor 2 mode. Ohm (0x00) moves a mV or
                // thermocouple mode (0x00–0x02) to 0x03, mV (0x40) forces 0x00, and thermocouples
                // move any mode above 0x02 to 0x01. Example: writing 0x45 while the mode is 0x04
                // gives mode 0x01 and sends {0x45, linear, 0x01, meter, break}.
                if (type == 0x00)
                {
                    if(_iSensor_Type_02.Value <= 0x02)
                    {
                        _iSensor_Type_02.Value = 0x03;
                    }
                }
                else if (type == 0x40)
                {
                    _iSensor_Type_02.Value = 0x00;
                }
                else if ((type >= 0x41) && (type <= 0x4C))
                {
                    if (_iSensor_Type_02.Value > 0x02)
                    {
                        _iSensor_Type_02.Value = 0x01;
                    }
                }
                else
                {
                    // Any other code, including the resistance types 0x01–0x07, is handled like
                    // ohm.
                    if (_iSensor_Type_02.Value <= 0x02)
                    {
                        _iSensor_Type_02.Value = 0x03;
                    }
                }
                // Only statuses change here, not Values, so the array below still carries the
                // adjusted cache values; the next read must refresh them.
                _iSensor_Type_01.Status = HValueStatus.WriteOnly;
                _iSensor_Type_02.Status = HValueStatus.WriteOnly;
                _iWire_01.Status = HValueStatus.WriteOnly;
                _iMeter_Option.Status = HValueStatus.WriteOnly;
                _iLinear_Mode.Status = HValueStatus.WriteOnly;
                byte cmd = 0xD7;
                data = new byte[] { type, _iLinear_Mode.Value, _iSensor_Type_02.Value, _iMeter_Option.Value, _iBreak_Detection.Value };
                err = base.SendCommand(cmd, data);
                ManagerPropertyHartError("SensorType01", err, true);
                // Blocks the calling thread for one second between the write and the reset.
                System.Threading.Thread.Sleep(1000);
                err = ResetTransmitter();
                return err;
            }
            else if (sensorNo == 2)
            {
                if (!(_iSensor_Type_01.IsGood && _iMeter_Option.IsGood && _iBreak_Detection.IsGood))
                {
                    err = ReadSensorConfigData();
                    ManagerPropertyHartError("SensorType01", err, false);
                }
                // For sensor 2, the requested mode decides sensor 1's type. Mode 0x00 keeps 0x40
                // or 0x4C and otherwise sets 0x40. Modes 0x01/0x02 set 0x41 unless sensor 1 is
                // already in 0x41–0x4C. Mode 0x03 and above set 0x01 only when sensor 1 is above
                // 0x07, so ohm and resistance types stay. Example: mode 0x12 with sensor 1 at 0x44
                // sends {0x01, linear, 0x12, meter, break}.
                if (type == 0x00)
                {
                    if (!((_iSensor_Type_01.Value == 0x40) || (_iSensor_Type_01.Value == 0x4C)))
                    {
                        _iSensor_Type_01.Value = 0x40;
                    }
                }
                else if ((type == 0x01) || (type == 0x02))
                {
                    if ((_iSensor_Type_01.Value < 0x41) || (_iSensor_Type_01.Value > 0x4C))
                    {
                        _iSensor_Type_01.Value = 0x41;
                    } 
                }
                else if (type >= 0x03) //按照JDD中描述的规则
                {
                    if (_iSensor_Type_01.Value > 0x07)
                    {
                        _iSensor_Type_01.Value = 0x01;
                    }
                }
                _iSensor_Type_01.Status = HValueStatus.WriteOnly;
                _iSensor_Type_02.Status = HValueStatus.WriteOnly;
                _iWire_01.Status = HValueStatus.WriteOnly;
                _iMeter_Option.Status = HValueStatus.WriteOnly;
                _iLinear_Mode.Status = HValueStatus.WriteOnly;
                byte cmd = 0xD7;
                // The requested mode goes into byte 2 directly; the sensor 1 path instead sends
                // the adjusted cache value there.
                data = new byte[] { _iSensor_Type_01.Value, _iLinear_Mode.Value, type, _iMeter_Option.Value, _iBreak_Detection.Value };
                err = base.SendCommand(cmd, data);
                ManagerPropertyHartError("SensorType02", err, true);
                System.Threading.Thread.Sleep(1000);
                err = ResetTransmitter();
                return err;
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Marks both CJC values WriteOnly, then sends 0xDA; Command218_ParseData fills them from
        /// the reply.
        /// </summary>
        private HartError ReadCJCInfo()
        {
            _iCJC_Type_01.Status = HValueStatus.WriteOnly;
            _iCJC_Fixed_Value_01.Status = HValueStatus.WriteOnly;
            return base.SendCommand(0xDA, null);
        }
        /// <summary>
        /// Command 0xDB always carries the type and the fixed value together, so the current fixed
        /// value is fetched unless it is cached Good, and is then resent unchanged. Example: type
        /// 0x01 with a cached value of 25.0 sends 0x01, 0x20 and the four bytes of 25.0.
        /// </summary>
        private HartError WriteCJCType(byte type)
        {
            if (!_iCJC_Fixed_Value_01.IsGood)
            {
                HartError err = ReadCJCInfo();
                ManagerPropertyHartError("CJCType01", err, false);   
            }
            // 写入CJCType
            List<byte> bytes = new List<byte>();
            bytes.Add(type);
            bytes.Add(0x20);
            // These four bytes follow the 0x20 byte, at offset 2, where Command218_ParseData reads
            // them back.
            bytes.AddRange(Hart.FloatToBytes(_iCJC_Fixed_Value_01.Value));
            _iCJC_Type_01.Status = HValueStatus.WriteOnly;
            _iCJC_Fixed_Value_01.Status = HValueStatus.WriteOnly;
            return base.SendCommand(0xDB, bytes.ToArray());
        }
        /// <summary>
        /// Mirror of WriteCJCType: the cached type is refreshed if it is not Good and is resent
        /// alongside the new value.
        /// </summary>
        private HartError WriteCJCValue(float value)
        {
            if (!_iCJC_Type_01.IsGood)
            {
                HartError err = ReadCJCInfo();
                ManagerPropertyHartError("CJCType01", err, false);
            }
            List<byte> bytes = new List<byte>();
            bytes.Add(_iCJC_Type_01.Value);
            bytes.Add(0x20);
            bytes.AddRange(Hart.FloatToBytes(value));
            _iCJC_Type_01.Status = HValueStatus.WriteOnly;
            _iCJC_Fixed_Value_01.Status = HValueStatus.WriteOnly;
            return base.SendCommand(0xDB, bytes.ToArray());
        }
        /// <summary>
        /// Marks only the requested point WriteOnly and sends 0xC5 with that index. An index
        /// outside 0–3 marks nothing but is still sent.
        /// </summary>
        private HartError ReadTrimValue(byte index)
        {
            switch (index)
            {
                case 0x00:
                    _iSensor_Lower_Trim_Point_01.Status = HValueStatus.WriteOnly;
                    break;
                case 0x01:
                    _iSensor_Upper_Trim_Point_01.Status = HValueStatus.WriteOnly;
                    break;
                case 0x02:
                    _iSensor_Lower_Trim_Point_02.Status = HValueStatus.WriteOnly;
                    break;
                case 0x03:
                    _iSensor_Upper_Trim_Point_02.Status = HValueStatus.WriteOnly;
                    break;
            }
            byte cmd = 0xC5;
            byte[] data = new byte[] { index };
            return base.SendCommand(cmd, data);
        }
        /// <summary>
        /// Index 0 and 1 are the lower and upper points of sensor 1, and 2 and 3 those of sensor 2.
        /// A failed write of the requested point is returned; otherwise only the error of the
        /// last command sent is returned, so an earlier failure of another point's write is lost
        /// when a later one succeeds.
        /// </summary>
        private HartError WriteTrimPoint(byte index, float refValue)
        {
            HartError err = HartError.NoError;
            HartError pointErr = HartError.NoError;
            float realValue = float.NaN;
            // The mode byte chooses between the four-point and two-point paths below, so it is
            // refreshed first when not Good.
            if (!_iSensor_Type_02.IsGood)
            {
                err = ReadSensorConfigData();
                ManagerPropertyHartError("SensorType02", err, false);
            }
            //初始化数据
            ResetSensorTrim();
            // ResetSensorTrim reads the trim points through 0xC5, so the Trim_X and trim point
            // caches used below come from those reads. Its returned error is discarded. The
            // four-second pause runs before the live value is sampled.
            System.Threading.Thread.Sleep(4000);
            List<byte> data = new List<byte>();

            // Two-input modes rewrite all four points in order 0 to 3, with the second byte 0x04.
            // The requested index gets the live reading and refValue; the others get their cached
            // Trim_X and trim point values. Each 0xC6 frame is 10 bytes: index, that byte, the
            // measured float and the reference float.
            if ((_iSensor_Type_02.Value == 0x02) || ((_iSensor_Type_02.Value >= 0x10) && (_iSensor_Type_02.Value <= 0x13)))
            {
                switch (index)
                {
                    case 0x00:
                        data.Clear();
                        // SensorValue01 issues its own bus read, so this is the live sensor 1
                        // value.
                        realValue = this.SensorValue01;
                        data.Add(0x00);
                        data.Add(0x04);//修正点1的测量温度Tm用SensorValue01
                        data.AddRange(Hart.FloatToBytes(realValue));
                        data.AddRange(Hart.FloatToBytes(refValue));
                        err = base.SendCommand(0xC6, data.ToArray());
                        pointErr = err;
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x01);//修正点2
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X1.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Upper_Trim_Point_01.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x02);//修正点3
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X2.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Lower_Trim_Point_02.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x03);//修正点4
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X3.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Upper_Trim_Point_02.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);
                        break;
                    case 0x01:
                        data.Clear();
                        // For index 1, the live value is sampled before point 0 is rewritten,
                        // right after the reset and pause.
                        realValue = this.SensorValue01;
                        data.Add(0x00);//修正点1
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X0.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Lower_Trim_Point_01.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x01);
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(realValue));
                        data.AddRange(Hart.FloatToBytes(refValue));
                        err = base.SendCommand(0xC6, data.ToArray());
                        pointErr = err;
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x02);
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X2.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Lower_Trim_Point_02.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x03);
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X3.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Upper_Trim_Point_02.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);
                        break;
                    case 0x02:
                        data.Clear();
                        // Points 2 and 3 belong to sensor 2, so the live value comes from
                        // SensorValue02.
                        realValue = this.SensorValue02;
                        data.Add(0x00);//修正点1
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X0.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Lower_Trim_Point_01.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x01);
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X1.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Upper_Trim_Point_01.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x02);
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(realValue));
                        data.AddRange(Hart.FloatToBytes(refValue));
                        err = base.SendCommand(0xC6, data.ToArray());
                        pointErr = err;
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x03);
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X3.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Upper_Trim_Point_02.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);
                        break;
                    case 0x03:
                        data.Clear();
                        realValue = this.SensorValue02;
                        data.Add(0x00);//修正点1
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X0.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Lower_Trim_Point_01.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x01);
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X1.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Upper_Trim_Point_01.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x02);
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X2.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Lower_Trim_Point_02.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x03);
                        data.Add(0x04);
                        data.AddRange(Hart.FloatToBytes(realValue));
                        data.AddRange(Hart.FloatToBytes(refValue));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);
                        break;
                }
            }
            else
            {
                // Single-input modes write only points 0 and 1, with the second byte 0x02. Indices
                // 2 and 3 match no case, so after the reset nothing is sent. err then still holds
                // the configuration read result, or NoError.
                switch (index)
                {
                    case 0x00:
                        data.Clear();
                        realValue = this.SensorValue01;
                        data.Add(0x00);//修正点1测量温度
                        data.Add(0x02);
                        data.AddRange(Hart.FloatToBytes(realValue));
                        data.AddRange(Hart.FloatToBytes(refValue));
                        err = base.SendCommand(0xC6, data.ToArray());
                        pointErr = err;
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x01);//修正点2
                        data.Add(0x02);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X1.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Upper_Trim_Point_01.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        break;
                    case 0x01:
                        data.Clear();
                        realValue = this.SensorValue01;
                        data.Add(0x00);//修正点1
                        data.Add(0x02);
                        data.AddRange(Hart.FloatToBytes(_iSensor_Trim_X0.Value));
                        data.AddRange(Hart.FloatToBytes(_iSensor_Lower_Trim_Point_01.Value));
                        err = base.SendCommand(0xC6, data.ToArray());
                        System.Threading.Thread.Sleep(500);

                        data.Clear();
                        data.Add(0x01);//修正点2, 测量温度
                        data.Add(0x02);
                        data.AddRange(Hart.FloatToBytes(realValue));
                        data.AddRange(Hart.FloatToBytes(refValue));
                        err = base.SendCommand(0xC6, data.ToArray());
                        break;
                }
            }
            // Example: if the requested point's write returns a non-warning error and the last
            // write succeeds, the requested point's error is returned. If it only warned, the last
            // write's result is returned.
            if (!HartError.IsNullOrNoError(pointErr) && !pointErr.IsWarning)
            {
                err = pointErr;
            }
            return err;
        }
        /// <summary>
        /// Reads two or four trim points depending on the mode and reports each read's error. It
        /// then sends 0xC6 for point 0 with second byte 0x00, using the freshly read Trim_X0 and
        /// lower trim point of sensor 1. Only that last send's error is returned.
        /// </summary>
        private HartError ResetSensorTrim()
        {
            HartError err = HartError.NoError;
            if ((_iSensor_Type_02.Value == 0x02) || ((_iSensor_Type_02.Value >= 0x10) && (_iSensor_Type_02.Value <= 0x13)))
            {
                err = ReadTrimValue(0);
                ManagerPropertyHartError("SensorTrimRestore01", err, false);
                err = ReadTrimValue(1);
                ManagerPropertyHartError("SensorTrimRestore01", err, false);
                err = ReadTrimValue(2);
                ManagerPropertyHartError("SensorTrimRestore01", err, false);
                err = ReadTrimValue(3);
                ManagerPropertyHartError("SensorTrimRestore01", err, false);
            }
            else
            {
                err = ReadTrimValue(0);
                ManagerPropertyHartError("SensorTrimRestore01", err, false);
                err = ReadTrimValue(1);
                ManagerPropertyHartError("SensorTrimRestore01", err, false);
            }

            List<byte> bytes = new List<byte>();
            bytes.Add(0x00);
            bytes.Add(0x00);
            bytes.AddRange(Hart.FloatToBytes(_iSensor_Trim_X0.Value));
            bytes.AddRange(Hart.FloatToBytes(_iSensor_Lower_Trim_Point_01.Value));
            return base.SendCommand(0xC6, bytes.ToArray());
        }
        /// <summary>
        /// Command 42 with no data; WriteSensorType calls it after every sensor-type write.
        /// </summary>
        private HartError ResetTransmitter()
        {
            return base.SendCommand(0x2A, null);
        }
        #endregion
        #region Public Function
        /// <summary>
        /// Codes missing from supportSensors01 are Undefine before any range test. Example: 0x45 is
        /// a key within 0x41–0x4C and gives Temperature_TC; 0x08 is not a key and gives Undefine;
        /// 0x00 gives NoSensor.
        /// </summary>
        protected SensorClass GetSensorClass(byte sensorType)
        {
            if (!supportSensors01.ContainsKey(sensorType))
            {
                return SensorClass.Undefine;
            }
            else
            {
                if (sensorType == 0x00)
                {
                    return SensorClass.NoSensor;
                }
                else if (sensorType == 0x40)
                {
                    return SensorClass.Temperature_MV;
                }
                else if ((sensorType >= 0x41) && (sensorType <= 0x4C))
                {
                    return SensorClass.Temperature_TC;
                }
                else if ((sensorType >= 0x01) && (sensorType <= 0x07))
                {
                    return SensorClass.Temperature_RTD;
                }
            }
            return SensorClass.Undefine;
        }
        /// <summary>
        /// Sensor 1 names come from the type table and sensor 2 names from the mode table. Unknown
        /// codes and other sensor numbers fall back to the base class.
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
                if (supportSensors02.ContainsKey(value))
                    return supportSensors02[value];
                else
                    return base.GetSensorName(sensorNo, value);
            }
            else
                return base.GetSensorName(sensorNo, value);
        }
        /// <summary>
        /// Returns the class's own dictionaries by reference, so a caller that edits one also
        /// changes what GetSensorName and GetSensorClass see. Other sensor numbers get a new empty
        /// dictionary on each call.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            if (sensorNo == 1)
            {
                return supportSensors01;
            }
            else if (sensorNo == 2)
            {
                return supportSensors02;
            }
            else
            {
                return new Dictionary<byte, string>();
            }
        }

        /// <summary>
        /// Only sensor 1 has CJC names. Any other sensor number yields an empty string without
        /// asking the base class.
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
            return string.Empty;
        }
        /// <summary>
        /// sensorNo is ignored, and the shared table is returned by reference.
        /// </summary>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            return supportCJCTypes01;
        }

        /// <summary>
        /// Keeps the base class's lrv and urv but replaces its trimInfo with {urv, lrv} as strings,
        /// upper value first, formatted with the current culture. Example: lrv 0 and urv 100 give
        /// {"100", "0"}. The base return value is ignored, and true is always returned.
        /// </summary>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            bool ret = true;
            base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);
            trimInfo = new string[]{urv.ToString(), lrv.ToString()};
            return ret;
        }
        #endregion
    }
}
