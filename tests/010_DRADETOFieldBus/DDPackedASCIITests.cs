/*
 * Checks two HART DD parser helpers. The first is PackedASCII encoding of a slice taken from the
 * middle of a buffer. The second is an Int8Param that reads one signed byte and writes it back
 * unchanged. The round trip shows that Encode honours its offset and length and that Decode
 * restores the last characters of the slice.
 */
using System.Text;
using Xunit;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DDPackedASCII = DRADETO.FieldBus.HARTDD.Parser.Common.PackedASCII;

namespace Tests.FieldBus
{
    public class DDPackedASCIITests
    {
        [Fact]
        public void TextTakenFromTheMiddleOfABufferKeepsItsLastCharacters()
        {
            byte[] source = Encoding.ASCII.GetBytes("XXTT-10");
            byte[] packed = DDPackedASCII.Encode(source, 2, 5);
            byte[] unpacked = DDPackedASCII.Decode(packed, 0, packed.Length);
            // Only the first five decoded bytes are compared, the length of the encoded slice.
            Assert.Equal("TT-10", Encoding.ASCII.GetString(unpacked, 0, 5));
        }

        [Fact]
        public void AnInt8ValueReadFromItsByteIsWrittenBackAsThatOneByte()
        {
            Int8Param param = new Int8Param("Offset", "Offset", 1, StoreType.Static);
            Assert.Equal(1, param.SetValue(new byte[] { 0xFE }, 0));
            // 0xFE read as a signed byte is -2, and SetValue reports one byte consumed.
            Assert.Equal(-2, param.Value);
            Assert.Equal(new byte[] { 0xFE }, param.ToBigEndianBytes());
        }
    }
}
