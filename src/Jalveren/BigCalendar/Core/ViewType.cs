namespace Jalveren.BigCalendar.Core
{
    /// <summary>
    /// The views of the explorer window; CalendarView lays out its cells by this value.
    /// </summary>
    public enum ViewType
    {
        /// <summary>One day, hour by hour.</summary>
        Day,
        /// <summary>Seven days, hour by hour.</summary>
        Week,
        /// <summary>The month grid.</summary>
        Month,
        /// <summary>The agenda list of a date range.</summary>
        List,
        /// <summary>The list of search results.</summary>
        Search
    }
}
