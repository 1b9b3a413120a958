using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// Masked Data Item
    /// </summary>
    public class MaskedDataItem : DataItem
    {
        /// <summary>
        /// Param array
        /// </summary>
        private Param[] paramArray;

        /// <summary>
        /// Corresponding mask values of param array.
        /// Every Mask Value can be bitwise-ANDed with its corresponding param value, resulting in the correct unmasked parameter value.
        /// </summary>
        private UInt32[] maskValues;

        /// <summary>
        /// Byte width on the wire; ToBuffer and SetValue use it, so it must lie in 1..4.
        /// </summary>
        private int size;

        /// <summary>
        /// Get param of the DataItem.
        /// </summary>
        public override Param DataParam
        {
            get
            {
                if (paramArray == null || paramArray.Length == 0)
                    return null;

                return paramArray[0];
            }
        }

        public override int Size
        {
            get
            {
                return size;
            }
        }

        /// <summary>
        /// Reply items are only decoded and request items only encoded; the other direction returns
        /// null or false.
        /// </summary>
        private bool isReplyPacket = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="paramArray"></param>
        /// <param name="maskVals"></param>
        /// <param name="size"></param>
        public MaskedDataItem(Param[] paramArray, UInt32[] maskVals, int size, bool isReplyPacket)
            : base(null)
        {
            this.paramArray = paramArray;
            this.maskValues = maskVals;
            this.size = size;
            this.isReplyPacket = isReplyPacket;
        }

        /// <summary>
        /// Convert data item to buffer.
        /// </summary>
        /// <returns></returns>
        public override Byte[] ToBuffer()
        {
            if (isReplyPacket)
                return null;

            UInt32 result = 0;

            int i = 0;
            int trailZeroCount;
            String strVal;
            UInt32 temp;

            for (; i < paramArray.Length && i < maskValues.Length; i++)
            {
                trailZeroCount = GetNumberOfTrailingZero(maskValues[i]);

                if (paramArray[i] != null)
                {
                    strVal = paramArray[i].ToString();

                    try
                    {
                        // Parses the param's text form; a non-numeric or negative value is skipped
                        // and contributes 0.
                        temp = UInt32.Parse(strVal);
                        // Aligns the value to its mask: value 3 with mask 0x30 gives 0x30.
                        temp <<= trailZeroCount;
                        temp &= maskValues[i];
                        // The addition acts as OR only while the masks do not overlap.
                        result += temp;
                    }
                    catch
                    {
                    }
                }
            }

            Byte[] buffer = BitConverter.GetBytes(result);

            Byte[] strMaskBuffer = new Byte[Size];

            // Takes the low Size bytes of the little-endian result, then reverses them to
            // big-endian.
            Array.Copy(buffer, 0, strMaskBuffer, 0, strMaskBuffer.Length);

            Array.Reverse(strMaskBuffer);

            return strMaskBuffer;
        }

        /// <summary>
        /// Set value from buffer. buffer is is big endian.
        /// </summary>
        /// <param name="bigEndianBytes"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        public override bool SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (isReplyPacket)
            {
                Byte[] temp = new Byte[4];
                // Copies Size bytes into the end of a 4-byte buffer; after reversing, the value
                // ends up in the low bytes.
                Array.Copy(bigEndianBytes, startIndex, temp, 4 - Size, Size);
                Array.Reverse(temp);
                UInt32 tempVal = BitConverter.ToUInt32(temp, 0);

                for (int i = 0; i < paramArray.Length && i < maskValues.Length; i++)
                {
                    UInt32 val = tempVal & maskValues[i];
                    int trailZeroCount = GetNumberOfTrailingZero(maskValues[i]);
                    val >>= trailZeroCount;

                    Byte[] valBytes = BitConverter.GetBytes(val);

                    Byte[] paramOldValBytes = paramArray[i].ToBigEndianBytes();
                    Array.Reverse(paramOldValBytes);

                    // Writes the extracted field into the param's current bytes.
                    for (int j = 0; j < paramOldValBytes.Length && j < valBytes.Length && j < Size; j++)
                    {
                        paramOldValBytes[j] = valBytes[j];
                    }

                    Array.Reverse(paramOldValBytes);

                    int re = paramArray[i].SetValue(paramOldValBytes, 0);

                    // An unchanged value resets the related params' status.
                    if (re == -1)
                        paramArray[i].ResetRelatedParamsStatus();
                }
                return true;
            }
            else
                return false;
        }

        private static int GetNumberOfTrailingZero(UInt32 maskValue)
        {
            // Counts the low zero bits of the mask: 0x30 gives 4. A mask of 0 never ends the loop.
            UInt32 i = ~maskValue;
            int retVal = 0;

            while ((i & (1 << retVal)) != 0)
            {
                retVal++;
            }
            return retVal;
        }

        public static int GetRequestMaskSize(UInt32[] masks)
        {
            if (masks == null)
                return 0;

            UInt32 maskSum = 0;
            int result = 0;

            foreach (UInt32 mask in masks)
            {
                maskSum += mask;
            }

            // The sum has to reduce to 0xFF, otherwise the size is 0; 0xFF itself gives 1.
            while (maskSum > 0xFF)
            {
                maskSum >>= 8;
                result++;
            }

            if (maskSum == 0xFF)
                return result + 1;

            return 0;
        }
    }
}
