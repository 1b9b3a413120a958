using System;

namespace DRADETO.Documenting
{
    /// <summary>
    /// A broken rule of the documenting model (a null record where one is needed, a record not
    /// found).
    /// </summary>
    public class TaskException : Exception
    {
        public TaskException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws a TaskException with the message when the condition is false.
        /// </summary>
        public static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new TaskException(message);
        }
    }
}
