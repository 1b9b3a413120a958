// Replacement of the maker's framework SelreFen.Application.ExceptionV2: the diagnosable check
// and its result (one fault or several).
using System;
using System.Collections.Generic;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// The result of a check.
    /// </summary>
    public interface IDiagnosisResult
    {
    }

    /// <summary>
    /// A check that the diagnosis manager runs.
    /// </summary>
    public interface IDiagnosisable
    {
        IDiagnosisResult Execute();

        /// <summary>
        /// When the check is due next; the manager runs it on its first poll from then on.
        /// </summary>
        DateTime NextExecutingTime { get; }
    }

    /// <summary>
    /// A result with one fault (active or cleared).
    /// </summary>
    public class SingleDiagnosisResult : IDiagnosisResult
    {
        public SingleDiagnosisResult(TException exception)
        {
            this.Exception = exception;
        }

        public TException Exception { get; private set; }
    }

    /// <summary>
    /// A result with several faults (active or cleared).
    /// </summary>
    public class MultiDiagnosisResult : IDiagnosisResult
    {
        public MultiDiagnosisResult(List<TException> exceptions)
        {
            this.Exceptions = exceptions;
        }

        public List<TException> Exceptions { get; private set; }
    }
}
