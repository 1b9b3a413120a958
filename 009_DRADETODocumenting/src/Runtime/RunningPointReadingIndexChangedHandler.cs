/*
 * Event signature for a running point's reading index changing.
 */
namespace DRADETO.Documenting.Runtime
{
    public delegate void RunningPointReadingIndexChangedHandler(TRunningPoint runningPoint, int readingIndex);
}
