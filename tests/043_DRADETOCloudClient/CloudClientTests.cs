using System;
using System.IO;
using System.Threading;
using CloudServer;
using DRADETO.BTLE;
using DRADETO.CloudClient.BusinessObjects;
using DRADETO.CloudClient.LinkToServer;
using DRADETO.Core.Settings;
using Xunit;

namespace Tests.CloudClient
{
    public class CloudClientTests : IDisposable
    {
        private readonly StandInServer server = new StandInServer(0);

        public CloudClientTests()
        {
            server.Start();
            LinkProfile.ServerIP = "localhost";
            // Port is read after Start and handed to the link profile.
            LinkProfile.ServerPort = server.Port;
            // The link reads the relation once it is up; a test starts after that read, so that
            // its answer can't overwrite a later one.
            bool refreshed = false;
            Action onRefresh = () => refreshed = true;
            ClientWrapper.DevRelationReflesh += onRefresh;
            ClientWrapper.Enable();
            // Waits for both the ready state and the first relation read before any test starts.
            Assert.True(WaitFor(() => ClientWrapper.Devstate == DevState.StateReady && refreshed));
            ClientWrapper.DevRelationReflesh -= onRefresh;
        }

        public void Dispose()
        {
            ClientWrapper.Disable();
            server.Dispose();
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Up to 100 checks, 100 ms apart, about 10 seconds in all; the final check after the
            // loop decides the result.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void QRBindingAcceptedListsTheFollower()
        {
            // Accepts the request as soon as the QR request info changes.
            Action accept = () => ClientWrapper.ResponseQRRequest(true);
            ClientWrapper.OnQRcodeRequestInfoChanged += accept;
            ClientWrapper.IsAcceptQRRequest = true;
            try
            {
                Assert.True(server.RequestBinding(DRADETOHost.SerialNumber, "Anna", "anna@example.com", "Cal Lab", 30));
                // The test waits until the relation lists exactly one follower after the binding.
                Assert.True(WaitFor(() => ClientWrapper.devRelation != null && ClientWrapper.devRelation.FollowInfo.Length == 1));
            }
            finally
            {
                ClientWrapper.OnQRcodeRequestInfoChanged -= accept;
                ClientWrapper.IsAcceptQRRequest = false;
            }
            Assert.Equal("Cal Lab", ClientWrapper.devRelation.OrganizationName);
            Assert.Equal("anna@example.com", ClientWrapper.devRelation.FollowInfo[0].Email);
            Assert.Equal("Cal Lab", LinkProfile.CompanyName);

            // Deleting the relation leaves the follower list empty.
            Assert.True(ClientWrapper.DeleRelation());
            Assert.Empty(ClientWrapper.devRelation.FollowInfo);
        }

        [Fact]
        public void LiveDataUploadReachesTheServer()
        {
            // Waits for BLE to initialise before switching upload on.
            Assert.True(WaitFor(() => BLE.Entity.IsInitialize));
            Assert.True(BLE.Entity.DataLiveUpLoadStatusChanged(true, 1000));
            try
            {
                Assert.True(WaitFor(() => server.GetLiveData(DRADETOHost.SerialNumber).Count > 0));
            }
            finally
            {
                // Switched off in finally so the upload does not run on into later tests.
                BLE.Entity.DataLiveUpLoadStatusChanged(false, 1000);
            }
            byte[] data = server.GetLiveData(DRADETOHost.SerialNumber)[0];
            // The first packet the server received is a protobuf-encoded LiveDataInfo, which must
            // carry this device's serial number.
            LiveDataInfo info = ProtoBuf.Serializer.Deserialize<LiveDataInfo>(new MemoryStream(data));
            Assert.Equal(DRADETOHost.SerialNumber, info.SerialNumber);
        }
    }
}
