/*
 * Two explicit voltage choices: Voltage12 is 0, Voltage30 is 1.
 */
namespace DRADETO.Documenting.Types
{
    public enum VoltageType
    {
        Voltage12 = 0,
        Voltage30 = 1
    }
}
