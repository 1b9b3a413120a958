// Replacement of the maker's framework SelreFen.MqttR.Client.Serialization: serializes the
// program's protobuf contracts (protobuf-net) for upload.
using System.IO;

namespace SelreFen.MqttR.Client.Serialization
{
    /// <summary>
    /// Protocol Buffers serializer.
    /// </summary>
    public class ProtobufSerializer
    {
        /// <summary>
        /// The protobuf bytes of a [ProtoContract] object.
        /// </summary>
        public byte[] Serialize<T>(T value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, value);
                return stream.ToArray();
            }
        }
    }
}
