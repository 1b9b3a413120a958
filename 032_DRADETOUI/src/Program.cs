using System;
using System.IO;
using System.Windows.Forms;
using DRADETO.Communication.Comm;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Diagnosis;
using DRADETO.LiveDataLog;
using DRADETO.Marketing.Authoriaztion;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Base.Application;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.SensorLib.DataAccess;

namespace DRADETO.UI
{
    static class Program
    {
        /// <summary>
        /// The program's start: sets the language, refuses to run once the authorization has
        /// expired, connects the boards, starts the running diagnosis, the live data log and the
        /// operating-time statistics, asks for the boot password when it is enabled and runs the
        /// main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            StringsManager.SetCurrentLanguage(Helper.GetCurrentLanguageName());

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

            SelfTestManager.InitialRunningDiagnosis((int)Controller.Entity.ControllerType);
            LiveDataLogger.Initialize(FilePath.LiveDataLogFilePath);
            TimeStatisticsLog.Entity.Start();

            if (DRADETOHost.BootUpPasswordProtectionEnable
                && !AuthorityManagerHelper.CheckDataSecurityPassword(null))
            {
                return;
            }

            Application.Run(new MainForm());
        }

        /// <summary>
        /// The block temperatures are shown in the system temperature unit.
        /// </summary>
        static void FollowSystemTemperatureUnit(TemperatureUnit unit)
        {
            Controller.Entity.TemperatureUnit = unit;
            ExternalReferenceChannel.Entity.TemperatureUnit = unit;
        }

        /// <summary>
        /// This machine has no controller and electrical boards: their stand-ins answer on the
        /// port names the host settings give the boards' clients.
        /// </summary>
        static void RegisterBoards()
        {
            Devices.ControllerBoard block = new Devices.ControllerBoard();
            VirtualPorts.Register(CommClients.ControllerClient.PortName, block);
            VirtualPorts.Register(CommClients.ElectricityClient.PortName, new Devices.ElectricalBoard(block));
        }
    }
}
