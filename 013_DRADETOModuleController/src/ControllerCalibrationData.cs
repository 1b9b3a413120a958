using System;
using System.Collections.Generic;
using SelreFen.Conversion;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 控制器校准数据: paired calibration points and actual readings plus a date, as the controller
    /// board keeps them (indication correction, AC voltage correction).
    /// Frame: ID(2) type(1) unit(2) count(1), then the body floats, then year(2) month(1) day(1).
    /// </summary>
    public class ControllerCalibrationData
    {
        /// <summary>
        /// 类型: 0x46 'F' factory, 0x55 'U' user.
        /// </summary>
        public byte Type { get; set; } = 0x46;

        /// <summary>
        /// 计量单位ID
        /// </summary>
        public ushort UnitID { get; set; }

        /// <summary>
        /// 标定点数, counted from CalPoints.
        /// </summary>
        public byte CalPointCount { get { return (byte)CalPoints.Length; } }

        /// <summary>
        /// 标定点
        /// </summary>
        public float[] CalPoints { get; set; } = new float[0];

        /// <summary>
        /// 实际值
        /// </summary>
        public float[] Actuals { get; set; } = new float[0];

        /// <summary>
        /// 校准日期
        /// </summary>
        public DateTime Date { get; set; } = DateTime.MinValue;

        public ControllerCalibrationData()
        {
        }

        public ControllerCalibrationData(ushort unitId, float[] calPoints, float[] actuals, DateTime date)
        {
            UnitID = unitId;
            CalPoints = calPoints ?? new float[0];
            Actuals = actuals ?? new float[0];
            Date = date;
        }

        /// <summary>
        /// The frame sent to the board.
        /// </summary>
        public byte[] Datagram
        {
            get
            {
                List<byte> buffer = new List<byte>();
                buffer.Add(0);
                buffer.Add(0);
                buffer.Add(Type);
                buffer.Add((byte)(UnitID >> 8));
                buffer.Add((byte)UnitID);
                buffer.Add(CalPointCount);
                WriteBody(buffer);
                buffer.Add((byte)(Date.Year >> 8));
                buffer.Add((byte)Date.Year);
                buffer.Add((byte)Date.Month);
                buffer.Add((byte)Date.Day);
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Reads a frame; a broken frame gives an empty record.
        /// </summary>
        public static ControllerCalibrationData Parse(byte[] datagram)
        {
            ControllerCalibrationData data = new ControllerCalibrationData();
            data.ReadFrame(datagram);
            return data;
        }

        /// <summary>
        /// Writes the floats between the header and the date.
        /// </summary>
        protected virtual void WriteBody(List<byte> buffer)
        {
            AddFloats(buffer, CalPoints, CalPointCount);
            AddFloats(buffer, Actuals, CalPointCount);
        }

        /// <summary>
        /// Reads the floats between the header and the date, from index on; gives the index after them.
        /// </summary>
        protected virtual int ReadBody(byte[] datagram, int index, int count)
        {
            CalPoints = ReadFloats(datagram, ref index, count);
            Actuals = ReadFloats(datagram, ref index, count);
            return index;
        }

        /// <summary>
        /// Fills this record from a frame.
        /// </summary>
        protected void ReadFrame(byte[] datagram)
        {
            try
            {
                Type = datagram[2];
                UnitID = (ushort)((datagram[3] << 8) | datagram[4]);
                int index = ReadBody(datagram, 6, datagram[5]);
                Date = new DateTime(datagram[index] << 8 | datagram[index + 1], datagram[index + 2], datagram[index + 3]);
            }
            catch
            {
                Date = DateTime.MinValue;
            }
        }

        protected static void AddFloats(List<byte> buffer, float[] values, int count)
        {
            for (int i = 0; i < count; i++)
            {
                buffer.AddRange(IBitConverter.GetBytes(values != null && i < values.Length ? values[i] : 0f, false));
            }
        }

        protected static float[] ReadFloats(byte[] datagram, ref int index, int count)
        {
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = IBitConverter.ToSingle(datagram, index, false);
                index += 4;
            }
            return values;
        }
    }
}
