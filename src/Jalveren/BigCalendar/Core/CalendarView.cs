    /*
     * Builds the cells for the month, week, day or list view from SelectedDate, lays them out for
     * a given size, and maps dates back to cells. Every Build method clears and refills the shared
     * CellList, so Resize (and ResizeHeader or OffsetCells after it) must run after a build to
     * position the new cells. The navigation methods move SelectedDate and rebuild for the current
     * View but do not lay the cells out again. Two seven-slot HeaderView arrays hold the weekday
     * names and the list column titles, and weekday names are rotated when the week starts on
     * Monday.
     */
    using System;
    using System.Collections.Generic;
    using BelroFen.Kernel;
    using System.Drawing;
    using System.Windows.Forms;

        
        
       namespace Jalveren.BigCalendar.Core
    {

        public class CalendarView
        {
            /// <summary>
            /// Read only in the constructor, to decide the first day of the week.
            /// </summary>
            Setting ObjSetting = Setting.Instance();
            /// <summary>
            /// Shared by all Build methods; each build clears it, so a list returned earlier is the
            /// same object and changes with the next build.
            /// </summary>
            public List<CellView> CellList = new List<CellView>();
            /// <summary>
            /// Index 0 is the first displayed weekday: Sunday by default, Monday after the rotation
            /// in BuildHeaderList.
            /// </summary>
            public HeaderView[] Header = new HeaderView[7];
            public HeaderView[] ListHeader = new HeaderView[7];
            public bool IsTitleShow = false;
            public bool IsSubTitleShow = false;
            public int TitleHeight = 20;
            /// <summary>
            /// First date of the grid, set by BuildMonthList and BuildWeekList.
            /// </summary>
            private DateTime StartDate;
            public DateTime SelectedDate = DateTime.Now.Date;
            public bool IsStartFromMonday;
            public ViewType View = ViewType.Month;
            public Rectangle BoundsRect = new Rectangle();
            /// <summary>
            /// Zero-based grid row holding SelectedDate; it is only assigned when a built cell
            /// matches SelectedDate, otherwise it keeps its old value.
            /// </summary>
            public int SelectWeekNumber;
            private int subTitleHeight;
            /// <summary>
            /// One full-width rectangle per month-grid row, rebuilt by monthViewResize and shifted
            /// by OffsetCells.
            /// </summary>
            public List<Rectangle> WeekRectListOfMonth = new List<Rectangle>();
            public CalendarView()
            {
                // Must be set before BuildHeaderList, which reads it to decide whether to rotate
                // the weekday headers.
                IsStartFromMonday = !ObjSetting.ObjGeneralSetting.IsStartFromSunday;
                BuildHeaderList();
                BuildListHeaderList();
                subTitleHeight = 15;
            }

            public void ClearCellViewEventHeight()
            {
                foreach (CellView C in CellList)
                {
                    C.EventHeight = 0;
                }
            }

            public List<CellView> BuildMonthList()
            {
                DateTime NowDate = this.SelectedDate;
                CellList.Clear();
                int days = DateTime.DaysInMonth(NowDate.Year, NowDate.Month);

                // Steps back to the Sunday on or before the 1st; for example, if the 1st is a
                // Wednesday (DayOfWeek 3), this goes back 3 days.
                StartDate = new DateTime(NowDate.Year, NowDate.Month, 1);
                if (StartDate.DayOfWeek != DayOfWeek.Sunday)
                {
                    StartDate = StartDate.AddDays(-1 * (int)StartDate.DayOfWeek);
                }

                // Going back 6 more days gives the Monday before that Sunday; if that is 7 or more
                // days before the 1st, one week is added back. Traced: a 1st on Monday gives
                // 1st-1-6 = 1st-7, then +7 = the 1st; a 1st on Wednesday gives 1st-9, then +7 =
                // 1st-2, a Monday; a 1st on Sunday gives 1st-6 and keeps it.
                if (IsStartFromMonday)
                {
                    StartDate = StartDate.AddDays(-6);

                    if ((new DateTime(NowDate.Year, NowDate.Month, 1) - StartDate).Days >= 7)
                    {
                        StartDate = StartDate.AddDays(7);
                    }
                }
                // At most six weeks (42 cells) are generated.
                for (int i = 0; i < 42; i++)
                {
                    CellView cell = new CellView();
                    cell.Date = StartDate.AddDays(i);

                    // Compared by day, so a time part in SelectedDate does not matter.
                    if (cell.Date == this.SelectedDate.Date)
                    {
                        SelectWeekNumber = i / 7;
                    }
                    cell.DisplayValue = cell.Date.Day.ToString();
                    cell.IsCurrentMonth = (cell.Date.Month == NowDate.Month);
                    cell.IsToday = (cell.Date.Date == DateTime.Now.Date);
                    
                    // Rows 5 and 6 are dropped when their first day already lies past the month,
                    // and the loop stops before adding that cell. CellList.Count is therefore 28,
                    // 35 or 42, always a multiple of 7, which the row math in monthViewResize
                    // relies on.
                    if ((i == 35 || i == 28)  && cell.Date.Month != NowDate.Month)
                    {
                        break;
                    }
                    CellList.Add(cell);
                }

                
                // Flags all seven cells in the row that holds SelectedDate.
                for (int i = SelectWeekNumber * 7; i < (SelectWeekNumber * 7 + 7); i++)
                {
                    CellList[i].IsSelectWeek = true;
                }
               return CellList;
            }

            public   List<CellView> BuildWeekList()
            {
                DateTime NowDate = this.SelectedDate;
                CellList.Clear();
                // Goes back to the Sunday on or before SelectedDate. With a Monday start, Monday
                // to Saturday move one day forward to their Monday, and a Sunday moves back 6
                // days, so Sunday ends its week instead of starting the next one.
                StartDate = NowDate.AddDays((int)NowDate.DayOfWeek * -1);
                if (IsStartFromMonday)
                {
                    if (NowDate.DayOfWeek != DayOfWeek.Sunday)
                    {
                        StartDate = StartDate.AddDays(1);
                    }
                    else
                    {
                        StartDate = StartDate.AddDays(-6);
                    }
                }

                for (int i = 0; i < 7; i++)
                {
                    CellView cell = new CellView();
                    cell.Date = StartDate.AddDays(i);
                    // Week and day cells show the current culture's short date instead of the day
                    // number.
                    cell.DisplayValue = cell.Date.ToShortDateString();
                    cell.IsCurrentMonth = (cell.Date.Month == NowDate.Month);
                    cell.IsToday = (cell.Date.Date == DateTime.Now.Date);
                    CellList.Add(cell);
                }
                return CellList;
            }
            public List<CellView> BuildDayList()
            {
                DateTime NowDate = this.SelectedDate;
                CellList.Clear();
                CellView cell = new CellView() ;
                // Keeps any time part of SelectedDate, so FirstDate for this view may not be
                // midnight.
                cell.Date = this.SelectedDate;
                cell.DisplayValue = cell.Date.ToShortDateString();
                cell.IsCurrentMonth = (cell.Date.Month == NowDate.Month);
                cell.IsToday = (cell.Date.Date == DateTime.Now.Date);
                CellList.Add(cell);
                return CellList;
            }

            public List<CellView> BuildAgendaList()
            {
                CellList.Clear();
                // Seven placeholder cells serve as list columns, matching the seven widths in
                // listViewResize. Only the first five get titles, so cells 5 and 6 keep a null
                // DisplayValue.
                for (int i = 0; i < 7; i++)
                {
                    CellView cell = new CellView();
                    cell.Date = DateTime.Now;
                    cell.IsCurrentMonth = false;
                    cell.IsToday = false;
                    CellList.Add(cell);
                }
                CellList[0].DisplayValue = Languages.GetResString("CCalendarListPanelTitleDate");
                CellList[1].DisplayValue = Languages.GetResString("CCalendarListPanelTitleTime");
                CellList[2].DisplayValue = Languages.GetResString("CCalendarListPanelTitleTitle");
                
                CellList[3].DisplayValue = Languages.GetResString("CCalendarListPanelTitleLocation"); 
               CellList[4].DisplayValue = Languages.GetResString("CCalendarListPanelTitleDuration"); 
                return CellList;
            }

            /// <summary>
            /// Positions the current CellList for View; Search uses the list layout, and any other
            /// View value leaves the rectangles untouched.
            /// </summary>
            public void Resize(int width, int height)
            {
              if(this.View == ViewType.Month){
                 monthViewResize(width, height);
              }else if(this.View == ViewType.Week){
                 weekViewResize(width, height);
              }
              else if (this.View == ViewType.Day)
              {
                  dayViewResize(width, height);
              }else if(this.View == ViewType.List){
                  listViewResize(width, height);
              }
              else if(this.View ==ViewType.Search){
                  listViewResize(width, height);
              }
            }

            private void listViewResize(int width, int height)
            {
                int pos = 0;
                // Column widths are percentages of width: at 800 pixels, 200, 120, 360 and 120,
                // and the last three columns are zero wide. CellList must hold no more than seven
                // cells, or the lookup runs past this array.
                int[] listViewWidth = new int[] {25,15, 45, 15,0,0,0  };
                foreach (CellView cell in CellList)
                {
                    cell.r.Y = 0; cell.r.Height = height;
                    cell.r.Width = listViewWidth[pos] * width / 100;
                    // Each column starts where the previous one ends; the first cell's X is not
                    // changed, so it stays zero for freshly built cells.
                    if (pos > 0)
                    {
                        cell.r.X = CellList[pos - 1].r.Right;
                    }
                    pos++;
                }
            }

            private void dayViewResize(int width, int height)
            {
                // Rectangle is a struct, so the copy is edited and written back to the cell;
                // CellList must hold at least one cell.
                Rectangle temprect = CellList[0].r;
                temprect.X = 0;
                temprect.Y = 0;
                temprect.Width = width;
                temprect.Height = height;
                CellList[0].r = temprect;
            }

            public int SubTitleHeight
            {
                set{ subTitleHeight = value; }
                get { return subTitleHeight; }
            }
            private void monthViewResize(int width, int height)
            {
               int Row = 0;
                int col=0;
                int cellWidth = width / 7;
                int cellHeight =10;

                // Row height is the space left after the optional title and subtitle divided by
                // the number of rows (Count / 7). For example, height 615, subtitle 15 with no
                // title, and 35 cells give 600 / 5 = 120. With the title shown, both title and
                // subtitle heights are subtracted. An empty CellList makes the divisor zero.
                if (IsTitleShow == false)
                {
                    if(IsSubTitleShow)
                        cellHeight = (height-subTitleHeight) / (CellList.Count / 7);
                    else
                        cellHeight = height / (CellList.Count / 7);
                }
                else
                {
                    cellHeight = (height - TitleHeight-subTitleHeight) / (CellList.Count / 7);
                }
                for (int i = 0; i < 7; i++)
                {
                    Header[i].Rect.X = i * cellWidth;
                    if (IsTitleShow == false)
                    {
                        Header[i].Rect.Y = 0;
                    }
                    else
                    {
                        Header[i].Rect.Y = TitleHeight;
                    }

                    // A hidden subtitle gives the headers zero height, so Header.Rect.Bottom
                    // becomes the top of the grid either way.
                    if (IsSubTitleShow == false)
                    {
                        Header[i].Rect.Height = 0; Header[i].Rect.Width = cellWidth;
                    }
                    else
                    {
                        Header[i].Rect.Width = cellWidth;
                        Header[i].Rect.Height = subTitleHeight;
                    }
                }

                WeekRectListOfMonth.Clear();
                // All headers share one Bottom, so Header[col] here and below gives the grid's top
                // edge.
                Rectangle WeekRect = new Rectangle(0, Header[col].Rect.Bottom, width, cellHeight);
                WeekRectListOfMonth.Add(WeekRect);
              for (int i = 0; i < CellList.Count; i++)
                {
                    // Every seventh cell starts a new row, with a matching week rectangle. Because
                    // cellWidth is width / 7 with integer division, up to 6 pixels stay unused on
                    // the right (703 gives 100 per column).
                    if (col == 7)
                    {
                        col = 0; Row++;
                        WeekRect = new Rectangle(0, Row * cellHeight + Header[col].Rect.Bottom, width, cellHeight);
                        WeekRectListOfMonth.Add(WeekRect);
                    }

                    CellView cell = CellList[i];
                    cell.r.X = col * cellWidth;
                    cell.r.Y = Row * cellHeight+Header[col].Rect.Bottom;
                    cell.r.Width = cellWidth;
                    cell.r.Height = cellHeight;
                    col++;
                }
            }
            private void weekViewResize(int width, int height)
            {
                int cellWidth = width / 7;

                // Each day becomes a full-height column.
                for (int i = 0; i < CellList.Count; i++)
                {
                    CellView cell = CellList[i];
                    cell.r.X = i * cellWidth;
                    cell.r.Y = 0;
                    cell.r.Width = cellWidth;
                    cell.r.Height = height;
                }
            }

            private void BuildListHeaderList()
            {
                for (int i = 0; i < 7; i++)
                {
                    ListHeader[i] = new HeaderView();
                }
                // Only four list columns get titles, each LongName led by a space; headers 4 to 6
                // keep null names.
                ListHeader[0].LongName = " " + Languages.GetResString("CCalendarListPanelTitleDate");
                ListHeader[0].ShortName = Languages.GetResString("CCalendarListPanelTitleDate");
                ListHeader[1].LongName = " " + Languages.GetResString("CCalendarListPanelTitleTime");
                ListHeader[1].ShortName = Languages.GetResString("CCalendarListPanelTitleTime");
                ListHeader[2].LongName = " " + Languages.GetResString("CCalendarListPanelTitleTitle");
                ListHeader[2].ShortName = Languages.GetResString("CCalendarListPanelTitleTitle");
               
                ListHeader[3].LongName = " " + Languages.GetResString("CCalendarListPanelTitleDuration");
                ListHeader[3].ShortName = Languages.GetResString("CCalendarListPanelTitleDuration");
               
            }

            private void BuildHeaderList()
            {
                for (int i = 0; i < 7; i++)
                {
                    Header[i] = new HeaderView();
                    if (Languages.CurrentLanguage == "Chinese")
                    {
                       Header[i].LongName = BelroFen.Kernel.ChineseCalendar.LongDayNames[i];
                        Header[i].ShortName = BelroFen.Kernel.ChineseCalendar.ShortDayNames[i];
                     }
                    else
                    {
                        // Outside Chinese, names come from the DayOfWeek enum, whose value 0 is
                        // Sunday, so index i matches the default Sunday-first order. ShortName is
                        // the first letter.
                        Header[i].LongName = ((DayOfWeek)i).ToString();
                        
                        Header[i].ShortName = ((DayOfWeek)i).ToString().Substring(0, 1);
                                              
                    }
                }

                // Rotates left by one, turning Sunday..Saturday into Monday..Saturday, Sunday.
                if (IsStartFromMonday)
                {
                    HeaderView temp = Header[0];
                    for (int i = 0; i < 6; i++)
                    {
                        Header[i] = Header[i + 1];
                    }
                    Header[6] = temp;
                }
            }
            public void OffsetCells(int x, int y)
            {
                // HeaderView and CellView are classes, so their Rect and r fields are offset in
                // place, while the list holds Rectangle structs that must be copied, changed and
                // stored back.
                foreach (HeaderView h in Header)
                    h.Rect.Offset(x, y);

                for (int i = 0; i < CellList.Count; i++)
                {
                    CellView cell = CellList[i];
                    cell.r.Offset(x, y);
                }

                for (int i = 0; i < WeekRectListOfMonth.Count; i++)
                {

                    Rectangle r = WeekRectListOfMonth[i];
                    r.X += x; r.Y += y;
                    WeekRectListOfMonth[i] = r;
                 }
            }
            public string GetYearMonth()
            {
                // MonthNames is zero-based, hence Month - 1; the result is the culture's month
                // name followed by the year.
                string MonthYearName = System.Globalization.DateTimeFormatInfo.CurrentInfo.MonthNames[SelectedDate.Month - 1];
                MonthYearName += " " + SelectedDate.Year.ToString();
                return MonthYearName;
            }

            public void BuildWeekDayName(DateTime dateValue)
            {
                DateTime NowDate = dateValue;
               
                // Same week-start rule as BuildWeekList, so each header's MidName pairs its
                // weekday with the day-of-month in that week.
                DateTime weekStartDate = NowDate.AddDays((int)NowDate.DayOfWeek * -1);
                if (IsStartFromMonday)
                {
                    if (NowDate.DayOfWeek != DayOfWeek.Sunday)
                    {
                        weekStartDate = weekStartDate.AddDays(1);
                    }
                    else
                    {
                        weekStartDate = weekStartDate.AddDays(-6);
                    }
                }

                for (int i = 0; i < 7; i++)
                {
                    NowDate = weekStartDate.AddDays(i);
                    if (Languages.CurrentLanguage == "Chinese")
                    {
                        Header[i].MidName = Header[i].LongName + " " + NowDate.Date.ToString("dd");
                    }
                    else
                    {
                        // Gives the first three letters plus a two-digit day, such as "Mon 05";
                        // this needs LongName to have at least three characters, as the enum names
                        // do.
                        Header[i].MidName = Header[i].LongName.Substring(0, 3)+" " + NowDate.Date.ToString("dd");
                    }
               }
            }
            public void ResizeHeader(int width, int height)
            {
              
                int nowCellWidth = width / 7;
                int j = 0;
                // Weekday headers fill a 20-pixel strip at the bottom of the given height, each
                // width / 7 wide.
                foreach (HeaderView h in this.Header)
                {
                    h.Rect.Y = height - 20;
                    h.Rect.X = j;    
                    h.Rect.Width = nowCellWidth;
                    h.Rect.Height = 20;
                    j += nowCellWidth;
                }

                int k = 0;
                nowCellWidth = width;

                // Same percentages as listViewResize. Header 0 keeps its current X.
                int[] listHeaderWidth = new int[] {25,15,  45, 15,0,0,0  };
                if ((this.View == ViewType.List)||(this.View == ViewType.Search))
                {
                    foreach (HeaderView h in this.ListHeader)
                    {
                        h.Rect.Y = height - 20;
                        h.Rect.Height = 20;
                        h.Rect.Width = listHeaderWidth[k] * nowCellWidth / 100;
                        if (k > 0)
                        {
                            h.Rect.X =ListHeader[k-1].Rect.Right;
                        }

                        // The last header takes whatever width remains. At width 803 the columns
                        // are 200, 120, 361 and 120 (ending at 801), headers 4 and 5 have zero
                        // width, and header 6 gets 803 - 801 = 2.
                        if (k == ListHeader.Length-1)
                        {
                            h.Rect.Width = width - h.Rect.X;
                        }
                        
                        k ++;
                    }
                }
            }
           
            
            /// <summary>
            /// Throws if CellList is empty; the same holds for FirstDate.
            /// </summary>
            public   DateTime LastDate
            {
                get
                {
                    int lastIndex = CellList.Count - 1;
                    return CellList[lastIndex].Date;
                }
            }

            public DateTime FirstDate
            {
                get
                {
                    return CellList[0].Date;
                }
            }

            public int Days
            {
                get
                {
                    return CellList.Count;
                }
            }
            
            public CellView GetCellbyDate(DateTime datevalue)
            {
                // A date before the grid gets a new zero-width, 20-high cell at the first cell's
                // left edge, and one after gets the same at the last cell's right edge. Neither is
                // added to CellList.
                if (datevalue < FirstDate || datevalue.Date > LastDate)
                {
                    if (datevalue < FirstDate)
                    {
                        CellView cell1 = new CellView();
                        cell1.r = new Rectangle(CellList[0].r.Location,new Size(0,20));
                        return cell1;
                    }
                    else
                    {
                        CellView cell2 = new CellView();
                        cell2.r = new Rectangle(new Point(CellList[CellList.Count - 1].r.Location.X + CellList[CellList.Count - 1].r.Width, CellList[CellList.Count - 1].r.Location.Y), new Size(0, 20));
                        return cell2;
                    }

                }

                // Assumes CellList holds consecutive days starting at FirstDate, as the month,
                // week and day builds produce. For example, a FirstDate on a Monday and a
                // Wednesday afternoon give index 2.
                TimeSpan timespan = datevalue.Date - FirstDate;
                int index = timespan.Days;

                return CellList[index];
            }


            /// <summary>
            /// count may be negative to go back. AddMonths clamps to the last valid day, so the
            /// 31st plus one month can become the 30th. List and Search views are left unchanged.
            /// Call Resize afterwards, since new cells have empty rectangles.
            /// </summary>
            public void GotoNextPeriod(int count)
            {
                switch (View)
                {
                    case ViewType.Month:
                        SelectedDate = SelectedDate.AddMonths(count);
                        BuildMonthList();
                        break;
                    case ViewType.Week:
                        SelectedDate = SelectedDate.AddDays(7 * count);
                        BuildWeekList();
                        break;
                    case ViewType.Day:
                        SelectedDate = SelectedDate.AddDays(count);
                        BuildDayList();
                        break;
                }
            }

            /// <summary>
            /// After rebuilding, only the cell whose day equals dateValue is marked selected,
            /// whatever its time part.
            /// </summary>
            public void GotoADay(DateTime dateValue)
            {
                SelectedDate = dateValue;
                switch (this.View)
                {
                    case ViewType.Month:
                        BuildMonthList();
                        break;
                    case ViewType.Week:
                        BuildWeekList();
                        break;
                    case ViewType.Day:
                        BuildDayList();
                        break;
                }

                foreach (CellView obj in CellList)
                {
                    obj.IsSelected = (obj.Date.Date == dateValue.Date);
                }
            }
            /// <summary>
            /// Mirrors GotoNextPeriod with the sign reversed; List and Search views are left
            /// unchanged.
            /// </summary>
            public void GotoPreviousPeriod(int count)
            {
                switch (View)
                {
                    case ViewType.Month:
                        SelectedDate = SelectedDate.AddMonths(-count);
                        BuildMonthList();
                        break;
                    case ViewType.Week:
                        SelectedDate = SelectedDate.AddDays(-7 * count);
                        BuildWeekList();
                        break;
                    case ViewType.Day:
                        SelectedDate = SelectedDate.AddDays(-count);
                        BuildDayList();
                        break;
                }
            }
        }
    

    
}
