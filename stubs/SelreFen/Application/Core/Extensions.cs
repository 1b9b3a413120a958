// Replacement of the maker's framework SelreFen.Application.Core: the extension methods the
// framework adds to DateTime and Enum (date texts in the device's format, enum descriptions).
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Extension methods of the framework's core.
    /// </summary>
    public static class CoreExtensions
    {
        /// <summary>
        /// The date in the device's date format.
        /// </summary>
        public static string ToDateString(this DateTime dt)
        {
            return DateTimeEx.ToDateString(dt);
        }

        /// <summary>
        /// The date and time in the device's formats, joined by the separator text.
        /// </summary>
        public static string ToDateTimeString(this DateTime dt, string separator)
        {
            return DateTimeEx.ToDateTimeString(dt, separator);
        }

        /// <summary>
        /// The description of the enum value (see <see cref="EnumDescription"/>).
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            return EnumDescription.GetEnumDescription(value);
        }
    }
}
