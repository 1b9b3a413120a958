/*
 * Packs a tag into six bytes and unpacks it. At six bits per character, 48 bits hold eight
 * characters, so the tag comes back padded with two spaces.
 */
using System.Text;
using DRADETO.FieldBus.HART;
using Xunit;

namespace Tests.FieldBus
{
    public class PackedASCIITests
    {
        [Fact]
        public void TagPacksIntoSixBytesAndUnpacksBack()
        {
            byte[] packed = PackedASCII.Encode("TT-101", 6);
            Assert.Equal(6, packed.Length);
            byte[] unpacked = PackedASCII.Decode(packed, 0, packed.Length);
            Assert.Equal("TT-101  ", Encoding.ASCII.GetString(unpacked));
        }
    }
}
