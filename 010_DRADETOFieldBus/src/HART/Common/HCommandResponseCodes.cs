namespace DRADETO.FieldBus.HART.Common
{
    /// <summary>
    /// The classes of the command response codes.
    /// </summary>
    public static class HCommandResponseCodes
    {
        /// <summary>
        /// Meaning key of a response code with no specific meaning.
        /// </summary>
        public const string RC_Undefined_KEY = "HART_RC_Undefined";

        /// <summary>
        /// 0 is success; 8, 14, 30 and 31 are warnings with several meanings, 24 to 27 single
        /// warnings; 9 to 13, 28 and 29 errors with several meanings; the rest single errors.
        /// </summary>
        public static HCommandRCType GetCommandRCType(byte code)
        {
            if (code == 0)
                return HCommandRCType.Success;
            if (code == 8 || code == 14 || code == 30 || code == 31)
                return HCommandRCType.MultipleWarning;
            if (code >= 24 && code <= 27)
                return HCommandRCType.SingleWarning;
            if ((code >= 9 && code <= 13) || code == 28 || code == 29)
                return HCommandRCType.MultipleError;
            return HCommandRCType.SingleError;
        }
    }
}
