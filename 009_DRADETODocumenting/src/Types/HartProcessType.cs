namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// Which value of a HART transmitter is tested: the primary variable, the percent of range,
    /// the analog output or the loop current read back (CA).
    /// </summary>
    public enum HartProcessType
    {
        PV = 0,
        PERCENT = 10,
        AO = 20,
        CA = 30
    }
}
