namespace DRADETO.Module.Electric
{
    /// <summary>
    /// 电测板故障标志: the fault bits of the electrical board's status.
    /// Bits: 0 AD7190 no interrupt, 1 AD7190 not online, 2 AD7190 reset, 3 AD7193 no interrupt,
    /// 4 AD7193 not online, 5 AD7193 reset, 6 memory error, 7 calibration data CRC error,
    /// 8 calibration data missing.
    /// </summary>
    public class ElectricityExceptionData
    {
        private readonly ushort bits;

        public ElectricityExceptionData(ushort bits)
        {
            this.bits = bits;
        }

        public bool AD7190NoINT { get { return Bit(0); } }
        public bool AD7190NotOnline { get { return Bit(1); } }
        public bool AD7190Reseted { get { return Bit(2); } }
        public bool AD7193NoINT { get { return Bit(3); } }
        public bool AD7193NotOnline { get { return Bit(4); } }
        public bool AD7193Reseted { get { return Bit(5); } }
        public bool MemeoryError { get { return Bit(6); } }
        public bool CalDataCrcError { get { return Bit(7); } }
        public bool CalDataNotExist { get { return Bit(8); } }

        private bool Bit(int bit)
        {
            return (bits & (1 << bit)) != 0;
        }
    }
}
