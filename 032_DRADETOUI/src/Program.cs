using System;
using System.IO;
using System.Windows.Forms;
using DRADETO.CloudClient.LinkToServer;
using DRADETO.Communication.Comm;
using DRADETO.Core;
using DRADETO.Core.Configs.Settings;
using DRADETO.Core.Platform;
using DRADETO.Core.Settings;
using DRADETO.Diagnosis;
using DRADETO.LiveDataLog;
using DRADETO.Marketing.Authoriaztion;
using DRADETO.Module.Controller;
using DRADETO.Module.Controller.Diagnosis;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Diagnosis;
using DRADETO.RemoteUpdater;
using DRADETO.Resources;
using DRADETO.Resources.Themes;
using DRADETO.SCPI;
using DRADETO.UI.Base.Application;
using DRADETO.UI.Components;
using DRADETO.UI.Setup;
using DRADETO.UI.Setup.Service.Update;
using DRADETO.Wlan.BT.Lrd;
using SelreFen.Application.Core;
using SelreFen.Application.ExceptionV2;
using SelreFen.Comm.Core;
using SelreFen.Communication.Core;
using SelreFen.Protocols.SCPI;
using SelreFen.SensorLib.DataAccess;

namespace DRADETO.UI
{
    static class Program
    {
        /// <summary>
        /// The program's start: sets the language and the theme, refuses to run once the authorization has
        /// expired, connects the boards, registers the diagnosis items and runs the power-on
        /// diagnosis, starts the running diagnosis, the live data log, the SCPI remote commands
        /// (on the loopback port of the host setting "ScpiPort", any free port without it), the
        /// operating-time statistics, the stand-ins of the cloud and update servers, the cloud link
        /// and Bluetooth when they are switched on, asks for the boot password when it is enabled, asks
        /// for date and time on the first start and runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            PlatformHelper.WaitForRestart();
            Application.EnableVisualStyles();
            Backup.Restore();
            Backup.Write();

            StringsManager.SetCurrentLanguage(Helper.GetCurrentLanguageName());
            ThemeResourceManager.Load(SystemSettings.SelectedThemeName);

            if (AuthorizationExpiration.IsExpired)
            {
                IMessageBox.Show("The authorization of this instrument has expired.", "DRADETO",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            TableUUTSensor.DataSource = Path.Combine(FilePath.Profiles, "UUTSensor.db");
            RegisterBoards();
            FollowSystemTemperatureUnit(SystemSettings.SystemTemperatureUnit);
            SystemSettings.OnSystemTemperatureUnitChanged += FollowSystemTemperatureUnit;
            Controller.Initialize();
            Electricity.Initialize();

            MainBoardMapping.InitItems((DeviceType)Controller.Entity.ControllerType);
            ControlBoardMapping.InitDiagItems();
            ElectricBoardMapping.InitItems();
            ElectricBoardPowerOnDiagnosis.PowerOnDiagnosis();
            SelfTestManager.InitialRunningDiagnosis((int)Controller.Entity.ControllerType);
            LiveDataLogger.Initialize(FilePath.LiveDataLogFilePath);
            SCPICommand.InitialApplicationCommands();
            int scpiPort;
            int.TryParse(DRADETOHost.Read("ScpiPort", "0"), out scpiPort);
            new TcpLineServer(scpiPort, ScpiListener.Entity.ProcessLine).Start();
            TimeStatisticsLog.Entity.Start();
            new CloudServer.StandInServer(LinkProfile.ServerPort).Start();
            if (LinkProfile.LinkedToServer) ClientWrapper.Enable();
            if (BTSettingProfile.IsOpened) BT.Entity.Open();
            if (CommClients.BLEAvaliable) GC.KeepAlive(DRADETO.BTLE.BLE.Entity); // the module starts with its one instance
            UpdateServer.UpdateServerStandIn.Start(UpdateService.UpdateProfile.ServerUrl, (DRADETOHost.AppVersion.Major + 1) + ".0.0");

            if (DRADETOHost.BootUpPasswordProtectionEnable
                && !AuthorityManagerHelper.CheckDataSecurityPassword(null))
            {
                return;
            }

            if (!SystemSettings.Initialized)
            {
                using (DateTimeForm form = new DateTimeForm(true, Controller.IsControllerInitializedOk))
                    form.ShowDialog();
                SystemSettings.Initialized = true;
            }

            Application.Run(new MainForm());
        }

        /// <summary>
        /// The block and UUT temperatures are shown in the system temperature unit.
        /// </summary>
        static void FollowSystemTemperatureUnit(TemperatureUnit unit)
        {
            Controller.Entity.TemperatureUnit = unit;
            ExternalReferenceChannel.Entity.TemperatureUnit = unit;
            foreach (ElectricalChannel ch in new[] { ElectricalChannel.CHA_RTD, ElectricalChannel.CHB_RTD, ElectricalChannel.CHA_TC, ElectricalChannel.CHB_TC })
                ((TemperatureSensorChannel)ch).TemperatureUnit = unit;
        }

        /// <summary>
        /// This machine has no controller and electrical boards: their stand-ins answer on the
        /// port names the host settings give the boards' clients, the controller board as the
        /// type the host setting "ControllerType" names, if any. Nor has it a USB function link:
        /// its stand-in carries the link over the loopback port of the host setting "UsbLinkPort".
        /// </summary>
        static void RegisterBoards()
        {
            Devices.ControllerBoard block = new Devices.ControllerBoard();
            ControllerType type;
            if (Enum.TryParse(DRADETOHost.Read("ControllerType", null), true, out type)) block.Type = (byte)type;
            VirtualPorts.Register(CommClients.ControllerClient.PortName, block);
            VirtualPorts.Register(CommClients.ElectricityClient.PortName, new Devices.ElectricalBoard(block));
            int usbLinkPort;
            int.TryParse(DRADETOHost.Read("UsbLinkPort", "0"), out usbLinkPort);
            VirtualPorts.Register(CommClients.UsbClient.PortName, new Devices.UsbFunctionLink(usbLinkPort));
        }
    }
}
