// Stand-in for the cloud server (outside the instrument, not rebuilt): a plain server on a
// loopback TCP port that speaks the device link's line protocol (one JSON message per line). It
// signs devices in by serial number, keeps each device's relation (organization and followers),
// removes it on request, takes a user's binding request from outside as the phone app sends it
// after scanning the device's QR code (a line {"Type":"Bind","DeviceId":serial number,
// "UserAccount","Email","OrganizationName"}, answered Ok false while the device is not connected),
// passes it to the device and records the follower when the device accepts, and keeps the live
// data devices upload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    /// <summary>
    /// The stand-in cloud server.
    /// </summary>
    public class StandInServer : IDisposable
    {
        /// <summary>
        /// A user following a device.
        /// </summary>
        public class Follower
        {
            public string UserName { get; set; }
            public string Email { get; set; }
            public bool Follow { get; set; }
        }

        private class Device
        {
            public string Organization = string.Empty;
            public readonly List<Follower> Followers = new List<Follower>();
            public readonly List<byte[]> LiveData = new List<byte[]>();
            public StreamWriter Writer;
        }

        private class BindRequest
        {
            public string DeviceId;
            public string UserAccount;
            public string Email;
            public string Organization;
        }

        private readonly object sync = new object();
        private readonly TcpListener listener;
        private readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();
        private readonly Dictionary<string, BindRequest> requests = new Dictionary<string, BindRequest>();
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private bool stopped;

        /// <summary>
        /// Raised when a device uploads live data (device id, data).
        /// </summary>
        public event Action<string, byte[]> LiveDataReceived;

        /// <summary>
        /// A server on the given port of the loopback address (0: any free port).
        /// </summary>
        public StandInServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>
        /// The port the server listens on.
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "CloudServer" }.Start();
        }

        /// <summary>
        /// Plays a user who scanned the device's QR code: sends the device a binding request.
        /// False when the device is not connected.
        /// </summary>
        public bool RequestBinding(string deviceId, string userAccount, string email, string organization, int timeLimitSeconds)
        {
            string id = Guid.NewGuid().ToString("N");
            lock (sync)
            {
                Device device;
                if (!devices.TryGetValue(deviceId, out device) || device.Writer == null)
                    return false;
                requests[id] = new BindRequest { DeviceId = deviceId, UserAccount = userAccount, Email = email, Organization = organization };
                return Send(device.Writer, new JObject
                {
                    ["Type"] = "BindRequest",
                    ["RequestID"] = id,
                    ["UserAccount"] = userAccount,
                    ["OrganizationName"] = organization,
                    ["TimeLimit"] = timeLimitSeconds,
                });
            }
        }

        /// <summary>
        /// The followers of a device.
        /// </summary>
        public List<Follower> GetFollowers(string deviceId)
        {
            lock (sync)
            {
                return new List<Follower>(GetDevice(deviceId).Followers);
            }
        }

        /// <summary>
        /// The live-data records a device has uploaded.
        /// </summary>
        public List<byte[]> GetLiveData(string deviceId)
        {
            lock (sync)
            {
                return new List<byte[]>(GetDevice(deviceId).LiveData);
            }
        }

        private Device GetDevice(string deviceId)
        {
            Device device;
            if (!devices.TryGetValue(deviceId, out device))
            {
                device = new Device();
                devices[deviceId] = device;
            }
            return device;
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (sync)
                    {
                        if (stopped)
                        {
                            client.Close();
                            return;
                        }
                        clients.Add(client);
                    }
                    new Thread(() => Serve(client)) { IsBackground = true, Name = "CloudServerClient" }.Start();
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        private void Serve(TcpClient client)
        {
            string deviceId = null;
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JObject message = JObject.Parse(line);
                    JObject answer = new JObject { ["Id"] = message["Id"], ["Ok"] = true };
                    string type = (string)message["Type"];
                    bool reply = true;
                    bool relationChanged = false;
                    Action<string, byte[]> liveDataHandler = null;
                    byte[] liveData = null;
                    lock (sync)
                    {
                        if (type == "Hello")
                        {
                            deviceId = (string)message["DeviceId"];
                            GetDevice(deviceId).Writer = writer;
                        }
                        else if (type == "Bind")
                        {
                            answer["Ok"] = RequestBinding((string)message["DeviceId"], (string)message["UserAccount"], (string)message["Email"],
                                (string)message["OrganizationName"], (int?)message["TimeLimit"] ?? 60);
                        }
                        else if (deviceId == null)
                        {
                            answer["Ok"] = false;
                        }
                        else if (type == "GetRelation")
                        {
                            Device device = GetDevice(deviceId);
                            answer["OrganizationName"] = device.Organization;
                            answer["FollowInfo"] = JArray.FromObject(device.Followers);
                        }
                        else if (type == "DeleteRelation")
                        {
                            Device device = GetDevice(deviceId);
                            device.Organization = string.Empty;
                            device.Followers.Clear();
                        }
                        else if (type == "LiveData")
                        {
                            liveData = Convert.FromBase64String((string)message["Data"]);
                            GetDevice(deviceId).LiveData.Add(liveData);
                            liveDataHandler = LiveDataReceived;
                        }
                        else if (type == "BindResponse")
                        {
                            reply = false;
                            BindRequest request;
                            string id = (string)message["RequestID"];
                            if (id != null && requests.TryGetValue(id, out request))
                            {
                                requests.Remove(id);
                                if ((bool)message["Accept"])
                                {
                                    Device device = GetDevice(request.DeviceId);
                                    device.Organization = request.Organization;
                                    device.Followers.RemoveAll(f => f.Email == request.Email);
                                    device.Followers.Add(new Follower { UserName = request.UserAccount, Email = request.Email, Follow = true });
                                    relationChanged = request.DeviceId == deviceId;
                                }
                            }
                        }
                        else
                        {
                            answer["Ok"] = false;
                        }
                    }
                    if (reply)
                        Send(writer, answer);
                    if (relationChanged)
                        Send(writer, new JObject { ["Type"] = "RelationChanged" });
                    if (liveDataHandler != null)
                        liveDataHandler(deviceId, liveData);
                }
            }
            catch (Exception)
            {
                // The device went away.
            }
            finally
            {
                lock (sync)
                {
                    if (deviceId != null && GetDevice(deviceId).Writer == writer)
                        GetDevice(deviceId).Writer = null;
                    clients.Remove(client);
                }
                client.Close();
            }
        }

        private static bool Send(StreamWriter writer, JObject message)
        {
            try
            {
                lock (writer)
                {
                    writer.WriteLine(message.ToString(Formatting.None));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                stopped = true;
                foreach (TcpClient client in clients)
                    client.Close();
                clients.Clear();
            }
            listener.Stop();
        }
    }
}
