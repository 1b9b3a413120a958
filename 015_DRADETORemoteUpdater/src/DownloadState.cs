namespace DRADETO.RemoteUpdater
{
    /// <summary>
    /// State of the remote-update package.
    /// </summary>
    public enum DownloadState
    {
        /// <summary>No package (or a partial one) is downloaded; a download can start.</summary>
        NoDownload = 0,
        /// <summary>A download is being prepared.</summary>
        Downlod = 1,
        /// <summary>A download is running; it can be cancelled and later resumed.</summary>
        Pause = 2,
        /// <summary>The package is downloaded and checked, waiting to be installed.</summary>
        InsPending = 3
    }
}
