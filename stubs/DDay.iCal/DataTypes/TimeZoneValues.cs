// Stands in for the DDay.iCal library: the TZID and UTC-OFFSET values.
using System;
using System.Globalization;

namespace DDay.iCal.DataTypes
{
    /// <summary>A time zone identifier.</summary>
    public class TZID
    {
        /// <summary>An identifier with the given text.</summary>
        public TZID(string id)
        {
            ID = id;
        }

        /// <summary>The identifier text.</summary>
        public string ID { get; set; }

        /// <summary>Returns <see cref="ID"/>.</summary>
        public override string ToString()
        {
            return ID;
        }
    }

    /// <summary>A UTC offset written as "+HHMM" or "+HHMMSS"; the text is kept as given.</summary>
    public class UTC_Offset
    {
        private readonly string text;

        /// <summary>Parses "±HHMM[SS]".</summary>
        public UTC_Offset(string text)
        {
            this.text = text.Trim();
            string digits = this.text.TrimStart('+', '-');
            int hours = int.Parse(digits.Substring(0, 2), CultureInfo.InvariantCulture);
            int minutes = int.Parse(digits.Substring(2, 2), CultureInfo.InvariantCulture);
            int seconds = digits.Length >= 6 ? int.Parse(digits.Substring(4, 2), CultureInfo.InvariantCulture) : 0;
            Offset = new TimeSpan(hours, minutes, seconds);
            if (this.text.StartsWith("-"))
            {
                Offset = Offset.Negate();
            }
        }

        /// <summary>The offset from UTC.</summary>
        internal TimeSpan Offset { get; private set; }

        /// <summary>The offset text as given.</summary>
        public override string ToString()
        {
            return text;
        }
    }
}
