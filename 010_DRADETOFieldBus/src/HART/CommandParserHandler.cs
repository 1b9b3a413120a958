namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Parses the data of a reply frame into the device's cached values.
    /// </summary>
    public delegate HartError CommandParserHandler(HartFrame rcvFrame);
}
