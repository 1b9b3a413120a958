using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRADETO.CloudClient.IO
{
    /// <summary>
    /// The connection to the cloud server: one JSON message per line over TCP. A request carries an
    /// "Id" that the server's answer repeats; messages the server sends by itself have none.
    /// </summary>
    public class ServerConnection : IDisposable
    {
        private readonly TcpClient client;
        private readonly StreamWriter writer;
        private readonly StreamReader reader;
        private readonly Dictionary<int, JObject> answers = new Dictionary<int, JObject>();
        private int nextId;
        private bool closed;

        /// <summary>
        /// Raised (on the reading thread) for each message the server sends by itself.
        /// </summary>
        public event Action<JObject> MessageReceived;

        /// <summary>
        /// Raised once when the connection ends.
        /// </summary>
        public event Action Closed;

        /// <summary>
        /// Connects to the server and starts reading.
        /// </summary>
        public ServerConnection(string host, int port)
        {
            client = new TcpClient();
            client.Connect(host, port);
            NetworkStream stream = client.GetStream();
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            reader = new StreamReader(stream, Encoding.UTF8);
            Thread thread = new Thread(ReadLoop) { IsBackground = true, Name = "CloudLink" };
            thread.Start();
        }

        public bool IsClosed
        {
            get { return closed; }
        }

        /// <summary>
        /// Sends a request and waits for its answer; null when none came in time or the
        /// connection ended.
        /// </summary>
        public JObject Request(JObject message, int timeoutMs)
        {
            int id;
            lock (answers)
            {
                id = ++nextId;
            }
            message["Id"] = id;
            if (!Send(message))
                return null;
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (answers)
            {
                while (!answers.ContainsKey(id) && !closed)
                {
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                        return null;
                    Monitor.Wait(answers, left);
                }
                JObject answer;
                if (answers.TryGetValue(id, out answer))
                    answers.Remove(id);
                return answer;
            }
        }

        /// <summary>
        /// Sends a message that gets no answer; false when the connection is gone.
        /// </summary>
        public bool Send(JObject message)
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
                Close();
                return false;
            }
        }

        private void ReadLoop()
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JObject message = JObject.Parse(line);
                    JToken id;
                    if (message.TryGetValue("Id", out id))
                    {
                        lock (answers)
                        {
                            answers[(int)id] = message;
                            Monitor.PulseAll(answers);
                        }
                    }
                    else
                    {
                        Action<JObject> handler = MessageReceived;
                        if (handler != null)
                            handler(message);
                    }
                }
            }
            catch (Exception)
            {
            }
            Close();
        }

        private void Close()
        {
            lock (answers)
            {
                if (closed)
                    return;
                closed = true;
                Monitor.PulseAll(answers);
            }
            client.Close();
            Action handler = Closed;
            if (handler != null)
                handler();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
