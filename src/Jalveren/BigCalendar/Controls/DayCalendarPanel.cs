/*
 * Shows a single day using the week panel's layout. Both constructors point the inherited calendar
 * view at one date, build its day list and set Start and End from it. AlignEvents places
 * overlapping event rectangles side by side in the day column. It first calls CalcRectsWidth,
 * which divides full-width rectangles by the size of their overlap group, then moves each later
 * overlapping rectangle to an earlier one's right edge. Both work only on Rects[0] of each entry
 * in the inherited eventViewList.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

using BelroFen.Kernel.Calendars;
using DDay.iCal.Components;

namespace Jalveren.BigCalendar.Controls
{
    public class DayCalendarPanel : WeekCalendarPanel
    {
        private System.ComponentModel.IContainer components = null;  //store external resources
        /// <summary>
        /// Divisor used by GetPublicRect. It starts at 1 and only ever rises, by one for each
        /// overlap GetPublicRect finds.
        /// </summary>
        int count = 1;
        /// <summary>
        /// Constructor
        /// </summary>
        public DayCalendarPanel()
        {
            InitializeComponent();
            // Start and End are read from FirstDate and LastDate only after View is set to Day and
            // BuildDayList has run.
            InternalCalendarView.SelectedDate = DateTime.Now;
            InternalCalendarView.View = Core.ViewType.Day;
            InternalCalendarView.BuildDayList();
            Start = InternalCalendarView.FirstDate;
            // End lies 1439 minutes, one day less a minute, after LastDate; for a LastDate at
            // 00:00 that is 23:59 of the same day.
            End = InternalCalendarView.LastDate.AddMinutes(24 * 60 - 1);
            InternalCalendarView.IsTitleShow = false;
            InternalCalendarView.IsSubTitleShow = false;
            InternalCalendarView.SubTitleHeight = 20;
        }

        public DayCalendarPanel(DateTime dateValue, bool DrawSelectedStatus)
        {
            // Same setup as the parameterless constructor but for dateValue, with DrawSelected
            // assigned before the view is built.
            this.DrawSelected = DrawSelectedStatus;
            InitializeComponent();
            InternalCalendarView.SelectedDate = dateValue;
            InternalCalendarView.View = Core.ViewType.Day;
            InternalCalendarView.BuildDayList();
            Start = InternalCalendarView.FirstDate;
            End = InternalCalendarView.LastDate.AddMinutes(24 * 60 - 1);
            InternalCalendarView.IsTitleShow = false;
            InternalCalendarView.IsSubTitleShow = false;
            InternalCalendarView.SubTitleHeight = 20;
        }
        #region Draw Events
        protected override void AlignEvents()
        {
            // Widths are set first so the overlap tests below see the narrowed rectangles. Example
            // with a 300-pixel column: two events both at X 0 become 150 wide in CalcRectsWidth;
            // the second then overlaps the first, and its X moves to 150.
            CalcRectsWidth();
            for (int i = 0; i < eventViewList.Count; i++)
            {
                for (int j = i + 1; j < eventViewList.Count; j++)
                {
                    if (eventViewList[i].Rects[0].Rect.IntersectsWith(eventViewList[j].Rects[0].Rect))
                    {
                        // Rectangle is a value type, so X is changed on a copy that is then
                        // written back through temp into Rects[0].
                        RectExtend temp = eventViewList[j].Rects[0];
                        Rectangle rectTemp = temp.Rect;
                        rectTemp.X = eventViewList[i].Rects[0].Rect.Right;
                        temp.Rect = rectTemp;
                        eventViewList[j].Rects[0] = temp;
                    }
                }
            }
        }

        protected void CalcRectsWidth()
        {
            // Collects the current event plus every later event whose first rectangle overlaps it;
            // the group's size is the divisor for the widths.
            List<CalendarEvent> tempEventList = new List<CalendarEvent>();
            // Only rectangles exactly as wide as the first cell are narrowed, so one already cut
            // down in an earlier group keeps its width.
            int weekWidth = this.InternalCalendarView.CellList[0].r.Width;
            for (int i = 0; i < eventViewList.Count; i++)
            {
                tempEventList.Add(eventViewList[i]);
                for (int j = i + 1; j < eventViewList.Count; j++)
                {
                    if (eventViewList[i] != eventViewList[j])
                    {
                        if (eventViewList[i].Rects[0].Rect.IntersectsWith(eventViewList[j].Rects[0].Rect))
                        {
                            tempEventList.Add(eventViewList[j]);
                        }
                    }
                }

                foreach (CalendarEvent view in tempEventList)
                {
                    RectExtend rect = view.Rects[0];
                    Rectangle dayRect = view.Rects[0].Rect;

                    // Example: weekWidth 300 with a group of three gives 100, while a rectangle
                    // already 150 wide is left alone.
                    if (dayRect.Width == weekWidth)
                    {
                        dayRect.Width = weekWidth / tempEventList.Count;
                    }
                    rect.Rect = dayRect;
                    view.Rects[0] = rect;
                }
                tempEventList.Clear();
            }
        }

        //Draw rectangle
        private Rectangle GetPublicRect(Rectangle rect1, Rectangle rect2, int width)
        {
            // Returns the vertical span shared by rect1 and rect2, at width divided by the raised
            // count, or rect1 unchanged when they do not overlap. Example: rect1 at Y 0 height 60,
            // rect2 at Y 30 height 60, width 300 and count 1 give count 2 and a rectangle at
            // rect1.X, Y 30, 150 wide and 30 high.
            if (rect1.Y <= rect2.Y)
            {
                if (rect1.Y + rect1.Height <= rect2.Y + rect2.Height)
                {
                    if (rect1.Y + rect1.Height > rect2.Y)
                    {
                        count++;
                        rect1.Width = width / count;
                        rect2.Width = width / count;
                        return new Rectangle(rect1.X, rect2.Y, rect2.Width, rect1.Y + rect1.Height - rect2.Y);
                    }
                }
                else
                {
                    count++;
                    rect1.Width = width / count;
                    rect2.Width = width / count;
                    return new Rectangle(rect2.X, rect2.Y, rect2.Width, rect2.Height);
                }
            }
            else
            {
                if (rect1.Y + rect1.Height <= rect2.Y + rect2.Height)
                {
                    count++;
                    rect1.Width = width / count;
                    rect2.Width = width / count;
                    return new Rectangle(rect1.X, rect1.Y, rect1.Width, rect1.Height);
                }
                else if (rect1.Y <= rect2.Y + rect2.Height)
                {
                    count++;
                    rect1.Width = width / count;
                    rect2.Width = width / count;
                    return new Rectangle(rect1.X, rect1.Y, rect1.Width, rect2.Y + rect2.Height - rect1.Y);
                }
            }
            return rect1;
        }
        #endregion

        protected override void Dispose(bool disposing)  //realize remove actions of external resources
        {
            //judge it's true or false
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// NOTE: The following procedure is required by Windows Form Designer
        /// must be located at this point
        /// This process can be modified using Windows Form Designer
        /// Do NOT use code editor to modify
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
