/*
 * Adapts a single-sensor HART temperature transmitter to the generic device base. It registers
 * reply parsers for device-specific commands 130, 131, 133, 136, 137 and 138, and exposes sensor
 * type, linearization mode, CJC type, wire count and trim operations as properties. Requests go
 * out through SendCommand, and the registered parser copies reply bytes into the cached
 * HValueStatus fields and marks them Good. Before sending, the helpers mark the affected caches
 * Bad, so a failed exchange leaves them Bad and later accessors read again. Sensor type,
 * linearization mode and CJC type always travel together in command 137.
 */
using System.Collections.Generic;

using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HART.Common;


namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0017_09_02 : HartTemperatureTransmitterDevice
    {
        #region Attributes
        /// <summary>
        /// Linearization mode byte, sent as the second byte of command 137. It is cached because
        /// every 137 write must resend it along with the other two configuration bytes.
        /// </summary>
        protected HValueStatus<byte> _iLinear_Mode = new HValueStatus<byte>();
        /// <summary>
        /// Maps sensor type codes to display names. It also gates GetSensorClass, so any code
        /// missing here, such as 8, is classified as None.
        /// </summary>
        protected Dictionary<byte, string> d;
        private Dictionary<byte, string> supportWires1;
        /// <summary>
        /// Maps CJC codes to names, although GetCJCTypeNames offers only code 0.
        /// </summary>
        private Dictionary<byte, string> supportCJCTypes01;
        #endregion

        #region Constructors
        public VDD_0017_09_02(DRADETO.FieldBus.HART.Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            d = new Dictionary<byte, string>()
            {
                { 0,"MV"    },
                { 1,"T/C E" },
                { 2,"T/C J" },
                { 3,"T/C K" },
                { 4,"T/C N" },
                { 5,"T/C T" },
                { 6,"T/C S" },
                { 7,"T/C R" },
                { 9,"JPT100"},
                { 10,"PT100D"},
                { 11,"PT200"},
                { 12,"OHM"},
                { 13,"PT1000"}

            };
            supportWires1 = new Dictionary<byte, string>(){
                {0,"3Wire"},
                {1,"4Wire"}
            };
            supportCJCTypes01 = new Dictionary<byte, string>(){
                {0,"Int"},
                {1,"Ext"}
            };

            // Replies to these command numbers are routed to the matching parser. Replies to 130,
            // 131 and 133 are accepted without touching any cached state.
            TemperatureSensorsCommandParsers[136] = new CommandParserHandler(Command136_ParseData);
            TemperatureSensorsCommandParsers[137] = new CommandParserHandler(Command137_ParseData);
            TemperatureSensorsCommandParsers[138] = new CommandParserHandler(Command138_ParseData);
            TemperatureSensorsCommandParsers[130] = new CommandParserHandler(Command130_ParseData);
            TemperatureSensorsCommandParsers[131] = new CommandParserHandler(Command131_ParseData);
            TemperatureSensorsCommandParsers[133] = new CommandParserHandler(Command133_ParseData);
        }
        #endregion

        #region CommandParsers
        /// <summary>
        /// Reply layout for read 136: byte 0 is the sensor type, byte 1 the linearization mode and
        /// byte 2 the CJC type. An empty payload leaves the caches as the sender left them (Bad)
        /// but still reports NoError.
        /// </summary>
        private HartError Command136_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Type_01.Value = rcvFrame.Data[0];
                _iSensor_Type_01.Status = HValueStatus.Good;
                _iLinear_Mode.Value = rcvFrame.Data[1];
                _iLinear_Mode.Status = HValueStatus.Good;
                _iCJC_Type_01.Value = rcvFrame.Data[2];
                _iCJC_Type_01.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }

        /// <summary>
        /// The write reply is parsed with the same three-byte layout as 136, so a parsed 137 reply
        /// refreshes all three caches from what the device returns.
        /// </summary>
        private HartError Command137_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iSensor_Type_01.Value = rcvFrame.Data[0];
                _iSensor_Type_01.Status = HValueStatus.Good;
                _iLinear_Mode.Value = rcvFrame.Data[1];
                _iLinear_Mode.Status = HValueStatus.Good;
                _iCJC_Type_01.Value = rcvFrame.Data[2];
                _iCJC_Type_01.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }
        /// <summary>
        /// The wire code is taken from byte 3 of the reply; bytes 0 to 2 are not read here.
        /// </summary>
        private HartError Command138_ParseData(HartFrame rcvFrame)
        {
            if (rcvFrame.DataCount > 0)
            {
                _iWire_01.Value = rcvFrame.Data[3];
                _iWire_01.Status = HValueStatus.Good;
            }

            return HartError.NoError;
        }
        private HartError Command130_ParseData(HartFrame rcvFrame)
        {

            return HartError.NoError;
        }
        private HartError Command131_ParseData(HartFrame rcvFrame)
        {

            return HartError.NoError;
        }
        private HartError Command133_ParseData(HartFrame rcvFrame)
        {

            return HartError.NoError;
        }
        #endregion
        public override TrimInfoMode DeviceTrimInfoMode
        {
            get
            {
                return TrimInfoMode.Default;
            }


        }
        /// <summary>
        /// Only one sensor is handled, so the second sensor is always reported as disabled.
        /// </summary>
        public override bool IsSecondSensorEnable
        {
            get
            {
                return false;
            }
        }
        #region Common Properties & Methods
        /// <summary>
        /// Reads the primary variable through the base reader. Any error is passed to
        /// ManagerPropertyHartError, and the out value is returned either way.
        /// </summary>
        public override float SensorValue01
        {
            get
            {
                float val;
                HartError error = ReadPV(true, out val);
                ManagerPropertyHartError("SensorValue01", error, false);
                return val;
            }
        }

        public override byte SensorUnit01
        {
            get
            {
                byte unit;
                HartError error = ReadPVUnitCode(false, out unit);
                ManagerPropertyHartError("SensorUnit01", error, false);
                return unit;
            }
            set
            {
                HartError error = WritePVUnit(value);
                ManagerPropertyHartError("SensorUnit01", error, true);
            }
        }

        /// <summary>
        /// Every get sends command 136 instead of using the cache. A set writes the type and then
        /// lets CheckPVUnit follow up with a unit write for types 0 and 12.
        /// </summary>
        public override byte SensorType01
        {
            get
            {
                HartError error = ReadSensorTypeAndCJCType();
                ManagerPropertyHartError("SensorType01", error, false);
                return _iSensor_Type_01.Value; ;
            }
            set
            {
                HartError error = WriteSensorType(value);
                ManagerPropertyHartError("SensorType01", error, true);
                CheckPVUnit(value);
            }
        }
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
        #endregion

        #region HartV7TemperatureTransmitterDevice
        /// <summary>
        /// Derived only from the cached type and sends no command, so it stays None until some read
        /// or write has made the cache Good.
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
                    return SensorClass.None;
                }
            }
            protected set { ; }
        }
        /// <summary>
        /// Reads lazily: command 138 is sent only while the cached wire code is not Good. After one
        /// parsed reply, the cached value is reused.
        /// </summary>
        public override byte Wires01
        {
            get
            {
                if (!_iWire_01.IsGood)
                {
                    HartError error = ReadSensorWires();
                    ManagerPropertyHartError("Wires01", error, false);
                }
                return _iWire_01.Value;
            }
        }

        /// <summary>
        /// True only when both caches are Good, the sensor class is Thermocouple and the wire code
        /// is 2. No command is sent.
        /// </summary>
        public override bool IsCJCFixedValueEnable01
        {
            get
            {
                if (iSensor_Type_01.Status == HValueStatus.Good && iWire_01.Status == HValueStatus.Good)
                {
                    return SensorClassType01 == SensorClass.Thermocouple && iWire_01.Value == 2;
                }
                else
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Like SensorType01, every get sends 136 again, which also refreshes the sensor type and
        /// linearization mode caches.
        /// </summary>
        public override byte CJCType01
        {
            get
            {
                HartError error = ReadSensorTypeAndCJCType();
                ManagerPropertyHartError("CJCType01", error, false);
                return _iCJC_Type_01.Value;
            }
            set
            {
                HartError error = WriteCJCType(value);
                ManagerPropertyHartError("CJCType01", error, true);
            }
        }

        /// <summary>
        /// The assigned value is not used; the setter only issues command 131. The upper trim
        /// setter below likewise issues 130.
        /// </summary>
        public override float SensorLowerTrimPoint01
        {

            set
            {
                HartError error = WriteLowerTrimValue();
                ManagerPropertyHartError("SensorLowerTrimPoint01", error, true);
            }
        }
        public override float SensorUpperTrimPoint01
        {

            set
            {
                HartError error = WriteUpperTrimValue();
                ManagerPropertyHartError("SensorUpperTrimPoint01", error, true);
            }
        }

        /// <summary>
        /// The assigned value is not used; command 133 is sent to restore the sensor trim.
        /// </summary>
        public override byte SensorTrimRestore01
        {
            set
            {
                HartError error =  ResetSensorTrim();
                ManagerPropertyHartError("SensorTrimRestore01", error, true);
            }
        }

        /// <summary>
        /// Both caches are set Bad first, so they become Good again only if the 136 reply is
        /// parsed.
        /// </summary>
        private HartError ReadSensorTypeAndCJCType()
        {
            //初始化状态
            _iSensor_Type_01.Status = HValueStatus.Bad;
            _iCJC_Type_01.Status = HValueStatus.Bad;

            return SendCommand(136);
        }

        /// <summary>
        /// Command 137 must carry the linearization mode and CJC type alongside the new type, so if
        /// either is not Good they are read with 136 first. Without that read, the write would send
        /// whatever bytes the caches hold. For example, with the caches Bad and type 3 requested,
        /// 136 is sent, then 137 with {3, mode, cjc}.
        /// </summary>
        private HartError WriteSensorType(byte type)
        {

            if (!_iLinear_Mode.IsGood || !_iCJC_Type_01.IsGood)
            {
                HartError err = ReadSensorTypeAndCJCType();
                ManagerPropertyHartError("SensorType01", err, false);
            }

            //初始化状态
            _iSensor_Type_01.Status = HValueStatus.Bad;
            _iLinear_Mode.Status = HValueStatus.Bad;
            _iCJC_Type_01.Status = HValueStatus.Bad;

            return SendCommand(137, new byte[3] { type, _iLinear_Mode.Value, _iCJC_Type_01.Value });
        }

        /// <summary>
        /// Sets the wire cache Bad, then sends 138 through the base class, so Wires01 reads again
        /// if the reply is not parsed.
        /// </summary>
        private HartError ReadSensorWires()
        {
            //初始化线数
            _iWire_01.Status = HValueStatus.Bad;

            return base.SendCommand(138);
        }

        /// <summary>
        /// Changing the unit also changes the linearization mode. The current sensor type (read
        /// through SensorType01 if not cached) is rewritten through 137 with the new mode, then
        /// after a 500 ms pause the base class writes the unit. For example, unit 32 gives mode 0
        /// and unit 40 gives mode 1.
        /// </summary>
        public override HartError WritePVUnit(byte pvUnitCode)
        {
            byte oldType = 0;
            if (!_iSensor_Type_01.IsGood)
            {
                oldType = SensorType01;
            }
            else
            {
                oldType = _iSensor_Type_01.Value;
            }
            _iLinear_Mode.Value = GetLinearMode(pvUnitCode);
            _iLinear_Mode.Status = HValueStatus.Good;
            HartError error = WriteSensorType(oldType);
            ManagerPropertyHartError("SensorType01", error, true);
            System.Threading.Thread.Sleep(500);
            return base.WritePVUnit(pvUnitCode);
        }

        /// <summary>
        /// Codes up to 35 map to mode 0 and all higher codes to 1; for example, 35 gives 0 and 36
        /// gives 1.
        /// </summary>
        public byte GetLinearMode(byte unitCode)
        {
            if (unitCode <= 35)
                return 0;
            else
                return 1;

        }
        /// <summary>
        /// Starts from the cached unit and changes it only for type 0 (to 36) and type 12 (to 37);
        /// every other type keeps the current unit. A change goes through SensorUnit01, which
        /// triggers another 137 write and the base unit write. For example, type 12 with a cached
        /// unit of 32 is written as 37.
        /// </summary>
        public void CheckPVUnit(byte sensorType)
        {

            byte pv = _iSensor_Unit_01.Value;
            if(sensorType <= 8)
            {
                if(sensorType == 0)
                {
                    pv = 36;
                }
            }else if(sensorType <= 13)
            {
                if(sensorType == 12)
                {
                    pv = 37;
                }
            }
            if (pv != _iSensor_Unit_01.Value)
            {
                SensorUnit01 = pv;
            }
           
        }
        /// <summary>
        /// Mirrors WriteSensorType: it reads 136 first if the mode or type is not Good, then sends
        /// 137 with the cached type and mode plus the new CJC code. The linearization cache is not
        /// set Bad here.
        /// </summary>
        private HartError WriteCJCType(byte cjcType)
        {
            if (!_iLinear_Mode.IsGood || !_iSensor_Type_01.IsGood)
            {
                HartError err = ReadSensorTypeAndCJCType();
                ManagerPropertyHartError("SensorType01", err, false);
            }

            //初始化状态
            _iSensor_Type_01.Status = HValueStatus.Bad;
            _iCJC_Type_01.Status = HValueStatus.Bad;

            return SendCommand(137, new byte[3] { _iSensor_Type_01.Value, _iLinear_Mode.Value, cjcType });
        }

        private HartError WriteLowerTrimValue()
        {

            return SendCommand(131);
        }
        private HartError WriteUpperTrimValue()
        {

            return SendCommand(130);
        }

        private HartError ResetSensorTrim()
        {

            return SendCommand(133);
        }

        /// <summary>
        /// Uses the base class only to fill lrv and urv, then replaces trimInfo with two strings
        /// formatted in the current culture, upper value first. It returns true whatever the base
        /// call returned.
        /// </summary>
        public override bool GetTrimInfo(int sensorNo, out string[] trimInfo, out float lrv, out float urv)
        {
            bool flag = true;
            base.GetTrimInfo(sensorNo,out trimInfo,out lrv,out urv);
            trimInfo =new string[]{urv.ToString(),lrv.ToString()};
            return flag;
        }
        #endregion

        #region Sensor Properties & Methods
        /// <summary>
        /// Codes absent from d fall through to None. For example, 3 gives Thermocouple, 13 gives
        /// RTD, and 8 gives None because d has no entry for 8.
        /// </summary>
        protected SensorClass GetSensorClass(byte sensorType)
        {
            if (!d.ContainsKey(sensorType))
            {
            }
            else
            {
                if (sensorType == 12)
                {
                    return SensorClass.Direct;
                }
                else if (sensorType == 0)
                {
                    return SensorClass.MV;
                }
                else if (sensorType >= 1 && sensorType <= 8)
                {
                    return SensorClass.Thermocouple;
                }
                else if ((sensorType >= 9 && sensorType <= 11) || sensorType == 13)
                {
                    return SensorClass.RTD;
                }
                else if (sensorType == 251)
                {
                    return SensorClass.None;
                }
            }
            return SensorClass.None;
        }
        #endregion



        /// <summary>
        /// Names from d take precedence; any other code goes to the base lookup.
        /// </summary>
        public override string GetSensorName(int sensorNo, byte value)
        {
            if (d.ContainsKey(value))
                return d[value];
            else

                return base.GetSensorName(sensorNo, value);
        }


        /// <summary>
        /// Returns the dictionary itself rather than a copy, so a caller that modifies it changes
        /// what GetSensorClass and GetSensorName see.
        /// </summary>
        public override Dictionary<byte, string> GetSensorNames(int sensorNo)
        {
            return d;

        }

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

        /// <summary>
        /// Offers only the wire setting currently cached, or an empty set when the cache is not
        /// Good or holds an unknown code. For example, a cached wire code of 1 gives {1: 4Wire}.
        /// </summary>
        public override Dictionary<byte, string> GetWiresNames()
        {
            if (_iWire_01.IsGood && supportWires1.ContainsKey(_iWire_01.Value))
            {
                Dictionary<byte, string> dic = new Dictionary<byte, string>();
                dic.Add(_iWire_01.Value, supportWires1[_iWire_01.Value]);
                return dic;
            }
            else
                return new Dictionary<byte, string>();
        }

        /// <summary>
        /// A two-wire connection is never offered.
        /// </summary>
        public override Dictionary<byte, string> Get2WireName()
        {
            return new Dictionary<byte, string>();
        }
        /// <summary>
        /// Only sensor 1 has CJC names; any other sensor number yields an empty string.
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
            else
                return string.Empty;
        }

        /// <summary>
        /// Only code 0 is offered, so the list never includes code 1, even though GetCJCTypeName
        /// can name it.
        /// </summary>
        public override Dictionary<byte, string> GetCJCTypeNames(int sensorNo)
        {
            Dictionary<byte, string> dic = new Dictionary<byte, string>();
            dic.Add(0, supportCJCTypes01[0]);
            return dic;

        }
    }
}
