using System;

namespace BelroFen.GUI
{
    /// <summary>
    /// What FormParent.ShouldRefresh must reload or redraw. ShouldRefresh acts on a name only when
    /// every bit of it is set, so the names the callers send are made of the bits it tests.
    /// </summary>
    [Flags]
    public enum RefreshType
    {
        /// <summary>Reload the skin file.</summary>
        Skin = 0x001,

        /// <summary>Apply start-up registration and the desktop window mode.</summary>
        Layout = 0x002,

        /// <summary>Apply the window mode to every panel again.</summary>
        Position = 0x004,

        /// <summary>Redraw the month calendar panel.</summary>
        Calendar = 0x008,

        /// <summary>Redraw the event panel.</summary>
        Event = 0x010,

        /// <summary>Redraw the to-do panel.</summary>
        Todo = 0x020,

        /// <summary>Redraw (and fetch if due) the weather panel.</summary>
        Weather = 0x040,

        /// <summary>Reload the to-do alarm list.</summary>
        TodoAlarm = 0x080,

        /// <summary>Reload the shared event list and the alarm lists (part of All).</summary>
        ReloadData = 0x100,

        /// <summary>Reload the shared lists and redraw the calendar, event and to-do panels (after a sync).</summary>
        All = ReloadData | Calendar | Event | Todo | TodoAlarm,

        /// <summary>The event panel.</summary>
        Appointment = Event,

        /// <summary>The to-do panel.</summary>
        Task = Todo,

        /// <summary>Today's events: the event panel.</summary>
        TodayEvents = Event,

        /// <summary>Tomorrow's events: the event panel.</summary>
        TomorrowEvents = Event,

        /// <summary>This week's events: the event panel.</summary>
        WeekEvents = Event,

        /// <summary>The month's marks: the calendar panel and the to-do alarms.</summary>
        MonthEvents = Calendar | TodoAlarm,

        /// <summary>Calendar data changed (an event deleted): reload and redraw as All.</summary>
        RemoteMonth = All,

        /// <summary>Any other change (an event saved): reload and redraw as All.</summary>
        Other = All,

        /// <summary>Calendars added: All and the weather panel.</summary>
        REFRESH_ALL_WITH_WEATHER = All | Weather,
    }
}
