using DDay.iCal.Components;

namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// A to-do as listed in the to-do panel, with the calendar it belongs to.
    /// </summary>
    public class CalendarTodo : CalendarComponent
    {
        /// <summary>The to-do.</summary>
        public Todo ObjTodo;

        public CalendarTodo(CalendarInfo info, Todo todo)
            : base(ETType.vcalTodo)
        {
            ObjCalendarInfo = info;
            ObjTodo = todo;
        }
    }
}
