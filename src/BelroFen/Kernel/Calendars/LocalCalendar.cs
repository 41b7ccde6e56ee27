using DDay.iCal;

namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// A calendar kept only in its local .ics file (CalendarType "Local"). It has no remote side,
    /// so the base class's sync applies.
    /// </summary>
    internal class LocalCalendar : BaseCalendar
    {
        public LocalCalendar(CalendarInfo info, iCalendar calObj = null)
            : base(info, calObj)
        {
        }
    }
}
