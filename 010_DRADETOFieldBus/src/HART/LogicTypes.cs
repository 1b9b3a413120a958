namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// How a command is carried out: as a HART command on the wire, or by the instrument itself.
    /// </summary>
    public enum LogicTypes
    {
        Command,
        /// <summary>Carried out by the instrument, not sent to the device.</summary>
        HardInstruction
    }
}
