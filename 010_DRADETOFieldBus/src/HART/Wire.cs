namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Sensor wiring codes of the transmitters that number them by wire count.
    /// </summary>
    public enum Wire : byte
    {
        Two = 2,
        /// <summary>Two wires, differential input.</summary>
        DifferentTwo = 5
    }
}
