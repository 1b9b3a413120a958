using System.Text;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// The field device status the connected device reports with its reply; the back button
    /// closes it.
    /// </summary>
    public class SDCDeviceStatusForm : SDCBaseForm
    {
        /// <summary>
        /// The meanings of the field device status bits, from bit 7 down.
        /// </summary>
        private static readonly string[] Bits =
        {
            "Device malfunction", "Configuration changed", "Cold start", "More status available",
            "Loop current fixed", "Loop current saturated", "Non-primary variable out of limits",
            "Primary variable out of limits"
        };

        public SDCDeviceStatusForm()
        {
            ShowStatus("Device Status", StatusText(ReadStatus()));
        }

        /// <summary>
        /// The device status byte (the second status byte) and the meaning of each bit set.
        /// </summary>
        private static string StatusText(byte[] status)
        {
            if (status == null)
                return "The device does not answer.";
            StringBuilder text = new StringBuilder(string.Format("Field device status: 0x{0:X2}", status[1]));
            AppendBits(text, status[1], Bits);
            if (status[1] == 0)
                text.AppendLine().Append("No status bit set");
            return text.ToString();
        }
    }
}
