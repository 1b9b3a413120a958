/*
 * Fills a borderless product-information screen with the host model, serial number, range and
 * version strings for the host app, controller, operating system and optional electric, Wi-Fi and
 * Bluetooth modules. The constructor runs the designer layout first, then writes each row's tail
 * texts from global module entities and settings. Optional rows are hidden when their module is
 * absent, and a running Y position moves the Wi-Fi and Bluetooth rows up under the last row shown.
 * The OS kernel and board versions come from the registry through GetSystemVersion.
 */
using System;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.Module.Controller;
using DRADETO.Windows.Forms;
using DRADETO.UI.Base;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Wlan;
using Comm = DRADETO.Communication.Comm;
using DRADETO.BTLE;
using DRADETO.Wlan.BT.Lrd;
using DRADETO.Module.Electric;

using SelreFen.IO.Log;
using Settings = DRADETO.Core.Settings;

namespace DRADETO.UI.Setup
{
    public class InformationForm : ucForm
    {
        ucTitleBar titleBar;
        ucListItem liElectricity;
        ucListItem liController;
        ucListItem liMain;
        ucListItem liSystem;
        ucListItem liWifi;
        ucListItem liHost;
        ucToolBar toolBar;
        ucListItem liBT;
        ucPanel pnlList;
        ucLabel lblBasicInfo;
        ucLabel lblVersionInfo;
        ucListItem liRange;
        ucListItem liModel;
        /// <summary>
        /// Designer component container, released in Dispose only when disposing managed resources.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public InformationForm()
        {
            this.InitializeComponent();

            // Holds layout while rows are moved and hidden; ResumeLayout(false) at the end
            // releases it without forcing an immediate layout pass.
            this.SuspendLayout();

            this.lblVersionInfo.Transparent = this.lblBasicInfo.Transparent = false;

            this.lblBasicInfo.BackColor = this.lblVersionInfo.BackColor = ThemesManager.Theme.LableTitleBackColor;
            this.lblBasicInfo.ForeColor = this.lblVersionInfo.ForeColor = ThemesManager.Theme.LableTitleForeColor;

            // Host
            this.liModel.TailText = Settings.DRADETOHost.Model;
            this.liMain.TailText = Settings.DRADETOHost.SerialNumber;
            this.liRange.TailText = Settings.DRADETOHost.GetRangeText();
            // The host row shows a fixed product label as its additional text and the app version
            // as its main tail text.
            this.liHost.TailAdditionalText = "DRADETO";
            this.liHost.TailText = Settings.DRADETOHost.AppVersion.ToString();

            // Controller
            this.liController.TailAdditionalText = Controller.Entity.HWVersion.ToString();
            this.liController.TailText = Controller.Entity.SWVersion.ToString();

            // System
            string softVer = "";
            string hardVer = "";

            // The return value is ignored: on failure the row shows whatever was read before the
            // exception, or empty strings if nothing was read.
            this.GetSystemVersion(out softVer, out hardVer);

            this.liSystem.TailAdditionalText = hardVer;
            this.liSystem.TailText = softVer;

            // Starting Y for the optional rows is the controller row's bottom, 345 + 55 = 400 in
            // the designer layout. With the electric board hidden, Wi-Fi moves up to 400; with it
            // shown, top becomes 455.
            int top = this.liController.Bottom;

            // Eletricity
            if (Electricity.Enabled)
            {
                top = this.liElectricity.Bottom;
                this.liElectricity.Visible = true;
                this.liElectricity.TailAdditionalText = Electricity.Entity.HWVersion.ToString();
                this.liElectricity.TailText = Electricity.Entity.SWVersion.ToString();
            }
            else
            {
                this.liElectricity.Visible = false;
            }

            // WIFI
            if (Settings.DRADETOHost.WLANEnable)
            {
                this.liWifi.Top = top;

                this.liWifi.TailAdditionalText = DRADETO.Wlan.WIFI.Lrd.WLAN.Entity.HwVersion;
                this.liWifi.TailText = string.Format("{0}", DRADETO.Wlan.WIFI.Lrd.WLAN.Entity.FwVersion);
                // Advance the running position so the Bluetooth row stacks directly under Wi-Fi.
                top = this.liWifi.Bottom;
            }
            else
            {
                this.liWifi.Visible = false;
            }

            // BT.
            if (Comm.CommClients.BTAvaliable)
            {
                this.liBT.Top = top;
                string bthHci = string.Empty;
                string bthLmp = string.Empty;
                // Both strings are filled through ref; they may carry NUL characters, which are
                // trimmed before display.
                DRADETO.Wlan.BT.Lrd.BT.Entity.GetStackVersions(ref bthHci, ref bthLmp);

                byte[] lmpVersion = new byte[16];
                short[] lmpSubversion = new short[16];
                byte[] manufacturerNameByte1 = new byte[16];
                short[] manufacturerNameByte2 = new short[16];
                short[] lmpFeaturePages = new short[16];
                byte[] hciVersion = new byte[16];
                BT.BthReadLocalVersion(lmpVersion,
                                    lmpSubversion,
                                    manufacturerNameByte1,
                                    manufacturerNameByte2,
                                    lmpFeaturePages,
                                    hciVersion);

                this.liBT.TailAdditionalText = bthHci.Trim('\0');
                this.liBT.TailText = bthLmp.Trim('\0');
            }
            else if(Comm.CommClients.BLEAvaliable && BLE.Entity.IsInitialize)
            {
                // Reached only when classic Bluetooth is not available and the BLE entity reports
                // it is initialized.
                this.liBT.Top = top;
                this.liBT.TailAdditionalText = BLE.Entity.FwVersion;
                this.liBT.TailText = BLE.Entity.HwVersion;
                top = this.liBT.Bottom;
            }
            else
            {
                // A hidden Bluetooth row leaves top unchanged.
                this.liBT.Visible = false;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Reads the kernel and board version values from the Ident registry key; returns false on
        /// any exception, with the out values left as set so far.
        /// </summary>
        private bool GetSystemVersion(out string softVer, out string hardVer)
        {
            softVer = string.Empty;
            hardVer = string.Empty;

            try 
            {
                // Registry.GetValue returns the "" default when the value is missing, but null
                // when the key itself is absent, so ToString then throws and the catch returns
                // false.
                softVer = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "KernelVersion", "").ToString();
                hardVer = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "BoardVersion", "").ToString();
            }
            catch
            {
                // Get Ident System Version Failed.
                return false;
            }
            // Get Ident System Version successfully.
            return true;
        }

