// Replacement of the maker's framework SelreFen.Application.ExceptionV2: DiagnosisCode, the fault
// codes of the controller board's checks (2xx, as its diagnosis items and texts number them).
namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Fault codes of the controller board.
    /// </summary>
    public enum DiagnosisCode : ushort
    {
        EnvironmentTempCheckErrHighWarning = 202,
        EnvironmentTempCheckErrHighAlert = 203,
        EnvironmentTempCheckErrHighOrLow = 204,
        PCBTemperatureExceedUpperLimit = 205,
        PCBTemperatureExceedLowLimit = 206,
        OverTempSoftTurnOff = 207,
        OverTemperatureCelsiusMin = 208,
        TemperatureCalibrationErr = 209,
        RTDError = 210,
        DiffNThermocoupleError = 211,
        ACVoltageLow = 213,
        ACVoltageHigh = 214,
        InnerHBridgeFinal = 215,
        InnerHBridgePositiveEccentricity = 216,
        InnerHBridgeReverse = 217,
        UpperHBridgeFinal = 218,
        UpperHBridgePositiveEccentricity = 219,
        UpperHBridgeReverse = 220,
        UnderHBridgeFinal = 221,
        UnderHBridgePositiveEccentricity = 222,
        UnderHBridgeReverse = 223
    }
}
