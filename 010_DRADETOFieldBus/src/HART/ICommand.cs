namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// The command object a request frame carries; a parsed reply takes over the one of the
    /// request it answers.
    /// </summary>
    public interface ICommand
    {
    }
}
