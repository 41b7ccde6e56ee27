namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// A calendar offered by an account (Google, CalDAV, iCloud) and picked in the wizard.
    /// </summary>
    public class PersonalCalendar
    {
        /// <summary>ID of the calendar on the server.</summary>
        public string ID;
        /// <summary>Display name.</summary>
        public string Name;
        /// <summary>Access role: owner, editor, writer, reader, freebusy.</summary>
        public string AccessLevel;
    }

    /// <summary>
    /// A Google task list picked in the wizard.
    /// </summary>
    public class PersonalTaskList
    {
        /// <summary>ID of the task list.</summary>
        public string ID;
        /// <summary>Display name.</summary>
        public string Name;
    }
}
