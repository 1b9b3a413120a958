/*
 * Drives a two-input HART temperature transmitter. Property getters and setters become requests
 * through SendCommand, and the reply frames come back through the parsers registered in the
 * constructor. Those parsers copy reply bytes into HValueStatus caches and mark them Good. Most
 * read and write helpers first mark the affected caches Bad, so a cache only turns Good once a
 * matching reply has been parsed. Some getters send on every access, while others send only while
 * their cache is not Good. The lookup tables built in the constructor supply display names, sensor
 * classes and the narrowed choices for input 2, and GetTransferSensor maps a type code to a
 * conversion formula.
 */
using System;
using System.Collections.Generic;
using System.Text;

using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.Device;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;

namespace BradaTia.FieldBus.HART.Device.DD
{
    /// <summary>
    /// Per-input caches live partly in the base class (the _iSensor_*, _iWire_* and _iCJC_* fields)
    /// and partly in the three fields below. Throughout the class the suffixes 01 and 02 map to
    /// sensor byte 0 and sensor byte 1 in every request and reply.
    /// </summary>
    public class VDD_002A_2A2F : HartTemperatureTransmitterDevice
    {
        /// <summary>
        /// Holds byte 2 of the command 182 reply. ReadSensorsValue compares it with 1 to decide
        /// whether command 33 also asks for the second input. ReadDeviceOptions sends 182 only
        /// while this cache is not Good.
        /// </summary>
        protected HValueStatus<byte> _iDeviceOptions;
        /// <summary>
        /// Trim unit for each input, taken from data byte 2 of the command 81 reply.
        /// SensorTrimUnit01/02 and GetTrimInfo read it.
        /// </summary>
        protected HValueStatus<byte> _iSensor_Trim_Unit_01;
        protected HValueStatus<byte> _iSensor_Trim_Unit_02;
        /// <summary>
        /// Full catalog of sensor type codes offered for input 1. It is also the gate in
        /// GetSensorClass, so a code missing here is classed None even if it falls inside a class
        /// range.
        /// </summary>
        private Dictionary<byte, string> supportSensors;
        /// <summary>
        /// These voltage tables are what GetSensorNames(2) returns when input 1 is a voltage type.
        /// Each holds the single code matching input 1's range and polarity plus 251 (None), so
        /// input 2 can only mirror input 1 or be switched off.
        /// </summary>
        protected Dictionary<byte, string> supportSensorsuVb;
        protected Dictionary<byte, string> supportSensorsuVu;
        protected Dictionary<byte, string> supportSensorsmVb;
        protected Dictionary<byte, string> supportSensorsmVu;
        protected Dictionary<byte, string> supportSensorsVb;
        protected Dictionary<byte, string> supportSensorsVu;
        /// <summary>
        /// Choices for input 2 when input 1 is a thermocouple: every RTD and TC code plus None,
        /// with no resistance or voltage codes.
        /// </summary>
        protected Dictionary<byte, string> supportSensorsRTDAndTC;

        /// <summary>
        /// Choices for input 2 when input 1 is an RTD: RTD codes plus None only.
        /// </summary>
        protected Dictionary<byte, string> supportSensorsRTD;

        /// <summary>
        /// Choices for input 2 when input 1 is a plain resistance input. GetSensorNames returns
        /// this table when input 1 has type 1 and supportSensorsKOHM otherwise.
        /// </summary>
        public Dictionary<byte, string> supportSensorsOHM;

        public Dictionary<byte, string> supportSensorsKOHM;

        /// <summary>
        /// Wire-count codes 2 to 4, shared by both inputs and also the source of Get2WireName's
        /// single entry.
        /// </summary>
        private Dictionary<byte, string> supportWires;
        /// <summary>
        /// Cold-junction type codes as they appear in the 1026 and 1155 replies and in the 1155
        /// request.
        /// </summary>
        private Dictionary<byte, string> supportCJCTypes;
        /// <summary>
        /// Names for the status byte returned by extended command 1024. Only codes 0 to 3 are
        /// covered; any other code falls back to the base class name.
        /// </summary>
        private Dictionary<byte, string> supportStatus;

        /// <summary>
        /// Builds every lookup table and fills the parser map. The tables are instance fields, so
        /// each device object holds its own copies. The map entries tie each command number to the
        /// parser that decodes its reply into this object's caches.
        /// </summary>
        public VDD_002A_2A2F(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // Value 0 is only a placeholder until a reply for the matching command has been
            // parsed.
            _iDeviceOptions = new HValueStatus<byte>(0);
            _iSensor_Trim_Unit_01 = new HValueStatus<byte>(0);
            _iSensor_Trim_Unit_02 = new HValueStatus<byte>(0);
            supportSensors = new Dictionary<byte, string>() {
                {1,"Ohm"},
                {2,"kOhm"},
                {3,"Calibrated RTD -Callendar - Van Dusen"},
                {10,"RTD Pt x - IEC751, 10≤x≤10.000"},
                {11,"RTD Pt 50 - IEC751"},
                {12,"RTD Pt 100 - IEC751"},
                {13,"RTD Pt 200 - IEC751"},
                {14,"RTD Pt 500 - IEC751"},
                {15,"RTD Pt 1000 - IEC751"},
                {20,"RTD Pt x, 10≤x≤10.00"},
                {21,"RTD Pt 50 (R100/R0=1.3916)"},
                {22,"RTD Pt 100 (R100/R0=1.3916)"},
                {23,"RTD Pt 200 (R100/R0=1.3916)"},
                {180,"RTD Pt x (α=0.00391)"},
                {106,"RTD Pt 50 (α=0.00391)"},
                {107,"RTD Pt 100 (α=0.00391)"},

                {70,"RTD Ni x, 10≤x≤10.000"},
                {71,"RTD Ni 50 - DIN 43760"},
                {72,"RTD Ni 100 - DIN 43760"},
                {73,"RTD Ni 120 - DIN 43760"},
                {74,"RTD Ni 1000 - DIN 43760"},
                {110,"RTD Ni x (α=0.00617)"},
                {111,"RTD Ni 50 (α=0.00617)"},
                {112,"RTD Ni 100 (α=0.00617)"},

                {80,"RTD Cu x, 5≤x≤1.000"},
                {81,"RTD Cu 10 (α=0.00427)"},
                {82,"RTD Cu 100 (α=0.00427)"},
                {109,"RTD Cu x (α=0.00426)"},
                {103,"RTD Cu 50 (α=0.00426)"},
                {108,"RTD Cu 100 (α=0.00426)"},
                {160,"RTD Cu x (α=0.00428)"},
                {104,"RTD Cu 50 (α=0.00428)"},
                {105,"RTD Cu 100 (α=0.00428)"},

                {128,"uV bipolar"},
                {239,"uV unipolar"},
                {129,"mV bipolar"},
                {240,"mV unipolar"},
                {130,"V bipolar"},
                {241,"V unipolar"},

                {131,"TC Type B - IEC 584"},
                {134,"TC Type E - IEC 584"},
                {136,"TC Type J - IEC 584"},
                {137,"TC Type K - IEC 584"},
                {142,"TC Type L - DIN 43710"},
                {148,"TC Type Lr - GOST 3044-84"},
                {138,"TC Type N - IEC 584"},
                {139,"TC Type R - IEC 584"},
                {140,"TC Type S - IEC 584"},
                {141,"TC Type T - IEC 584"},
                {143,"TC Type U - DIN 43710"},
                {133,"TC Type W3 - ASTM E 988"},
                {132,"TC Type W5 - ASTM E 988"},

                {251,"None"}
            };
            // The six single-entry voltage tables below follow the same pattern: one code from
            // supportSensors plus 251.
            supportSensorsuVb = new Dictionary<byte, string>() {
                {128,"uV bipolar"},
                {251,"None"}
            };
            supportSensorsuVu = new Dictionary<byte, string>() {
                {239,"uV unipolar"},
                {251,"None"}
            };
            supportSensorsmVb = new Dictionary<byte, string>() {
                {129,"mV bipolar"},
                {251,"None"}
            };
            supportSensorsmVu = new Dictionary<byte, string>() {
                {240,"mV unipolar"},
                {251,"None"}
            };
            supportSensorsVb = new Dictionary<byte, string>() {
                {130,"V bipolar"},
                {251,"None"}
            };
            supportSensorsVu = new Dictionary<byte, string>() {
                {241,"V unipolar"},
                {251,"None"}
            };
            supportSensorsRTDAndTC = new Dictionary<byte, string>() {
                {3,"Calibrated RTD -Callendar - Van Dusen"},
                {10,"RTD Pt x - IEC751, 10≤x≤10.000"},
                {11,"RTD Pt 50 - IEC751"},
                {12,"RTD Pt 100 - IEC751"},
                {13,"RTD Pt 200 - IEC751"},
                {14,"RTD Pt 500 - IEC751"},
                {15,"RTD Pt 1000 - IEC751"},
                {20,"RTD Pt x, 10≤x≤10.00"},
                {21,"RTD Pt 50 (R100/R0=1.3916)"},
                {22,"RTD Pt 100 (R100/R0=1.3916)"},
                {23,"RTD Pt 200 (R100/R0=1.3916)"},
                {180,"RTD Pt x (α=0.00391)"},
                {106,"RTD Pt 50 (α=0.00391)"},
                {107,"RTD Pt 100 (α=0.00391)"},

                {70,"RTD Ni x, 10≤x≤10.000"},
                {71,"RTD Ni 50 - DIN 43760"},
                {72,"RTD Ni 100 - DIN 43760"},
                {73,"RTD Ni 120 - DIN 43760"},
                {74,"RTD Ni 1000 - DIN 43760"},
                {110,"RTD Ni x (α=0.00617)"},
                {111,"RTD Ni 50 (α=0.00617)"},
                {112,"RTD Ni 100 (α=0.00617)"},

                {80,"RTD Cu x, 5≤x≤1.000"},
                {81,"RTD Cu 10 (α=0.00427)"},
                {82,"RTD Cu 100 (α=0.00427)"},
                {109,"RTD Cu x (α=0.00426)"},
                {103,"RTD Cu 50 (α=0.00426)"},
                {108,"RTD Cu 100 (α=0.00426)"},
                {160,"RTD Cu x (α=0.00428)"},
                {104,"RTD Cu 50 (α=0.00428)"},
                {105,"RTD Cu 100 (α=0.00428)"},

                {131,"TC Type B - IEC 584"},
                {134,"TC Type E - IEC 584"},
                {136,"TC Type J - IEC 584"},
                {137,"TC Type K - IEC 584"},
                {142,"TC Type L - DIN 43710"},
                {148,"TC Type Lr - GOST 3044-84"},
                {138,"TC Type N - IEC 584"},
                {139,"TC Type R - IEC 584"},
                {140,"TC Type S - IEC 584"},
                {141,"TC Type T - IEC 584"},
                {143,"TC Type U - DIN 43710"},
                {133,"TC Type W3 - ASTM E 988"},
                {132,"TC Type W5 - ASTM E 988"},

                {251,"None"}
            };
            supportSensorsRTD = new Dictionary<byte, string>() {
                {3,"Calibrated RTD -Callendar - Van Dusen"},
                {10,"RTD Pt x - IEC751, 10≤x≤10.000"},
                {11,"RTD Pt 50 - IEC751"},
                {12,"RTD Pt 100 - IEC751"},
                {13,"RTD Pt 200 - IEC751"},
                {14,"RTD Pt 500 - IEC751"},
                {15,"RTD Pt 1000 - IEC751"},
                {20,"RTD Pt x, 10≤x≤10.00"},
                {21,"RTD Pt 50 (R100/R0=1.3916)"},
                {22,"RTD Pt 100 (R100/R0=1.3916)"},
                {23,"RTD Pt 200 (R100/R0=1.3916)"},
                {180,"RTD Pt x (α=0.00391)"},
                {106,"RTD Pt 50 (α=0.00391)"},
                {107,"RTD Pt 100 (α=0.00391)"},

                {70,"RTD Ni x, 10≤x≤10.000"},
                {71,"RTD Ni 50 - DIN 43760"},
                {72,"RTD Ni 100 - DIN 43760"},
                {73,"RTD Ni 120 - DIN 43760"},
                {74,"RTD Ni 1000 - DIN 43760"},
                {110,"RTD Ni x (α=0.00617)"},
                {111,"RTD Ni 50 (α=0.00617)"},
                {112,"RTD Ni 100 (α=0.00617)"},

                {80,"RTD Cu x, 5≤x≤1.000"},
                {81,"RTD Cu 10 (α=0.00427)"},
                {82,"RTD Cu 100 (α=0.00427)"},
                {109,"RTD Cu x (α=0.00426)"},
                {103,"RTD Cu 50 (α=0.00426)"},
                {108,"RTD Cu 100 (α=0.00426)"},
                {160,"RTD Cu x (α=0.00428)"},
                {104,"RTD Cu 50 (α=0.00428)"},
                {105,"RTD Cu 100 (α=0.00428)"},

                {251,"None"}
            };
            supportSensorsOHM = new Dictionary<byte, string>() {
                {1,"Ohm"},
                {251,"None"}
            };
            supportSensorsKOHM = new Dictionary<byte, string>() {
                {2,"kOhm"},
                {251,"None"}
            };
            supportWires = new Dictionary<byte, string>() {
                {2,"2Wire"},
                {3,"3Wire"},
                {4,"4Wire"}
            };
            supportCJCTypes = new Dictionary<byte, string>(){
                {1,"Internal"},
                {2,"External"},
                {3,"Fixed Value"}
            };

            supportStatus = new Dictionary<byte, string>(){
                {0,"Bad"},
                {1,"Poor Accuracy"},
                {2,"Manuel/Fixed"},
                {3,"Good"}
            };

            // Inherited unit table. Codes 32 to 35 are the temperature units offered by the TC and
            // RTD unit-name methods. Codes 36, 58 and 240 are the voltage units chosen by
            // GetSensorElectricUnitNames, and 37 and 163 the resistance units chosen by
            // GetSensorResistanceUnitNames. Code 0x20 written by the SensorType01 setter is entry
            // 32 here.
            supportUnits = new Dictionary<byte, string>() {
                {32,"°C"},
                {33,"°F"},
                {34,"°R"},
                {35,"K"},
                {36,"mV"},
                {37,"Ω"},
                {58,"V"},
                {163,"KΩ"},
                {240,"uV"}
            };

            // The keys are HART command numbers. Command 143 reuses the 142 layout. Command 31
            // receives the replies to the extended commands numbered 1024 and above that the
            // helpers send, and splits them by ExCommand.
            TemperatureSensorsCommandParsers[33] = Command33_ParseData;
            TemperatureSensorsCommandParsers[53] = Command53_ParseData;
            TemperatureSensorsCommandParsers[54] = Command54_ParseData;
            TemperatureSensorsCommandParsers[55] = Command55_ParseData;
            TemperatureSensorsCommandParsers[142] = Command142_ParseData;
            TemperatureSensorsCommandParsers[143] = Command143_ParseData;
            TemperatureSensorsCommandParsers[182] = Command182_ParseData;
            TemperatureSensorsCommandParsers[31] = Command31_ParseData;
            TemperatureSensorsCommandParsers[81] = Command81_ParseData;
            TemperatureSensorsCommandParsers[82] = Command82_ParseData;
            TemperatureSensorsCommandParsers[83] = Command83_ParseData;
        }

