// Replacement of the maker's framework SelreFen.SensorLib.Enums: SensorType, the kind of a sensor record
// in the sensor library. Several callers name one kind in different spellings; those spellings are
// aliases of one value so that records saved under one are found under the other.
namespace SelreFen.SensorLib.Enums
{
    /// <summary>
    /// Kind of a sensor library record.
    /// </summary>
    public enum SensorType
    {
        /// <summary>
        /// Any temperature sensor (a search wildcard).
        /// </summary>
        Temperature = 0,

        /// <summary>
        /// Industrial PRT on a standard curve with its own R0.
        /// </summary>
        RTD = 1,
        Rtd = RTD,
        X_Axis = RTD,

        /// <summary>
        /// SPRT with ITS-90 coefficients.
        /// </summary>
        SPRT = 2,
        Sprt = SPRT,
        SPRTS = SPRT,

        /// <summary>
        /// PRT with calibrated Callendar-Van Dusen coefficients.
        /// </summary>
        CVD = 3,
        CVDR = CVD,
        CVDSensor = CVD,
        RTDCVD = CVD,
        Z_Axis = CVD,

        /// <summary>
        /// NTC thermistor (Steinhart-Hart).
        /// </summary>
        Thermistor = 4,
        NTC = Thermistor,

        /// <summary>
        /// 2252 ohm thermistor.
        /// </summary>
        THER2252 = 5,
        NTC_2252 = THER2252,

        /// <summary>
        /// NTC with the two-term Steinhart-Hart equation.
        /// </summary>
        NTC_SH2 = 6,
        NTC_SH3 = 7,
        NTC_H = 8,
        NTC_TH_MT_Probe = 9,
        NTC_TH_ProbeHead = 10,

        /// <summary>
        /// Thermocouple.
        /// </summary>
        TC = 11,
        Thermocouple = TC,
        T_TC = TC,

        /// <summary>
        /// Thermocouple with its own cold junction temperature.
        /// </summary>
        T_TCCJT = 12,

        /// <summary>
        /// Standard thermocouples.
        /// </summary>
        StandardTC = 13,
        SAT = StandardTC,
        TINORI = StandardTC,
        KatashevStandardTC = 14,
        SA = KatashevStandardTC,
        TPTPE = KatashevStandardTC,
    }
}
