// Replacement of the maker's framework SelreFen.Protocols.SCPI: the kinds of received parameters
// (names as in IEEE 488.2).

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Kind of a received parameter.
    /// </summary>
    public enum ParameterType
    {
        /// <summary>An unquoted word (e.g. ON, Auto, an unquoted string).</summary>
        CHARACTER_PROGRAM_DATA,
        /// <summary>A number.</summary>
        DECIMAL_NUMERIC_PROGRAM_DATA,
        /// <summary>A quoted string (the value keeps its quotes).</summary>
        STRING_PROGRAM_DATA
    }
}
