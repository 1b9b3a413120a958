/*
 * Enums for the automatic step run's progress states, the handler that reports them, and the form
 * modes.
 */
namespace DRADETO.Apps.StepTest
{
    public delegate void AutoStepStateChangedHandler(AutoStepProgress state);

    public enum AutoStepProgress
    {
        None,
        Ready,
        Start,
        Pause,
        Continue,
        Stop,
    }

    public enum Mode
    {
        View,
        Edit,
        PartEdit
    }
}
