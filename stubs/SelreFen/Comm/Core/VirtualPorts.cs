// Replacement of the maker's framework SelreFen.Comm.Core (part): the in-process ports.
// A serial client whose port name is registered here talks to the registered device
// stand-in instead of a real serial port (or, for a link, to what the stand-in carries).
using System.Collections.Generic;

namespace SelreFen.Comm.Core
{
    /// <summary>
    /// A device reached in-process through a virtual port.
    /// </summary>
    public interface iVirtualDevice
    {
        /// <summary>
        /// Takes one request and gives the reply bytes, or null when the device gives no answer.
        /// </summary>
        byte[] Exchange(byte[] request);
    }

    /// <summary>
    /// A device that also sends by itself (a link to another machine): what it sends is read
    /// from the port.
    /// </summary>
    public interface iVirtualLink : iVirtualDevice
    {
        /// <summary>
        /// Reads up to count bytes the device sent, waiting at most timeout milliseconds for the
        /// first; 0 when none came.
        /// </summary>
        int Read(byte[] buffer, int offset, int count, int timeout);
    }

    /// <summary>
    /// The registry of virtual ports by port name.
    /// </summary>
    public static class VirtualPorts
    {
        private static readonly Dictionary<string, iVirtualDevice> devices =
            new Dictionary<string, iVirtualDevice>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Registers a device under a port name (replacing any device there before).
        /// </summary>
        public static void Register(string portName, iVirtualDevice device)
        {
            lock (devices)
            {
                devices[portName] = device;
            }
        }

        /// <summary>
        /// Finds the device registered under a port name.
        /// </summary>
        public static bool TryGet(string portName, out iVirtualDevice device)
        {
            device = null;
            if (portName == null) return false;
            lock (devices)
            {
                return devices.TryGetValue(portName, out device);
            }
        }
    }
}
