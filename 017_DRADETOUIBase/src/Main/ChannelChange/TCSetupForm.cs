using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Base.Main.ElectricChannels;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ChannelChange
{
    /// <summary>
    /// Sets up a thermocouple input: the sensor and the cold junction (automatic or a fixed
    /// temperature). The caller reads TCConfiguration after OK; the given parameters are left as
    /// they were.
    /// </summary>
    public class TCSetupForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private TCParamSettingComponent component;

        /// <summary>
        /// The screen for the given parameters (isAttach: the two inputs are attached to one
        /// sensor).
        /// </summary>
        public TCSetupForm(TCParams tcParams, bool isAttach)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "TCSetupForm";

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";

            Controls.Add(titleBar);
            Controls.Add(toolBar);
            component = new TCParamSettingComponent(this, 5, 60, (TCParams)tcParams.Clone());
            ResumeLayout(false);
        }

        /// <summary>
        /// Title of the screen.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The parameters set up.
        /// </summary>
        public TCParams TCConfiguration
        {
            get { return (TCParams)component.CHParams; }
        }
    }
}
