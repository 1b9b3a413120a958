using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// The device status the communicator engine reports for the connected device.
    /// </summary>
    public class SDCDeviceStatusForm : SDCBaseForm
    {
        private ucTitleBar titleBar;
        private Label statusLabel;

        public SDCDeviceStatusForm()
        {
            titleBar = new ucTitleBar();
            statusLabel = new Label();
            SuspendLayout();
            titleBar.Dock = DockStyle.Top;
            titleBar.Size = new Size(640, 55);
            titleBar.Title = "Device Status";
            statusLabel.Dock = DockStyle.Fill;
            statusLabel.TextAlign = ContentAlignment.MiddleCenter;
            statusLabel.Text = "The communicator engine reports no device status.";
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(statusLabel);
            Controls.Add(titleBar);
            ResumeLayout(false);
        }
    }
}
