// Replacement of the maker's framework SelreFen.Application.ExceptionV2: DiagnosisManager, the
// second layer of the fault handling: polls the registered checks on a timer, runs those that are
// due and adds their active faults to the ExceptionManager or removes the cleared ones.
using System;
using System.Collections.Generic;
using System.Threading;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Runs the registered checks.
    /// </summary>
    public static class DiagnosisManager
    {
        private static readonly object sync = new object();
        // The registered lists themselves: the mappings register their list once and fill it
        // later (InitDiagItems, InitItems), so each tick reads what the lists hold then.
        private static readonly List<List<IDiagnosisable>> lists = new List<List<IDiagnosisable>>();
        private static Timer timer;
        private static bool suspended;
        private static int running;

        /// <summary>
        /// Adds a list of checks to run (the list is kept, so checks added to it later run too).
        /// </summary>
        public static void Register(List<IDiagnosisable> diagnosables)
        {
            lock (sync)
            {
                lists.Add(diagnosables);
            }
        }

        /// <summary>
        /// Starts running the checks every interval milliseconds.
        /// </summary>
        public static void Initialize(int interval)
        {
            lock (sync)
            {
                if (timer == null)
                    timer = new Timer(Tick, null, interval, interval);
                else
                    timer.Change(interval, interval);
            }
        }

        public static void Suspend()
        {
            suspended = true;
        }

        public static void Resume()
        {
            suspended = false;
        }

        private static void Tick(object state)
        {
            if (suspended || Interlocked.Exchange(ref running, 1) == 1)
                return;
            try
            {
                List<IDiagnosisable> list = new List<IDiagnosisable>();
                lock (sync)
                {
                    foreach (List<IDiagnosisable> registered in lists)
                        list.AddRange(registered);
                }
                foreach (IDiagnosisable item in list)
                {
                    if (DateTime.Now < item.NextExecutingTime)
                        continue;
                    IDiagnosisResult result;
                    try
                    {
                        result = item.Execute();
                    }
                    catch (Exception)
                    {
                        // A failing check must not stop the timer thread; it is tried again next time.
                        continue;
                    }
                    SingleDiagnosisResult single = result as SingleDiagnosisResult;
                    MultiDiagnosisResult multi = result as MultiDiagnosisResult;
                    if (single != null)
                        Apply(single.Exception);
                    else if (multi != null && multi.Exceptions != null)
                        foreach (TException ex in multi.Exceptions)
                            Apply(ex);
                }
            }
            finally
            {
                Interlocked.Exchange(ref running, 0);
            }
        }

        private static void Apply(TException ex)
        {
            if (ex == null)
                return;
            if (ex.Active)
                ExceptionManager.Add(ex);
            else
                ExceptionManager.Remove(ex.ErrorCode);
        }
    }
}
