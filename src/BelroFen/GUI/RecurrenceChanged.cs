using System;

namespace BelroFen.GUI
{
    /// <summary>
    /// Raised by the recurrence pages (PageDaily, PageWeekly, PageMonthly, PageYearly) on every
    /// edit, so that the event editor knows the rule must be saved again.
    /// </summary>
    public delegate void RecurrenceChanged(object sender, EventArgs e);
}
