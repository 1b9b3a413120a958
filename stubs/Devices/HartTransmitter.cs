// Device stand-in for a HART field device: not a real transmitter, a plain simulated HART 7
// temperature transmitter (manufacturer 0x0011, expanded device type 0x11C8, revision 1) with a
// Pt100 input placed in the controller board stand-in's block. It answers the universal and
// common-practice commands (0, 1, 2, 3, 6, 12, 13, 14, 15, 16, 18, 34, 35, 38, 40, 43, 44, 45, 46)
// and the device's own attribute read/write commands 144/145; other commands get response code
// 64. Its 4-20 mA output follows the primary variable over the range (or the fixed loop test
// current), off by its D/A converter's error until the D/A trims (45, 46) correct it; each reply
// carries its field device status (configuration changed, loop current fixed or saturated).
using System;
using System.Collections.Generic;
using System.Text;

namespace Devices
{
    /// <summary>
    /// Simulated HART temperature transmitter answering HART request frames.
    /// </summary>
    public class HartTransmitter
    {
        private const byte UnitC = 32, UnitF = 33, UnitK = 35, UnitMA = 39, UnitPercent = 57, UnitOhm = 37;

        private readonly object sync = new object();
        private readonly ControllerBoard block;
        private readonly byte[] uniqueId = new byte[] { 0x11, 0xC8, 0x12, 0x34, 0x56 };
        private readonly Dictionary<byte, byte> attributeBytes = new Dictionary<byte, byte>()
        {
            {0x03, 0},      // CJC type: internal
            {0x20, 0x03},   // sensor type: Pt100 DIN
            {0x26, 1}       // wiring: 3-wire
        };
        private readonly Dictionary<byte, float> attributeFloats = new Dictionary<byte, float>()
        {
            {0x04, 0f},     // CJC fixed value
            {0x05, 0f},     // single point trim (bias, °C)
            {0x27, 0f}      // 2-wire offset
        };
        private byte pollingAddress;
        private byte unit = UnitC;
        private string tag = "TT-101";
        private string descriptor = "BLOCK PT100";
        private string message = "SIMULATED TRANSMITTER";
        private byte[] date = new byte[] { 1, 1, 126 };
        private float lowerRange = 0f, upperRange = 200f;
        private float damping = 1.0f;
        private double fixedCurrent = double.NaN;
        private double dacZeroError = 0.008, dacGainError = -0.006;
        private bool configurationChanged;

        /// <summary>
        /// A transmitter whose sensor sits in the given block (at 23 °C when none is given).
        /// </summary>
        public HartTransmitter(ControllerBoard block)
        {
            this.block = block;
        }

        /// <summary>
        /// The loop current in mA as the loop carries it: the fixed current in loop test, otherwise
        /// 4-20 mA over the range, limited to 3.8-20.5 mA, with the D/A converter's error (its
        /// error at 4 and 20 mA, straight between them).
        /// </summary>
        public double LoopCurrent
        {
            get
            {
                lock (sync)
                {
                    double ma = Current();
                    return ma + dacZeroError + (dacGainError - dacZeroError) * (ma - 4) / 16;
                }
            }
        }

