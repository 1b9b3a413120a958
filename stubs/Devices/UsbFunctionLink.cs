// Device stand-in for the instrument's USB function link (the serial port a PC sees over the USB
// cable): not the real link, a loopback TCP port (from the program's settings) that a PC program
// (e.g. nc) connects to. What the PC sends is what the program reads from the link, and what the
// program writes to the link goes to the PC. One PC at a time; one that connects takes the link over.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SelreFen.Comm.Core;

namespace Devices
{
    /// <summary>
    /// The USB function link carried over a loopback TCP port.
    /// </summary>
    public class UsbFunctionLink : iVirtualLink
    {
        private readonly TcpListener listener;
        private volatile Socket pc;

        /// <summary>
        /// Listens for the PC on the loopback port (0: any free port).
        /// </summary>
        public UsbFunctionLink(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "UsbFunctionLink" }.Start();
        }

        /// <summary>The port the PC connects to.</summary>
        public int Port { get; private set; }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Socket next = listener.AcceptSocket();
                    Socket old = pc;
                    pc = next;
                    if (old != null) old.Close();
                }
            }
            catch (SocketException)
            {
            }
        }

        /// <summary>
        /// Sends the program's bytes to the PC (dropped while none is connected); the PC's
        /// answer comes later through Read.
        /// </summary>
        public byte[] Exchange(byte[] request)
        {
            Socket s = pc;
            if (s == null) return null;
            try
            {
                s.Send(request);
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
            {
                Drop(s);
            }
            return null;
        }

        /// <summary>
        /// Reads up to count bytes the PC sent, waiting at most timeout milliseconds for the first.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count, int timeout)
        {
            Socket s = pc;
            if (s == null)
            {
                Thread.Sleep(Math.Max(0, timeout));
                return 0;
            }
            try
            {
                if (!s.Poll(Math.Max(0, timeout) * 1000, SelectMode.SelectRead)) return 0;
                int n = s.Receive(buffer, offset, count, SocketFlags.None);
                if (n == 0) Drop(s);
                return n;
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
            {
                Drop(s);
                return 0;
            }
        }

        /// <summary>
        /// Forgets a PC that went away.
        /// </summary>
        private void Drop(Socket s)
        {
            if (pc == s) pc = null;
            s.Close();
        }
    }
}
