// Replacement of the maker's framework SelreFen.OS.IPC: MemoryMappedWriter, writing bytes into a
// window (offset and size) of a shared memory block.
using System;
using System.IO.MemoryMappedFiles;

namespace SelreFen.OS.IPC
{
    /// <summary>
    /// Writes into a window of a shared memory block.
    /// </summary>
    public class MemoryMappedWriter
    {
        private readonly MemoryMappedFile file;
        private readonly long offset;
        private readonly long size;

        public MemoryMappedWriter(MemoryMappedFile file, long offset, long size)
        {
            this.file = file;
            this.offset = offset;
            this.size = size;
        }

        /// <summary>
        /// Writes the bytes at the start of the window (at most the window's size).
        /// </summary>
        public void Write(byte[] buffer)
        {
            int count = (int)Math.Min(buffer.Length, size);
            using (MemoryMappedViewAccessor view = file.Map.CreateViewAccessor(offset, size))
                view.WriteArray(0, buffer, 0, count);
        }
    }
}
