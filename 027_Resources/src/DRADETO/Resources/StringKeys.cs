/*
 * Gathers the keys of string resources as named constants, so callers refer to a key by an
 * identifier the compiler checks. The class holds no state and no methods.
 */
namespace DRADETO.Resources
{
    /// <summary>
    /// Names of string resources, for StringsManager.GetString; each value is its own name.
    /// </summary>
    public static class StringKeys
    {
        /// <summary>
        /// Being const, each value is copied into every assembly that uses it when that assembly is
        /// compiled. Changing a value therefore means rebuilding those assemblies too.
        /// </summary>
        public const string DRADETO_Calibration_IndicationCorrection_ValueError = "DRADETO_Calibration_IndicationCorrection_ValueError";
        public const string DRADETO_Calibration_Msg_AskAbort = "DRADETO_Calibration_Msg_AskAbort";
        public const string DRADETO_Calibration_Msg_SaveFailed = "DRADETO_Calibration_Msg_SaveFailed";
        public const string DRADETO_Calibration_Msg_SaveSuccess = "DRADETO_Calibration_Msg_SaveSuccess";
        public const string DRADETO_Calibration_TempField_ExTemp = "DRADETO_Calibration_TempField_ExTemp";
        public const string DRADETO_Calibration_TempField_InnerTemp = "DRADETO_Calibration_TempField_InnerTemp";
        public const string DRADETO_Calibration_TempField_MsgDataError = "DRADETO_Calibration_TempField_MsgDataError";
        public const string DRADETO_Display_Unit = "DRADETO_Display_Unit";
        public const string DRADETO_Sensor_CheckExternal = "DRADETO_Sensor_CheckExternal";
        public const string DRADETO_Services_Calibration = "DRADETO_Services_Calibration";
        public const string DRADETO_SetPoint = "DRADETO_SetPoint";
    }
}
