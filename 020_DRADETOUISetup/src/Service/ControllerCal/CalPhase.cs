/*
 * Defines byte-sized phase and status codes, where status uses 255 to mark an error.
 */
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public enum CalPhase : byte 
    {
        None = 0,
        PhaseOne = 1,
        PhaseTwo = 2
    }
    public enum CalStatus : byte
    {
        None = 0,
        Running = 1,
        Finished = 2,
        Error = 255
    }
}
