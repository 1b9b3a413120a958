// Replacement of the maker's framework SelreFen.OS.IPC: MemoryMappedFile, a named block of shared
// memory that other programs of the device read (System.IO.MemoryMappedFiles underneath).
using System;

namespace SelreFen.OS.IPC
{
    /// <summary>
    /// A named shared memory block, created or opened.
    /// </summary>
    public class MemoryMappedFile : IDisposable
    {
        public MemoryMappedFile(string name, long capacity)
        {
            this.Name = name;
            this.Capacity = capacity;
            this.Map = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateOrOpen(name, capacity);
        }

        public string Name { get; private set; }

        public long Capacity { get; private set; }

        internal System.IO.MemoryMappedFiles.MemoryMappedFile Map { get; private set; }

        public void Dispose()
        {
            Map.Dispose();
        }
    }
}
