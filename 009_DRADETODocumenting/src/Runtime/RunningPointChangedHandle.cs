/*
 * Event signature for a list's current running point changing, with the previous point.
 */
namespace DRADETO.Documenting.Runtime
{
    public delegate void RunningPointChangedHandle(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType);
}
