// Replacement of the maker's framework SelreFen.Application.ExceptionV2: DiagnosisParams, the
// limits of the supply voltage (V) and chip temperature (°C) checks of the main board (MB),
// controller board (CB) and electric board (EB): the nominal value ±10 %.
namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Limits of the board checks.
    /// </summary>
    public static class DiagnosisParams
    {
        public static float MB24VLowTempHighLimit = 26.4f;
        public static float MB24VLowTempLowLimit = 21.6f;
        public static float MB24VHighTempHighLimit = 26.4f;
        public static float MB24VHighTempLowLimit = 21.6f;
        public static float MB12VHighLimit = 13.2f;
        public static float MB12VLowLimit = 10.8f;
        public static float MB5VHighLimit = 5.5f;
        public static float MB5VLowLimit = 4.5f;
        public static float MB3_3VHighLimit = 3.63f;
        public static float MB3_3VLowLimit = 2.97f;

        public static float CB12VHighLimit = 13.2f;
        public static float CB12VLowLimit = 10.8f;
        public static float CB5_85VHighLimit = 6.44f;
        public static float CB5_85VLowLimit = 5.27f;
        public static float CB5VHighLimit = 5.5f;
        public static float CB5VLowLimit = 4.5f;
        public static float CB24VHighLimit = 26.4f;
        public static float CB24VLowLimit = 21.6f;
        public static float CB30VHighLimit = 33.0f;
        public static float CB30VLowLimit = 27.0f;

        public static float EBOpen24VHighLimit = 26.4f;
        public static float EBOpen24VLowLimit = 21.6f;
        public static float EBOpen24VHighLimit_CH = 26.4f;
        public static float EBOpen24VLowLimit_CH = 21.6f;
        /// <summary>With the 24 V supply switched off the reading stays near zero.</summary>
        public static float EBClose24VHighLimit = 2.0f;
        public static float EBClose24VLowLimit = -1.0f;
        public static float EB5VHighLimit = 5.5f;
        public static float EB5VLowLimit = 4.5f;
        public static float EBNeg5VHighLimit = -4.5f;
        public static float EBNeg5VLowLimit = -5.5f;
        public static float EB2_5VHighLimit = 2.75f;
        public static float EB2_5VLowLimit = 2.25f;
        public static float EBNeg2_5VHighLimit = -2.25f;
        public static float EBNeg2_5VLowLimit = -2.75f;
        public static float EB5_8VHighLimit = 6.38f;
        public static float EB5_8VLowLimit = 5.22f;
        public static float EBAD7190TemHighLimit = 85f;
        public static float EBAD7190TemLowLimit = -40f;
    }
}
