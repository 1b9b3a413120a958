using Xunit;

// The program keeps its modules, boards and settings in static state, as the instrument does:
// the tests run one at a time so that none sees another's changes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
