using System;
using System.Drawing;

namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// The "More" label drawn in a month cell that holds more events than it shows.
    /// </summary>
    public class MoreButton
    {
        /// <summary>
        /// The cell's date.
        /// </summary>
        public DateTime date;

        /// <summary>
        /// Where the label is drawn.
        /// </summary>
        public Rectangle Rect;
    }
}
