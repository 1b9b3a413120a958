using DRADETO.UI.Documenting.Test.Channels;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Table of the hand-read values of one unit under test.
    /// </summary>
    internal class ucSingleManualInputTableTestingView : ucSingleTableTestingView
    {
        public ucSingleManualInputTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
        }
    }
}
