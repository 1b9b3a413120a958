/*
 * Presents a scrolling list of service tools, where each entry opens a modal dialog or edits a
 * cloud connection setting. Cloud IP, port and the log switch are read from
 * LinkToServer.LinkProfile when the form is built, and written back there as soon as the user
 * confirms a change. The USB entry shows the current VID and PID and refreshes them after its
 * dialog closes. The forward entry takes the device links down around its dialog and brings them
 * back up afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelreFen.Application.Core;
using LinkToServer = DRADETO.CloudClient.LinkToServer;
using Comm = DRADETO.Communication.Comm;
using DRADETO.LiveDataLog;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Comm;
using SelreFen.IO.Profile;
using SelreFen.Resources;
using DRADETO.UI.Setup;

namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    public class SystemServicesToolsForm : ucForm
    {
        #region controls

        private System.ComponentModel.IContainer components = null;
        private ucToolBar toolBar;
        private ucListItem liUSBVidPid;
        private ucListItem liForward;
        private ucTitleBar titleBar;
        private ucListItem liUpdateLogo;
        private ucListItem liUpdateBootLogo;
        private ucLabel lblCloud;
        private ucListItem liCloudIP;
        private ucListItem liCloudPort;
        private ucListItem liExtStorageTest;
        private ucPanel pnl;
        private ucListItem liManualControl;
        private ucListItem liEditProfiles;
        private ucListItem liLog;
        private ucListOptionsItem liCloudLog;
        #endregion

        public SystemServicesToolsForm()
        {
            InitializeComponent();

            this.toolBar.TitleButtons = TitleButtons.Ok;
            this.liUSBVidPid.Visible = true;
            // Must run in the constructor, because liUSBVidPid_Click casts Tag to ushort and Tag
            // is set only by this method.
            Refresh_liEditPIDVID();

            //Cloud
            liCloudIP.TailText = LinkToServer.LinkProfile.ServerIP;
            liCloudPort.TailText = LinkToServer.LinkProfile.ServerPort.ToString();
            // Index 0 is ON and 1 is OFF, matching the mapping in
            // liCloudLog_OnOptionsSelectedChanged.
            liCloudLog.SelectedIndex = LinkToServer.LinkProfile.LogEnable ? 0 : 1;
        }

        private void liUSBVidPid_Click(object sender, EventArgs e)
        {
            // The current VID is passed to the dialog, and the label is re-read from the device
            // after the dialog closes, whether or not anything changed.
            using (VidPidChangeForm form = new VidPidChangeForm((ushort)this.liUSBVidPid.Tag))
            {
                form.ShowDialog();
                Refresh_liEditPIDVID();
            }
        }

        private void Refresh_liEditPIDVID()
        {
            ushort Pid, Vid;
            USBFn.GetVIDPID(out Vid, out Pid);
            // Shown as four hex digits; for example, a VID of 1118 appears as 045E.
            string tailText = string.Format("VID:{0} PID:{1}", Vid.ToString("X4"), Pid.ToString("X4"));
            this.liUSBVidPid.TailText = tailText;
            // Stored boxed as a ushort, and the click handler's (ushort) cast depends on that
            // exact type.
            this.liUSBVidPid.Tag = Vid;
            // Only two VID values get a fixed label; any other VID is shown as UnKnow.
            if (Vid == 1118)
            {
                this.liUSBVidPid.TailAdditionalText = "Microsoft";
            }
            else if (Vid == 11801)
            {
                this.liUSBVidPid.TailAdditionalText = "DRADETO";
            }
            else
            {
                this.liUSBVidPid.TailAdditionalText = "UnKnow";
            }
        }

        private void liForward_Click(object sender, EventArgs e)
        {
            // Both modules are put to sleep and their links closed before the main USB channel is
            // shut, so nothing else uses the port while ForwardApp runs.
            Controller.Sleep();
            Controller.CommClient.Close();
            Electricity.Sleep();
            Electricity.CommClient.Close();

            //关闭主通讯通道,关闭通讯监控线程
            Comm.CommClients.InitializeUsbClient(false);
            //等待1s,直到原主通讯通道完全关闭
            System.Threading.Thread.Sleep(1000);
            // Reconnection happens only after the modal dialog returns, in this order: controller,
            // electric module, then the main USB channel and its monitor.
            using (ForwardApp appForm = new ForwardApp())
            {
                appForm.ShowDialog();
                Controller.CommClient.Connect();
                Controller.WakeUp();

                Electricity.CommClient.Connect();
                Electricity.WakeUp();

                //打开主通讯通道,打开通讯监控线程
                Comm.CommClients.InitializeUsbClient(true);
            }
        }

        private void liUpdateLogo_Click(object sender, EventArgs e)
        {
            // Created, shown modally and disposed explicitly rather than through a using block.
            var f = new UpdateLogoForm();
            f.ShowDialog();
            f.Dispose();
        }

        private void liUpdateBootLogo_Tapped(object sender, EventArgs e)
        {
            using (Service.Maintenance.UpdateBootLogoForm f = new Service.Maintenance.UpdateBootLogoForm())
            {
                f.Title = this.liUpdateBootLogo.HeadText;
                f.ShowDialog();
            }
        }

        private void liCloudIP_Click(object sender, EventArgs e)
        {
            using (KeypadBox keypad = new KeypadBox())
            {
                keypad.Title = this.liCloudIP.HeadText;
                keypad.PadText = this.liCloudIP.TailText;

                // The entered text goes to the profile exactly as typed, and the label changes
                // only on OK.
                if (keypad.ShowDialog() == DialogResult.OK)
                {
                    this.liCloudIP.TailText = keypad.PadText;
                    LinkToServer.LinkProfile.ServerIP = keypad.PadText;
                }
            }
        }

        private void liCloudPort_Click(object sender, EventArgs e)
        {
            NumericBox _num = new NumericBox();
            _num.Value = LinkToServer.LinkProfile.ServerPort;
            // Zero decimals, so the value converts to an int port without a fraction. The label is
            // then refreshed from the profile rather than from the box.
            _num.Decimals = 0;
            _num.Style = TextStyle.None;
            _num.Title = this.liCloudPort.HeadText;

            if (_num.ShowDialog() == DialogResult.OK)
            {
                LinkToServer.LinkProfile.ServerPort = (int)_num.Value;
                this.liCloudPort.TailText = LinkToServer.LinkProfile.ServerPort.ToString();
            }
            _num.Dispose();
        }

        private void liExtStorageTest_Click(object sender, EventArgs e)
        {
            using (SmartStorageTestForm f = new SmartStorageTestForm())
            {
                f.Title = this.liExtStorageTest.HeadText;
                f.ShowDialog();
            }
        }

        private void liManualControl_Tapped(object sender, EventArgs e)
        {
            using (ManualControlForm f = new ManualControlForm())
            {
                f.Title = this.liManualControl.HeadText;
                f.ShowDialog();
            }
        }

        private void liEditProfiles_Tapped(object sender, EventArgs e)
        {
            // Mode 0 with the edit title; liLog_Tapped opens the same form with mode 1 to view the
            // log.
            using (EditConfigFileForm f = new EditConfigFileForm(0, StringsManager.GetString("DRADETO_Setup_EditConfigFile")))
            {
                f.ShowDialog();
            }
        }

        private void liLog_Tapped(object sender, EventArgs e)
        {
            using (EditConfigFileForm f = new EditConfigFileForm(1, StringsManager.GetString("DRADETO_Settings_ViewLog")))
            {
                f.ShowDialog();
            }
        }

        private void liAddressType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {

        }

        private void liWLANOnOff_SelectedChanged(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        [System.Runtime.InteropServices.DllImport("UFNControllerUpdater.dll")]
        static extern bool UpdateUFNController(Int32 ufnType);

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liUSBVidPid = new DRADETO.Windows.Forms.ucListItem();
            this.liForward = new DRADETO.Windows.Forms.ucListItem();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.liUpdateLogo = new DRADETO.Windows.Forms.ucListItem();
            this.liUpdateBootLogo = new DRADETO.Windows.Forms.ucListItem();
            this.lblCloud = new DRADETO.Windows.Forms.ucLabel();
            this.liCloudIP = new DRADETO.Windows.Forms.ucListItem();
            this.liCloudPort = new DRADETO.Windows.Forms.ucListItem();
            this.liExtStorageTest = new DRADETO.Windows.Forms.ucListItem();
            this.pnl = new DRADETO.Windows.Forms.ucPanel();
            this.liLog = new DRADETO.Windows.Forms.ucListItem();
            this.liEditProfiles = new DRADETO.Windows.Forms.ucListItem();
            this.liManualControl = new DRADETO.Windows.Forms.ucListItem();
            this.liCloudLog = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liUSBVidPid
            // 
            this.liUSBVidPid.HeadText = "USB Vid Pid";
            this.liUSBVidPid.LocalizableHeadTextKeyword = "DRADETO_Service_SystemVidPid";
            this.liUSBVidPid.Location = new System.Drawing.Point(5, 5);
            this.liUSBVidPid.Name = "liUSBVidPid";
            this.liUSBVidPid.Size = new System.Drawing.Size(530, 55);
            this.liUSBVidPid.TabIndex = 2;
            this.liUSBVidPid.Tapped += new System.EventHandler(this.liUSBVidPid_Click);
            // 
            // liForward
            // 
            this.liForward.HeadText = "Forward";
            this.liForward.LocalizableHeadTextKeyword = "DRADETO_Service_ForwardApp";
            this.liForward.Location = new System.Drawing.Point(5, 60);
            this.liForward.Name = "liForward";
            this.liForward.Size = new System.Drawing.Size(530, 55);
            this.liForward.TabIndex = 3;
            this.liForward.Tapped += new System.EventHandler(this.liForward_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 4;
            this.titleBar.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Services_SystemTool");
            // 
            // liUpdateLogo
            // 
            this.liUpdateLogo.HeadText = "Update Logo";
            this.liUpdateLogo.LocalizableHeadTextKeyword = "DRADETO_Services_UpdateLogo";
            this.liUpdateLogo.Location = new System.Drawing.Point(5, 115);
            this.liUpdateLogo.Name = "liUpdateLogo";
            this.liUpdateLogo.Size = new System.Drawing.Size(530, 55);
            this.liUpdateLogo.TabIndex = 6;
            this.liUpdateLogo.Tapped += new System.EventHandler(this.liUpdateLogo_Click);
            // 
            // liUpdateBootLogo
            // 
            this.liUpdateBootLogo.HeadText = "Update Boot Logo";
            this.liUpdateBootLogo.LocalizableHeadTextKeyword = "DRADETO_Services_UpdateBootLogo";
            this.liUpdateBootLogo.Location = new System.Drawing.Point(5, 170);
            this.liUpdateBootLogo.Name = "liUpdateBootLogo";
            this.liUpdateBootLogo.Size = new System.Drawing.Size(530, 55);
            this.liUpdateBootLogo.Tapped += new System.EventHandler(this.liUpdateBootLogo_Tapped);
            // 
            // lblCloud
            // 
            this.lblCloud.Alignment = DRADETO.Windows.Forms.Alignment.MiddleCenter;
            this.lblCloud.BackColor = DRADETO.Resources.ThemesManager.Theme.LableTitleBackColor;
            this.lblCloud.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblCloud.ForeColor = DRADETO.Resources.ThemesManager.Theme.LableTitleForeColor;
            this.lblCloud.LocalizableTextKeyword = "DRADETO_CloudServices";
            this.lblCloud.Location = new System.Drawing.Point(5, 445);
            this.lblCloud.Name = "lblCloud";
            this.lblCloud.Size = new System.Drawing.Size(530, 35);
            this.lblCloud.TabIndex = 16;
            this.lblCloud.Text = "ACloud Services";
            this.lblCloud.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblCloud.Transparent = false;
            // 
            // liCloudIP
            // 
            this.liCloudIP.HeadText = "IP Address";
            this.liCloudIP.LocalizableHeadTextKeyword = "DRADETO_CloudServices_RemoteIP";
            this.liCloudIP.Location = new System.Drawing.Point(5, 480);
            this.liCloudIP.Name = "liCloudIP";
            this.liCloudIP.Size = new System.Drawing.Size(530, 55);
            this.liCloudIP.TabIndex = 17;
            this.liCloudIP.Tapped += new System.EventHandler(this.liCloudIP_Click);
            // 
            // liCloudPort
            // 
            this.liCloudPort.HeadText = "Port ";
            this.liCloudPort.LocalizableHeadTextKeyword = "DRADETO_CloudServices_RemotePort";
            this.liCloudPort.Location = new System.Drawing.Point(5, 535);
            this.liCloudPort.Name = "liCloudPort";
            this.liCloudPort.Size = new System.Drawing.Size(530, 55);
            this.liCloudPort.TabIndex = 18;
            this.liCloudPort.Tapped += new System.EventHandler(this.liCloudPort_Click);
            // 
            // liExtStorageTest
            // 
            this.liExtStorageTest.HeadText = "Smart storage test";
            this.liExtStorageTest.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_ExtStorageTest";
            this.liExtStorageTest.Location = new System.Drawing.Point(5, 225);
            this.liExtStorageTest.Name = "liExtStorageTest";
            this.liExtStorageTest.Size = new System.Drawing.Size(530, 55);
            this.liExtStorageTest.TabIndex = 20;
            this.liExtStorageTest.Text = "ucListItem1";
            this.liExtStorageTest.Tapped += new System.EventHandler(this.liExtStorageTest_Click);
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Controls.Add(this.liLog);
            this.pnl.Controls.Add(this.liEditProfiles);
            this.pnl.Controls.Add(this.liManualControl);
            this.pnl.Controls.Add(this.liUSBVidPid);
            this.pnl.Controls.Add(this.liExtStorageTest);
            this.pnl.Controls.Add(this.lblCloud);
            this.pnl.Controls.Add(this.liCloudPort);
            this.pnl.Controls.Add(this.liForward);
            this.pnl.Controls.Add(this.liCloudIP);
            this.pnl.Controls.Add(this.liUpdateLogo);
            this.pnl.Controls.Add(this.liUpdateBootLogo);
            this.pnl.Controls.Add(this.liCloudLog);
            this.pnl.Location = new System.Drawing.Point(0, 55);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 425);
            // 
            // liLog
            // 
            this.liLog.HeadText = "System Log";
            this.liLog.LocalizableHeadTextKeyword = "DRADETO_Settings_ViewLog";
            this.liLog.Location = new System.Drawing.Point(5, 390);
            this.liLog.Name = "liLog";
            this.liLog.Size = new System.Drawing.Size(530, 55);
            this.liLog.TabIndex = 23;
            this.liLog.Text = "ucListItem1";
            this.liLog.Tapped += new System.EventHandler(this.liLog_Tapped);
            // 
            // liEditProfiles
            // 
            this.liEditProfiles.HeadText = "Edit Config File";
            this.liEditProfiles.LocalizableHeadTextKeyword = "DRADETO_Setup_EditConfigFile";
            this.liEditProfiles.Location = new System.Drawing.Point(5, 335);
            this.liEditProfiles.Name = "liEditProfiles";
            this.liEditProfiles.Size = new System.Drawing.Size(530, 55);
            this.liEditProfiles.TabIndex = 22;
            this.liEditProfiles.Text = "ucListItem1";
            this.liEditProfiles.Tapped += new System.EventHandler(this.liEditProfiles_Tapped);
            // 
            // liManualControl
            // 
            this.liManualControl.HeadText = "Manual Control";
            this.liManualControl.LocalizableHeadTextKeyword = "ToolsMenu_ManualControl";
            this.liManualControl.Location = new System.Drawing.Point(5, 280);
            this.liManualControl.Name = "liManualControl";
            this.liManualControl.Size = new System.Drawing.Size(530, 55);
            this.liManualControl.TabIndex = 21;
            this.liManualControl.Text = "ucListItem1";
            this.liManualControl.Tapped += new System.EventHandler(this.liManualControl_Tapped);
            // 
            // liCloudLog
            // 
            this.liCloudLog.Border = true;
            this.liCloudLog.HeadText = "Cloud Service Log";
            this.liCloudLog.LocalizableHeadTextKeyword = "";
            this.liCloudLog.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_On",
        "DRADETO_Off"};
            this.liCloudLog.Location = new System.Drawing.Point(5, 590);
            this.liCloudLog.Name = "liCloudLog";
            this.liCloudLog.OptionsTexts = new string[] {
        "ON",
        "OFF"};
            this.liCloudLog.Size = new System.Drawing.Size(530, 55);
            this.liCloudLog.TabIndex = 25;
            this.liCloudLog.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liCloudLog_OnOptionsSelectedChanged);
            // 
            // SystemServicesToolsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SystemServicesToolsForm";
            this.Text = "DRADETO_Setup_SystemServicesForm";
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void liCloudLog_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Index 0 (ON) enables cloud logging, and any other index disables it.
            LinkToServer.LinkProfile.LogEnable = (0 == (int)this.liCloudLog.SelectedIndex) ? true : false;
        }

        #endregion
    }
}
