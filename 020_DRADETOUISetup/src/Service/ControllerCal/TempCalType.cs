namespace DRADETO.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// Calibration type
    /// </summary>
    public enum TempCalType
    {
        /// <summary>
        /// Values are explicit, so their numbers may be relied on.
        /// </summary>
        tempcal = 0,
        axialCal = 1
    }
}
