// Replacement of the maker's framework SelreFen.Application.ExceptionV2: ExceptionManager, the
// first layer of the fault handling: the list of active faults, logged when added (and prompted
// when their option says so), and told to the diagnosis center on a timer while it runs.
using System;
using System.Collections.Generic;
using System.Threading;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Called with the faults added (isAdded true) or removed.
    /// </summary>
    public delegate void LogExceptionHandler(List<TException> exceptions, bool isAdded);

    /// <summary>
    /// Called with the faults the diagnosis center lists.
    /// </summary>
    public delegate void OnExceptionDiagnosedHandler(List<TException> exceptions);

    /// <summary>
    /// The active faults.
    /// </summary>
    public static class ExceptionManager
    {
        private static readonly object sync = new object();
        private static readonly List<TException> exceptions = new List<TException>();
        private static Timer timer;
        private static bool suspended;
        private static bool changed = true;

        /// <summary>
        /// Logs added and removed faults.
        /// </summary>
        public static LogExceptionHandler LogException;

        /// <summary>
        /// Told the listed faults when they have changed (on the timer).
        /// </summary>
        public static OnExceptionDiagnosedHandler OnExceptionDiagnosed;

        /// <summary>
        /// Told a fault whose option prompts the user, when it comes.
        /// </summary>
        public static OnExceptionDiagnosedHandler OnExceptionPrompted;

        /// <summary>
        /// All active faults, those only logged for the factory included.
        /// </summary>
        public static List<TException> ActiveExceptions
        {
            get
            {
                lock (sync)
                {
                    return new List<TException>(exceptions);
                }
            }
        }

        /// <summary>
        /// The active faults that the diagnosis center lists.
        /// </summary>
        public static List<TException> DiagnosableExceptions
        {
            get
            {
                lock (sync)
                {
                    return exceptions.FindAll(e => e.Option.Diagnosable);
                }
            }
        }

        /// <summary>
        /// Starts the timer that tells the listeners, every interval milliseconds.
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

        /// <summary>
        /// Adds an active fault (replacing one of the same code); a new one is logged, and prompted
        /// when its option says so.
        /// </summary>
        public static void Add(TException exception)
        {
            bool isNew;
            lock (sync)
            {
                int index = exceptions.FindIndex(e => e.ErrorCode == exception.ErrorCode);
                isNew = index < 0;
                if (isNew)
                    exceptions.Add(exception);
                else
                    exceptions[index] = exception;
                changed = true;
            }
            if (isNew && LogException != null)
                LogException(new List<TException> { exception }, true);
            OnExceptionDiagnosedHandler prompt = OnExceptionPrompted;
            if (isNew && exception.Option.Prompt && prompt != null)
                prompt(new List<TException> { exception });
        }

        /// <summary>
        /// Removes the fault of the code, if present.
        /// </summary>
        public static void Remove(ushort errorCode)
        {
            List<TException> removed;
            lock (sync)
            {
                removed = exceptions.FindAll(e => e.ErrorCode == errorCode);
                if (removed.Count == 0)
                    return;
                exceptions.RemoveAll(e => e.ErrorCode == errorCode);
                changed = true;
            }
            if (LogException != null)
                LogException(removed, false);
        }

        /// <summary>
        /// Removes all faults.
        /// </summary>
        public static void Clear()
        {
            List<TException> removed;
            lock (sync)
            {
                removed = new List<TException>(exceptions);
                exceptions.Clear();
                changed = true;
            }
            if (removed.Count > 0 && LogException != null)
                LogException(removed, false);
        }

        /// <summary>
        /// Stops telling the listeners.
        /// </summary>
        public static void Suspend()
        {
            suspended = true;
        }

        /// <summary>
        /// Tells the listeners again.
        /// </summary>
        public static void Resume()
        {
            suspended = false;
            changed = true;
        }

        private static void Tick(object state)
        {
            if (suspended || !changed)
                return;
            changed = false;
            OnExceptionDiagnosedHandler handler = OnExceptionDiagnosed;
            if (handler != null)
                handler(DiagnosableExceptions);
        }
    }
}
