// Stands in for the weather service that WeatherAnalyzer asks (Properties.Settings.WeatherServiceUrl):
// GET /weather/forecast?station=<station id> answers today's weather and the next five days for
// any station, one line per day, computed from the table of conditions in the served folder.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace HttpStandIn
{
    /// <summary>
    /// The weather route. Its data is the file weather/conditions.txt of the served folder: one
    /// row a line, condition, high and low in degrees Celsius and a description, separated by
    /// tabs. A station's day takes the row at (sum of the station id's characters + days since
    /// 2000-01-01) modulo the number of rows, so each day moves one row on and stations differ.
    /// </summary>
    public static class WeatherRoute
    {
        /// <summary>
        /// Path of the route.
        /// </summary>
        public const string RoutePath = "/weather/forecast";

        /// <summary>
        /// Answers the request when it is for the weather route (a forecast, or 404 without a
        /// station) and returns true; returns false for any other path.
        /// </summary>
        public static bool TryAnswer(HttpListenerContext context, string rootFolder)
        {
            if (context.Request.Url.AbsolutePath != RoutePath)
            {
                return false;
            }
            HttpListenerResponse response = context.Response;
            string station = context.Request.QueryString["station"];
            if (string.IsNullOrEmpty(station))
            {
                response.StatusCode = 404;
                response.Close();
                return true;
            }
            string[] table = File.ReadAllLines(Path.Combine(rootFolder, "weather", "conditions.txt"), Encoding.UTF8);
            byte[] body = Encoding.UTF8.GetBytes(Forecast(station, DateTime.Today, table));
            response.StatusCode = 200;
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
            return true;
        }

        /// <summary>
        /// The station's forecast for today and the next five days: per line the date
        /// (yyyy-MM-dd) and the table row chosen for it, separated by tabs.
        /// </summary>
        public static string Forecast(string station, DateTime today, string[] table)
        {
            int seed = 0;
            foreach (char c in station)
            {
                seed += c;
            }
            StringBuilder forecast = new StringBuilder();
            for (int i = 0; i < 6; i++)
            {
                DateTime day = today.AddDays(i);
                int days = (int)(day - new DateTime(2000, 1, 1)).TotalDays;
                forecast.Append(day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append('\t').Append(table[(seed + days) % table.Length]).Append('\n');
            }
            return forecast.ToString();
        }
    }
}
