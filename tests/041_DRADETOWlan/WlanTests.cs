/*
 * Drives the WLAN singleton against a live radio. Opening and scanning are asynchronous, so each
 * call gets a callback that sets an event, and the test waits on that event for up to 5 seconds.
 * The first test scans, connects with a wrong key and then the right one, and deletes the
 * configuration. The second connects with a static address, then checks in a new application
 * domain, where the static singletons start fresh, that the connection and the address were kept.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DRADETO.Wlan.WIFI.Lrd;
using Laird.WIFI.SDK;
using Xunit;

namespace Tests.Wlan
{
    public class WlanTests
    {
        [Fact]
        public void ScanListsAccessPointsAndConnectNeedsTheRightKey()
        {
            WLAN wlan = WLAN.Entity;
            ManualResetEvent done = new ManualResetEvent(false);
            WLAN.AsyncOpen(ok => done.Set());
            Assert.True(done.WaitOne(5000));
            Assert.True(wlan.IsOpen);

            List<WIFIAccessPoint> found = new List<WIFIAccessPoint>();
            // Access points may be reported from another thread, so the list is locked while
            // adding.
            OnWLanAccesspointFoundEventHandler onFound = (s, ap) => { lock (found) found.Add(ap); };
            wlan.OnWLanAccesspointFound += onFound;
            // Reset so the scan's wait does not return at once on the signal left by the open.
            done.Reset();
            WLAN.AsyncScanAccessPoints(obj => done.Set());
            Assert.True(done.WaitOne(5000));
            // Unsubscribed after the scan so later reports do not add to the list.
            wlan.OnWLanAccesspointFound -= onFound;
            WIFIAccessPoint lab = found.Find(ap => ap.SSID == "Lab-WLAN");
            Assert.NotNull(lab);
            Assert.Equal(SignalStrengths.VeryGood, SignalConverter.DBToStrength(lab.Rssi));

            wlan.CreateConfig(lab.SSID, lab.WepType, "wrong");
            Assert.False(wlan.Connect(lab.SSID, 2));
            // A wrong key makes Connect return false and leaves the status at ConnecteFailed.
            Assert.Equal(WLANConnectionStatus.ConnecteFailed, wlan.ConnectionStatus);

            wlan.CreateConfig(lab.SSID, lab.WepType, "calibrate");
            Assert.True(wlan.Connect(lab.SSID, 2));
            Assert.True(wlan.IsConnected);
            Assert.Equal("Lab-WLAN", wlan.SSID);

            wlan.DeleteAccessPoint(lab.SSID);
            Assert.False(wlan.IsExistConfig(lab.SSID));
            // Deleting the configuration drops the link, leaving the WLAN open but not connected.
            Assert.Equal(WLANConnectionStatus.Opened, wlan.ConnectionStatus);
        }

        [Fact]
        public void WlanOnItsNetworkAndStaticAddressAreKeptOverARestart()
        {
            ManualResetEvent done = new ManualResetEvent(false);
            WLAN.AsyncOpen(ok => done.Set());
            Assert.True(done.WaitOne(5000));
            WLAN.Entity.CreateConfig("Workshop", WEPTYPE.WPA_PSK, "workshop1");
            Assert.True(WLAN.Entity.Connect("Workshop", 1));
            WIFIAdapter.Entity.SetDHCPEnabled(false);
            WIFIAdapter.Entity.SetIpAddress("192.0.2.10");
            WIFIAdapter.Entity.Apply();

            // A restart: the program's classes loaded anew, with what the radio and the profiles kept.
            AppDomain restarted = AppDomain.CreateDomain("restart", null, AppDomain.CurrentDomain.SetupInformation);
            // The values are joined into one string, which can be passed back across domains; a
            // Connect made in the new domain succeeds as well.
            restarted.DoCallBack(() => AppDomain.CurrentDomain.SetData("wlan", string.Join(",", WLAN.Entity.ConnectionStatus, WLAN.Entity.SSID, WIFIAdapter.Entity.IpAddress, WLAN.Entity.Connect("Workshop", 1))));
            Assert.Equal("Connected,Workshop,192.0.2.10,True", restarted.GetData("wlan"));
            // Not unloaded: Mono may abort the test host when a pool thread still runs in a domain it unloads.

            WLAN.Entity.DeleteAccessPoint("Workshop");
            // DHCP is switched back on and applied so later tests start from the usual addressing.
            WIFIAdapter.Entity.SetDHCPEnabled(true);
            WIFIAdapter.Entity.Apply();
        }
    }
}
