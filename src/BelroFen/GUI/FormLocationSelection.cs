using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    /// <summary>
    /// Picks the weather location from two city lists: the world's cities and the cities of the
    /// United States. Each list file holds one city a line: city, station id and country,
    /// separated by tabs.
    /// </summary>
    public partial class FormLocationSelection : Form
    {
        #region Defines

        /// <summary>
        /// Which list a city comes from, in the order of the list chooser.
        /// </summary>
        public enum CityTypeIndex
        {
            PUBLIC = 0,
            US = 1
        }

        /// <summary>
        /// A city of a list.
        /// </summary>
        public class CityLocation
        {
            /// <summary>City name.</summary>
            public string City { get; set; }
            /// <summary>Weather station id.</summary>
            public string Station { get; set; }
            /// <summary>Country.</summary>
            public string Country { get; set; }
            /// <summary>The list the city comes from.</summary>
            public CityTypeIndex CityType { get; set; }
        }

        private List<CityLocation>[] cityLists = new List<CityLocation>[2];

        #endregion

        /// <param name="cityFile1">the world's cities (CityTypeIndex.PUBLIC)</param>
        /// <param name="cityFile2">the cities of the United States (CityTypeIndex.US)</param>
        public FormLocationSelection(string cityFile1, string cityFile2)
        {
            InitializeComponent();
            cityLists[(int)CityTypeIndex.PUBLIC] = ReadCities(cityFile1, CityTypeIndex.PUBLIC);
            cityLists[(int)CityTypeIndex.US] = ReadCities(cityFile2, CityTypeIndex.US);
            cmbCityType.SelectedIndex = (int)CityTypeIndex.PUBLIC;
        }

        /// <summary>
        /// The city selected in the list, or null when none is. Read it after ShowDialog returned
        /// OK.
        /// </summary>
        public CityLocation SelectedLocation
        {
            get { return lstCities.SelectedItem as CityLocation; }
        }

        private static List<CityLocation> ReadCities(string cityFile, CityTypeIndex cityType)
        {
            List<CityLocation> cities = new List<CityLocation>();
            foreach (string line in File.ReadAllLines(cityFile, Encoding.UTF8))
            {
                string[] fields = line.Split('\t');
                CityLocation city = new CityLocation();
                city.City = fields[0];
                city.Station = fields[1];
                city.Country = fields[2];
                city.CityType = cityType;
                cities.Add(city);
            }
            return cities;
        }

        private void cmbCityType_SelectedIndexChanged(object sender, EventArgs e)
        {
            lstCities.Items.Clear();
            lstCities.Items.AddRange(cityLists[cmbCityType.SelectedIndex].ToArray());
        }
    }
}
