namespace DRADETO.FieldBus.HART.Device
{
    /// <summary>
    /// Progress of a long device procedure in percent.
    /// </summary>
    public delegate void NotifyProcedureEventHandler(int percent);
}
