/*
 * Describes one HART temperature transmitter: it maps sensor-type codes to names and sensor
 * classes, and writes sensor type, mode and wire count through command 131, which carries all
 * three bytes on every call. Each writer takes the two values it is not changing from the cached
 * fields, refreshing them with ReadSensorInfo first where needed, marks all three fields Reading,
 * then sends. Replies to commands 130 and 131 are parsed back into the same cached fields and
 * marked Good.
 */
using DRADETO.FieldBus.HART;
using System.Collections.Generic;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_006B_EF_00 : VDD_006B_EF_02
    {
        public VDD_006B_EF_00(DRADETO.FieldBus.HART.Hart hart, DRADETO.FieldBus.HART.Device.UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // Keys of this table are the only codes GetSensorClass accepts. Families are grouped
            // here, not in code order: for example, voltage 2 is code 18 while voltage 4 is code
            // 16, and res 1 is code 3.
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
                {18, "voltage 2"},
                {19, "voltage 3"},
                {16, "voltage 4"},

                {3, "res 1"},
                {20, "res 2"},
                {21, "res 3"},
                {4, "res 4"},

                {17, "custom"}
            };
        }

        protected override DRADETO.FieldBus.HART.HartError WriteSensorType(byte type)
        {
            HartError e;
            // If the cached mode or wire count is not Good, it is refreshed from the device first
            // so that the unchanged wire byte sent is current. The refresh result goes to
            // ManagerPropertyHartError, and the write continues whatever that result is.
            if (!_iSensor_Mode.IsGood || !_iWire_01.IsGood)
            {
                e = ReadSensorInfo();
                ManagerPropertyHartError("SensorType01", e, false);
            }

            // The mode byte is derived from the new type and SensorUnit01 through GetSensorMode
            // instead of reusing the cached mode.
            _iSensor_Mode.Value = GetSensorMode(VDD_006B_EF_02.SensorInfoEditType.SensorType, type, SensorUnit01);

            // All three fields are marked Reading even though only the type changes, because one
            // command 131 reply updates them together.
            _iSensor_Type_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Reading;
            _iSensor_Mode.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Reading;
            _iWire_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Reading;

            // Payload order is type, mode, wire, matching bytes 0 to 2 read back in
            // Command131_ParseData.
            return SendCommand(131, type, _iSensor_Mode.Value, _iWire_01.Value);
        }

        public override HartError WriteSensorMode(byte mode)
        {
            // Both 0xFF starting values are always replaced by one branch of each if below.
            byte type = 0xFF;
            byte wire = 0xFF;

            // A value that is not Good is taken from its property; a Good one from the cache.
            if (!_iSensor_Type_01.IsGood)
            {
                type = SensorType01;
            }
            else
            {
                type = _iSensor_Type_01.Value;
            }

            if (!_iWire_01.IsGood)
            {
                wire = Wires01;
            }
            else
            {
                wire = _iWire_01.Value;
            }

            _iSensor_Type_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Reading;
            _iSensor_Mode.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Reading;
            _iWire_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Reading;

            return SendCommand(131, type, mode, wire);
        }

        protected override DRADETO.FieldBus.HART.HartError WriteWires(byte wire)
        {
            HartError e;
            // The same refresh as in WriteSensorType is done here. After it, type and mode are
            // sent straight from the cache, even if the refresh reported an error.
            if (!_iSensor_Mode.IsGood || !_iSensor_Type_01.IsGood)
            {
                e = ReadSensorInfo();
                ManagerPropertyHartError("SensorType01", e, false);
            }

            _iSensor_Type_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Reading;
            _iSensor_Mode.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Reading;
            _iWire_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Reading;

            return SendCommand(131, _iSensor_Type_01.Value, _iSensor_Mode.Value, wire);
        }

        protected override DRADETO.FieldBus.HART.HartError Command130_ParseData(DRADETO.FieldBus.HART.HartFrame rcvFrame)
        {
            // Reply layout: byte 0 type, 1 mode, 2 wires, 3 temperature unit, 4 to 7 single-point
            // trim float, 8 to 11 two-wire offset float, twelve bytes in all.
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Type_01.Value = rcvFrame.Data[0];
                _iSensor_Type_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Good;

                _iSensor_Mode.Value = rcvFrame.Data[1];
                _iSensor_Mode.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Good;

                _iWire_01.Value = rcvFrame.Data[2];
                _iWire_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Good;

                _iTemperature_Unit.Value = rcvFrame.Data[3];
                _iTemperature_Unit.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Good;

                _iSensor_Trim_Single_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                _iSensor_Trim_Single_Point_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Good;

                _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
                _iSensor_2Wire_Offset_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Good;
            }

            // Returns NoError in every case, including an empty reply that leaves the cache
            // untouched.
            return HartError.NoError;
        }

        protected override DRADETO.FieldBus.HART.HartError Command131_ParseData(DRADETO.FieldBus.HART.HartFrame rcvFrame)
        {
            // The command 131 reply carries only type, mode and wire in bytes 0 to 2.
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Type_01.Value = rcvFrame.Data[0];
                _iSensor_Type_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Good;

                _iSensor_Mode.Value = rcvFrame.Data[1];
                _iSensor_Mode.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Good;

                _iWire_01.Value = rcvFrame.Data[2];
                _iWire_01.Status = DRADETO.FieldBus.HART.Common.HValueStatus.Good;
            }

            return HartError.NoError;
        }

        protected override DRADETO.FieldBus.HART.SensorClass GetSensorClass(byte sensorType)
        {
            // Unlisted codes return UnknownType here. Code 17 (custom) is listed but matches no
            // case, so it reaches the final return and is also UnknownType.
            if (!supportSensors.ContainsKey(sensorType))
                return DRADETO.FieldBus.HART.SensorClass.UnknownType;

            switch (sensorType)
            {
                // For example, code 20 (res 2) passes the table check and lands here, giving
                // Resistance.
                case 3:
                case 4:
                case 20:
                case 21:
                    return DRADETO.FieldBus.HART.SensorClass.Resistance;
                case 15:
                case 16:
                case 18:
                case 19:
                    return DRADETO.FieldBus.HART.SensorClass.Voltage;
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    return DRADETO.FieldBus.HART.SensorClass.Thermocouple;
                case 0:
                case 1:
                case 2:
                    return DRADETO.FieldBus.HART.SensorClass.ResistanceTemperatureDevice;
            }

            return DRADETO.FieldBus.HART.SensorClass.UnknownType;
        }
    }
}
