/*
 * Borderless 640 by 480 confirmation screen built entirely in InitializeComponent: a localized
 * title, a right-docked toolbar with all title buttons and a wrapped, localized question label,
 * with no handlers of its own.
 */
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.HART
{
    /// <summary>
    /// Asks before the sensor trim is set back to the factory trim: OK restores, the back button
    /// cancels.
    /// </summary>
    public class SensorTrimReset : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblMessage;

        public SensorTrimReset()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            titleBar = new ucTitleBar();
            toolBar = new ucToolBar();
            lblMessage = new ucLabel();
            SuspendLayout();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.LocalizableTitleKeyword = "DRADETO_HART_Factory_Reset";
            titleBar.Title = "Factory Reset";
            toolBar.Dock = DockStyle.Right;
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.TitleButtons = TitleButtons.All;
            lblMessage.Font = new Font("Lucida Sans Unicode", 15F);
            lblMessage.Location = new Point(20, 120);
            lblMessage.Size = new Size(500, 200);
            lblMessage.Wrapped = true;
            lblMessage.Text = "Restore the factory sensor trim?";
            lblMessage.LocalizableTextKeyword = "DRADETO_HART_Msg_SensorTrimReset";
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(640, 480);
            Controls.Add(lblMessage);
            Controls.Add(toolBar);
            Controls.Add(titleBar);
            FormBorderStyle = FormBorderStyle.None;
            Name = "SensorTrimReset";
            Text = "SensorTrimReset";
            ResumeLayout(false);
        }
    }
}
