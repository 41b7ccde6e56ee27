// Stands in for the DDay.iCal library: writing a whole calendar to a file.
using System.IO;
using System.Text;
using DDay.iCal.Internal;

namespace DDay.iCal.Serialization
{
    /// <summary>Writes a calendar as RFC 5545 text (UTF-8 without BOM, CRLF, folded lines).</summary>
    public class iCalendarSerializer
    {
        private readonly global::DDay.iCal.iCalendar calendar;

        /// <summary>A serializer for the calendar.</summary>
        public iCalendarSerializer(global::DDay.iCal.iCalendar calendar)
        {
            this.calendar = calendar;
        }

        /// <summary>Creates or overwrites the file with the calendar's text.</summary>
        public void Serialize(string filename)
        {
            File.WriteAllText(filename, IcsParser.Write(calendar), new UTF8Encoding(false));
        }
    }
}
