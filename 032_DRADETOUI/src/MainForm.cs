using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRADETO.Apps.AppBase;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Resources;
using DRADETO.UI.Base;
using DRADETO.UI.Components;
using DRADETO.UI.SmartDiagnosisCenter;
using DRADETO.Windows.Forms;
using DRADETO.Wlan.WIFI.Lrd;
using SelreFen.OS;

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
        private ucButton btnDiagnosis;
        private ucButton btnNotification;
        private ucWLANSignalIndicator wlanIndicator;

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
            btnDiagnosis = AddBarButton("Diagnosis", 1, btnDiagnosis_Tapped);
            btnNotification = AddBarButton("Notice", 2, btnNotification_Tapped);

            wlanIndicator = new ucWLANSignalIndicator();
            wlanIndicator.Location = new Point(640 - BarHeight, 4);
            wlanIndicator.Size = new Size(BarHeight - 8, BarHeight - 8);
            wlanIndicator.Name = "wlanIndicator";
            wlanIndicator.Visible = DRADETOHost.WLANEnable;
            pnlBar.Controls.Add(wlanIndicator);
            WLAN.Entity.OnWLanConnectionStatusChanged += new OnWLanConnectionStatusChangedEventHandler(WLAN_OnWLanConnectionStatusChanged);

            Controls.Add(pnlBar);
            ResumeLayout(false);
        }

        /// <summary>
        /// The status bar's WLAN icon follows the connection and its signal.
        /// </summary>
        private void WLAN_OnWLanConnectionStatusChanged(object sender, WLANConnectionStatus connectionStatus)
        {
            UIHelper.UIThread(this, () =>
            {
                wlanIndicator.SignalStrength = SignalConverter.DBToStrength(WLAN.Entity.Rssi);
                wlanIndicator.Invalidate();
            });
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
        /// Opens the smart diagnosis center.
        /// </summary>
        private void btnDiagnosis_Tapped(object sender, EventArgs e)
        {
            using (DiagnosisCenterForm frm = new DiagnosisCenterForm())
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the notifications (the diagnosis messages of the instrument).
        /// </summary>
        private void btnNotification_Tapped(object sender, EventArgs e)
        {
            using (NotificationForm frm = new NotificationForm())
            {
                frm.ShowDialog();
            }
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
