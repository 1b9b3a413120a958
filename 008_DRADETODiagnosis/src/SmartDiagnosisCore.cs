using System;
using System.Collections.Generic;
using System.Threading;
using SelreFen.Application.Core;
using SelreFen.Application.ExceptionV2;
using DRADETO.Core.Log4Function;

namespace DRADETO.Diagnosis
{
    /// <summary>
    /// Called with the current notifications, keyed by fault code, oldest first.
    /// </summary>
    public delegate void NotifyInfosChangedHandler(Dictionary<int, IDiagnosisItem> infos);

    /// <summary>
    /// The start-up and running self-test notifications: the active faults of the exception
    /// manager, watched every second.
    /// </summary>
    public static class SmartDiagnosisCore
    {
        private const int INTERVAL = 1000;

        private static readonly object sync = new object();
        private static Dictionary<int, IDiagnosisItem> exceptions = new Dictionary<int, IDiagnosisItem>();
        private static readonly Timer timer;

        /// <summary>
        /// Raised (on the timer thread) when a notification comes or goes.
        /// </summary>
        public static event NotifyInfosChangedHandler OnNotifyInfosChanged;

        static SmartDiagnosisCore()
        {
            Refresh();
            timer = new Timer(delegate { Refresh(); }, null, INTERVAL, INTERVAL);
        }

        /// <summary>
        /// The current notifications, keyed by fault code, in the order they came.
        /// </summary>
        public static Dictionary<int, IDiagnosisItem> Exceptions
        {
            get
            {
                lock (sync)
                {
                    return new Dictionary<int, IDiagnosisItem>(exceptions);
                }
            }
        }

        /// <summary>
        /// Reads the active faults now and tells the listeners when the list has changed.
        /// </summary>
        public static void Refresh()
        {
            List<TException> active = ExceptionManager.ActiveExceptions;
            Dictionary<int, IDiagnosisItem> changed = null;
            lock (sync)
            {
                // Faults already listed keep their place and time; new ones are added at the end.
                Dictionary<int, IDiagnosisItem> next = new Dictionary<int, IDiagnosisItem>();
                foreach (KeyValuePair<int, IDiagnosisItem> pair in exceptions)
                {
                    TException ex = active.Find(e => e.ErrorCode == pair.Key);
                    if (ex != null)
                        next[pair.Key] = ((Notification)pair.Value).Message == ex.Message ? pair.Value : new Notification(ex, ((Notification)pair.Value).Time);
                }
                foreach (TException ex in active)
                {
                    if (!next.ContainsKey(ex.ErrorCode))
                        next[ex.ErrorCode] = new Notification(ex, DateTime.Now);
                }
                bool same = next.Count == exceptions.Count;
                if (same)
                {
                    foreach (KeyValuePair<int, IDiagnosisItem> pair in next)
                    {
                        IDiagnosisItem old;
                        if (!exceptions.TryGetValue(pair.Key, out old) || old != pair.Value)
                        {
                            same = false;
                            break;
                        }
                    }
                }
                if (!same)
                {
                    exceptions = next;
                    changed = new Dictionary<int, IDiagnosisItem>(next);
                }
            }
            NotifyInfosChangedHandler handler = OnNotifyInfosChanged;
            if (changed != null && handler != null)
                handler(changed);
        }

        /// <summary>
        /// A fault as a notification; as the function log its detail screen reads, it is
        /// "code:message", the time, and the causes and solution.
        /// </summary>
        private class Notification : FunctionLog, IDiagnosisItem
        {
            public Notification(TException exception, DateTime time)
            {
                this.Level = exception.Option.Prompt ? LogLevel.Error : LogLevel.Warn;
                this.Code = exception.ErrorCode.ToString();
                this.Message = exception.Message;
                this.Time = time;
                this.Name = Code + ":" + Message;
                this.Datetime = time;
                this.ValueText = exception.Causes;
                this.UnitText = exception.Solution;
            }

            public LogLevel Level { get; private set; }

            public string Code { get; private set; }

            public string Message { get; private set; }

            public DateTime Time { get; private set; }

            string IDiagnosisItem.Name
            {
                get { return Code; }
            }

            string IDiagnosisItem.ValueText
            {
                get { return ((DateTimeEx)Time).ToString(); }
            }

            public string Description
            {
                get { return Message; }
            }
        }
    }
}
