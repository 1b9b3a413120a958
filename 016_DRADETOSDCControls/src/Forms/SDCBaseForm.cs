using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// Base of the HART communicator's screens: a full-screen form of the instrument.
    /// </summary>
    public class SDCBaseForm : ucForm
    {
        /// <summary>
        /// The device the communicator is connected to, or null.
        /// </summary>
        public static HartCommonDevice Device { get; set; }

        /// <summary>
        /// The two status bytes (communication status or response code, field device status) of
        /// the connected device's reply to a read of its identity (command 0); null when it does
        /// not answer.
        /// </summary>
        protected static byte[] ReadStatus()
        {
            HartCommonDevice device = Device;
            if (device == null)
                return null;
            try
            {
                HartFrame reply;
                device.Hart.SendCommand(device.IdentifierInfo.LongAddress, 0, null, out reply);
                return reply != null && reply.Status != null && reply.Status.Length >= 2 ? reply.Status : null;
            }
            catch (HartException)
            {
                return null;
            }
        }

        /// <summary>
        /// Appends, a line each, the names of the bits set in the value, the first name being that
        /// of the highest bit named.
        /// </summary>
        protected static void AppendBits(StringBuilder text, byte value, string[] names)
        {
            for (int bit = names.Length - 1; bit >= 0; bit--)
            {
                if ((value & (1 << bit)) != 0)
                    text.AppendLine().Append(names[names.Length - 1 - bit]);
            }
        }

        /// <summary>
        /// Lays the form out as a status screen: its title, the text, and the back button.
        /// </summary>
        protected void ShowStatus(string title, string text)
        {
            ucTitleBar titleBar = new ucTitleBar();
            ucToolBar toolBar = new ucToolBar();
            Label statusLabel = new Label();
            SuspendLayout();
            titleBar.Location = new Point(0, 0);
            titleBar.Size = new Size(540, 55);
            titleBar.Title = title;
            toolBar.Dock = DockStyle.Right;
            toolBar.TitleButtons = TitleButtons.Top;
            toolBar.BottomButton.Visible = false;
            statusLabel.Font = new Font("Lucida Sans Unicode", 15F);
            statusLabel.Location = new Point(0, 55);
            statusLabel.Size = new Size(540, 425);
            statusLabel.TextAlign = ContentAlignment.MiddleCenter;
            statusLabel.Text = text;
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(statusLabel);
            Controls.Add(titleBar);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }
    }
}
