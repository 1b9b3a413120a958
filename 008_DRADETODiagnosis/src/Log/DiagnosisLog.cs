/*
 * Carries one diagnosis log entry: its time, numeric code, message, causes and solution text.
 * These are in the same order that DiagnosisLogger writes them as fields of one line and
 * DiagnosisLogBrower.TryParse reads them back.
 */
using SelreFen.Application.Core;

namespace DRADETO.Diagnosis.Log
{
    /// <summary>
    /// 诊断结果类
    /// </summary>
    public class DiagnosisLog
    {
        private DateTimeEx _datetime;
        private ushort _errorCode;
        private string _errorMsg;
        private string _errorCauses;
        private string _errorSolution;

        /// <summary>
        /// 日志时间。
        /// </summary>
        public DateTimeEx Datetime
        {
            get { return _datetime; }
            // Outside the class, the time can be given only through the constructor.
            private set { _datetime = value; }
        }
        /// <summary>
        /// 错误码（标识不同类型的诊断结果）。
        /// </summary>
        public ushort ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        /// <summary>
        /// 错误描述信息。
        /// </summary>
        public string ErrorMsg
        {
            get { return _errorMsg; }
            set { _errorMsg = value; }
        }
        /// <summary>
        /// 错误产生原因。
        /// </summary>
        public string ErrorCauses
        {
            get { return _errorCauses; }
            set { _errorCauses = value; }
        }
        /// <summary>
        /// 解决方案
        /// </summary>
        public string ErrorSolution
        {
            get { return _errorSolution; }
            set { _errorSolution = value; }
        }



        /// <summary>
        /// Stores the values as given, without checks; a null text is accepted, and
        /// DiagnosisLogger's StringBuilder writes it as an empty field.
        /// </summary>
        public DiagnosisLog(DateTimeEx dt, ushort code, string msg, string causes, string solution)
        {
            _datetime = dt;
            _errorCode = code;
            _errorMsg = msg;
            _errorCauses = causes;
            _errorSolution = solution;
        }
    }
}
