/*
 * Adds a second unit-under-test channel to the single-table testing view. It overrides ResultLists
 * to return both running result point lists of RunningInfo, the first at index 0 and the second at
 * index 1.
 */
using DRADETO.Documenting.Runtime;
using DRADETO.UI.Documenting.Test.Channels;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Table of the readings of two units under test side by side.
    /// </summary>
    internal class ucTwoTableTestingView : ucSingleTableTestingView
    {
        protected TestChannel SecondUUTChannel { get; private set; }

        public ucTwoTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, refChannel, uutChannel)
        {
            SecondUUTChannel = secondUUTChannel;
        }

        protected override TRunningProcessResultPointList[] ResultLists
        {
            // A new two-element array is built on every get, so callers never share or change a
            // cached array.
            get { return new TRunningProcessResultPointList[] { RunningInfo.FirstRunningResultPointList, RunningInfo.SecondRunningResultPointList }; }
        }
    }
}
