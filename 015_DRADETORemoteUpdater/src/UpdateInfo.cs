using System;
using System.Collections.Generic;

namespace DRADETO.RemoteUpdater
{
    /// <summary>
    /// The latest version the update server offers (its version file), saved as Info.txt beside
    /// the download.
    /// </summary>
    public class UpdateInfo
    {
        /// <summary>Version of the package, e.g. "2.1.0".</summary>
        public string VersionCode { get; set; }

        /// <summary>What the version brings.</summary>
        public string Description { get; set; }

        /// <summary>Base address of the update server the info came from.</summary>
        public string ServerUrl { get; set; }

        /// <summary>Path of the whole package on the server.</summary>
        public string WholePackagePath { get; set; }

        /// <summary>Folder the package is saved in.</summary>
        public string SavePath { get; set; }

        /// <summary>Size of the package in bytes.</summary>
        public long Size { get; set; }

        /// <summary>SHA-256 of the package (hex); a download that does not match is refused.</summary>
        public string HashCode { get; set; }

        public DateTime? PublishTime { get; set; }

        public int RepublishTimes { get; set; }

        /// <summary>The single files of the package.</summary>
        public List<UpdateFileInfo> FileList { get; set; }
    }
}
