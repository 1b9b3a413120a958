/*
 * Holds one calibration record for an electric channel and converts it to and from a byte
 * datagram. Parse reads the bytes in a fixed order: a two-byte item ID, a type byte, a two-byte
 * unit ID, a point count, that many calibration floats, the same number of actual floats, and then
 * a four-byte date. The Datagram property writes the same order back. The array setters copy their
 * input, so each instance owns its own arrays.
 */
using System;
using System.Collections.Generic;

using SelreFen.Conversion;
using SelreFen.OS;
using System.Windows.Forms;


namespace DRADETO.Module.Electric
{
    public class ElectricCalibrationData
    {
        private ushort _calItemID = 0;
        public ushort CalItemID
        {
            get { return _calItemID; }
            set { _calItemID = value; }
        }

        private byte type = 0x46;
        public byte Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// All three flags test the same type byte, so at most one is true, and a byte outside
        /// 0x46, 0x4F and 0x55 leaves all three false.
        /// </summary>
        public bool IsFactoryType { get { return Type == 0x46; } }
        public bool IsOriginType { get { return Type == 0x4F; } }
        public bool IsUserType { get { return Type == 0x55; } }

        private ushort _unitID = 0;
        public ushort UnitID
        {
            get { return _unitID; }
            set { _unitID = value; }
        }

        /// <summary>
        /// The count comes from CalPoints alone, and the byte cast wraps, so 256 points give a
        /// count of 0. Datagram also uses this count for the Actuals loop, so Actuals needs at
        /// least as many entries.
        /// </summary>
        public byte CalPointCount { get { return (byte)CalPoints.Length; } }

        private float[] _calPoints = new float[0];
        public float[] CalPoints
        {
            get { return _calPoints; }
            set
            {
                // A null value is ignored and the previous array is kept. Otherwise a fresh copy
                // is stored, so later edits to the caller's array do not reach this object. The
                // getter returns the stored array itself, and Parse relies on that to fill it
                // element by element.
                if (value != null)
                {
                    _calPoints = new float[value.Length];
                    Array.Copy(value, _calPoints, value.Length);
                }
            }
        }

        private float[] _actuals = new float[0];
        public float[] Actuals
        {
            get { return _actuals; }
            set
            {
                if (value != null)
                {
                    _actuals = new float[value.Length];
                    Array.Copy(value, _actuals, value.Length);
                }
            }
        }

        private SelreFen.Application.Core.DateTimeEx _date = new SelreFen.Application.Core.DateTimeEx();
        public SelreFen.Application.Core.DateTimeEx Date
        {
            get { return _date; }
            set { _date = value; }
        }


        public ElectricCalibrationData()
        {
        }

        /// <summary>
        /// Both arrays pass through their setters and are copied. Type is not a parameter, so it
        /// keeps its default of 0x46.
        /// </summary>
        public ElectricCalibrationData(ushort calItemId, ushort calItemUnitId, float[] calPoints, float[] actuals, DateTime date)
        {
            _calItemID = calItemId;
            _unitID = calItemUnitId;
            CalPoints = calPoints;
            Actuals = actuals;

            _date = new SelreFen.Application.Core.DateTimeEx(date);
        }
        /// <summary>
        /// The copy gets its own arrays through the setters, but it does not take the source's
        /// Type, which goes back to 0x46.
        /// </summary>
        public ElectricCalibrationData(ElectricCalibrationData src)
            : this(src.CalItemID
            , src.UnitID
            , src.CalPoints
            , src.Actuals
            , src.Date)
        { }

        public ElectricCalibrationData(ushort calItemId, ElectricCalibrationData src)
            : this(calItemId
            , src.UnitID
            , src.CalPoints
            , src.Actuals
            , src.Date)
        { }


        /// <summary>
        /// Returns null if the bytes run out, or the datagram is null, before both float arrays are
        /// read, because b is still false in the catch. Once the arrays are filled, a failure on
        /// the date keeps the record and sets Date to DateTime.MinValue. That happens with too few
        /// bytes or with a month or day that DateTime rejects. Example: a count of 5 puts points at
        /// bytes 6 to 25, actuals at 26 to 45 and the date at 46 to 49, 50 bytes in all.
        /// </summary>
        public static ElectricCalibrationData Parse(byte[] datagram)
        {
            bool b = false;
            ElectricCalibrationData calData = new ElectricCalibrationData();

            try
            {

                // 0x0027	平台ID
                calData.CalItemID = (ushort)((datagram[0] << 8) | datagram[1]);
                // 0x46(‘F’)	类型
                calData.Type = datagram[2];
                // 0xFFFE	计量单位ID
                calData.UnitID = (ushort)((datagram[3] << 8) | datagram[4]);
                // 0x05	标定点数
                int calLength = datagram[5];

                calData.CalPoints = new float[calLength];
                calData.Actuals = new float[calLength];

                int index = 6;
                for (int i = 0; i < calLength; i++)
                {
                    // Each value takes 4 bytes. It is read with the same false flag that Datagram
                    // passes to GetBytes, so both directions use one byte order.
                    float point = IBitConverter.ToSingle(datagram, index, false);
                    calData.CalPoints[i] = point;
                    index += 4;
                }

                for (int i = 0; i < calLength; i++)
                {
                    float actual = IBitConverter.ToSingle(datagram, index, false);
                    calData.Actuals[i] = actual;
                    index += 4;
                }

                // From here on, a failure affects only the date. The year is read high byte first,
                // then one byte each for month and day.
                b = true;

                // 2013	年
                // 1	月
                // 27	日
                calData.Date = new SelreFen.Application.Core.DateTimeEx(new DateTime(datagram[index] << 8 | datagram[index + 1]
                    , datagram[index + 2]
                    , datagram[index + 3]));

                return calData;
            }
            catch
            {
                if (b == true)
                {
                    calData.Date = new SelreFen.Application.Core.DateTimeEx(DateTime.MinValue);
                    return calData;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Builds a new array on each get. The first two bytes are 0x00 and the low byte of
        /// CalItemID, so Parse reads back only IDs up to 255 unchanged. Example: 3 points give 6
        /// header bytes, 12 + 12 float bytes and 4 date bytes, 34 in all.
        /// </summary>
        public byte[] Datagram
        {
            get
            {
                List<byte> buffer = new List<byte>();
                buffer.Add(0x0);
                // 0x0027	平台ID
                buffer.Add((byte)CalItemID);
                // Only the user code 0x55 is written as is. Every other type, including 0x4F, goes
                // out as 0x46.
                if (Type == 0x55)
                    buffer.Add(0x55);
                else
                    buffer.Add(0x46);
                // 0xFFFE	计量单位ID
                buffer.Add((byte)(UnitID >> 8));
                buffer.Add((byte)UnitID);
                // 0x05	标定点数
                buffer.Add(CalPointCount);
                for (int i = 0; i < CalPointCount; i++)
                {
                    byte[] value = IBitConverter.GetBytes(CalPoints[i], false);
                    buffer.AddRange(value);
                }

                for (int i = 0; i < CalPointCount; i++)
                {
                    byte[] value = IBitConverter.GetBytes(Actuals[i], false);
                    buffer.AddRange(value);
                }

                // The year is written high byte first, matching Parse.
                buffer.Add((byte)((Date.Year) >> 8));
                buffer.Add((byte)(Date.Year));
                buffer.Add((byte)(Date.Month));
                buffer.Add((byte)(Date.Day));

                return buffer.ToArray();
            }
        }
    }
}
