// Replacement of the maker's framework SelreFen.Comm.Dispatcher: the request/reply exchange
// over a client, one exchange at a time per client, the reply framed by the protocol.
using System;
using System.Diagnostics;
using SelreFen.Comm.Client;

namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// Sends a request frame and collects the reply frame within a time-out.
    /// </summary>
    public abstract class iDispatcher
    {
        /// <summary>
        /// A dispatcher over the given client.
        /// </summary>
        protected iDispatcher(iCommClient client)
        {
            Client = client;
        }

        /// <summary>The client the frames go through.</summary>
        public iCommClient Client { get; private set; }

        /// <summary>
        /// Size of the whole frame at the start of a buffer holding count bytes: 0 while
        /// incomplete, negative when the buffer does not start a frame.
        /// </summary>
        protected abstract int FrameSize(byte[] buffer, int count);

        /// <summary>
        /// Sends a request and gives the reply frame, or null when none came within timeout
        /// milliseconds or the client is closed.
        /// </summary>
        protected byte[] Transceive(byte[] request, int timeout)
        {
            lock (Client)
            {
                if (!Client.IsOpen) return null;
                Client.DiscardInBuffer();
                Client.Write(request);
                byte[] buffer = new byte[512];
                int count = 0;
                Stopwatch watch = Stopwatch.StartNew();
                while (true)
                {
                    int size = FrameSize(buffer, count);
                    while (size < 0)
                    {
                        // Bytes before the start of a frame are dropped one by one.
                        Array.Copy(buffer, 1, buffer, 0, --count);
                        size = FrameSize(buffer, count);
                    }
                    if (size > 0)
                    {
                        byte[] frame = new byte[size];
                        Array.Copy(buffer, frame, size);
                        return frame;
                    }
                    int left = timeout - (int)watch.ElapsedMilliseconds;
                    if (left <= 0) return null;
                    if (count == buffer.Length) Array.Resize(ref buffer, buffer.Length * 2);
                    count += Client.Read(buffer, count, buffer.Length - count, left);
                }
            }
        }
    }
}
