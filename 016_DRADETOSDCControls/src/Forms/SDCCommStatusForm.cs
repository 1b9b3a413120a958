using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRADETO.UI.Components;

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

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private Label statusLabel;

        public SDCCommStatusForm()
        {
            titleBar = new ucTitleBar();
            toolBar = new ucToolBar();
            statusLabel = new Label();
            SuspendLayout();
            titleBar.Location = new Point(0, 0);
            titleBar.Size = new Size(540, 55);
            titleBar.Title = "Communication Status";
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
            for (int bit = 6; bit >= 0; bit--)
            {
                if ((status[0] & (1 << bit)) != 0)
                    text.AppendLine().Append(Bits[6 - bit]);
            }
            return text.ToString();
        }
    }
}
