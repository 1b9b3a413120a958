namespace DRADETO.UI.Setup.Service
{
    /// <summary>
    /// Who made a controller-board calibration, as the type byte of its calibration data:
    /// 'F' (0x46) for the laboratory's, 'U' (0x55) for the customer's.
    /// </summary>
    public enum CalibrationEventType : byte
    {
        Laboratory = (byte)'F',
        Customer = (byte)'U'
    }
}
