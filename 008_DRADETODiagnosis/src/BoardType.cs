namespace DRADETO.Diagnosis
{
    /// <summary>
    /// The board a diagnosis item checks.
    /// </summary>
    public enum BoardType
    {
        MainBoard = 0,
        ControlBoard = 1,
        Electricity = 2,
        /// <summary>Same board as Electricity (the power-on checks name it so).</summary>
        Electric = Electricity
    }
}
