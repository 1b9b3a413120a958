using DRADETO.UI.Documenting.Test.Channels;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Table of the hand-read values of two units under test.
    /// </summary>
    internal class ucTwoManualInputTableTestingView : ucTwoTableTestingView
    {
        public ucTwoManualInputTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, refChannel, uutChannel, secondUUTChannel)
        {
        }
    }
}
