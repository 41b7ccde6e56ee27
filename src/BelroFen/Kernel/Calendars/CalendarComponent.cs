/*
 * Tracks a calendar item's kind, its display state and the screen rectangles it covers, so that a
 * point such as a mouse click can be tested against every rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Jalveren.BigCalendar.Controls;

namespace BelroFen.Kernel.Calendars
{
    public class CalendarComponent
    {
        public CalendarInfo ObjCalendarInfo;
        public ETType Type;
        public bool IsSolid;
        public Color Color;
        public bool IsSelected;
        public List<RectExtend> Rects;
        public CalendarComponent(ETType type)
        {
            Rects = new List<RectExtend>();
            Type = type;
            // Seeds Rects with one empty rectangle flagged out of range, so a new component starts
            // with a single entry before any real area is added.
            RectExtend rr;
            rr = new RectExtend();
            rr.Rect = new Rectangle(0, 0, 0, 0);
            rr.OutOfRange = true;
            Rects.Add(rr);
        }
        /// <summary>
        /// Returns true if any rectangle in Rects contains pt; the zero-size seed rectangle never
        /// matches a point, because Contains needs a positive width and height.
        /// </summary>
        public bool PtInTheView(Point pt)
        {
            bool sel = false;
            foreach (RectExtend r in Rects)
            {
                Rectangle rt = r.Rect;
                if (rt.Contains(pt))
                {
                    sel = true;
                }
            }
            return sel;
        }

        public enum ETType
        {
            vcalEvent = 1,
            vcalTodo = 2,
        }
    }
}
