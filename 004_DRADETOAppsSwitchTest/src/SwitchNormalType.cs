namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// Contact type of a tested switch; the order matches the "NO", "NC" choice list.
    /// </summary>
    public enum SwitchNormalType
    {
        /// <summary>
        /// Normally open: the switch closes at its setpoint.
        /// </summary>
        NO,
        /// <summary>
        /// Normally closed: the switch opens at its setpoint.
        /// </summary>
        NC
    }
}
