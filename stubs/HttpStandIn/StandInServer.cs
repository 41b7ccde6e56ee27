// Stands in for the web servers the program reaches over HTTP: Google's public calendar feeds
// (https://www.google.com/calendar/ical/<id>/public/basic.ics), the update file, the weather
// service and the licence server. It serves the files of one folder on 127.0.0.1, and the
// routes of WeatherRoute.cs and LicenceRoute.cs.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace HttpStandIn
{
    /// <summary>
    /// A small HTTP server on a local prefix that answers GET with the file of its root folder at
    /// the request's path, or 404 when there is none. The licence and weather routes
    /// (LicenceRoute.cs, WeatherRoute.cs) answer their own paths first.
    /// </summary>
    public class StandInServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string rootFolder;
        private Thread thread;

        /// <summary>
        /// Makes a server for a prefix such as "http://127.0.0.1:8123/" serving the files under
        /// rootFolder.
        /// </summary>
        public StandInServer(string prefix, string rootFolder)
        {
            this.rootFolder = Path.GetFullPath(rootFolder);
            listener.Prefixes.Add(prefix);
        }

        /// <summary>
        /// Starts listening and answering on a background thread.
        /// </summary>
        public StandInServer Start()
        {
            listener.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
            return this;
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            if (LicenceRoute.TryAnswer(context) || WeatherRoute.TryAnswer(context, rootFolder))
            {
                return;
            }
            HttpListenerResponse response = context.Response;
            // The path of the raw URL is unescaped, so an id written with %40 or %23 names the
            // same folder as one written with '@' or '#'.
            string rawPath = context.Request.RawUrl;
            int query = rawPath.IndexOf('?');
            if (query >= 0) rawPath = rawPath.Substring(0, query);
            string relative = Uri.UnescapeDataString(rawPath).TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            string file = Path.GetFullPath(Path.Combine(rootFolder, relative));

            if (!file.StartsWith(rootFolder, StringComparison.Ordinal) || !File.Exists(file))
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }

            byte[] body = File.ReadAllBytes(file);
            response.StatusCode = 200;
            response.ContentType = ContentTypeOf(file);
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private static string ContentTypeOf(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".ics":
                    return "text/calendar; charset=utf-8";
                case ".xml":
                    return "text/xml; charset=utf-8";
                default:
                    return "application/octet-stream";
            }
        }
    }
}
