/*
 * Lays out one month of calendar events and paints it onto a GDI+ Graphics surface, for printing
 * or print preview. DrawMonthView and DrawPreviewMonthView run the same steps. They split the page
 * into a title band, a weekday row and a day grid, then fill calendarDictionary with one rectangle
 * per day. Next, GetEvent collects occurrences into listEvent, and each day cell gets its events,
 * with three small month calendars optionally drawn at the top right. calendarDictionary,
 * smallCalendarDictionary, listEvent and weekDay are instance state that one step writes and a
 * later step reads, so each fill call must run before its matching draw call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Resources;

using BelroFen.Kernel.Calendars;

using DDay.iCal;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using log4net;

namespace Jalveren.BigCalendar.Print
{
    /// <summary>
    /// Holds the options given to the constructor and the scratch state for one page; year and
    /// month are set only in the constructor, so an instance always draws the same month.
    /// </summary>
    class PrintMonthView
    {

        /// <summary>
        /// Source of the categories, calendar entries and iCalendar collection read by GetEvent,
        /// GetMaxDuration and DrawMonthViewHead.
        /// </summary>
        CalendarManager objCalendarsForGetEvents;
        /// <summary>
        /// Weekday labels in display order; DrawMonthViewWeekTitle and DrawMonthViewSmallCalendar
        /// each overwrite it before reading it, so its value only matters within one call.
        /// </summary>
        string[] weekDay;
        /// <summary>
        /// Month is 1-based: it indexes monthString and daysInMonth as month - 1 and decides which
        /// small calendar gets the dark highlight.
        /// </summary>
        int year;
        int month;
        

        String[] monthString = { "January","February","March","April","May","June","July",
                             "August","September","October","November","December" };
        /// <summary>
        /// February holds 28 here because GetDaysOfMonth works out February itself and reads this
        /// table only for the other months.
        /// </summary>
        int[] daysInMonth = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };



        /// <summary>
        ///  save the calendar&rectangle of the corresponding date 
        /// </summary>
        System.Collections.Generic.Dictionary<string, System.Drawing.Rectangle> calendarDictionary = new Dictionary<string, Rectangle>();
        /// <summary>
        ///  save the calendar&rectangle of the corresponding date in small calendar
        /// </summary>
        System.Collections.Generic.Dictionary<string, System.Drawing.Rectangle> smallCalendarDictionary = new Dictionary<string, Rectangle>();

        /// <summary>
        /// Occurrences for the printed month plus the look-back window; GetEvent refills it and
        /// DrawMonthViewCalendar reads it.
        /// </summary>
        List<Occurrence> listEvent = new List<Occurrence>();


        /// <summary>
        /// When true, the active calendar names are listed in the title band, which is 70 high
        /// instead of 50 when the small calendars are off.
        /// </summary>
        bool calendarTitleStatus = true;
        /// <summary>
        /// When true, swatches and event markers use plain black instead of each calendar's or
        /// event's own colour, and the page number step sets the shared brush to dark gray.
        /// </summary>
        bool colorSetStatus = false; 
        /// <summary>
        /// Chooses the weekday order of every header, the column of day 1 and the row count from
        /// CalculateWeeksOfMonth.
        /// </summary>
        bool sundayIsTheFirstDayOfWeek = true;
        /// <summary>
        /// Request for the three small calendars; both draw methods set it to false when the usable
        /// width is under 680, and that change stays for later calls on this instance.
        /// </summary>
        bool smallMonthView = true;

        /// <summary>
        /// default event show color
        /// </summary>
        Brush brush = Brushes.Black;


        /// <summary>
        /// Only stores the options; nothing is loaded or drawn until a draw method runs.
        /// </summary>
        public PrintMonthView(int yearPage1, int monthPage1, CalendarManager printMonthCalendars, bool calendarTitle, bool colorSet,
            bool setFirstDay, bool smallMonthViewCurrent)
        {
            calendarTitleStatus = calendarTitle;
            colorSetStatus = colorSet;
            sundayIsTheFirstDayOfWeek = setFirstDay;
            smallMonthView = smallMonthViewCurrent;
            year = yearPage1;
            month = monthPage1;
            objCalendarsForGetEvents = printMonthCalendars;
            
        }

        #region System.Drawing.Graphics object by screen resolution

        /// <summary>
        /// Draw month view
        /// </summary>
        /// <param name="g">System.Drawing.Graphics object by screen resolution ex:Drawing.Graphics g = 
        /// preQueryPageInfoEventArgs.Graphics, pageWidth = g.DpiX</param>
        /// <param name="landscape">vertical or horizon</param>
        /// <param name="count">num of object print</param>
        /// <param name="margins">your custom margins</param>
        /// <param name="e">PrintPageEventArgs</param>

        public void DrawMonthView(System.Drawing.Graphics g, bool landscape, int count, Margins margins, PrintPageEventArgs e )
        {
            // Four bands stacked top to bottom: the whole usable area, the title band, the weekday
            // row and the day grid.
            Rectangle rectAll = new System.Drawing.Rectangle();
            Rectangle rectCalendarTitle = new System.Drawing.Rectangle();
            Rectangle rectWeekTitle = new System.Drawing.Rectangle();
            Rectangle rectCalendarView = new System.Drawing.Rectangle();

            DateTime currDate = new DateTime(year, month, 1);
            

            /* 
               A part of view in the head for current calendars list.
               B part for month day & week day.
             */
            int headHeight = 25;  
            int bottomHeight = 10;  // printablearea.height - bottom = date bottom
            // default small month cal width, margins is nice!
            int smallMonthViewWidth = 300; 
            // Width reserved at the right of the title band for the three small calendars; added
            // to the 300 for the calendar list it gives the 680 minimum below which the small
            // calendars are turned off.
            int presetCalendarWidth = 380;  
             // mini visible widht& 
            int miniWidth = smallMonthViewWidth + presetCalendarWidth;  
            
            // get paper size default is a4.

            float pageLLX = e.PageSettings.PrintableArea.X;
            // PrintableArea is in hundredths of an inch; width and height are cast to int and
            // swapped for landscape, so the layout below works in the printed orientation.
            float pageLLY = e.PageSettings.PrintableArea.Y;
            int paperWidth = (int)e.PageSettings.PrintableArea.Width; // default  surface for x
            int paperHeight = (int)e.PageSettings.PrintableArea.Height;  // default surface for y
            int temp;
            if (landscape)  // switch pageWidth & pageHeight 
            { temp = paperWidth; paperWidth = paperHeight; paperHeight = temp; }

            // Example: a printable width of 1100 with 50 on each side gives rectAll.Width 1000, at
            // least 680, so the small calendars stay on, the title band is 100 high and the
            // weekday row begins 100 below rectAll.Y.
            rectAll.X = margins.Right;
            rectAll.Y = margins.Top;
            rectAll.Width = paperWidth - margins.Left - margins.Right;
            rectAll.Height = paperHeight - margins.Top - margins.Bottom;

            
            if (rectAll.Width < miniWidth)
            { smallMonthView = false; }

            // Title band height by mode: 100 with the small calendars, whatever
            // calendarTitleStatus says, 70 with only the calendar list, and 50 with neither; the
            // three branches cover every combination.
            if (smallMonthView)
            {
                rectCalendarTitle.X = rectAll.X;
                rectCalendarTitle.Y = rectAll.Y;
                rectCalendarTitle.Width = rectAll.Width;
                rectCalendarTitle.Height = 100;
            }
            else if (!smallMonthView && calendarTitleStatus)
            {
                rectCalendarTitle.X = rectAll.X;
                rectCalendarTitle.Y = rectAll.Y;
                rectCalendarTitle.Width = rectAll.Width;
                rectCalendarTitle.Height = 70;
            }
            else if (!calendarTitleStatus && !smallMonthView)
            {
                rectCalendarTitle.X = rectAll.X;
                rectCalendarTitle.Y = rectAll.Y;
                rectCalendarTitle.Width = rectAll.Width;
                rectCalendarTitle.Height = 50;    

            }
            
            rectWeekTitle.X = rectAll.X;
            rectWeekTitle.Y = rectAll.Y + rectCalendarTitle.Height;
            rectWeekTitle.Width = rectAll.Width;
            rectWeekTitle.Height = 20;

            rectCalendarView.X = rectAll.X;
            // The grid starts right under the weekday row; its height is rectAll.Height less the
            // grid's own Y position and the 10-unit bottom band that holds the page number.
            rectCalendarView.Y = rectAll.Y + rectCalendarTitle.Height + rectWeekTitle.Height;
            rectCalendarView.Width = rectAll.Width;
            rectCalendarView.Height = rectAll.Height - rectCalendarView.Y - bottomHeight;

            // calculate width and height of the rectangle of small calendar
            float addWidth = rectAll.Width / 7;
            // rectAll.Width / 7 divides integers before widening, so a width of 1000 gives columns
            // of 142 and leaves 6 units at the right; addHeight below is also an integer quotient.
            float addHeight = 0;

            // get nums of rows
            int verticaldividedCopys = 0;

            // CalculateWeeksOfMonth returns one more than the week rows needed, so subtracting 1
            // gives the row count: a 30-day month starting on Wednesday with Sunday first yields
            // 6, so 5 rows.
            verticaldividedCopys = (CalculateWeeksOfMonth(currDate)) - 1;


            // The row count is at least 4, for a 28-day February whose first day is the first
            // column, so the divisor is never zero; a grid 800 high with 5 rows gives rows of 160.
            addHeight = (rectCalendarView.Height / verticaldividedCopys);

            // print middle calendarTitle
            if (calendarTitleStatus)
            {
                // The calendar list takes the left 300 of the title band and starts 25 below its
                // top, leaving that strip for the month and year caption that
                // DrawMonthViewCalendar prints at the page's top-left.
                Rectangle rectMonthViewHead = new Rectangle();
                rectMonthViewHead.X = rectCalendarTitle.X;
                rectMonthViewHead.Y = rectCalendarTitle.Y + headHeight;
                rectMonthViewHead.Width = smallMonthViewWidth;
                rectMonthViewHead.Height = rectCalendarTitle.Height - headHeight;
                // print View Head 

                DrawMonthViewHead(g, rectMonthViewHead);
            }
            // page
            this.DrawMonthViewPageNumber(g, count, rectCalendarView);

            // Draw month table
            DrawMonthViewTable(g, rectCalendarView, addWidth, addHeight, verticaldividedCopys);

            //Draw month wTitle
            DrawMonthViewWeekTitle(g, rectWeekTitle, addWidth, addHeight);

            // Draw month calendar
            // fill the Rectangle by calendar date
            GetMonthViewCalendarInfo(currDate, rectCalendarView, addWidth, addHeight);

            // Get event name in this month
            GetEvent();
          
            // Must follow GetMonthViewCalendarInfo and GetEvent, because it walks
            // calendarDictionary and sorts listEvent, which those calls fill; it gets rectAll
            // because it also prints the month caption at that rectangle's corner.
            DrawMonthViewCalendar(g, rectAll, currDate, addWidth, addHeight);


            // calender in right
            if (rectCalendarTitle.Width > miniWidth && smallMonthView)
            {
                // small month view
                Rectangle smallCalendarRect = new Rectangle(rectCalendarTitle.X + rectCalendarTitle.Width
                - presetCalendarWidth, rectCalendarTitle.Y, presetCalendarWidth, rectCalendarTitle.Height);
                // The three small calendars sit flush right in the title band, 380 wide and as
                // tall as the band; this path needs the band to be strictly wider than 680.
                DrawSmallCalendar(g, smallCalendarRect, month, year);
            }


            // Clearing is needed because GetMonthViewCalendarInfo skips keys already present;
            // without it a later call, for example with other page dimensions, would reuse this
            // call's day rectangles.
            calendarDictionary.Clear();  // calendar Rectangle 
        }

        #endregion

        #region preview month view

        /// <summary>
        /// Draw preview month view
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="landscape">vertical or horizon</param>
        /// <param name="count">Object Number to print.</param>
        /// <param name="paperWidth">preQueryPageInfoEventArgs.PageBounds.Width</param>
        /// <param name="paperHeight">preQueryPageInfoEventArgs.PageBounds.Height</param>
        /// <param name="margins"> your custom margins</param>
        public void DrawPreviewMonthView(Graphics g, bool landscape, int count, int paperWidth, int paperHeight,
            Margins margins)
        {
            // Same layout as DrawMonthView, but the page size comes in as plain numbers and is
            // used as given, with no orientation swap or printable-area lookup.
            Rectangle rectAll = new System.Drawing.Rectangle();
            Rectangle rectCalendarTitle = new System.Drawing.Rectangle();
            Rectangle rectWeekTitle = new System.Drawing.Rectangle();
            Rectangle rectCalendarView = new System.Drawing.Rectangle();

            DateTime currDate = new DateTime(year, month, 1);
            int headHeight = 25;  
            int bottomHeight = 10;  // printablearea.height - bottom = date bottom
            // default small month cal width, margins is nice!
            int smallMonthViewWidth = 300; 
            int presetCalendarWidth = 380;  
            int miniWidth = smallMonthViewWidth + presetCalendarWidth;  // mini visible widht& 
            

            rectAll.X = margins.Right;
            rectAll.Y = margins.Top;
            rectAll.Width = paperWidth - margins.Left - margins.Right;
            rectAll.Height = paperHeight - margins.Top - margins.Bottom;

            if (rectAll.Width < miniWidth)
            { smallMonthView = false; }

            if (smallMonthView)
            {
                rectCalendarTitle.X = rectAll.X;
                rectCalendarTitle.Y = rectAll.Y;
                rectCalendarTitle.Width = rectAll.Width;
                rectCalendarTitle.Height = 100;
            }
            else if (!smallMonthView && calendarTitleStatus)
            {
                rectCalendarTitle.X = rectAll.X;
                rectCalendarTitle.Y = rectAll.Y;
                rectCalendarTitle.Width = rectAll.Width;
                rectCalendarTitle.Height = 70;
            }
            else if (!calendarTitleStatus && !smallMonthView)
            {
                rectCalendarTitle.X = rectAll.X;
                rectCalendarTitle.Y = rectAll.Y;
                rectCalendarTitle.Width = rectAll.Width;
                rectCalendarTitle.Height = 50;    

            }
            rectWeekTitle.X = rectAll.X;
            rectWeekTitle.Y = rectAll.Y + rectCalendarTitle.Height;
            rectWeekTitle.Width = rectAll.Width;
            rectWeekTitle.Height = 20;

            rectCalendarView.X = rectAll.X;
            rectCalendarView.Y = rectAll.Y + rectCalendarTitle.Height + rectWeekTitle.Height;
            rectCalendarView.Width = rectAll.Width;
            rectCalendarView.Height = rectAll.Height - rectCalendarView.Y - bottomHeight;

            // calculate width and height of the rectangle of small calendar
            float addWidth = rectAll.Width / 7;
            float addHeight = 0;

            // get nums of rows
            int verticaldividedCopys = 0;

            verticaldividedCopys = (CalculateWeeksOfMonth(currDate)) - 1;


            addHeight = (rectCalendarView.Height / verticaldividedCopys);

            // print middle calendarTitle
            if (calendarTitleStatus)
            {

                Rectangle rectMonthViewHead = new Rectangle();

                rectMonthViewHead.X = rectCalendarTitle.X;
                rectMonthViewHead.Y = rectCalendarTitle.Y + headHeight;
                rectMonthViewHead.Width = smallMonthViewWidth;
                rectMonthViewHead.Height = rectCalendarTitle.Height - headHeight;

                // print View Head 

                DrawMonthViewHead(g, rectMonthViewHead);
            }

            // page 

            this.DrawMonthViewPageNumber(g, count, rectCalendarView);
            // Draw month table
            DrawMonthViewTable(g, rectCalendarView, addWidth, addHeight, verticaldividedCopys);

            //Draw month wTitle
            DrawMonthViewWeekTitle(g, rectWeekTitle, addWidth, addHeight);

            // Draw month calendar
            // fill the Rectangle by calendar date
            GetMonthViewCalendarInfo(currDate, rectCalendarView, addWidth, addHeight);

            // Get event name in this month
            this.GetEvent();

            // The same order applies as in the print path: the day rectangles and the occurrence
            // list must be filled before this call.
            DrawMonthViewCalendar(g, rectAll, currDate, addWidth, addHeight);



            // calender in right
            if (smallMonthView)
            {

                // small month view

                Rectangle smallCalendarRect = new Rectangle(rectCalendarTitle.X + rectCalendarTitle.Width
                - presetCalendarWidth, rectCalendarTitle.Y, presetCalendarWidth, rectCalendarTitle.Height);
                // Here the small calendars depend only on smallMonthView, so a usable width of
                // exactly 680 draws them in preview but not in DrawMonthView, which needs more
                // than 680.
                DrawSmallCalendar(g, smallCalendarRect, month, year);
            }

            calendarDictionary.Clear();  // calendar Rectangle 
        }

        #endregion


        /// <summary>
        /// Draws only the grid lines: a light-gray outer frame, six column dividers and one fewer
        /// row dividers than rows, then a gray line over the bottom edge. Each line is placed by
        /// stepping a start point by addWidth or addHeight from the grid's top-left, so the spacing
        /// matches the integer column and row sizes used for the day cells.
        /// </summary>
        public void DrawMonthViewTable(Graphics g, Rectangle rect, float addWidth, float addHeight,
            int verticaldividedCopys)
        {

            Pen pen = new Pen(Color.LightGray, 1);
            Rectangle rectCurrent = new System.Drawing.Rectangle();

            rectCurrent.X = rect.X;
            rectCurrent.Y = rect.Y;
            rectCurrent.Width = rect.Width;
            rectCurrent.Height = rect.Height;

            g.DrawRectangle(pen, rectCurrent);

            // Only the first point's X and Y act as running positions; the second point's starting
            // value is overwritten in each loop.
            PointF[] pointCurrent = {

                                    new Point(rect.X,rect.Y),
                                    new Point(rect.Width,rect.Height)
                                 };
            // draw vertical line for table
            for (int i = 0; i < 6; i++)  // vertical : 6 ,horizontal = 5
            {
                pointCurrent[0].Y = rectCurrent.Y;
                pointCurrent[1].Y = rectCurrent.Y + rectCurrent.Height;
                pointCurrent[0].X = pointCurrent[0].X + addWidth;
                pointCurrent[1].X = pointCurrent[0].X;

                g.DrawLine(pen, pointCurrent[0], pointCurrent[1]);
            }

            // draw horizontal line for table

            for (int i = 0; i < (verticaldividedCopys - 1); i++)
            {
                // The column loop left the first point's Y at the grid top, so the first row
                // divider lands addHeight below it; 5 rows give four dividers.
                pointCurrent[0].X = rectCurrent.X;
                pointCurrent[1].X = rectCurrent.X + rectCurrent.Width;
                pointCurrent[0].Y = pointCurrent[0].Y + addHeight;
                pointCurrent[1].Y = pointCurrent[0].Y;

                g.DrawLine(pen, pointCurrent[0], pointCurrent[1]);
            }

            g.DrawLine(Pens.Gray, rectCurrent.X, rectCurrent.Y + rectCurrent.Height, rectCurrent.X + rectCurrent.Width, rectCurrent.Y + rectCurrent.Height);
            // Only the pen created here is disposed; Pens.Gray is a shared system pen.
            pen.Dispose();

        }

        /// <summary>
        /// Uses full weekday names when "Wednesday" fits a column at 12 pt bold, and three-letter
        /// names otherwise, ordered by the first-day setting into weekDay. If "MON" is still wider
        /// than the column, the font drops to 8 pt and then to 6 pt, and no smaller size is tried.
        /// rect is a struct copy, so moving its X does not move the caller's rectangle.
        /// </summary>
        public void DrawMonthViewWeekTitle(Graphics g, Rectangle rect, float addWidth, float addHeight)
        {

            Font weekTfont = new Font("tahoma", 12, FontStyle.Bold, GraphicsUnit.Point);
            StringFormat centerFormat = new StringFormat();

            centerFormat.Alignment = StringAlignment.Center;
            centerFormat.LineAlignment = StringAlignment.Center;

            float t = g.MeasureString("Wednesday", weekTfont).Width;

            if (addWidth < t)
            {

                if (sundayIsTheFirstDayOfWeek)
                {
                    // smaller font
                    string[] sundayWeek = { "SUN", "MON", "TUE", "WED", "THU", "FRI", "SAT" };
                    weekDay = sundayWeek;

                }
                else
                {
                    string[] mondayWeek = { "MON", "TUE", "WED", "THU", "FRI", "SAT", "SUN" };
                    weekDay = mondayWeek;
                }

            }
            else
            {
                if (sundayIsTheFirstDayOfWeek)
                {

                    string[] sundayWeek = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
                    weekDay = sundayWeek;

                }
                else
                {
                    // regular font
                    string[] mondayWeek = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
                    weekDay = mondayWeek;
                }

            }

            // fit the font to the width of a day column

            if (addWidth < g.MeasureString("MON", weekTfont).Width)
            {
                // This check and the next measure with the current font, so a column too narrow
                // for 8 pt goes straight on to 6 pt.
                weekTfont = new Font("tahoma", 8, FontStyle.Bold, GraphicsUnit.Point);
            }
            if (addWidth < g.MeasureString("MON", weekTfont).Width)
            {
                weekTfont = new Font("tahoma", 6, FontStyle.Bold, GraphicsUnit.Point);
            }

            // weekTitle

            for (int i = 0; i <= 6; i++)
            {

                g.DrawString(weekDay[i], weekTfont, Brushes.Black, new Rectangle(rect.X,
                rect.Y, (int)addWidth, weekTfont.Height), centerFormat);
                // addWidth already holds a whole number from integer division, so the cast loses
                // nothing and each label stays over its grid column.
                rect.X = rect.X + (int)addWidth;


            }
        }

        /// <summary>
        /// For each day rectangle in calendarDictionary, prints the day number, then stacks that
        /// day's print entries downward in the cell until the vertical budget runs out. Entries
        /// that do not fit are counted and reported as "N events left" on the cell's last line.
        /// rect is used only to place the month and year caption at its top-left.
        /// </summary>
        public void DrawMonthViewCalendar(Graphics g, Rectangle rect, DateTime firstDay, float addWidth, float addHeight)
        {
            StringFormat roundLimit = new StringFormat();
            StringFormat rightFormat = new StringFormat();
            StringFormat topFormat = new StringFormat();
            StringFormat centerFormat = new StringFormat();

            centerFormat.LineAlignment = StringAlignment.Center;
            centerFormat.Alignment = StringAlignment.Center;
            centerFormat.FormatFlags = StringFormatFlags.NoWrap;
            centerFormat.Trimming = StringTrimming.EllipsisCharacter;


            rightFormat.Trimming = StringTrimming.EllipsisCharacter;
            rightFormat.Alignment = StringAlignment.Near;
            rightFormat.LineAlignment = StringAlignment.Near;

            // draw year_month 
            Font monthQdDataFont, eveCalFont, roundHeadFont;


            Font CalendarViewFont = new Font("Arial", 15, FontStyle.Bold);
            // The caption box is fixed at 200 wide; rightFormat aligns near and trims with an
            // ellipsis, so a longer caption is cut off with "…".
            g.DrawString(monthString[month - 1] + " " + firstDay.Year.ToString(), CalendarViewFont, Brushes.Black,
                        new Rectangle(rect.X, rect.Y, 200, CalendarViewFont.Height), rightFormat);

            // calendar view
            monthQdDataFont = new Font("Tahoma", 8.0f);
            eveCalFont = new Font("Tahoma", 8.0f);
            roundHeadFont = new Font("Tahoma", 8.0f);


            Brush grayBrush = Brushes.Gray;
            Brush colorBrush = Brushes.Black;

            // The width of two digits is held back from each event line's width so event text
            // stops short of the day number area at the cell's top-right.
            int widthM = (int)g.MeasureString("55", monthQdDataFont).Width;

            foreach (KeyValuePair<string, Rectangle> kvMonthViewCalendar in calendarDictionary)
            {

                // day of the month.
                if (!kvMonthViewCalendar.Key.StartsWith("week"))
                {
                    g.DrawString(kvMonthViewCalendar.Key, monthQdDataFont, grayBrush, kvMonthViewCalendar.Value, roundLimit);
                }



                //  60,50 = default cell size
                float cellX, cellY;
                // The stored rectangle starts 15 units left of the column's right edge, so
                // subtracting addWidth and adding 15 gives the cell's left edge: a column at 50
                // with addWidth 142 is stored at 177 and gives cellX 50.
                Rectangle RectCell = kvMonthViewCalendar.Value;
                cellX = RectCell.X - addWidth + 15;
                cellY = kvMonthViewCalendar.Value.Y;
                int countPerCalendarCell = 0;
                int heightDaysAdd = 0;
                int showNum = 0;
                // Vertical budget for events: the row height less one line of the date font; an
                // entry is drawn only while the running total stays below it.
                int maxPost = (int)(addHeight - monthQdDataFont.Height);

                // The remainder notice takes the last line of the cell, one eveCalFont line high
                // and a full column wide.
                Rectangle showNumLeftRect = new Rectangle((int)cellX,
                            (int)(cellY + addHeight - eveCalFont.Height), (int)addWidth, eveCalFont.Height);
                Rectangle allDayRect = new Rectangle();

                // 重排日程表事件列表
                listEvent.Sort();
                // The list is sorted and turned into print entries again for every day cell; only
                // entries whose StartDay text equals the cell's key are used below, so each cell
                // draws just its own day.
                List<CalendarEventPrint> printEvents = CalendarEventPrint.GetPrintEvent(listEvent, year, month, this.GetDaysOfMonth(month, year));

                foreach (CalendarEventPrint calendarEventPrint in printEvents)
                {

                    if (kvMonthViewCalendar.Key == calendarEventPrint.StartDay.ToString())
                    {
                        countPerCalendarCell++;

                        if (colorSetStatus) { colorBrush = Brushes.Black; }
                        else
                        {

                            colorBrush = new SolidBrush(calendarEventPrint.EventColor);
                        }
                        string calendarEventString;

                        // Label text: all-day entries show only a space and the summary, later
                        // days of a multi-day entry show "..." before it, and all others show the
                        // start time in short time format.
                        if (calendarEventPrint.IsAllDay)
                        {
                            calendarEventString = string.Empty;
                        }
                        else if (calendarEventPrint.IsMulti && !calendarEventPrint.IsMulFirst)
                        {

                            // mulit-day event after days ...
                            calendarEventString = "...";

                        }
                        else
                        {

                            // regular   

                            calendarEventString = calendarEventPrint.EventTime.ToShortTimeString();

                        }


                        calendarEventString += " ";

                        calendarEventString += calendarEventPrint.Summary;

                        //-----------------------------------------------
                        // measure text's size.
                        SizeF size = g.MeasureString(calendarEventString, monthQdDataFont);
                        int width = (int)size.Width;
                        // hight
                        int height = (int)g.MeasureString(calendarEventString, monthQdDataFont).Height;

                        //---------------------------------------------
                        // small cells use a smaller font

                        if (addWidth < 80 && addHeight < 100)
                        {
                            // When both the column is under 80 wide and the row under 100 high,
                            // the font becomes 5 pt and each entry takes one line. The new font
                            // replaces monthQdDataFont for the rest of the call, so later day
                            // numbers and the remainder notice also use 5 pt, while width and
                            // height above were measured with the previous font.
                            rightFormat.FormatFlags = StringFormatFlags.NoWrap;
                            // Of the two assignments the last one stands, so the format carries
                            // LineLimit, which lays out only whole lines inside the target
                            // rectangle.
                            rightFormat.FormatFlags = StringFormatFlags.LineLimit;

                            monthQdDataFont = new Font("Tahoma", 5.0f);
                            heightDaysAdd = monthQdDataFont.Height;  // default height
                            eveCalFont = monthQdDataFont;
                        }

                        else if (calendarEventPrint.IsAllDay)
                        {
                            heightDaysAdd = monthQdDataFont.Height;  // default height
                        }
                        else if (width < addWidth - widthM) // regular width,--width of arrow.
                        {
                            heightDaysAdd = monthQdDataFont.Height;
                        }
                        else
                        {
                            // Wrapped height is estimated from the width ratio plus one extra font
                            // line: text 200 wide in a 142 column with 13-high lines gives
                            // 200/142*13 ≈ 18, plus 13 is 31, and the cap then cuts it to 27,
                            // which is two lines plus one unit.
                            rightFormat.FormatFlags = StringFormatFlags.NoWrap;

                            rightFormat.FormatFlags = StringFormatFlags.LineLimit;
                            // calculate height of row; and add default height(image)
                            heightDaysAdd = (int)((width / addWidth) * height) + monthQdDataFont.Height;

                            // max: two lines, plus 1 pixel
                            if (heightDaysAdd >= (monthQdDataFont.Height * 2)) { heightDaysAdd = monthQdDataFont.Height * 2 + 1; }

                        }

                        int eventShowWidth = (int)addWidth - widthM;
                        // Each entry box starts at the running offset showNum below the cell top,
                        // moved 5 down and one unit taller than its height. showNum grows before
                        // the fit test, so an entry is drawn only if the total including it stays
                        // under maxPost. Once the total passes maxPost it never shrinks, so every
                        // later entry for that cell is skipped and counted.
                        Rectangle eventRect = new Rectangle((int)cellX, (int)cellY + showNum, eventShowWidth, heightDaysAdd + 1);
                        eventRect.Offset(0, 5);
                        showNum += heightDaysAdd;
                        // stay inside the cell
                        if (showNum < maxPost)
                        {  // calendar cell current width & height 

                            // Draw Block at row before day
                            if (calendarEventPrint.IsAllDay)
                            {
                                // An all-day entry becomes a filled pill: the body is inset 5 on
                                // each side, a full ellipse 10 wide covers each end, and the label
                                // is centered over it in white.
                                allDayRect.X = eventRect.X + 5;
                                allDayRect.Y = eventRect.Y;
                                allDayRect.Width = eventRect.Width - 10;
                                allDayRect.Height = eventRect.Height - 2;

                                g.FillRegion(colorBrush, new Region(allDayRect));
                                g.FillPie(colorBrush, eventRect.X, eventRect.Y, 10, allDayRect.Height, 0, 360);
                                g.FillPie(colorBrush, eventRect.X + allDayRect.Width, eventRect.Y, 10, allDayRect.Height, 0, 360);

                                g.DrawString(calendarEventString, monthQdDataFont, Brushes.White, allDayRect, centerFormat);
                            }
                            else
                            {

                                g.DrawRectangle(Pens.Transparent, eventRect);

                                // A timed entry gets a coloured bar 8 wide in the middle third of
                                // its first line, and the text moves 8 right to follow it.
                                g.FillRectangle(colorBrush, eventRect.X, eventRect.Y + monthQdDataFont.Height / 3, 8, monthQdDataFont.Height / 3);
                                eventRect.X += 8;

                                g.DrawString(calendarEventString, monthQdDataFont, Brushes.Black, eventRect, rightFormat);
                            }


                            // 显示之后，计数器减一，去除剩下的事件
                            countPerCalendarCell--;

                        }

                        // The entry's own colour brush is released; the shared black one stays.
                        if (!colorSetStatus) { colorBrush.Dispose(); }
                    }
                }


                // Shown only when at least one entry for this day did not fit; it uses eveCalFont,
                // which is 5 pt once the small-cell branch has run.
                if (countPerCalendarCell > 0)
                {
                    g.DrawRectangle(Pens.Transparent, showNumLeftRect);
                    g.DrawString(countPerCalendarCell.ToString() + " events left", eveCalFont, Brushes.Black, showNumLeftRect, topFormat);
                }
            }

        }


        /// <summary>
        /// add struct calendarDictionary + Rectangle = weekcell in the date #
        /// </summary>
        /// <param name="firstDay">month and date</param>
        /// <param name="rect">rectangle area</param>
        /// <param name="addWidth">week width at an horizontal table</param>
        /// <param name="addHeight">week height vertical table </param>
        /// <returns> calendar struct</returns>
        public Dictionary<string, Rectangle> GetMonthViewCalendarInfo(DateTime firstDay, Rectangle rect, float addWidth, float addHeight)
        {

            // firstWeekday is the column of day 1. With Sunday first it is DayOfWeek as is; with
            // Monday first, adding 6 modulo 7 maps Monday to 0 and Sunday to 6, so a Wednesday
            // gives 3 or 2.
            int firstWeekday;
            if (sundayIsTheFirstDayOfWeek)
            {
                // get week of current day  0[sunday] - 6
                firstWeekday = (Convert.ToInt32(firstDay.DayOfWeek));

            }
            else
            {
                // monday first: 0[monday] - 6
                firstWeekday = ((Convert.ToInt32(firstDay.DayOfWeek) + 6) % 7);
            }
            // t is the next day number to place; it stays 0 until the scan reaches day 1's column
            // in the first row, then counts up one per cell while it is at most monthDays.
            int t = 0;

            int current = firstDay.Day;

            int monthDays = GetDaysOfMonth(firstDay.Month, firstDay.Year);  // day of this month

            // draw calendar in the rectangle area, vertical until page's bottom, 

            float calendarX = rect.X + addWidth - 15;
            float currentCal = rect.Y;

            // 调整日历显示位置，滚动日期格--------------------------------------
            for (int i = 0; i < 7; i++)
            {
                // print each calender by rows and cols
                for (int j = 0; j < 7; j++)
                {
                    // current one cell first of the month
                    if (firstWeekday == j && t == 0)
                        t = 1;

                    // add Id week rectangle in Here!
                    if (t > 0 && t <= monthDays)
                    {
                        // The key is the day number as a string. Its rectangle is a fixed 60 by 50
                        // box, starting 15 left of the column's right edge at the row top, so the
                        // number prints near the cell's top-right. DrawMonthViewCalendar depends
                        // on that 15 offset to find the cell's left edge.
                        if (!calendarDictionary.ContainsKey(t.ToString()))
                        {
                            // add Id week rectangle in Here!
                            calendarDictionary.Add(t.ToString(), new Rectangle((int)calendarX, (int)currentCal,
                                // default weekWidth & weekheight
                                60, 50));
                        }

                        t++;
                    }

                    calendarX += addWidth;
                }
                // Stops after the row that holds the last day, so the rows walked equal
                // CalculateWeeksOfMonth minus one; the check uses the month and year fields, which
                // match firstDay in every call made here.
                if (t > GetDaysOfMonth(month, year))
                { break; }
                currentCal += addHeight;
                calendarX = rect.X + addWidth - 15;

            }
            //----------------------------------------------------------------------

            return calendarDictionary;

        }


        /// <summary>
        /// get week number by year; month and day
        /// </summary>
        /// <param name="year"> year </param>
        /// <param name="month"> month </param>
        /// <param name="day"> day </param>
        /// <returns> week number.</returns>
        public int GetWeekNumberOfCurrDate(int year, int month, int day)
        {
            // Builds a week index from the day of the year. The weekday of the year's first day
            // sets a base: 0 when it is Thursday, Friday or Saturday, and 1 otherwise. The days of
            // the first partial week are subtracted before dividing by 7. Example: a first day on
            // Wednesday gives firstWeekLength 4 and base 1; month 3, day 10 of a non-leap year is
            // day 69, (69 - 4) / 7 is 9, so the result is 10.
            int weeknumber;

            int monthTmp = 0;

            int tmpYear = year;

            DateTime jan1Date = new DateTime(tmpYear, 1, 1);

            DateTime dec31Date = new DateTime(tmpYear, 12, 31);

            int totalDays = Convert.ToInt32(dec31Date.DayOfYear);

            int firstWeekday = (Convert.ToInt32(jan1Date.DayOfWeek));

            // Sunday (0) is mapped to 6, so a year starting on Sunday has a first partial week of
            // 1 day, and one starting on Monday has 6.
            if (firstWeekday <= 0)
            {
                firstWeekday = 6;
            }

            int firstWeekLength = 7 - firstWeekday;

            if ((int)jan1Date.DayOfWeek >= 4)
            {
                // calc current week: if is Thu. front +1 week,
                weeknumber = 0;
            }
            else
            { // less than Thu. front 0 week,special calc;
                weeknumber = 1;
            }

            for (int i = 1; i < month; i++)
            {
                monthTmp += GetDaysOfMonth(i, tmpYear);
            }

            monthTmp = monthTmp + day;

            monthTmp = monthTmp - firstWeekLength;

            // Integer division truncates toward zero, so a day inside the first partial week gives
            // a zero or negative numerator and adds nothing to the base.
            weeknumber = weeknumber + (monthTmp / 7);

            return weeknumber;

        }


        /// <summary>
        /// according year's leap months : feb - 28; else 29.
        /// </summary>
        /// <param name="month">current month</param>
        /// <param name="year">current year</param>
        /// <returns> nums of day </returns>
        public int GetDaysOfMonth(int month, int year)
        {
            // convert of leap year
            if (month == 2)
            {
                // Gregorian leap rule: divisible by 4, but century years only when divisible by
                // 400, so 1900 gives 28 and 2000 gives 29.
                if (year % 4 != 0 || (year % 100 == 0 && year % 400 != 0))
                    return 28;
                else
                    return 29;
            }
            else
            {
                // month must be 1 to 12; any other value than 2 outside that range indexes past
                // daysInMonth and throws IndexOutOfRangeException.
                return daysInMonth[month - 1];
            }

        }


        /// <summary>
        /// Draw preview and print month view page number
        /// </summary>
        /// <param name="g">Graphic</param>
        ///  <param name="count">pageNumber</param>
        ///  <param name="rect">rectcalendarview</param>
        public void DrawMonthViewPageNumber(Graphics g, int count, Rectangle rect)
        {
            // default color
            if (colorSetStatus)
            {
                brush = Brushes.DarkGray;
            }

            Font numberFont = new System.Drawing.Font("Tahoma", 12);
            float pageX, pageY, width;


            // get the page width and height, thus, it can help us get the pageX,pageY
            width = g.MeasureString("Page " + count, numberFont).Width;



            float height = g.MeasureString("Page " + count, numberFont).Height;

            // get the position of 'Page'
            pageX = rect.X + rect.Width - width;
            // The label's right edge lines up with the grid's right edge, and its top sits on the
            // grid's bottom line, in the band left below the grid.
            pageY = rect.Y + rect.Height;

            // print 'Page' at position(pageX,pageY)
            g.DrawString("Page " + count, new System.Drawing.Font("Tahoma", 12), Brushes.Black, new System.Drawing.PointF(pageX, pageY));

        }

        #region Title

        /// <summary>
        /// Italic Tahoma at the given point size; each call creates a new Font.
        /// </summary>
        private Font GetFont(int i)
        {
            return new Font("tahoma", i, FontStyle.Italic, GraphicsUnit.Point);

        }


        /// <summary>
        /// get all event in current date 
        /// </summary>
        /// <returns>List<Ocurrence></returns>
        public List<Occurrence> GetEvent()
        {

            // Cleared first so that drawing the page again does not append the same occurrences
            // twice; the filled list is also returned to the caller.
            this.listEvent.Clear();
            iCalendar aEvent = new iCalendar();
            DateTime firstDay = new DateTime(year, month, 1, 0, 0, 0);
            // Add the maximum duration to the starting date (just in case an event spans multiple days,
            // and the start date must be modified properly as a result).

            // — Finding  the first day to look from for events;
            // — Finding the last day to look for events;
            // — Getting the occurrences for the given duration

            firstDay -= GetMaxDuration();


            // The window ends at the last second of the month's last day, so events starting that
            // day are included.
            DateTime endDay = new DateTime(year, month, GetDaysOfMonth(month, year), 23, 59, 59);


            // Only entries flagged IsActive contribute; their occurrences are appended in category
            // and item order, and DrawMonthViewCalendar sorts them later.
            foreach (CalendarCategory cat in this.objCalendarsForGetEvents.ListCategory)
            {
                foreach (CalendarInfo calInfo in cat.ListItem)
                {
                    if (calInfo.IsActive)
                    {
                        this.listEvent.AddRange(calInfo.CalObject.GetOccurrences(firstDay, endDay));
                    }
                }
            }
            return this.listEvent;


        }

        /// <summary>
        /// Returns the longest event Duration over every iCalendar in CalendarCollection, or zero
        /// when the collection is null. It does not check the IsActive flag that GetEvent uses, so
        /// a long event in an inactive calendar still widens the look-back window.
        /// </summary>
        private TimeSpan GetMaxDuration()
        {
            TimeSpan timeSpanRtn = new TimeSpan();
            if (this.objCalendarsForGetEvents.CalendarCollection == null)
            {
                return timeSpanRtn;
            }
            // Find the maximum duration in the iCalendar file.
            foreach (iCalendar currentiCal in this.objCalendarsForGetEvents.CalendarCollection)
            {
                foreach (Event currentEvent in currentiCal.Events)
                {
                    if (timeSpanRtn < currentEvent.Duration.Value)
                    {
                        timeSpanRtn = currentEvent.Duration.Value;
                    }

                }
            }

            return timeSpanRtn;
        }


        /// <summary>
        /// substring of a string
        /// </summary>
        private string SubOfString(string s, int start)
        {
            // A plain Substring call; a start past the string's length throws
            // ArgumentOutOfRangeException.
            return s.Substring(start);
        }

        /// <summary>
        /// Lists the active calendars as a colour swatch and name in 6 pt text, filling columns
        /// downward. Each column is as wide as the given rectangle, and there are at most three,
        /// side by side. Names that do not fit are counted and reported as "N Calendars Left" on
        /// the area's last line.
        /// </summary>
        private void DrawMonthViewHead(Graphics g, Rectangle rectCalendarTitle)
        {
            StringFormat top = new StringFormat();
            Font DateFont = GetFont(15);
            g.DrawRectangle(Pens.Transparent, rectCalendarTitle);



            Font dateCalendarTitleFont = new Font("Tahoma", 6);
            int topPoi, bottomPoi;
            topPoi = rectCalendarTitle.Y;
            bottomPoi = rectCalendarTitle.Y + rectCalendarTitle.Height;
            float pW = rectCalendarTitle.Width;
            float pH = dateCalendarTitleFont.Height;
            float pHBottom = rectCalendarTitle.Height;
            float heiH = dateCalendarTitleFont.Height;
            // pCount rises for every active calendar and falls for each one drawn, so it ends as
            // the number not shown; pAddRow counts moves to a new column and stops at 2.
            int pCount = 0, pAddRow = 0;
            float heightRec = 0;
            float addPw = 0;

            Rectangle p = new Rectangle();

            foreach (CalendarCategory WCat in this.objCalendarsForGetEvents.ListCategory)
            {

                foreach (CalendarInfo calInfo in WCat.ListItem)
                {

                    if (calInfo.IsActive)
                    {
                        if (colorSetStatus) { brush = Brushes.Black; }
                        else
                        {

                            Color brushColor = calInfo.Color;
                            brush = new SolidBrush(brushColor);
                        }
                        pCount += 1;

                        string strTitle = calInfo.Name;
                        float strWidth = g.MeasureString(strTitle, dateCalendarTitleFont).Width;
                        float strHeight = g.MeasureString(strTitle, dateCalendarTitleFont).Height;

                        // A name wider than the column gets (width / column + 1) lines: 450 wide
                        // in a 300 column with 10-high lines gives 25.
                        if (strWidth < (pW - 8))
                        {
                            pH = heiH;
                        }
                        else
                        {
                            // calc row
                            pH = ((strWidth / pW) + 1) * heiH;

                        }

                        //------------------------
                        // calc point

                        p.X = (int)(rectCalendarTitle.X + addPw);
                        p.Y = (int)(rectCalendarTitle.Y + heightRec);
                        p.Width = (int)(pW - 8);
                        p.Height = (int)(pH);
                        // heightRec is the running bottom of the current column; it moves before
                        // the overflow test so the test sees where this name would end.
                        heightRec = heightRec + pH;

                        // current hor <= calendar page( with wooCat's height) 
                        if (heightRec > pHBottom && pAddRow < 2)
                        {
                            // Overflow goes to the next column: X moves right by one column width,
                            // the name goes to the top, and the column height restarts with this
                            // name. With a 75-high area and 10-high lines, the eighth name reaches
                            // 80 and opens the second column.
                            p.X = (int)(p.X + pW);
                            addPw = addPw + pW;
                            p.Y = (int)(rectCalendarTitle.Y);
                            heightRec = pH;
                            pAddRow = pAddRow + 1;
                        }

                        // draw color<=2row

                        // calc last line heights,but only 2 row only. rows=2 . pAddRow = 2
                        if (heightRec <= pHBottom && pAddRow < 2)
                        {
                            // In the first two columns, any name that ends within the area is
                            // drawn.
                            pCount = pCount - 1;
                            g.DrawRectangle(Pens.Transparent, p);
                            g.FillRectangle(brush, p.X, p.Y + dateCalendarTitleFont.Height / 3, 8, dateCalendarTitleFont.Height / 3);
                            p.X += 8;
                            g.DrawString(calInfo.Name, dateCalendarTitleFont, Brushes.Black, p);
                        }

                        // third column, leave room for the remaining count
                        if (heightRec < pHBottom - pH && pAddRow == 2)
                        {
                            // In the third column a name is drawn only if one more line still fits
                            // below it, keeping the last line free for the remainder notice.
                            pCount = pCount - 1;
                            g.DrawRectangle(Pens.Transparent, p);
                            g.FillRectangle(brush, p.X, p.Y + dateCalendarTitleFont.Height / 3, 8, dateCalendarTitleFont.Height / 3);
                            p.X += 8;
                            g.DrawString(calInfo.Name, dateCalendarTitleFont, Brushes.Black, p);

                        }

                        // third column full
                        if (pAddRow == 2 && heightRec > pHBottom - pH)
                        {
                            // Once the third column is full, both values are zeroed; from then on
                            // none of the drawing tests can pass, so every later active calendar
                            // only adds to pCount.
                            heightRec = 0;
                            pHBottom = 0;
                        }

                    }
                }
            }

            if (pCount > 0)
            {
                // The notice goes on the area's last line at the X of the last name laid out,
                // which is already moved past its swatch if that name was drawn.
                p.Y = rectCalendarTitle.Y + rectCalendarTitle.Height - dateCalendarTitleFont.Height;
                g.DrawRectangle(Pens.Transparent, p);
                g.DrawString(pCount.ToString() + " Calendars Left", dateCalendarTitleFont, Brushes.Black, p.X, p.Y, top);

            }

        }
        #endregion

        #region  draw smallcalendar --right

        /// <summary>
        /// Draw calendar view in the right of the view
        /// </summary>
        /// <param name="g">Graphics object</param>
        /// <param name="rect">rect around</param>
        /// <param name="monthCurrent">month </param>
        /// <param name="yearCurrent">year </param>
        private void DrawSmallCalendar(Graphics g, Rectangle rect, int monthCurrent, int yearCurrent)
        {

            // Draws three small months side by side in equal thirds of rect: the month before the
            // printed one, the printed month and the next one. For each, it prints a centered
            // caption, clears and refills smallCalendarDictionary, and draws the rounded row bars.
            // It then prints the weekday letters and day numbers over the bars.
            StringFormat top = new StringFormat();

            Font sMonthFont = new Font("Tahoma", 8, FontStyle.Bold);

            Pen red = new Pen(Color.Red);
            Rectangle rectSmMonth = new Rectangle();
            Rectangle rectSmCalVi = new Rectangle();

            int monthSml, yearSml;
            // January steps back to December of the previous year; the increment at the end of the
            // loop wraps December to January of the next year, so a printed January shows
            // December, January and February.
            if (monthCurrent == 1)
            {
                monthSml = 12;
                yearSml = yearCurrent - 1;
            }
            else
            {
                monthSml = monthCurrent - 1;
                yearSml = yearCurrent;
            }

            // the width of the small calendar area :rect 
            float xadd = rect.Width / 3;

            // i runs from 2 down to 0, so (2 - i) gives columns 0, 1, 2 from left to right; a
            // 380-wide area gives xadd 126 by integer division.
            for (int i = 2; i >= 0; i--)
            {

                // calendar x, y point
                rectSmMonth.X = (int)(rect.X + (2 - i) * xadd);
                rectSmMonth.Y = rect.Y;

                // current position: x+width,y+height

                float smMonthWidth = g.MeasureString(monthString[monthSml - 1] + " " + yearSml.ToString(), sMonthFont).Width;
                // Offset that centers the caption; a caption wider than the column makes it
                // negative and shifts the text left.
                float even = (xadd - smMonthWidth) / 2;


                g.DrawString(monthString[monthSml - 1] + " " + yearSml.ToString(), sMonthFont, Brushes.Black, rectSmMonth.X + even, rectSmMonth.Y, top);

                // calendar area
                rectSmCalVi.X = rectSmMonth.X;
                rectSmCalVi.Y = rectSmMonth.Y + sMonthFont.Height;
                rectSmCalVi.Width = (int)xadd;
                rectSmCalVi.Height = (rect.Height - sMonthFont.Height);

                // calc 

                float xadd1 = rectSmCalVi.Width / 7;
                // Rows are always seven equal parts of the area, one for the weekday letters and
                // six for weeks, whatever the month needs; vnum is then reused for the week count
                // that decides how many bars to draw.
                float yadd1 = 0;
                int vnum = 7;
                yadd1 = rectSmCalVi.Height / vnum;

                // get calendar info

                DateTime firstDay = new DateTime(yearSml, monthSml, 1);
                vnum = CalculateWeeksOfMonth(firstDay);

                // Cleared for each small month because GetMonthViewSmallCalendarInfo keeps keys
                // already present, and all three months use the same day-number keys.
                smallCalendarDictionary.Clear();

                this.GetMonthViewSmallCalendarInfo(firstDay, rectSmCalVi, xadd1, yadd1);

                PointF pointCurrent = new PointF();
                pointCurrent.X = rectSmCalVi.X + 2;
                pointCurrent.Y = rectSmCalVi.Y + yadd1;


                // One bar per week row, starting a row below the area top to skip the letter row.
                // DrawRoundRectFrame gets monthSml before it advances, so the highlight test
                // checks this small month itself.
                for (int j = 0; j < (vnum - 1); ++j)
                {
                    DrawRoundRectFrame(g, pointCurrent, xadd1 - 20, yadd1, xadd, monthSml);
                    pointCurrent.Y += yadd1;
                }


                if (monthSml == 12)
                {
                    monthSml = 1;
                    ++yearSml;
                }
                else
                {
                    ++monthSml;
                }

                // Drawn after the bars so the numbers appear over them; firstDay was set before
                // monthSml advanced, so it still refers to this small month.
                DrawMonthViewSmallCalendar(g, rectSmCalVi, firstDay, xadd1, yadd1);

            }
        }

        /// <summary>
        /// Draw the small calendar month view 
        /// </summary>
        /// <param name="g">graphics object</param> 
        /// <param name="rect">current calendar area</param>
        /// <param name="firstDay">the first day of current month</param>
        /// <param name="addWidth"> width of rect width/7</param>
        /// <param name="addHeight"> height of rect height/number of rows</param>
        public void DrawMonthViewSmallCalendar(Graphics g, Rectangle rect, DateTime firstDay, float addWidth, float addHeight)
        {

            // Prints the weekday letters in the first row, overwriting weekDay, and each day
            // number right-aligned in its cell from smallCalendarDictionary, which must already
            // hold firstDay's month.
            StringFormat top = new StringFormat();
            StringFormat topFormat = new StringFormat();
            StringFormat rightFormat = new StringFormat();
            rightFormat.Alignment = StringAlignment.Center;
            topFormat.Alignment = StringAlignment.Far;


            Font monthQdFont = new Font("Tahoma", 6);
            Font calendarViewFont = new Font("Tahoma", 8);

            // calendar view
            Brush colorBrush;
            // Numbers of the printed month are white over the dark bars from DrawRoundRectFrame,
            // and those of the neighbouring months are black over light bars.
            if (firstDay.Month == month)
                colorBrush = Brushes.White;
            else
                colorBrush = Brushes.Black;


            // get week header
            if (sundayIsTheFirstDayOfWeek)
            {
                string[] weekTitle = { "S", "M", "T", "W", "T", "F", "S" };

                weekDay = weekTitle;
            }
            else
            {
                string[] weekTitle = { "M", "T", "W", "T", "F", "S", "S" };
                weekDay = weekTitle;
            }

            // Each letter is centered in a box one column wide; the boxes start a quarter column
            // right of the area's left edge and rest on the bottom of the first row.
            Rectangle roundedRect = new Rectangle((int)(rect.X + addWidth / 4), (int)(rect.Y + addHeight - calendarViewFont.Height), (int)addWidth, calendarViewFont.Height);
            // week title
            for (int i = 0; i <= 6; i++)
            {
                g.DrawString(weekDay[i], calendarViewFont, Brushes.Black, roundedRect, rightFormat);
                roundedRect.X = roundedRect.X + (int)addWidth;
            }


            foreach (KeyValuePair<string, Rectangle> kvSMonthViewCa in smallCalendarDictionary)
            {

                // day in month
                if (!kvSMonthViewCa.Key.StartsWith("week"))
                {
                    g.DrawString(kvSMonthViewCa.Key, monthQdFont, colorBrush, kvSMonthViewCa.Value, topFormat);

                }

            }
        }

        /// <summary>
        /// get position of date -small calendar
        /// </summary>
        /// <param name="firstDay">month and date</param>
        /// <param name="rect">rectangle area</param>
        /// <param name="addWidth">width of week(add By horizontal) </param>
        /// <param name="addHeight">height of week(by vertical)</param>
        /// <returns> return struct calendarDictionary's smallCalendar</returns>
        public Dictionary<string, Rectangle> GetMonthViewSmallCalendarInfo(DateTime firstDay, Rectangle rect, float addWidth, float addHeight)
        {
            // Uses the same column rule as GetMonthViewCalendarInfo, but each rectangle covers the
            // whole cell, and placement starts one row down at rect.Y + addHeight because the
            // first row holds the weekday letters.
            int first;
            if (sundayIsTheFirstDayOfWeek)
            {
                // get week of current day  0[sunday] - 6
                first = (Convert.ToInt32(firstDay.DayOfWeek));
            }
            else
            {
                // user setting Monday...,we convert day of week - 1 to represent day_of_mon = 0 
                first = ((Convert.ToInt32(firstDay.DayOfWeek) + 6) % 7);
                // "% 7" not in begin. because it's monday = 0, "+6" = last.id else "- 1".
            }

            int t = 0;

            int current = firstDay.Day;

            int monthDays = GetDaysOfMonth(firstDay.Month, firstDay.Year);  // day of this month

            // print each calender

            float calendarX = rect.X;
            float currentCal = rect.Y + addHeight;

            Rectangle smallCellValue = new Rectangle();
            smallCellValue.X = (int)calendarX;
            smallCellValue.Y = (int)currentCal;
            smallCellValue.Width = (int)addWidth;
            smallCellValue.Height = (int)addHeight;

            for (int i = 0; i < 7; i++)
            {
                // print each calender by rows and cols  calendars height for default!...
                for (int j = 0; j < 7; j++)
                {
                    if (first == j && t == 0)
                        t = 1;

                    if (t > 0 && t <= monthDays)  // add Id week rectangle in Here!
                    {
                        if (!smallCalendarDictionary.ContainsKey(t.ToString()))
                        {
                            // Rectangle is a struct, so each Add stores a copy, and later moves of
                            // smallCellValue leave stored entries unchanged.
                            smallCalendarDictionary.Add(t.ToString(), smallCellValue);
                        }

                        t++;
                    }

                    smallCellValue.X += (int)addWidth;
                }
                // The check pairs firstDay.Month with the year field; the year matters only for
                // February, whose neighbours January and March share its year, so the limit equals
                // monthDays for all three months drawn.
                if (t > GetDaysOfMonth(firstDay.Month, year))
                { break; }
                smallCellValue.Y += (int)addHeight;
                smallCellValue.X = (int)calendarX;

            }
            //--------------------
            return smallCalendarDictionary;
        }



        /// <summary>
        /// fit any width and height month table
        /// </summary>
        /// <param name="g">graphics for display and print</param>
        /// <param name="pointCurrent">pointCurrent</param>
        /// <param name="addWidth">date width</param>
        /// <param name="addHeight">date height</param>
        /// <param name="widthCurrent">widthCurrent of current small calendar</param>
        /// <param name="monthTemp">temp of month ,prepare current month greater than others</param>
        public void DrawRoundRectFrame(Graphics g, PointF pointCurrent, float addWidth, float addHeight, float widthCurrent, int monthTemp)
        {

            // Bars are dark gray for the printed month and light gray for its neighbours, to match
            // the white and black day numbers drawn over them.
            Brush roundBrush;
            if (monthTemp == this.month)
            {
                roundBrush = Brushes.DimGray;
            }
            else
            {
                roundBrush = Brushes.LightGray;
            }



            // The bar is 80% of a row high and starts an eighth of that below the row top;
            // roundWidth equals the bar height, so each cap is half of an ellipse that is as wide
            // as the bar is tall. A row of 10 gives a bar 8 high, offset 1, and in a 126-wide
            // column a body 118 long.
            float roundEven = (addHeight * 8 / 10);

            float roundWidth = roundEven;

            float roundLength = widthCurrent - roundWidth;

            PointF pointCurrent1 = pointCurrent;
            PointF pointCurrent2 = new PointF();


            pointCurrent1.X = pointCurrent.X + roundWidth * 2 / 3;

            pointCurrent1.Y = pointCurrent.Y + roundEven / 8;
            pointCurrent2.X = pointCurrent1.X + roundLength - roundWidth / 3 * 2;
            pointCurrent2.Y = pointCurrent1.Y;


            g.FillRectangle(roundBrush, pointCurrent1.X, pointCurrent1.Y, roundLength, roundEven);


            // The left cap covers angles 90 to 270 and starts a third of roundWidth right of the
            // point, a third before the body begins. The right cap covers 270 to 90 and starts two
            // thirds of roundWidth before the body's end, so it reaches a third beyond it.
            g.FillPie(roundBrush, pointCurrent.X + roundWidth / 3, pointCurrent1.Y, roundWidth, roundEven, 90, 180);
            g.FillPie(roundBrush, pointCurrent2.X, pointCurrent2.Y, roundWidth, roundEven, 270, 180);



        }
        #endregion


        #region the first day of the month and get calendar nums.

        /// <summary>
        /// caculate how many week does the month have
        /// </summary>
        /// <param name="firstDayOfTheMonth">Date Time of the current month,
        /// manage situation(Example: it shoulde be 5 rows in Sept 2010)</param>
        /// <returns>actually month view deploys</returns>

        private int CalculateWeeksOfMonth(DateTime firstDayOfTheMonth)
        {

            // Returns the number of week rows a month needs plus one, and callers subtract one.
            // With Sunday first: 5 for a 28-day month starting Sunday, 7 for a month starting
            // Saturday with at least 30 days or Friday with 31, and 6 otherwise. With Monday first
            // it is 5 for a 28-day month starting Monday, 7 for Saturday with 31 days or Sunday
            // with at least 30, and 6 otherwise.
            int firstDayInCurrentMonth = Convert.ToInt32(firstDayOfTheMonth.DayOfWeek);

            int dayInCurrentMonth;

            dayInCurrentMonth = GetDaysOfMonth(firstDayOfTheMonth.Month, firstDayOfTheMonth.Year);

            int week = 0;
            if (sundayIsTheFirstDayOfWeek)
            {
                // Example: a 30-day month starting Saturday puts day 1 alone in the first row and
                // day 30 alone in the sixth, so it needs 6 rows and returns 7.
                if ((int)firstDayOfTheMonth.DayOfWeek == 0 && dayInCurrentMonth == 28)
                {
                    // nice order : Sun 1,2,3,4,5,6,7........., feb 
                    week = 5;
                }
                else if (firstDayOfTheMonth.DayOfWeek >= DayOfWeek.Friday)
                {
                    // Fri, Sat
                    if (firstDayOfTheMonth.DayOfWeek > DayOfWeek.Friday && dayInCurrentMonth >= 30)
                    {
                        week = 7;
                    }
                    else if (firstDayOfTheMonth.DayOfWeek == DayOfWeek.Friday && dayInCurrentMonth == 31)
                    {
                        week = 7;
                    }
                    else
                    {
                        week = 6;
                    }
                }
                else
                {
                    week = 6;
                }

            }
            else
            {
                // user set: monday start
                if (firstDayOfTheMonth.DayOfWeek == DayOfWeek.Monday && dayInCurrentMonth == 28)
                {
                    // normal February.
                    week = 5;
                }
                else if (firstDayOfTheMonth.DayOfWeek == DayOfWeek.Saturday && dayInCurrentMonth == 31)
                {
                    // With Monday first, Saturday is column 5, so a 31-day month pushes day 31
                    // into a sixth row, while a 30-day month fits in five.
                    week = 7;
                }
                else if (firstDayOfTheMonth.DayOfWeek == DayOfWeek.Sunday && dayInCurrentMonth >= 30)
                {
                    week = 7;
                }
                else
                {
                    week = 6;
                }
            }

            return week;
        }

        #endregion

    }
}
