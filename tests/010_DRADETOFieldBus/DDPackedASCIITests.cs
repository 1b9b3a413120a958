using System.Text;
using Xunit;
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
            Assert.Equal("TT-10", Encoding.ASCII.GetString(unpacked, 0, 5));
        }
    }
}
