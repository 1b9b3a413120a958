using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// Represents a date param. 
    /// base date is 1900-1-1
    /// Format is DD/MM/YY, YY is the years after 1900
    /// </summary>
    public class DateParam : Param
    {
        private DateTime date;

        /// <summary>
        /// Date
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="label"></param>
        /// <param name="size"></param>
        /// <param name="storeage"></param>
        public DateParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, 3, storeage)
        {
            // The size argument is ignored; the param is always 3 bytes, and 1900-01-01 is the
            // unset value.
            date = new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// Convert param value to big endian bytes.
        /// </summary>
        /// <returns></returns>
        public override byte[] ToBigEndianBytes()
        {
            // Byte order is day, month, year offset: 25 Mar 2013 gives 25, 3, 113. Years outside
            // 1900..2155 wrap when cast to a byte.
            return new byte[]{(byte)Date.Day,
                            (byte)(Date.Month),
                            (byte)(Date.Year-1900)
                            };
        }

        /// <summary>
        /// Convert param value to big endian bytes.
        /// </summary>
        /// <returns></returns>
        public override byte[] ToBigEndianBytes(Object valObj)
        {
            try
            {
                if (valObj is DateTime)
                {
                    DateTime date = (DateTime)valObj;

                    return new byte[]{(byte)date.Day,
                                            (byte)(date.Month),
                                            (byte)(date.Year-1900)
                                            };
                }

                if (valObj is String)
                {
                    String dateStr = valObj as String;
                    // Parsing uses the current culture, so the same string can give a different
                    // date on another machine.
                    DateTime date = DateTime.Parse(dateStr);
                    return new byte[]{(byte)date.Day,
                                            (byte)(date.Month),
                                            (byte)(date.Year-1900)
                                            };
                }
            }
            catch
            {
            }

            // Reached for unsupported types and for any parse failure.
            return null;
        }

        /// <summary>
        /// Set the param value by big endian bytes
        /// </summary>
        /// <param name="bigEndianBytes"></param>
        /// <param name="startIndex"></param>
        /// <returns>-1 means no data changed,0 means set param failed,1 means set param successfully.</returns>
        public override int SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (bigEndianBytes == null || bigEndianBytes.Length == 0)
                return 0;

            if (startIndex + Size > bigEndianBytes.Length)
                return 0;

            // -1 tells the caller the stored date already matches the bytes.
            if (Equals(bigEndianBytes, startIndex))
            {
                return -1;
            }
            else
            {
                try
                {
                    // Bytes that form no valid date (day 0, month 13) fall back to 1900-01-01 and
                    // still report 1.
                    date = new DateTime(bigEndianBytes[startIndex + 2] + 1900, bigEndianBytes[startIndex + 1],
                        bigEndianBytes[startIndex + 0]);
                }
                catch
                {
                    date = new DateTime(1900, 1, 1);
                }

                return 1;
            }
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="bigEndianBytes"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        public override bool Equals(Byte[] bigEndianBytes, int startIndex)
        {
            if (bigEndianBytes == null || bigEndianBytes.Length == 0)
                return false;

            if (startIndex + Size > bigEndianBytes.Length)
                return false;

            int year = bigEndianBytes[startIndex + 2] + 1900;
            int month = bigEndianBytes[startIndex + 1];
            int day = bigEndianBytes[startIndex + 0];

            // The time of day is ignored; only year, month and day are compared.
            if (date.Year == year && date.Month == month && date.Day == day)
                return true;

            return false;
        }

        /// <summary>
        /// Return the string representation of hart variabl.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // "d" is the short date pattern of the current culture.
            return date.ToString("d");
        }

        /// <summary>
        /// Returns a string representation of this DateTime instance using the specified format.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public override string ToString(string format)
        {
            return date.ToString(format);
        }

        /// <summary>
        /// Returns a string representation of this DateTime instance using the specified format and provider.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="formatProvider"></param>
        /// <returns></returns>
        public override string ToString(string format, IFormatProvider formatProvider)
        {
            return date.ToString(format, formatProvider);
        }
    }
}
