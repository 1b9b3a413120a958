using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRADETO.Apps.AppBase;
using DRADETO.Apps.StepTest;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Base;
using DRADETO.UI.Base.Application.Dehumidification;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting;
using DRADETO.UI.HART;
using DRADETO.UI.Setup;
using DRADETO.UI.SmartDiagnosisCenter;
using DRADETO.Windows.Forms;
using DRADETO.Wlan.WIFI.Lrd;
using SelreFen.Application.Core;
using SelreFen.Application.ExceptionV2;
using SelreFen.OS;

namespace DRADETO.UI
{
    /// <summary>
    /// The program's main window, titled "DRADETO": the home bar with the ways to the other screens
    /// and the status, over the controller view and the UUT view. The views tell it by window
    /// messages when their sub windows change, and it shares the height between them.
    /// </summary>
    public class MainForm : Form
    {
        const int BarHeight = 40;
        const int ViewsHeight = 480 - BarHeight;

        private ucPanel pnlBar;
        private ucButton btnApps;
        private ucButton btnDiagnosis;
        private ucButton btnNotification;
        private ucButton btnChannels;
        private ucButton btnSetup;
        private ucButton btnTask;
        private ucWLANSignalIndicator wlanIndicator;
        private ucController ctlController;
        private ucElectricity ctlElectricity;
        private ucButton btnTools;
        private bool layingOut;

        public MainForm()
        {
            SuspendLayout();
            Text = "DRADETO";
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = ThemesManager.Theme.BackColor;
            ForeColor = ThemesManager.Theme.LabelForeClr;

            pnlBar = new ucPanel();
            pnlBar.Location = new Point(0, 0);
            pnlBar.Size = new Size(640, BarHeight);
            pnlBar.Name = "pnlBar";

            btnApps = AddBarButton("Apps", 0, btnApps_Tapped);
            btnDiagnosis = AddBarButton("Diagnosis", 1, btnDiagnosis_Tapped);
            btnNotification = AddBarButton("Notice", 2, btnNotification_Tapped);
            btnChannels = AddBarButton("CH1/CH2", 3, btnChannels_Tapped);
            btnSetup = AddBarButton("Setup", 4, btnSetup_Tapped);
            btnTask = AddBarButton("Task", 5, btnTask_Tapped);

            wlanIndicator = new ucWLANSignalIndicator();
            wlanIndicator.Location = new Point(640 - BarHeight, 4);
            wlanIndicator.Size = new Size(BarHeight - 8, BarHeight - 8);
            wlanIndicator.Name = "wlanIndicator";
            wlanIndicator.Visible = DRADETOHost.WLANEnable;
            pnlBar.Controls.Add(wlanIndicator);
            WLAN.Entity.OnWLanConnectionStatusChanged += new OnWLanConnectionStatusChangedEventHandler(WLAN_OnWLanConnectionStatusChanged);
            ExceptionManager.OnExceptionPrompted = new OnExceptionDiagnosedHandler(ExceptionPrompted);

            ctlController = new ucController();
            ctlController.Location = new Point(0, BarHeight);
            ctlController.Name = "ctlController";
            ctlController.Menu.menuAutoStep.ClickedHandler = new EventHandler(menuAutoStep_Clicked);

            ucElectricity.ShowHartForms = new ShowHartFormsEventHandler(ShowHartForms);
            ctlElectricity = new ucElectricity();
            ctlElectricity.Location = new Point(0, BarHeight + 210);
            ctlElectricity.Name = "ctlElectricity";

            btnTools = new ucButton();
            btnTools.Location = new Point(540, 2);
            btnTools.Size = new Size(55, BarHeight - 4);
            btnTools.Name = "btnTools";
            btnTools.TransParent = true;
            btnTools.Image = ImagesManager.MainScreen_Tools;
            btnTools.Text = "Tools";
            btnTools.ForeColor = ThemesManager.Theme.HighlightTextClr;
            btnTools.Tapped += new EventHandler(btnTools_Tapped);

            pnlBar.Controls.Add(btnTools);
            Controls.Add(pnlBar);
            Controls.Add(ctlController);
            Controls.Add(ctlElectricity);
            ResumeLayout(false);
            LayoutViews();
        }

