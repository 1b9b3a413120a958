// Device stand-in for the electrical measurement board (EB): not the real board, a plain
// simulated board reached through a virtual port. It answers the CPPI telegrams of the program's
// electric command set with readings of a simple simulated unit under test placed in the block of
// the controller board stand-in (its probes at the block's temperature plus the difference
// temperature the board holds): the HART transmitter's 4-20 mA loop (read on the mA and HART
// codes), a 1-5 V transmitter for 0..200 °C, a type K
// thermocouple, a Pt100 (Pt1000 on the 4 kΩ range) and the PRT reference, and a switch that opens
// above 100 °C (reading 0 closed, 1 open); the cold junction sensors read a Pt100 at 23 °C. It keeps the calibration data,
// CJC R0 values and smart probe memory it is sent, and answers its own versions.
// Codes are the board's channel codes; numbers are in the byte order the program's commands use.
using System;
using System.Collections.Generic;
using SelreFen.Comm.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.Protocols.Cppi;

namespace Devices
{
    /// <summary>
    /// Simulated electrical board with a simulated unit under test.
    /// </summary>
    public class ElectricalBoard : iVirtualDevice
    {
        private const double Terminals = 23.0;
        private const double SwitchPoint = 100.0;

        private readonly object sync = new object();
        private readonly ControllerBoard block;
        private readonly Dictionary<int, byte[]> calibration = new Dictionary<int, byte[]>();
        private readonly Dictionary<int, double> zero = new Dictionary<int, double>();
        private readonly byte[] storage = new byte[256];
        private readonly float[] cjcR0 = new float[] { 100f, 100f, 100f, 100f };
        private int codeA = 0xFFFF;
        private int codeB = 0xFFFF;
        private bool supply24V;

        /// <summary>
        /// A board whose unit under test sits in the given block (at 23 °C when none is given).
        /// </summary>
        public ElectricalBoard(ControllerBoard block)
        {
            this.block = block;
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
                byte[] reply;
                bool ok = Handle(t.Command, t.Block, out reply);
                iCppiTelegram answer = new iCppiTelegram(t.Address, t.Command, ok ? reply : new byte[0]);
                answer.Status = ok ? iCppiTelegram.StatusOk : iCppiTelegram.StatusCError;
                return CppiFrame.Encode(answer);
            }
        }

        private bool Handle(ushort command, byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            switch (command)
            {
                case 0x0100:
                    if (data.Length < 4) return false;
                    codeA = Code(data, 0);
                    codeB = Code(data, 2);
                    return true;
                case 0x0101:
                    double t = block != null ? block.BlockTemperature : Terminals;
                    double probe = block != null ? t + block.DifferenceTemperature : t;
                    reply = Floats((float)Reading(codeA, probe), (float)Reading(codeB, probe),
                        (float)Pt(Terminals, cjcR0[0]), (float)Pt(Terminals, cjcR0[1]), (float)Pt(t, 100));
                    return true;
                case 0x0102:
                    if (data.Length < 1) return false;
                    supply24V = data[0] != 0;
                    return true;
                case 0x0103:
                case 0x0104:
                    if (data.Length < 2) return false;
                    int code = Code(data, 0);
                    if (command == 0x0104) zero.Remove(code);
                    else
                    {
                        zero.Remove(code);
                        zero[code] = Reading(code, block != null ? block.BlockTemperature : Terminals);
                    }
                    return true;
                case 0x0110:
                    if (data.Length < 3) return false;
                    byte[] kept;
                    if (calibration.TryGetValue(Code(data, 0) * 256 + data[2], out kept)) reply = kept;
                    return true;
                case 0x0111:
                    if (data.Length < 3) return false;
                    calibration[Code(data, 0) * 256 + data[2]] = data;
                    return true;
                case 0x0112:
                    if (data.Length < 2) return false;
                    calibration.Remove(Code(data, 0) * 256 + 0x55);
                    return true;
                case 0x0113:
                    reply = Floats(cjcR0[0], cjcR0[1], 400f, cjcR0[2], cjcR0[3], 100f);
                    return true;
                case 0x0114:
                    if (data.Length < 5 || data[0] > 3) return false;
                    cjcR0[data[0]] = IBitConverter.ToSingle(data, 1, false);
                    return true;
                case 0x0115:
                case 0x0116:
                    return data.Length > 0;
                case 0x0117:
                    if (data.Length < 4) return false;
                    int offset = Code(data, 0), length = Code(data, 2);
                    if (offset + length > storage.Length) return false;
                    reply = new byte[length];
                    Array.Copy(storage, offset, reply, 0, length);
                    return true;
                case 0x0118:
                    if (data.Length < 2) return false;
                    int at = Code(data, 0);
                    if (at + data.Length - 2 > storage.Length) return false;
                    Array.Copy(data, 2, storage, at, data.Length - 2);
                    return true;
                case 0x0119:
                    // The +24 V supply and the channels' 24 V read near zero while it is switched off.
                    float rail = supply24V ? 24.0f : 0.2f;
                    reply = Floats(rail, 5.0f, -5.0f, 2.5f, -2.5f, 5.8f, rail, rail);
                    return true;
                case 0x011A:
                    List<byte> status = new List<byte>(Floats(31.5f));
                    status.Add(0);
                    status.Add(0);
                    reply = status.ToArray();
                    return true;
                case 0x011B:
                    reply = System.Text.Encoding.ASCII.GetBytes("1.2\0" + "3.0.4");
                    return true;
            }
            if (HartModem.For(block).Handle(command, data, out reply)) return true;
            return false;
        }

        /// <summary>
        /// What a channel code reads with the block at t °C (less the zero offset kept for it).
        /// Code numbers follow the board's code list: mA 0-1, mV 2-3, CJC 4-5, 400 Ω 6-11,
        /// 4 kΩ 12-17, reference 18, switch 19-20 and 27-32, HART 21-22, 12 V 23-24, 30 V 25-26,
        /// mV meterage 33-34.
        /// </summary>
        private double Reading(int code, double t)
        {
            double value;
            double span = Math.Max(0, Math.Min(1, t / 200.0));
            if (code <= 1 || code == 21 || code == 22) value = HartModem.For(block).Transmitter.LoopCurrent;
            else if (code <= 3 || code == 33 || code == 34) value = TC.K.ConvertToElectrical(t) - TC.K.ConvertToElectrical(Terminals);
            else if (code <= 5) value = Pt(Terminals, 100);
            else if (code <= 11 || code == 18) value = Pt(t, 100);
            else if (code <= 17) value = Pt(t, 1000);
            else if (code == 19 || code == 20 || (code >= 27 && code <= 32)) value = t < SwitchPoint ? 0 : 1;
            else if (code >= 23 && code <= 26) value = 1 + 4 * span;
            else return double.NaN;
            double offset;
            return zero.TryGetValue(code, out offset) ? value - offset : value;
        }

        /// <summary>
        /// Resistance of a platinum sensor (IEC 60751) at t °C.
        /// </summary>
        private static double Pt(double t, double r0)
        {
            double r = 1 + 3.9083e-3 * t - 5.775e-7 * t * t;
            if (t < 0) r += -4.183e-12 * (t - 100) * t * t * t;
            return r0 * r;
        }

        private static int Code(byte[] data, int index)
        {
            return data[index] << 8 | data[index + 1];
        }

        private static byte[] Floats(params float[] values)
        {
            List<byte> b = new List<byte>();
            foreach (float v in values)
            {
                b.AddRange(IBitConverter.GetBytes(v, false));
            }
            return b.ToArray();
        }
    }
}
