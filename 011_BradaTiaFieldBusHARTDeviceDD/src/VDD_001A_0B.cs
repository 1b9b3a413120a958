/*
 * Models a two-sensor HART temperature transmitter on top of HartTemperatureTransmitterDevice.
 * Each public property turns a get or set into a HART command sent through SendCommand, and a
 * parser registered per command number decodes the reply into cached HValueStatus fields. Before
 * sending, the helper methods mark the affected fields NotGood; within this class only the parsers
 * and the CJCUnit setters mark them Good again, so a field's status shows whether a reply has
 * refreshed it since the last request. The public API numbers sensors 1 and 2, while request and
 * reply bytes use 0 and 1. Lookup tables built in the constructor name the sensor, wire and
 * cold-junction codes, and GetSensorClass groups sensor codes into classes that decide which wire
 * and CJC options apply.
 */
namespace BradaTia.FieldBus.HART.Device.DD
{
    using DRADETO.FieldBus.HART;
    using DRADETO.FieldBus.HART.Common;
    using DRADETO.FieldBus.HART.Device;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Sensor 2's CJC choices are derived from sensor 1's cached output unit, CJC type and class in
    /// GetCJCTypeNames, so the two channels are not fully independent.
    /// </summary>
    public class VDD_001A_0B : HartTemperatureTransmitterDevice
    {
        #region [var] Bias,Input,Output
        /// <summary>
        /// Bias and the input and output unit codes are filled only by command 202 and 203 replies;
        /// WriteSensor2WireOffset sends them back unchanged next to a new offset, because command
        /// 203 takes all of them together.
        /// </summary>
        protected HValueStatus<float> _iSensor_Bias_01 = new HValueStatus<float>();
        protected HValueStatus<float> _iSensor_Bias_02 = new HValueStatus<float>();
        /// <summary>
        /// Unit codes are kept as raw bytes exactly as read from the reply; nothing in this class
        /// translates them.
        /// </summary>
        protected HValueStatus<byte> _iSensor_Input_Unit_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Input_Unit_02 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Output_Unit_01 = new HValueStatus<byte>();
        protected HValueStatus<byte> _iSensor_Output_Unit_02 = new HValueStatus<byte>();
        #endregion

        /// <summary>
        /// Maps a sensor type code to its display name. It also serves as the membership test in
        /// GetSensorClass, so any code not in this table is classed Unknow whatever range it falls
        /// in.
        /// </summary>
        private Dictionary<byte, string> supportSensors;
        /// <summary>
        /// Wire-mode names for sensor 1. GetWiresName and Get2WireName use only this table, for
        /// either sensor.
        /// </summary>
        private Dictionary<byte, string> supportWires1;
        /// <summary>
        /// Wire-mode names for sensor 2. It has no 4-wire entry and is handed out only by
        /// GetSensor02WiresNames.
        /// </summary>
        private Dictionary<byte, string> supportWires2;
        /// <summary>
        /// CJC type names offered for sensor 1, and for sensor 2 unless GetCJCTypeNames picks the
        /// fuller table.
        /// </summary>
        private Dictionary<byte, string> supportCJCTypes01;
        /// <summary>
        /// Fuller CJC type set that adds External. GetCJCTypeNames returns it for sensor 2 only
        /// under conditions on sensor 1's cached state.
        /// </summary>
        private Dictionary<byte, string> supportCJCTypes02;
        /// <summary>
        /// Passes hart and the identifier to the base class. The body only fills the lookup tables
        /// and registers parsers; it sends no command.
        /// </summary>
        public VDD_001A_0B(Hart hart, UniqueIdentifier uniqIdentifier) :
            base(hart, uniqIdentifier)
        {
            #region [var] set supportSensors
            // Dictionary.Add throws on a repeated key, so each code can appear only once in these
            // tables; adding a duplicate would make the constructor fail.
            supportSensors = new Dictionary<byte, string>();
            supportSensors.Add(0x01, "0...500 Ohm");
            supportSensors.Add(0x02, "0...5000 Ohm");
            supportSensors.Add(0x03, "Cal. van Dusen 1");
            supportSensors.Add(0x0B, "Pt50 (IEC751)");
            supportSensors.Add(0x0C, "Pt100 (IEC751)");
            supportSensors.Add(0x0D, "Pt200 (IEC751)");
            supportSensors.Add(0x0E, "Pt500 (IEC751)");
            supportSensors.Add(0x0F, "Pt1000 (IEC751)");
            supportSensors.Add(0x15, "Pt50 (JIS1604)");
            supportSensors.Add(0x16, "Pt100 (JIS1604)");
            supportSensors.Add(0x1F, "Pt50 (MIL24388)");
            supportSensors.Add(0x20, "Pt100 (MIL24388)");
            supportSensors.Add(0x21, "Pt200 (MIL24388)");
            supportSensors.Add(0x23, "Pt1000 (MIL24388)");
            supportSensors.Add(0x47, "Ni50 (DIN43760)");
            supportSensors.Add(0x48, "Ni100 (DIN43760)");
            supportSensors.Add(0x49, "Ni120 (DIN43760)");
            supportSensors.Add(0x4A, "Ni1000 (DIN43760)");
            supportSensors.Add(0x51, "Cu10 a=4270");
            supportSensors.Add(0x52, "Cu100 a=4270");
            supportSensors.Add(0x64, "Pt10 (IEC751)");
            supportSensors.Add(0x67, "Pt10 (JIS1604)");
            supportSensors.Add(0x6A, "Pt10 (MIL24388)");
            supportSensors.Add(0x81, "-125.. 125 mV");
            supportSensors.Add(0x82, "-125.. 1200 mV");
            supportSensors.Add(0x83, "TC Type B (IEC584)");
            supportSensors.Add(0x84, "TC Type C (ASTME988)");
            supportSensors.Add(0x85, "TC Type D (ASTME988)");
            supportSensors.Add(0x86, "TC Type E (IEC584)");
            supportSensors.Add(0x88, "TC Type J (IEC584)");
            supportSensors.Add(0x89, "TC Type K (IEC584)");
            supportSensors.Add(0x8A, "TC Type N (IEC584)");
            supportSensors.Add(0x8B, "TC Type R (IEC584)");
            supportSensors.Add(0x8C, "TC Type S (IEC584)");
            supportSensors.Add(0x8D, "TC Type T (IEC584)");
            supportSensors.Add(0x8E, "TC Type L (DIN43710)");
            supportSensors.Add(0x8F, "TC Type U (DIN43710)");
            supportSensors.Add(0xF0, "Cal. van Dusen 2");
            supportSensors.Add(0xF1, "Cal. van Dusen 3");
            supportSensors.Add(0xF2, "Cal. van Dusen 4");
            supportSensors.Add(0xF3, "Cal. van Dusen 5");
            supportSensors.Add(0xF4, "Fixpoint-Table1");
            supportSensors.Add(0xF5, "Fixpoint-Table2");
            supportSensors.Add(0xF6, "Fixpoint-Table3");
            supportSensors.Add(0xF7, "Fixpoint-Table4");
            supportSensors.Add(0xF8, "Fixpoint-Table5");
            supportSensors.Add(0xFB, "Off");
            #endregion
            #region [var] set supportWires1
            // Codes 2, 3 and 4 match the wire counts directly. IsSensor2WireOffsetEnabled and
            // IsCJCFixedValueEnable compare against 0x02.
            supportWires1 = new Dictionary<byte, string>();
            supportWires1.Add(0x02, "2Wire");
            supportWires1.Add(0x03, "3Wire");
            supportWires1.Add(0x04, "4Wire");
            #endregion

            #region [var] set supportWires2
            supportWires2 = new Dictionary<byte, string>();
            supportWires2.Add(0x02, "2Wire");
            supportWires2.Add(0x03, "3Wire");
            #endregion

            #region [var] set supportCJCTypes01
            supportCJCTypes01 = new Dictionary<byte, string>();
            supportCJCTypes01.Add(0x01, "Internal");
            supportCJCTypes01.Add(0x03, "Fixed");
            supportCJCTypes01.Add(0xFB, "None");
            #endregion

            #region [var] set supportCJCTypes02
            supportCJCTypes02 = new Dictionary<byte, string>();
            supportCJCTypes02.Add(0x01, "Internal");
            supportCJCTypes02.Add(0x02, "External");
            supportCJCTypes02.Add(0x03, "Fixed");
            supportCJCTypes02.Add(0xFB, "None");

            #endregion


            // Indexer assignment replaces any parser already stored for the same command number.
            // Every parser below returns NoError whatever the reply holds, checks only that
            // DataCount is non-zero before indexing Data, and ignores replies whose channel byte
            // is neither 0 nor 1.
            TemperatureSensorsCommandParsers[33] = Command33_ParseData;
            TemperatureSensorsCommandParsers[190] = Command190_ParseData;
            TemperatureSensorsCommandParsers[195] = Command195_ParseData;
            TemperatureSensorsCommandParsers[54] = Command54_ParseData;
            TemperatureSensorsCommandParsers[202] = Command202_ParseData;
            TemperatureSensorsCommandParsers[203] = Command203_ParseData;
            TemperatureSensorsCommandParsers[191] = Command191_ParseData;
            TemperatureSensorsCommandParsers[198] = Command198_ParseData;
            TemperatureSensorsCommandParsers[199] = Command199_ParseData;
        }
        #region [Command] Read Dynamic Variables and Sensor Variables (PASS)
        /*  request
         *  
         *          Response
         *  Byte    Format      Description
         *  0       unsigned-8  Number of response data bytes following
         *  1       unsigned-8  Units code for SENSOR 1
         *  2 to 5  float       SENSOR 1 VALUE
         *  6       unsigned-8  Units code for SENSOR 2
         *  7 to 10 float       SENSOR 2 VALUE
         *  (if supported by a specific device, more Sensor variable may follow
         * */
        #endregion
        private HartError Command33_ParseData(HartFrame rcvFrame)
        {
            // A reply with DataCount 0 leaves both sensors as ReadSensorsValueAndUnit left them,
            // NotGood. One reply refreshes both channels, which is why each SensorValue and
            // SensorUnit getter can share one request.
            if (rcvFrame.DataCount > 0)
            {
                // Sensor 1: the unit comes from Data[1] and the value is the float starting at
                // index 2.
                _iSensor_Unit_01.Value = rcvFrame.Data[1];
                _iSensor_Unit_01.Status = HValueStatus.Good;
                _iSensor_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                _iSensor_Value_01.Status = HValueStatus.Good;

                // Sensor 2: the unit comes from Data[7] and the value is the float starting at
                // index 8, right after sensor 1's float.
                _iSensor_Unit_02.Value = rcvFrame.Data[7];
                _iSensor_Unit_02.Status = HValueStatus.Good;
                _iSensor_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 8);
                _iSensor_Value_02.Status = HValueStatus.Good;
            }
            return HartError.NoError;
        }

