using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// The communication status the communicator engine reports.
    /// </summary>
    public class SDCCommStatusForm : SDCBaseForm
    {
        private ucTitleBar titleBar;
        private Label statusLabel;

        public SDCCommStatusForm()
        {
            titleBar = new ucTitleBar();
            statusLabel = new Label();
            SuspendLayout();
            titleBar.Dock = DockStyle.Top;
            titleBar.Size = new Size(640, 55);
            titleBar.Title = "Communication Status";
            statusLabel.Dock = DockStyle.Fill;
            statusLabel.TextAlign = ContentAlignment.MiddleCenter;
            statusLabel.Text = "The communicator engine reports no communication status.";
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            Controls.Add(statusLabel);
            Controls.Add(titleBar);
            ResumeLayout(false);
        }
    }
}
