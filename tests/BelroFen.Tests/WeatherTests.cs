using System;
using System.Collections.Generic;
using System.IO;
using BelroFen.Kernel;
using HttpStandIn;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// Weather panel jobs: the analyzer asks the stand-in weather service, started in-process on
    /// the address that the WeatherServiceUrl setting holds by default.
    /// </summary>
    public class WeatherTests : IDisposable
    {
        /// <summary>The default of Properties.Settings.WeatherServiceUrl without its path.</summary>
        private const string ServicePrefix = "http://127.0.0.1:8770/";

        private readonly WeatherAnalyzer analyzer;
        private readonly string folder;
        private readonly StandInServer server;

        public WeatherTests()
        {
            // The service's table: today and the following days alternate between its two rows.
            folder = Path.Combine(Path.GetTempPath(), "belrofen-weather-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "weather"));
            File.WriteAllText(Path.Combine(folder, "weather", "conditions.txt"),
                "Sunny\t24\t12\tSunny and warm\nSnow\t-3\t-7\tLight snow\n");
            // The shipped data beside the program (the data folder's copy until Setting lands).
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data") + Path.DirectorySeparatorChar;
            analyzer = WeatherAnalyzer.InitWeatherAnalyzerObj(data + "weather\\weatherimg.xml", data);
            server = new StandInServer(ServicePrefix, folder).Start();
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(folder, true);
        }

        // Job 54: today's weather and five days ahead, in degrees C and F.
        [Fact]
        public void ForecastHoldsTodayAndFiveDaysInCelsiusAndFahrenheit()
        {
            analyzer.GetWeather("EHAM", "Amsterdam", "Netherlands", "public", false);

            Assert.Same(analyzer, WeatherAnalyzer.GetWeatherAnalyzer());
            Assert.Equal("Amsterdam", analyzer.Location);
            Assert.Equal(6, analyzer.ObjWeathers.Count);
            for (int i = 0; i < 6; i++)
            {
                WeatherAnalyzer.WeatherIndication day = analyzer.ObjWeathers[DateTime.Today.AddDays(i)];
                if (day.WeatherName == "Sunny")
                {
                    Assert.Equal(new[] { 24, 12, 75, 54 }, new[] { day.HighTemperatureC, day.LowTemperatureC, day.HighTemperatureF, day.LowTemperatureF });
                    Assert.Equal("Sunny and warm", day.Description);
                }
                else
                {
                    Assert.Equal("Snow", day.WeatherName);
                    Assert.Equal(new[] { -3, -7, 27, 19 }, new[] { day.HighTemperatureC, day.LowTemperatureC, day.HighTemperatureF, day.LowTemperatureF });
                }
                Assert.EndsWith(day.WeatherName + ".png", day.ImgFilename);
                Assert.True(File.Exists(day.ImgFilename), day.ImgFilename);
            }
            Assert.NotEqual(analyzer.ObjWeathers[DateTime.Today].WeatherName, analyzer.ObjWeathers[DateTime.Today.AddDays(1)].WeatherName);
        }

        // Jobs 16 and 56: a fetch for another station replaces the whole forecast.
        [Fact]
        public void RefreshForAnotherStationReplacesTheForecast()
        {
            analyzer.GetWeather("EHAM", "Amsterdam", "Netherlands", "public", false);
            Dictionary<DateTime, WeatherAnalyzer.WeatherIndication> first = analyzer.ObjWeathers;

            analyzer.GetWeather("KORD", "Chicago, IL", "United States", "us", true);

            Assert.NotSame(first, analyzer.ObjWeathers);
            Assert.Equal("Chicago, IL", analyzer.Location);
            Assert.Equal(6, analyzer.ObjWeathers.Count);
            Assert.NotEqual(first[DateTime.Today].WeatherName, analyzer.ObjWeathers[DateTime.Today].WeatherName);
        }

        // An unreachable service leaves an empty forecast, which the panel draws as its error.
        [Fact]
        public void UnreachableServiceLeavesAnEmptyForecast()
        {
            analyzer.GetWeather("EHAM", "Amsterdam", "Netherlands", "public", false);
            Assert.Equal(6, analyzer.ObjWeathers.Count);
            server.Stop();

            analyzer.GetWeather("EHAM", "Amsterdam", "Netherlands", "public", true);

            Assert.NotNull(analyzer.ObjWeathers);
            Assert.Empty(analyzer.ObjWeathers);
        }
    }
}
