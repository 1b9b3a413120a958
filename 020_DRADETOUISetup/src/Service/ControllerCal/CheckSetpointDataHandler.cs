/*
 * Declares a delegate that takes a setpoint array, lrv and urv, and returns a bool.
 */
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public delegate bool CheckSetpointDataHandler(float[] setpoints, float lrv, float urv);
}
