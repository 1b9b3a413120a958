/*
 * Runs one update round against a local server. The test writes the update profile so that it
 * names a free loopback port, and starts UpdateServerStandIn there. It then asks RemoteUpdate for
 * the latest version info and downloads the package twice, first with a wrong hash and then with
 * the real one. After each download it checks the download state and the file left behind.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DRADETO.Core;
using DRADETO.RemoteUpdater;
using UpdateServer;
using Xunit;

namespace Tests.RemoteUpdater
{
    public class RemoteUpdateTests
    {
        [Fact]
        public void PackageIsKeptOnlyWhenItsHashMatches()
        {
            // The settings name the update server; here a free loopback port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Binding to port 0 lets the system pick a free port; stopping the listener frees that
            // port again for the server.
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Directory.CreateDirectory(FilePath.Profiles_Config);
            // The profile file has to be written before UpdateService.UpdateProfile is read on the
            // next line.
            File.WriteAllText(Path.Combine(FilePath.Profiles_Config, "Update.config"),
                string.Format("[RemoteUpdate]\r\nServerUrl=http://127.0.0.1:{0}/\r\n", port));
            UpdateServerStandIn.Start(UpdateService.UpdateProfile.ServerUrl, "9.9.9");
            string dir = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
            try
            {
                UpdateInfo info = RemoteUpdate.RequestLatestVersionInfo();
                Assert.NotNull(info);
                Assert.Equal("9.9.9", info.VersionCode);

                UpdateInfo forged = new UpdateInfo { VersionCode = info.VersionCode, ServerUrl = info.ServerUrl, WholePackagePath = info.WholePackagePath, Size = info.Size, HashCode = new string('0', 64) };
                // Only the hash differs from the real info, so the refusal comes from the hash
                // check. The state must stay NoDownload, and no package file may remain.
                Assert.False(RemoteUpdate.DownloadZip(forged, dir));
                Assert.Equal(DownloadState.NoDownload, RemoteUpdate.downloadState);
                Assert.False(File.Exists(Path.Combine(dir, RemoteUpdate.PackageFileName)));

                Assert.True(RemoteUpdate.DownloadZip(info, dir));
                // A verified package moves the state to InsPending and is stored with exactly the
                // advertised size.
                Assert.Equal(DownloadState.InsPending, RemoteUpdate.downloadState);
                Assert.Equal(info.Size, new FileInfo(Path.Combine(dir, RemoteUpdate.PackageFileName)).Length);
            }
            finally
            {
                // Stopping the server in finally frees the port even when an assert fails.
                UpdateServerStandIn.Stop();
            }
        }
    }
}
