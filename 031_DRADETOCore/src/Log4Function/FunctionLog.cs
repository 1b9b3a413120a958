using System;

namespace DRADETO.Core.Log4Function
{
    /// <summary>
    /// One entry of the function log: where and when a function gave which value.
    /// </summary>
    public class FunctionLog
    {
        /// <summary>
        /// The place and the function, as "location:function".
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// When the entry was made.
        /// </summary>
        public DateTime Datetime { get; set; }

        /// <summary>
        /// The value as text.
        /// </summary>
        public string ValueText { get; set; }

        /// <summary>
        /// The unit of the value.
        /// </summary>
        public string UnitText { get; set; }
    }
}
