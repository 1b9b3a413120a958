// Replacement of the maker's framework SelreFen.OS.Async: XAsyncCall, a call queued to a
// background worker: the parameter it works on, the callback the worker runs, how often it runs
// and the caller's own data (e.g. the label the result goes to).
using System;

namespace SelreFen.OS.Async
{
    /// <summary>
    /// The outcome of one run of a queued call.
    /// </summary>
    public enum XAsyncCallResult
    {
        Unknown = 0,
        Success = 1,
        Succeeded = Success,
        Good = Success,
        Fail = 2,
        Bad = Fail
    }

    /// <summary>
    /// The work of a queued call, run on the worker's thread.
    /// </summary>
    public delegate void XAsyncCallBack(XAsyncCall call, out XAsyncCallResult callResult);

    /// <summary>
    /// A call queued to a background worker.
    /// </summary>
    public class XAsyncCall
    {
        /// <summary>
        /// A call run the given times (-1: again and again until removed).
        /// </summary>
        public XAsyncCall(object param, XAsyncCallBack callBack, int times, object userData)
            : this(param, callBack, times, 1, userData)
        {
        }

        /// <summary>
        /// A call run the given times, each run tried up to the given attempts until it succeeds.
        /// </summary>
        public XAsyncCall(object param, XAsyncCallBack callBack, int times, int attempts, object userData)
        {
            this.Param = param;
            this.CallBack = callBack;
            this.Times = times;
            this.Attempts = attempts;
            this.UserData = userData;
        }

        /// <summary>
        /// What the call works on.
        /// </summary>
        public object Param { get; private set; }

        /// <summary>
        /// The work the worker runs.
        /// </summary>
        public XAsyncCallBack CallBack { get; private set; }

        /// <summary>
        /// How often the call runs; -1 for endless.
        /// </summary>
        public int Times { get; private set; }

        /// <summary>
        /// How often a run is tried until it succeeds.
        /// </summary>
        public int Attempts { get; private set; }

        /// <summary>
        /// The caller's own data.
        /// </summary>
        public object UserData { get; private set; }
    }
}
