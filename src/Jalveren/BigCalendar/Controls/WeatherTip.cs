using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BelroFen.Kernel;

namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// The tooltip window the week header shows under a day: the day's weather icon, conditions
    /// and temperatures (Celsius or Fahrenheit as set), and the location. It never takes the focus.
    /// </summary>
    public partial class WeatherTip : Form
    {
        /// <summary>
        /// Creates the hidden tip.
        /// </summary>
        public WeatherTip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shown without taking the focus from the explorer window.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Fills the tip with the weather of the day.
        /// </summary>
        public void RefreshWeatherInfo(DateTime day, WeatherAnalyzer.WeatherIndication info, string location, Font font)
        {
            labelDay.Font = font;
            labelWeather.Font = font;
            labelTemperature.Font = font;
            labelLocation.Font = font;
            labelDay.Text = day.ToLongDateString();
            labelWeather.Text = string.IsNullOrEmpty(info.Description) ? info.WeatherName : info.Description;
            if (Setting.Instance().ObjWeather.Centigrade)
            {
                labelTemperature.Text = info.LowTemperatureC + " ~ " + info.HighTemperatureC + " °C";
            }
            else
            {
                labelTemperature.Text = info.LowTemperatureF + " ~ " + info.HighTemperatureF + " °F";
            }
            labelLocation.Text = location;
            if (pictureBoxWeather.Image != null)
            {
                pictureBoxWeather.Image.Dispose();
                pictureBoxWeather.Image = null;
            }
            if (!string.IsNullOrEmpty(info.ImgFilename) && File.Exists(info.ImgFilename))
            {
                using (Stream stream = File.OpenRead(info.ImgFilename))
                {
                    pictureBoxWeather.Image = new Bitmap(Image.FromStream(stream));
                }
            }
        }
    }
}
