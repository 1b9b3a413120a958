using System;
using System.Globalization;
using System.IO;
using System.Threading;

using SelreFen.Application.Core;
using SelreFen.Protocols.SCPI;

using DRADETO.Core;
using DRADETO.Diagnosis;
using DRADETO.LiveDataLog;
using DRADETO.Module.Electric;
using DRADETO.UI.Base.Application;
using DRADETO.UI.Setup;
using DRADETO.UI.Setup.Service.Update;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// State of the last update DIAGnostic:SYSTem:UPDAte started: 0 none, 1 running, 2 done, -1 failed.
        /// </summary>
        private static int updateStatus;

        /// <summary>
        /// DIAGnostic:VirtualDiagnosis 0|1 : turns the simulated faults on or off.
        /// </summary>
        private static bool SetVirtualDiagnosisState(CommandInfo commandInfo)
        {
            VirtualDiagnosisManager.IsVirtualStateOn = GetParam(commandInfo, 0) == "1";
            return true;
        }

        /// <summary>
        /// DIAGnostic:VirtualDiagnosisItemError 0|1,"code,code,..." : sets simulated fault codes.
        /// </summary>
        private static bool SetVirtualDiagnosisItems(CommandInfo commandInfo)
        {
            bool isError = GetParam(commandInfo, 0) == "1";
            string[] codes = GetParam(commandInfo, 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int[] values = new int[codes.Length];
            for (int i = 0; i < codes.Length; i++)
            {
                if (!int.TryParse(codes[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
                {
                    AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                    return false;
                }
            }
            foreach (int code in values) VirtualDiagnosisManager.SetItemState(code, isError);
            return true;
        }

        /// <summary>
        /// DIAGnostic:EXCeption:SET item,bool : switches a simulated exception item, of the main
        /// board (101-109) or of the electrical board (301-313).
        /// </summary>
        private static bool SetExceptionTestEnable(CommandInfo commandInfo)
        {
            double item;
            if (!TryGetInRange(commandInfo, 0, 0, ushort.MaxValue, out item)) return false;
            bool on = ParseBool(GetParam(commandInfo, 1));
            bool taken = ExceptionSimluateTest.Entity.SetExceptiomItemEnable((ushort)item, on);
            taken = ElectricityExceptionSimulate.Entity.SetExceptiomItemEnable((ushort)item, on) || taken;
            return Done(taken, commandInfo);
        }

        /// <summary>
        /// DIAGnostic:DIAGnosis 0|1 : starts or suspends the running self test.
        /// </summary>
        private static bool DiagnosisEnable(CommandInfo commandInfo)
        {
            if (GetParam(commandInfo, 0) == "1") SelfTestManager.StartRunningDiagnosis();
            else SelfTestManager.SuspendRunningDiagnosis();
            return true;
        }

        /// <summary>
        /// DIAGnostic:StatisticalTime? : "running minutes,controlling minutes".
        /// </summary>
        private static bool GetStatisticsTime(CommandInfo commandInfo)
        {
            WorkingTime time = WorkingTime.Entity;
            Entity.WriteToOutBuffer(string.Format("{0},{1}", (long)time.RunningTime.TotalMinutes, (long)time.ControlingTime.TotalMinutes));
            return true;
        }

        /// <summary>
        /// DIAGnostic:LiveDate:Run 0|1 : starts or stops the live data log.
        /// </summary>
        private static bool SetLiveDataLogState(CommandInfo commandInfo)
        {
            if (GetParam(commandInfo, 0) == "1") LiveDataLogger.Initialize(FilePath.LiveDataLogFilePath);
            else LiveDataLogger.Uninitialize();
            return true;
        }

        /// <summary>
        /// DIAGnostic:SYSTem:UPDAte "package"[,APP|DDLib|Language] : installs a package in the
        /// background (a program package restarts the program).
        /// </summary>
        private static bool GotoUpdate(CommandInfo commandInfo)
        {
            string file = GetPath(GetParam(commandInfo, 0));
            if (!File.Exists(file))
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            string kind = GetParam(commandInfo, 1) ?? "APP";
            updateStatus = 1;
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    bool done;
                    if (kind.Equals("DDLib", StringComparison.OrdinalIgnoreCase)) done = UpdateHelper.UpdateDDLibrary(file);
                    else if (kind.Equals("Language", StringComparison.OrdinalIgnoreCase)) done = UpdateHelper.UpdateLanguage(file);
                    else done = UpdateHelper.Update(file);
                    updateStatus = done ? 2 : -1;
                }
                catch (Exception ex)
                {
                    SelreFen.IO.Log.LogHelper.WriteError(typeof(SCPICommand), "Update failed: " + ex);
                    updateStatus = -1;
                }
            });
            return true;
        }

        /// <summary>
        /// DIAGnostic:SYSTem:UPDAte? : 0 none, 1 running, 2 done, -1 failed.
        /// </summary>
        private static bool GetToolingUpdateStatus(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(updateStatus.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// DIAGnostic:SYSTem:VPID? : the USB identity the link reports (MICRosoft|TelveRia).
        /// </summary>
        private static bool GetSystemVidPid(CommandInfo commandInfo)
        {
            string value = ReadHostField("UsbVidPid");
            Entity.WriteToOutBuffer(string.IsNullOrEmpty(value) ? "TelveRia" : value);
            return true;
        }

        /// <summary>
        /// DIAGnostic:SYSTem:VPID MICRosoft|TelveRia : the USB identity (applies after a restart).
        /// </summary>
        private static bool SetSystemVidPid(CommandInfo commandInfo)
        {
            WriteHostField("UsbVidPid", GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>
        /// DIAGnostic:SYSTem:RESTore role,password[,restart] : factory restore (the factory admin
        /// password restores as administrator, the data password as technician).
        /// </summary>
        private static bool RestoreSystem(CommandInfo commandInfo)
        {
            CalibrationRole role;
            if (!CheckRole(commandInfo, out role)) return false;
            FactoryRestore.Reset(GetParam(commandInfo, 1));
            if (GetParam(commandInfo, 2) == "1") return SystemReboot(commandInfo);
            return true;
        }

        /// <summary>
        /// A diagnosis result file below the diagnosis log folder, or null (DataOutOfRange queued).
        /// </summary>
        private static string GetDiagnosisFile(CommandInfo commandInfo)
        {
            string file = Path.Combine(FilePath.DiagnosisLog, GetParam(commandInfo, 0).Replace('\\', Path.DirectorySeparatorChar));
            if (File.Exists(file)) return file;
            AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
            return null;
        }

        /// <summary>
        /// APPLication:DATas:DIAGnosis:RESult:LENGth? "file" : the length in bytes of a diagnosis result file.
        /// </summary>
        private static bool GetDiagnosisDataResultsLength(CommandInfo commandInfo)
        {
            string file = GetDiagnosisFile(commandInfo);
            if (file == null) return false;
            Entity.WriteToOutBuffer(new FileInfo(file).Length.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// APPLication:DATas:DIAGnosis:RESult:DATa? "file",offset,length : a part of a diagnosis
        /// result file in base64.
        /// </summary>
        private static bool GetDiagnosisDataResult(CommandInfo commandInfo)
        {
            string file = GetDiagnosisFile(commandInfo);
            if (file == null) return false;
            double offset, length;
            if (!TryGetDouble(commandInfo, 1, out offset) || !TryGetDouble(commandInfo, 2, out length)) return false;
            byte[] bytes = File.ReadAllBytes(file);
            if (offset < 0 || length < 0 || offset > bytes.Length)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            int count = (int)Math.Min(length, bytes.Length - offset);
            Entity.WriteToOutBuffer(Convert.ToBase64String(bytes, (int)offset, count));
            return true;
        }
    }
}
