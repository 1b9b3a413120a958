using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRADETO.Apps.AppBase;
using DRADETO.Core.Module;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI
{
    /// <summary>
    /// The program's main window, titled "DRADETO": the home bar with the ways to the other screens
    /// and the status, over the controller view and the UUT view.
    /// </summary>
    public class MainForm : Form
    {
        const int BarHeight = 40;

        private ucPanel pnlBar;
        private ucButton btnApps;

        public MainForm()
        {
            SuspendLayout();
            Text = "DRADETO";
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = ThemesManager.Theme.BackColor;

            pnlBar = new ucPanel();
            pnlBar.Location = new Point(0, 0);
            pnlBar.Size = new Size(640, BarHeight);
            pnlBar.Name = "pnlBar";

            btnApps = AddBarButton("Apps", 0, btnApps_Tapped);

            Controls.Add(pnlBar);
            ResumeLayout(false);
        }

        /// <summary>
        /// Adds a home entry to the bar at the given position from the left.
        /// </summary>
        private ucButton AddBarButton(string text, int index, EventHandler tapped)
        {
            ucButton btn = new ucButton();
            btn.Location = new Point(index * 90, 2);
            btn.Size = new Size(88, BarHeight - 4);
            btn.Text = text;
            btn.ForeColor = Color.White;
            btn.Tapped += tapped;
            pnlBar.Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// The apps launcher: lists the applications enabled on this instrument and opens the one
        /// picked.
        /// </summary>
        private void btnApps_Tapped(object sender, EventArgs e)
        {
            List<IApplication> apps = Applications.Apps.Where(a => a.Enable).ToList();
            using (RadioListForm frm = new RadioListForm("Apps", apps.Select(a => a.AppName).ToArray()))
            {
                if (frm.ShowDialog() == DialogResult.OK && frm.SelectedIndex >= 0)
                {
                    apps[frm.SelectedIndex].Open();
                }
            }
        }
    }
}
