    
/*
 * Running states from None 0 implicitly up to Finished 6.
 */
namespace DRADETO.Documenting.Types
{
    public enum TRunningState
    {
        None = 0,
        Ready,
        AutoRunning,
        AutoPause,
        ManualRunning,
        ManualPause,
        Finished
    }
}
