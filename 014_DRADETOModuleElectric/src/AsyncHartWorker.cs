using System.Collections.Generic;
using System.Threading;
using SelreFen.OS.Async;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// Runs the HART reads the screens queue (their values and units) in the background, one
    /// after the other, so the screens stay responsive. A call runs its number of times (-1:
    /// until the list is cleared), each run tried up to its attempts until it succeeds.
    /// </summary>
    public class AsyncHartWorker
    {
        private const int Interval = 100;

        private static readonly AsyncHartWorker _entity = new AsyncHartWorker();

        private readonly object _sync = new object();
        private readonly List<XAsyncCall> _listA = new List<XAsyncCall>();
        private readonly Dictionary<XAsyncCall, int> _runs = new Dictionary<XAsyncCall, int>();
        private Thread _thread;

        private AsyncHartWorker()
        {
        }

        /// <summary>
        /// The one worker.
        /// </summary>
        public static AsyncHartWorker Entity
        {
            get { return _entity; }
        }

        /// <summary>
        /// Queues a call for the HART channel of CH1.
        /// </summary>
        public void AddA(XAsyncCall call)
        {
            if (call == null || call.CallBack == null) return;
            lock (_sync)
            {
                _listA.Add(call);
                _runs[call] = 0;
                if (_thread == null)
                {
                    _thread = new Thread(Work);
                    _thread.IsBackground = true;
                    _thread.Name = "Async HART";
                    _thread.Start();
                }
            }
        }

        /// <summary>
        /// Drops the calls queued for CH1.
        /// </summary>
        public void ClearListA()
        {
            lock (_sync)
            {
                _listA.Clear();
                _runs.Clear();
            }
        }

        /// <summary>
        /// Drops every queued call.
        /// </summary>
        public void ClearList()
        {
            ClearListA();
        }

        private void Work()
        {
            while (true)
            {
                XAsyncCall[] calls;
                lock (_sync)
                {
                    calls = _listA.ToArray();
                }
                foreach (XAsyncCall call in calls)
                {
                    lock (_sync)
                    {
                        if (!_runs.ContainsKey(call)) continue;
                    }
                    Run(call);
                    lock (_sync)
                    {
                        int runs;
                        if (!_runs.TryGetValue(call, out runs)) continue;
                        _runs[call] = ++runs;
                        if (call.Times >= 0 && runs >= call.Times)
                        {
                            _listA.Remove(call);
                            _runs.Remove(call);
                        }
                    }
                }
                Thread.Sleep(Interval);
            }
        }

        /// <summary>
        /// Runs a call until it succeeds, at most its attempts.
        /// </summary>
        private static void Run(XAsyncCall call)
        {
            int attempts = call.Attempts < 1 ? 1 : call.Attempts;
            for (int i = 0; i < attempts; i++)
            {
                XAsyncCallResult result = XAsyncCallResult.Unknown;
                try
                {
                    call.CallBack(call, out result);
                }
                catch (System.Exception)
                {
                    result = XAsyncCallResult.Fail;
                }
                if (result == XAsyncCallResult.Success) return;
            }
        }
    }
}
