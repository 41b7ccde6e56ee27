using System;
using System.IO;
using System.Net;
using System.Text;

namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// Checks, names and downloads a web calendar (.ics over http or https); a webcal:// link is
    /// read as http://.
    /// </summary>
    internal class WebCal
    {
        /// <summary>
        /// Returns "" when the text is an http, https or webcal address, otherwise the message to
        /// show.
        /// </summary>
        public string ValidateUrl(string url)
        {
            Uri uri;
            if (url == null || !Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri))
                return "Please enter the full address of the calendar, e.g. webcal://example.com/calendar.ics.";
            string scheme = uri.Scheme.ToLower();
            if (scheme != "http" && scheme != "https" && scheme != "webcal")
                return "The address must start with http://, https:// or webcal://.";
            return "";
        }

        /// <summary>
        /// The file name, ending in .ics, that the calendar is saved under: the last part of the
        /// address's path, or its host when the path has none.
        /// </summary>
        public string GetICSFileName(string url)
        {
            Uri uri = new Uri(ToHttp(url));
            string name = Uri.UnescapeDataString(uri.AbsolutePath.TrimEnd('/'));
            name = name.Substring(name.LastIndexOf('/') + 1);
            if (name == "")
                name = uri.Host;
            name = Win32.HandleInvalidString(name);
            if (!name.ToLower().EndsWith(".ics"))
                name += ".ics";
            return name;
        }

        /// <summary>
        /// Downloads the calendar into fileName. Returns "" on success, otherwise the reason; the
        /// file is written only when the answer is an iCalendar.
        /// </summary>
        public string Download(string url, string fileName)
        {
            try
            {
                byte[] data;
                using (WebClient client = new WebClient())
                {
                    data = client.DownloadData(ToHttp(url));
                }
                if (!Encoding.UTF8.GetString(data).Contains("BEGIN:VCALENDAR"))
                    return "The address does not lead to an iCalendar (.ics) file.";
                File.WriteAllBytes(fileName, data);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// The address to fetch: webcal:// becomes http://.
        /// </summary>
        private static string ToHttp(string url)
        {
            url = url.Trim();
            if (url.ToLower().StartsWith("webcal://"))
                url = "http://" + url.Substring("webcal://".Length);
            return url;
        }
    }
}