        /// <summary>
        /// Once the window is up, a calibration due date passed is told (when its reminder is on)
        /// and the dehumidification reminder checks the operating time.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (DRADETOCalibration.CalDueDateEnable && DRADETOCalibration.CalDueDate < DateTimeEx.Now.Date)
                BeginInvoke((MethodInvoker)delegate
                {
                    IMessageBox.Show(string.Format(StringsManager.GetString("DRADETO_CalDueDate_Passed"), DRADETOCalibration.CalDueDate.ToString("yyyy-MM-dd")),
                        StringsManager.GetString("DRADETO_CalDueDate"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                });
            BeginInvoke((MethodInvoker)delegate { Dehumidification.Entity.StartLogOperationTimeTimer(); });
        }

        /// <summary>
        /// A fault whose option prompts pops up its message over the window (the diagnosis goes
        /// on meanwhile).
        /// </summary>
        private void ExceptionPrompted(List<TException> exceptions)
        {
            if (!IsHandleCreated) return;
            foreach (TException exception in exceptions)
            {
                string message = exception.Message;
                BeginInvoke((MethodInvoker)delegate
                {
                    IMessageBox.Show(message, StringsManager.GetString("DRADETO_SmartDiagnosisCenter"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                });
            }
        }

        /// <summary>
        /// Closing the window stops the WLAN status and the fault prompts reaching it (the views let
        /// go of their modules when they are disposed with it).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                WLAN.Entity.OnWLanConnectionStatusChanged -= new OnWLanConnectionStatusChangedEventHandler(WLAN_OnWLanConnectionStatusChanged);
                ExceptionManager.OnExceptionPrompted = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The views' messages: each asks for its share of the height again.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM.ADDTITLEGRIDBTN:
                case WM.RESIZEVIEW:
                case WM.CHVISBLECHANGED:
                case WM.PARENTSUBWNDCHANGED:
                case WM.USR_WND_NOTIFY:
                    LayoutViews();
                    return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Shares the height below the bar: the controller view takes all of it while no UUT
        /// channel is shown, 270 with one and 210 with two (the UUT view the rest).
        /// </summary>
        private void LayoutViews()
        {
            if (layingOut || ctlController == null || ctlElectricity == null) return;
            layingOut = true;
            try
            {
                int channels = ctlElectricity.SubWndCount;
                int controllerHeight = ctlController.SubWndCount == 0 ? 0
                    : channels == 0 ? ViewsHeight : channels == 1 ? 270 : 210;
                ctlController.SuspendLayout();
                ctlController.Bounds = new Rectangle(0, BarHeight, 640, Math.Max(controllerHeight, 1));
                ctlController.ResumeLayout(true);
                ctlElectricity.SuspendLayout();
                ctlElectricity.Bounds = new Rectangle(0, BarHeight + controllerHeight, 640, Math.Max(ViewsHeight - controllerHeight, 1));
                ctlElectricity.ResumeLayout(true);
                btnTools.Visible = ctlController.SubWndCount > 0 && ctlController.Menu.DisplayedMenuItemCount > 0;
            }
            finally
            {
                layingOut = false;
            }
        }

        /// <summary>
        /// Shows the controller's tool menu below the tools button.
        /// </summary>
        private void btnTools_Tapped(object sender, EventArgs e)
        {
            ucControllerMenu menu = ctlController.Menu;
            menu.InitializeMenuItems();
            Point location = btnTools.PointToScreen(new Point(btnTools.Width, btnTools.Height));
            location.X -= menu.Width;
            menu.Location = location;
            menu.Show(btnTools, MenuPopupDirection.PopupAtRightBottom);
        }

        /// <summary>
        /// Opens the HART screen of the name for the transmitter on CH1, as the task screens do:
        /// "PollingForm" gives the DialogResult of the search, "ItemList" and "ServiceForm" open
        /// the device's setup and service menus, "ProcessForm" gives the process item chosen
        /// (null when none was chosen).
        /// </summary>
        private static object ShowHartForms(string formName)
        {
            ElectricalHartChannel channel = Electricity.Entity.CHA as ElectricalHartChannel;
            switch (formName)
            {
                case "PollingForm":
                    return PollingForm.ShowBoxA(channel);
                case "ItemList":
                    ItemList.ShowSetupForm(HartMenu.FindChildMenu("SetupMenu", channel.HART.OnlineHartDDDevice.Menu), channel);
                    return null;
                case "ServiceForm":
                    ServiceForm.ShowServiceForm(HartMenu.FindChildMenu("ServiceMenu", channel.HART.OnlineHartDDDevice.Menu), channel);
                    return null;
                case "ProcessForm":
                    using (ProcessForm form = new ProcessForm(HartMenu.FindChildMenu("ProcessMenu", channel.HART.OnlineHartDDDevice.Menu), true, channel))
                    {
                        form.SelectItem = channel.ProccessItem.ToString();
                        return form.ShowDialog() == DialogResult.OK ? form.SelectItem : null;
                    }
            }
            return null;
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
            btn.ForeColor = ThemesManager.Theme.HighlightTextClr;
            btn.Tapped += tapped;
            pnlBar.Controls.Add(btn);
            return btn;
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
        /// Opens the UUT channel settings (also while no channel is shown, when the UUT view and
        /// its settings button are hidden).
        /// </summary>
        private void btnChannels_Tapped(object sender, EventArgs e)
        {
            using (ElectricitySettingsForm frm = new ElectricitySettingsForm())
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the documenting (instruments, tasks, tests and results).
        /// </summary>
        private void btnTask_Tapped(object sender, EventArgs e)
        {
            using (DocumentMainForm frm = new DocumentMainForm())
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// The controller tools menu's Auto Step opens the step test application.
        /// </summary>
        private void menuAutoStep_Clicked(object sender, EventArgs e)
        {
            Applications.Apps.OfType<StepTestApp>().First().Open();
        }

        /// <summary>
        /// Opens the setup (settings, sensor and block libraries, service).
        /// </summary>
        private void btnSetup_Tapped(object sender, EventArgs e)
        {
            using (SetupForm frm = new SetupForm())
            {
                frm.ShowDialog();
            }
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