        /// <summary>
        /// Decodes the read-device-variables reply as slots: a slot code at byte 0 with its float
        /// at offset 2, and a second slot code at byte 6 with its float at offset 8. Bytes 1 and 7
        /// are skipped. Example: a reply starting 00 xx f f f f 01 xx g g g g fills both inputs;
        /// with 00 at byte 6 only input 1 is updated.
        /// </summary>
        private HartError Command33_ParseData(HartFrame rcvFrame)
        {
            // An empty reply leaves both values Bad, as ReadSensorsValue set them, yet still
            // returns NoError.
            if (rcvFrame.DataCount > 0)
            {
                if (rcvFrame.Data[0] == 0)
                {
                    _iSensor_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                    _iSensor_Value_01.Status = HValueStatus.Good;
                }
                // The second slot counts as input 2 only when its code is 1. ReadSensorsValue
                // requests code 1 there only when DeviceOptions is 1, so otherwise input 2 keeps
                // its Bad status.
                if (rcvFrame.Data[6] == 1)
                {
                    _iSensor_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
                    _iSensor_Value_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Reply to the unit write. Byte 0 picks the input (0 or 1) and byte 1 is the unit the
        /// device now uses; any other sensor byte changes no cache.
        /// </summary>
        private HartError Command53_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                switch (rcvFrame.Data[0])
                {
                    case 0:
                        _iSensor_Unit_01.Value = rcvFrame.Data[1];
                        _iSensor_Unit_01.Status = HValueStatus.Good;
                        break;
                    case 1:
                        _iSensor_Unit_02.Value = rcvFrame.Data[1];
                        _iSensor_Unit_02.Status = HValueStatus.Good;
                        break;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Reply to the sensor-information read. Bytes 1 to 3 are a serial number with the most
        /// significant byte first. Byte 4 is the unit, followed by floats for upper limit (offset
        /// 5), lower limit (9) and damping (13).
        /// </summary>
        private HartError Command54_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                switch (rcvFrame.Data[0])
                {
                    case 0:
                        // Reversing the three serial bytes and padding a zero high byte lets
                        // BitConverter, on a little-endian host, build the big-endian value.
                        // Example: bytes 01 02 03 give 0x00010203, which is 66051.
                        _iSensor_SN_01.Value = BitConverter.ToUInt32(new byte[] { rcvFrame.Data[3], rcvFrame.Data[2], rcvFrame.Data[1], 0 }, 0);
                        _iSensor_SN_01.Status = HValueStatus.Good;
                        _iSensor_Unit_01.Value = rcvFrame.Data[4];
                        _iSensor_Unit_01.Status = HValueStatus.Good;
                        _iSensor_Upper_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                        _iSensor_Upper_Limit_01.Status = HValueStatus.Good;
                        _iSensor_Lower_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 9);
                        _iSensor_Lower_Limit_01.Status = HValueStatus.Good;
                        _iSensor_Damping_01.Value = Hart.BytesToFloat(rcvFrame.Data, 13);
                        _iSensor_Damping_01.Status = HValueStatus.Good;
                        break;
                    case 1:
                        _iSensor_SN_02.Value = BitConverter.ToUInt32(new byte[] { rcvFrame.Data[3], rcvFrame.Data[2], rcvFrame.Data[1], 0 }, 0);
                        _iSensor_SN_02.Status = HValueStatus.Good;
                        _iSensor_Unit_02.Value = rcvFrame.Data[4];
                        _iSensor_Unit_02.Status = HValueStatus.Good;
                        _iSensor_Upper_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                        _iSensor_Upper_Limit_02.Status = HValueStatus.Good;
                        _iSensor_Lower_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 9);
                        _iSensor_Lower_Limit_02.Status = HValueStatus.Good;
                        break;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Reply to the damping write: a sensor byte, then the damping float at offset 1. The
        /// echoed value goes straight into the damping cache, so the next damping get can return it
        /// without a new read.
        /// </summary>
        private HartError Command55_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                switch (rcvFrame.Data[0])
                {
                    case 0:
                        _iSensor_Damping_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        _iSensor_Damping_01.Status = HValueStatus.Good;
                        break;
                    case 1:
                        _iSensor_Damping_02.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        _iSensor_Damping_02.Status = HValueStatus.Good;
                        break;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Decodes the two-wire offset for the input in byte 0. It needs at least five bytes: the
        /// sensor byte plus the float at offset 1. A shorter reply leaves the cache Bad, as the
        /// read or write helper set it.
        /// </summary>
        private HartError Command142_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount >= 5)
            {
                switch (rcvFrame.Data[0])
                {
                    case 0:
                        _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
                        break;
                    case 1:
                        _iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                        _iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
                        break;
                    default:
                        return HartError.NoError;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// The write reply for the two-wire offset echoes the same sensor-byte-plus-float layout as
        /// the read reply, so it is decoded identically.
        /// </summary>
        private HartError Command143_ParseData(HartFrame rcvFrame)
        {
            return Command142_ParseData(rcvFrame);
        }

        /// <summary>
        /// Stores byte 2 of the reply as the device options byte used by ReadSensorsValue.
        /// </summary>
        private HartError Command182_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iDeviceOptions.Value = rcvFrame.Data[2];
                _iDeviceOptions.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Splits replies by the extended command number. Sensor status (1024) and type and wires
        /// read (1025) or write (1152) carry a sensor byte followed by one or two data bytes. The
        /// CJC read (1026) carries type at byte 2, unit at byte 3 and the fixed value at offset 4.
        /// The CJC value write (1156) carries unit at byte 1 and value at offset 2. Replies to 1153
        /// and 1154 are accepted without touching any cache.
        /// </summary>
        private HartError Command31_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                switch (rcvFrame.ExCommand)
                {
                    // Byte 1 is the raw status code; GetSensorStatusName turns codes 0 to 3 into
                    // text.
                    case 1024:
                        switch (rcvFrame.Data[0])
                        {
                            case 0:
                                _iSensor_Status_01.Status = HValueStatus.Good;
                                _iSensor_Status_01.Value = rcvFrame.Data[1];
                                break;
                            case 1:
                                _iSensor_Status_02.Status = HValueStatus.Good;
                                _iSensor_Status_02.Value = rcvFrame.Data[1];
                                break;
                        }
                        break;
                    // The type and wires read and write share one reply layout, so a parsed write
                    // echo refreshes the cache with the type and wires the device actually
                    // accepted. The SensorType01 setter depends on this to choose a default unit.
                    case 1025:
                    case 1152:
                        switch (rcvFrame.Data[0])
                        {
                            case 0:
                                _iSensor_Type_01.Status = HValueStatus.Good;
                                _iSensor_Type_01.Value = rcvFrame.Data[1];
                                _iWire_01.Status = HValueStatus.Good;
                                _iWire_01.Value = rcvFrame.Data[2];
                                break;
                            case 1:
                                _iSensor_Type_02.Status = HValueStatus.Good;
                                _iSensor_Type_02.Value = rcvFrame.Data[1];
                                _iWire_02.Status = HValueStatus.Good;
                                _iWire_02.Value = rcvFrame.Data[2];
                                break;
                        }
                        break;
                    // Byte 1 of the 1026 reply is skipped; the type sits at byte 2.
                    case 1026:
                        switch (rcvFrame.Data[0])
                        {
                            case 0:
                                _iCJC_Type_01.Value = rcvFrame.Data[2];
                                _iCJC_Type_01.Status = HValueStatus.Good;
                                _iCJC_Unit_01.Value = rcvFrame.Data[3];
                                _iCJC_Unit_01.Status = HValueStatus.Good;
                                _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                                _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                                break;
                            case 1:
                                _iCJC_Type_02.Value = rcvFrame.Data[2];
                                _iCJC_Type_02.Status = HValueStatus.Good;
                                _iCJC_Unit_02.Value = rcvFrame.Data[3];
                                _iCJC_Unit_02.Status = HValueStatus.Good;
                                _iCJC_Fixed_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                                _iCJC_Fixed_Value_02.Status = HValueStatus.Good;
                                break;
                        }
                        break;
                    // A CJC type write echoes the type in byte 1, one byte earlier than in the
                    // 1026 reply.
                    case 1155:
                        switch (rcvFrame.Data[0])
                        {
                            case 0:
                                _iCJC_Type_01.Value = rcvFrame.Data[1];
                                _iCJC_Type_01.Status = HValueStatus.Good;
                                break;
                            case 1:
                                _iCJC_Type_02.Value = rcvFrame.Data[1];
                                _iCJC_Type_02.Status = HValueStatus.Good;
                                break;
                        }
                        break;
                    // The CJC value write echoes the unit and fixed value one byte earlier than
                    // the 1026 reply does.
                    case 1156:
                        switch (rcvFrame.Data[0])
                        {
                            case 0:
                                _iCJC_Unit_01.Value = rcvFrame.Data[1];
                                _iCJC_Unit_01.Status = HValueStatus.Good;
                                _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                                _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                                break;
                            case 1:
                                _iCJC_Unit_02.Value = rcvFrame.Data[1];
                                _iCJC_Unit_02.Status = HValueStatus.Good;
                                _iCJC_Fixed_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                                _iCJC_Fixed_Value_02.Status = HValueStatus.Good;
                                break;
                        }
                        break;
                    // These replies are acknowledged without changing any cache.
                    case 1153:
                        break;
                    case 1154:
                        break;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Decodes a reply with the lower trim point at offset 2 and the upper trim point at offset
        /// 6 for the input named in byte 0. Sensor bytes other than 0 and 1 return NoError
        /// unchanged.
        /// </summary>
        private HartError Command80_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                switch (rcvFrame.Data[0])
                {
                    case 0:
                        _iSensor_Lower_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Lower_Trim_Point_01.Status = HValueStatus.Good;
                        _iSensor_Upper_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 6);
                        _iSensor_Upper_Trim_Point_01.Status = HValueStatus.Good;
                        break;
                    case 1:
                        _iSensor_Lower_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                        _iSensor_Lower_Trim_Point_02.Status = HValueStatus.Good;
                        _iSensor_Upper_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 6);
                        _iSensor_Upper_Trim_Point_02.Status = HValueStatus.Good;
                        break;
                    default:
                        return HartError.NoError;
                }
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Reply to the trim-information read. Byte 2 is the trim unit, followed by five floats at
        /// offsets 3, 7, 11, 15 and 19: lower-point minimum and maximum, upper-point minimum and
        /// maximum, and minimum span. A full reply is therefore 23 bytes. One reply fills every
        /// trim cache of the input, which lets GetTrimInfo take the later values from cache.
        /// </summary>
        private HartError Command81_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                switch (rcvFrame.Data[0])
                {
                    case 0:
                        _iSensor_Trim_Unit_01.Value = rcvFrame.Data[2];
                        _iSensor_Trim_Unit_01.Status = HValueStatus.Good;
                        _iSensor_Trim_Lower_Min_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 3);
                        _iSensor_Trim_Lower_Min_Limit_01.Status = HValueStatus.Good;
                        _iSensor_Trim_Lower_Max_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 7);
                        _iSensor_Trim_Lower_Max_Limit_01.Status = HValueStatus.Good;
                        _iSensor_Trim_Upper_Min_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 11);
                        _iSensor_Trim_Upper_Min_Limit_01.Status = HValueStatus.Good;
                        _iSensor_Trim_Upper_Max_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 15);
                        _iSensor_Trim_Upper_Max_Limit_01.Status = HValueStatus.Good;
                        _iSensor_Trim_Min_Span_01.Value = Hart.BytesToFloat(rcvFrame.Data, 19);
                        _iSensor_Trim_Min_Span_01.Status = HValueStatus.Good;
                        break;
                    case 1:
                        _iSensor_Trim_Unit_02.Value = rcvFrame.Data[2];
                        _iSensor_Trim_Unit_02.Status = HValueStatus.Good;
                        _iSensor_Trim_Lower_Min_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 3);
                        _iSensor_Trim_Lower_Min_Limit_02.Status = HValueStatus.Good;
                        _iSensor_Trim_Lower_Max_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 7);
                        _iSensor_Trim_Lower_Max_Limit_02.Status = HValueStatus.Good;
                        _iSensor_Trim_Upper_Min_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 11);
                        _iSensor_Trim_Upper_Min_Limit_02.Status = HValueStatus.Good;
                        _iSensor_Trim_Upper_Max_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 15);
                        _iSensor_Trim_Upper_Max_Limit_02.Status = HValueStatus.Good;
                        _iSensor_Trim_Min_Span_02.Value = Hart.BytesToFloat(rcvFrame.Data, 19);
                        _iSensor_Trim_Min_Span_02.Status = HValueStatus.Good;
                        break;
                    default:
                        return HartError.NoError;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Reply to a trim-point write. Byte 1 echoes selector 1 for the lower point or 2 for the
        /// upper, byte 2 is the unit, and the float at offset 3 is the point now stored. An unknown
        /// selector updates nothing.
        /// </summary>
        private HartError Command82_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                switch (rcvFrame.Data[0])
                {
                    case 0:
                        // The inner switch mirrors the selector byte that
                        // WriteSensorLowerTrimPoint and WriteSensorUpperTrimPoint put in the
                        // request.
                        switch (rcvFrame.Data[1])
                        {
                            case 1:
                                _iSensor_Lower_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 3);
                                _iSensor_Lower_Trim_Point_01.Status = HValueStatus.Good;
                                break;
                            case 2:
                                _iSensor_Upper_Trim_Point_01.Value = Hart.BytesToFloat(rcvFrame.Data, 3);
                                _iSensor_Upper_Trim_Point_01.Status = HValueStatus.Good;
                                break;
                        }
                        break;
                    case 1:
                        switch (rcvFrame.Data[1])
                        {
                            case 1:
                                _iSensor_Lower_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 3);
                                _iSensor_Lower_Trim_Point_02.Status = HValueStatus.Good;
                                break;
                            case 2:
                                _iSensor_Upper_Trim_Point_02.Value = Hart.BytesToFloat(rcvFrame.Data, 3);
                                _iSensor_Upper_Trim_Point_02.Status = HValueStatus.Good;
                                break;
                        }
                        break;
                    default:
                        return HartError.NoError;
                }
            }
            return HartError.NoError;
        }
        /// <summary>
        /// The trim-reset reply changes no cache; the parser only returns NoError.
        /// </summary>
        private HartError Command83_ParseData(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }


        public override TrimInfoMode DeviceTrimInfoMode
        {
            get { return TrimInfoMode.State; }
        }

        /// <summary>
        /// Always true: this device always exposes the second input's properties.
        /// </summary>
        public override bool IsSecondSensorEnable
        {
            get { return true; }
        }
        #region 传感器信息
        /// <summary>
        /// Sends command 182 only until a reply has made the cache Good; after that the stored byte
        /// is returned with no traffic. As elsewhere, ManagerPropertyHartError gets false for a
        /// read and true for a write.
        /// </summary>
        public byte DeviceOptions
        {
            get
            {
                HartError lastError = ReadDeviceOptions();
                ManagerPropertyHartError("DeviceOption", lastError, false);
                return _iDeviceOptions.Value;
            }
        }

        public HValueStatus<byte> iDeviceOptions
        {
            get { return _iDeviceOptions; }
            protected set { _iDeviceOptions = value; }
        }
        /// <summary>
        /// Every get sends a fresh command 33 covering both inputs, so reading SensorValue01 and
        /// then SensorValue02 costs two requests. The first read may also trigger command 182
        /// through DeviceOptions.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                HartError lastError = ReadSensorsValue();
                ManagerPropertyHartError("SensorValue01", lastError, false);
                return _iSensor_Value_01.Value;
            }
        }

        public override float SensorValue02
        {
            get
            {
                HartError lastError = ReadSensorsValue();
                ManagerPropertyHartError("SensorValue02", lastError, false);
                return _iSensor_Value_02.Value;
            }
        }

        /// <summary>
        /// Always sends extended command 1024 for this input and returns the status byte from its
        /// reply.
        /// </summary>
        public override byte SensorStatus01
        {
            get
            {
                HartError lastError = ReadSensorStatus(1);
                ManagerPropertyHartError("SensorStatus01", lastError, false);
                return _iSensor_Status_01.Value;
            }
        }

        public override byte SensorStatus02
        {
            get
            {
                HartError lastError = ReadSensorStatus(2);
                ManagerPropertyHartError("SensorStatus02", lastError, false);
                return _iSensor_Status_02.Value;
            }
        }

        /// <summary>
        /// The get sends command 54, which also refreshes serial, limits and damping of input 1.
        /// The set sends command 53, and the unit cache turns Good again only when the device
        /// echoes the unit.
        /// </summary>
        public override byte SensorUnit01
        {
            get
            {
                HartError lastError = ReadSensorInfo(1);

                ManagerPropertyHartError("SensorUnit01", lastError, false);

                return _iSensor_Unit_01.Value;
            }
            set
            {
                HartError lastError = WriteSensorUnit(1, value);

                ManagerPropertyHartError("SensorUnit01", lastError, true);
            }
        }

        public override byte SensorUnit02
        {
            get
            {
                HartError lastError = ReadSensorInfo(2);

                ManagerPropertyHartError("SensorUnit02", lastError, false);

                return _iSensor_Unit_02.Value;
            }
            set
            {
                HartError lastError = WriteSensorUnit(2, value);

                ManagerPropertyHartError("SensorUnit02", lastError, true);
            }
        }
        /// <summary>
        /// Computed from the cached type alone, with no device request. Until a type reply has been
        /// parsed, or after a type request left the cache Bad, the class is None. The setter
        /// ignores assignments.
        /// </summary>
        public override DRADETO.FieldBus.HART.SensorClass SensorClassType01
        {
            get
            {
                if (iSensor_Type_01.IsGood)
                {
                    return GetSensorClass(iSensor_Type_01.Value);
                }
                else
                {
                    return DRADETO.FieldBus.HART.SensorClass.None;
                }
            }
            protected set
            {
            }
        }
        public override DRADETO.FieldBus.HART.SensorClass SensorClassType02
        {
            get
            {
                if (iSensor_Type_02.IsGood)
                {
                    return GetSensorClass(iSensor_Type_02.Value);
                }
                else
                {
                    return DRADETO.FieldBus.HART.SensorClass.None;
                }
            }
            protected set
            {
            }
        }
        /// <summary>
        /// The get always sends extended command 1025, which refreshes both type and wires for
        /// input 1.
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                HartError lastError = ReadSensorTypeAndWires(1);
                ManagerPropertyHartError("SensorType01", lastError, false);
                return _iSensor_Type_01.Value;
            }
            // Writes the new type with the cached wire count, then writes a unit matching the new
            // class. RTD and TC get 0x20 (32, °C). Voltage and resistance types get the single key
            // from their unit-name table, falling back to 0x20 when that table is empty. The class
            // is read after the write, so it reflects the type echoed in the 1152 reply; with no
            // parsed echo the class is None and no unit is written. Only the type write's error
            // reaches ManagerPropertyHartError.
            set
            {
                HartError lastError = WriteSensorTypeAndWires(1, value, _iWire_01.Value);
                switch (this.SensorClassType01)
                {
                    case SensorClass.RTD:
                    case SensorClass.TC:
                        this.WriteSensorUnit(1, 0x20);
                        break;
                    case SensorClass.UMV:
                        {
                            byte b = 0x20;
                            // The loop takes only the first key; a known voltage type yields
                            // exactly one entry. Example: type 129 (mV bipolar) yields key 36, so
                            // unit 36 (mV) is written.
                            foreach (KeyValuePair<byte, string> kvp in this.GetSensorElectricUnitNames())
                            {
                                b = kvp.Key;
                                break;
                            }
                            this.WriteSensorUnit(1, b);
                            break;
                        }

                    case SensorClass.Resistance:
                        {
                            byte b2 = 0x20;
                            foreach (KeyValuePair<byte, string> kvp in this.GetSensorResistanceUnitNames())
                            {
                                b2 = kvp.Key;
                                break;
                            }
                            this.WriteSensorUnit(1, b2);
                            break;
                        }
                }


                ManagerPropertyHartError("SensorType01", lastError, true);
            }
        }

        /// <summary>
        /// Reads come from 1025 on every get.
        /// </summary>
        public override byte SensorType02
        {
            get
            {
                HartError lastError = ReadSensorTypeAndWires(2);

                ManagerPropertyHartError("SensorType02", lastError, false);

                return _iSensor_Type_02.Value;
            }
            // Sends the new type with input 2's cached wire count; no unit write follows.
            set
            {
                HartError lastError = WriteSensorTypeAndWires(2, value, _iWire_02.Value);

                ManagerPropertyHartError("SensorType02", lastError, true);
            }
        }

        /// <summary>
        /// Sends 1025 only while the wire cache is not Good; otherwise it returns the cached count.
        /// </summary>
        public override byte Wires01
        {
            get
            {
                if (!_iWire_01.IsGood)
                {
                    HartError lastError = ReadSensorTypeAndWires(1);

                    ManagerPropertyHartError("Wires01", lastError, false);
                }

                return _iWire_01.Value;
            }
            // The class test uses the cached type of input 1.
            set
            {
                // A count above 2 for a voltage or thermocouple input is dropped with no request
                // and no error report. Example: a TC input set to 3 sends nothing, while an RTD
                // input set to 3 sends 1152 with the current type and 3.
                if (value > 2 && (SensorClassType01 == SensorClass.UMV || SensorClassType01 == SensorClass.TC))
                {
                }
                else
                {
                    HartError lastError = WriteSensorTypeAndWires(1, _iSensor_Type_01.Value, value);

                    ManagerPropertyHartError("Wires01", lastError, true);

                }
            }
        }

        /// <summary>
        /// The get reads 1025 only while the wire cache is not Good.
        /// </summary>
        public override byte Wires02
        {
            get
            {
                if (!_iWire_02.IsGood)
                {
                    HartError lastError = ReadSensorTypeAndWires(2);
                    ManagerPropertyHartError("Wires02", lastError, false);
                }

                return _iWire_02.Value;
            }
            // Sends any count together with input 2's cached type; no class check is made.
            set
            {
                HartError lastError = WriteSensorTypeAndWires(2, _iSensor_Type_02.Value, value);

                ManagerPropertyHartError("Wires02", lastError, true);
            }
        }

        /// <summary>
        /// The limits come from command 54 and are read only while the cache is not Good. Any
        /// ReadSensorInfo call for this input, such as a SensorUnit01 get, refreshes them. The
        /// upper-limit and input-2 getters below work the same way.
        /// </summary>
        public override float SensorLowerLimit01
        {
            get
            {
                if (!_iSensor_Lower_Limit_01.IsGood)
                {
                    HartError lastError = ReadSensorInfo(1);

                    ManagerPropertyHartError("SensorLowerLimit01", lastError, false);
                }

                return _iSensor_Lower_Limit_01.Value;
            }
        }

        public override float SensorLowerLimit02
        {
            get
            {
                if (!_iSensor_Lower_Limit_02.IsGood)
                {
                    HartError lastError = ReadSensorInfo(2);

                    ManagerPropertyHartError("SensorLowerLimit02", lastError, false);
                }

                return _iSensor_Lower_Limit_02.Value;
            }
        }

        public override float SensorUpperLimit01
        {
            get
            {
                if (!_iSensor_Upper_Limit_01.IsGood)
                {
                    HartError lastError = ReadSensorInfo(1);

                    ManagerPropertyHartError("SensorUpperLimit01", lastError, false);
                }

                return _iSensor_Upper_Limit_01.Value;
            }
        }

        public override float SensorUpperLimit02
        {
            get
            {
                if (!_iSensor_Upper_Limit_02.IsGood)
                {
                    HartError lastError = ReadSensorInfo(2);

                    ManagerPropertyHartError("SensorUpperLimit02", lastError, false);
                }

                return _iSensor_Upper_Limit_02.Value;
            }
        }


        /// <summary>
        /// The get always sends command 142. The set sends 143 with the offset as a big-endian
        /// float, and the parsed echo refreshes the cache.
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                HartError lastError = ReadSensor2WireOffset(1);

                ManagerPropertyHartError("Sensor2WireOffset01", lastError, false);

                return _iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                HartError lastError = WriteSensor2WireOffset(1, value);

                ManagerPropertyHartError("Sensor2WireOffset01", lastError, true);
            }
        }

        public override float Sensor2WireOffset02
        {
            get
            {
                HartError lastError = ReadSensor2WireOffset(2);

                ManagerPropertyHartError("Sensor2WireOffset02", lastError, false);

                return _iSensor_2Wire_Offset_02.Value;
            }
            set
            {
                HartError lastError = WriteSensor2WireOffset(2, value);

                ManagerPropertyHartError("Sensor2WireOffset02", lastError, true);
            }
        }

        /// <summary>
        /// Uses cached type and wires only. It is true when input 1 is a resistance or RTD input
        /// wired with 2 wires, and false when either cache is not Good. Example: RTD Pt 100 (12)
        /// with wire code 3 gives false.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                if (iSensor_Type_01.Status == HValueStatus.Good && iWire_01.Status == HValueStatus.Good)
                {
                    return ((SensorClassType01 == SensorClass.Resistance || SensorClassType01 == SensorClass.RTD) &&
                        (iWire_01.Value == 2));
                }
                else
                {
                    return false;
                }
            }
        }

        public override bool IsSensor2WireOffsetEnabled02
        {
            get
            {
                if (iSensor_Type_02.Status == HValueStatus.Good && iWire_02.Status == HValueStatus.Good)
                {
                    return ((SensorClassType02 == SensorClass.Resistance || SensorClassType02 == SensorClass.RTD) &&
                        (iWire_02.Value == 2));
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True only for a thermocouple input whose cached wire code is 2; without Good type and
        /// wire caches it is false.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                if (iSensor_Type_01.Status == HValueStatus.Good && iWire_01.Status == HValueStatus.Good)
                {
                    return
                        SensorClassType01 == SensorClass.TC &&
                      (iWire_01.Value == 2);
                }
                else
                {
                    return false;
                }
            }
        }

        public override bool IsCJCFixedValueEnable02
        {
            get
            {
                if (iSensor_Type_02.Status == HValueStatus.Good && iWire_02.Status == HValueStatus.Good)
                {
                    return
                        SensorClassType02 == SensorClass.TC &&
                       (iWire_02.Value == 2);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The get always sends 1026, which also refreshes the CJC unit and fixed value. The set
        /// sends 1155, whose echo refreshes only the type.
        /// </summary>
        public override byte CJCType01
        {
            get
            {
                HartError lastError = ReadCJCInfo(1);

                ManagerPropertyHartError("CJCType01", lastError, false);

                return _iCJC_Type_01.Value;
            }
            set
            {
                HartError lastError = WriteCJCType(1, value);

                ManagerPropertyHartError("CJCType01", lastError, true);
            }
        }

        public override byte CJCType02
        {
            get
            {
                HartError lastError = ReadCJCInfo(2);

                ManagerPropertyHartError("CJCType02", lastError, false);

                return _iCJC_Type_02.Value;
            }
            set
            {
                HartError lastError = WriteCJCType(2, value);

                ManagerPropertyHartError("CJCType02", lastError, true);
            }
        }

        /// <summary>
        /// The get reads 1026 only while the fixed-value cache is not Good.
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                if (!_iCJC_Fixed_Value_01.IsGood)
                {
                    HartError lastError = ReadCJCInfo(1);

                    ManagerPropertyHartError("CJCFixedValue01", lastError, false);
                }

                return _iCJC_Fixed_Value_01.Value;
            }
            // Sends 1156 with whatever unit byte input 1's CJC unit cache holds at that moment, so
            // the unit should come from an earlier 1026 or 1156 reply.
            set
            {
                HartError lastError = WriteCJCValue(1, _iCJC_Unit_01.Value, value);

                ManagerPropertyHartError("CJCFixedValue01", lastError, true);
            }
        }

        public override float CJCFixedValue02
        {
            get
            {
                if (!_iCJC_Fixed_Value_02.IsGood)
                {
                    HartError lastError = ReadCJCInfo(2);

                    ManagerPropertyHartError("CJCFixedValue02", lastError, false);
                }

                return _iCJC_Fixed_Value_02.Value;
            }
            set
            {
                HartError lastError = WriteCJCValue(2, _iCJC_Unit_02.Value, value);

                ManagerPropertyHartError("CJCFixedValue02", lastError, true);
            }
        }

        /// <summary>
        /// Read once from command 54 while not Good. The set sends command 55 with a big-endian
        /// float, and the parsed echo stores the new value.
        /// </summary>
        public override float SensorDamping01
        {
            get
            {
                if (!_iSensor_Damping_01.IsGood)
                {
                    HartError lastError = ReadSensorInfo(1);

                    ManagerPropertyHartError("SensorDamping01", lastError, false);
                }

                return _iSensor_Damping_01.Value;
            }
            // Goes through WriteSensorDamping, which sends only for input number 1.
            set
            {
                HartError lastError = WriteSensorDamping(1, value);

                ManagerPropertyHartError("SensorDamping01", lastError, true);
            }
        }

        /// <summary>
        /// Write-only. It sends command 82 with selector 2 and the unit cached for this input from
        /// the last command 53 or 54 reply.
        /// </summary>
        public override float SensorUpperTrimPoint01
        {
            set
            {
                HartError lastError = WriteSensorUpperTrimPoint(1, value);

                ManagerPropertyHartError("SensorUpperTrimPoint01", lastError, true);
            }
        }

        public override float SensorUpperTrimPoint02
        {
            set
            {
                HartError lastError = WriteSensorUpperTrimPoint(2, value);

                ManagerPropertyHartError("SensorUpperTrimPoint02", lastError, true);
            }
        }

        /// <summary>
        /// Same as the upper point but with selector 1.
        /// </summary>
        public override float SensorLowerTrimPoint01
        {
            set
            {
                HartError lastError = WriteSensorLowerTrimPoint(1, value);

                ManagerPropertyHartError("SensorLowerTrimPoint01", lastError, true);
            }
        }

        public override float SensorLowerTrimPoint02
        {
            set
            {
                HartError lastError = WriteSensorLowerTrimPoint(2, value);

                ManagerPropertyHartError("SensorLowerTrimPoint02", lastError, true);
            }
        }

        /// <summary>
        /// The assigned byte is ignored; any assignment sends command 83 for this input.
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                HartError lastError = ResetSensorTrim(1);

                ManagerPropertyHartError("SensorTrimRestore01", lastError, true);
            }
        }

        public override byte SensorTrimRestore02
        {
            set
            {
                HartError lastError = ResetSensorTrim(2);

                ManagerPropertyHartError("SensorTrimRestore02", lastError, true);
            }
        }

        /// <summary>
        /// Each trim getter sends a fresh command 81 for its input. The reply refreshes all trim
        /// limits, the minimum span and the trim unit at once, so the returned field is current
        /// even though only one is asked for.
        /// </summary>
        public override float SensorTrimLowerMinLimit01
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(1);

                ManagerPropertyHartError("SensorTrimLowerMinLimit01", lastError, false);

                return _iSensor_Trim_Lower_Min_Limit_01.Value;
            }
        }

        public override float SensorTrimLowerMinLimit02
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(2);

                ManagerPropertyHartError("SensorTrimLowerMinLimit02", lastError, false);

                return _iSensor_Trim_Lower_Min_Limit_02.Value;
            }
        }

        public override float SensorTrimLowerMaxLimit01
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(1);

                ManagerPropertyHartError("SensorTrimLowerMaxLimit01", lastError, false);

                return _iSensor_Trim_Lower_Max_Limit_01.Value;
            }
        }

        public override float SensorTrimLowerMaxLimit02
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(2);

                ManagerPropertyHartError("SensorTrimLowerMaxLimit02", lastError, false);

                return _iSensor_Trim_Lower_Max_Limit_02.Value;
            }
        }

        public override float SensorTrimUpperMinLimit01
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(1);

                ManagerPropertyHartError("SensorTrimUpperMinLimit01", lastError, false);

                return _iSensor_Trim_Upper_Min_Limit_01.Value;
            }
        }

        public override float SensorTrimUpperMinLimit02
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(2);

                ManagerPropertyHartError("SensorTrimUpperMinLimit02", lastError, false);

                return _iSensor_Trim_Upper_Min_Limit_02.Value;
            }
        }

        public override float SensorTrimUpperMaxLimit01
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(1);

                ManagerPropertyHartError("SensorTrimUpperMaxLimit01", lastError, false);

                return _iSensor_Trim_Upper_Max_Limit_01.Value;
            }
        }

        public override float SensorTrimUpperMaxLimit02
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(2);

                ManagerPropertyHartError("SensorTrimUpperMaxLimit02", lastError, false);

                return _iSensor_Trim_Upper_Max_Limit_02.Value;
            }
        }

        public override float SensorTrimMinSpan01
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(1);

                ManagerPropertyHartError("SensorTrimMinSpan01", lastError, false);

                return _iSensor_Trim_Min_Span_01.Value;
            }
        }

        public override float SensorTrimMinSpan02
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(2);

                ManagerPropertyHartError("SensorTrimMinSpan02", lastError, false);

                return _iSensor_Trim_Min_Span_02.Value;
            }
        }

        /// <summary>
        /// Also sends command 81 and returns data byte 2 of its reply.
        /// </summary>
        public byte SensorTrimUnit01
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(1);

                ManagerPropertyHartError("SensorTrimUnit01", lastError, false);

                return _iSensor_Trim_Unit_01.Value;
            }
        }

        public HValueStatus<byte> iSensor_Trim_Unit_01
        {
            get { return _iSensor_Trim_Unit_01; }
            protected set { _iSensor_Trim_Unit_01 = value; }
        }

        public byte SensorTrimUnit02
        {
            get
            {
                HartError lastError = ReadSensorTrimInfo(2);

                ManagerPropertyHartError("SensorTrimUnit02", lastError, false);

                return _iSensor_Trim_Unit_02.Value;
            }
        }

        public HValueStatus<byte> iSensor_Trim_Unit_02
        {
            get { return _iSensor_Trim_Unit_02; }
            protected set { _iSensor_Trim_Unit_02 = value; }
        }
        
        #endregion

        #region 读写函数
        /// <summary>
        /// Sends command 182 with no data only while the cache is not Good, marking it Bad first so
        /// that a failed request stays visible. Once the cache is Good it returns NoError without
        /// sending.
        /// </summary>
        private HartError ReadDeviceOptions()
        {
            if (_iDeviceOptions.Status != HValueStatus.Good)
            {
                _iDeviceOptions.Status = HValueStatus.Bad;

                return SendCommand(182, new byte[0]);
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Sends extended 1024 with sensor byte 0 or 1. Any other input number sends nothing and
        /// returns NoError.
        /// </summary>
        private HartError ReadSensorStatus(int sensorNo)
        {
            if (sensorNo == 1)
            {
                _iSensor_Status_01.Status = HValueStatus.Bad;

                return SendCommand(1024, new byte[] { 0 });
            }
            else if (sensorNo == 2)
            {
                _iSensor_Status_02.Status = HValueStatus.Bad;

                return SendCommand(1024, new byte[] { 1 });
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Marks both values Bad before asking, so a value only turns Good if this reply carries
        /// it.
        /// </summary>
        private HartError ReadSensorsValue()
        {
            _iSensor_Value_01.Status = HValueStatus.Bad;
            _iSensor_Value_02.Status = HValueStatus.Bad;
            // The request has four slot codes. Slot 0 always asks for code 0, and slot 1 asks for
            // code 1 only when the device options byte is 1; otherwise every slot repeats 0 and
            // input 2 is not updated.
            if (DeviceOptions == 1)
            {
                return SendCommand(33, new byte[] { 0, 1, 0, 0 });
            }
            else
            {
                return SendCommand(33, new byte[] { 0, 0, 0, 0 });
            }
        }
        /// <summary>
        /// Maps input 1 or 2 to sensor byte 0 or 1 and marks that input's type and wire caches Bad.
        /// The 1025 reply makes them Good again.
        /// </summary>
        private HartError ReadSensorTypeAndWires(int sensorNo)
        {
            byte sn = 0;
            if (sensorNo == 1)
            {
                sn = 0;
                _iSensor_Type_01.Status = HValueStatus.Bad;
                _iWire_01.Status = HValueStatus.Bad;
            }
            else if (sensorNo == 2)
            {
                sn = 1;
                _iSensor_Type_02.Status = HValueStatus.Bad;
                _iWire_02.Status = HValueStatus.Bad;
            }
            else
            {
                // Any other input number sends 0xfa as the sensor byte and leaves every cache
                // unchanged.
                sn = 0xfa;
            }

            return SendCommand(1025, new byte[] { sn });
        }
        /// <summary>
        /// Uses the same sensor mapping and sends 1152 with sensor, type and wires. Callers pass
        /// the cached value for whichever of type and wires they are not changing, so that cached
        /// value is what the device receives for it.
        /// </summary>
        private HartError WriteSensorTypeAndWires(int sensorNo, byte type, byte wire)
        {
            byte sn = 0;
            if (sensorNo == 1)
            {
                sn = 0;
                _iSensor_Type_01.Status = HValueStatus.Bad;
                _iWire_01.Status = HValueStatus.Bad;
            }
            else if (sensorNo == 2)
            {
                sn = 1;
                _iSensor_Type_02.Status = HValueStatus.Bad;
                _iWire_02.Status = HValueStatus.Bad;
            }
            else
            {
                sn = 0xfa;
            }
            HartError result = SendCommand(1152, new byte[] { sn, type, wire });
            return result;
        }
        /// <summary>
        /// Sends command 53 as a sensor byte plus the unit code. The unit cache turns Good only
        /// from the parsed reply.
        /// </summary>
        private HartError WriteSensorUnit(int sensorNo, byte unit)
        {
            byte sn = 0;
            if (sensorNo == 1)
            {
                sn = 0;
                _iSensor_Unit_01.Status = HValueStatus.Bad;
            }
            else if (sensorNo == 2)
            {
                sn = 1;
                _iSensor_Unit_02.Status = HValueStatus.Bad;
            }
            else
            {
                sn = 0xfa;
            }

            List<byte> req = new List<byte>();
            req.Add(sn);
            req.Add(unit);
            return SendCommand(53, req.ToArray());
        }
        /// <summary>
        /// Marks every command 54 cache of the input Bad, then requests them. Input numbers other
        /// than 1 and 2 send nothing.
        /// </summary>
        private HartError ReadSensorInfo(int sensorNo)
        {
            if (sensorNo == 1)
            {
                _iSensor_Unit_01.Status = HValueStatus.Bad;
                _iSensor_SN_01.Status = HValueStatus.Bad;
                _iSensor_Lower_Limit_01.Status = HValueStatus.Bad;
                _iSensor_Upper_Limit_01.Status = HValueStatus.Bad;
                _iSensor_Min_Span_01.Status = HValueStatus.Bad;
                _iSensor_Damping_01.Status = HValueStatus.Bad;

                return SendCommand(54, new byte[] { 0 });
            }
            else if (sensorNo == 2)
            {
                _iSensor_Unit_02.Status = HValueStatus.Bad;
                _iSensor_SN_02.Status = HValueStatus.Bad;
                _iSensor_Lower_Limit_02.Status = HValueStatus.Bad;
                _iSensor_Upper_Limit_02.Status = HValueStatus.Bad;
                _iSensor_Min_Span_02.Status = HValueStatus.Bad;
                _iSensor_Damping_02.Status = HValueStatus.Bad;

                return SendCommand(54, new byte[] { 1 });
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Command 142 carries only the sensor byte; the reply is decoded by Command142_ParseData.
        /// </summary>
        private HartError ReadSensor2WireOffset(int sensorNo)
        {
            if (sensorNo == 1)
            {
                byte sn = 0;
                _iSensor_2Wire_Offset_01.Status = HValueStatus.Bad;

                return SendCommand(142, new byte[] { sn });
            }
            else if (sensorNo == 2)
            {
                byte sn = 1;
                _iSensor_2Wire_Offset_02.Status = HValueStatus.Bad;

                return SendCommand(142, new byte[] { sn });
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Builds a request of the sensor byte followed by the float in big-endian order.
        /// </summary>
        private HartError WriteSensor2WireOffset(int sensorNo, float value)
        {
            if (sensorNo == 1)
            {
                List<byte> req = new List<byte>();
                // On a little-endian host BitConverter gives the low byte first, and Array.Reverse
                // flips the order. Example: 1.5f is 3F C0 00 00, so the request for input 1 is 00
                // 3F C0 00 00.
                byte[] buf = BitConverter.GetBytes(value);
                Array.Reverse(buf);
                req.Add(0);
                req.AddRange(buf);
                _iSensor_2Wire_Offset_01.Status = HValueStatus.Bad;

                return SendCommand(143, req.ToArray());
            }
            else if (sensorNo == 2)
            {
                List<byte> req = new List<byte>();
                byte[] buf = BitConverter.GetBytes(value);
                Array.Reverse(buf);
                req.Add(1);
                req.AddRange(buf);
                _iSensor_2Wire_Offset_02.Status = HValueStatus.Bad;

                return SendCommand(143, req.ToArray());
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Marks the input's CJC type, unit and fixed value Bad, then sends 1026 with its sensor
        /// byte.
        /// </summary>
        private HartError ReadCJCInfo(int sensorNo)
        {
            if (sensorNo == 1)
            {
                _iCJC_Type_01.Status = HValueStatus.Bad;
                _iCJC_Fixed_Value_01.Status = HValueStatus.Bad;
                _iCJC_Unit_01.Status = HValueStatus.Bad;

                return SendCommand(1026, new byte[] { 0 });
            }
            else if (sensorNo == 2)
            {
                _iCJC_Type_02.Status = HValueStatus.Bad;
                _iCJC_Fixed_Value_02.Status = HValueStatus.Bad;
                _iCJC_Unit_02.Status = HValueStatus.Bad;

                return SendCommand(1026, new byte[] { 1 });
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Two-byte 1155 request: the sensor byte and a CJC type code from supportCJCTypes (1
        /// Internal, 2 External, 3 Fixed Value).
        /// </summary>
        private HartError WriteCJCType(int sensorNo, byte value)
        {
            if (sensorNo == 1)
            {
                _iCJC_Type_01.Status = HValueStatus.Bad;

                return SendCommand(1155, new byte[] { 0, value });
            }
            else if (sensorNo == 2)
            {
                _iCJC_Type_02.Status = HValueStatus.Bad;

                return SendCommand(1155, new byte[] { 1, value });
            }
            return HartError.NoError;
        }

        /// <summary>
        /// Six-byte 1156 request: sensor byte, unit, then the big-endian value. Example: input 2,
        /// unit 32 and 25.0f give 01 20 41 C8 00 00.
        /// </summary>
        private HartError WriteCJCValue(int sensorNo, byte unit, float value)
        {
            if (sensorNo == 1)
            {
                _iCJC_Unit_01.Status = HValueStatus.Bad;
                _iCJC_Fixed_Value_01.Status = HValueStatus.Bad;
                byte[] buf = BitConverter.GetBytes(value);
                Array.Reverse(buf);
                List<byte> req = new List<byte>();
                req.Add(0);
                req.Add(unit);
                req.AddRange(buf);
                return SendCommand(1156, req.ToArray());
            }
            else if (sensorNo == 2)
            {
                _iCJC_Unit_02.Status = HValueStatus.Bad;
                _iCJC_Fixed_Value_02.Status = HValueStatus.Bad;
                byte[] buf = BitConverter.GetBytes(value);
                Array.Reverse(buf);
                List<byte> req = new List<byte>();
                req.Add(1);
                req.Add(unit);
                req.AddRange(buf);
                return SendCommand(1156, req.ToArray());
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Sends command 55 with sensor byte 0 and the big-endian damping float. Any other input
        /// number sends nothing and returns NoError.
        /// </summary>
        private HartError WriteSensorDamping(int sensorNo, float value)
        {
            if (sensorNo == 1)
            {
                byte[] buf = BitConverter.GetBytes(value);
                Array.Reverse(buf);
                List<byte> req = new List<byte>();
                req.Add(0);
                req.AddRange(buf);
                return SendCommand(55, req.ToArray());
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Seven-byte command 82 request: sensor byte, selector 2, the input's cached unit, then
        /// the float. Example: input 1, unit 32 and 100.0f give 00 02 20 42 C8 00 00.
        /// </summary>
        private HartError WriteSensorUpperTrimPoint(int sensorNo, float value)
        {
            if (sensorNo == 1)
            {
                byte[] buf = BitConverter.GetBytes(value);
                Array.Reverse(buf);
                List<byte> req = new List<byte>();
                req.Add(0);
                req.Add(2);
                req.Add(_iSensor_Unit_01.Value);
                req.AddRange(buf);
                return SendCommand(82, req.ToArray());
            }
            else if (sensorNo == 2)
            {
                byte[] buf = BitConverter.GetBytes(value);
                Array.Reverse(buf);
                List<byte> req = new List<byte>();
                req.Add(1);
                req.Add(2);
                req.Add(_iSensor_Unit_02.Value);
                req.AddRange(buf);
                return SendCommand(82, req.ToArray());
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Same layout with selector 1. Example: input 2, unit 32 and 0.0f give 01 01 20 00 00 00
        /// 00.
        /// </summary>
        private HartError WriteSensorLowerTrimPoint(int sensorNo, float value)
        {
            if (sensorNo == 1)
            {
                byte[] buf = BitConverter.GetBytes(value);
                Array.Reverse(buf);
                List<byte> req = new List<byte>();
                req.Add(0);
                req.Add(1);
                req.Add(_iSensor_Unit_01.Value);
                req.AddRange(buf);
                return SendCommand(82, req.ToArray());
            }
            else if (sensorNo == 2)
            {
                byte[] buf = BitConverter.GetBytes(value);
                Array.Reverse(buf);
                List<byte> req = new List<byte>();
                req.Add(1);
                req.Add(1);
                req.Add(_iSensor_Unit_02.Value);
                req.AddRange(buf);
                return SendCommand(82, req.ToArray());
            }
            return HartError.NoError;
        }
        /// <summary>
        /// Command 83 carries only the sensor byte, and no cache is marked Bad. Input numbers other
        /// than 1 and 2 send nothing.
        /// </summary>
        private HartError ResetSensorTrim(int sensorNo)
        {
            HartError lastError = HartError.NoError;

            if (sensorNo == 1)
            {
                return SendCommand(83, new byte[] { 0 });
            }
            else if (sensorNo == 2)
            {
                return SendCommand(83, new byte[] { 1 });
            }
            return lastError;
        }
        /// <summary>
        /// Sends command 81 with sensor byte 0 or 1; other input numbers send nothing and return
        /// NoError.
        /// </summary>
        private HartError ReadSensorTrimInfo(int sensorNo)
        {
            HartError lastError = HartError.NoError;

            if (sensorNo == 1)
            {
                _iSensor_Trim_Lower_Limit_01.Status = HValueStatus.Bad;
                _iSensor_Trim_Upper_Limit_01.Status = HValueStatus.Bad;

                return SendCommand(81, new byte[] { 0 });
            }
            else if (sensorNo == 2)
            {
                _iSensor_Trim_Lower_Limit_01.Status = HValueStatus.Bad;
                _iSensor_Trim_Upper_Limit_01.Status = HValueStatus.Bad;

                return SendCommand(81, new byte[] { 1 });
            }
            return lastError;
        } 
        #endregion
        #region 工具函数
        /// <summary>
        /// Classifies only codes present in supportSensors, testing resistance, voltage, TC and RTD
        /// in that order. Examples: 137 gives TC. 106 gives RTD because it lies in 103 to 112. 251
        /// (None) passes no test and gives None. 135 lies in the TC range but is absent from
        /// supportSensors, so it is None as well.
        /// </summary>
        protected SensorClass GetSensorClass(byte sensorType)
        {
            if (supportSensors.ContainsKey(sensorType))
            {
                // Resistance
                if ((sensorType == 1) || (sensorType == 2))
                {
                    return SensorClass.Resistance;
                }
                // UMV
                switch (sensorType)
                {
                    case 128:
                    case 129:
                    case 130:
                    case 239:
                    case 240:
                    case 241:
                        return SensorClass.UMV;
                }
                // TC
                if (sensorType >= 131 && sensorType <= 148)
                {
                    // Every supportSensors code from 131 to 148 is a TC code; voltage codes 128 to
                    // 130 were already taken above.
                    return SensorClass.TC;
                }
                // RTD
                if ((sensorType >= 10 && sensorType <= 15) ||
                    (sensorType >= 20 && sensorType <= 23) ||
                    (sensorType >= 70 && sensorType <= 74) ||
                    (sensorType >= 80 && sensorType <= 82) ||
                    (sensorType >= 103 && sensorType <= 112) ||
                    sensorType == 3 || sensorType == 160 || sensorType == 180)
                {
                    // The RTD ranges cover every RTD code in supportSensors, including the single
                    // codes 3, 160 and 180.
                    return SensorClass.RTD;
                }
            }
            return SensorClass.None;
        }
        /// <summary>
        /// Depends on input 1 only. It reads the type first if its cache is not Good, then switches
        /// on the cached value even if that read did not make it Good. Type 1 gives Ω (37), type 2
        /// gives KΩ (163), and any other type gives an empty table.
        /// </summary>
        public override Dictionary<byte, string> GetSensorResistanceUnitNames()
        {
            if (!_iSensor_Type_01.IsGood)
            {
                ReadSensorTypeAndWires(1);
            }

            {
                switch (_iSensor_Type_01.Value)
                {
                    case 1:
                        return new Dictionary<byte, string>() { { 37, "Ω" } };
                    case 2:
                        return new Dictionary<byte, string>() { { 163, "KΩ" } };
                    default:
                        break;
                }
            }
            return new Dictionary<byte, string>();
        }

        /// <summary>
        /// The same four temperature units are offered for TC and RTD inputs regardless of the
        /// input or its type.
        /// </summary>
        public override Dictionary<byte, string> GetSensorTCUnitNames()
        {
            return new Dictionary<byte, string>(){
                {32,"°C"},
                {33,"°F"},
                {34,"°R"},
                {35,"K"}
            };
        }

        public override Dictionary<byte, string> GetSensorRTDUnitNames()
        {
            return new Dictionary<byte, string>(){
                {32,"°C"},
                {33,"°F"},
                {34,"°R"},
                {35,"K"}
            };
        }

        /// <summary>
        /// Input 1's voltage type picks the unit regardless of polarity: 128 or 239 gives uV (240),
        /// 129 or 240 gives mV (36), and 130 or 241 gives V (58). The type code 240 and the unit
        /// code 240 belong to different tables. Any other type gives an empty table.
        /// </summary>
        public override Dictionary<byte, string> GetSensorElectricUnitNames()
        {
            if (!_iSensor_Type_01.IsGood)
            {
                ReadSensorTypeAndWires(1);
            }

            {
                switch (_iSensor_Type_01.Value)
                {
                    case 128:
                    case 239:
                        return new Dictionary<byte, string>() { { 240, "uV" } };
                    case 129:
                    case 240:
                        return new Dictionary<byte, string>() { { 36, "mV" } };
                    case 130:
                    case 241:
                        return new Dictionary<byte, string>() { { 58, "V" } };
                    default:
                        break;
                }
            }
            return new Dictionary<byte, string>();
        }

        /// <summary>
        /// Uses the full catalog for either input; codes not in it fall back to the base class,
        /// which alone receives sensorNo.
        /// </summary>
        public override string GetSensorName(int sensorNo, byte value)
        {
            if (supportSensors.ContainsKey(value))
                return supportSensors[value];
            return base.GetSensorName(sensorNo, value);
        }

        /// <summary>
        /// Input 2's choices depend on input 1's cached type: the matching voltage table, RTD and
        /// TC codes for a TC input, RTD codes for an RTD input, or the matching resistance table.
        /// Example: input 1 = 240 (mV unipolar) gives only {240, 251}. Any input number other than
        /// 2 gets the full catalog. The returned tables are the instance fields themselves, so
        /// edits by a caller change later results.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            if (sensorNo == 2)
            {
                SensorClass sensorClass = GetSensorClass(_iSensor_Type_01.Value);

                if (sensorClass == SensorClass.UMV)
                {
                    switch (_iSensor_Type_01.Value)
                    {
                        case 128:
                            return supportSensorsuVb;
                        case 239:
                            return supportSensorsuVu;
                        case 129:
                            return supportSensorsmVb;

                        case 240:
                            return supportSensorsmVu;
                        case 130:
                            return supportSensorsVb;

                        case 241:
                            return supportSensorsVu;

                    }
                }
                else if (sensorClass == SensorClass.TC)
                {
                    // A thermocouple on input 1 lets input 2 take any RTD or TC code.
                    return supportSensorsRTDAndTC;
                }
                else if (sensorClass == SensorClass.RTD)
                {
                    return supportSensorsRTD;
                }
                else if (sensorClass == SensorClass.Resistance)
                {
                    // Type 1 (Ohm) gives the Ohm table; type 2, the only other resistance code,
                    // gives kOhm.
                    if (_iSensor_Type_01.Value == 1)
                        return supportSensorsOHM;
                    return supportSensorsKOHM;
                }

                // Reached when input 1's cached type has no known class, so input 2 can only be
                // switched off.
                return new Dictionary<byte, string>() { { 251, "None" } };
            }

            return supportSensors;
        }

        /// <summary>
        /// Known wire codes 2 to 4 come from supportWires; anything else is named by the base
        /// class.
        /// </summary>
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
            return supportWires;
        }
        public override Dictionary<byte, string> GetSensor02WiresNames()
        {
            return supportWires;
        }

        /// <summary>
        /// Builds a new single-entry table from supportWires entry 2, so the result is {2,
        /// "2Wire"}.
        /// </summary>
        public override Dictionary<byte, string> Get2WireName()
        {
            return new Dictionary<byte, string>(){{2,supportWires[2]}};
        }

        /// <summary>
        /// Codes 0 to 3 come from supportStatus; other status bytes are named by the base class.
        /// </summary>
        public override string GetSensorStatusName(byte value)
        {
            if (supportStatus.ContainsKey(value))
            {
                return supportStatus[value];
            }
            else
            {
                return base.GetSensorStatusName(value);
            }
        }

        /// <summary>
        /// A code outside supportCJCTypes is named by the base class with sensor number 1, whatever
        /// sensorNo was passed.
        /// </summary>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            if (supportCJCTypes.ContainsKey(value))
            {
                return supportCJCTypes[value];
            }
            else
            {
                return base.GetCJCTypeName(1, value);
            }
        }

        /// <summary>
        /// Both inputs share the same CJC type table.
        /// </summary>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            return supportCJCTypes;
        }
        #endregion
        #region 微调

        /// <summary>
        /// On success trimInfo holds five strings in this order: lower-point minimum, lower-point
        /// maximum, upper-point minimum, upper-point maximum and minimum span. The base call
        /// supplies lrv and urv; its return value and trimInfo are then replaced.
        /// </summary>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            // The upper-min getter below always sends command 81. Its reply normally makes every
            // other trim cache Good, so the later IsGood branches take cached values instead of
            // sending again.
            bool result = base.GetTrimInfo(sensorNo, out trimInfo, out lrv, out urv);
            result = false;
            trimInfo = null;
            HartError lastError = HartError.NoError;

            // NaN marks a value not yet obtained. The check below uses float.Equals, which, unlike
            // ==, treats NaN as equal to NaN.
            float maximum = float.NaN;
            float minimum = float.NaN;
            float maxMax = float.NaN;
            float minMax = float.NaN;
            float minSpan = float.NaN;

            byte unit = 0;
            byte unit2 = 0;
            try
            {
                if (sensorNo == 1)
                {
                    // Reading SensorTrimUpperMinLimit01 also refreshes the trim unit and the other
                    // limits of input 1.
                    minimum = SensorTrimUpperMinLimit01;
                    if (_iSensor_Trim_Upper_Max_Limit_01.IsGood)
                    {
                        maximum = _iSensor_Trim_Upper_Max_Limit_01.Value;
                    }
                    else
                    {
                        maximum = SensorTrimUpperMaxLimit01;
                    }
                    if (_iSensor_Trim_Lower_Min_Limit_01.IsGood)
                    {
                        minMax = _iSensor_Trim_Lower_Min_Limit_01.Value;
                    }
                    else
                    {
                        minMax = SensorTrimLowerMinLimit01;
                    }
                    if (_iSensor_Trim_Lower_Max_Limit_01.IsGood)
                    {
                        maxMax = _iSensor_Trim_Lower_Max_Limit_01.Value;
                    }
                    else
                    {
                        maxMax = SensorTrimLowerMaxLimit01;
                    }
                    if (_iSensor_Trim_Min_Span_01.IsGood)
                    {
                        minSpan = _iSensor_Trim_Min_Span_01.Value;
                    }
                    else
                    {
                        minSpan = SensorTrimMinSpan01;
                    }

                    if (_iSensor_Trim_Unit_01.IsGood)
                    {
                        unit2 = _iSensor_Trim_Unit_01.Value;
                    }
                    else
                    {
                        unit2 = SensorTrimUnit01;
                    }
                    // If the trim unit is not Good, this falls back to the SensorUnit01 getter,
                    // which sends command 54.
                    if (_iSensor_Trim_Unit_01.IsGood)
                    {
                        unit = _iSensor_Trim_Unit_01.Value;
                    }
                    else
                    {
                        unit = SensorUnit01;
                    }
                }
                else if (sensorNo == 2)
                {
                    minimum = SensorTrimUpperMinLimit02;
                    if (_iSensor_Trim_Upper_Max_Limit_02.IsGood)
                    {
                        maximum = _iSensor_Trim_Upper_Max_Limit_02.Value;
                    }
                    else
                    {
                        maximum = SensorTrimUpperMaxLimit02;
                    }
                    if (_iSensor_Trim_Lower_Min_Limit_02.IsGood)
                    {
                        minMax = _iSensor_Trim_Lower_Min_Limit_02.Value;
                    }
                    else
                    {
                        minMax = SensorTrimLowerMinLimit02;
                    }
                    if (_iSensor_Trim_Lower_Max_Limit_02.IsGood)
                    {
                        maxMax = _iSensor_Trim_Lower_Max_Limit_02.Value;
                    }
                    else
                    {
                        maxMax = SensorTrimLowerMaxLimit02;
                    }
                    if (_iSensor_Trim_Min_Span_02.IsGood)
                    {
                        minSpan = _iSensor_Trim_Min_Span_02.Value;
                    }
                    else
                    {
                        minSpan = SensorTrimMinSpan02;
                    }

                    if (_iSensor_Trim_Unit_02.IsGood)
                    {
                        unit2 = _iSensor_Trim_Unit_02.Value;
                    }
                    else
                    {
                        unit2 = SensorTrimUnit02;
                    }
                    if (_iSensor_Trim_Unit_02.IsGood)
                    {
                        unit = _iSensor_Trim_Unit_02.Value;
                    }
                    else
                    {
                        unit = SensorUnit02;
                    }
                }

                // trimInfo is built only when both the lower-point minimum and the upper-point
                // maximum were obtained; otherwise result stays false and trimInfo stays null. The
                // strings use ToString with the current culture, so lower-min 0 and upper-max 100
                // give "0" and "100".
                if (!minMax.Equals(float.NaN) && !maximum.Equals(float.NaN))
                {
                    result = true;
                    trimInfo = new string[5];

                    trimInfo[0] = minMax.ToString();
                    trimInfo[1] = maxMax.ToString();
                    trimInfo[2] = minimum.ToString();
                    trimInfo[3] = maximum.ToString();
                    trimInfo[4] = minSpan.ToString();
                }
            }
            catch (Exception)
            {
                result = true;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Accepts only the property names "SensorType01" and "SensorType02", and reading either
        /// one sends a fresh type request.
        /// </summary>
        public override TemperatureSensor GetTransferSensor(string sensorType)
        {
            TemperatureSensor transferSensor = null;
            byte? type = null;
            if (sensorType == "SensorType01")
            {
                type = SensorType01;
            }
            else if (sensorType == "SensorType02")
            {
                type = SensorType02;
            }

            if (type != null)
            {
                // The type code selects a formula object from the RTD or TC tables. Codes without
                // a case, such as 3, 10, 21 or any voltage or resistance type, leave the result
                // null.
                switch (type.Value)
                {
                    //RTD         
                    case 11:
                        /// RTD, Pt 50 IEC751
                        transferSensor = RTD.Pt50_385;
                        break;
                    case 12:
                        /// RTD ,Pt 100 IEC751
                        transferSensor = RTD.Pt100_385;
                        break;
                    case 13:
                        /// RTD ,Pt 200 IEC751
                        transferSensor = RTD.Pt200_385;
                        break;
                    case 14:
                        /// RTD ,Pt 500 IEC751
                        transferSensor = RTD.Pt500_385;
                        break;
                    case 15:
                        /// RTD ,Pt 1000 IEC751
                        transferSensor = RTD.Pt1000_385;
                        break;
                    case 22:
                        /// RTD ,Pt 100 (R100/R0=1.3916)
                        transferSensor = RTD.Pt100_3916;
                        break;
                    case 72:
                        /// RTD ,Ni 100-Din 43760
                        transferSensor = RTD.Ni100_618;
                        break;
                    case 73:
                        /// RTD ,Ni 120 - DIN 43760
                        transferSensor = RTD.Ni120_672;
                        break;
                    case 74:
                        /// RTD ,Ni 1000 - DIN 43760
                        transferSensor = RTD.Ni1000;
                        break;
                    case 81:
                        /// RTD ,Cu 10 (α=0.00427)
                        transferSensor = RTD.Cu10_427;
                        break;
                    case 82:
                        /// RTD ,Cu 100 (α=0.00427)
                        transferSensor = RTD.Cu100_100M;
                        break;

                    case 103:
                        /// RTD ,Cu 50 (α=0.00426)
                        transferSensor = RTD.Cu50_426;
                        break;
                    case 108:
                        /// RTD ,Cu 100 (α=0.00426)
                        transferSensor = RTD.Cu100_426;
                        break;
                    case 104:
                        /// RTD ,Cu 50 (α=0.00428)
                        transferSensor = RTD.Cu50_428;
                        break;
                    case 105:
                        /// RTD,  Cu 100 (α=0.00428)
                        transferSensor = RTD.Cu100_428;
                        break;
                    case 112:
                        /// RTD,  Ni 100 (α=0.00617)
                        transferSensor = RTD.Ni100_617;
                        break;

                    //TC
                    case 131:
                        /// TC Type B - IEC 584
                        transferSensor = TC.B;
                        break;
                    case 134:
                        // TC Type E - IEC 584
                        transferSensor = TC.E;
                        break;
                    case 136:
                        // TC Type J - IEC 584
                        transferSensor = TC.J;
                        break;
                    case 137:
                        // TC Type K - IEC 584
                        transferSensor = TC.K;
                        break;
                    case 138:
                        // TC Type N - IEC 584
                        transferSensor = TC.N;
                        break;
                    case 139:
                        // TC Type R - IEC 584
                        transferSensor = TC.R;
                        break;
                    case 140:
                        // TC Type S - IEC 584
                        transferSensor = TC.S;
                        break;
                    case 141:
                        // TC Type T - IEC 584 
                        transferSensor = TC.T;
                        break;
                    case 142:
                        // TC Type L - DIN 43710 
                        transferSensor = TC.L;
                        break;
                    case 143:
                        // TC Type U - DIN 43710
                        transferSensor = TC.U;
                        break;
                    case 148:
                        // TC Type Lr - GOST 3044
                        transferSensor = TC.LR;
                        break;
                }
            }
            // The result, null included, is also stored in TransferSensor, so a name other than
            // the two accepted ones clears it.
            TransferSensor = transferSensor;
            return transferSensor;
        }
    }
}
