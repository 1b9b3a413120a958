using DRADETO.Core.Module;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// Raised when the control status of the controller changes.
    /// </summary>
    public delegate void OnControllingStatusChangedEventHandler(Controller sender, ControlStatus status);

    /// <summary>
    /// Raised when the set point limits of the controller change.
    /// </summary>
    public delegate void OnSetpointLimitsChangedEventHandler(Controller sender, SetpointLimits setpointLimits);

    /// <summary>
    /// Raised when the control reference (internal or external) changes.
    /// </summary>
    public delegate void OnReferenceChangedEventHandler(Controller sender, TemperatureReference refType);
}
