using System.Drawing;
using DRADETO.Documenting.Runtime;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Test.Channels;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Testing view showing the live channels (reference and units under test).
    /// </summary>
    internal abstract class ucChannelTestingView : ucTestingView
    {
        public override Image Image
        {
            get { return ImagesManager.GraphicView; }
        }

        protected ucChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
        }

        /// <summary>
        /// Title of the entry pad for a hand-read value: the set value of the point, its reading
        /// and its repeat.
        /// </summary>
        protected string GetModelessNumericBoxTitle(TRunningPoint runningPoint)
        {
            if (runningPoint == null)
                return string.Empty;
            string title = string.Format("{0} {1}", runningPoint.SetValue, RefChannel != null ? RefChannel.UnitText : string.Empty);
            if (runningPoint.ReadingCount > 1)
                title += string.Format("  {0}/{1}", runningPoint.ReadingIndex + 1, runningPoint.ReadingCount);
            return title;
        }
    }
}
