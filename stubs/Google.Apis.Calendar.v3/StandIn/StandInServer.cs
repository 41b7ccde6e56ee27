// Stands in for Google's servers behind the Calendar API v3 and the Tasks API v1: where they keep
// an account's data (a local folder named by the environment variable GOOGLE_STANDIN_STORE, by
// default "GoogleStandIn" under the user's ApplicationData folder, as JSON files), who is asking
// (the user id of the request's credential), and the errors they answer with. Compiled into both
// stand-in libraries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.StandIn
{
    /// <summary>
    /// The server side shared by the stand-in services.
    /// </summary>
    internal static class StandInServer
    {
        /// <summary>
        /// Held while one request reads and writes the store, so requests from several threads
        /// take turns as on a server.
        /// </summary>
        internal static readonly object Lock = new object();

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Formatting = Formatting.Indented
        };

        /// <summary>
        /// The folder that holds the servers' data.
        /// </summary>
        internal static string StoreFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("GOOGLE_STANDIN_STORE");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GoogleStandIn");
                }
                return folder;
            }
        }

        /// <summary>
        /// The folder of one account's own data.
        /// </summary>
        internal static string AccountFolder(string user)
        {
            return Path.Combine(Path.Combine(StoreFolder, "accounts"), FileName(user));
        }

        /// <summary>
        /// A file name made from an id (ids hold '@', '#' and the like).
        /// </summary>
        internal static string FileName(string id)
        {
            return Uri.EscapeDataString(id);
        }

        /// <summary>
        /// The account that asks: the user id of the service's credential, or null without one.
        /// </summary>
        internal static string UserOf(BaseClientService service)
        {
            UserCredential credential = service.HttpClientInitializer as UserCredential;
            return credential == null ? null : credential.UserId;
        }

        /// <summary>
        /// Reads a stored JSON file, or a new value when the file is not there.
        /// </summary>
        internal static T Read<T>(string file) where T : new()
        {
            if (!File.Exists(file))
            {
                return new T();
            }
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file), JsonSettings);
        }

        /// <summary>
        /// Writes a value as a JSON file.
        /// </summary>
        internal static void Write(string file, object value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(value, JsonSettings));
        }

        /// <summary>
        /// A deep copy, so that what a request returns or takes in is never the stored object.
        /// </summary>
        internal static T Copy<T>(T value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, JsonSettings), JsonSettings);
        }

        /// <summary>
        /// One page of a listing: at most maxResults items (defaultCount when not given, never
        /// more than maxCount) from the place the page token names; nextPageToken is null on the
        /// last page.
        /// </summary>
        internal static List<T> Page<T>(string serviceName, List<T> items, string pageToken, int? maxResults, int defaultCount, int maxCount, out string nextPageToken)
        {
            int first = 0;
            if (pageToken != null && (!int.TryParse(pageToken, out first) || first < 0 || first > items.Count))
            {
                throw Error(serviceName, HttpStatusCode.BadRequest, "Invalid Value");
            }
            int count = Math.Min(maxResults.GetValueOrDefault(defaultCount), maxCount);
            if (count < 1)
            {
                throw Error(serviceName, HttpStatusCode.BadRequest, "Invalid Value");
            }
            nextPageToken = first + count < items.Count ? (first + count).ToString() : null;
            return Copy(items.GetRange(first, Math.Min(count, items.Count - first)));
        }

        /// <summary>
        /// A new id for a stored item.
        /// </summary>
        internal static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// The time of a change, in the RFC 3339 form the servers send.
        /// </summary>
        internal static string Now()
        {
            return Utilities.GetStringFromDateTime(DateTime.UtcNow);
        }

        /// <summary>
        /// The exception the client library throws for an error answer. The inner exception is
        /// the transport's, whose message holds the status, e.g. "(404) Not Found".
        /// </summary>
        internal static GoogleApiException Error(string serviceName, HttpStatusCode status, string message)
        {
            string statusText = StatusText(status);
            WebException inner = new WebException("The remote server returned an error: (" + (int)status + ") " + statusText + ".",
                null, WebExceptionStatus.ProtocolError, null);
            GoogleApiException ex = new GoogleApiException(serviceName, message + " [" + (int)status + "]", inner);
            ex.HttpStatusCode = status;
            return ex;
        }

        private static string StatusText(HttpStatusCode status)
        {
            switch (status)
            {
                case HttpStatusCode.BadRequest:
                    return "Bad Request";
                case HttpStatusCode.NotFound:
                    return "Not Found";
                default:
                    return status.ToString();
            }
        }
    }
}
