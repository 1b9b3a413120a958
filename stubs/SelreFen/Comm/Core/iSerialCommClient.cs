// Replacement of the maker's framework SelreFen.Comm.Core: the serial client of a board. The
// port name comes from the program's settings; a name registered in VirtualPorts is served by
// that in-process device stand-in, any other name is opened as a real serial port.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;
using SelreFen.Comm.Client;

namespace SelreFen.Comm.Core
{
    /// <summary>
    /// Serial client over a real serial port or a virtual port.
    /// </summary>
    public class iSerialCommClient : iCommClient
    {
        private readonly Queue<byte> received = new Queue<byte>();
        private readonly int baudRate;
        private SerialPort port;
        private iVirtualDevice device;

        /// <summary>
        /// A client of the named port (e.g. "COM3", "/dev/ttyUSB0" or a virtual port name).
        /// </summary>
        public iSerialCommClient(string portName, int baudRate = 115200)
        {
            PortName = portName;
            this.baudRate = baudRate;
        }

        /// <summary>Name of the port.</summary>
        public string PortName { get; private set; }

        /// <summary>True while the port is open.</summary>
        public bool IsOpen
        {
            get { return device != null || (port != null && port.IsOpen); }
        }

        /// <summary>
        /// Opens the port; false when it can't be opened.
        /// </summary>
        public bool Connect()
        {
            if (IsOpen) return true;
            iVirtualDevice virtualDevice;
            if (VirtualPorts.TryGet(PortName, out virtualDevice))
            {
                lock (received)
                {
                    received.Clear();
                }
                device = virtualDevice;
                return true;
            }
            try
            {
                port = new SerialPort(PortName, baudRate, Parity.None, 8, StopBits.One);
                port.Open();
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is InvalidOperationException)
            {
                port = null;
                return false;
            }
        }

        /// <summary>
        /// Closes the port.
        /// </summary>
        public void Close()
        {
            device = null;
            if (port != null)
            {
                port.Close();
                port = null;
            }
        }

        /// <summary>
        /// Drops the bytes received and not read yet.
        /// </summary>
        public void DiscardInBuffer()
        {
            lock (received)
            {
                received.Clear();
            }
            if (port != null && port.IsOpen) port.DiscardInBuffer();
        }

        /// <summary>
        /// Sends bytes; a virtual device's reply becomes the received bytes.
        /// </summary>
        public void Write(byte[] data)
        {
            iVirtualDevice virtualDevice = device;
            if (virtualDevice != null)
            {
                byte[] reply = virtualDevice.Exchange(data);
                if (reply == null) return;
                lock (received)
                {
                    foreach (byte b in reply) received.Enqueue(b);
                }
                return;
            }
            if (port == null) throw new InvalidOperationException("Port " + PortName + " is not open");
            port.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Reads up to count received bytes, waiting at most timeout milliseconds for the first.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count, int timeout)
        {
            if (device != null)
            {
                lock (received)
                {
                    int n = 0;
                    while (n < count && received.Count > 0) buffer[offset + n++] = received.Dequeue();
                    if (n > 0) return n;
                }
                iVirtualLink link = device as iVirtualLink;
                if (link != null) return link.Read(buffer, offset, count, timeout);
                // A virtual device answers at once: nothing received means no answer comes.
                Thread.Sleep(Math.Max(0, timeout));
                return 0;
            }
            if (port == null || !port.IsOpen) return 0;
            port.ReadTimeout = Math.Max(1, timeout);
            try
            {
                return port.Read(buffer, offset, count);
            }
            catch (TimeoutException)
            {
                return 0;
            }
        }
    }
}
