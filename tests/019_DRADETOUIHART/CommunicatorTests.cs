/*
 * Checks that opening the HART communicator on a connected channel shows the device's root menu.
 * The rows are read from the list form as it opens, and then the form is closed.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.SDCControls.DrawBaseListItem;
using DRADETO.SDCControls.Forms;
using Tests.Windows;
using Xunit;

namespace Tests.HART
{
    /// <summary>
    /// Tests that share this xUnit collection name never run in parallel with one another.
    /// </summary>
    [Collection("SCPI remote")]
    public class CommunicatorTests
    {
        [Fact]
        public void TheCommunicatorListsTheDevicesRootMenu()
        {
            // The channel comes from the non-public static Connected method of HartScreensTests,
            // invoked with no arguments.
            ElectricalHartChannel channel = (ElectricalHartChannel)typeof(HartScreensTests)
                .GetMethod("Connected", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            string rows = null;
            Timer timer = Finger.WhenOpens<SDCDrawItemListForm>(f =>
            {
                // Sorting by Top gives the rows in screen order, and closing the form lets
                // ShowSDCForm return.
                rows = string.Join(",", Finger.FindAll<SDCDrawBaseListItem>(f).OrderBy(r => r.Top).Select(r => r.HeadText));
                f.Close();
            });
            try
            {
                // What the CH1 menu's "HART Communicator" does.
                channel.PauseToReadHart();
                channel.ConnectToSDC();
                Assert.True(channel.IsSDCReady);
                channel.ShowSDCForm();
            }
            finally
            {
                timer.Dispose();
            }
            Assert.Equal("Setup,Service,Process", rows);
        }
    }
}
