// Server stand-in for the maker's update server: not the real server, a plain HTTP server on a
// loopback address that offers one version. It serves the version file "version.json" (version,
// size, SHA-256 and path of the package) and the package itself under "packages/", honouring a
// byte range so that a download can resume. The package is a placeholder of 1 MB sent in slices,
// so a download takes a few seconds and can be cancelled.
using System;
using System.IO;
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
        private const int SliceSize = 32 * 1024;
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
            package = new byte[1024 * 1024];
            byte[] text = Encoding.ASCII.GetBytes("DRADETO update package " + versionCode + "\n");
            for (int i = 0; i < package.Length; i++)
                package[i] = text[i % text.Length];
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
                    for (long at = from; at < package.Length; at += SliceSize)
                    {
                        response.OutputStream.Write(package, (int)at, (int)Math.Min(SliceSize, package.Length - at));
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
