/*
 * Talks to a CalDAV server over HTTP with Basic credentials. WebDAV PROPFIND finds the user's
 * principal, the calendars with their display names and a collection's ctag. REPORT calendar-query
 * fetches events, tasks and etags, and PUT, DELETE and GET handle single items stored at urlPath +
 * UID + ".ics". Every request is built by GetHttpWebRequest, which puts all requests of one
 * instance into a connection group named from a hash of user, password and URL. Each method that
 * uses urlPath first appends a trailing slash to that shared field, and most store their request
 * in ServerCore, which the next call replaces. Calendar data from the server is cut into bare
 * VEVENT, VTODO and VTIMEZONE text by string searches, tagged with the item's etag as a DCETAG
 * line, and rewrapped into one VCALENDAR that BaseCalendar parses.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Security.Cryptography;

using DDay.iCal.Serialization.iCalendar.Components;
using BelroFen.Kernel.Calendars;

namespace BelroFen.Kernel
{
    public class CalDavServer
    {
        /// <summary>
        /// Holds the latest single request made by GetEtag, GetCTag and the item methods; each call
        /// overwrites it, so its value only matters within that call.
        /// </summary>
        HttpWebRequest ServerCore;
        /// <summary>
        /// ServerCoreE and ServerCoreT carry the event and task REPORTs of GetCalendarICS; two are
        /// needed because an HttpWebRequest sends one body and gets one response.
        /// </summary>
        HttpWebRequest ServerCoreE;
        HttpWebRequest ServerCoreT;
        NetworkCredential credential;
        /// <summary>
        /// Used as the ConnectionGroupName of every request, so kept-alive authenticated
        /// connections are shared only between requests carrying this same name.
        /// </summary>
        string  secureGroupName;
        /// <summary>
        /// Base collection URL for item requests; methods that use it append a missing trailing
        /// slash to this field before building item URLs.
        /// </summary>
        string urlPath = "";

        public CalDavServer(string pUserName, string pPassword, string url)
        {
            // The hash of user name, password and URL becomes the connection group name, so
            // instances with different credentials or URLs do not share pooled connections; the
            // hash bytes are turned into a string with the default encoding only to form that
            // name.
            SHA1Managed sha1 = new SHA1Managed();
            byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(pUserName + pPassword + url));
            this.secureGroupName = Encoding.Default.GetString(hash);
            this.credential = new NetworkCredential();
            this.credential.UserName = pUserName;
            this.credential.Password = pPassword;

            urlPath = url;
        }

        /// <summary>
        /// Updates the shared NetworkCredential in place, and every later request picks it up
        /// through the new CredentialCache each method builds.
        /// </summary>
        public void SetUserCredentials(string userName, string password)
        {
            this.credential.UserName = userName;
            this.credential.Password = password;
        }

        /// <summary>
        /// Get the current user's principal collection URL
        /// </summary>
        public string GetPrincipal(string url)
        {
			// Stays empty when the reply has no multistatus root or no principal href, so callers
			// then get an empty string.
			string result = "";

			// A fresh cache per call registers the credential for Basic authentication on this URL
			// prefix only.
			CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(url), "Basic", this.credential);
			// Depth 1 asks the server to answer for the URL and its direct children.
			HttpWebRequest request = GetHttpWebRequest(url, credentialCache, "PROPFIND", "text/xml; charset=utf-8", false, "", "1");			
            
            string DataString = "\r\n                <A:propfind xmlns:A='DAV:'>\r\n                <A:prop>\r\n                <A:current-user-principal/>\r\n                </A:prop>\r\n                </A:propfind>";
			byte[] byteData = Encoding.UTF8.GetBytes(DataString);
            Stream postStream = request.GetRequestStream();
            postStream.Write(byteData, 0, byteData.Length);
            postStream.Close();

            WebResponse response = request.GetResponse();
            Stream responseStream = response.GetResponseStream();
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading the reply fetches no external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(responseStream);
            response.Close();

            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace("D", "DAV:");

            XmlNode multistatus = doc.SelectSingleNode("D:multistatus", xmlns);
            if (multistatus != null)
            {
                // SelectSingleNode returns the first matching href in document order, so with
                // several responses the first one carrying the property wins.
                string nodeStr = "/D:multistatus/D:response/D:propstat/D:prop/D:current-user-principal/D:href";
                XmlNode principal = doc.SelectSingleNode(nodeStr, xmlns);
                if (principal != null)
                {
                    result = principal.InnerText;
                }
            }

            // The href is returned as the server wrote it, relative or absolute, apart from
            // surrounding whitespace.
            return result.Trim();
        }

        /// <summary>
        /// Get all collections' name and URL
        /// </summary>
        public Dictionary<string, string> GetCalendars(string url)
        {
            // Keys are collection hrefs and values are their display names.
            Dictionary<string, string> calendarItems = new Dictionary<string, string>();

            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(url), "Basic", this.credential);
            HttpWebRequest request = GetHttpWebRequest(url, credentialCache, "PROPFIND", "text/xml; charset=utf-8", false, "", "1");
            
            // Asks only for displayname; with Depth 1 the collection at url and each child
            // collection come back as separate responses.
            string DataString = "\r\n                    <A:propfind xmlns:A='DAV:'>\r\n                    <A:prop>\r\n                    <A:displayname/>\r\n                    </A:prop>\r\n                    </A:propfind>";
            byte[] byteData = Encoding.UTF8.GetBytes(DataString);
            Stream postStream = request.GetRequestStream();
            postStream.Write(byteData, 0, byteData.Length);
            postStream.Close();

            WebResponse response = request.GetResponse();
            Stream responseStream = response.GetResponseStream();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(responseStream);
            response.Close();

            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace("D", "DAV:");

            XmlNode multistatus = doc.SelectSingleNode("D:multistatus", xmlns);
            if (multistatus != null)
            {
                // XPath positions start at 1, so i runs from 1 to the child count; a response
                // lacking either href or displayname is skipped.
                for (int i = 1; i <= multistatus.ChildNodes.Count; i++)
                {
                    XmlNode calendarId = multistatus.SelectSingleNode("/D:multistatus/D:response[" 
                                                                    + i.ToString() + "]/D:href", xmlns);
                    XmlNode displayName = multistatus.SelectSingleNode("/D:multistatus/D:response[" 
                                                                    + i.ToString() + "]/D:propstat/D:prop/D:displayname", xmlns);
                    if (calendarId != null && displayName != null)
                    {
                        // Dictionary.Add throws ArgumentException if the server lists the same
                        // href twice.
                        calendarItems.Add(calendarId.InnerText, displayName.InnerText);
                    }
                }
            }

            return calendarItems;
        }

        /// <summary>
        /// Get all collection's iCalendar string
        /// </summary>
        public DDay.iCal.iCalendar GetCalendarICS()
        {
            // Normalising the shared field here changes urlPath for every later call as well.
            if (urlPath.EndsWith("/") == false)
                urlPath += "/";

            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(urlPath), "Basic", this.credential);
            string depth = "1";
            if (this.urlPath.Contains("icloud") == true)
                depth = "1";
            // One request object per query, since each HttpWebRequest can be sent only once.
            ServerCoreE = GetHttpWebRequest(urlPath, credentialCache, "REPORT", "text/xml; charset=utf-8", false, "", depth);
            ServerCoreT = GetHttpWebRequest(urlPath, credentialCache, "REPORT", "text/xml; charset=utf-8", false, "", depth);

            //*************************** Parameters ***************************
            string DataStringE = "<?xml version='1.0' encoding='utf-8' ?>\r\n                        <C:calendar-query xmlns:D='DAV:'\r\n                        xmlns:C='urn:ietf:params:xml:ns:caldav'>\r\n                            <D:prop>\r\n                                <D:getetag />\r\n                                <C:calendar-data />\r\n                            </D:prop>\r\n                            <C:filter>\r\n                                <C:comp-filter name='VCALENDAR'>\r\n                                    <C:comp-filter name='VEVENT'/>\r\n                                </C:comp-filter>\r\n                            </C:filter>\r\n                        </C:calendar-query>";
            // Same calendar-query as the event one, but the inner comp-filter selects VTODO, so
            // tasks come back in a second multistatus reply.
            string DataStringT = "<?xml version='1.0' encoding='utf-8' ?>\r\n                        <C:calendar-query xmlns:D='DAV:'\r\n                        xmlns:C='urn:ietf:params:xml:ns:caldav'>\r\n                            <D:prop>\r\n                                <D:getetag />\r\n                                <C:calendar-data />\r\n                            </D:prop>\r\n                            <C:filter>\r\n                                <C:comp-filter name='VCALENDAR'>\r\n                                    <C:comp-filter name='VTODO'/>\r\n                                </C:comp-filter>\r\n                            </C:filter>\r\n                        </C:calendar-query>";


           
            // The fetched text is appended between this header and END:VCALENDAR: first the events
            // with their time zones, then the tasks with theirs.
            string resultStr = "BEGIN:VCALENDAR\r\nPRODID:-//Jalveren Inc//Desktop iCalendar//EN\r\nVERSION:2.0\r\n";
            byte[] byteData = Encoding.UTF8.GetBytes(DataStringE);
            Stream postStream = ServerCoreE.GetRequestStream();
            postStream.Write(byteData, 0, byteData.Length);
            postStream.Close();

            WebResponse response = ServerCoreE.GetResponse();
            Stream responseStream = response.GetResponseStream();
            // GetUniqueComponentFromStream returns null for an unreadable reply, and appending
            // null adds nothing, so that query then contributes no items.
            resultStr += GetUniqueComponentFromStream(responseStream);
            response.Close();

            byteData = Encoding.UTF8.GetBytes(DataStringT);
            postStream = ServerCoreT.GetRequestStream();
            postStream.Write(byteData, 0, byteData.Length);
            postStream.Close();

            response = ServerCoreT.GetResponse();
            responseStream = response.GetResponseStream();
            resultStr += GetUniqueComponentFromStream(responseStream);
            response.Close();

            resultStr += "END:VCALENDAR";

            // BaseCalendar.LoadFromString parses the assembled text into one calendar object.
            DDay.iCal.iCalendar iCal = BaseCalendar.LoadFromString(resultStr);

            // The ctag is fetched after both item queries and stored as DCCTAG, replacing any
            // value already present, so the returned calendar carries the collection tag next to
            // its items.
            string ctag = GetCTag();
            if (iCal.Properties.ContainsKey("DCCTAG") == false)
                iCal.AddProperty("DCCTAG", ctag);
            else
                iCal.Properties["DCCTAG"].Value = ctag;

            return iCal;
        }

        /// <summary>
        /// Returns the text of every getetag in the REPORT reply joined with no separator, so any
        /// change to an etag or to the set of events in the range changes the string; a range with
        /// no events gives an empty string.
        /// </summary>
        public string GetEtag(DateTime start, DateTime end)
        {
            if (urlPath.EndsWith("/") == false)
                urlPath += "/";

            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(urlPath), "Basic", this.credential);
            // Unlike GetCalendarICS, this REPORT asks only for etags and sends an Accept of
            // text/xml.
            ServerCore = GetHttpWebRequest(urlPath, credentialCache, "REPORT", "text/xml; charset=utf-8", false, "text/xml", "1");
 
            //*************************** Parameters ***************************
            string DataString = "<?xml version='1.0' encoding='utf-8' ?>\r\n                        <C:calendar-query xmlns:D='DAV:'\r\n                        xmlns:C='urn:ietf:params:xml:ns:caldav'>\r\n                            <D:prop>\r\n                                <D:getetag />\r\n                             </D:prop>\r\n                            <C:filter>\r\n                                <C:comp-filter name='VCALENDAR'>\r\n                                    <C:comp-filter name='VEVENT'>\r\n                                  <C:time-range start='{0}'\r\n                                       end='{1}'/>\r\n                                    </C:comp-filter>\r\n                                </C:comp-filter>\r\n                            </C:filter>\r\n                        </C:calendar-query>";
            // Times are sent in UTC with a Z, as the time-range filter requires. For example,
            // 1 March 2024 09:30:00 UTC is sent as 20240301T093000Z.
            DataString = string.Format(DataString, start.ToUniversalTime().ToString("yyyyMMddTHHmmss'Z'", CultureInfo.InvariantCulture), end.ToUniversalTime().ToString("yyyyMMddTHHmmss'Z'", CultureInfo.InvariantCulture));
            //*************************** Parameters ***************************

            byte[] byteData = Encoding.UTF8.GetBytes(DataString);
            Stream postStream = ServerCore.GetRequestStream();
            postStream.Write(byteData, 0, byteData.Length);
            postStream.Close();

            WebResponse response = ServerCore.GetResponse();
            Stream responseStream = response.GetResponseStream();
            XmlDocument doc = GetXMLFromStream(responseStream);
            response.Close();

            return ParseEtags(doc);
        }

        /// <summary>
        /// Reads the collection's ctag with a Depth 0 PROPFIND, which covers the collection itself
        /// and not its items.
        /// </summary>
        public string GetCTag()
        {
            if (urlPath.EndsWith("/") == false)
                urlPath += "/";

            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(urlPath), "Basic", this.credential);
            ServerCore = GetHttpWebRequest(urlPath, credentialCache, "PROPFIND", "text/xml; charset=utf-8", false, "text/xml", "0");

            //*************************** Parameters ***************************
            string DataString = "<?xml version='1.0' encoding='utf-8' ?>\r\n                        <D:propfind xmlns:D='DAV:'\r\n                        xmlns:CS='http://calendarserver.org/ns/'>\r\n                            <D:prop>\r\n                                <CS:getctag />\r\n                            </D:prop>\r\n                        </D:propfind>";
            //*************************** Parameters ***************************

            byte[] byteData = Encoding.UTF8.GetBytes(DataString);
            Stream postStream = ServerCore.GetRequestStream();
            postStream.Write(byteData, 0, byteData.Length);
            postStream.Close();

            WebResponse response = ServerCore.GetResponse();
            Stream responseStream = response.GetResponseStream();
            XmlDocument doc = GetXMLFromStream(responseStream);
            response.Close();

            return ParseCTags(doc);
        }

        /// <summary>
        /// PUTs the item to urlPath + UID + ".ics" with no If-None-Match, so an existing resource
        /// is overwritten. It returns true on 201 Created and on the 204 No Content of a replace.
        /// </summary>
        public bool ModifyUniqueComponent(DDay.iCal.Components.UniqueComponent obj)
        {
            // A null item returns false without any request, while a blank UID throws; the same
            // pair of checks guards Add and Delete.
            if (obj == null)
                return false;

            if (obj.UID.Value == null || obj.UID.Value.Trim() == "")
                throw new Exception("Invalid UID.");

            if (urlPath.EndsWith("/") == false)
                urlPath += "/";

            // This URL form is the same one Add, Delete and GetUniqueComponentByUid build, so all
            // four reach one resource per UID.
            string modifyUrl = urlPath + obj.UID.Value + ".ics";

            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(modifyUrl), "Basic", this.credential);
            this.ServerCore = GetHttpWebRequest(modifyUrl, credentialCache, "PUT", "text/calendar; charset=utf-8", false, "text/xml", "1");

            // The body is a full VCALENDAR holding the item and the time zones of its parent
            // calendar.
            string DataString = ParseUniqueComponentToString(obj);

            byte[] byteData = Encoding.UTF8.GetBytes(DataString);
            Stream postStream = ServerCore.GetRequestStream();
            postStream.Write(byteData, 0, byteData.Length);
            postStream.Close();
            
            // GetResponse throws WebException for error statuses, so false is returned only for
            // some other success code such as 200 OK.
            HttpWebResponse response = (HttpWebResponse)ServerCore.GetResponse();
            response.Close();

            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.NoContent)
                return true;

            return false;
        }

        /// <summary>
        /// Checks the object, then delegates to the UID overload, which builds and sends the
        /// request.
        /// </summary>
        public bool DeleteUniqueComponent(DDay.iCal.Components.UniqueComponent obj)
        {
            if (obj == null)
                return false;
           
            if (obj.UID.Value == null || obj.UID.Value.Trim() == "")
                throw new Exception("Invalid UID.");

            if (urlPath.EndsWith("/") == false)
                urlPath += "/";

            return DeleteUniqueComponent(obj.UID.Value);
        }

        public bool DeleteUniqueComponent(string UID)
        {
            if (UID == null || UID.Trim() == "")
                throw new Exception("Invalid UID.");

            if (urlPath.EndsWith("/") == false)
                urlPath += "/";

            // Matches the URL the item was PUT to by Add or Modify.
            string deleteUrl = urlPath + UID + ".ics";

            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(deleteUrl), "Basic", this.credential);

            // DELETE sends no body, so the response is requested at once without writing a request
            // stream.
            this.ServerCore = GetHttpWebRequest(deleteUrl, credentialCache, "DELETE", "text/calendar; charset=utf-8", false, "text/xml", "1");
           
            HttpWebResponse response = (HttpWebResponse)ServerCore.GetResponse();
            response.Close();

            // 204 No Content and 200 OK both report a deleted item.
            if (response.StatusCode == HttpStatusCode.NoContent || response.StatusCode == HttpStatusCode.OK)
                return true;

            return false;
        }

        /// <summary>
        /// Creates an item only if none exists at its URL: the true flag adds If-None-Match: *, so
        /// the server answers 412 Precondition Failed for an existing resource and GetResponse
        /// raises that as a WebException instead of returning false.
        /// </summary>
        public bool AddUniqueComponent(DDay.iCal.Components.UniqueComponent obj)
        {
            if (obj == null)
                return false;

            if (obj.UID.Value == null || obj.UID.Value.Trim() == "")
                throw new Exception("Invalid UID.");

            if (urlPath.EndsWith("/") == false)
                urlPath += "/";

            string modifyUrl = urlPath + obj.UID.Value + ".ics";

            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(modifyUrl), "Basic", this.credential);
            this.ServerCore = GetHttpWebRequest(modifyUrl, credentialCache, "PUT", "text/calendar; charset=utf-8", true, "text/xml", "0");
            
            string DataString = ParseUniqueComponentToString(obj);
                
            byte[] byteData = Encoding.UTF8.GetBytes(DataString);
            Stream postStream = ServerCore.GetRequestStream();
            postStream.Write(byteData, 0, byteData.Length);
            postStream.Close();
            
            HttpWebResponse response = (HttpWebResponse)ServerCore.GetResponse();
            response.Close();

            // Only 201 Created counts, since a create cannot produce the 204 of a replace.
            if (response.StatusCode == HttpStatusCode.Created)
                return true;

            return false;
        }

        /// <summary>
        /// Returns only the VEVENT or VTODO block of the resource, tagged with the value of the
        /// "ETag" response header as DCETAG.
        /// </summary>
        public string GetUniqueComponentByUid(string UID)
        {
            if (urlPath.EndsWith("/") == false)
                urlPath += "/";

            string getUrl = urlPath + UID + ".ics";

            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(getUrl), "Basic", this.credential);

            this.ServerCore = GetHttpWebRequest(getUrl, credentialCache, "GET", "text/calendar; charset=utf-8", false, "text/xml", "1");
            WebResponse response = ServerCore.GetResponse();
            
            Stream rs = response.GetResponseStream();
            StreamReader reader = new StreamReader(rs);
            // The whole body is read into memory; the ETag header value is passed on, so the
            // returned block gets a DCETAG line unless it already has one, and an empty string
            // comes back if the body has neither block.
            string str = reader.ReadToEnd();

            return GetUniqueComponentFromString(str, response.Headers["ETag"]);
        }

        #region Parsing
        /// <summary>
        /// Rewrites every CREATED line holding the exact value matched here: with the time of the
        /// first DTSTAMP in the text when one exists, otherwise with a fixed fallback value.
        /// </summary>
        private string HandleInvalidCreatedTime(string icalString)
        {
            if(icalString.Contains("CREATED:00001231T000000Z"))
            {
                int pos = icalString.IndexOf("DTSTAMP:");
                if (pos >= 0)
                {
                    // Skips the 8 characters of "DTSTAMP:", then takes 15 characters, the length
                    // of a basic date-time of 8 digits, a T and 6 digits, and adds the Z back; a
                    // shorter remainder makes Substring throw.
                    pos += 8;
                    string createTime = icalString.Substring(pos, 15) + "Z";
                    // Replace changes all matching CREATED lines at once, so every item in the
                    // text gets the first DTSTAMP found, even one belonging to another item.
                    return icalString.Replace("CREATED:00001231T000000Z", "CREATED:" + createTime);
                }
                else
                {
                    return icalString.Replace("CREATED:00001231T000000Z", "CREATED:19801231T000000Z");
                }
            }
            return icalString;
        }

        /// <summary>
        /// Every request in the class is built here, so connection, authentication and header
        /// behaviour is the same for all calls.
        /// </summary>
        private HttpWebRequest GetHttpWebRequest(string modifyUrl, CredentialCache addCache, string method, string contentType, bool ifNoneMatch ,string accept, string depth)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(modifyUrl);
            // Turns off the Expect: 100-continue handshake, so bodies are sent with the headers
            // instead of after a 100 reply.
            httpWebRequest.ServicePoint.Expect100Continue = false;
            httpWebRequest.KeepAlive = true;
            // With KeepAlive and sharing on, authenticated connections are reused across requests
            // in the connection group set next.
            httpWebRequest.UnsafeAuthenticatedConnectionSharing = true;
            httpWebRequest.ConnectionGroupName = this.secureGroupName;
            httpWebRequest.Credentials = addCache;
            // Once a request has authenticated, later requests to the same URI send the
            // Authorization header without waiting for a 401 challenge.
            httpWebRequest.PreAuthenticate = true;
            httpWebRequest.Method = method;
            httpWebRequest.ContentType = contentType;
            // Only AddUniqueComponent passes true, which makes a PUT fail when the resource
            // already exists.
            if (ifNoneMatch)
                httpWebRequest.Headers.Set("If-None-Match", "*");

            httpWebRequest.Headers.Set("Pragma", "no-cache");
            httpWebRequest.Headers.Set("Cache-Control", "no-cache");
            // An empty accept keeps the default Accept header; GetPrincipal, GetCalendars and
            // GetCalendarICS pass an empty string.
            if (accept != "")
                httpWebRequest.Accept = accept;

            httpWebRequest.Headers.Add("Accept-Charset", "utf-8,*;q=0.1");
            httpWebRequest.Headers.Add("Accept-Language", "en-us,en;q=0.5");
            // Headers.Add in "name:value" form adds the Depth header, for example Depth:1.
            httpWebRequest.Headers.Add("Depth:" + depth);
            httpWebRequest.UserAgent = "Desktop iCalendar";

            return httpWebRequest;
        }

        /// <summary>
        /// Wraps one component, together with every time zone of its parent calendar, into a
        /// complete VCALENDAR ready to PUT. If serialization of the component fails, the exception
        /// reaches the caller and nothing is sent.
        /// </summary>
        private string ParseUniqueComponentToString(DDay.iCal.Components.UniqueComponent UCobject)
        {
            DDay.iCal.Serialization.iCalendar.Components.UniqueComponentSerializer uSerializer = new DDay.iCal.Serialization.iCalendar.Components.UniqueComponentSerializer(UCobject);
            string timeZones = "";
            string uniqueComponent = "";

            // Time zone serialization failures are swallowed, so the item may be sent without some
            // or all of its VTIMEZONE blocks.
            try
            {
                List<DDay.iCal.Components.iCalTimeZone> iCalTimeZone = UCobject.iCalendar.TimeZones;
                foreach (DDay.iCal.Components.iCalTimeZone item in iCalTimeZone)
                {
                    DDay.iCal.Serialization.iCalendar.Components.ComponentBaseSerializer uSerializerTZ = new DDay.iCal.Serialization.iCalendar.Components.ComponentBaseSerializer(item);
                    timeZones += uSerializerTZ.SerializeToString();
                }
            }
            catch
            { }

            try
            {
                uniqueComponent = uSerializer.SerializeToString();


            }
            catch
            {
                // A wrapper without the component would overwrite the server's item with an
                // empty calendar.
                throw;
            }

            // Time zones precede the component inside the wrapper, and the text ends with a line
            // break after END:VCALENDAR.
            return "BEGIN:VCALENDAR\r\nPRODID:-Jalveren//Desktop iCalendar\r\nVERSION:2.0\r\nCALSCALE:GREGORIAN\r\n" 
                              + timeZones 
                              + uniqueComponent + "END:VCALENDAR\r\n";
        }

        /// <summary>
        /// Cuts one item out of calendar-data text: from the first BEGIN:VEVENT to just past the
        /// last END:VEVENT, or the same for VTODO when there is no event, inserting a DCETAG line
        /// with etag after the BEGIN line unless a DCETAG already appears anywhere in the text.
        /// </summary>
        private string GetUniqueComponentFromString(string pString, string etag)
        {
            string uniqueComponent   = pString.Replace('\t', '\r');
            try
            {
                string resultStr = "";
                if (uniqueComponent.Contains("BEGIN:VEVENT"))
                {
                    int pos1 = uniqueComponent.IndexOf("BEGIN:VEVENT");
                    if (uniqueComponent.Contains("DCETAG:") == false)
                    {
                        // BEGIN:VEVENT is 12 characters long, so pos1 + 12 is the end of that
                        // marker and the tag lands right after it, before the original line break.
                        uniqueComponent = uniqueComponent.Insert(pos1 + 12, "\r\nDCETAG:" + etag);
                    }

                    // LastIndexOf keeps every VEVENT of the resource and whatever lies between
                    // them; 10 is the length of END:VEVENT, so the slice ends just after it.
                    int pos2 = uniqueComponent.LastIndexOf("END:VEVENT") + 10;

                    resultStr = uniqueComponent.Substring(pos1, (pos2 - pos1));
                }
                else if (uniqueComponent.Contains("BEGIN:VTODO"))
                {
                    int pos1 = uniqueComponent.IndexOf("BEGIN:VTODO");
                    if (uniqueComponent.Contains("DCETAG:") == false)
                    {
                        // 11 and 9 below are the lengths of BEGIN:VTODO and END:VTODO, used as in
                        // the event branch.
                        uniqueComponent = uniqueComponent.Insert(pos1 + 11, "\r\nDCETAG:" + etag);
                    }

                    int pos2 = uniqueComponent.LastIndexOf("END:VTODO") + 9;

                    resultStr = uniqueComponent.Substring(pos1, (pos2 - pos1));
                }

                // Empty when the text holds neither block.
                return resultStr;
            }
            catch { }
            // Any exception, such as a negative Substring length from a misplaced END marker, also
            // yields an empty string.
            return "";
        }

        /// <summary>
        /// Returns only the first VTIMEZONE block of the text, or null when there is none: a
        /// missing BEGIN gives pos1 of -1 and Substring throws.
        /// </summary>
        private string GetTimeZoneFromString(string pString)
        {
            string resultStr = "";
            resultStr += pString.Replace('\t', '\r');

            try
            {
                int pos1 = resultStr.IndexOf("BEGIN:VTIMEZONE");
                int pos2 = resultStr.IndexOf("END:VTIMEZONE") + 13;

                return resultStr.Substring(pos1, (pos2 - pos1));
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Parse Stream to get XmlDocument
        /// </summary>
        private XmlDocument GetXMLFromStream(Stream stm)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(stm);

            return doc;
        }

        /// <summary>
        /// Parse etags from an XmlDocument
        /// </summary>
        private string ParseEtags(XmlDocument doc)
        {
            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace("D", "DAV:");

            // //D:getetag matches at any depth, so the etags of all responses are collected in
            // document order.
            XmlNodeList responses = doc.SelectNodes("//D:getetag", xmlns);

            string result = "";

            foreach (XmlNode response in responses)
            {
                result += response.InnerText;
            }

            return result;
        }

        /// <summary>
        /// Returns the text of the first prop child whose qualified name contains getctag, or an
        /// empty string when none does; matching on the name needs no calendarserver namespace
        /// registration.
        /// </summary>
        private string ParseCTags(XmlDocument doc)
        {
            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace("D", "DAV:");

            // Only the prop of the first response is searched, which with Depth 0 is the
            // collection itself.
            XmlNode multistatus = doc.SelectSingleNode("//D:response/D:propstat/D:prop", xmlns);

            string result = "";

            foreach (XmlNode rnode in multistatus.ChildNodes)
            {
                if (rnode.Name.Contains("getctag"))
                {
                    result = rnode.InnerText;
                    break;
                }
            }


            return result;
        }

        /// <summary>
        /// Parse all VEVENT, VTODO and VTIMEZONE components from an XmlDocument
        /// </summary>
        private string GetUniqueComponentFromStream(Stream stm)
        {
            // Returns null, not an empty string, when the reply is not XML or has no multistatus
            // root; otherwise the joined time zones and items of all responses.
            XmlDocument doc = null;
            try
            {
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(stm);
            }
            catch (Exception)
            {
                return null;
            }

            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace("D", "DAV:");
            xmlns.AddNamespace("C", "urn:ietf:params:xml:ns;caldav");

            XmlNode multistatus = doc.SelectSingleNode("D:multistatus", xmlns);

            if (multistatus == null)
                return null;

            string iCals = "";

            // Responses are visited by their 1-based XPath position.
            for (int i = 1; i <= multistatus.ChildNodes.Count; i++)
            {
                string nodeStr = "/D:multistatus/D:response[" + i.ToString() + "]/D:propstat/D:prop";
                XmlNode prop = doc.SelectSingleNode(nodeStr, xmlns);
                XmlNode calendardata = null;
                string etag = "";
                if (prop != null)
                {
                    // Children are matched by name text, so any prefix works; if a prop repeats
                    // one, the last calendar-data or getetag wins.
                    foreach (XmlNode rnode in prop.ChildNodes)
                    {
                        if (rnode.Name.Contains("calendar-data"))
                        {
                            calendardata = rnode;
                        }
                        else if (rnode.Name.Contains("getetag"))
                        {
                            etag = rnode.InnerText;
                        }
                    }
                    
                    if (calendardata != null)
                    {
                        // A time zone is added only if that exact text is not already in the
                        // result, so items sharing a zone contribute it once per reply.
                        string timeZone = GetTimeZoneFromString(calendardata.InnerText);
                        if (timeZone != null)
                            if (iCals.Contains(timeZone) == false)
                                iCals += timeZone + "\r\n";
                        
                        // A response whose data has no VEVENT or VTODO still adds an empty line.
                        iCals += GetUniqueComponentFromString(calendardata.InnerText, etag) + "\r\n";
                    }
                }
            }

            // CREATED values are repaired once over the whole joined text.
            return HandleInvalidCreatedTime(iCals);
        }
        #endregion
    }
}
