using System;
using System.Threading;

using Newtonsoft.Json.Linq;

using DRADETO.CloudClient.BusinessObjects;
using DRADETO.CloudClient.IO;
using DRADETO.Core.Settings;
using SelreFen.IO.Log;
using SelreFen.MqttR.Client;

namespace DRADETO.CloudClient.LinkToServer
{
    /// <summary>
    /// The device's link to the cloud server at <see cref="LinkProfile"/>'s address: signs in with
    /// the serial number, keeps the connection up while enabled, reads and removes the device's
    /// relation (organization and followers), answers binding requests made by scanning the QR
    /// code, and uploads live data.
    /// </summary>
    public static partial class ClientWrapper
    {
        private const int RequestTimeout = 5000;

        private static readonly object sync = new object();
        private static DevState devstate = DevState.StateIdle;
        private static ServerConnection connection;
        private static Thread linkThread;
        private static volatile bool enabled;

        /// <summary>
        /// Raised when the link state changes (from any thread).
        /// </summary>
        public static event OnClientStateChangedEventHandler OnClientStateChanged;

        /// <summary>
        /// Raised when the device relation has been read anew.
        /// </summary>
        public static event Action DevRelationReflesh;

        /// <summary>
        /// Raised when a binding request has come in (see <see cref="QRcodeRequestInfo"/>).
        /// </summary>
        public static event Action OnQRcodeRequestInfoChanged;

        public static DevState Devstate
        {
            get { return devstate; }
        }

        /// <summary>
        /// The device's relation as last read, or null.
        /// </summary>
        public static DeviceRelation devRelation { get; private set; }

        /// <summary>
        /// The last binding request, or null.
        /// </summary>
        public static QRRequestInfo QRcodeRequestInfo { get; private set; }

        /// <summary>
        /// Whether binding requests are passed on; when false they are refused.
        /// </summary>
        public static bool IsAcceptQRRequest { get; set; }

        /// <summary>
        /// Switches the link on; it connects in the background and reconnects after a loss.
        /// </summary>
        public static void Enable()
        {
            lock (sync)
            {
                enabled = true;
                if (linkThread == null || !linkThread.IsAlive)
                {
                    linkThread = new Thread(LinkLoop) { IsBackground = true, Name = "CloudClient" };
                    linkThread.Start();
                }
            }
        }

        /// <summary>
        /// Switches the link off.
        /// </summary>
        public static void Disable()
        {
            ServerConnection old;
            lock (sync)
            {
                enabled = false;
                old = connection;
                connection = null;
            }
            if (old != null)
                old.Dispose();
            SetState(DevState.StateIdle);
        }

        /// <summary>
        /// Reads the device relation from the server; false when it could not.
        /// </summary>
        public static bool Refresh()
        {
            JObject answer = Request(new JObject { ["Type"] = "GetRelation" });
            if (answer == null)
                return false;
            JArray follows = answer["FollowInfo"] as JArray;
            devRelation = new DeviceRelation
            {
                OrganizationName = (string)answer["OrganizationName"],
                FollowInfo = follows == null ? new DeviceFollowedInfo[0] : follows.ToObject<DeviceFollowedInfo[]>(),
            };
            LinkProfile.CompanyName = devRelation.OrganizationName;
            Action handler = DevRelationReflesh;
            if (handler != null)
                handler();
            return true;
        }

        /// <summary>
        /// Unbinds the device from its organization; false when the server did not do it.
        /// </summary>
        public static bool DeleRelation()
        {
            if (Request(new JObject { ["Type"] = "DeleteRelation" }) == null)
                return false;
            return Refresh();
        }

        /// <summary>
        /// Accepts or refuses the last binding request.
        /// </summary>
        public static void ResponseQRRequest(bool accept)
        {
            QRRequestInfo info = QRcodeRequestInfo;
            if (info != null)
                Respond(info.RequestID, accept);
        }

        /// <summary>
        /// Uploads one live-data record (protobuf bytes); false when the link is not up or the
        /// server did not take it.
        /// </summary>
        public static bool UploadLiveData(byte[] data)
        {
            return Request(new JObject { ["Type"] = "LiveData", ["Data"] = Convert.ToBase64String(data) }) != null;
        }

        private static JObject Request(JObject message)
        {
            ServerConnection link = connection;
            if (link == null || devstate != DevState.StateReady)
                return null;
            JObject answer = link.Request(message, RequestTimeout);
            if (answer == null || !(bool)answer["Ok"])
            {
                Log("{0} failed", message["Type"]);
                return null;
            }
            return answer;
        }

        private static void Respond(string requestId, bool accept)
        {
            ServerConnection link = connection;
            if (link != null)
                link.Send(new JObject { ["Type"] = "BindResponse", ["RequestID"] = requestId, ["Accept"] = accept });
        }

        private static void LinkLoop()
        {
            while (enabled)
            {
                if (connection == null || connection.IsClosed)
                {
                    SetState(DevState.StateConnecting);
                    if (Connect())
                    {
                        SetState(DevState.StateReady);
                        Refresh();
                    }
                }
                Thread.Sleep(500);
            }
            SetState(DevState.StateIdle);
        }

        private static bool Connect()
        {
            try
            {
                ServerConnection link = new ServerConnection(LinkProfile.ServerIP, LinkProfile.ServerPort);
                link.MessageReceived += OnServerMessage;
                JObject answer = link.Request(new JObject { ["Type"] = "Hello", ["DeviceId"] = DRADETOHost.SerialNumber }, RequestTimeout);
                lock (sync)
                {
                    if (answer == null || !(bool)answer["Ok"] || !enabled)
                    {
                        link.Dispose();
                        return false;
                    }
                    connection = link;
                }
                Log("connected to {0}:{1}", LinkProfile.ServerIP, LinkProfile.ServerPort);
                return true;
            }
            catch (Exception ex)
            {
                Log("connect failed: {0}", ex.Message);
                Thread.Sleep(1500);
                return false;
            }
        }

        /// <summary>
        /// Messages the server sends by itself: a binding request, or news that the relation
        /// changed.
        /// </summary>
        private static void OnServerMessage(JObject message)
        {
            string type = (string)message["Type"];
            if (type == "BindRequest")
            {
                QRRequestInfo info = message.ToObject<QRRequestInfo>();
                if (!IsAcceptQRRequest)
                {
                    Respond(info.RequestID, false);
                    return;
                }
                QRcodeRequestInfo = info;
                Action handler = OnQRcodeRequestInfoChanged;
                if (handler != null)
                    ThreadPool.QueueUserWorkItem(delegate { handler(); });
            }
            else if (type == "RelationChanged")
            {
                ThreadPool.QueueUserWorkItem(delegate { Refresh(); });
            }
        }

        private static void SetState(DevState state)
        {
            if (devstate == state)
                return;
            devstate = state;
            OnClientStateChangedEventHandler handler = OnClientStateChanged;
            if (handler != null)
                handler(state);
        }

        private static void Log(string format, params object[] args)
        {
            if (LinkProfile.LogEnable)
                LogHelper.WriteInfo(typeof(ClientWrapper), string.Format(format, args));
        }
    }
}
