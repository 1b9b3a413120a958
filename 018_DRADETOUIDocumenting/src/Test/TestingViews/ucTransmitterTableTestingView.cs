using DRADETO.UI.Documenting.Test.Channels;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Table of the output readings of a transmitter.
    /// </summary>
    internal class ucTransmitterTableTestingView : ucSingleTableTestingView
    {
        public ucTransmitterTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
        }
    }
}
