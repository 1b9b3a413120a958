/*
 * Drives a single-input HART temperature transmitter by caching its configuration in status-tagged
 * values. A getter returns the cached value; when that value is not Good, the getter first sends
 * command 130, whose registered parser fills type, mode, wiring, unit, trim and offset and marks
 * them Good. Command 131 always carries type, mode and wiring together. Each writer therefore
 * makes sure the two bytes it keeps are current before sending them with the new one.
 * GetSensorMode derives the mode byte from a type or unit edit.
 */
using System.Collections.Generic;

using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// HART temperature transmitter driver for the single-input devices of this family. Command
    /// 130 reads type, mode, wiring, unit, single point trim and 2-wire offset; command 131
    /// writes type, mode and wiring together and echoes them.
    /// </summary>
    public class VDD_006B_EF_02 : HartTemperatureTransmitterDevice
    {
        /// <summary>
        /// Mode and unit start at value 0 and change only when replies are parsed: the mode from
        /// 130 or 131, the unit from 130 only.
        /// </summary>
        protected HValueStatus<byte> _iSensor_Mode = new HValueStatus<byte>(0);
        protected HValueStatus<byte> _iTemperature_Unit = new HValueStatus<byte>(0);

        /// <summary>
        /// The sensor type codes this device offers, with their display names. Code 4 is not
        /// offered.
        /// </summary>
        protected Dictionary<byte, string> supportSensors;
        protected Dictionary<byte, string> supportWires;

        public enum SensorInfoEditType
        {
            SensorType = 0,
            SensorUnit = 1,
        }

        public VDD_006B_EF_02(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            supportSensors = new Dictionary<byte, string>()
            {
                {0, "Pt100"},
                {1, "JPt100"},
                {2, "Ni100"},
                {5, "TC type K"},
                {6, "TC type L"},
                {7, "TC type N"},
                {8, "TC type R"},
                {9, "TC type S"},
                {10, "TC type T"},
                {11, "TC type B"},
                {12, "TC type E"},
                {13, "TC type J"},
                {14, "TC type U"},
                {15, "voltage 1"},
                {3, "res 1"}
            };

            supportWires = new Dictionary<byte, string>()
            {
                {2, "2Wire"},
                {3, "3Wire"},
                {4, "4Wire"}
            };

            // Registers the parsers under their command numbers, so replies to 130 and 131 update
            // this driver's cache.
            this.TemperatureSensorsCommandParsers[130] = Command130_ParseData;
            this.TemperatureSensorsCommandParsers[131] = Command131_ParseData;
        }

        #region command parsers
        /// <summary>
        /// Type (0), mode (1), wiring (2), unit (3), single point trim (4-7), 2-wire offset (8-11).
        /// </summary>
        protected virtual HartError Command130_ParseData(HartFrame rcvFrame)
        {
            // A reply shorter than 12 bytes leaves every cached value and status unchanged, and
            // the method returns NoError in either case.
            if (rcvFrame.DataCount >= 12)
            {
                _iSensor_Type_01.Value = rcvFrame.Data[0];
                _iSensor_Mode.Value = rcvFrame.Data[1];
                _iWire_01.Value = rcvFrame.Data[2];
                _iTemperature_Unit.Value = rcvFrame.Data[3];
                // Trim and offset are four-byte floats at offsets 4 and 8, decoded by
                // Hart.BytesToFloat.
                _iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 8);

                _iSensor_Type_01.Status = _iSensor_Mode.Status = _iWire_01.Status = _iTemperature_Unit.Status
                    = _iSensor_Trim_Single_Point_01.Status = _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Type (0), mode (1) and wiring (2) as the device took them.
        /// </summary>
        protected virtual HartError Command131_ParseData(HartFrame rcvFrame)
        {
            // With fewer than 3 data bytes the cache stays as it was. Unit, trim and offset are
            // not in this reply and keep their status.
            if (rcvFrame.DataCount >= 3)
            {
                _iSensor_Type_01.Value = rcvFrame.Data[0];
                _iSensor_Mode.Value = rcvFrame.Data[1];
                _iWire_01.Value = rcvFrame.Data[2];
                _iSensor_Type_01.Status = _iSensor_Mode.Status = _iWire_01.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }
        #endregion

        #region Temperature sensor interface
        public override byte SensorType01
        {
            get
            {
                // A read is sent only while the value is not Good; after that the cached byte is
                // returned with no bus traffic.
                if (!_iSensor_Type_01.IsGood)
                    ManagerPropertyHartError("SensorType01", ReadSensorInfo(), false);
                return _iSensor_Type_01.Value;
            }
            set
            {
                // The setter does not change the cache itself; the new type appears only once the
                // 131 reply is parsed.
                ManagerPropertyHartError("SensorType01", WriteSensorType(value), true);
            }
        }

        public override byte Wires01
        {
            get
            {
                if (!_iWire_01.IsGood)
                    ManagerPropertyHartError("Wires01", ReadSensorInfo(), false);
                return _iWire_01.Value;
            }
            set
            {
                ManagerPropertyHartError("Wires01", WriteWires(value), true);
            }
        }

        /// <summary>
        /// Decided from the cached sensor type; Unknown until it has been read.
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                // This getter never sends a command, so it returns Unknown until another getter or
                // a write has read the type.
                if (_iSensor_Type_01.IsGood)
                    return GetSensorClass(_iSensor_Type_01.Value);
                return SensorClass.Unknown;
            }
            // Assignments are ignored, because the class always follows from the cached type.
            protected set
            {
            }
        }

        public override float SensorTrimSinglePoint01
        {
            get
            {
                if (!_iSensor_Trim_Single_Point_01.IsGood)
                    ManagerPropertyHartError("SensorTrimSinglePoint01", ReadSensorInfo(), false);
                return _iSensor_Trim_Single_Point_01.Value;
            }
        }

        public override float Sensor2WireOffset01
        {
            get
            {
                if (!_iSensor_2Wire_Offset_01.IsGood)
                    ManagerPropertyHartError("Sensor2WireOffset01", ReadSensorInfo(), false);
                return _iSensor_2Wire_Offset_01.Value;
            }
        }

        /// <summary>
        /// Only resistance thermometers and resistances in 2-wire connection have an offset.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                // Example: type 0 (Pt100) with wiring 2 gives true, while type 5 (TC type K) with
                // wiring 2, or type 0 with wiring 3, gives false. No command is sent, so unread
                // values give false.
                if (_iSensor_Type_01.IsGood && _iWire_01.IsGood)
                {
                    SensorClass sc = SensorClassType01;
                    return (sc == SensorClass.ResistanceTemperatureDevice || sc == SensorClass.Resistance)
                        && _iWire_01.Value == (byte)Wire.Two;
                }
                return false;
            }
        }

        /// <summary>
        /// The unit decides the mode, so the mode is written with command 131 before the unit.
        /// </summary>
        public override HartError WritePVUnit(byte pvUnitCode)
        {
            // Example: unit 0x21 gives mode 1 and unit 0x30 gives mode 0, and the sensor type is
            // sent unchanged. A failed mode write is reported, and the unit write still runs.
            HartError err = WriteSensorMode(GetSensorMode(SensorInfoEditType.SensorUnit, _iSensor_Type_01.Value, pvUnitCode));
            ManagerPropertyHartError("SensorType01", err, true);
            return base.WritePVUnit(pvUnitCode);
        }
        #endregion

        #region Operation
        /// <summary>
        /// Reads the sensor configuration (command 130).
        /// </summary>
        protected HartError ReadSensorInfo()
        {
            // Every status goes Bad before the command is sent. If the command fails, the values
            // stay not Good and the getters try again on their next read.
            _iSensor_Type_01.Status = HValueStatus.Bad;
            _iSensor_Mode.Status = HValueStatus.Bad;
            _iWire_01.Status = HValueStatus.Bad;
            _iTemperature_Unit.Status = HValueStatus.Bad;
            _iSensor_Trim_Single_Point_01.Status = HValueStatus.Bad;
            _iSensor_2Wire_Offset_01.Status = HValueStatus.Bad;

            return SendCommand(130);
        }

        protected virtual HartError WriteSensorType(byte type)
        {
            // Mode and wiring must be current, because command 131 sends them along with the type.
            if (!_iSensor_Mode.IsGood || !_iWire_01.IsGood)
                ManagerPropertyHartError("SensorType01", ReadSensorInfo(), false);

            // The computed mode goes into the cache before sending. Example: type 3 (res 1) is a
            // resistance and gives mode 0, while type 5 keeps the current mode.
            _iSensor_Mode.Value = GetSensorMode(SensorInfoEditType.SensorType, type, SensorUnit01);
            return SendCommand(131, type, _iSensor_Mode.Value, _iWire_01.Value);
        }

        public virtual HartError WriteSensorMode(byte mode)
        {
            // Type and wiring are read first when they are not Good, since 131 resends them
            // unchanged with the new mode.
            if (!_iSensor_Type_01.IsGood || !_iWire_01.IsGood)
                ManagerPropertyHartError("SensorType01", ReadSensorInfo(), false);

            return SendCommand(131, _iSensor_Type_01.Value, mode, _iWire_01.Value);
        }

        protected virtual HartError WriteWires(byte wire)
        {
            // Type and mode are read first when they are not Good, since 131 resends them with the
            // new wiring.
            if (!_iSensor_Type_01.IsGood || !_iSensor_Mode.IsGood)
                ManagerPropertyHartError("Wires01", ReadSensorInfo(), false);

            return SendCommand(131, _iSensor_Type_01.Value, _iSensor_Mode.Value, wire);
        }

        /// <summary>
        /// Mode byte for an edit. A type edit sets mode 0 for resistances and voltages and keeps
        /// the mode otherwise; a unit edit sets mode 1 for the temperature units 0x20-0x23 and 0
        /// for the others.
        /// </summary>
        protected byte GetSensorMode(SensorInfoEditType editType, byte type, byte unit)
        {
            // Starts from the cached mode, so a type edit to a thermocouple or a resistance
            // thermometer returns that mode unchanged.
            byte mode = _iSensor_Mode.Value;
            switch (editType)
            {
                case SensorInfoEditType.SensorType:
                    SensorClass sc = GetSensorClass(type);
                    if (sc == SensorClass.Resistance || sc == SensorClass.Voltage)
                        mode = 0;
                    break;
                case SensorInfoEditType.SensorUnit:
                    // Units 0x20 to 0x23 inclusive give 1, and any other unit gives 0, whatever
                    // the sensor type.
                    mode = (byte)((unit >= 0x20 && unit <= 0x23) ? 0x01 : 0x00);
                    break;
            }
            return mode;
        }

        /// <summary>
        /// Class of a sensor type code; UnknownType for codes the device does not offer.
        /// </summary>
        protected virtual SensorClass GetSensorClass(byte sensorType)
        {
            // Codes not in supportSensors are rejected first. The tests below split the offered
            // codes: 0-2 are resistance thermometers, 3 is a resistance, 5-14 are thermocouples
            // and 15 is a voltage.
            if (!supportSensors.ContainsKey(sensorType))
                return SensorClass.UnknownType;
            if (sensorType <= 2)
                return SensorClass.ResistanceTemperatureDevice;
            if (sensorType == 3)
                return SensorClass.Resistance;
            if (sensorType >= 5 && sensorType <= 14)
                return SensorClass.Thermocouple;
            if (sensorType == 15)
                return SensorClass.Voltage;
            return SensorClass.UnknownType;
        }
        #endregion

        #region names
        public override string GetSensorName(int sensorNo, byte value)
        {
            // Only sensor 1 uses this device's table; other sensor numbers and unknown codes fall
            // back to the base class naming.
            if (sensorNo == 1 && supportSensors.ContainsKey(value))
                return supportSensors[value];
            return base.GetSensorName(sensorNo, value);
        }

        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            // Returns the driver's own dictionary rather than a copy; any other sensor number gets
            // a new empty dictionary.
            if (sensorNo == 1)
                return supportSensors;
            return new Dictionary<byte, string>();
        }

        public override string GetWiresName(byte value)
        {
            if (supportWires.ContainsKey(value))
                return supportWires[value];
            return base.GetWiresName(value);
        }

        public override Dictionary<byte, string> GetWiresNames()
        {
            return supportWires;
        }
        #endregion
    }
}
