/*
 * Holds a named group of calendars that XML serialization writes as Name and ID attributes plus a
 * Calendars array.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelroFen.Kernel.Calendars
{
    [Serializable]
    public class CalendarCategory
    {
        [XmlAttribute("Name")]
        public string Name;
        [XmlAttribute("ID")]
        public string CategoryId;
        [XmlArray("Calendars")]
        public List<CalendarInfo> ListItem;
        public CalendarCategory()
        {
            Name = "Default";
            // Each new category gets its own GUID string, and deserialized attribute values then
            // replace these defaults.
            CategoryId = Guid.NewGuid().ToString();
            ListItem = new List<CalendarInfo>();
        }
    }
}
