using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace DRADETO.RemoteUpdater
{
    /// <summary>
    /// Remote update: asks the update server for its latest version, downloads the package into
    /// the update folder (resuming a partial download), checks its size and hash, and tells the
    /// state to the update screen.
    /// </summary>
    public static class RemoteUpdate
    {
        /// <summary>The saved info of the version being downloaded.</summary>
        public const string InfoFileName = "Info.txt";

        /// <summary>The checked package, as the installer takes it.</summary>
        public const string PackageFileName = "DRADETO.DRADETOUpdate";

        private const string PartSuffix = ".part";
        private const int Timeout = 10000;

        private static readonly object sync = new object();
        private static volatile bool cancel;

        /// <summary>Raised (on any thread) when the download state changes.</summary>
        public static event Action OnDownloadStateChanged;

        /// <summary>Raised (on any thread) when a newer version is known.</summary>
        public static event Action OnUpdateInfoChanged;

        /// <summary>The newer version found, or null.</summary>
        public static UpdateInfo UpdateInfo { get; private set; }

        /// <summary>State of the package.</summary>
        public static DownloadState downloadState { get; private set; }

        /// <summary>Part of the package downloaded (0 to 1).</summary>
        public static float DownloadedPercent { get; private set; }

        /// <summary>True when CheckVersion found that the saved info is not the server's.</summary>
        public static bool IsNeedDeletAndWriteInfo { get; private set; }

        /// <summary>
        /// Reads the version file of the update server the settings name; null when it can't be
        /// had.
        /// </summary>
        public static UpdateInfo RequestLatestVersionInfo()
        {
            string serverUrl = UpdateService.UpdateProfile.ServerUrl;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(serverUrl), "version.json"));
                request.Timeout = Timeout;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    UpdateInfo info = JsonConvert.DeserializeObject<UpdateInfo>(reader.ReadToEnd());
                    if (info == null || string.IsNullOrEmpty(info.VersionCode))
                        return null;
                    info.ServerUrl = serverUrl;
                    return info;
                }
            }
            catch (WebException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Takes a version newer than the current one as the update info and finds whether the
        /// saved info of the folder must be replaced or the package is already there.
        /// </summary>
        public static void CheckVersion(Version currentVersion, UpdateInfo info, string savePath)
        {
            if (info == null || currentVersion >= new Version(info.VersionCode))
                return;
            UpdateInfo = info;
            RaiseUpdateInfoChanged();
            UpdateInfo saved = ReadInfo(savePath);
            IsNeedDeletAndWriteInfo = saved == null || !SameVersion(saved, info);
            if (!IsNeedDeletAndWriteInfo && IsPackageValid(Path.Combine(savePath, PackageFileName), info))
                SetState(DownloadState.InsPending);
            else
                SetState(DownloadState.NoDownload);
        }

        /// <summary>
        /// True when the info differs from the one saved in the folder (the one downloading).
        /// </summary>
        public static bool CompareVersionInfo(UpdateInfo info, string savePath)
        {
            UpdateInfo saved = ReadInfo(savePath);
            return saved == null || !SameVersion(saved, info);
        }

        /// <summary>
        /// Deletes what the folder holds of an older version and saves the info in its place.
        /// </summary>
        public static void DeletAndWriteInfo(UpdateInfo info, string savePath)
        {
            lock (sync)
            {
                if (Directory.Exists(savePath))
                {
                    foreach (string file in Directory.GetFiles(savePath))
                        File.Delete(file);
                }
                WriteInfo(info, savePath);
                IsNeedDeletAndWriteInfo = false;
            }
            UpdateInfo = info;
            RaiseUpdateInfoChanged();
            DownloadedPercent = 0;
            SetState(DownloadState.NoDownload);
        }

        /// <summary>
        /// The text of a file (UTF-8).
        /// </summary>
        public static string ReadAllText(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        /// <summary>
        /// Stops a running download; the part already downloaded is kept, so the next download
        /// resumes from it.
        /// </summary>
        public static void CancelDownload()
        {
            cancel = true;
        }

        /// <summary>
        /// Downloads the package of the info into the folder, resuming a partial download. The
        /// package is kept only when its size and hash match the info; then the state is
        /// InsPending. Returns true when the package is ready to install.
        /// </summary>
        public static bool DownloadZip(UpdateInfo info, string savePath)
        {
            lock (sync)
            {
                cancel = false;
                UpdateInfo = info;
                SetState(DownloadState.Pause);
                string packagePath = Path.Combine(savePath, PackageFileName);
                string partPath = packagePath + PartSuffix;
                try
                {
                    Directory.CreateDirectory(savePath);
                    if (ReadInfo(savePath) == null)
                        WriteInfo(info, savePath);

                    long have = File.Exists(partPath) ? new FileInfo(partPath).Length : 0;
                    if (have > info.Size)
                    {
                        File.Delete(partPath);
                        have = 0;
                    }
                    if (have < info.Size)
                        have = Download(info, partPath, have);
                    if (cancel)
                    {
                        SetState(DownloadState.NoDownload);
                        return false;
                    }

                    if (!IsPackageValid(partPath, info))
                    {
                        // A package that is not the one the server named is never installed.
                        File.Delete(partPath);
                        DownloadedPercent = 0;
                        SetState(DownloadState.NoDownload);
                        return false;
                    }
                    if (File.Exists(packagePath))
                        File.Delete(packagePath);
                    File.Move(partPath, packagePath);
                    DownloadedPercent = 1;
                    SetState(DownloadState.InsPending);
                    return true;
                }
                catch (WebException)
                {
                    SetState(DownloadState.NoDownload);
                    return false;
                }
                catch (IOException)
                {
                    SetState(DownloadState.NoDownload);
                    return false;
                }
            }
        }

        /// <summary>
        /// Appends the package from the byte offset to the part file until it is complete or
        /// cancelled; returns the length of the part file.
        /// </summary>
        private static long Download(UpdateInfo info, string partPath, long have)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(info.ServerUrl), info.WholePackagePath));
            request.Timeout = Timeout;
            request.ReadWriteTimeout = Timeout;
            if (have > 0)
                request.AddRange(have);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                // A server that ignores the range sends the whole package again.
                if (response.StatusCode != HttpStatusCode.PartialContent)
                    have = 0;
                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(partPath, have > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[8192];
                    int read;
                    while (!cancel && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        have += read;
                        DownloadedPercent = info.Size > 0 ? (float)have / info.Size : 0;
                    }
                }
            }
            return have;
        }

        /// <summary>
        /// True when the file has the size and the SHA-256 of the info.
        /// </summary>
        private static bool IsPackageValid(string path, UpdateInfo info)
        {
            if (!File.Exists(path) || new FileInfo(path).Length != info.Size || string.IsNullOrEmpty(info.HashCode))
                return false;
            using (FileStream stream = File.OpenRead(path))
            using (SHA256 sha = SHA256.Create())
            {
                string hash = BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty);
                return string.Equals(hash, info.HashCode, StringComparison.OrdinalIgnoreCase);
            }
        }

        private static bool SameVersion(UpdateInfo a, UpdateInfo b)
        {
            return a.VersionCode == b.VersionCode && string.Equals(a.HashCode, b.HashCode, StringComparison.OrdinalIgnoreCase);
        }

        private static UpdateInfo ReadInfo(string savePath)
        {
            string path = Path.Combine(savePath, InfoFileName);
            if (!File.Exists(path))
                return null;
            try
            {
                return JsonConvert.DeserializeObject<UpdateInfo>(ReadAllText(path));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static void WriteInfo(UpdateInfo info, string savePath)
        {
            Directory.CreateDirectory(savePath);
            File.WriteAllText(Path.Combine(savePath, InfoFileName), JsonConvert.SerializeObject(info), Encoding.UTF8);
        }

        private static void SetState(DownloadState state)
        {
            if (downloadState == state)
                return;
            downloadState = state;
            Action handler = OnDownloadStateChanged;
            if (handler != null)
                handler();
        }

        private static void RaiseUpdateInfoChanged()
        {
            Action handler = OnUpdateInfoChanged;
            if (handler != null)
                handler();
        }
    }
}
