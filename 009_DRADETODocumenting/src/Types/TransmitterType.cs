/*
 * Transmitter kinds with values spaced by ten: 0, 10, 20, 30.
 */
namespace DRADETO.Documenting.Types
{
    public enum TransmitterType
    {
        Analog = 0,
        HART = 10,
        PA = 20,
        FF = 30
    }
}
