// Replacement of the maker's framework SelreFen.Comm.Client: what a dispatcher needs of the
// client it sends its telegrams through.

namespace SelreFen.Comm.Client
{
    /// <summary>
    /// A byte link that can be opened, closed, written and read.
    /// </summary>
    public interface iCommClient
    {
        /// <summary>True while the link is open.</summary>
        bool IsOpen { get; }

        /// <summary>Opens the link; false when it can't be opened.</summary>
        bool Connect();

        /// <summary>Closes the link.</summary>
        void Close();

        /// <summary>Drops the bytes received and not read yet.</summary>
        void DiscardInBuffer();

        /// <summary>Sends bytes.</summary>
        void Write(byte[] data);

        /// <summary>
        /// Reads up to count received bytes, waiting at most timeout milliseconds for the first;
        /// gives the number read (0 when none came).
        /// </summary>
        int Read(byte[] buffer, int offset, int count, int timeout);
    }
}
