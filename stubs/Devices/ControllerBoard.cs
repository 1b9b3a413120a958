// Device stand-in for the temperature controller board (CB): not the real board, a plain
// simulated block reached through a virtual port. It answers the CPPI telegrams the program sends
// to the board (control parameters, range, live data, options, calibration data, FRAM, versions)
// and keeps what it is sent; calibration increments are added to the data it keeps. Its FRAM holds
// the range and, from byte 1800, its identity: the type (the low-temperature dry block unless set),
// serial number and versions. The block temperature moves toward the set point at a fixed rate while
// control is on, settles there and is reported stable; with control off it drifts to the ambient.
// The program sends the external reference's temperature with each live data request: the board
// reports it back and, while the control reference is external, controls the block so that it
// reads the set point. On GlobalDiff it holds the difference temperature at the difference it is
// sent and reports it; the unit under test's probes read the block plus that difference.
// Numbers in data blocks are in the byte order the program's commands send them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SelreFen.Comm.Core;
using SelreFen.Protocols.Cppi;

namespace Devices
{
    /// <summary>
    /// Simulated controller board with a heated and cooled block.
    /// </summary>
    public class ControllerBoard : iVirtualDevice
    {
        // Control status bytes as the board knows them.
        private const byte Measure = 0, Control = 1, SemiAuto = 2, Manual = 3, GlobalDiff = 4, Off = 5;

        /// <summary>
        /// True when the program's telegram numbers are big-endian (its IBitConverter with flag false).
        /// </summary>
        private static readonly bool BigOrder = SelreFen.Conversion.IBitConverter.GetBytes((ushort)1, false)[0] == 0;

        private readonly object sync = new object();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private readonly Dictionary<int, byte[]> kept = new Dictionary<int, byte[]>();
        private readonly byte[] fram = new byte[8192];
        private readonly double ratePerMinute;
        private double lastSeconds;
        private double stableSeconds;

        private byte status = Measure;
        private byte[] controlParams = new byte[] { Measure };
        private double setpoint = 23.0;
        private double slewPerSecond;
        private double temperature;
        private double ambient = 23.0;
        private double output;
        private byte reference;
        private float external = float.NaN;
        private double extOffset;
        private double difference;
        private byte options;
        private byte powerMode;
        private byte[] faults = new byte[4];

        /// <summary>
        /// A block that changes by 10 °C a minute.
        /// </summary>
        public ControllerBoard() : this(10.0)
        {
        }

        /// <summary>
        /// A block that changes by the given degrees Celsius a minute under control.
        /// </summary>
        public ControllerBoard(double ratePerMinute)
        {
            this.ratePerMinute = ratePerMinute;
            temperature = ambient;
            Array.Copy(Big(-30f), 0, fram, 1792, 4);
            Array.Copy(Big(155f), 0, fram, 1796, 4);
            fram[1800] = 1;
            Ascii(1808, "CB-000001");
            Ascii(1824, "1.0");
            Ascii(1840, "2.1.0");
            kept[520] = Floats(0.7f, 30f, 8f, 120f, 10f, 2f);
            kept[506] = PtInfo();
            kept[508] = System.Text.Encoding.ASCII.GetBytes("PT-100-0001");
            kept[510] = Floats(100f);
        }

        /// <summary>
        /// The block temperature (°C) now, for the electrical board's simulated unit under test.
        /// </summary>
        public double BlockTemperature
        {
            get
            {
                lock (sync)
                {
                    Advance();
                    return temperature;
                }
            }
        }

        /// <summary>
        /// The difference temperature (°C) the board holds: the one sent on GlobalDiff, else 0.
        /// </summary>
        public double DifferenceTemperature
        {
            get { lock (sync) return difference; }
        }

        /// <summary>
        /// The controller type the board reports (FRAM byte 1800; 1 is the low-temperature dry block).
        /// </summary>
        public byte Type
        {
            get { lock (sync) return fram[1800]; }
            set { lock (sync) fram[1800] = value; }
        }

        /// <summary>
        /// Sets fault bytes reported in the live data (4 bytes, see the live data layout).
        /// </summary>
        public void SetFaults(params byte[] faultBytes)
        {
            lock (sync)
            {
                faults = new byte[4];
                Array.Copy(faultBytes, faults, Math.Min(4, faultBytes.Length));
            }
        }

        /// <summary>
        /// Answers one request frame.
        /// </summary>
        public byte[] Exchange(byte[] request)
        {
            iCppiTelegram t = CppiFrame.Decode(request);
            if (t == null) return null;
            lock (sync)
            {
                Advance();
                byte[] block;
                bool ok = Handle(t.Command, t.Block, out block);
                if (t.Command == 999) return null;
                iCppiTelegram reply = new iCppiTelegram(t.Address, t.Command, ok ? block : new byte[0]);
                reply.Status = ok ? iCppiTelegram.StatusOk : iCppiTelegram.StatusCError;
                return CppiFrame.Encode(reply);
            }
        }

