using System;
using System.Collections.Generic;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 内部铂电阻信息: R0 and the Callendar-Van Dusen coefficients of the controller's internal
    /// Pt sensor and the date they were set. Frame: R0, A, B, C as floats, year(2) month(1) day(1).
    /// </summary>
    public class InnerPtSensorInfo
    {
        public float R0 { get; set; } = 100f;
        public float A { get; set; } = 3.9083e-3f;
        public float B { get; set; } = -5.775e-7f;
        public float C { get; set; } = -4.183e-12f;
        public int Year { get; set; } = 2000;
        public int Month { get; set; } = 1;
        public int Day { get; set; } = 1;

        public InnerPtSensorInfo()
        {
        }

        public InnerPtSensorInfo(float r0, float a, float b, float c, DateTimeEx date)
        {
            R0 = r0;
            A = a;
            B = b;
            C = c;
            Year = date.Year;
            Month = date.Month;
            Day = date.Day;
        }

        /// <summary>
        /// The frame sent to the board.
        /// </summary>
        public byte[] GetBytes()
        {
            List<byte> buffer = new List<byte>();
            buffer.AddRange(IBitConverter.GetBytes(R0, false));
            buffer.AddRange(IBitConverter.GetBytes(A, false));
            buffer.AddRange(IBitConverter.GetBytes(B, false));
            buffer.AddRange(IBitConverter.GetBytes(C, false));
            buffer.Add((byte)(Year >> 8));
            buffer.Add((byte)Year);
            buffer.Add((byte)Month);
            buffer.Add((byte)Day);
            return buffer.ToArray();
        }

        /// <summary>
        /// Reads a frame; a short frame throws.
        /// </summary>
        public static InnerPtSensorInfo Parse(byte[] buffer)
        {
            InnerPtSensorInfo info = new InnerPtSensorInfo();
            info.R0 = IBitConverter.ToSingle(buffer, 0, false);
            info.A = IBitConverter.ToSingle(buffer, 4, false);
            info.B = IBitConverter.ToSingle(buffer, 8, false);
            info.C = IBitConverter.ToSingle(buffer, 12, false);
            info.Year = buffer[16] << 8 | buffer[17];
            info.Month = buffer[18];
            info.Day = buffer[19];
            return info;
        }
    }
}
