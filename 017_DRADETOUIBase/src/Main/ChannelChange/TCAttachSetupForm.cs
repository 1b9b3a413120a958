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
    /// Sets up the two thermocouple inputs of attached channels (CH1 above, CH2 below): each one's
    /// sensor and cold junction. The caller reads TCConfiguration1 and TCConfiguration2 after OK;
    /// the given parameters are left as they were.
    /// </summary>
    public class TCAttachSetupForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private TCParamSettingComponent component1;
        private TCParamSettingComponent component2;

        public TCAttachSetupForm(TCParams tcParams1, TCParams tcParams2)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "TCAttachSetupForm";

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";

            Controls.Add(titleBar);
            Controls.Add(toolBar);
            component1 = new TCParamSettingComponent(this, 5, 60, (TCParams)tcParams1.Clone());
            component2 = new TCParamSettingComponent(this, 5, 60 + 3 * 55 + 10, (TCParams)tcParams2.Clone());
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
        /// The parameters of CH1 set up.
        /// </summary>
        public TCParams TCConfiguration1
        {
            get { return (TCParams)component1.CHParams; }
        }

        /// <summary>
        /// The parameters of CH2 set up.
        /// </summary>
        public TCParams TCConfiguration2
        {
            get { return (TCParams)component2.CHParams; }
        }
    }
}