        #region [Command] Read Sensor Sensor 1/2 Info (PASS)
        /* Request
         * Byte Format Description
         * 0    unsigned-8  SENSOR
         * 
         * Response
         * Byte     Format      Description
         * 0        unsigned-8  Number of response data bytes following
         * 1        unsigned-8  SENSOR
         * 2        unsigned-8  Translation table Code for SENSOR
         * 3        unsigned-8  Power supply on/off
         * 4        unsigned-8  Wire mode 
         * 5        float       Cojunction compensation value
         * 9        unsigned-8  CJC-Type
         * */
        #endregion
        private HartError Command190_ParseData(HartFrame rcvFrame)
        {
            // The Data[0] channel byte selects the cache: 0 fills sensor 1 and 1 fills sensor 2.
            if (rcvFrame.DataCount > 0)
            {
                byte rSensorNo = rcvFrame.Data[0];
                if (rSensorNo == 0)
                {
                    // The type code comes from Data[1] and the wire mode from Data[2].
                    // SensorClassType and the Is...Enable checks read these two caches.
                    _iSensor_Type_01.Value = rcvFrame.Data[1];
                    _iSensor_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = rcvFrame.Data[2];
                    _iWire_01.Status = HValueStatus.Good;
                }
                else if (rSensorNo == 1)
                {
                    // Same indices as channel 0, written into sensor 2's caches.
                    _iSensor_Type_02.Value = rcvFrame.Data[1];
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iWire_02.Value = rcvFrame.Data[2];
                    _iWire_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }

        #region [Command] Write Sensor Sensor 1/2 Info (PASS)
        /* Request
         * Byte Format Description
         * 0    unsigned-8  SENSOR
         * 
         * Response
         * Byte     Format      Description
         * 0        unsigned-8  Number of response data bytes following
         * 1        unsigned-8  SENSOR
         * 2        unsigned-8  Translation table Code for SENSOR
         * 3        unsigned-8  Power supply on/off
         * 4        unsigned-8  Wire mode 
         * 5        float       Cojunction compensation value
         * 9        unsigned-8  CJC-Type
         * */
        #endregion
        private HartError Command195_ParseData(HartFrame rcvFrame)
        {
            // Decoded exactly like Command190_ParseData, so after a write the cache holds the type
            // and wiring reported in the reply, not the bytes WriteSensorTypeAndWires sent.
            if (rcvFrame.DataCount > 0)
            {
                byte rSensorNo = rcvFrame.Data[0];
                if (rSensorNo == 0)
                {
                    // Until this runs, both fields stay NotGood from WriteSensorTypeAndWires. A
                    // Wires getter would then re-send command 190.
                    _iSensor_Type_01.Value = rcvFrame.Data[1];
                    _iSensor_Type_01.Status = HValueStatus.Good;

                    _iWire_01.Value = rcvFrame.Data[2];
                    _iWire_01.Status = HValueStatus.Good;
                }
                else if (rSensorNo == 1)
                {
                    _iSensor_Type_02.Value = rcvFrame.Data[1];
                    _iSensor_Type_02.Status = HValueStatus.Good;

                    _iWire_02.Value = rcvFrame.Data[2];
                    _iWire_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }

        #region [Command] Read Sensor 1/2 Configure Info (PASS)
        /* Request
         * Byte Format Description
         * 0    unsigned-8  SENSOR
         * 
         * Response
         * Byte     Format      Description
         * 0        unsigned-8  Number of response data bytes following
         * 1        unsigned-8  SENSOR number
         * 2        unsigned-8  Unit code
         * 3-6      float       Upper range value
         * 7-10     float       Lower range value
         * 11-14    float       Damping value
         * 15-18    float       Min. span
         * */
        #endregion
        private HartError Command54_ParseData(HartFrame rcvFrame)
        {
            // Data[0] picks the channel. The unit is taken from Data[4], and four floats follow
            // back to back, starting at indices 5, 9, 13 and 17.
            if (rcvFrame.DataCount > 0)
            {
                byte rSensorNo = rcvFrame.Data[0];
                if (rSensorNo == 0)
                {
                    // This unit cache is the same one command 33 fills, so whichever of the two
                    // replies arrives last decides SensorUnit01.
                    _iSensor_Unit_01.Value = rcvFrame.Data[4];
                    _iSensor_Unit_01.Status = HValueStatus.Good;

                    #region upper_limit
                    _iSensor_Upper_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                    _iSensor_Upper_Limit_01.Status = HValueStatus.Good;
                    #endregion

                    #region lower_limit
                    _iSensor_Lower_Limit_01.Value = Hart.BytesToFloat(rcvFrame.Data, 9);
                    _iSensor_Lower_Limit_01.Status = HValueStatus.Good;
                    #endregion

                    #region damping
                    _iSensor_Damping_01.Value = Hart.BytesToFloat(rcvFrame.Data, 13);
                    _iSensor_Damping_01.Status = HValueStatus.Good;
                    #endregion

                    #region min_span
                    _iSensor_Min_Span_01.Value = Hart.BytesToFloat(rcvFrame.Data, 17);
                    _iSensor_Min_Span_01.Status = HValueStatus.Good;
                    #endregion
                }
                else if (rSensorNo == 1)
                {
                    
                    // Same offsets as channel 0, written into sensor 2's caches.
                    _iSensor_Unit_02.Value = rcvFrame.Data[4];
                    _iSensor_Unit_02.Status = HValueStatus.Good;

                    #region upper_limit
                    _iSensor_Upper_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                    _iSensor_Upper_Limit_02.Status = HValueStatus.Good;
                    #endregion

                    #region lower_limit
                    _iSensor_Lower_Limit_02.Value = Hart.BytesToFloat(rcvFrame.Data, 9);
                    _iSensor_Lower_Limit_02.Status = HValueStatus.Good;
                    #endregion

                    #region damping
                    _iSensor_Damping_02.Value = Hart.BytesToFloat(rcvFrame.Data, 13);
                    _iSensor_Damping_02.Status = HValueStatus.Good;
                    #endregion

                    #region min_span
                    _iSensor_Min_Span_02.Value = Hart.BytesToFloat(rcvFrame.Data, 17);
                    _iSensor_Min_Span_02.Status = HValueStatus.Good;
                    #endregion
                }
            }
            return HartError.NoError;
        }

        #region [command] Read Sensor Sensor 1/2 Bias
        /* Request
         * Byte Format              Description
         * 0    unsigned-8          SENSOR
         * 
         * Response
         * Byte     Format              Description
         * 0        unsigned-8          Number of response data bytes following
         * 1        unsigned-8          SENSOR
         * 2 to 5   float               Offset
         * 6 to 9   float               Bias
         * 10       unsigned-8          Input unit
         * 11       unsigned-8          Output unit 
         * */
        #endregion
        private HartError Command202_ParseData(HartFrame rcvFrame)
        {
            // Reads the channel from Data[0], the offset float from index 1, the bias float from
            // index 5, the input unit from Data[9] and the output unit from Data[10].
            if (rcvFrame.DataCount > 0)
            {
                int sensorNo = rcvFrame.Data[0];
                if (sensorNo == 0)
                {
                    // All four are refreshed together. WriteSensor2WireOffset checks the last
                    // three for Good before it can build a command 203 request without reading
                    // first.
                    _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
                    _iSensor_Bias_01.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                    _iSensor_Bias_01.Status = HValueStatus.Good;
                    _iSensor_Input_Unit_01.Value = rcvFrame.Data[9];
                    _iSensor_Input_Unit_01.Status = HValueStatus.Good;
                    _iSensor_Output_Unit_01.Value = rcvFrame.Data[10];
                    _iSensor_Output_Unit_01.Status = HValueStatus.Good;
                }
                else if (sensorNo == 1)
                {
                    // Same offsets as channel 0, written into sensor 2's caches.
                    _iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    _iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
                    _iSensor_Bias_02.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                    _iSensor_Bias_02.Status = HValueStatus.Good;
                    _iSensor_Input_Unit_02.Value = rcvFrame.Data[9];
                    _iSensor_Input_Unit_02.Status = HValueStatus.Good;
                    _iSensor_Output_Unit_02.Value = rcvFrame.Data[10];
                    _iSensor_Output_Unit_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }

        #region [command] Write Sensor Sensor 1/2 Bias
        /* Request
         * Byte Format              Description
         * 0    unsigned-8          Sensor
         * 1 to 4 float             Offset
         * 5 to 8 float             Bias
         * 9    unsigned-8          Input unit
         * 10   unsigned-8          Output unit
         * 
         * Response
         * Byte     Format              Description
         * 0        unsigned-8          Number of response data bytes following
         * 1        unsigned-8          SENSOR
         * 2 to 5   float               Offset
         * 6 to 9   float               Bias
         * 10       unsigned-8          Input unit
         * 11       unsigned-8          Output unit 
         * */
        #endregion
        private HartError Command203_ParseData(HartFrame rcvFrame)
        {
            // Decoded exactly like Command202_ParseData, so a write reply restores all four fields
            // that WriteSensor2WireOffset marked NotGood.
            if (rcvFrame.DataCount > 0)
            {
                int sensorNo = rcvFrame.Data[0];
                if (sensorNo == 0)
                {
                    _iSensor_2Wire_Offset_01.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    _iSensor_2Wire_Offset_01.Status = HValueStatus.Good;
                    _iSensor_Bias_01.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                    _iSensor_Bias_01.Status = HValueStatus.Good;
                    _iSensor_Input_Unit_01.Value = rcvFrame.Data[9];
                    _iSensor_Input_Unit_01.Status = HValueStatus.Good;
                    _iSensor_Output_Unit_01.Value = rcvFrame.Data[10];
                    _iSensor_Output_Unit_01.Status = HValueStatus.Good;
                }
                else if (sensorNo == 1)
                {
                    _iSensor_2Wire_Offset_02.Value = Hart.BytesToFloat(rcvFrame.Data, 1);
                    _iSensor_2Wire_Offset_02.Status = HValueStatus.Good;
                    _iSensor_Bias_02.Value = Hart.BytesToFloat(rcvFrame.Data, 5);
                    _iSensor_Bias_02.Status = HValueStatus.Good;
                    _iSensor_Input_Unit_02.Value = rcvFrame.Data[9];
                    _iSensor_Input_Unit_02.Status = HValueStatus.Good;
                    _iSensor_Output_Unit_02.Value = rcvFrame.Data[10];
                    _iSensor_Output_Unit_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }

        #region [Command] Read CJC 1/2 Info (PASS)
        /* Request
         * byte     format          description
         * 0        unsigned-8      CJC
         * 
         * Response
         * byte     format          description
         * 0        unsigned-8      number of response data bytes following
         * 1        unsigned-8      CJC
         * 2        unsigned-8      cold junction compensation type 
         * 3        unsigned-8      CJC unit code
         * 4-7      float           Cold junction temperature
         * */
        #endregion
        private HartError Command191_ParseData(HartFrame rcvFrame)
        {
            // Data[0] is the CJC number and Data[1] is skipped. The type is at Data[2], the unit
            // at Data[3], and the fixed cold-junction temperature is the float from index 4; all
            // three caches become Good together.
            if (rcvFrame.DataCount > 0)
            {
                int cjcSensorNo = rcvFrame.Data[0];
                if (cjcSensorNo == 0)
                {
                    _iCJC_Type_01.Value = rcvFrame.Data[2];
                    _iCJC_Type_01.Status = HValueStatus.Good;

                    _iCJC_Unit_01.Value = rcvFrame.Data[3];
                    _iCJC_Unit_01.Status = HValueStatus.Good;

                    _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                    _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                }
                else if (cjcSensorNo == 1)
                {
                    // Same layout as CJC 0, written into the second CJC's caches.
                    _iCJC_Type_02.Value = rcvFrame.Data[2];
                    _iCJC_Type_02.Status = HValueStatus.Good;

                    _iCJC_Unit_02.Value = rcvFrame.Data[3];
                    _iCJC_Unit_02.Status = HValueStatus.Good;

                    _iCJC_Fixed_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 4);
                    _iCJC_Fixed_Value_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }

        #region [command] Set CJC 1/2 Type
        /*  Requestion
         * Byte Format Description
         * 0    unsigned-8  CJC
         * 1    unsigned-8  Cold junction compensation type
         * 
         * Response
         * Byte Format Description
         * 0    unsigned-8 Number of response data bytes following
         * 2    unsigned-8 Cold junction compensation type
         * */
        #endregion
        private HartError Command198_ParseData(HartFrame rcvFrame)
        {
            // This reply carries only the type, read from Data[1]. The cached unit and fixed value
            // keep their values and statuses.
            if (rcvFrame.DataCount > 0)
            {
                int cjcSensorNo = rcvFrame.Data[0];
                if (cjcSensorNo == 0)
                {
                    _iCJC_Type_01.Value = rcvFrame.Data[1];
                    _iCJC_Type_01.Status = HValueStatus.Good;
                }
                else if (cjcSensorNo == 1)
                {
                    // Only _iCJC_Type_02 is touched, matching WriteCJCType, which invalidated only
                    // that field.
                    _iCJC_Type_02.Value = rcvFrame.Data[1];
                    _iCJC_Type_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }

        #region [command] Set CJC 1/2 Fix Value
        /*  Request
         * byte         type                description
         * 0            unsigned-8          CJC
         * 1            unsigned-8          CJC unit code
         * 2-5          float               CJC Temperature
         * 
         * Response
         * byte         type                description
         * 0            unsigned-8          Number of response data bytes following 
         * 1            unsigned-8          CJC
         * 2            unsigned-8          CJC unit code
         * 3-6          float               Cold junction temperature
         * */
        #endregion
        private HartError Command199_ParseData(HartFrame rcvFrame)
        {
            // Reads the unit from Data[1] and the temperature float from index 2, the same layout
            // WriteCJCValue sends. The CJC type cache is left alone.
            if (rcvFrame.DataCount > 0)
            {
                int cjcSensorNo = rcvFrame.Data[0];
                if (cjcSensorNo == 0)
                {
                    _iCJC_Unit_01.Value = rcvFrame.Data[1];
                    _iCJC_Unit_01.Status = HValueStatus.Good;
                    _iCJC_Fixed_Value_01.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                    _iCJC_Fixed_Value_01.Status = HValueStatus.Good;
                }
                else if (cjcSensorNo == 1)
                {
                    // Restores both fields that WriteCJCValue marked NotGood for CJC 2.
                    _iCJC_Unit_02.Value = rcvFrame.Data[1];
                    _iCJC_Unit_02.Status = HValueStatus.Good;
                    _iCJC_Fixed_Value_02.Value = Hart.BytesToFloat(rcvFrame.Data, 2);
                    _iCJC_Fixed_Value_02.Status = HValueStatus.Good;
                }
            }
            return HartError.NoError;
        }



        #region [device property] IsSecondSensorEnable/SensorValue01/02, SensorUnit01/02
        /// <summary>
        /// Always returns true, so callers treat sensor 2 as present without asking the device.
        /// </summary>
        public override bool IsSecondSensorEnable
        {
            get { return true; }
        }

        /// <summary>
        /// Every read sends command 33, which refreshes both channels; reading SensorValue01 and
        /// then SensorValue02 therefore costs two requests. If no reply is parsed, the getter still
        /// returns the previous value, and its status stays NotGood.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                HartError rError = ReadSensorsValueAndUnit();
                // Getters pass false and setters pass true to ManagerPropertyHartError, along with
                // the property name.
                ManagerPropertyHartError("SensorValue01", rError, false);

                return _iSensor_Value_01.Value;
            }
        }

        /// <summary>
        /// Same command 33 round trip as SensorValue01; only the field returned differs.
        /// </summary>
        public override float SensorValue02
        {
            get
            {
                HartError rError = ReadSensorsValueAndUnit();
                ManagerPropertyHartError("SensorValue02", rError, false);

                return _iSensor_Value_02.Value;
            }
        }

        /// <summary>
        /// Units come from command 33, so reading a unit also re-reads both values.
        /// </summary>
        public override byte SensorUnit01
        {
            get
            {
                HartError rError = ReadSensorsValueAndUnit();
                ManagerPropertyHartError("SensorUnit01", rError, false);
                return _iSensor_Unit_01.Value;
            }
        }

        public override byte SensorUnit02
        {
            get
            {
                HartError rError = ReadSensorsValueAndUnit();
                ManagerPropertyHartError("SensorUnit02", rError, false);
                return _iSensor_Unit_02.Value;
            }
        }
        #endregion

        #region [device property] SensorType01/02, SensorClassType01/02, Wires01/02
        /// <summary>
        /// The getter always sends command 190 for channel byte 0. The setter sends command 195
        /// with the new type and the cached wire mode, whatever that cache's status. Reading
        /// Wires01 first makes sure the current wiring is what gets resent.
        /// </summary>
        public override byte SensorType01
        {
            get 
            {
                HartError rError = ReadSensorTypeAndWires(1);
                ManagerPropertyHartError("SensorType01", rError, false);
                return _iSensor_Type_01.Value;
            }
            set
            {
                HartError rError = WriteSensorTypeAndWires(1, value, _iWire_01.Value);
                ManagerPropertyHartError("SensorType01", rError, true);
            }
        }
        /// <summary>
        /// Channel 2 version of SensorType01. It uses channel byte 1 and the cached _iWire_02
        /// value.
        /// </summary>
        public override byte SensorType02
        {
            get
            {
                HartError rError = ReadSensorTypeAndWires(2);
                ManagerPropertyHartError("SensorType02", rError, false);
                return _iSensor_Type_02.Value;
            }
            set
            {
                HartError rError = WriteSensorTypeAndWires(2, value, _iWire_02.Value);
                ManagerPropertyHartError("SensorType02", rError, true);
            }   
        }

        /// <summary>
        /// Derived from the cached type alone, without sending a command. It stays Unknow until a
        /// command 190 or 195 reply has marked the type Good. For example, a Good cached type 0x89
        /// gives Voltage and 0x0C gives Temperature.
        /// </summary>
        public override SensorClass SensorClassType01
        {
            get
            {
                if (iSensor_Type_01.IsGood)
                {
                    return GetSensorClass(iSensor_Type_01.Value);
                }
                else
                {
                    return SensorClass.Unknow;
                }
            }
            // Assignments are discarded; the class is always recomputed from the cached type.
            protected set { }
        }
        /// <summary>
        /// Channel 2 counterpart of SensorClassType01, built on iSensor_Type_02.
        /// </summary>
        public override SensorClass SensorClassType02
        {
            get
            {
                if (iSensor_Type_02.IsGood)
                {
                    return GetSensorClass(iSensor_Type_02.Value);
                }
                else
                {
                    return SensorClass.Unknow;
                }
            }
            protected set { }
        }

        /// <summary>
        /// The getter asks the device only when the cached wire mode is not Good. Any SensorType01
        /// read or write invalidates the wire mode and fetches it again.
        /// </summary>
        public override byte Wires01
        {
            get 
            {
                if (!_iWire_01.IsGood)
                {
                    HartError rError = ReadSensorTypeAndWires(1);
                    ManagerPropertyHartError("Wires01", rError, false);
                }
                return _iWire_01.Value;
            }
            set
            {
                // A write above 2 wires is dropped silently, with no command and no error, when
                // sensor 1 is classed Volts or Voltage. With type 0x89 cached Good, Wires01 = 3
                // does nothing; with 0x0C it sends command 195 with bytes 00 0C 03. If the type is
                // not Good the class is Unknow, and the write goes through.
                if (value > 0x02 && (SensorClassType01 == SensorClass.Volts || SensorClassType01 == SensorClass.Voltage))
                {
                    return;
                }
                // Resends the cached type unchanged, so that only the wiring changes on the
                // device.
                HartError rError = WriteSensorTypeAndWires(1, _iSensor_Type_01.Value, value);
                ManagerPropertyHartError("Wires01", rError, true);
            }
        }
        /// <summary>
        /// Same rule for sensor 2, checked against SensorClassType02 and sent with channel byte 1.
        /// </summary>
        public override byte Wires02
        {
            get 
            {
                if (!_iWire_02.IsGood)
                {
                    HartError rError = ReadSensorTypeAndWires(2);
                    ManagerPropertyHartError("Wires02", rError, false);
                }
                return _iWire_02.Value;
            }
            set
            {
                if (value > 0x02 && (SensorClassType02 == SensorClass.Volts || SensorClassType02 == SensorClass.Voltage))
                {
                    return;
                }
                HartError rError = WriteSensorTypeAndWires(2, _iSensor_Type_02.Value, value);
                ManagerPropertyHartError("Wires02", rError, true);
            }
        }
        #endregion

        #region [device property] SensorLowerLimit01/02, SensorUpperLimit011/02 SensorMinSpan01/02, SensorDamping01/02
        /// <summary>
        /// Always re-reads with command 54. Because ReadSensorInfo invalidates the unit, limits,
        /// span and damping together, this also refreshes what the upper-limit, span and damping
        /// getters will return.
        /// </summary>
        public override float SensorLowerLimit01
        {
            get
            {
                HartError rError = ReadSensorInfo(1);
                ManagerPropertyHartError("SensorLowerLimit01", rError, false);
                return _iSensor_Lower_Limit_01.Value;
            }
        }

        /// <summary>
        /// Channel 2 version; it also replaces the unit that command 33 set for sensor 2.
        /// </summary>
        public override float SensorLowerLimit02
        {
            get
            {
                HartError rError = ReadSensorInfo(2);
                ManagerPropertyHartError("SensorLowerLimit02", rError, false);
                return _iSensor_Lower_Limit_02.Value;
            }
        }

        /// <summary>
        /// Sends command 54 only when the cached limit is not Good, so a value fetched once is
        /// reused until another ReadSensorInfo call for the same channel invalidates it.
        /// </summary>
        public override float SensorUpperLimit01
        {
            get
            {
                if (!_iSensor_Upper_Limit_01.IsGood)
                {
                    HartError rError = ReadSensorInfo(1);
                    ManagerPropertyHartError("SensorUpperLimit01", rError, false);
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
                    HartError rError = ReadSensorInfo(2);
                    ManagerPropertyHartError("SensorUpperLimit02", rError, false);
                }
                return _iSensor_Upper_Limit_02.Value;
            }
        }

        /// <summary>
        /// Same lazy rule as SensorUpperLimit01: the read happens only while the cached span is not
        /// Good.
        /// </summary>
        public override float SensorMinSpan01
        {
            get
            {
                if (!_iSensor_Min_Span_01.IsGood)
                {
                    HartError rError = ReadSensorInfo(1);
                    ManagerPropertyHartError("SensorMinSpan01", rError, false);
                }
                return _iSensor_Min_Span_01.Value;
            }
        }

        public override float SensorMinSpan02
        {
            get
            {
                if (!_iSensor_Min_Span_02.IsGood)
                {
                    HartError rError = ReadSensorInfo(2);
                    ManagerPropertyHartError("SensorMinSpan02", rError, false);
                }
                return _iSensor_Min_Span_02.Value;
            }
        }
        /// <summary>
        /// Damping follows the same lazy command 54 read as the upper limit and minimum span.
        /// </summary>
        public override float SensorDamping01
        {
            get
            {
                if (!_iSensor_Damping_01.IsGood)
                {
                    HartError rError = ReadSensorInfo(1);
                    ManagerPropertyHartError("SensorDamping01", rError, false);
                }
                return _iSensor_Damping_01.Value;
            }
        }

        public override float SensorDamping02
        {
            get
            {
                if (!_iSensor_Damping_02.IsGood)
                {
                    HartError rError = ReadSensorInfo(2);
                    ManagerPropertyHartError("SensorDamping02", rError, false);
                }
                return _iSensor_Damping_02.Value;
            }
        }
        #endregion

        #region [device property] Sensor2WireOffset01/02
        /// <summary>
        /// The getter always sends command 202, which refreshes the offset, the bias and both unit
        /// codes. The setter goes through WriteSensor2WireOffset, which may read before it writes.
        /// </summary>
        public override float Sensor2WireOffset01
        {
            get
            {
                HartError rError = ReadSensor2WireOffset(1);
                ManagerPropertyHartError("Sensor2WireOffset01", rError, false);
                return _iSensor_2Wire_Offset_01.Value;
            }
            set
            {
                HartError rError = WriteSensor2WireOffset(1, value);
                ManagerPropertyHartError("Sensor2WireOffset01", rError, true);
            }
        }

        /// <summary>
        /// Channel 2 counterpart, using channel byte 1 in both commands.
        /// </summary>
        public override float Sensor2WireOffset02
        {
            get
            {
                HartError rError = ReadSensor2WireOffset(2);
                ManagerPropertyHartError("Sensor2WireOffset02", rError, false);
                return _iSensor_2Wire_Offset_02.Value;
            }
            set
            {
                HartError rError = WriteSensor2WireOffset(2, value);
                ManagerPropertyHartError("Sensor2WireOffset02", rError, true);
            }
        }
        #endregion

        #region [device property] iSensor_Bias_01/02, iSensor_Input_Unit_01/02, [device property] iSensor_Output_Unit_01/02
        /// <summary>
        /// Exposes the cached bias with its status. Nothing here re-reads it, so it is current only
        /// after a command 202 or 203 reply.
        /// </summary>
        public HValueStatus<float> iSensor_Bias_01
        {
            get { return _iSensor_Bias_01; }
            protected set { _iSensor_Bias_01 = value; }
        }

        public HValueStatus<float> iSensor_Bias_02
        {
            get { return _iSensor_Bias_02; }
            protected set { _iSensor_Bias_02 = value; }
        }

        /// <summary>
        /// Raw input unit code as last reported by command 202 or 203.
        /// </summary>
        public HValueStatus<byte> iSensor_Input_Unit_01
        {
            get { return _iSensor_Input_Unit_01; }
            protected set { _iSensor_Input_Unit_01 = value; }
        }

        public HValueStatus<byte> iSensor_Input_Unit_02
        {
            get { return _iSensor_Input_Unit_02; }
            protected set { _iSensor_Input_Unit_02 = value; }
        }

        /// <summary>
        /// Output unit code. GetCJCTypeNames tests sensor 1's value against the range 32 to 35.
        /// </summary>
        public HValueStatus<byte> iSensor_Output_Unit_01
        {
            get { return _iSensor_Output_Unit_01; }
            protected set { _iSensor_Output_Unit_01 = value; }
        }

        public HValueStatus<byte> iSensor_Output_Unit_02
        {
            get { return _iSensor_Output_Unit_02; }
            protected set { _iSensor_Output_Unit_02 = value; }
        }
        #endregion  

        /// <summary>
        /// Uses cached state only. It is true only when type and wiring are both Good, the type is
        /// classed Resistance or Temperature, and the wire mode is 2. Pt100 (0x0C) wired 2 gives
        /// true; the same sensor wired 3 gives false.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled01
        {
            get
            {
                if (iSensor_Type_01.Status == HValueStatus.Good && iWire_01.Status == HValueStatus.Good)
                {
                    return (SensorClassType01 == SensorClass.Resistance || SensorClassType01 == SensorClass.Temperature) && iWire_01.Value == 0x02;
                }
                return false;
            }
        }
        /// <summary>
        /// Same test for sensor 2, against SensorClassType02 and iWire_02.
        /// </summary>
        public override bool IsSensor2WireOffsetEnabled02
        {
            get
            {
                if (iSensor_Type_02.Status == HValueStatus.Good && iWire_02.Status == HValueStatus.Good)
                {
                    return (SensorClassType02 == SensorClass.Resistance || SensorClassType02 == SensorClass.Temperature) && iWire_02.Value == 0x02;
                }
                return false;
            }
        }

        /// <summary>
        /// True only for a type classed Voltage (the TC codes) wired 2, with both caches Good. The
        /// millivolt ranges 0x81 and 0x82 are classed Volts and give false.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                if (iSensor_Type_01.Status == HValueStatus.Good && iWire_01.Status == HValueStatus.Good)
                {
                    return SensorClassType01 == SensorClass.Voltage && iWire_01.Value == 0x02;
                }
                return false;
            }
        }
        public override bool IsCJCFixedValueEnable02
        {
            get
            {
                if (iSensor_Type_02.Status == HValueStatus.Good && iWire_02.Status == HValueStatus.Good)
                {
                    return SensorClassType02 == SensorClass.Voltage && iWire_02.Value == 0x02;
                }
                return false;
            }
        }

        #region [Device Property] CJCType, CJCUnit, CJCFixedValue
        /// <summary>
        /// The getter always sends command 191 for CJC 0, which also refreshes the unit and the
        /// fixed value. The setter sends command 198, which updates only the type.
        /// </summary>
        public override byte CJCType01
        {
            get
            {
                HartError rError = ReadCJCInfo(1);
                ManagerPropertyHartError("CJCType01", rError, false);
                return _iCJC_Type_01.Value;
            }
            set
            {
                HartError rError = WriteCJCType(1, value);
                ManagerPropertyHartError("CJCType01", rError, true);
            }
        }
        /// <summary>
        /// CJC 2 counterpart, with channel byte 1 in both commands.
        /// </summary>
        public override byte CJCType02
        {
            get
            {
                HartError rError = ReadCJCInfo(2);
                ManagerPropertyHartError("CJCType02", rError, false);
                return _iCJC_Type_02.Value;
            }
            set
            {
                HartError rError = WriteCJCType(2, value);
                ManagerPropertyHartError("CJCType02", rError, true);
            }
        }

        /// <summary>
        /// The setter changes only the local cache and marks it Good; it sends nothing. The new
        /// unit reaches the device with the next CJCFixedValue01 write, which sends it together
        /// with the temperature. Reading CJCType01 or writing CJCFixedValue01 marks the unit
        /// NotGood, and the next get re-reads it.
        /// </summary>
        public override byte CJCUnit01
        {
            get
            {
                if (!_iCJC_Unit_01.IsGood)
                {
                    HartError rError = ReadCJCInfo(1);
                    ManagerPropertyHartError("CJCUnit01", rError, false);
                }
                return _iCJC_Unit_01.Value;
            }
            set
            {
                _iCJC_Unit_01.Value = value;
                _iCJC_Unit_01.Status = HValueStatus.Good;
            }
        }

        /// <summary>
        /// Same local-only setter and lazy read for CJC 2.
        /// </summary>
        public override byte CJCUnit02
        {
            get
            {
                if (!_iCJC_Unit_02.IsGood)
                {
                    HartError rError = ReadCJCInfo(2);
                    ManagerPropertyHartError("CJCUnit02", rError, false);
                }
                return _iCJC_Unit_02.Value;
            }
            set
            {
                _iCJC_Unit_02.Value = value;
                _iCJC_Unit_02.Status = HValueStatus.Good;
            }
        }

        /// <summary>
        /// Read only when not Good. A write goes through WriteCJCValue, which sends the current
        /// cached unit with the new temperature.
        /// </summary>
        public override float CJCFixedValue01
        {
            get
            {
                if (!_iCJC_Fixed_Value_01.IsGood)
                {
                    HartError rError = ReadCJCInfo(1);
                    ManagerPropertyHartError("CJCFixedValue01", rError, false);
                }
                return _iCJC_Fixed_Value_01.Value;
            }
            set
            {
                HartError rError = WriteCJCValue(1, value);
                ManagerPropertyHartError("CJCFixedValue01", rError, true);
            }
        }

        /// <summary>
        /// CJC 2 counterpart, with channel byte 1 in commands 191 and 199.
        /// </summary>
        public override float CJCFixedValue02
        {
            get
            {
                if (!_iCJC_Fixed_Value_02.IsGood)
                {
                    HartError rError = ReadCJCInfo(2);
                    ManagerPropertyHartError("CJCFixedValue02", rError, false);
                }
                return _iCJC_Fixed_Value_02.Value;
            }
            set
            {
                HartError rError = WriteCJCValue(2, value);
                ManagerPropertyHartError("CJCFixedValue02", rError, true);
            }
        }
        #endregion

        #region [command] Read SensorValue / SensorUnit from Sensor1/2
        /// <summary>
        /// Marks both sensors' value and unit NotGood, then sends command 33. The reply is decoded
        /// by Command33_ParseData.
        /// </summary>
        private HartError ReadSensorsValueAndUnit()
        {
            _iSensor_Value_01.Status = HValueStatus.NotGood;
            _iSensor_Unit_01.Status = HValueStatus.NotGood;
            _iSensor_Value_02.Status = HValueStatus.NotGood;
            _iSensor_Unit_02.Status = HValueStatus.NotGood;

            int iCommand = 33;

            byte byLength = 4;
            byte[] byData = new byte[byLength];
            // The four-byte request is all zero except index 1, which is set to 1.
            byData[1] = 1;
            
            HartError rErr = SendCommand((byte)iCommand, byData);
            return rErr;
        }

        #endregion

        #region [command] Read/Write Sensor/Wire from Sensor1/2
        /// <summary>
        /// Maps API sensor 1 or 2 to channel byte 0 or 1, and invalidates that channel's type and
        /// wiring before sending command 190 with the single channel byte.
        /// </summary>
        private HartError ReadSensorTypeAndWires(int sensorNo)
        {
            byte byData = 0x00;
            if (sensorNo == 1)
            {
                byData = 0x00;
                _iSensor_Type_01.Status = HValueStatus.NotGood;
                _iWire_01.Status = HValueStatus.NotGood;
            }
            else if (sensorNo == 2)
            {
                byData = 0x01;
                _iSensor_Type_02.Status = HValueStatus.NotGood;
                _iWire_02.Status = HValueStatus.NotGood;
            }
            else
            {
                // Any other sensorNo still sends a request, with byte 0xFA, but leaves both
                // channels' caches untouched.
                byData = 0xFA;
            }
            int iCommand = 190;
            byte byLength = 1;
            byte[] byData1 = new byte[byLength];
            byData1[0] = byData;
            HartError rErr = SendCommand((byte)iCommand, byData1);
            return rErr;
        }

        /// <summary>
        /// Uses the same channel mapping and invalidation as ReadSensorTypeAndWires. The three-byte
        /// request is channel, type, wire; for sensor 2, type 0x0C and 3 wires it is 01 0C 03. Both
        /// fields stay NotGood until Command195_ParseData handles the reply.
        /// </summary>
        private HartError WriteSensorTypeAndWires(int sensorNo, byte type, byte wire)
        {
            byte byData = 0x00;
            if (sensorNo == 1)
            {
                byData = 0x00;
                _iSensor_Type_01.Status = HValueStatus.NotGood;
                _iWire_01.Status = HValueStatus.NotGood;
            }
            else if (sensorNo == 2)
            {
                byData = 0x01;
                _iSensor_Type_02.Status = HValueStatus.NotGood;
                _iWire_02.Status = HValueStatus.NotGood;
            }
            else
            {
                byData = 0xFA;
            }
            int iCommand = 195;
            byte byLength = 3;
            byte[] byData1 = new byte[byLength];
            byData1[0] = byData;
            byData1[1] = type;
            byData1[2] = wire;

            HartError rErr = SendCommand((byte)iCommand, byData1);
            return rErr;
        }

        #endregion

        #region [command] Read Sensor1/2 Info (Value Unit / LowerLimit / UpperLimit / MinSpan / Damping)
        /// <summary>
        /// Invalidates the channel's unit, limits, span and damping, then sends command 54 with a
        /// one-byte request holding the channel byte. A sensorNo other than 1 or 2 sends nothing
        /// and reports NoError.
        /// </summary>
        private HartError ReadSensorInfo(int sensorNo)
        {
            if (sensorNo == 1)
            {
                _iSensor_Unit_01.Status = HValueStatus.NotGood;
                _iSensor_SN_01.Status = HValueStatus.NotGood;
                _iSensor_Lower_Limit_01.Status = HValueStatus.NotGood;
                _iSensor_Upper_Limit_01.Status = HValueStatus.NotGood;
                _iSensor_Min_Span_01.Status = HValueStatus.NotGood;
                _iSensor_Damping_01.Status = HValueStatus.NotGood;

                int iCommand = 54;

                byte byLength = 1;
                // The new array is zero-filled, so sensor 1's channel byte 0 needs no assignment.
                byte[] byData = new byte[byLength];

                return SendCommand((byte)iCommand, byData);
            }
            else if (sensorNo == 2)
            {
                _iSensor_Unit_02.Status = HValueStatus.NotGood;
                _iSensor_SN_02.Status = HValueStatus.NotGood;
                _iSensor_Lower_Limit_02.Status = HValueStatus.NotGood;
                _iSensor_Upper_Limit_02.Status = HValueStatus.NotGood;
                _iSensor_Min_Span_02.Status = HValueStatus.NotGood;
                _iSensor_Damping_02.Status = HValueStatus.NotGood;

                int iCommand = 54;

                byte byLength = 1;
                byte[] byData = new byte[byLength];
                // Channel byte 1 selects sensor 2 in the request and, through Data[0], in the
                // reply.
                byData[0] = 1;

                return SendCommand((byte)iCommand, byData);
            }
            else 
                return HartError.NoError;
        }

        #endregion

        #region [command] Read/Write SensorX 2WireOffset Info
        /// <summary>
        /// Sends command 202 for one channel. The offset, bias and both units are marked NotGood
        /// first, so only the reply restores them. An unknown sensorNo sends nothing and returns
        /// NoError.
        /// </summary>
        private HartError ReadSensor2WireOffset(int sensorNo)
        {
            if (sensorNo == 1)
            {
                byte byData = 0x00;
                _iSensor_2Wire_Offset_01.Status = HValueStatus.NotGood;
                _iSensor_Bias_01.Status = HValueStatus.NotGood;
                _iSensor_Input_Unit_01.Status = HValueStatus.NotGood;
                _iSensor_Output_Unit_01.Status = HValueStatus.NotGood;

                int iCommand = 202;
                byte byLength = 1;
                byte[] byData1 = new byte[byLength];
                byData1[0] = byData;

                return SendCommand((byte)iCommand, byData1);
            }
            else if (sensorNo == 2)
            {
                byte byData = 0x01;
                _iSensor_2Wire_Offset_02.Status = HValueStatus.NotGood;
                _iSensor_Bias_02.Status = HValueStatus.NotGood;
                _iSensor_Input_Unit_02.Status = HValueStatus.NotGood;
                _iSensor_Output_Unit_02.Status = HValueStatus.NotGood;

                int iCommand = 202;
                byte byLength = 1;
                byte[] byData1 = new byte[byLength];
                byData1[0] = byData;

                return SendCommand((byte)iCommand, byData1);
            }
            else 
                return HartError.NoError;
        }

        /// <summary>
        /// Command 203 needs the bias and both unit codes along with the offset. When any of them
        /// is not Good, the method first reads them with command 202, then resends them unchanged.
        /// Any error from that read is reported under the Sensor2WireOffset property name but does
        /// not stop the write, which then uses whatever values are cached.
        /// </summary>
        private HartError WriteSensor2WireOffset(int sensorNo, float value)
        {
            if (sensorNo == 1)
            {
                if (!_iSensor_Bias_01.IsGood
                    || !_iSensor_Input_Unit_01.IsGood
                    || !_iSensor_Output_Unit_01.IsGood
                    )
                {
                    HartError tmpError = ReadSensor2WireOffset(1);
                    ManagerPropertyHartError("Sensor2WireOffset01", tmpError, false);
                }

                // BitConverter produces host byte order; reversing it puts the float's most
                // significant byte first on a little-endian host. For example, 1.0f becomes 00 00
                // 80 3F and then 3F 80 00 00.
                byte[] valueBytes = BitConverter.GetBytes(value);
                Array.Reverse(valueBytes);
                byte[] bias_01 = BitConverter.GetBytes(_iSensor_Bias_01.Value);
                Array.Reverse(bias_01);
                // Request layout: channel byte, offset (4 bytes), bias (4 bytes), input unit,
                // output unit — eleven bytes in all, the same positions Command203_ParseData reads
                // back.
                List<byte> sendData = new List<byte>();
                sendData.Add(0x00);
                sendData.AddRange(valueBytes);
                sendData.AddRange(bias_01);
                sendData.Add(_iSensor_Input_Unit_01.Value);
                sendData.Add(_iSensor_Output_Unit_01.Value);
                // Invalidated only after the payload is built, since building it reads these
                // caches. The command 203 reply refreshes all four.
                _iSensor_2Wire_Offset_01.Status = HValueStatus.NotGood;
                _iSensor_Bias_01.Status = HValueStatus.NotGood;
                _iSensor_Input_Unit_01.Status = HValueStatus.NotGood;
                _iSensor_Output_Unit_01.Status = HValueStatus.NotGood;
                return SendCommand((byte)203, sendData.ToArray());
            }
            else if (sensorNo == 2)
            {
                // Channel 2 mirror of the branch above: it reads with command 202 for sensor 2 if
                // needed and sends channel byte 1.
                if (!_iSensor_Bias_02.IsGood
                    || !_iSensor_Input_Unit_02.IsGood
                    || !_iSensor_Output_Unit_02.IsGood
                    )
                {
                    HartError tmpError = ReadSensor2WireOffset(2);
                    ManagerPropertyHartError("Sensor2WireOffset02", tmpError, false);
                }
                byte[] valueBytes = BitConverter.GetBytes(value);
                Array.Reverse(valueBytes);
                byte[] bias_01 = BitConverter.GetBytes(_iSensor_Bias_02.Value);
                Array.Reverse(bias_01);
                List<byte> sendData = new List<byte>();
                sendData.Add(0x01);
                sendData.AddRange(valueBytes);
                sendData.AddRange(bias_01);
                sendData.Add(_iSensor_Input_Unit_02.Value);
                sendData.Add(_iSensor_Output_Unit_02.Value);


                _iSensor_2Wire_Offset_02.Status = HValueStatus.NotGood;
                _iSensor_Bias_02.Status = HValueStatus.NotGood;
                _iSensor_Input_Unit_02.Status = HValueStatus.NotGood;
                _iSensor_Output_Unit_02.Status = HValueStatus.NotGood;
                return SendCommand((byte)203, sendData.ToArray());
            }
            else
                return HartError.NoError;
        }

        #endregion

        #region [command] ReadCJCInfo / WriteCJCType / WriteCJCValue

        /// <summary>
        /// Invalidates the chosen CJC's type, fixed value and unit, then sends command 191 with a
        /// one-byte request: 0 for CJC 1, 1 for CJC 2. Any other number sends nothing and returns
        /// NoError.
        /// </summary>
        private HartError ReadCJCInfo(int sensorNo)
        {
            if (sensorNo == 1)
            {
                _iCJC_Type_01.Status = HValueStatus.NotGood;
                _iCJC_Fixed_Value_01.Status = HValueStatus.NotGood;
                _iCJC_Unit_01.Status = HValueStatus.NotGood;
                int iCommand = 191;
                byte byLength = 1;
                byte[] byData = new byte[byLength];

                return SendCommand((byte)iCommand, byData);
            }
            else if (sensorNo == 2)
            {
                _iCJC_Type_02.Status = HValueStatus.NotGood;
                _iCJC_Fixed_Value_02.Status = HValueStatus.NotGood;
                _iCJC_Unit_02.Status = HValueStatus.NotGood;
                int iCommand = 191;
                byte byLength = 1;
                byte[] byData = new byte[byLength];
                byData[0] = 1;

                return SendCommand((byte)iCommand, byData);
            }
            else 
                return HartError.NoError;
        }

        /// <summary>
        /// Sends command 198 with the channel byte and the new type. Only the type is invalidated,
        /// so the cached unit and fixed value stay usable.
        /// </summary>
        private HartError WriteCJCType(int sensorNo, byte value)
        {
            if (sensorNo == 1)
            {
                _iCJC_Type_01.Status = HValueStatus.NotGood;

                int iCommand = 198;

                byte byLength = 2;
                // For CJC 1, index 0 stays at its default zero as the channel byte.
                byte[] byData = new byte[byLength];
                byData[1] = value;
                HartError tmpErr = SendCommand((byte)iCommand, byData);
                return tmpErr;
            }
            else if (sensorNo == 2)
            {
                _iCJC_Type_02.Status = HValueStatus.NotGood;

                int iCommand = 198;
                byte byLength = 2;
                byte[] byData = new byte[byLength];
                byData[0] = 1;
                byData[1] = value;
                HartError tmpErr = SendCommand((byte)iCommand, byData);
                return tmpErr;
            }
            else
                return HartError.NoError;
        }

        /// <summary>
        /// Sends command 199 with the channel byte, the unit and the temperature, six bytes in all.
        /// The temperature uses the same reversed byte order as the offset write.
        /// </summary>
        private HartError WriteCJCValue(int sensorNo, float value)
        {
            byte unit = 0xFC;
            if (sensorNo == 1)
            {
                // Must run before the NotGood assignments below: the getter returns the cached
                // unit only while it is Good, and otherwise sends command 191. That read also
                // invalidates the type and the fixed value.
                unit = CJCUnit01;
                _iCJC_Unit_01.Status = HValueStatus.NotGood;
                _iCJC_Fixed_Value_01.Status = HValueStatus.NotGood;
                byte[] valueBytes = BitConverter.GetBytes(value);
                Array.Reverse(valueBytes);
                List<byte> byData = new List<byte>();
                byData.Add(0x00);
                byData.Add(unit);
                byData.AddRange(valueBytes);

                return SendCommand(199, byData.ToArray());
            }
            else if (sensorNo == 2)
            {
                // Same ordering for CJC 2: the unit is read through CJCUnit02 before it is
                // invalidated.
                unit = CJCUnit02;
                _iCJC_Unit_02.Status = HValueStatus.NotGood;
                _iCJC_Fixed_Value_02.Status = HValueStatus.NotGood;
                byte[] valueBytes = BitConverter.GetBytes(value);
                Array.Reverse(valueBytes);
                List<byte> byData = new List<byte>();
                byData.Add(0x01);
                byData.Add(unit);
                byData.AddRange(valueBytes);

                return SendCommand(199, byData.ToArray());
            }
            else
                return HartError.NoError;
        }

        #endregion 

        /// <summary>
        ///     Get SensorClass type by sensor 
        /// </summary>
        /// <param name="sensorType"></param>
        /// <returns></returns>
        protected SensorClass GetSensorClass(byte sensorType)
        {
            // Codes absent from supportSensors are Unknow before any range test runs.
            if (!supportSensors.ContainsKey(sensorType))
                return SensorClass.Unknow;

            // 0x01 and 0x02 are Resistance, and 0x81 and 0x82 are Volts. 0x83 to 0x86 and 0x88 to
            // 0x8F are Voltage. For example, 0x8E gives Voltage, while 0x87 is not in the table
            // and gives Unknow.
            if (sensorType == 0x01 || sensorType == 0x02)
            {
                return SensorClass.Resistance;
            }
            else if (sensorType == 0x81 || sensorType == 0x82)
            {
                return SensorClass.Volts;
            }
            else if ((sensorType >= 0x83 && sensorType <= 0x86) || (sensorType >= 0x88 && sensorType <= 0x8F))
            {
                return SensorClass.Voltage;
            }
            else if (
                (sensorType >= 0x0B && sensorType <= 0x0F)
                || sensorType == 0x15
                || sensorType == 0x16
                || sensorType == 0x1F
                || sensorType == 0x20
                || sensorType == 0x21
                || sensorType == 0x23
                || (sensorType >= 0x47 && sensorType <= 0x4A)
                || (sensorType == 0x51 || sensorType == 0x52)
                || sensorType == 0x64
                || sensorType == 0x67
                || sensorType == 0x6A
                || sensorType == 0x03
                )
            {
                return SensorClass.Temperature;
            }
            else if (sensorType == 0xFB)
            {
                return SensorClass.Unknow;
            }

            return SensorClass.Unknow;
        }

        #region [device function] GetSensorName / SensorNames / GetWiresNames / Get2WireName
        /// <summary>
        /// sensorNo plays no part here; both channels share one table, and only codes not in it
        /// reach the base implementation.
        /// </summary>
        public override string GetSensorName(int sensorNo, byte value)
        {
            if (supportSensors.ContainsKey(value))
                return supportSensors[value];
            else 
                return base.GetSensorName(sensorNo, value);
        }

        /// <summary>
        /// Returns the shared field itself for either channel. A caller that modifies it changes
        /// the table that GetSensorClass and GetSensorName use.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            return supportSensors;
        }

        /// <summary>
        /// Looks up sensor 1's table for any channel. That table holds every sensor 2 code as well,
        /// so names for both channels resolve here.
        /// </summary>
        public override string GetWiresName(byte value)
        {
            if (supportWires1.ContainsKey(value))
            {
                return supportWires1[value];
            }
            else
            {
                return base.GetWiresName(value);
            }
        }

        public override Dictionary<byte, string> GetWiresNames()
        {
            return supportWires1;
        }

        /// <summary>
        /// Returns the field itself, not a copy, so changes by the caller persist.
        /// </summary>
        public override Dictionary<byte, string> GetSensor02WiresNames()
        {
            return supportWires2;
        }

        /// <summary>
        /// Builds a new one-entry dictionary holding only the 2-wire name. The lookup of key 0x02
        /// depends on the constructor having added it; otherwise it would throw
        /// KeyNotFoundException.
        /// </summary>
        public override Dictionary<byte, string> Get2WireName()
        {
            Dictionary<byte, string> tmpDic = new Dictionary<byte, string>();
            tmpDic.Add(0x02, supportWires1[0x02]);
            return tmpDic;
        }
        #endregion

        #region [device function] CJC name related function
        /// <summary>
        ///     get SensorCJCType string
        /// </summary>
        /// <param name="sensorNo"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override string GetCJCTypeName(int sensorNo, byte value)
        {
            // Each channel has its own table. Unknown codes go to the base implementation with the
            // channel number, and a channel other than 1 or 2 yields an empty string.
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
            else if (sensorNo == 2)
            {
                if (supportCJCTypes02.ContainsKey(value))
                {
                    return supportCJCTypes02[value];
                }
                else
                {
                    return base.GetCJCTypeName(2, value);
                }
            }
            else
                return string.Empty;
        }

        /// <summary>
        ///     Get SensorCJCTypes dictionary
        /// </summary>
        /// <param name="sensorNo"></param>
        /// <returns></returns>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            // Sensor 1 always gets the three-entry table, regardless of any cached state.
            if (sensorNo == 1)
            {
                return supportCJCTypes01;
            }
            else if (sensorNo == 2)
            {
                #region [device property] iSensor_Output_Unit_01, iCJC_Type_01
                // Sensor 2's choices depend on sensor 1's cached state, and only when sensor 1's
                // output unit and CJC type are both Good. The CJC type's value itself is not
                // examined.
                if (iSensor_Output_Unit_01.IsGood
                    && iCJC_Type_01.IsGood
                    )
                {
                    // && binds tighter than ||, so a Voltage class for sensor 1 is enough on its
                    // own, while a Temperature class also needs an output unit from 32 to 35. With
                    // unit 33 and type 0x0C the four-entry table is returned; with unit 40 and
                    // 0x0C it falls back; with type 0x89 it is returned for any Good unit.
                    if ((iSensor_Output_Unit_01.Value >= 32
                        && iSensor_Output_Unit_01.Value <= 35
                        && SensorClassType01 == SensorClass.Temperature)
                        || SensorClassType01 == SensorClass.Voltage
                        )
                    {
                        return supportCJCTypes02;
                    }
                }
                // When any condition fails, including caches that are not Good, sensor 2 gets the
                // same three-entry table as sensor 1.
                return supportCJCTypes01;
                #endregion
            }
            else
                return new Dictionary<byte, string>();
        }
        #endregion
    }
}
