using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Panel of one channel in a testing view.
    /// </summary>
    internal class ucChannelControl : ucUserControl
    {
        protected TestChannel TestChannel { get; private set; }

        /// <summary>
        /// Name of the unit under test shown on the panel.
        /// </summary>
        public virtual string DUTName { get; set; }

        public ucChannelControl(TestChannel testChannel)
        {
            TestChannel = testChannel;
        }
    }
}
