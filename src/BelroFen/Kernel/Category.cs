using System.Collections.Generic;

namespace BelroFen.Kernel
{
    /// <summary>
    /// One group of the public calendar catalogue: its name and its calendars, display name to
    /// Google calendar ID.
    /// </summary>
    public class Category
    {
        /// <summary>Name of the group.</summary>
        public string Name;
        /// <summary>Calendars of the group: display name to calendar ID.</summary>
        public Dictionary<string, string> Dic = new Dictionary<string, string>();
    }
}
