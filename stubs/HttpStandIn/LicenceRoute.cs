// Stands in for the licence server that the program sends registrations to
// (Settings.LicenceServerUrl): it refuses every registration.
using System.IO;
using System.Net;
using System.Text;

namespace HttpStandIn
{
    /// <summary>
    /// Answers the licence server's path, /register: every registration posted there is refused
    /// with 403 and a short text the program shows to the user.
    /// </summary>
    public static class LicenceRoute
    {
        /// <summary>
        /// The path registrations are posted to.
        /// </summary>
        public const string RoutePath = "/register";

        /// <summary>
        /// The text of every refusal.
        /// </summary>
        public const string Refusal = "Registration refused: this name and key are not registered.";

        /// <summary>
        /// Answers the request when it is for the licence server's path; returns false (and
        /// leaves the request alone) otherwise.
        /// </summary>
        public static bool TryAnswer(HttpListenerContext context)
        {
            if (context.Request.Url.AbsolutePath != RoutePath)
                return false;

            // The posted name and key are read and dropped: none is accepted.
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
                reader.ReadToEnd();

            byte[] body = Encoding.UTF8.GetBytes(Refusal);
            HttpListenerResponse response = context.Response;
            response.StatusCode = 403;
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
            return true;
        }
    }
}
