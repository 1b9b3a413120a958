using System.Collections.Generic;
using DRADETO.Core.Module;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Conversion;
using SelreFen.Protocols.Cppi;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// 电测板指令: the CPPI telegrams of the electrical board. Codes and lengths are 16-bit
    /// big-endian, floats 4 bytes as IBitConverter(false) gives them.
    /// 0x0100 channels, 0x0101 readings, 0x0102 24 V supply, 0x0103 zero, 0x0104 cancel zero,
    /// 0x0110/0x0111/0x0112 calibration get/set/restore, 0x0113/0x0114 CJC R0 get/set,
    /// 0x0115 PRT info, 0x0116 item diagnosis, 0x0117/0x0118 smart probe memory get/set,
    /// 0x0119 power status, 0x011A board status, 0x011B versions.
    /// </summary>
    public class ElectricCommands : CppiCommands
    {
        /// <summary>Number of floats in a readings reply: CH1, CH2, CJC1 Ω, CJC2 Ω, PRT Ω.</summary>
        public const int ReadingCount = 5;

        public ElectricCommands(iSerialCommClient serialCommClient, byte address) : base(serialCommClient, address)
        {
        }

        /// <summary>
        /// Sets what CH1 and CH2 measure (None for a channel switched off).
        /// </summary>
        public bool SetChannels(ElectricalChannelCode codeA, ElectricalChannelCode codeB)
        {
            List<byte> data = new List<byte>();
            AddCode(data, codeA);
            AddCode(data, codeB);
            return IsOk(Execute(0x0100, data.ToArray()));
        }

        /// <summary>
        /// Reads CH1, CH2, the two CJC resistances and the PRT resistance.
        /// </summary>
        public bool GetReadings(out float[] values)
        {
            values = new float[ReadingCount];
            iCppiTelegram reply = Execute(0x0101, new byte[0]);
            if (!IsOk(reply) || reply.Block.Length < ReadingCount * 4) return false;
            for (int i = 0; i < ReadingCount; i++)
            {
                values[i] = IBitConverter.ToSingle(reply.Block, i * 4, false);
            }
            return true;
        }

        /// <summary>
        /// Switches the 24 V loop supply.
        /// </summary>
        public bool SetSupply24V(bool enabled)
        {
            return IsOk(Execute(0x0102, new byte[] { (byte)(enabled ? 1 : 0) }));
        }

        /// <summary>
        /// Zeroes a measurement at its present reading (0x0103), or cancels the zero (0x0104).
        /// </summary>
        public bool Zero(ElectricalChannelCode code, bool cancel)
        {
            List<byte> data = new List<byte>();
            AddCode(data, code);
            return IsOk(Execute((ushort)(cancel ? 0x0104 : 0x0103), data.ToArray()));
        }

        /// <summary>
        /// Reads the calibration data of an item; isCalibrated is false when the board holds none
        /// of that role.
        /// </summary>
        public bool GetCalibrationData(CalibrationRole role, ElectricalChannelCode code, out bool isCalibrated, out ElectricCalibrationData data)
        {
            isCalibrated = false;
            data = null;
            List<byte> request = new List<byte>();
            AddCode(request, code);
            request.Add(RoleType(role));
            iCppiTelegram reply = Execute(0x0110, request.ToArray());
            if (!IsOk(reply)) return false;
            if (reply.Block.Length == 0) return true;
            data = ElectricCalibrationData.Parse(reply.Block);
            isCalibrated = data != null;
            return true;
        }

        /// <summary>
        /// Writes the calibration data of an item.
        /// </summary>
        public bool SetCalibrationData(CalibrationRole role, ElectricCalibrationData data)
        {
            data.Type = RoleType(role);
            return IsOk(Execute(0x0111, data.Datagram));
        }

        /// <summary>
        /// Drops the user calibration of an item, so the factory one applies again.
        /// </summary>
        public bool RestoreCalibration(ushort calItemId)
        {
            return IsOk(Execute(0x0112, new byte[] { (byte)(calItemId >> 8), (byte)calItemId }));
        }

        /// <summary>
        /// Reads the R0 of the CJC sensors (user, factory), the reference resistor and the initial R0.
        /// </summary>
        public bool GetCJCRTDR0(out float cjcaR0, out float cjcbR0, out float rref, out float cjcamtRTDR0, out float cjcbmtRTDR0, out float cjcInitialRTDR0)
        {
            cjcaR0 = cjcbR0 = rref = cjcamtRTDR0 = cjcbmtRTDR0 = cjcInitialRTDR0 = float.NaN;
            iCppiTelegram reply = Execute(0x0113, new byte[0]);
            if (!IsOk(reply) || reply.Block.Length < 24) return false;
            cjcaR0 = IBitConverter.ToSingle(reply.Block, 0, false);
            cjcbR0 = IBitConverter.ToSingle(reply.Block, 4, false);
            rref = IBitConverter.ToSingle(reply.Block, 8, false);
            cjcamtRTDR0 = IBitConverter.ToSingle(reply.Block, 12, false);
            cjcbmtRTDR0 = IBitConverter.ToSingle(reply.Block, 16, false);
            cjcInitialRTDR0 = IBitConverter.ToSingle(reply.Block, 20, false);
            return true;
        }

        /// <summary>
        /// Writes the R0 of a CJC sensor (item byte: 0 CJC1, 1 CJC2, 2 CJC1 factory, 3 CJC2 factory).
        /// </summary>
        public bool SetCJCRTDR0(byte cjcItem, float r0)
        {
            List<byte> data = new List<byte>();
            data.Add(cjcItem);
            data.AddRange(IBitConverter.GetBytes(r0, false));
            return IsOk(Execute(0x0114, data.ToArray()));
        }

        /// <summary>
        /// Sends the data of the reference probe on the PRT input (0x0115): its sensor type, then
        /// as floats its range (TMin, TMax) and the coefficients of its curve (R0 or Rtp, A, B, C,
        /// D, W(660.323), a4, b4).
        /// </summary>
        public bool SetPRTInfo(SmartReferenceSensorInfo info)
        {
            if (info == null) return false;
            List<byte> data = new List<byte>();
            data.Add((byte)info.SensorType);
            double[] values = { info.TMin, info.TMax, info.R0_Rtp, info.A, info.B, info.C, info.D, info.W660_323, info.A4, info.B4 };
            foreach (double value in values)
            {
                data.AddRange(IBitConverter.GetBytes((float)value, false));
            }
            return IsOk(Execute(0x0115, data.ToArray()));
        }

        /// <summary>
        /// Runs (or with 255 stops) the self test of a board item.
        /// </summary>
        public bool SetItemDiagnosis(byte item)
        {
            return IsOk(Execute(0x0116, new byte[] { item }));
        }

        /// <summary>
        /// Reads bytes of the smart probe memory.
        /// </summary>
        public bool GetExtStorageInfo(ushort offset, ushort length, ref byte[] bytes)
        {
            iCppiTelegram reply = Execute(0x0117, new byte[] { (byte)(offset >> 8), (byte)offset, (byte)(length >> 8), (byte)length });
            if (!IsOk(reply)) return false;
            bytes = reply.Block;
            return true;
        }

        /// <summary>
        /// Writes bytes of the smart probe memory.
        /// </summary>
        public bool SetExtStorageInfo(ushort offset, byte[] data)
        {
            List<byte> request = new List<byte>();
            request.Add((byte)(offset >> 8));
            request.Add((byte)offset);
            request.AddRange(data);
            return IsOk(Execute(0x0118, request.ToArray()));
        }

        /// <summary>
        /// Reads the rails: +24 V supply, +5 V, -5 V, +2.5 V, -2.5 V, 5.8 V, CH1 24 V, CH2 24 V.
        /// </summary>
        public bool GetPowerStatus(out float[] powerStatus)
        {
            powerStatus = null;
            iCppiTelegram reply = Execute(0x0119, new byte[0]);
            if (!IsOk(reply)) return false;
            powerStatus = new float[reply.Block.Length / 4];
            for (int i = 0; i < powerStatus.Length; i++)
            {
                powerStatus[i] = IBitConverter.ToSingle(reply.Block, i * 4, false);
            }
            return true;
        }

        /// <summary>
        /// Reads the board status: the AD converter temperature (°C) and the fault bits.
        /// </summary>
        public bool GetBoardStatus(out float adTemperature, out ushort faultBits)
        {
            adTemperature = float.NaN;
            faultBits = 0;
            iCppiTelegram reply = Execute(0x011A, new byte[0]);
            if (!IsOk(reply) || reply.Block.Length < 6) return false;
            adTemperature = IBitConverter.ToSingle(reply.Block, 0, false);
            faultBits = (ushort)(reply.Block[4] << 8 | reply.Block[5]);
            return true;
        }

        /// <summary>
        /// Reads the board's hardware and firmware versions (ASCII, separated by a NUL).
        /// </summary>
        public bool GetVersions(out string hardware, out string firmware)
        {
            hardware = firmware = string.Empty;
            iCppiTelegram reply = Execute(0x011B, new byte[0]);
            if (!IsOk(reply)) return false;
            string[] parts = System.Text.Encoding.ASCII.GetString(reply.Block).Split('\0');
            hardware = parts[0];
            if (parts.Length > 1) firmware = parts[1];
            return true;
        }

        private iCppiTelegram Execute(ushort command, byte[] data)
        {
            return base.Dispatcher.Execute(new iCppiTelegram(base.Address, command, data));
        }

        private static bool IsOk(iCppiTelegram reply)
        {
            return iCppiTelegram.IsStatusOk(reply);
        }

        private static void AddCode(List<byte> data, ElectricalChannelCode code)
        {
            data.Add((byte)((int)code >> 8));
            data.Add((byte)code);
        }

        /// <summary>
        /// Type byte of a role: 'F' factory (measure role), 'U' user.
        /// </summary>
        private static byte RoleType(CalibrationRole role)
        {
            return (byte)(role == CalibrationRole.Measure ? 0x46 : 0x55);
        }
    }
}
