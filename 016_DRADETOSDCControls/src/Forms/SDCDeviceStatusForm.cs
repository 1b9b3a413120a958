using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRADETO.UI.Components;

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

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private Label statusLabel;

        public SDCDeviceStatusForm()
        {
            titleBar = new ucTitleBar();
            toolBar = new ucToolBar();
            statusLabel = new Label();
            SuspendLayout();
            titleBar.Location = new Point(0, 0);
            titleBar.Size = new Size(540, 55);
            titleBar.Title = "Device Status";
            toolBar.Dock = DockStyle.Right;
            toolBar.TitleButtons = TitleButtons.Top;
            toolBar.BottomButton.Visible = false;
            statusLabel.Font = new Font("Lucida Sans Unicode", 15F);
            statusLabel.Location = new Point(0, 55);
            statusLabel.Size = new Size(540, 425);
            statusLabel.TextAlign = ContentAlignment.MiddleCenter;
            statusLabel.Text = StatusText(ReadStatus());
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(statusLabel);
            Controls.Add(titleBar);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        /// <summary>
        /// The device status byte (the second status byte) and the meaning of each bit set.
        /// </summary>
        private static string StatusText(byte[] status)
        {
            if (status == null)
                return "The device does not answer.";
            StringBuilder text = new StringBuilder(string.Format("Field device status: 0x{0:X2}", status[1]));
            for (int bit = 7; bit >= 0; bit--)
            {
                if ((status[1] & (1 << bit)) != 0)
                    text.AppendLine().Append(Bits[7 - bit]);
            }
            if (status[1] == 0)
                text.AppendLine().Append("No status bit set");
            return text.ToString();
        }
    }
}