        /// <summary>
        /// Answers one HART request frame with the reply frame, or null when the frame is broken
        /// or not addressed to this device.
        /// </summary>
        public byte[] Exchange(byte[] frame)
        {
            lock (sync)
            {
                int i = 0;
                while (i < frame.Length && frame[i] == 0xFF) i++;
                if (i < 2 || i >= frame.Length) return null;
                int start = i;
                byte delimiter = frame[i++];
                if ((delimiter & 0x07) != 0x02) return null;
                bool longAddress = (delimiter & 0x80) != 0;
                int addressLength = longAddress ? 5 : 1;
                if (i + addressLength + 2 > frame.Length) return null;
                byte[] address = new byte[addressLength];
                Array.Copy(frame, i, address, 0, addressLength);
                i += addressLength;
                byte command = frame[i++];
                int count = frame[i++];
                if (i + count + 1 > frame.Length) return null;
                byte check = 0;
                for (int k = start; k < i + count; k++) check ^= frame[k];
                if (check != frame[i + count]) return null;
                byte[] data = new byte[count];
                Array.Copy(frame, i, data, 0, count);

                if (longAddress)
                {
                    if ((address[0] & 0x3F) != uniqueId[0]) return null;
                    for (int k = 1; k < 5; k++)
                        if (address[k] != uniqueId[k]) return null;
                }
                else if ((address[0] & 0x3F) != pollingAddress || command != 0)
                {
                    return null;
                }

                byte code;
                byte[] reply = Answer(command, data, out code);
                if (code == 0 && (command == 18 || command == 34 || command == 35 || command == 43 || command == 44
                    || command == 45 || command == 46 || command == 145))
                    configurationChanged = true;
                return Reply(delimiter, address, command, code, Status(), reply);
            }
        }

        private byte[] Answer(byte command, byte[] data, out byte code)
        {
            code = 0;
            List<byte> r = new List<byte>();
            switch (command)
            {
                case 0:
                    r.AddRange(new byte[] { 254, 0x11, 0xC8, 5, 7, 1, 1, 0x08, 0, 0x12, 0x34, 0x56, 5, 4, 0, 1, 0, 0x00, 0x11, 0x00, 0x11, 1 });
                    break;
                case 1:
                    r.Add(unit);
                    r.AddRange(Big(ToUnit(Pv(), unit)));
                    break;
                case 2:
                    r.AddRange(Big((float)Current()));
                    r.AddRange(Big((float)((Current() - 4) / 16 * 100)));
                    break;
                case 3:
                    r.AddRange(Big((float)Current()));
                    r.Add(unit);
                    r.AddRange(Big(ToUnit(Pv(), unit)));
                    r.Add(UnitOhm);
                    r.AddRange(Big((float)Pt100(Temperature())));
                    r.Add(UnitC);
                    r.AddRange(Big(23f));
                    r.Add(UnitPercent);
                    r.AddRange(Big((float)((Current() - 4) / 16 * 100)));
                    break;
                case 6:
                    if (data.Length < 1) { code = 5; break; }
                    if (data[0] > 63) { code = 2; break; }
                    pollingAddress = data[0];
                    r.Add(pollingAddress);
                    break;
                case 12:
                    r.AddRange(Pack(message, 32));
                    break;
                case 16:
                    // Final assembly number 12345.
                    r.AddRange(new byte[] { 0x00, 0x30, 0x39 });
                    break;
                case 13:
                    r.AddRange(Pack(tag, 8));
                    r.AddRange(Pack(descriptor, 16));
                    r.AddRange(date);
                    break;
                case 14:
                    r.AddRange(new byte[] { 0x00, 0x0A, 0x01, UnitC });
                    r.AddRange(Big(850f));
                    r.AddRange(Big(-200f));
                    r.AddRange(Big(10f));
                    break;
                case 15:
                    r.Add(0);
                    r.Add(0);
                    r.Add(unit);
                    r.AddRange(Big(ToUnit(upperRange, unit)));
                    r.AddRange(Big(ToUnit(lowerRange, unit)));
                    r.AddRange(Big(damping));
                    r.Add(251);
                    r.Add(250);
                    r.Add(0);
                    break;
                case 18:
                    if (data.Length < 21) { code = 5; break; }
                    tag = Unpack(data, 0, 6);
                    descriptor = Unpack(data, 6, 12);
                    date = new byte[] { data[18], data[19], data[20] };
                    r.AddRange(data);
                    break;
                case 34:
                    if (data.Length < 4) { code = 5; break; }
                    damping = Math.Max(0f, Single(data, 0));
                    r.AddRange(Big(damping));
                    break;
                case 35:
                    if (data.Length < 9) { code = 5; break; }
                    if (!IsTemperatureUnit(data[0])) { code = 2; break; }
                    float upper = FromUnit(Single(data, 1), data[0]);
                    float lower = FromUnit(Single(data, 5), data[0]);
                    if (lower < -200f) { code = 10; break; }
                    if (upper > 850f) { code = 11; break; }
                    upperRange = upper;
                    lowerRange = lower;
                    r.AddRange(data);
                    break;
                case 38:
                    configurationChanged = false;
                    break;
                case 40:
                    if (data.Length < 4) { code = 5; break; }
                    float current = Single(data, 0);
                    fixedCurrent = current == 0f ? double.NaN : Math.Max(3.8, Math.Min(20.5, current));
                    r.AddRange(Big((float)Current()));
                    break;
                case 43:
                    // The PV is zeroed through the sensor trim, within 10 °C of zero.
                    if (Temperature() > 10) { code = 9; break; }
                    if (Temperature() < -10) { code = 10; break; }
                    attributeFloats[0x05] = -(float)Temperature();
                    break;
                case 45:
                case 46:
                    // The trim takes the current measured at the fixed 4 (45) or 20 mA (46) and
                    // corrects the output by its difference, within 1 mA.
                    if (data.Length < 4) { code = 5; break; }
                    double point = command == 45 ? 4 : 20;
                    if (fixedCurrent != point) { code = 9; break; }
                    float measured = Single(data, 0);
                    if (measured > point + 1) { code = 3; break; }
                    if (measured < point - 1) { code = 4; break; }
                    if (command == 45) dacZeroError -= measured - point;
                    else dacGainError -= measured - point;
                    r.AddRange(data);
                    break;
                case 44:
                    if (data.Length < 1) { code = 5; break; }
                    if (!IsTemperatureUnit(data[0])) { code = 2; break; }
                    unit = data[0];
                    r.Add(unit);
                    break;
                case 144:
                    if (data.Length < 1) { code = 5; break; }
                    if (!Attribute(data[0], r)) code = 2;
                    break;
                case 145:
                    if (data.Length < 3) { code = 5; break; }
                    if (attributeBytes.ContainsKey(data[0]))
                        attributeBytes[data[0]] = data[2];
                    else if (attributeFloats.ContainsKey(data[0]) && data.Length >= 6)
                        attributeFloats[data[0]] = AttributeFromUnit(data[0], Single(data, 2), data[1]);
                    else { code = 2; break; }
                    Attribute(data[0], r);
                    break;
                default:
                    code = 64;
                    break;
            }
            return code == 0 ? r.ToArray() : new byte[0];
        }

