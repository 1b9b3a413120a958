// Server stand-in for the maker's update server: not the real server, a plain HTTP server on a
// loopback address that offers one version. It serves the version file "version.json" (version,
// size, SHA-256 and path of the package) and the package itself under "packages/", honouring a
// byte range so that a download can resume. The package is a zip that the program installs by
// unpacking it over its folder: it holds the release notes of the version (ReleaseNotes.txt). It
// is sent in slices with a pause between them, so a download takes a few seconds and can be
// cancelled.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace UpdateServer
{
    /// <summary>
    /// Stand-in update server.
    /// </summary>
    public static class UpdateServerStandIn
    {
        private const string PackageName = "DRADETO.DRADETOUpdate";
        private const int Slices = 32;
        private const int SliceDelay = 100;

        private static HttpListener listener;
        private static byte[] package;
        private static string versionJson;

        /// <summary>
        /// Starts serving the version on the base address (e.g. "http://127.0.0.1:18411/").
        /// </summary>
        public static void Start(string baseUrl, string versionCode)
        {
            Stop();
            package = Package(versionCode);
            string hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = BitConverter.ToString(sha.ComputeHash(package)).Replace("-", string.Empty);
            }
            versionJson = string.Format(
                "{{\"VersionCode\":\"{0}\",\"Description\":\"Version {0}\",\"WholePackagePath\":\"packages/{1}\",\"Size\":{2},\"HashCode\":\"{3}\",\"PublishTime\":\"{4:yyyy-MM-ddTHH:mm:ss}\",\"RepublishTimes\":0,\"FileList\":[]}}",
                versionCode, PackageName, package.Length, hash, DateTime.Now);

            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/");
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start(listener);
        }

        /// <summary>
        /// Stops serving.
        /// </summary>
        public static void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        /// <summary>
        /// The zip of the version: its release notes.
        /// </summary>
        private static byte[] Package(string versionCode)
        {
            byte[] text = Encoding.ASCII.GetBytes("DRADETO " + versionCode + "\r\n");
            using (MemoryStream zip = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                using (Stream notes = archive.CreateEntry("ReleaseNotes.txt").Open())
                {
                    notes.Write(text, 0, text.Length);
                }
                return zip.ToArray();
            }
        }

        private static void Serve(object state)
        {
            HttpListener server = (HttpListener)state;
            while (server.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = server.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(Answer, context);
            }
        }

        private static void Answer(object state)
        {
            HttpListenerContext context = (HttpListenerContext)state;
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path.EndsWith("/version.json"))
                {
                    byte[] body = Encoding.UTF8.GetBytes(versionJson);
                    response.ContentType = "application/json";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else if (path.EndsWith("/packages/" + PackageName))
                {
                    long from = 0;
                    string range = context.Request.Headers["Range"];
                    if (range != null && range.StartsWith("bytes=") && range.EndsWith("-"))
                        long.TryParse(range.Substring(6, range.Length - 7), out from);
                    if (from > 0 && from < package.Length)
                    {
                        response.StatusCode = 206;
                        response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", from, package.Length - 1, package.Length));
                    }
                    else
                    {
                        from = 0;
                    }
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = package.Length - from;
                    int slice = Math.Max(1, package.Length / Slices);
                    for (long at = from; at < package.Length; at += slice)
                    {
                        response.OutputStream.Write(package, (int)at, (int)Math.Min(slice, package.Length - at));
                        Thread.Sleep(SliceDelay);
                    }
                }
                else
                {
                    response.StatusCode = 404;
                }
                response.Close();
            }
            catch (HttpListenerException)
            {
                response.Abort();
            }
            catch (IOException)
            {
                response.Abort();
            }
        }
    }
}
