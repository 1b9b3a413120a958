using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using SelreFen.Protocols.SCPI;

using DRADETO.Apps.AppBase;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        #region Application data

        /// <summary>
        /// The app a SCPI data kind names; null (Function_Not_Support queued) for the kinds the
        /// instrument has no app of.
        /// </summary>
        private static IApplication GetApplication(string kind, CommandInfo commandInfo)
        {
            string typeName;
            switch (kind)
            {
                case "POWer": typeName = "PowerQualityApp"; break;
                case "STEP": typeName = "StepTestApp"; break;
                case "SWITch": typeName = "SwitchTestApp"; break;
                default: typeName = null; break;
            }
            IApplication app = typeName == null ? null : Applications.Apps.FirstOrDefault(a => a.GetType().Name == typeName);
            if (app == null || !app.Enable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return null;
            }
            return app;
        }

        /// <summary>
        /// APPLication:DATas:COUNt? kind : the number of records the app stored.
        /// </summary>
        private static bool GetApplicationDataCount(CommandInfo commandInfo)
        {
            IApplication app = GetApplication(GetParam(commandInfo, 0), commandInfo);
            if (app == null) return false;
            Entity.WriteToOutBuffer(app.GetDatasCount().ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// APPLication:DATas:DATa? kind,index : the app's record at the index (JSON).
        /// </summary>
        private static bool GetApplicationData(CommandInfo commandInfo)
        {
            IApplication app = GetApplication(GetParam(commandInfo, 0), commandInfo);
            if (app == null) return false;
            double index;
            if (!TryGetInRange(commandInfo, 1, 0, app.GetDatasCount() - 1, out index)) return false;
            Entity.WriteToOutBuffer(app.GetDataConfigInfo((int)index));
            return true;
        }

        /// <summary>
        /// APPLication:DATas:DELete kind,id : deletes the app's record.
        /// </summary>
        private static bool DeleteApplicationData(CommandInfo commandInfo)
        {
            IApplication app = GetApplication(GetParam(commandInfo, 0), commandInfo);
            if (app == null) return false;
            app.DeleteData(GetParam(commandInfo, 1));
            return true;
        }

        #endregion

        #region Programs

        /// <summary>
        /// The app of a name (its display name or class name), or null (DataOutOfRange queued).
        /// </summary>
        private static IApplication FindApplication(string name, CommandInfo commandInfo)
        {
            IApplication app = Applications.Apps.FirstOrDefault(a => a.GetType().Name.Equals(name, StringComparison.OrdinalIgnoreCase)
                || (a.AppName != null && a.AppName.Equals(name, StringComparison.OrdinalIgnoreCase)));
            if (app == null) AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
            else if (!app.Enable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return null;
            }
            return app;
        }

        /// <summary>
        /// The open windows of an app (those of its namespace).
        /// </summary>
        private static List<Form> GetAppForms(IApplication app)
        {
            string ns = app.GetType().Namespace;
            return Application.OpenForms.Cast<Form>().Where(f => f.GetType().Namespace != null && f.GetType().Namespace.StartsWith(ns)).ToList();
        }

        /// <summary>
        /// PROGram:RUN "app"[,"parameter"] : opens an app on the screen.
        /// </summary>
        private static bool RunProgram(CommandInfo commandInfo)
        {
            IApplication app = FindApplication(GetParam(commandInfo, 0), commandInfo);
            if (app == null) return false;
            return Done(PostToUI(app.Open), commandInfo);
        }

        /// <summary>
        /// PROGram:EXIT ["app"] : closes the app's windows (all apps' windows without a name).
        /// </summary>
        private static bool StopProgram(CommandInfo commandInfo)
        {
            string name = GetParam(commandInfo, 0);
            if (name == null) return SetDisplayBackToHome(commandInfo);
            IApplication app = FindApplication(name, commandInfo);
            if (app == null) return false;
            return OnUI(() =>
            {
                foreach (Form form in Enumerable.Reverse(GetAppForms(app))) form.Close();
                return true;
            });
        }

        /// <summary>
        /// PROGram:STATe? ["app"] : 1 while the app (any app without a name) has a window open.
        /// </summary>
        private static bool QueryProgramState(CommandInfo commandInfo)
        {
            string name = GetParam(commandInfo, 0);
            if (name == null)
            {
                Entity.WriteToOutBuffer(ToText(Applications.Apps.Any(a => GetAppForms(a).Count > 0)));
                return true;
            }
            IApplication app = FindApplication(name, commandInfo);
            if (app == null) return false;
            Entity.WriteToOutBuffer(ToText(GetAppForms(app).Count > 0));
            return true;
        }

        #endregion

        #region Trace

        /// <summary>
        /// The traces: 1 the block temperature, 2 CH A, 3 CH B, sampled each second while running.
        /// </summary>
        private static readonly string[] TraceNames = { "CONTroller", "CH1", "CH2" };

        /// <summary>Most samples a trace keeps.</summary>
        private const int MaxTraceSamples = 3600;

        private static readonly List<double>[] traces = { new List<double>(), new List<double>(), new List<double>() };
        private static System.Threading.Timer traceTimer;

        private static void SampleTraces(object state)
        {
            double[] values = { Controller.Entity.PV, Electricity.Entity.CHA.PV, Electricity.Entity.CHB.PV };
            lock (traces)
            {
                for (int i = 0; i < traces.Length; i++)
                {
                    if (traces[i].Count >= MaxTraceSamples) traces[i].RemoveAt(0);
                    traces[i].Add(values[i]);
                }
            }
        }

        /// <summary>TRACe:CATalog? : "1,CONTroller;2,CH1;3,CH2".</summary>
        private static bool QueryTraceCatalog(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(string.Join(";", TraceNames.Select((n, i) => (i + 1) + "," + n).ToArray()));
            return true;
        }

        /// <summary>
        /// TRACe[n][:DATA]? : the samples of trace n, comma-separated (all traces, separated by ';',
        /// without n).
        /// </summary>
        private static bool QueryTraceData(CommandInfo commandInfo)
        {
            int n = commandInfo.Suffixes.Length > 0 ? commandInfo.Suffixes[0] : -1;
            if (n == 0 || n > traces.Length)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            lock (traces)
            {
                IEnumerable<List<double>> selected = n < 0 ? traces : new[] { traces[n - 1] };
                Entity.WriteToOutBuffer(string.Join(";", selected.Select(t => string.Join(",", t.Select(ToText).ToArray())).ToArray()));
            }
            return true;
        }

        /// <summary>TRACe:STARt : clears the traces and starts sampling.</summary>
        private static bool StartTrace(CommandInfo commandInfo)
        {
            lock (traces)
            {
                foreach (List<double> t in traces) t.Clear();
                if (traceTimer == null) traceTimer = new System.Threading.Timer(SampleTraces, null, 0, 1000);
            }
            return true;
        }

        /// <summary>TRACe:STOP : stops sampling (the samples stay).</summary>
        private static bool StopTrace(CommandInfo commandInfo)
        {
            lock (traces)
            {
                if (traceTimer != null) traceTimer.Dispose();
                traceTimer = null;
            }
            return true;
        }

        /// <summary>TRACe:STATe? : "running,samples".</summary>
        private static bool QueryTraceState(CommandInfo commandInfo)
        {
            lock (traces)
            {
                Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(traceTimer != null), traces[0].Count));
            }
            return true;
        }

        #endregion
    }
}
