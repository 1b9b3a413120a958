using System;
using System.Text;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// An ASCII represents a 8 bit coded, text format character set.
    /// “Packed ASCII” is the encoding used for displaying text in a device.
    /// </summary>
    public class PackedASCII
    {
        /// <summary>
        /// Packs four 6-bit ASCII characters into three 8-bit bytes.
        /// This encoded data should be enough to fill out the required field size. 
        /// If the field is not full, the remaining spaces should be filled with buffer 0x40.
        /// </summary>
        /// <param name="ascs"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static Byte[] Encode(Byte[] ascs, int startIndex, int length)
        {
            if (ascs == null)
                return null;

            int asreaLength, i, j, index;

            UInt32 bits;


            // A startIndex past the end makes this zero or negative, which returns null below.
            int charCount = ascs.Length - startIndex;

            if (charCount > length)
                charCount = length;

            // At most 32 characters, packing into 24 bytes; Decode keeps to the same limit.
            if (charCount <= 0 || charCount > 32)
                return null;

            // Four characters become three bytes, rounded up: 10 characters give 9 bytes.
            Byte[] result = new Byte[(charCount + 3) / 4 * 3];

            index = startIndex;

            asreaLength = 0;

            for (i = 0; i < charCount / 4; i++, index += 4)
            {
                bits = 0;

                for (j = 0; j < 4; j++)
                {
                    // Only the low six bits of each character survive the shift and the byte cast.
                    bits |= (Byte)(ascs[index + j] << 2);
                    bits <<= 6;
                }
                // After four shifts the 24 packed bits sit in bits 8..31, so the top three bytes
                // are taken.
                for (j = 0; j < 3; j++)
                    result[asreaLength++] = (Byte)((UInt32)bits >> ((3 - j) * 8));
            }

            if (charCount % 4 != 0)
            {
                bits = 0;

                for (j = 0; j < 4; j++)
                {
                    if (index + j < startIndex + charCount)
                        bits |= (Byte)(ascs[index + j] << 2);
                    else
                        bits |= 0x80;

                    bits <<= 6;
                }
                for (j = 0; j < 3; j++)
                    result[asreaLength++] = (Byte)((UInt32)bits >> ((3 - j) * 8));
            }

            return result;
        }

        /// <summary>
        /// Packs four 6-bit ASCII characters into three 8-bit bytes.
        /// This encoded data should be enough to fill out the required field size. 
        /// If the field is not full, the remaining spaces should be filled with buffer 0x40.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="capacity"></param>
        /// <returns></returns>
        public static Byte[] Encode(string str, int capacity)
        {
            if (str == null)
                return null;

            StringBuilder buffer = new StringBuilder(capacity);

            int i;

            // Pads with spaces to the full capacity, so the encoded field always has a fixed
            // length.
            for (i = 0; i < buffer.Capacity; i++)
            {
                buffer.Append(' ');
            }

            // Upper-casing keeps letters in the 0x40..0x5F range that six bits can carry.
            String strUpper = str.ToUpper();

            for (i = 0; i < strUpper.Length && i < buffer.Length; i++)
            {
                buffer[i] = strUpper[i];
            }

            String bufferStr = buffer.ToString();
            Byte[] asciiBuffer = new Byte[new ASCIIEncoding().GetByteCount(bufferStr)];
            int byteCount = new ASCIIEncoding().GetBytes(bufferStr, 0, bufferStr.Length, asciiBuffer, 0);

            return Encode(asciiBuffer, 0, byteCount);
        }

        /// <summary>
        /// Unpack three 8-bit bytes into four 6-bit ASCII characters. 
        /// Convert four 6-bit ASCII characters into three 8-bit bytes.
        /// </summary>
        /// <param name="pascs"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static Byte[] Decode(Byte[] pascs, int startIndex, int length)
        {
            if (pascs == null)
                return null;

            int convertedLength, i, j, index;
            UInt32 buf;

            int pascLength = pascs.Length - startIndex;

            if (pascLength > length)
                pascLength = length;

            // 24 packed bytes decode to the 32-character maximum.
            if (pascLength <= 0 || pascLength > 24)
                return null;

            Byte[] temp = new Byte[(pascLength + 2) / 3 * 4];

            index = startIndex;
            convertedLength = 0;

            for (i = 0; i < pascLength / 3; i++, index += 3)
            {
                // The three bytes are reversed for little-endian BitConverter, so buf holds them
                // big-endian in its low 24 bits.
                Byte[] buffer = new Byte[] { pascs[index + 2], pascs[index + 1], pascs[index + 0], (Byte)0 };

                buf = System.BitConverter.ToUInt32(buffer, 0);

                for (j = 0; j < 4; j++, convertedLength++)
                {
                    temp[convertedLength] = (Byte)((buf >> ((3 - j) * 6)) & 0x3F);

                    // A six-bit value without bit 0x20 maps to 0x40..0x5F and one with it to
                    // 0x20..0x3F: 0x01 becomes 'A'.
                    if ((temp[convertedLength] & 0x20) == 0)
                        temp[convertedLength] += 0x40;

                    temp[convertedLength] &= 0x7F;
                }
            }

            if ((pascLength % 3) != 0)
            {
                if ((pascLength % 3) == 1)
                {
                    // Missing tail bytes are filled with 0xFF, which decode as '?' characters.
                    Byte[] buffer = new Byte[] { 0xff, 0xff, pascs[index + 0], (Byte)0 };
                    buf = System.BitConverter.ToUInt32(buffer, 0);
                }
                else
                {
                    Byte[] buffer = new Byte[] { 0xff, pascs[index + 1], pascs[index + 0], (Byte)0 };
                    buf = System.BitConverter.ToUInt32(buffer, 0);
                }

                for (j = 0; j < 4; j++, convertedLength++)
                {
                    temp[convertedLength] = (Byte)((buf >> ((3 - j) * 6)) & 0x3F);

                    if ((temp[convertedLength] & 0x20) == 0)
                        temp[convertedLength] += 0x40;

                    temp[convertedLength] &= 0x7F;
                }
            }

            return temp;
        }
    }
}
