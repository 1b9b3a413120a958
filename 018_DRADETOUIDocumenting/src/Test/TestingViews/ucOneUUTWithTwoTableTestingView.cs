using DRADETO.UI.Documenting.Test.Channels;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Table of one unit under test read through two channels (its hand-read indication and its
    /// electrical output), side by side.
    /// </summary>
    internal class ucOneUUTWithTwoTableTestingView : ucTwoTableTestingView
    {
        public ucOneUUTWithTwoTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, refChannel, uutChannel, secondUUTChannel)
        {
        }
    }
}
