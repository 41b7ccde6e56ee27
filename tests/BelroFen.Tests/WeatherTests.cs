using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BelroFen.GUI;
using BelroFen.Kernel;
using HttpStandIn;
using Jalveren.BigCalendar.Controls;
using Jalveren.BigCalendar.Core;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// Weather panel jobs: the analyzer asks the stand-in weather service, started in-process on
    /// a free port of its own (the README's stand-in may hold the default one), where the
    /// WeatherServiceUrl setting points for the test.
    /// </summary>
    public class WeatherTests : IDisposable
    {
        private readonly string defaultUrl = Properties.Settings.Default.WeatherServiceUrl;
        private readonly Setting setting = Setting.Instance();
        private readonly string[] before;
        private readonly WeatherAnalyzer analyzer;
        private readonly string folder;
        private readonly StandInServer server;

        public WeatherTests()
        {
            before = new[] { setting.ObjWeather.cityname, setting.ObjWeather.station, setting.ObjWeather.country, setting.ObjWeather.citytype };
            setting.StoreLocation("Amsterdam", "EHAM", "Netherlands", "public");
            // The service's table: today and the following days alternate between its two rows.
            folder = Path.Combine(Path.GetTempPath(), "belrofen-weather-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "weather"));
            File.WriteAllText(Path.Combine(folder, "weather", "conditions.txt"),
                "Sunny\t24\t12\tSunny and warm\nSnow\t-3\t-7\tLight snow\n");
            analyzer = WeatherAnalyzer.InitWeatherAnalyzerObj(setting.WeatherImgFilename, setting.AppDataPath);
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            string prefix = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            Properties.Settings.Default["WeatherServiceUrl"] = prefix + "weather/forecast";
            server = new StandInServer(prefix, folder).Start();
        }

        public void Dispose()
        {
            server.Stop();
            Properties.Settings.Default["WeatherServiceUrl"] = defaultUrl;
            Directory.Delete(folder, true);
            setting.StoreLocation(before[0], before[1], before[2], before[3]);
        }

        // Job 54: today's weather and five days ahead, in degrees C and F.
        [Fact]
        public void ForecastHoldsTodayAndFiveDaysInCelsiusAndFahrenheit()
        {
            analyzer.GetWeather("EHAM", "Amsterdam", "Netherlands", "public", false);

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

        // Job 55: a city picked in FormLocationSelection is stored and then fetched.
        [Fact]
        public void PickedLocationIsStoredAndFetched()
        {
            using (FormLocationSelection form = new FormLocationSelection(setting.AppCityFilename1, setting.AppCityFilename2))
            {
                ListBox cities = (ListBox)form.Controls["lstCities"];
                Assert.Null(form.SelectedLocation);
                ((ComboBox)form.Controls["cmbCityType"]).SelectedIndex = (int)FormLocationSelection.CityTypeIndex.US;
                cities.SelectedIndex = cities.FindStringExact("Chicago, IL");

                FormLocationSelection.CityLocation city = form.SelectedLocation;
                Assert.Equal("KORD", city.Station);
                Assert.Equal(FormLocationSelection.CityTypeIndex.US, city.CityType);
                // As FormWeather stores the choice.
                string citytype = city.CityType == FormLocationSelection.CityTypeIndex.PUBLIC ? "public" : "us";
                Assert.True(setting.StoreLocation(city.City, city.Station, city.Country, citytype));
            }
            Assert.Equal(new[] { "Chicago, IL", "KORD", "United States", "us" },
                new[] { setting.ObjWeather.cityname, setting.ObjWeather.station, setting.ObjWeather.country, setting.ObjWeather.citytype });

            analyzer.GetWeather(setting.ObjWeather.station, setting.ObjWeather.cityname, setting.ObjWeather.country, setting.ObjWeather.citytype, false);

            Assert.Equal("Chicago, IL", analyzer.Location);
            Assert.Equal(6, analyzer.ObjWeathers.Count);
        }

        /// <summary>
        /// The explorer's view header, moved over by the test.
        /// </summary>
        private class Header : HeaderPanel
        {
            public void MoveTo(Point point)
            {
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
            }

            public WeatherTip Tip
            {
                get { return (WeatherTip)typeof(HeaderPanel).GetField("weatherTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
            }
        }

        // Job 67: the week header shows each day's weather; over today its tip tells the weather
        // and the location.
        [Fact]
        public void WeekHeaderTipShowsTheDaysWeather()
        {
            analyzer.GetWeather("EHAM", "Amsterdam", "Netherlands", "public", false);
            using (Header header = new Header())
            {
                header.Size = new Size(760, 40);
                // As MainForm shows the week view's header.
                header.InternalCalendarView.View = ViewType.Week;
                header.InternalCalendarView.GotoADay(DateTime.Today);
                header.View = ViewType.Week;
                header.UpdateSelf();

                int day = (DateTime.Today - header.InternalCalendarView.FirstDate).Days;
                int width = (header.Width - 60 - SystemInformation.VerticalScrollBarWidth) / 7;
                header.MoveTo(new Point(60 + day * width + width / 2, header.Height - 10));

                WeatherTip tip = header.Tip;
                Assert.True(tip.Visible);
                Assert.Equal(analyzer.ObjWeathers[DateTime.Today].Description, tip.Controls.Find("labelWeather", true)[0].Text);
                Assert.Equal("Amsterdam", tip.Controls.Find("labelLocation", true)[0].Text);
                tip.Hide();
            }
        }

        /// <summary>
        /// The panel, keeping a copy of each frame it hands to the layered window.
        /// </summary>
        private class Panel : FormWeather
        {
            public Bitmap Frame;

            /// <summary>
            /// The panel's fetch reports back to the thread this test runs on: Mono's
            /// WindowsFormsSynchronizationContext posts to the thread of the first control made
            /// in the domain, and an earlier test may have run on another thread.
            /// </summary>
            public Panel()
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new PanelContext(this));
            }

            protected override void SetLayerForm(Bitmap bitmap, int width, int height, FormParent self, bool show)
            {
                Frame = (Bitmap)bitmap.Clone();
                base.SetLayerForm(bitmap, width, height, self, show);
            }

            public void Hover(Point point)
            {
                Form_MouseMove(this, new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
            }

            public T Field<T>(string name)
            {
                return (T)typeof(FormWeather).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
            }
        }

        private class PanelContext : System.Threading.SynchronizationContext
        {
            private readonly Control panel;

            public PanelContext(Control panel)
            {
                this.panel = panel;
            }

            public override void Post(System.Threading.SendOrPostCallback d, object state)
            {
                panel.BeginInvoke(d, state);
            }
        }

        /// <summary>
        /// Pumps messages until the panel has drawn a frame after a fetch, or 20 s have passed.
        /// </summary>
        private static void WaitForFrame(Panel panel)
        {
            panel.Frame = null;
            DateTime end = DateTime.Now.AddSeconds(20);
            while (panel.Frame == null && DateTime.Now < end)
            {
                Application.DoEvents();
            }
            Assert.NotNull(panel.Frame);
        }

        /// <summary>
        /// Shows a new panel and waits for its first drawing; a panel that never draws is closed,
        /// so that the next test can register its own.
        /// </summary>
        private static Panel ShowPanel()
        {
            Panel panel = new Panel();
            try
            {
                panel.Show();
                WaitForFrame(panel);
            }
            catch
            {
                ClosePanel(panel);
                throw;
            }
            return panel;
        }

        private static void ClosePanel(Panel panel)
        {
            FormParent.forms.Remove("FormWeather");
            panel.Dispose();
        }

        // Job 54: the panel draws today's weather and five days ahead, with a tooltip per icon.
        [Fact]
        public void PanelDrawsTheForecastWithATooltipPerIcon()
        {
            Panel panel = ShowPanel();
            try
            {
                Dictionary<Rectangle, WeatherAnalyzer.WeatherIndication> icons = panel.Field<Dictionary<Rectangle, WeatherAnalyzer.WeatherIndication>>("weatherImage");
                Assert.Equal("Amsterdam", analyzer.Location);
                Assert.Equal(6, icons.Count);
                Assert.Equal(new HashSet<WeatherAnalyzer.WeatherIndication>(analyzer.ObjWeathers.Values), new HashSet<WeatherAnalyzer.WeatherIndication>(icons.Values));

                foreach (KeyValuePair<Rectangle, WeatherAnalyzer.WeatherIndication> icon in icons)
                {
                    panel.Hover(new Point(icon.Key.X + 1, icon.Key.Y + 1));
                    Assert.Equal(icon.Value.Description, panel.Field<ToolTip>("toolTipWeather").GetToolTip(panel));
                }
            }
            finally
            {
                ClosePanel(panel);
            }
        }

        // Jobs 16 and 56: the panel fetches again when the station or the day changes, or on
        // Refresh; otherwise it only redraws.
        [Fact]
        public void PanelFetchesAgainForANewStationANewDayOrRefresh()
        {
            Panel panel = ShowPanel();
            try
            {

                setting.StoreLocation("Chicago, IL", "KORD", "United States", "us");
                FormParent.ShouldRefresh(RefreshType.Weather);
                WaitForFrame(panel);
                Assert.Equal("Chicago, IL", analyzer.Location);

                // Same station, same day: a redraw from the forecast held.
                Dictionary<DateTime, WeatherAnalyzer.WeatherIndication> held = analyzer.ObjWeathers;
                panel.Frame = null;
                FormParent.ShouldRefresh(RefreshType.Weather);
                Assert.NotNull(panel.Frame);
                Assert.Same(held, analyzer.ObjWeathers);

                // The last drawing was yesterday's.
                typeof(FormWeather).GetField("lastDrawTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, DateTime.Now.AddDays(-1));
                FormParent.ShouldRefresh(RefreshType.Weather);
                WaitForFrame(panel);
                Assert.NotSame(held, analyzer.ObjWeathers);
                Assert.True(analyzer.ObjWeathers.ContainsKey(DateTime.Today.AddDays(5)));

                held = analyzer.ObjWeathers;
                panel.Field<ToolStripMenuItem>("refreshToolStripMenuItem").PerformClick();
                WaitForFrame(panel);
                Assert.NotSame(held, analyzer.ObjWeathers);
                Assert.Equal(6, analyzer.ObjWeathers.Count);
            }
            finally
            {
                ClosePanel(panel);
            }
        }

        // With the service gone, Refresh draws the panel's error report instead of the forecast.
        [Fact]
        public void UnreachableServiceIsDrawnAsTheErrorReport()
        {
            Panel panel = ShowPanel();
            try
            {
                Bitmap forecast = panel.Frame;
                server.Stop();
                panel.Field<ToolStripMenuItem>("refreshToolStripMenuItem").PerformClick();
                WaitForFrame(panel);

                Assert.Empty(analyzer.ObjWeathers);
                Assert.False(SamePixels(forecast, panel.Frame));
            }
            finally
            {
                ClosePanel(panel);
            }
        }

        private static bool SamePixels(Bitmap a, Bitmap b)
        {
            if (a.Size != b.Size)
            {
                return false;
            }
            for (int x = 0; x < a.Width; x++)
            {
                for (int y = 0; y < a.Height; y++)
                {
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
