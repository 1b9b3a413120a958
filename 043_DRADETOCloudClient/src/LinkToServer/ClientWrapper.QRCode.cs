using System.Drawing;

using QRCoder;

namespace DRADETO.CloudClient.LinkToServer
{
    public static partial class ClientWrapper
    {
        /// <summary>
        /// A QR code image of the text (the device's link for binding) with a logo in its middle;
        /// made with the QRCoder package.
        /// </summary>
        public static Image GenerateQRcode(string content, Color backColor, Color foreColor, bool drawQuietZones, Bitmap icon)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, QRCodeGenerator.ECCLevel.H))
            using (QRCode code = new QRCode(data))
            {
                return code.GetGraphic(6, foreColor, backColor, icon, 20, 4, drawQuietZones, null);
            }
        }
    }
}
