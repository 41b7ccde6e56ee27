namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// Which kind of panel raised an event to the host (the day panel reports WeekPanel).
    /// </summary>
    public enum SenderType
    {
        /// <summary>The timed grid of the week or day view.</summary>
        WeekPanel,
        /// <summary>The month grid.</summary>
        MonthPanel,
        /// <summary>The all-day strip above the timed grid.</summary>
        AlldayPanel
    }
}
