#region using
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
#endregion
namespace BelroFen.Kernel
{
    /// <summary>
    /// Fetches today's weather and the next five days for a station from the weather service
    /// (Properties.Settings.WeatherServiceUrl) and maps each day's condition to its name and
    /// image through the weather image file. One instance serves the weather panel and the
    /// explorer's week header.
    /// </summary>
    public class WeatherAnalyzer
    {
        #region Defines

        private static WeatherAnalyzer instance = null;
        private static readonly object instanceLock = new object();

        /// <summary>
        /// Condition (as the service names it) to its display name and full image path.
        /// </summary>
        private Dictionary<string, string[]> conditions = new Dictionary<string, string[]>();

        /// <summary>
        /// One day's weather.
        /// </summary>
        public class WeatherIndication
        {
            /// <summary>Display name of the condition, from the weather image file.</summary>
            public string WeatherName;
            /// <summary>The service's text for the day.</summary>
            public string Description;
            /// <summary>Full path of the condition's image.</summary>
            public string ImgFilename;
            /// <summary>Highest temperature in degrees Celsius.</summary>
            public int HighTemperatureC;
            /// <summary>Lowest temperature in degrees Celsius.</summary>
            public int LowTemperatureC;
            /// <summary>Highest temperature in degrees Fahrenheit.</summary>
            public int HighTemperatureF;
            /// <summary>Lowest temperature in degrees Fahrenheit.</summary>
            public int LowTemperatureF;
        }

        /// <summary>
        /// The last forecast, keyed by local date (midnight): today and the days after it. Empty
        /// when the last fetch failed. A fetch replaces the whole dictionary, so readers on other
        /// threads always see a complete one.
        /// </summary>
        public Dictionary<DateTime, WeatherIndication> ObjWeathers { get; private set; }

        /// <summary>
        /// City name of the last fetch.
        /// </summary>
        public string Location { get; private set; }

        #endregion

        #region Init

        /// <summary>
        /// Creates the analyzer on the first call, reading the weather image file; later calls
        /// return the same analyzer.
        /// </summary>
        /// <param name="weatherImgFilename">the weather image file (Setting.WeatherImgFilename)</param>
        /// <param name="appDataPath">data folder, ending in a separator; the image paths in the file are relative to it</param>
        public static WeatherAnalyzer InitWeatherAnalyzerObj(string weatherImgFilename, string appDataPath)
        {
            lock (instanceLock)
            {
                if (instance == null)
                {
                    instance = new WeatherAnalyzer(weatherImgFilename, appDataPath);
                }
                return instance;
            }
        }

        /// <summary>
        /// The analyzer, or null before InitWeatherAnalyzerObj.
        /// </summary>
        public static WeatherAnalyzer GetWeatherAnalyzer()
        {
            return instance;
        }

        /// <summary>
        /// Reads the weather image file: &lt;Weather Condition="..." Name="..." Image="img\weather\....png" /&gt;
        /// entries under the root element.
        /// </summary>
        private WeatherAnalyzer(string weatherImgFilename, string appDataPath)
        {
            ObjWeathers = new Dictionary<DateTime, WeatherIndication>();
            Location = "";

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(File.ReadAllText(weatherImgFilename, Encoding.UTF8));
            foreach (XmlElement weather in doc.DocumentElement.GetElementsByTagName("Weather"))
            {
                conditions[weather.GetAttribute("Condition")] = new string[] { weather.GetAttribute("Name"), appDataPath + weather.GetAttribute("Image") };
            }
        }

        #endregion

        #region Fetch

        /// <summary>
        /// Asks the weather service for the station's forecast and replaces ObjWeathers with it.
        /// The service answers one line per day: date (yyyy-MM-dd), condition, high and low in
        /// degrees Celsius, and a description, separated by tabs. When the service cannot be
        /// reached or its answer cannot be read, ObjWeathers becomes empty, which the weather
        /// panel draws as its error report, and the failure is logged.
        /// </summary>
        /// <param name="station">station id</param>
        /// <param name="cityName">city name, kept as Location</param>
        /// <param name="country">country of the city</param>
        /// <param name="cityType">"public" or "us"</param>
        /// <param name="isToday">false for the first fetch of a station or a day, true for a
        /// refresh (timer or menu); the whole forecast is fetched either way</param>
        public void GetWeather(string station, string cityName, string country, string cityType, bool isToday)
        {
            Dictionary<DateTime, WeatherIndication> weathers = new Dictionary<DateTime, WeatherIndication>();
            try
            {
                WebRequest request = WebRequest.Create(Properties.Settings.Default.WeatherServiceUrl + "?station=" + Uri.EscapeDataString(station));
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] fields = line.Split('\t');
                        WeatherIndication day = new WeatherIndication();
                        string[] condition = conditions[fields[1]];
                        day.WeatherName = condition[0];
                        day.ImgFilename = condition[1];
                        day.HighTemperatureC = int.Parse(fields[2], CultureInfo.InvariantCulture);
                        day.LowTemperatureC = int.Parse(fields[3], CultureInfo.InvariantCulture);
                        day.HighTemperatureF = ToFahrenheit(day.HighTemperatureC);
                        day.LowTemperatureF = ToFahrenheit(day.LowTemperatureC);
                        day.Description = fields[4];
                        weathers[DateTime.ParseExact(fields[0], "yyyy-MM-dd", CultureInfo.InvariantCulture)] = day;
                    }
                }
            }
            catch (Exception e)
            {
                SysLog.AddLog("Get weather of station " + station + ": " + e.Message);
                weathers = new Dictionary<DateTime, WeatherIndication>();
            }
            Location = cityName;
            ObjWeathers = weathers;
        }

        /// <summary>
        /// Degrees Celsius to degrees Fahrenheit, rounded to whole degrees.
        /// </summary>
        private static int ToFahrenheit(int celsius)
        {
            return (int)Math.Round(celsius * 9 / 5.0 + 32);
        }

        #endregion
    }
}
