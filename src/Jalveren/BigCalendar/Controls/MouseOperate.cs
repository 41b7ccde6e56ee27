using System;
using System.Drawing;
using BelroFen.Kernel.Calendars;

namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// The state of the current mouse gesture in a calendar panel.
    /// </summary>
    public class MouseOperate
    {
        /// <summary>
        /// The pressed (selected) event, or null.
        /// </summary>
        public CalendarEvent SelectedEventView;

        /// <summary>
        /// The gesture under way.
        /// </summary>
        public OperationOfMouse Operate;

        /// <summary>
        /// Where the gesture started or was last applied.
        /// </summary>
        public Point Location;

        /// <summary>
        /// The date (and time) under the pointer when the gesture was last applied.
        /// </summary>
        public DateTime Date;
    }
}
