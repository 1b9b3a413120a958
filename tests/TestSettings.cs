using System.Threading;
using Xunit;

// The program keeps its modules, boards and settings in static state, as the instrument does:
// the tests run one at a time so that none sees another's changes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Tests
{
    internal static class TestSettings
    {
        /// <summary>
        /// The modules started by earlier tests keep polling their boards on pool threads, each
        /// waiting up to a second for a reply; enough pool threads are made ready at once so that
        /// a later test's background work doesn't queue behind them on a machine with few cores.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize()
        {
            ThreadPool.SetMinThreads(64, 64);
        }
    }
}
