namespace DRADETO.UI.HART
{
    /// <summary>
    /// What DAService does: force the loop current, or trim the D/A output at 4 mA (zero) or
    /// 20 mA (gain).
    /// </summary>
    public enum DAType
    {
        Loop_Test,
        DA_Zero,
        DA_Gain
    }
}