        private bool Handle(ushort command, byte[] data, out byte[] block)
        {
            block = new byte[0];
            switch (command)
            {
                case 500:
                case 600:
                    if (data.Length < 1) return false;
                    if (data[0] != Measure && data[0] != Off && data.Length < 5) return false;
                    controlParams = (byte[])data.Clone();
                    status = data[0];
                    if (status == Control || status == SemiAuto || status == GlobalDiff) setpoint = Single(data, 1);
                    difference = status == GlobalDiff && data.Length >= 9 ? Single(data, 5) : 0;
                    slewPerSecond = status != Manual && data.Length >= 13 ? Single(data, 9) : 0;
                    if (status == Manual) output = data.Length >= 9 ? Single(data, 5) : 0;
                    stableSeconds = 0;
                    block = new byte[] { status };
                    return true;
                case 501:
                case 601:
                    if (command == 601 && data.Length == 3)
                    {
                        kept[601] = data;
                        return true;
                    }
                    block = controlParams;
                    return true;
                case 502:
                    block = Floats(Single(Reverse(fram, 1792), 0), Single(Reverse(fram, 1796), 0));
                    return true;
                case 503:
                case 603:
                    // The request carries the type, then the external reference's temperature.
                    if (data.Length >= 5) External(Single(data, 1));
                    block = LiveData();
                    return true;
                case 516:
                case 505:
                case 507:
                case 509:
                case 520:
                    kept[command + 1] = data;
                    return true;
                case 517:
                    if (data.Length >= 8)
                    {
                        kept[517] = data;
                        return true;
                    }
                    return Kept(517, Floats(-30f, 155f), out block);
                case 506:
                case 508:
                case 510:
                case 521:
                    return Kept(command, new byte[0], out block);
                case 518:
                    if (data.Length < 1) return false;
                    reference = data[0];
                    return true;
                case 519:
                    if (data.Length < 1 || data[0] > 2) return false;
                    powerMode = data[0];
                    return true;
                case 522:
                    if (data.Length < 1) return false;
                    options = data[0];
                    return true;
                case 523:
                    block = new byte[] { options };
                    return true;
                case 511:
                case 540:
                case 543:
                case 643:
                    // Calibration datagrams: byte 2 is the type ('F' or 'U').
                    if (data.Length < 3) return false;
                    kept[Key(command, data[2])] = data;
                    return true;
                case 541:
                case 545:
                    // Increments are added to the data of their type, which the board keeps.
                    if (data.Length < 6 || data.Length < (command == 545 ? 14 : 10) + data[5] * 8) return false;
                    kept[Key(command, data[2])] = AddIncrements(command, data);
                    return true;
                case 512:
                case 542:
                case 544:
                case 644:
                    if (data.Length < 1) return false;
                    return Kept(Key(command, data[0]), CalibrationDefault(command, data[0]), out block);
                case 550:
                    if (data.Length < 1) return false;
                    foreach (int key in new List<int>(kept.Keys))
                    {
                        if (key >= 100000) kept.Remove(key);
                    }
                    return true;
                case 1001:
                case 1002:
                    if (data.Length < 6) return false;
                    int address = (int)ToUInt(data, 0, 4);
                    int length = (int)ToUInt(data, 4, 2);
                    if (address < 0 || address + length > fram.Length) return false;
                    if (command == 1001)
                    {
                        block = new byte[length];
                        Array.Copy(fram, address, block, 0, length);
                    }
                    else
                    {
                        Array.Copy(data, 6, fram, address, Math.Min(length, data.Length - 6));
                    }
                    return true;
                case 1003:
                    block = System.Text.Encoding.ASCII.GetBytes("BL1.0.0");
                    return true;
                case 999:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Live data block: status, reference, flags (bit0 stable, bit1 set point reached),
        /// 4 fault bytes, then 24 floats (see the program's LiveData.TryParse).
        /// </summary>
        private byte[] LiveData()
        {
            bool controlling = status == Control || status == SemiAuto || status == GlobalDiff;
            bool reached = controlling && Math.Abs(temperature - Target) < 0.05;
            byte flags = (byte)((reached && stableSeconds >= 10 ? 1 : 0) | (reached ? 2 : 0));
            double noise = Math.Sin(clock.Elapsed.TotalSeconds * 0.7) * 0.002;
            double t = temperature + noise;
            double heat = controlling ? Math.Max(-100, Math.Min(100, (setpoint - temperature) * 20)) : (status == Manual ? output * 100 : 0);
            double supply = powerMode == 2 ? 12.0 : powerMode == 1 ? 8.8 : 8.0;
            double r = 100.0 * (1 + 3.9083e-3 * t - 5.775e-7 * t * t);
            List<byte> b = new List<byte>();
            b.Add(status);
            b.Add(reference);
            b.Add(flags);
            b.AddRange(faults);
            b.AddRange(Floats(
                (float)t,                       // internal reference (block) temperature
                (float)(t + 0.01),              // internal reference, user raw
                (float)(difference + noise * 5), // difference temperature
                external,                       // external reference, as the program sent it
                (float)ambient,                 // environment
                1013.25f,                       // barometric pressure
                (float)Math.Max(0, heat),       // low output
                (float)Math.Max(0, heat),       // middle output
                (float)Math.Max(0, heat),       // high output
                controlling ? 60f : 20f,        // fan output
                controlling ? 3000f : 1000f,    // fan speed
                0f,                             // air valve opening
                (float)supply,                  // supply voltage
                (float)(Math.Abs(heat) / 25.0), // supply current
                35f,                            // PCB temperature
                (float)(t * 0.04),              // millivolt
                (float)r,                       // resistance
                1.0f,                           // current (mA)
                12.0f, 5.85f, 5.0f,             // rails
                fram[1800] == 1 ? 30.0f : 24.0f, // the 24 V rail, 30 V on the low-temperature block
                50.0f,                          // AC frequency
                230.0f));                       // AC voltage
            return b.ToArray();
        }

        /// <summary>
        /// Moves the block temperature by the time passed since the last telegram.
        /// </summary>
        private void Advance()
        {
            double now = clock.Elapsed.TotalSeconds;
            double dt = now - lastSeconds;
            lastSeconds = now;
            if (status == Control || status == SemiAuto || status == GlobalDiff)
            {
                double step = ratePerMinute / 60.0 * dt;
                if (slewPerSecond > 0) step = Math.Min(step, slewPerSecond * dt);
                double target = Target;
                double diff = target - temperature;
                temperature = Math.Abs(diff) <= step ? target : temperature + Math.Sign(diff) * step;
                stableSeconds = Math.Abs(target - temperature) < 0.05 ? stableSeconds + dt : 0;
            }
            else
            {
                double toward = status == Manual ? ambient + output * 200 : ambient;
                temperature += (toward - temperature) * (1 - Math.Exp(-dt / 600.0));
                stableSeconds = 0;
            }
        }

        /// <summary>
        /// Takes the external reference's temperature (NaN without one) and follows, smoothed, how
        /// far it reads from the block.
        /// </summary>
        private void External(float value)
        {
            external = value;
            if (!float.IsNaN(value)) extOffset += (value - temperature - extOffset) * 0.5;
        }

        /// <summary>
        /// The block temperature controlled to: the set point, less how far the external
        /// reference reads from the block while the control reference is external.
        /// </summary>
        private double Target
        {
            get { return reference == 1 && !float.IsNaN(external) ? setpoint - extOffset : setpoint; }
        }

        private bool Kept(int key, byte[] fallback, out byte[] block)
        {
            if (!kept.TryGetValue(key, out block)) block = fallback;
            return true;
        }

        /// <summary>
        /// Key of kept calibration data: the read command's number and the type byte.
        /// </summary>
        private static int Key(int command, byte type)
        {
            int read = command == 511 ? 512 : command == 540 || command == 541 ? 542
                : command == 543 || command == 545 ? 544 : command == 643 ? 644 : command;
            return 100000 + read * 256 + type;
        }

        /// <summary>
        /// The kept calibration data of the increments' type (self calibration for 541, the
        /// temperature field for 545) with the increments added: at each point of the increments
        /// the correction the kept data gives there (straight between its points, its end values
        /// beyond them) plus the increment; unit, ambient temperature and date are the increments'.
        /// The self calibration keeps the block's reading at each point (no correction: the point
        /// itself), and 541 carries the reference's and the block's readings: the new reading at a
        /// point is the kept correction there plus the block's reading.
        /// </summary>
        private byte[] AddIncrements(int command, byte[] increments)
        {
            bool field = command == 545;
            byte[] old;
            if (!kept.TryGetValue(Key(command, increments[2]), out old)) old = CalibrationDefault(field ? 544 : 542, increments[2]);
            int count = increments[5], oldCount = old[5];
            int at = field ? 10 : 6, oldAt = field ? 14 : 6;
            List<byte> b = new List<byte>();
            b.AddRange(new ArraySegment<byte>(increments, 0, 6));
            if (field)
            {
                b.AddRange(new ArraySegment<byte>(old, 6, 4));
                b.AddRange(new ArraySegment<byte>(increments, 6, 4));
            }
            b.AddRange(new ArraySegment<byte>(increments, at, count * 4));
            for (int column = 1; column <= (field ? 3 : 1); column++)
            {
                for (int i = 0; i < count; i++)
                {
                    float point = Single(increments, at + i * 4);
                    float value = Between(old, oldAt, oldCount, column, point, !field);
                    if (column == 1) value += Single(increments, at + (count + i) * 4);
                    b.AddRange(Floats(value));
                }
            }
            b.AddRange(new ArraySegment<byte>(increments, at + count * 8, 4));
            return b.ToArray();
        }

        /// <summary>
        /// A column of kept calibration data (1 corrections, or readings less their points when
        /// readings is set; 2 and 3 the field's coefficients) at a point: straight between the two
        /// kept points around it, the end value beyond them.
        /// </summary>
        private static float Between(byte[] data, int at, int count, int column, float point, bool readings)
        {
            int below = -1, above = -1;
            for (int i = 0; i < count; i++)
            {
                float p = Single(data, at + i * 4);
                if (p <= point && (below < 0 || p > Single(data, at + below * 4))) below = i;
                if (p >= point && (above < 0 || p < Single(data, at + above * 4))) above = i;
            }
            if (below < 0) below = above;
            if (above < 0) above = below;
            if (below < 0) return column == 1 ? 0f : 1f;
            float p0 = Single(data, at + below * 4), p1 = Single(data, at + above * 4);
            float v0 = Single(data, at + (column * count + below) * 4), v1 = Single(data, at + (column * count + above) * 4);
            if (readings)
            {
                v0 -= p0;
                v1 -= p1;
            }
            return p1 == p0 ? v0 : v0 + (v1 - v0) * (point - p0) / (p1 - p0);
        }

        /// <summary>
        /// Calibration data before any is written: two points with no correction.
        /// </summary>
        private static byte[] CalibrationDefault(int command, byte type)
        {
            List<byte> b = new List<byte>();
            b.Add((byte)(command >> 8));
            b.Add((byte)command);
            b.Add(type);
            b.Add(0x03);
            b.Add(0xE9);
            b.Add(2);
            if (command == 544)
            {
                b.AddRange(Floats(62.5f, 23f, 0f, 100f, 0f, 0f, 1f, 1f, 1f, 1f));
            }
            else if (command == 644)
            {
                b.AddRange(Floats(23f, 0f, 100f, 0f, 0f, 0f, 0f, 0f, 0f));
            }
            else
            {
                b.AddRange(Floats(0f, 100f, 0f, 100f));
            }
            b.Add(0x07);
            b.Add(0xEA);
            b.Add(1);
            b.Add(1);
            return b.ToArray();
        }

        /// <summary>
        /// Writes a text of up to 16 ASCII bytes into the FRAM (the rest stays NUL).
        /// </summary>
        private void Ascii(int address, string text)
        {
            byte[] b = System.Text.Encoding.ASCII.GetBytes(text);
            Array.Copy(b, 0, fram, address, Math.Min(16, b.Length));
        }

        private static byte[] PtInfo()
        {
            List<byte> b = new List<byte>();
            b.AddRange(Floats(100f, 3.9083e-3f, -5.775e-7f, -4.183e-12f));
            b.Add(0x07);
            b.Add(0xEA);
            b.Add(1);
            b.Add(1);
            return b.ToArray();
        }

        /// <summary>
        /// Floats in the byte order the program's commands use.
        /// </summary>
        private static byte[] Floats(params float[] values)
        {
            byte[] b = new byte[values.Length * 4];
            for (int i = 0; i < values.Length; i++)
            {
                byte[] one = BitConverter.GetBytes(values[i]);
                if (BitConverter.IsLittleEndian == BigOrder) Array.Reverse(one);
                Array.Copy(one, 0, b, i * 4, 4);
            }
            return b;
        }

        private static float Single(byte[] data, int index)
        {
            byte[] one = new byte[4];
            Array.Copy(data, index, one, 0, 4);
            if (BitConverter.IsLittleEndian == BigOrder) Array.Reverse(one);
            return BitConverter.ToSingle(one, 0);
        }

        private static uint ToUInt(byte[] data, int index, int size)
        {
            uint value = 0;
            for (int i = 0; i < size; i++)
            {
                int at = BigOrder ? index + i : index + size - 1 - i;
                value = (value << 8) | data[at];
            }
            return value;
        }

        /// <summary>
        /// A float as the FRAM holds it (the opposite flag of the telegram floats).
        /// </summary>
        private static byte[] Big(float value)
        {
            byte[] b = Floats(value);
            Array.Reverse(b);
            return b;
        }

        private static byte[] Reverse(byte[] data, int index)
        {
            byte[] b = new byte[4];
            Array.Copy(data, index, b, 0, 4);
            Array.Reverse(b);
            return b;
        }
    }
}
