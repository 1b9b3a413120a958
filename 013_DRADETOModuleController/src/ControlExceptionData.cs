namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 控制板故障数据: the four fault bytes of a live data reply.
    /// Byte 0: bit0 storage, bit1 environment temperature, bit2 PCB temperature, bit3 over
    /// temperature, bit4 external reference, bit5 internal RTD, bit6 difference thermocouple, bit7 fan.
    /// Byte 1: bit0 AC voltage, bit1 DC voltage error, bit2 DC voltage abnormal, bit3 H-bridge.
    /// Bytes 2 and 3 carry the H-bridge details the diagnosis decodes.
    /// </summary>
    public class ControlExceptionData
    {
        private readonly byte[] code;

        public ControlExceptionData(byte[] code)
        {
            this.code = code;
        }

        public bool IsStorageError { get { return Bit(0, 0); } }
        public bool IsEnvironmentTemperatureError { get { return Bit(0, 1); } }
        public bool IsPCBTemperatureError { get { return Bit(0, 2); } }
        public bool IsOverTemperature { get { return Bit(0, 3); } }
        public bool IsExtRefTemError { get { return Bit(0, 4); } }
        public bool IsRTDError { get { return Bit(0, 5); } }
        public bool IsDiffKThermocoupleError { get { return Bit(0, 6); } }
        public bool IsFanError { get { return Bit(0, 7); } }
        public bool IsACVoltageError { get { return Bit(1, 0); } }
        public bool IsDCVoltageError { get { return Bit(1, 1); } }
        public bool IsDCVoltageAbnormal { get { return Bit(1, 2); } }
        public bool IsInnerHBridgeError { get { return Bit(1, 3); } }

        /// <summary>
        /// The four fault bytes.
        /// </summary>
        public byte[] GetCode()
        {
            return (byte[])code.Clone();
        }

        /// <summary>
        /// The fault bytes as hex, for the live data log.
        /// </summary>
        public override string ToString()
        {
            return System.BitConverter.ToString(code).Replace("-", string.Empty);
        }

        private bool Bit(int index, int bit)
        {
            return (code[index] & (1 << bit)) != 0;
        }
    }
}
