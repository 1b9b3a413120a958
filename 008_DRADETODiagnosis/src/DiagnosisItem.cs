/*
 * Holds one scheduled diagnostic check: the board and function ID it belongs to, the callback that
 * performs it, the milliseconds between runs, and the result the callback leaves behind. Execute
 * passes the item itself to the callback, so the callback reports by writing DiagnosisResult
 * rather than through its bool return. Execute then moves NextExecutingTime forward by the
 * interval and returns whatever result is stored.
 */
using System;
using SelreFen.Application.ExceptionV2;

namespace DRADETO.Diagnosis
{
    /// <summary>
    /// 诊断项
    /// </summary>
    public class DiagnosisItem : IDiagnosisable
    {
        #region 字段
        private BoardType _board;
        private ushort _funcID;
        private Func<DiagnosisItem, bool> _executeMethod;
        private int _executingInterval;  //执行的时间间隔
        private ushort _errorCode;
        private DateTime _nextExecutingTime;
        #endregion

        /// <summary>
        /// 板类型
        /// </summary>
        public BoardType Board
        {
            get { return _board; }
            set { _board = value; }
        }
        /// <summary>
        /// 功能标识
        /// </summary>
        public ushort FuncID
        {
            get { return _funcID; }
            set { _funcID = value; }
        }
        /// <summary>
        /// 执行诊测的方法
        /// </summary>
        public Func<DiagnosisItem, bool> ExecuteMethod
        {
            get { return _executeMethod; }
            set { _executeMethod = value; }
        }
        /// <summary>
        /// 执行时间间隔
        /// </summary>
        public int ExecutingInterval
        {
            get { return _executingInterval; }
            set { _executingInterval = value; }
        }
        /// <summary>
        /// 诊测时异常类型Id
        /// </summary>
        public ushort ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        /// <summary>
        /// 下次执行的时间
        /// </summary>
        public DateTime NextExecutingTime
        {
            get { return _nextExecutingTime; }
            set { _nextExecutingTime = value; }
        }

        /// <summary>
        /// 执行分析测试执行后结果
        /// </summary>
        public IDiagnosisResult DiagnosisResult
        {
            get { return diagnosisResult; }
            set { diagnosisResult = value; }
        }
        private IDiagnosisResult diagnosisResult = null;

        /// <summary>
        /// 构造子
        /// </summary>
        public DiagnosisItem(BoardType board, ushort funcID, int executingInterval, Func<DiagnosisItem, bool> method)
        {
            _board = board;
            _funcID = funcID;
            _executeMethod = method;
            _executingInterval = executingInterval;
            // The first due time is the moment of construction, not one interval later.
            _nextExecutingTime = DateTime.Now;
        }

        /// <summary>
        /// 执行自检查
        /// </summary>
        public IDiagnosisResult Execute()
        {
            // The callback's bool return is discarded, and only what it stores in DiagnosisResult
            // reaches the caller. If there is no callback, or the callback returns without storing
            // a result, the previous result is returned again (null before any result is stored).
            if (ExecuteMethod != null)
                ExecuteMethod(this);
            // The next time is counted from when the check finishes: with an interval of 20000, a
            // run ending at time t sets the next run to t + 20 s.
            NextExecutingTime = DateTime.Now.AddMilliseconds(ExecutingInterval);
            return DiagnosisResult;
        }
    }
}
