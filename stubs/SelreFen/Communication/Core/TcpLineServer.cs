// Replacement of the maker's framework SelreFen.Communication.Core: the carrier of the remote
// command lines. On this machine it listens on a loopback TCP port (from the program's settings);
// each received text line goes to a handler (e.g. ScpiListener.Entity.ProcessLine) and the
// handler's reply goes back as one line.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SelreFen.Communication.Core
{
    /// <summary>
    /// Line-based TCP server on the loopback address.
    /// </summary>
    public class TcpLineServer
    {
        private readonly Func<string, string> processLine;
        private TcpListener listener;

        /// <summary>
        /// A server on the given port (0: any free port) handing each line to processLine, whose
        /// reply (when not null) is sent back.
        /// </summary>
        public TcpLineServer(int port, Func<string, string> processLine)
        {
            Port = port;
            this.processLine = processLine;
        }

        /// <summary>The port (the one in use once started).</summary>
        public int Port { get; private set; }

        /// <summary>
        /// Starts listening.
        /// </summary>
        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread accept = new Thread(AcceptClients) { IsBackground = true, Name = "TcpLineServer" };
            accept.Start(listener);
        }

        /// <summary>
        /// Stops listening (connected clients are served until they close).
        /// </summary>
        public void Stop()
        {
            if (listener != null) listener.Stop();
            listener = null;
        }

        private void AcceptClients(object state)
        {
            TcpListener server = (TcpListener)state;
            try
            {
                while (true)
                {
                    TcpClient client = server.AcceptTcpClient();
                    Thread serve = new Thread(Serve) { IsBackground = true, Name = "TcpLineServer client" };
                    serve.Start(client);
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(object state)
        {
            using (TcpClient client = (TcpClient)state)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string reply = processLine(line);
                        if (reply != null) writer.WriteLine(reply);
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }
    }
}
