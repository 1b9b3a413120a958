using System;
using System.Text;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// The communication status the connected device reports with its reply; the back button
    /// closes it.
    /// </summary>
    public class SDCCommStatusForm : SDCBaseForm
    {
        /// <summary>
        /// The meanings of the communication error bits, from bit 6 down.
        /// </summary>
        private static readonly string[] Bits =
        {
            "Vertical parity error", "Overrun error", "Framing error", "Longitudinal parity error",
            "Reserved", "Buffer overflow", "Reserved"
        };

        public SDCCommStatusForm()
        {
            ShowStatus("Communication Status", StatusText(ReadStatus()));
        }

        /// <summary>
        /// The first status byte: the communication errors its bits name when bit 7 is set,
        /// otherwise the command's response code.
        /// </summary>
        private static string StatusText(byte[] status)
        {
            if (status == null)
                return "The device does not answer.";
            if ((status[0] & 0x80) == 0)
                return string.Format("Communication status: no error{0}Response code: {1}", Environment.NewLine, status[0]);
            StringBuilder text = new StringBuilder(string.Format("Communication status: 0x{0:X2}", status[0]));
            AppendBits(text, status[0], Bits);
            return text.ToString();
        }
    }
}
