/*
 * Small helpers for placing and ordering calendar events. A rectangle record carries a cell span
 * and an out-of-range flag. One comparer orders events by start date through the non-generic
 * IComparer. The other puts selected events first, then solid ones, for drawing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using BelroFen.Kernel.Calendars;

namespace Jalveren.BigCalendar.Controls
{
	/// <summary>
	/// A mutable struct: calling OffsetRect or ChangeRectWidth on a copy, such as a value read from
	/// a List indexer, changes only that copy.
	/// </summary>
	public struct RectExtend
	{
		public Rectangle Rect;
		public Boolean OutOfRange;
		public Int32 StartCellIndex;
		public Int32 EndCellIndex;

		public void OffsetRect(Int32 x, Int32 y)
		{
			Rect.Offset(x, y);
		}

		public void ChangeRectWidth(Int32 value)
		{
			Rect.Width = value;
		}
	}

    public class EventSort : System.Collections.IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Both arguments are cast to CalendarEvent, so the comparer suits only collections of
        /// events. Equal start dates return 0, so the comparer leaves their relative order open.
        /// </summary>
        public int Compare(object a, object b)
        {
            CalendarEvent d1 = (CalendarEvent) a;
            CalendarEvent d2 = (CalendarEvent) b;

            if (d1.StartDate < d2.StartDate)
            {
                return -1;
            }
            else if (d1.StartDate > d2.StartDate)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion
    }

    public class DrawOrderSort : IComparer<CalendarEvent>
    {
        #region IComparer Members

        /// <summary>
        /// Selected events sort first, then solid ones; the reverse cases return 1.
        /// </summary>
        public int Compare(CalendarEvent v1, CalendarEvent v2)
        {
            // Selection outranks solidity: a selected hollow event sorts before an unselected
            // solid one. The result is 0 only when both flags match.
            if (v1.IsSelected != v2.IsSelected)
            {
                return v1.IsSelected ? -1 : 1;
            }
            if (v1.IsSolid != v2.IsSolid)
            {
                return v1.IsSolid ? -1 : 1;
            }
            return 0;
        }
        #endregion
    }
}
