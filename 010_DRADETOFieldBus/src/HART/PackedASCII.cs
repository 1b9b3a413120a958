/*
 * Converts between plain ASCII bytes and a packed form that stores each character in 6 bits, so
 * every 4 characters fit in 3 bytes. Encode keeps only the low 6 bits of each byte and pads a
 * short final group with spaces; the string overload first upper-cases and space-pads the text
 * before packing. Decode reverses the packing, restoring bit 6 for 6-bit values below 0x20, so the
 * output falls in the range 0x20 to 0x5F. Inputs are capped at 32 ASCII bytes or 24 packed bytes,
 * with null returned outside those limits.
 */
using System;
using System.Text;

namespace DRADETO.FieldBus.HART
{
    public class PackedASCII
    {
        //Convert payload of 32 ascii chars into 24 packed ascii chars
        public static byte[] Encode(byte[] ascs, int startIndex, int length)
        {
            if(ascs == null)
                return null;

            int byteLen;
            int p, pp, i, j;
            uint code;
            // byteLen is the smaller of the bytes left after startIndex and length; nothing
            // outside 1 to 32 is accepted, which gives at most 24 packed bytes.
            byteLen = ascs.Length - startIndex;
            if (byteLen > length)
                byteLen = length;

            if (byteLen <= 0 || byteLen > 32)
                return null;

            // Rounds up to whole groups: 5 characters need 2 groups, so 6 bytes.
            byte[] packed = new byte[((byteLen + 3) / 4) * 3];

            i = startIndex;
            j = 0; 
            for (p = 0; p < byteLen / 4; ++p, i += 4)
            {
                code =0;
                for (pp = 0; pp < 4; ++pp)
                {
                    // The byte cast drops the top two bits of the character and leaves its 6-bit
                    // value in bits 7..2. After four passes, code holds the characters at bits
                    // 31..26, 25..20, 19..14 and 13..8, and the three bytes above bit 8 are
                    // written out. Example: ABCD gives the values 01 02 03 04, packed as 0x04 0x20
                    // 0xC4.
                    code |= (byte)(ascs[i + pp] << 2);
                    code <<= 6;
                }
                for (pp = 0; pp < 3; ++pp)
                    packed[j++] = (byte)(code >> (3 - pp) * 8);
            }
            if (byteLen % 4 != 0)
            {
                code = 0;
                for (pp = 0; pp < 4; ++pp)
                {
                    // Positions past the input get 0x80, which is the 6-bit value 0x20, the same
                    // as a space, so the decoder yields spaces there.
                    if(i+pp<startIndex+byteLen)
                        code |= (byte)(ascs[i + pp] << 2);
                    else //padding 
                        code |= 0x80;
                    code <<= 6;
                }
                for (pp = 0; pp < 3; ++pp)
                    packed[j++] = (byte)(code >> (3 - pp) * 8);
            }
            return packed;
        }

        public static byte[] Encode(string str, int capacity)
        {
            if (str == null)
                return null;

            StringBuilder sb = new StringBuilder(capacity);
            // Fills the builder with spaces up to its capacity, so shorter text is right-padded
            // and longer text is cut at that length by the copy loop below.
            for (int i = 0; i < sb.Capacity; ++i)
            {
                sb.Append(' ');
            }
            string ustr = str.ToUpper();
            for (int i = 0; i < ustr.Length && i < sb.Length; ++i)
            {
                sb[i] = ustr[i];
            }
            string s = sb.ToString();
            // ASCIIEncoding turns characters outside ASCII into '?' before packing. Text longer
            // than 32 characters after padding makes Encode return null.
            byte[] abytes = new byte[new System.Text.ASCIIEncoding().GetByteCount(s)];
            int alen = new System.Text.ASCIIEncoding().GetBytes(s, 0, s.Length, abytes, 0);
            return Encode(abytes, 0, alen); 
        }

        #region Decode

        public static byte[] Decode(byte[] pascs, int startIndex, int length)
        {
            if (pascs == null)
                return null;

            int byteLen;
            int p, pp, i, j;
            uint code;
            byteLen = pascs.Length - startIndex;
            if (byteLen > length)
                byteLen = length;

            // At most 24 packed bytes, that is 32 characters, are decoded.
            if (byteLen <= 0 || byteLen > 24)
                return null;

            byte[] code4 = new byte[4];
            // The output has 4 characters per started group of 3 bytes, so 4 packed bytes give 8
            // characters.
            byte[] ascs = new byte[((byteLen + 2) / 3) * 4];

            i = startIndex;
            j = 0;
            for (p = 0; p < byteLen / 3; ++p, i += 3)
            {
                code4 = new byte[4];
                // The three bytes are loaded in reverse into a 4-byte array with a zero top byte.
                // On a little-endian host, code therefore equals byte0 << 16 | byte1 << 8 | byte2,
                // and the 6-bit groups are read from bit 18 downward.
                code4[0] = pascs[i + 2];
                code4[1] = pascs[i + 1];
                code4[2] = pascs[i];
                code = BitConverter.ToUInt32(code4, 0);
                for (pp = 0; pp < 4; ++pp, ++j)
                {
                    ascs[j] = (byte)((code >> (3 - pp) * 6) & 0x3F);
                    // The 6-bit values 0x00 to 0x1F become 0x40 to 0x5F, and 0x20 to 0x3F stay as
                    // they are. For 0x04 0x20 0xC4, the groups 01 02 03 04 come back as ABCD.
                    if ((ascs[j] & 0x20) == 0)
                        ascs[j] = (byte)(ascs[j] + 0x40);
                    ascs[j] &= 0x7F;
                }
            }
            if (byteLen % 3 != 0)
            {
                // Missing bytes of a final short group are filled with 0xFF, so trailing groups
                // covered only by that filler decode as 0x3F ('?'). The output still holds 4
                // characters for that group.
                if (byteLen % 3 == 1)
                {
                    code4 = new byte[4];
                    code4[0] = 0xFF;
                    code4[1] = 0xFF;
                    code4[2] = pascs[i];
                    code = BitConverter.ToUInt32(code4, 0);
                }
                else
                {
                    code4 = new byte[4];
                    code4[0] = 0xFF;
                    code4[1] = pascs[i + 1];
                    code4[2] = pascs[i];
                    code = BitConverter.ToUInt32(code4, 0);
                }

                for (pp = 0; pp < 4; ++pp, ++j)
                {
                    ascs[j] = (byte)((code >> (3 - pp) * 6) & 0x3F);
                    if ((ascs[j] & 0x20) == 0)
                        ascs[j] = (byte)(ascs[j] + 0x40);
                    ascs[j] &= 0x7F;
                }
            }
            return ascs;
        }
        #endregion
    }
}