        /// <summary>
        /// Reply of attribute read 144: code, unit (0xFB for codes), value byte or float.
        /// </summary>
        private bool Attribute(byte attribute, List<byte> r)
        {
            if (attributeBytes.ContainsKey(attribute))
            {
                r.Add(attribute);
                r.Add(0xFB);
                r.Add(attributeBytes[attribute]);
                return true;
            }
            if (attributeFloats.ContainsKey(attribute))
            {
                byte code = attribute == 0x27 ? UnitOhm : unit;
                r.Add(attribute);
                r.Add(code);
                r.AddRange(Big(AttributeToUnit(attribute, attributeFloats[attribute], code)));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Float attributes are kept in °C (the trim as a difference) and the offset in Ω.
        /// </summary>
        private static float AttributeToUnit(byte attribute, float value, byte code)
        {
            if (attribute == 0x27) return value;
            if (attribute == 0x05) return code == UnitF ? value * 1.8f : value;
            return ToUnit(value, code);
        }

        private static float AttributeFromUnit(byte attribute, float value, byte code)
        {
            if (attribute == 0x27) return value;
            if (attribute == 0x05) return code == UnitF ? value / 1.8f : value;
            return FromUnit(value, code);
        }

        /// <summary>
        /// Field device status: configuration changed (0x40), loop current fixed (0x08),
        /// loop current saturated (0x04).
        /// </summary>
        private byte Status()
        {
            double ma = Current();
            return (byte)((configurationChanged ? 0x40 : 0) | (!double.IsNaN(fixedCurrent) ? 0x08 : 0)
                | (double.IsNaN(fixedCurrent) && (ma <= 3.8 || ma >= 20.5) ? 0x04 : 0));
        }

        private static byte[] Reply(byte delimiter, byte[] address, byte command, byte code, byte status, byte[] data)
        {
            List<byte> b = new List<byte>();
            for (int k = 0; k < 5; k++) b.Add(0xFF);
            int start = b.Count;
            b.Add((byte)((delimiter & 0xF8) | 0x06));
            b.AddRange(address);
            b.Add(command);
            b.Add((byte)(data.Length + 2));
            b.Add(code);
            b.Add(status);
            b.AddRange(data);
            byte check = 0;
            for (int k = start; k < b.Count; k++) check ^= b[k];
            b.Add(check);
            return b.ToArray();
        }

        private double Temperature()
        {
            return block != null ? block.BlockTemperature : 23.0;
        }

        /// <summary>
        /// Primary variable in °C: the sensor temperature plus the single point trim.
        /// </summary>
        private float Pv()
        {
            return (float)Temperature() + attributeFloats[0x05];
        }

        private double Current()
        {
            if (!double.IsNaN(fixedCurrent)) return fixedCurrent;
            double span = upperRange - lowerRange;
            double ma = span == 0 ? 4 : 4 + 16 * (Pv() - lowerRange) / span;
            return Math.Max(3.8, Math.Min(20.5, ma));
        }

        private static double Pt100(double t)
        {
            return 100 * (1 + 3.9083e-3 * t - 5.775e-7 * t * t);
        }

        private static bool IsTemperatureUnit(byte code)
        {
            return code == UnitC || code == UnitF || code == UnitK;
        }

        private static float ToUnit(float celsius, byte code)
        {
            if (code == UnitF) return celsius * 1.8f + 32f;
            if (code == UnitK) return celsius + 273.15f;
            return celsius;
        }

        private static float FromUnit(float value, byte code)
        {
            if (code == UnitF) return (value - 32f) / 1.8f;
            if (code == UnitK) return value - 273.15f;
            return value;
        }

        private static byte[] Big(float value)
        {
            byte[] b = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian) Array.Reverse(b);
            return b;
        }

        private static float Single(byte[] data, int index)
        {
            byte[] b = new byte[4];
            Array.Copy(data, index, b, 0, 4);
            if (BitConverter.IsLittleEndian) Array.Reverse(b);
            return BitConverter.ToSingle(b, 0);
        }

        /// <summary>
        /// Packed ASCII: text upper-cased and padded with spaces to length characters, four
        /// six-bit codes per three bytes.
        /// </summary>
        private static byte[] Pack(string text, int length)
        {
            string s = text.ToUpperInvariant().PadRight(length).Substring(0, length);
            byte[] packed = new byte[length / 4 * 3];
            for (int g = 0; g < length / 4; g++)
            {
                int bits = 0;
                for (int k = 0; k < 4; k++) bits = (bits << 6) | (s[g * 4 + k] & 0x3F);
                packed[g * 3] = (byte)(bits >> 16);
                packed[g * 3 + 1] = (byte)(bits >> 8);
                packed[g * 3 + 2] = (byte)bits;
            }
            return packed;
        }

        private static string Unpack(byte[] data, int index, int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int g = 0; g < count / 3; g++)
            {
                int bits = data[index + g * 3] << 16 | data[index + g * 3 + 1] << 8 | data[index + g * 3 + 2];
                for (int k = 3; k >= 0; k--)
                {
                    int c = (bits >> (k * 6)) & 0x3F;
                    sb.Append((char)((c & 0x20) == 0 ? c + 0x40 : c));
                }
            }
            return sb.ToString().TrimEnd();
        }
    }
}