        /// <summary>
        /// Disposes the designer container before the base form releases its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.liElectricity = new DRADETO.Windows.Forms.ucListItem();
            this.liController = new DRADETO.Windows.Forms.ucListItem();
            this.liMain = new DRADETO.Windows.Forms.ucListItem();
            this.liSystem = new DRADETO.Windows.Forms.ucListItem();
            this.liWifi = new DRADETO.Windows.Forms.ucListItem();
            this.liHost = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liBT = new DRADETO.Windows.Forms.ucListItem();
            this.pnlList = new DRADETO.Windows.Forms.ucPanel();
            this.liRange = new DRADETO.Windows.Forms.ucListItem();
            this.lblBasicInfo = new DRADETO.Windows.Forms.ucLabel();
            this.lblVersionInfo = new DRADETO.Windows.Forms.ucLabel();
            this.liModel = new DRADETO.Windows.Forms.ucListItem();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = ((System.Drawing.Image)(null));
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_ProductInfo";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Product Information";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liElectricity
            // 
            this.liElectricity.HeadText = "Electric Board";
            this.liElectricity.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Default;
            this.liElectricity.LocalizableHeadTextKeyword = "DRADETO_Information_Electricity";
            this.liElectricity.Location = new System.Drawing.Point(5, 400);
            this.liElectricity.Name = "liElectricity";
            this.liElectricity.Size = new System.Drawing.Size(530, 55);
            this.liElectricity.TabIndex = 6;
            // 
            // liController
            // 
            this.liController.HeadText = "Control Board";
            this.liController.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Default;
            this.liController.LocalizableHeadTextKeyword = "DRADETO_Information_Controller";
            this.liController.Location = new System.Drawing.Point(5, 345);
            this.liController.Name = "liController";
            this.liController.Size = new System.Drawing.Size(530, 55);
            this.liController.TabIndex = 7;
            // 
            // liMain
            // 
            this.liMain.HeadText = "Serial Number";
            this.liMain.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Default;
            this.liMain.LocalizableHeadTextKeyword = "DRADETO_SN";
            this.liMain.Location = new System.Drawing.Point(5, 90);
            this.liMain.Name = "liMain";
            this.liMain.Size = new System.Drawing.Size(530, 55);
            this.liMain.TabIndex = 8;
            // 
            // liSystem
            // 
            this.liSystem.HeadText = "System Version";
            this.liSystem.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Default;
            this.liSystem.LocalizableHeadTextKeyword = "DRADETO_Information_SystemVersion";
            this.liSystem.Location = new System.Drawing.Point(5, 290);
            this.liSystem.Name = "liSystem";
            this.liSystem.Size = new System.Drawing.Size(530, 55);
            this.liSystem.TabIndex = 9;
            // 
            // liWifi
            // 
            this.liWifi.HeadText = "WIFI";
            this.liWifi.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Default;
            this.liWifi.LocalizableHeadTextKeyword = "DRADETO_Information_WIFI";
            this.liWifi.Location = new System.Drawing.Point(5, 455);
            this.liWifi.Name = "liWifi";
            this.liWifi.Size = new System.Drawing.Size(530, 55);
            this.liWifi.TabIndex = 10;
            // 
            // liHost
            // 
            this.liHost.HeadText = "Host";
            this.liHost.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Default;
            this.liHost.LocalizableHeadTextKeyword = "DRADETO_Information_Host";
            this.liHost.Location = new System.Drawing.Point(5, 235);
            this.liHost.Name = "liHost";
            this.liHost.Size = new System.Drawing.Size(530, 55);
            this.liHost.TabIndex = 12;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // liBT
            // 
            this.liBT.HeadText = "Bluetooth";
            this.liBT.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Default;
            this.liBT.LocalizableHeadTextKeyword = "DRADETO_Bluetooth";
            this.liBT.Location = new System.Drawing.Point(5, 510);
            this.liBT.Name = "liBT";
            this.liBT.Size = new System.Drawing.Size(530, 55);
            this.liBT.TabIndex = 13;
            // 
            // pnlList
            // 
            this.pnlList.AutoScroll = true;
            this.pnlList.Controls.Add(this.liModel);
            this.pnlList.Controls.Add(this.liRange);
            this.pnlList.Controls.Add(this.lblBasicInfo);
            this.pnlList.Controls.Add(this.liBT);
            this.pnlList.Controls.Add(this.liMain);
            this.pnlList.Controls.Add(this.liHost);
            this.pnlList.Controls.Add(this.liWifi);
            this.pnlList.Controls.Add(this.liElectricity);
            this.pnlList.Controls.Add(this.liSystem);
            this.pnlList.Controls.Add(this.liController);
            this.pnlList.Controls.Add(this.lblVersionInfo);
            this.pnlList.Location = new System.Drawing.Point(0, 55);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(540, 425);
            // 
            // liRange
            // 
            this.liRange.HeadText = "Range";
            this.liRange.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Default;
            this.liRange.LocalizableHeadTextKeyword = "DRADETO_Range";
            this.liRange.Location = new System.Drawing.Point(5, 145);
            this.liRange.Name = "liRange";
            this.liRange.Size = new System.Drawing.Size(530, 55);
            this.liRange.TabIndex = 16;
            // 
            // lblBasicInfo
            // 
            this.lblBasicInfo.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblBasicInfo.LocalizableTextKeyword = "DRADETO_Information_BasicInfo";
            this.lblBasicInfo.Location = new System.Drawing.Point(5, 0);
            this.lblBasicInfo.Name = "lblBasicInfo";
            this.lblBasicInfo.Size = new System.Drawing.Size(530, 35);
            this.lblBasicInfo.TabIndex = 14;
            this.lblBasicInfo.Text = "Basic Information";
            this.lblBasicInfo.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // lblVersionInfo
            // 
            this.lblVersionInfo.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblVersionInfo.LocalizableTextKeyword = "DRADETO_Information_VersionInfo";
            this.lblVersionInfo.Location = new System.Drawing.Point(5, 200);
            this.lblVersionInfo.Name = "lblVersionInfo";
            this.lblVersionInfo.Size = new System.Drawing.Size(530, 35);
            this.lblVersionInfo.TabIndex = 15;
            this.lblVersionInfo.Text = "Version Information";
            this.lblVersionInfo.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // liModel
            // 
            this.liModel.HeadText = "Model";
            this.liModel.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Default;
            this.liModel.LocalizableHeadTextKeyword = "DRADETO_Information_Model";
            this.liModel.Location = new System.Drawing.Point(5, 35);
            this.liModel.Name = "liModel";
            this.liModel.Size = new System.Drawing.Size(530, 55);
            this.liModel.TabIndex = 17;
            // 
            // InformationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InformationForm";
            this.Text = "DRADETO_Setup_MainInfoForm";
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
