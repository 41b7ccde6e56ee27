/*
 * Paints the calendar's header strip into an off-screen bitmap. The layout follows View: a month
 * title, week day names with optional weather icons, the selected day's date, or list/search
 * column headers with from/to date fields and an OK button. An internal CalendarView supplies the
 * dates, month text and header cells, and PrepareBmp dispatches to one Draw method per view.
 * Setting View runs OnResize, which fixes the panel height for that view and repaints. In week
 * view, pointer hover and movement hit-test the day cells to show or hide a weather tip, tracked
 * by dayIndex. In list view, clicks open date pickers or raise ConfirmEvent, and a picked date
 * keeps fromDate no later than toDate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DDay.iCal;
using DDay.iCal.Serialization;
using DDay.iCal.Serialization.iCalendar;
using Jalveren.BigCalendar.Core;

using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;

namespace Jalveren.BigCalendar.Controls
{
	/// <summary>
	/// Summary description for HeaderPanel.
	/// </summary>
	public class HeaderPanel:GControl
	{
		#region event

		/// <summary>
		/// Raised only from OnMouseClick, when the left button hits the OK button area in list
		/// view; the click's own mouse arguments are passed on.
		/// </summary>
		public delegate void ConfirmEventHandler (Object sender, MouseEventArgs e);
		public event ConfirmEventHandler ConfirmEvent;

		#endregion 

		/// <summary>
		/// A single tip window, built in the constructor and moved, refilled, shown or hidden for
		/// whichever day the pointer is over.
		/// </summary>
		private WeatherTip weatherTip;

		/// <summary>
		/// Built in the constructor for month view with title and subtitle hidden; the Draw methods
		/// read its selected date, header cells and month text.
		/// </summary>
		public CalendarView InternalCalendarView = null;
		
		/// <summary>
		/// The 1-based index of the week day whose weather tip is showing, or 0 when none is, so
		/// day 0 of the week is stored as 1.
		/// </summary>
		private int dayIndex;

		#region Public property
		/// <summary>
		/// Changed only by the date pickers opened from the list header.
		/// </summary>
		public DateTime FromDate {
			get { return fromDate; }
		}

		public DateTime ToDate {
			get { return toDate; }
		}

		/// <summary>
		/// When either image is null, its area is filled with the Background or ListDateBackground
		/// render instead.
		/// </summary>
		public Image CalendarImgOfList;
		public Image OkBtnImgOfList;

		ViewType view = ViewType.Month;
		/// <summary>
		/// Assigning the current value does nothing; a new value runs OnResize, which sets the
		/// height for that view and rebuilds the bitmap.
		/// </summary>
		public ViewType View {
			get {
				return view;
			}
			set {
				if (view != value)
				{
					view = value;
					//after set view, all implement base on new view
					OnResize(null);
				}
			}
		}
		#endregion

		#region vars for list view
		/// <summary>
		/// Defaults to a seven-day span, from now to six days later, keeping the current time of
		/// day.
		/// </summary>
		DateTime fromDate = System.DateTime.Now;
		DateTime toDate = System.DateTime.Now.AddDays(6);
		/// <summary>
		/// These rectangles are filled in by DrawListHeader and read by OnMouseClick for hit
		/// testing, so list clicks match only after the list header has been drawn.
		/// </summary>
		Rectangle fromRect=new Rectangle();
		Rectangle toRect = new Rectangle();
		
		Rectangle fromDateRect = new Rectangle ();
		Rectangle toDateRect = new Rectangle ();
		Rectangle fromDateIconRect = new Rectangle ();
		Rectangle toDateIconRect = new Rectangle ();
		Rectangle fromDateTextRect = new Rectangle ();
		Rectangle toDateTextRect = new Rectangle ();

		Rectangle btnOkRect=new Rectangle();
		Rectangle titleRect = new Rectangle ();
		#endregion 

		/// <summary>
		/// The view field already starts as Month, so the View assignment below changes nothing and
		/// does not run OnResize.
		/// </summary>
		public HeaderPanel()
		{
			InternalCalendarView = new CalendarView();
			InternalCalendarView.View = ViewType.Month;
			InternalCalendarView.SelectedDate = System.DateTime.Now.Date;
			InternalCalendarView.BuildMonthList();
			InternalCalendarView.IsTitleShow = false;
			InternalCalendarView.IsSubTitleShow = false;
			
			// defaultValue
			View = ViewType.Month;
			
			this.weatherTip = new WeatherTip();
			
			this.AutoScroll = false;
		}

		/// <summary>
		/// The CalendarHeader theme loads before the zero-size check, so a zero-sized panel skips
		/// drawing. Views without a case draw nothing beyond the base bitmap.
		/// </summary>
		public override void PrepareBmp()
		{
			base.PrepareBmp();
			
			ThemeRender.LoadRenderList("CalendarHeader");

			if (this.Width == 0 || this.Height == 0) return;

			// The bitmap is replaced, and the old one disposed, only when the panel size differs
			// from it.
			if (OffBmp.Width != this.Width || OffBmp.Height != this.Height)
			{
				OffBmp.Dispose();
				OffBmp = new Bitmap(this.Width, this.Height);
			}

			switch (View)
			{
				case ViewType.Month:
					this.DrawMonthHeader();
					break;

				case ViewType.Week:
					this.DrawWeekHeader();
					break;

				case ViewType.Day:
					this.DrawDayHeader();
					break;
					
				case ViewType.List:
					this.DrawListHeader();
					break;
				case ViewType.Search:
					this.DrawSearchListHeader ();
					break;
				default:
					break;
			}
		}
		
		private void DrawSearchListHeader()
		{
			// Draws the same column header cells as list view, then lays the matched-list label
			// over the whole client area.
			GdiUtils gd = new GdiUtils(OffBmp);

			// background
			ThemeRender.GetRender("Background").Render(this.ClientRectangle, gd);
			
			InternalCalendarView.ResizeHeader(Width, Height);
			foreach (HeaderView h in InternalCalendarView.ListHeader) {
				ThemeRender.GetRender("CellBackground").Render(h.Rect, gd);
				ThemeRender.GetRender("CellBorder").Render(h.Rect, gd);
				ThemeRender.GetRender("AgendaListHeaderFont").Render(h.LongName, h.Rect, gd);
			}
			ThemeRender.GetRender("SearchHeaderFont").Render(Languages.GetResString("CCalendarListPanelHeaderMatchedList"), this.ClientRectangle, gd);
			gd.Dispose ();
		}

		/// <summary>
		/// Lays the controls out in thirteenths of the width. With Width 390, wid is 30: From label
		/// at 0 (width 29), from field at 30 (width 59), To label at 90, to field at 120, OK at 185
		/// (width 20), and the title from 210 with width 180.
		/// </summary>
		private void DrawListHeader ()
		{
			GdiUtils gd = new GdiUtils(OffBmp);
			// background
			ThemeRender.GetRender ("Background").Render (this.ClientRectangle, gd);

			//Draw Calendar 
			InternalCalendarView.ResizeHeader (Width, Height);
			foreach (HeaderView h in InternalCalendarView.ListHeader) {
				ThemeRender.GetRender ("CellBackground").Render (h.Rect, gd);
				ThemeRender.GetRender ("CellBorder").Render (h.Rect, gd);
				ThemeRender.GetRender ("AgendaListHeaderFont").Render (h.LongName, h.Rect, gd);
			}

			//FROM
			int wid = this.Width / 13;
			{
				int x = 0;
				fromRect.Y = 6;
				fromRect.X = x;
				fromRect.Height = 20;
				fromRect.Width = wid - 1;
				x += wid;
				fromDateRect.Y = 6;
				fromDateRect.X = x;
				fromDateRect.Height = 20;
				fromDateRect.Width = wid * 2 - 1;

				fromDateIconRect.Y = 7;
				fromDateIconRect.X = x + 1;
				fromDateIconRect.Height = 18;
				fromDateIconRect.Width = 18;
				
				fromDateTextRect.Y = 6;
				fromDateTextRect.X = x + 19;
				fromDateTextRect.Height = 20;
				fromDateTextRect.Width = fromDateRect.Width - 20;

				// For a field narrower than 20 (wid below 11), the icon shrinks to the field width
				// minus 2 and the text is dropped. Example: wid 8 gives field 15, icon 13, text 0.
				if (fromDateRect.Width < fromDateIconRect.Width + 2) {
					fromDateIconRect.Width = fromDateRect.Width - 2;
					fromDateTextRect.Width = 0;
				}

				x += wid * 2;
				//Draw item
				ThemeRender.GetRender ("ListDateBackground").Render (fromDateRect, gd);
				ThemeRender.GetRender ("ListFromFont").Render (Languages.GetResString ("CCalendarListPanelHeaderFrom"), fromRect, gd);
				if (CalendarImgOfList != null) {
					gd.Canvas.DrawImage(CalendarImgOfList, fromDateIconRect);
				} else {
					ThemeRender.GetRender ("Background").Render (fromDateIconRect, gd);
				}
				// The text is drawn only when room is left after the icon.
				if (fromDateTextRect.Width > 0) {
					ThemeRender.GetRender ("ListFromDdateFont").Render (fromDate.ToShortDateString (), fromDateTextRect, gd);
				}

				toRect.Y = 6;
				toRect.X = x;
				toRect.Height = 20;
				toRect.Width = wid - 1;
				x += wid;
				toDateRect.Y = 6;
				toDateRect.X = x;
				toDateRect.Height = 20;
				toDateRect.Width = wid * 2 - 1;

				toDateIconRect.Y = 7;
				toDateIconRect.X = x + 1;
				toDateIconRect.Height = 18;
				toDateIconRect.Width = 18;
				
				toDateTextRect.Y = 6;
				toDateTextRect.X = x + 19;
				toDateTextRect.Height = 20;
				toDateTextRect.Width = toDateRect.Width - 20;

				if (toDateRect.Width < toDateIconRect.Width + 2) {
					toDateIconRect.Width = toDateRect.Width - 2;
					toDateTextRect.Width = 0;
				}

				x += wid * 2;
				//Draw item
				ThemeRender.GetRender ("ListDateBackground").Render (toDateRect, gd);
				ThemeRender.GetRender ("ListToFont").Render (Languages.GetResString ("CCalendarListPanelHeaderTo"), toRect, gd);
				if (CalendarImgOfList != null) {
					gd.Canvas.DrawImage(CalendarImgOfList, toDateIconRect);
				} else {
					ThemeRender.GetRender ("Background").Render (toDateIconRect, gd);
				}
				if (toDateTextRect.Width > 0) {
					ThemeRender.GetRender ("ListToDateFont").Render (toDate.ToShortDateString (), toDateTextRect, gd);
				}
				//OK
				btnOkRect.Y = 6;
				btnOkRect.X = x + 5;
				btnOkRect.Height = 20;
				btnOkRect.Width = 20;
				// When the column is under 25 wide, the button moves to the column's left edge;
				// under 20, it also shrinks to the column width. Example: wid 15 gives X = x and
				// width 15.
				if (btnOkRect.Width > wid - 5) {
					btnOkRect.X = x;
					if (btnOkRect.Width > wid) {
						btnOkRect.Width = wid;
					}
				}

				x += wid;
				//Draw OK
				if (OkBtnImgOfList != null) {
					gd.Canvas.DrawImage(OkBtnImgOfList, btnOkRect);
				} else {
					ThemeRender.GetRender ("ListDateBackground").Render (btnOkRect, gd);
				}

				//Title
				titleRect.Y = ClientRectangle.Y;
				titleRect.X = x;
				titleRect.Height = ClientRectangle.Height;
				titleRect.Width = ClientRectangle.Width - x;
				ThemeRender.GetRender ("ListTitleFont").Render (InternalCalendarView.GetYearMonth (), titleRect, gd);

				gd.Dispose ();

			}
		}

		private void DrawDayHeader()
		{
			GdiUtils gd = new GdiUtils(OffBmp);

			// background
			ThemeRender.GetRender("Background").Render(this.ClientRectangle, gd);

			// Day and month names come from the current culture's formatting.
			string txt = InternalCalendarView.SelectedDate.ToString ("dddd d MMM yyyy");

             ThemeRender.GetRender("CellFont").Render(txt, this.ClientRectangle, gd);

			gd.Dispose();
		}

		private void DrawMonthHeader()
		{
			GdiUtils gd = new GdiUtils(OffBmp);

			// background
			ThemeRender.GetRender("Background").Render(this.ClientRectangle, gd);

			ThemeRender.GetRender("TitleFont").Render(InternalCalendarView.GetYearMonth(), this.ClientRectangle, gd);

			gd.Dispose();
		}

		private void DrawWeekHeader()
		{
			// Advances only while weather data is present, so it picks the weather entry for the
			// day being drawn; i indexes the day itself.
			int wi = 0;
			GdiUtils gd = new GdiUtils(OffBmp);

			// background
			ThemeRender.GetRender("Background").Render(this.ClientRectangle, gd);

			// Switches the internal view to week and rebuilds the day names for the week of the
			// selected date before laying out the cells.
			InternalCalendarView.View = ViewType.Week;
			InternalCalendarView.BuildWeekDayName(InternalCalendarView.SelectedDate);
			// The cells share out the width left after the time column and a vertical scroll bar.
			// Each is then shifted right past the time column, leaving that strip for the year.
			InternalCalendarView.ResizeHeader(this.Width - WeekCalendarPanel.TimeWidth - SystemInformation.VerticalScrollBarWidth, this.Height);

			// Starts as the year label's box; the loop replaces it with each cell, so the year
			// takes the last cell's vertical position and height.
			Rectangle rect = new Rectangle(0, 0, WeekCalendarPanel.TimeWidth, 15);

            int  i = 0;

            BaseElementRender ren;
            
			foreach (HeaderView h in InternalCalendarView.Header)
			{
                h.Rect.Offset(WeekCalendarPanel.TimeWidth, 0);

                DateTime dt = InternalCalendarView.FirstDate.AddDays(i);

                ren = null;


                // Today's cell uses the CellTodayFont render; every other day uses CellFont.
                if (dt.Date == DateTime.Now.Date)
                {
                    ren = ThemeRender.GetRender("CellTodayFont");

                }
                else
                {

                    ren = ThemeRender.GetRender("CellFont");
                }

                // When weather data exists, a day with an entry passes that entry's image file to
                // the render; days without one, or all days when no data exists, draw the name
                // alone.
                if (WeatherAnalyzer.GetWeatherAnalyzer() != null && WeatherAnalyzer.GetWeatherAnalyzer().ObjWeathers.Count > 0)
                {
                    if (WeatherAnalyzer.GetWeatherAnalyzer().ObjWeathers.ContainsKey(InternalCalendarView.FirstDate.AddDays(wi)))
                    {
                        WeatherAnalyzer.WeatherIndication objWeatherIndication = WeatherAnalyzer.GetWeatherAnalyzer().ObjWeathers[InternalCalendarView.FirstDate.AddDays(wi)];
                        ren.Render(h.MidName, h.Rect, gd, objWeatherIndication.ImgFilename);
                    }
                    else
                    {
                        ren.Render(h.MidName, h.Rect, gd);
                    }
                    wi++;
                }
                else
                {
                    ren.Render(h.MidName, h.Rect, gd);
                }
     
				i++;
				rect = h.Rect;
			}

			// Only the X and width are reset, putting the year label in the time column at the
			// height of the day cells.
			rect.Width = WeekCalendarPanel.TimeWidth;
			rect.X = 0;

			ThemeRender.GetRender("CellFont").Render(InternalCalendarView.FirstDate.Year.ToString(), rect, gd);

			gd.Dispose();
		}

		/// <summary>
		/// Fixes the panel height for the current view, then lays the header out at full width and
		/// rebuilds the bitmap. Week drawing recomputes its narrower layout itself.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			switch (View)
			{
				case ViewType.Month:
					Height = 30;
					break;

				case ViewType.Week:
					Height = 20;
					break;

				case ViewType.Day:
					Height = 20;
					break;
					
				case ViewType.List:
					Height = 55;
					break;
				case ViewType.Search:
					Height = 55;
					break;
			}

			InternalCalendarView.ResizeHeader(Width, Height);
			PrepareBmp();
		}

		/// <summary>
		/// Finds the week day cell under the cursor. Edges are excluded by the strict comparisons,
		/// so a point on a cell border matches no cell.
		/// </summary>
		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			if (this.View == ViewType.Week)
			{
				// WeatherFont, used for the tip text, is looked up after this theme list loads.
				ThemeRender.LoadRenderList("WeekCalendar");
				int wi = 0;
				InternalCalendarView.ResizeHeader(this.Width - WeekCalendarPanel.TimeWidth - SystemInformation.VerticalScrollBarWidth, this.Height);
				Point pt = this.PointToClient(Cursor.Position);
				foreach (HeaderView h in InternalCalendarView.Header)
				{
					h.Rect.Offset(WeekCalendarPanel.TimeWidth, 0);
					if (pt.X > h.Rect.X && pt.X < (h.Rect.X + h.Rect.Width) && pt.Y > h.Rect.Y && pt.Y < (h.Rect.Y + h.Rect.Height))
					{
					
                        WeatherAnalyzer objWeatherAnalyzer = WeatherAnalyzer.GetWeatherAnalyzer();
                        DateTime dt = InternalCalendarView.FirstDate.AddDays(wi);
                        
                        
                        if (objWeatherAnalyzer != null && objWeatherAnalyzer.ObjWeathers.Count > 0 && objWeatherAnalyzer.ObjWeathers.ContainsKey(dt))
						{
						    Point ptTip = this.PointToScreen(new Point(0, 0));
						    // Centres the tip offset on the cell, relative to the panel's screen
						    // origin, 2 pixels below the panel. Example: a cell at X 100 with
						    // width 80 gives x = 40 - 65 + 100 = 75.
						    int x = h.Rect.Width/2 - 65 + h.Rect.X;

						    ptTip.Offset(x, this.Height + 2);
						    this.weatherTip.SetDesktopLocation(ptTip.X, ptTip.Y);
						    this.weatherTip.RefreshWeatherInfo(dt, objWeatherAnalyzer.ObjWeathers[dt], objWeatherAnalyzer.Location, ((TextRender)ThemeRender.GetRender("WeatherFont")).Font);
						    this.weatherTip.Show();
						    // Recording the day lets OnMouseMove skip refreshing the tip while the
						    // pointer stays on the same cell.
						    this.dayIndex = wi + 1;
						}
						// The loop stops at the hit cell whether or not a tip was shown, so wi
						// counts every cell before it.
						break;
					}
					wi++;
				}
			}
		}

		/// <summary>
		/// Leaving the panel always hides the tip and clears the tracked day.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.weatherTip.Hide();
			this.dayIndex = 0;
		}


		/// <summary>
		/// Uses the same hit test as OnMouseHover. It returns early when the cell is the day
		/// already showing, and hides the tip when the hit day has no weather entry. A pointer over
		/// no cell, such as the time column, leaves the tip unchanged.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.View == ViewType.Week)
			{
				ThemeRender.LoadRenderList("WeekCalendar");
				int wi = 0;
				InternalCalendarView.ResizeHeader(this.Width - WeekCalendarPanel.TimeWidth - SystemInformation.VerticalScrollBarWidth, this.Height);
				Point pt = e.Location;
				foreach (HeaderView h in InternalCalendarView.Header)
				{
					h.Rect.Offset(WeekCalendarPanel.TimeWidth, 0);
					if (pt.X > h.Rect.X && pt.X < (h.Rect.X + h.Rect.Width) && pt.Y > h.Rect.Y && pt.Y < (h.Rect.Y + h.Rect.Height))
					{
						if (this.dayIndex == (wi + 1))
						{
							break;
						}
						WeatherAnalyzer objWeatherAnalyzer = WeatherAnalyzer.GetWeatherAnalyzer();
						DateTime dt = InternalCalendarView.FirstDate.AddDays(wi);
                        if (objWeatherAnalyzer != null && objWeatherAnalyzer.ObjWeathers.Count > 0 && objWeatherAnalyzer.ObjWeathers.ContainsKey(dt))
						{
						    Point ptTip = this.PointToScreen(new Point(0, 0));
						    int x = h.Rect.Width/2 - 65 + h.Rect.X;

						    ptTip.Offset(x, this.Height + 2);
						    this.weatherTip.SetDesktopLocation(ptTip.X, ptTip.Y);
						    this.weatherTip.RefreshWeatherInfo(dt, objWeatherAnalyzer.ObjWeathers[dt], objWeatherAnalyzer.Location, ((TextRender)ThemeRender.GetRender("WeatherFont")).Font);
						    this.weatherTip.Show();
						    this.dayIndex = wi + 1;
						}
						else
						{
							this.weatherTip.Hide();
							this.dayIndex = 0;
						}
						break;
					}
					wi++;
				}
			}
		}

		/// <summary>
		/// Add event for list view test
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseClick (MouseEventArgs e)
		{
			base.OnMouseClick (e);

			Point pt = e.Location;
			// Only left clicks in list view are handled; search view shares the layout but ignores
			// clicks.
			if(view==ViewType.List && e.Button==MouseButtons.Left )
			{
				DatePicker picker=null;
				// The from field is checked first, then the to field, then the OK button. Each
				// picker opens in screen coordinates just below its field's icon.
				if(fromDateRect.Contains(pt))
				{
					picker=new DatePicker();
					picker.Location=this.PointToScreen(new Point(fromDateIconRect.X,fromDateIconRect.Y+fromDateIconRect.Height));
					picker.DateSelectedEvent += new DatePicker.SelectedEventHandler(FromPicker_DateSelectedEvent);
				}
				else if(toDateRect.Contains(pt))
				{
					picker=new DatePicker();
					picker.Location=this.PointToScreen(new Point(toDateIconRect.X,toDateIconRect.Y+toDateIconRect.Height));
					picker.DateSelectedEvent += new DatePicker.SelectedEventHandler(ToPicker_DateSelectedEvent);
				}
				else if(btnOkRect.Contains(pt) && ConfirmEvent != null)
				{
					ConfirmEvent(this,e);
				}
				
				// The picker is shown without waiting, and the chosen date arrives later through
				// the handler wired above.
				if(picker!=null)
				{
					picker.Show();
				}
			}
			
		}

		/// <summary>
		/// A start later than the end moves the end to six days after the new start. Example:
		/// picking day 10 while the end is day 5 gives an end of day 16.
		/// </summary>
		private void FromPicker_DateSelectedEvent (object sender, DateRangeEventArgs e)
		{
			fromDate=e.Start;
			if(fromDate>toDate)
			{
				toDate=fromDate.AddDays(6);
			}
			// The bitmap is rebuilt before invalidating, so the repaint shows the new date text.
			PrepareBmp();
			this.Invalidate();
		}

		/// <summary>
		/// An end earlier than the start pulls the start back to the same day, leaving a one-day
		/// range.
		/// </summary>
		private void ToPicker_DateSelectedEvent (object sender, DateRangeEventArgs e)
		{
			toDate=e.Start;
			if(fromDate>toDate)
			{
				fromDate=toDate;
			}
			PrepareBmp();
			this.Invalidate();
		}

		public void SetCalendarCollection(iCalendarCollection col)
		{
		}

		private void GotoNextPeriod()
		{
		}

		public void GotoPreviousPeriod()
		{
		}

		public void GotoADay(DateTime adate)
		{
		}

		/// <summary>
		/// Rebuilds the bitmap for the current view and state, then asks for a repaint.
		/// </summary>
		public void UpdateSelf()
		{
			this.PrepareBmp();
			this.Invalidate();
		}
	}
}
