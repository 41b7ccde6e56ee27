/*
 * Draws and edits a seven-day, 24-hour timetable of timed, single-day calendar events on an
 * off-screen bitmap. Rows are half hours, columns are the days supplied by InternalCalendarView,
 * and a time column sits on the left. Pixel positions and times are converted both ways by
 * PtToDatetime and DateTimeToPt, and painting, hit-testing and editing all rely on these two
 * methods. A mouse-down picks an event and sets a move or resize mode, mouse moves or drag-over
 * events shift its times in 5-minute steps, and a mouse-up or drop saves the change. Double-click,
 * paste and the new-event command create events in the selected calendar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using DDay.iCal;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using Jalveren.BigCalendar.Core;

namespace Jalveren.BigCalendar.Controls
{
	/// <summary>
	/// Summary description for WeekCalendarPanel.
	/// </summary>
	public class WeekCalendarPanel : BaseCalendarPanel
	{
		/// <summary>
		/// Width in pixels of the left column that holds the hour labels; day cells are offset
		/// right by this amount.
		/// </summary>
		public static int TimeWidth = 60;
		/// <summary>
		/// Pixel height of one half-hour row; 48 rows give the 1440-pixel minimum height that
		/// PrepareBmp enforces.
		/// </summary>
		protected static int HalfHourHeight = 30;
		protected List<Rectangle> Rects;
		/// <summary>
		/// Set by DetectOperation or OnDragEnter and cleared in OnMouseUp; HandleDrag shifts the
		/// whole event only while this is set.
		/// </summary>
		bool moving;
		/// <summary>
		/// Top-edge resize mode; HandleDrag checks it before resizingDown and moving, so it takes
		/// priority.
		/// </summary>
		bool resizingUp;
		/// <summary>
		/// Bottom-edge resize mode, set by DetectOperation when the press lands within 5 pixels of
		/// the event's lower edge.
		/// </summary>
		bool resizingDown;
		/// <summary>
		/// Marks the selected event as edited but not yet saved; OnMouseUp saves it and clears the
		/// flag.
		/// </summary>
		bool isChanged;
		/// <summary>
		/// Lets subclasses turn off the highlight that DrawBackground paints on selected day cells.
		/// </summary>
		protected bool DrawSelected = true;

		private System.ComponentModel.IContainer components = null;


		/// <summary>
		/// Turns on double-buffered user painting, builds the week around today, and copies its
		/// first and last dates into Start and End for event queries.
		/// </summary>
		public WeekCalendarPanel()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			AllowDrop = true;

			InternalCalendarView.View = ViewType.Week;
			InternalCalendarView.SelectedDate = DateTime.Now;
			InternalCalendarView.BuildWeekList();
			Start = InternalCalendarView.FirstDate;
			End = InternalCalendarView.LastDate;
			InternalCalendarView.IsTitleShow = false;
			InternalCalendarView.IsSubTitleShow = false;
			InternalCalendarView.SubTitleHeight = 20;
			AutoScroll = false;
			Rects = new List<Rectangle>();
		}
		/// <summary>
		/// Builds the week that contains dateValue. Unlike the default constructor, it sets no
		/// paint styles and leaves AutoScroll as it was.
		/// </summary>
		public WeekCalendarPanel(DateTime dateValue)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			AllowDrop = true;
			InternalCalendarView.View = ViewType.Week;
			InternalCalendarView.SelectedDate = dateValue;
			InternalCalendarView.BuildWeekList();
			Start = InternalCalendarView.FirstDate;
			End = InternalCalendarView.LastDate;
			InternalCalendarView.IsTitleShow = false;
			InternalCalendarView.IsSubTitleShow = false;
			InternalCalendarView.SubTitleHeight = 20;
			Rects = new List<Rectangle>();
		}
		/// <summary>
		/// Staggers overlapping event boxes. Every overlapping pair (a before b) loses 10 pixels of
		/// width each, down to a floor of 15, and b is also moved 10 pixels right. Example: two
		/// 100-wide boxes at x=200 become 90 wide at x=200 and x=210. A box that overlaps several
		/// others shrinks and shifts once per pair.
		/// </summary>
		protected virtual void AlignEvents()
		{
			for (int a = 0; a < eventViewList.Count; a++)
			{
				for (int b = a + 1; b < eventViewList.Count; b++)
				{
					CalendarEvent event_a = eventViewList[a];
					CalendarEvent event_b = eventViewList[b];
					// Only Rects[0] is tested; CalcEventViewRects always leaves exactly one
					// rectangle per event.
					Rectangle rect_a = event_a.Rects[0].Rect;
					RectExtend rect;
					if (rect_a.IntersectsWith(event_b.Rects[0].Rect))
					{
						rect = event_a.Rects[0];
						if ((rect.Rect.Width - 10) >= 15)
						{
							rect.Rect.Width -= 10;
						}
						else
						{
							rect.Rect.Width = 15;
						}
						// The narrowed rectangle is written back into the list entry so later
						// pairs and the render pass see it.
						event_a.Rects[0] = rect;

						rect = event_b.Rects[0];
						if ((rect.Rect.Width - 10) >= 15)
						{
							rect.Rect.Width -= 10;
						}
						else
						{
							rect.Rect.Width = 15;
						}
						// Shifting b right keeps the earlier event's left edge visible under the
						// later one.
						rect.Rect.Offset(10, 0);
						event_b.Rects[0] = rect;
					}
				}
			}
		}
		#region Overrides
		/// <summary>
		/// Paints the grid behind the events: background, day-cell borders, selected-cell
		/// highlight, then hour and half-hour lines with hour labels in the time column.
		/// </summary>
		protected override void DrawBackground()
		{
			base.DrawBackground();
			// Cells fill the width left after the time column and the vertical scrollbar, and span
			// the full bitmap height.
			InternalCalendarView.Resize((this.Width + 1) - TimeWidth - SystemInformation.VerticalScrollBarWidth, OffBmp.Height);
			// Moves every cell right by TimeWidth so the time column stays clear.
			InternalCalendarView.OffsetCells(TimeWidth, 0);

			GdiUtils gdiUtils = new GdiUtils(OffBmp);
			Rectangle rootRect = new Rectangle(0, 0, OffBmp.Width, OffBmp.Height);
			ThemeRender render1 = ThemeRender.GetRender("Background");
			render1.Render(rootRect, gdiUtils);

			foreach (CellView col in InternalCalendarView.CellList)
			{
				ThemeRender render2 = ThemeRender.GetRender("CellBorder");
				render2.Render(col.r, gdiUtils);

				if (col.IsSelected && DrawSelected)
				{
					ThemeRender renderSelected = ThemeRender.GetRender("CellSelectedBackground");
					renderSelected.Render(col.r, gdiUtils);
				}
			}

			//画时间。

			DateTime dateFormat = new DateTime(2000, 2, 1);

			// One iteration per half-hour boundary: even a draws the hour line with "CellBorder",
			// odd a draws the half-hour line with "CellBorder2".
			for (int a = 0; a < 48; a++)
			{
				Point pointLeft = new Point(TimeWidth, a * HalfHourHeight);
				Point pointRight = new Point(Width, a * HalfHourHeight);
				if (a % 2 == 0)
				{
					ThemeRender render = ThemeRender.GetRender("CellBorder");
					render.Render(pointLeft, pointRight, gdiUtils);
				}
				else
				{
					// At a = 47 the label would be 24:00, so none is drawn there.
					if (a != 47)
					{
						// The label box starts on the half-hour line and is two rows tall, so it
						// straddles the next hour line. For a = 1 it covers y 30 to 90 and shows
						// 1:00.
						Rectangle rectT = new Rectangle(0, a * HalfHourHeight, TimeWidth, HalfHourHeight * 2);
						// Only the time of day is used. (a + 1) / 2 gives whole hours for odd a,
						// e.g. a = 19 gives 10 hours and the label 10:00.
						DateTime dt = dateFormat.AddHours(((double)(a + 1) / 2));
						string timeString = dt.ToShortTimeString();
						ThemeRender timeRender = ThemeRender.GetRender("TimeFont");
						timeRender.Render(timeString, rectT, gdiUtils);
					}
					ThemeRender render = ThemeRender.GetRender("CellBorder2");
					render.Render(pointLeft, pointRight, gdiUtils);
				}
			}
			gdiUtils.Dispose();
		}
		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
		}
		/// <summary>
		/// Converts a content-space point to a date and time. The date comes from the first cell
		/// whose r contains the point, and the minutes come from the point's share of the bitmap
		/// height. When no cell matches, it returns default(DateTime), which callers test against
		/// new DateTime().
		/// </summary>
		protected DateTime PtToDatetime(Point pt)
		{
			// Points in the time column are pulled just past it, so they map to the first day
			// column instead of to no cell.
			if (pt.X < TimeWidth)
			{
				pt.X = TimeWidth + 1;
			}
			bool detected = false;
			DateTime dateTime = new DateTime();
			foreach (CellView cell in InternalCalendarView.CellList)
			{
				if (cell.r.Contains(pt))
				{
					dateTime = cell.Date;
					detected = true;
					break;
				}
			}
			if (detected)
			{
				// Linear scale over 1440 minutes per day. With the 1440-pixel minimum height, y =
				// 600 gives 600 minutes, so 10:00 on the cell's date.
				int minutesPast = pt.Y * 1440 / OffBmp.Height;
				dateTime = dateTime.AddMinutes(minutesPast);
			}
			return dateTime;
		}

		/// <summary>
		/// Translate a DateTime into a point.
		/// </summary>
		/// <param name="dateValue"></param>
		/// <returns>the point</returns>
		protected Point DateTimeToPt(DateTime dateValue)
		{
			// X is taken from the cell whose Date equals the value's date and stays 0 when the
			// date is outside the shown week. CalcEventViewRects and DrawContent treat X = 0 as
			// not visible.
			Point result = new Point();
			foreach (CellView cell in InternalCalendarView.CellList)
			{
				if (dateValue.Date == cell.Date)
				{
					result.X = cell.r.X;
				}
			}
			TimeSpan ts = dateValue - dateValue.Date;
			// The inverse of PtToDatetime's scale. Minutes are truncated before scaling, so
			// seconds are dropped; at 1440 pixels, 10:30 maps to y = 630.
			result.Y = (int)ts.TotalMinutes * OffBmp.Height / 1440;
			return result;
		}

		/// <summary>
		/// Lays out every timed, single-day event, then paints in three passes so that layering is
		/// fixed: events from other calendars first, then unselected ones from ActiveCalendar, then
		/// the selected event on top.
		/// </summary>
		protected override void DrawContent()
		{
			base.DrawContent();

			foreach (CalendarEvent vk in eventViewList)
			{
				if (!vk.EventData.IsAllDay && !vk.IsMultiDay)
				{
					CalcEventViewRects(vk);
					// IsSolid marks events whose parent is ActiveCalendar, which OnMouseDown sets
					// to the calendar of the clicked event.
					vk.IsSolid = ((object)vk.EventData.Parent == (object)ActiveCalendar) ? true : false;
				}
			}

			// Alignment must run after all rectangles are computed and before painting, because it
			// compares every pair.
			AlignEvents();

			foreach (CalendarEvent vk in eventViewList)
			{
				if (!vk.EventData.IsAllDay && !vk.IsMultiDay)
				{
					Rectangle rect = vk.Rects[0].Rect;
					// rect.X > 0 skips events whose start date has no column this week.
					if (rect.X > 0 & !vk.IsSolid)
					{
						RenderEventView(vk);
					}
				}
			}
			CalendarEvent vk2 = null;
			foreach (CalendarEvent vk in eventViewList)
			{
				if (!vk.EventData.IsAllDay && !vk.IsMultiDay)
				{
					Rectangle rect = vk.Rects[0].Rect;
					if (rect.X > 0 & vk.IsSolid & !vk.IsSelected)
					{
						RenderEventView(vk);
					}
				}
				// The selected event is kept for last and drawn after the loop. If several are
				// flagged, the last one in the list wins.
				if (vk.IsSelected)
				{
					vk2 = vk;
				}
			}

			if (vk2 != null)
			{
				RenderEventView(vk2);
			}
		}

		/// <summary>
		/// Only timed events that stay within one day belong in this grid; all-day and multi-day
		/// events are left out.
		/// </summary>
		protected override bool NeedAddToEventViewList(CalendarEvent ev)
		{
			return (!ev.EventData.IsAllDay && !ev.IsMultiDay);
		}

		/// <summary>
		/// Draws one event box and records the area its summary text occupies in ev.TextRect, which
		/// OnClick hit-tests to start title editing.
		/// </summary>
		protected void RenderEventView(CalendarEvent ev)
		{
			GdiUtils utils = new GdiUtils(OffBmp);
			Rectangle rect = ev.Rects[0].Rect;
			// Selection state is passed twice, so a selected event is drawn with both selection
			// styles on.
			utils.DrawRoundRect(rect, 5, ev.Color, ev.IsSelected, ev.IsSelected , false);
			Rectangle textRect = rect;
			StringFormat sf = new StringFormat();
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.Alignment = StringAlignment.Near;
			sf.FormatFlags = StringFormatFlags.LineLimit;
			// A 12x12 padlock slot in the top-right corner, 15 pixels in from the right edge, used
			// only for read-only events.
			Rectangle readOnlyRect = rect;
			readOnlyRect.X = readOnlyRect.Right - 15;
			readOnlyRect.Width = 12;
			readOnlyRect.Height = 12;
			if(ev.IsReadOnly)
			{
				utils.Canvas.DrawImage(BelroFen.Properties.Resources.padlock_closed, readOnlyRect);
			}
			// Boxes taller than one half-hour row get a 15-pixel start-time line above the
			// summary. Shorter boxes show the summary alone.
			if (rect.Height > HalfHourHeight)
			{
				TextRender render = (ThemeRender.GetRender("EventFont") as TextRender);
				Rectangle upperRect = rect;
				upperRect.Height = 15;
				// The start time is converted from UTC to local time, the same as in
				// CalcEventViewRects, so the label matches the box position.
				utils.DrawString(ev.ObjOccurrence.Period.StartTime.UTC.ToLocalTime().ToShortTimeString()
					, render.Font, upperRect, render.Color, sf);
				rect.Y += upperRect.Height;
				textRect = rect;
				textRect.Height -= 15;
				utils.DrawString(ev.EventData.Summary, render.Font,textRect
					, render.Color, sf);
				ev.TextRect = utils.CalcEventTextRect(ev.Summary, textRect);
			}
			else
			{
				TextRender render = (ThemeRender.GetRender("EventFont") as TextRender);
				utils.DrawString(ev.EventData.Summary
					, render.Font,textRect
					, render.Color, sf);
				ev.TextRect = utils.CalcEventTextRect(ev.Summary, textRect);
			}

			utils.Dispose();
		}

		/// <summary>
		/// Rebuilds e.Rects as a single rectangle. Its top comes from the local start time and its
		/// height from the local end time, both through DateTimeToPt, and its width is that of the
		/// first cell.
		/// </summary>
		protected Rectangle CalcEventViewRects(CalendarEvent e)
		{
			e.Rects.Clear();
			Rectangle temp = new Rectangle();
			Point tempPoint;
			tempPoint = DateTimeToPt(e.ObjOccurrence.Period.StartTime.UTC.ToLocalTime());
			temp.X = tempPoint.X;
			temp.Y = tempPoint.Y;

			// When the start date is outside the week, X is 0 and width and height stay 0, so the
			// event is neither drawn nor hit by clicks.
			if (tempPoint.X > 0)
			{
				tempPoint = DateTimeToPt(e.ObjOccurrence.Period.EndTime.UTC.ToLocalTime());
				temp.Width = InternalCalendarView.CellList[0].r.Width;
				temp.Height = tempPoint.Y - temp.Y;
				// Very short events keep a 20-pixel minimum so they stay clickable. A 10-minute
				// event at 1440 pixels would be 10 pixels tall, so it is raised to 20.
				if (temp.Height < 20)
				{
					temp.Height = 20;
				}
			}
			RectExtend re = new RectExtend();
			re.Rect = temp;
			e.Rects.Add(re);
			return temp;
		}
		/// <summary>
		/// Rebuilds the bitmap at the new size and hides the horizontal scrollbar, which is not
		/// used because columns always fit the width.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Rectangle r = GetBounds(this.Width, this.Height);
			this.Width = r.Width;
			this.Height = r.Height;
			PrepareBmp();
			this.HorizontalScroll.Visible = false;
		}
		/// <summary>
		/// Handles two left-button gestures: dragging a selected event, and drawing a time range on
		/// empty space to create an event. Both need a selected calendar that is active and allows
		/// new events.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Right)
				return;
			Point location = e.Location;
			// Mouse positions are converted to content space so they match the event rectangles
			// and pressPoint after scrolling.
			location = GetScrollPoint(location);

			ChangeOperationState(location);
			if (CalendarManager.SelectedCalendar != null && CalendarManager.SelectedCalendar.IsActive
				&& CalendarManager.SelectedCalendar.CanCreateEvent)
			{
				// A pressed event changes only after IsOutOfRect(pressPoint, 6, location) holds,
				// so a plain click does not move it.
				if ((mouseoperate.SelectedEventView != null) & (e.Button == MouseButtons.Left))
				{
					if (mouseoperate.SelectedEventView.ObjCalendarInfo.CanCreateEvent && IsOutOfRect(pressPoint, 6, location))
					{
						// Moves hand the event to OLE drag and drop, which OnDragOver and
						// OnDragDrop then handle. Edge resizes are applied right away through
						// HandleDrag.
						if (mouseoperate.Operate == OperationOfMouse.drag)
						{
							isInPanelDrag = true;
							this.DoDragDrop(mouseoperate.SelectedEventView, DragDropEffects.Move);
						}
						else
						{
							HandleDrag(location);
						}
						return;
					}
				}
				else if (e.Button == MouseButtons.Left)
				{
					// The live cursor position is read again rather than e.Location, then
					// converted to content space.
					Point location2 = this.PointToClient(Cursor.Position);
					location2 = GetScrollPoint(location2);
					DateTime datetime1 = this.PtToDatetime(pressPoint);
					DateTime datetime2 = this.PtToDatetime(location2);
					// A new event is only drawn within one day and after at least 20 pixels of
					// travel, which is 20 minutes at 1440 pixels.
					if (datetime1.Date == datetime2.Date && Math.Abs(pressPoint.Y - location2.Y) >= 20)
					{
						// The points are ordered so the upper one becomes the start, whichever way
						// the user dragged.
						if (pressPoint.Y < location2.Y)
						{
							mouseoperate.SelectedEventView = this.CreatingNewEvent(pressPoint, location2);
						}
						else
						{
							mouseoperate.SelectedEventView = this.CreatingNewEvent(location2, pressPoint);
						}
						// isChanged makes OnMouseUp save the new event.
						isChanged = true;
						if (mouseoperate.SelectedEventView != null)
						{
							mouseoperate.Operate = OperationOfMouse.resize;
							eventViewList.Add(mouseoperate.SelectedEventView);
							if (SelectedItemChanged != null)
							{
								SelectedItemChanged(SenderType.WeekPanel, mouseoperate.SelectedEventView);
							}
						}
						this.PrepareBmp();
						base.DrawBmptoWindow();
						// Run on the current point, which lies on an edge of the new box, so
						// further movement resizes it.
						this.DetectOperation(location2);
					}
				}
			}
		}
		/// <summary>
		/// Sets the cursor to a resize shape within 5 pixels inside the selected event's top or
		/// bottom edge, or while a resize is running. When BetweenRectV rejects the point, both
		/// resize flags are cleared.
		/// </summary>
		protected void ChangeOperationState(Point pt)
		{
			if (mouseoperate.SelectedEventView != null)
			{
				if (mouseoperate.SelectedEventView.Rects.Count == 0)
				{
					return;
				}
				if (BetweenRectV(mouseoperate.SelectedEventView.Rects[0].Rect, pt))
				{
					if (pt.Y - mouseoperate.SelectedEventView.Rects[0].Rect.Y < 5
						&& pt.Y - mouseoperate.SelectedEventView.Rects[0].Rect.Y > 0)
					{
						Cursor.Current = Cursors.HSplit;
					}
					else
						if (mouseoperate.SelectedEventView.Rects[0].Rect.Y + mouseoperate.SelectedEventView.Rects[0].Rect.Height - pt.Y < 5
							&& mouseoperate.SelectedEventView.Rects[0].Rect.Y + mouseoperate.SelectedEventView.Rects[0].Rect.Height - pt.Y > 0)
						{
							Cursor.Current = Cursors.HSplit;
						}
						else if (resizingUp || resizingDown)
						{
							Cursor.Current = Cursors.HSplit;
						}
						else
						{
							Cursor.Current = Cursors.Default;
						}
				}
				else
				{
					resizingUp = false;
					resizingDown = false;
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Builds an unsaved event in the selected calendar from two points, with both times
		/// snapped to the nearest 5 minutes. It returns null when no calendar is selected, but
		/// newEvent is set in either case.
		/// </summary>
		protected CalendarEvent CreatingNewEvent(Point pointStart, Point pointEnd)
		{
			newEvent = true;
			
			DateTime dtstart = PtToDatetime(pointStart);
			DateTime dtend = PtToDatetime(pointEnd);

			// 修正时间到5分钟的倍数
			if (dtstart.Minute % 5 > 2)
				dtstart = dtstart.AddMinutes(5 - (dtstart.Minute % 5));
			else
				dtstart = dtstart.AddMinutes(-(dtstart.Minute % 5));

			// Example of the snapping: 10:13 has remainder 3, which is more than 2, so it rounds
			// up to 10:15; 10:12 rounds down to 10:10.
			if (dtend.Minute % 5 > 2)
				dtend = dtend.AddMinutes(5 - (dtend.Minute % 5));
			else
				dtend = dtend.AddMinutes(-(dtend.Minute % 5));

			if (CalendarManager.SelectedCalendar != null)
			{
				CalendarEvent ev = new CalendarEvent();
				ev.IsMultiDay = false;
				ev.EventData = CalendarManager.SelectedCalendar.CalObject.CreateEvent();
				ev.EventData.Start = new iCalDateTime(dtstart);
				ev.EventData.End = new iCalDateTime(dtend);
				ev.EventData.Duration = ev.EventData.End - ev.EventData.Start;
				if (ev.EventData.Last_Modified == null)
				{
					ev.EventData.Last_Modified = new iCalDateTime();
				}
				ev.EventData.Last_Modified.IsUniversalTime = true;
				ev.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();

				ev.Color = CalendarManager.SelectedCalendar.Color;
				ev.IsSelected = true;
				DDay.iCal.DataTypes.Text summary
					= new DDay.iCal.DataTypes.Text();
				summary.Value = Languages.GetResString("CCalendarCalendarBoxNewEventMenuItem");
				ev.EventData.Summary = summary;
				ev.ObjCalendarInfo = CalendarManager.SelectedCalendar;
				// The view object needs an occurrence; the first occurrence at the start time is
				// used.
				ev.ObjOccurrence = ev.EventData.GetOccurrences(ev.EventData.Start)[0];
				return ev;
			}
			return null;
		}
		/// <summary>
		/// Applies the pointer's movement since mouseoperate.Date to the selected event as a top
		/// resize, bottom resize or move, checked in that order. Every change is snapped to 5
		/// minutes, and the leftover minutes are carried in mouseoperate.Date.
		/// </summary>
		protected void HandleDrag(Point pt)
		{
			DateTime date = PtToDatetime(pt);
			// A point outside every day cell gives default(DateTime), so the event is left alone.
			if (date == new DateTime())
			{
				return;
			}
			TimeSpan timeDiff = date - mouseoperate.Date;
			if (mouseoperate.SelectedEventView == null)
			{
				return;
			}
			if (!mouseoperate.SelectedEventView.ObjCalendarInfo.CanCreateEvent)
			{
				return;
			}
			#region resize y
			if (resizingUp)
			{
				int minutes = (int)timeDiff.TotalMinutes;
				Point location = this.PointToClient(Cursor.Position);
				location = GetScrollPoint(location);
				iCalDateTime datetime = new iCalDateTime(this.PtToDatetime(location));
				// A top resize only works within the event's start day and must leave at least 20
				// minutes before the end.
				if (datetime.Date == mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.Date)
				{
					TimeSpan tsTemp = mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.Value.Subtract(datetime.Value);
					// Nothing changes until the start minute's remainder plus the movement reaches
					// 5 minutes in either direction.
					if (tsTemp.TotalMinutes >= 20 && Math.Abs(mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.Minute % 5 + minutes) >= 5)
					{
						// Example: a start at 10:10 with a 7-minute movement gives (0 + 7) % 5 =
						// 2, so the start moves 5 minutes to 10:15. For -7 minutes, C# remainder
						// gives -2, so the move is -5.
						int tempNum = (mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.Minute % 5 + minutes) % 5;
						datetime = mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.AddMinutes(minutes - tempNum);
						mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime = mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.AddMinutes(minutes - tempNum);
						mouseoperate.SelectedEventView.EventData.Start = datetime;

						if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
						{
							mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
						}
						mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
						mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();

						mouseoperate.SelectedEventView.EventData.Duration = mouseoperate.SelectedEventView.EventData.DTEnd - mouseoperate.SelectedEventView.EventData.DTStart;
						// Moving the anchor back by the unused remainder keeps those 2 minutes in
						// the next timeDiff, so slow drags still add up.
						mouseoperate.Date = date.AddMinutes(-tempNum);
						HandleSelectedEventView(true);
					}
				}
			}
			#endregion
			else
				#region resize lower
				if (resizingDown)
				{
					Point locationTemp = this.PointToClient(Cursor.Position);
					pt = GetScrollPoint(locationTemp);
					int minutes = (int)timeDiff.TotalMinutes;
					iCalDateTime datetime = new iCalDateTime(this.PtToDatetime(pt));
					// A bottom resize stays on the end day and keeps at least 20 minutes after the
					// start.
					if (datetime.Date == mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.Date)
					{
						DateTime tempSpan = datetime.Value;
						if (tempSpan.Subtract(mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.Value).TotalMinutes >= 20 &&
							Math.Abs(mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.Minute % 5 + minutes) >= 5)
						{
							int tempNum = (mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.Minute % 5 + minutes) % 5;
							datetime = mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.AddMinutes(minutes - tempNum);
							mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime = mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.AddMinutes(minutes - tempNum);
							mouseoperate.SelectedEventView.EventData.End = datetime;
							if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
							{
								mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
							}
							mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
							mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();
							mouseoperate.SelectedEventView.EventData.Duration = mouseoperate.SelectedEventView.EventData.DTEnd - mouseoperate.SelectedEventView.EventData.DTStart;
							mouseoperate.Date = date.AddMinutes(-tempNum);
							HandleSelectedEventView(true);
						}
					}
				}
				#endregion
				else
					#region drag and drop
					if (moving)
					{
						int minutes = (int)timeDiff.TotalMinutes;
						if (Math.Abs(mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.Minute % 5 + minutes) >= 5)
						{
							int tempNum = (mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.Minute % 5 + minutes) % 5;
							iCalDateTime tempS = mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.AddMinutes(minutes - tempNum);
							iCalDateTime tempE = mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.AddMinutes(minutes - tempNum);

							// Both Start/End and the occurrence period shift by the same snapped
							// amount, so the duration stays the same.
							if (IsMovable(tempS.Date, tempE.Date, mouseoperate.SelectedEventView))
							{
								mouseoperate.SelectedEventView.EventData.Start = mouseoperate.SelectedEventView.EventData.Start.AddMinutes(minutes - tempNum);
								mouseoperate.SelectedEventView.EventData.End = mouseoperate.SelectedEventView.EventData.End.AddMinutes(minutes - tempNum);
								mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime = tempS;
								mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime = tempE;
								if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
								{
									mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
								}
								mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
								mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();
								mouseoperate.SelectedEventView.EventData.Duration = mouseoperate.SelectedEventView.EventData.DTEnd - mouseoperate.SelectedEventView.EventData.DTStart;
								mouseoperate.Date = date.AddMinutes(-tempNum);
								HandleSelectedEventView(true);
							}
						}
					}
					#endregion
			// Redraws after every call that gets past the early returns, even when no threshold
			// was crossed.
			PrepareBmp();
			DrawBmptoWindow();
		}
		/// <summary>
		/// Stamps DTStamp and Last-Modified with the current UTC time and sets isChanged, so
		/// OnMouseUp or OnDragDrop will save the event.
		/// </summary>
		private void HandleSelectedEventView(bool val)
		{
			isChanged = val;
			mouseoperate.SelectedEventView.EventData.DTStamp.IsUniversalTime = val;
			mouseoperate.SelectedEventView.EventData.DTStamp.Value = DateTime.Now.ToUniversalTime();
			if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
			{
				mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
			}
			mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
			mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();
		}
		/// <summary>
		/// Accepts a move when the shifted start and end fall on the same date. Otherwise it
		/// returns true only when neither comparison against the current occurrence finds a
		/// difference.
		/// </summary>
		protected bool IsMovable(iCalDateTime tempS, iCalDateTime tempE, CalendarEvent SelectedEventView)
		{
			if (tempS.Date != mouseoperate.SelectedEventView.ObjOccurrence.Period.StartTime.UTC.ToLocalTime().Date
				|| tempE.Date != mouseoperate.SelectedEventView.ObjOccurrence.Period.EndTime.UTC.ToLocalTime())
			{
				if (tempS.Date == tempE.Date)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// On an event, it opens the editor through EditCalendarEvent. On empty space, it creates
		/// and saves a 30-minute event at the snapped click time in the selected calendar. With no
		/// usable calendar it shows one of two messages, depending on whether any calendar exists.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			bool detected = false;
			// Resets the click counter so OnClick does not also start title editing after a
			// double-click.
			clickNum = 0;
			CalendarEvent temp = null;
			if (mouseoperate.SelectedEventView != null)
			{
				detected = EditCalendarEvent();
				if (detected)
				{
					if (ItemChanged != null)
					{
						ItemChanged(SenderType.WeekPanel, null);
					}
				}
			}
			else
			{
				if (CalendarManager.SelectedCalendar != null && CalendarManager.SelectedCalendar.IsActive)
				{
					if (CalendarManager.SelectedCalendar.CanCreateEvent)
					{
						Point location = GetScrollPoint(e.Location);
						DateTime dtStart = PtToDatetime(location);
						if (dtStart != new DateTime())
						{
							temp = new CalendarEvent();
							// 修正时间到5分钟的倍数
							if (dtStart.Minute % 5 > 2)
								dtStart = dtStart.AddMinutes(5 - (dtStart.Minute % 5));
							else
								dtStart = dtStart.AddMinutes(-(dtStart.Minute % 5));

							temp.IsMultiDay = false;
							temp.EventData = CalendarManager.SelectedCalendar.CalObject.CreateEvent();
							temp.EventData.Start = new iCalDateTime(dtStart);
							// New events from a double-click are always 30 minutes long.
							temp.EventData.End = temp.EventData.Start.AddMinutes(30);
							temp.EventData.Duration = temp.EventData.End - temp.EventData.Start;
							if (temp.EventData.Last_Modified == null)
							{
								temp.EventData.Last_Modified = new iCalDateTime();
							}
							temp.EventData.Last_Modified.IsUniversalTime = true;
							temp.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();

							temp.Color = CalendarManager.SelectedCalendar.Color;
							DDay.iCal.DataTypes.Text summary
								= new DDay.iCal.DataTypes.Text();
							summary.Value = Languages.GetResString("CCalendarCalendarBoxNewEventMenuItem");
							temp.EventData.Summary = summary;
							temp.ObjCalendarInfo = CalendarManager.SelectedCalendar;
							temp.ObjOccurrence = temp.EventData.GetOccurrences(temp.EventData.Start)[0];
							temp.IsSelected = true;
							detected = true;
							mouseoperate.SelectedEventView = temp;
							if (mouseoperate.SelectedEventView != null)
							{
								mouseoperate.Operate = OperationOfMouse.none;
								mouseoperate.Location = location;
								mouseoperate.Date = PtToDatetime(e.Location);
								// Adding the event to eventViewList makes it visible at once,
								// before the calendar collection is rebuilt.
								eventViewList.Add(mouseoperate.SelectedEventView);
								if (SelectedItemChanged != null)
								{
									SelectedItemChanged(SenderType.WeekPanel, mouseoperate.SelectedEventView);
								}
							}
							this.PrepareBmp();
							DrawBmptoWindow();
							newEvent = true;
						}
					}
				}//没有选中的可编辑日历
				else
				{
					if (CalendarManager.Instance().GetCalendarTotalNum() > 0)
					{
						System.Windows.Forms.MessageBox.Show(Languages.GetResString("CCalendarPromptMsgPlsSelectCalendar1"), Languages.GetResString("CCalendarPromptTitleInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(Languages.GetResString("CCalendarPromptMsgPlsSelectCalendar2"), Languages.GetResString("CCalendarPromptTitleInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					return;
				}
			}

			if (detected)
			{
				// The edit path reaches here with temp null and returns, so only newly created
				// events are saved.
				if (temp == null)
					return;
				if (CalendarManager.SelectedCalendar != null)
				{
					CalendarManager.SelectedCalendar.CalObject.SaveToIcs();
					SelectablePanel.RefreshiCalendar();
				}

				if (ItemChanged != null)
				{
					ItemChanged(SenderType.WeekPanel, null);
				}
			}
			// Rebuilds the calendar collection after any double-click that creates no event, and
			// after one that does.
			objCalendars.BuildCalendarCollection();
		}
		/// <summary>
		/// Turns a client point into a content point. AutoScrollPosition.Y is zero or negative, so
		/// its absolute value is the scroll offset; scrolled 300 pixels, client y 50 becomes 350.
		/// </summary>
		private Point GetScrollPoint(Point src)
		{
			Point p = src;
			p.Y += Math.Abs(this.AutoScrollPosition.Y);
			return p;
		}
		/// <summary>
		/// Pastes a copy of eventData at the last mouse-down point in destCalendar, then saves that
		/// calendar and rebuilds the collection.
		/// </summary>
		public override void PasteEventAtPoint(Event eventData, CalendarInfo destCalendar)
		{
			// isFocusOn is set by OnMouseDown, so pasting only works after the panel has been
			// clicked.
			if (!isFocusOn)
				return;
			Event e = eventData.Copy();
			// The copy gets a fresh UID so it is a separate event from the source.
			e.UID = Guid.NewGuid().ToString();
			PutEventAtPoint(e, this.pressPoint);
			destCalendar.CalObject.AddChild(e);
			destCalendar.CalObject.SaveToIcs();
			CalendarManager.Instance().BuildCalendarCollection();
			SelectablePanel.RefreshiCalendar();
			return;
		}
		public override void NewEventAtPoint()
		{
			if (!isFocusOn)
				return;
			if (CalendarManager.SelectedCalendar != null)
			{
				if (CalendarManager.SelectedCalendar.CanCreateEvent)
				{
					// pressPoint is the last mouse-down point in content space. Unlike a
					// double-click, the time is not snapped to 5 minutes here.
					DateTime dtStart = PtToDatetime(pressPoint);
					if (dtStart != new DateTime())
					{
						CalendarEvent temp = new CalendarEvent();
						temp.IsMultiDay = false;
						temp.EventData = CalendarManager.SelectedCalendar.CalObject.CreateEvent();

						// Limiting the start to 23:29 keeps the 30-minute event on the same day; a
						// press at 23:50 gives 23:29 to 23:59.
						DateTime maxDate = dtStart.Date.AddDays(1).AddMinutes(-31); // 23:29
						if (dtStart > maxDate)
							dtStart = maxDate;

						temp.EventData.Start = new iCalDateTime(dtStart);
						temp.EventData.End = temp.EventData.Start.AddMinutes(30);
						if (temp.EventData.Last_Modified == null)
						{
							temp.EventData.Last_Modified = new iCalDateTime();
						}
						temp.EventData.Last_Modified.IsUniversalTime = true;
						temp.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();

						temp.Color = CalendarManager.SelectedCalendar.Color;
						DDay.iCal.DataTypes.Text summary
							= new DDay.iCal.DataTypes.Text();
						summary.Value = Languages.GetResString("CCalendarCalendarBoxNewEventMenuItem");
						temp.EventData.Summary = summary;
						temp.ObjCalendarInfo = CalendarManager.SelectedCalendar;
						temp.ObjOccurrence = temp.EventData.GetOccurrences(temp.EventData.Start)[0];
						temp.IsSelected = true;
						CalendarManager.SelectedCalendar.CalObject.SaveToIcs();
						mouseoperate.SelectedEventView = temp;
						if (mouseoperate.SelectedEventView != null)
						{
							mouseoperate.Operate = OperationOfMouse.none;
							eventViewList.Add(mouseoperate.SelectedEventView);
							if (SelectedItemChanged != null)
							{
								SelectedItemChanged(SenderType.WeekPanel, mouseoperate.SelectedEventView);
							}
						}
						this.PrepareBmp();
						DrawBmptoWindow();
						if (PanelGetFocus != null)
						{
							PanelGetFocus(SenderType.WeekPanel, null);
						}
						// A new event saves only if isChanged was already set by an earlier edit.
						if (mouseoperate.SelectedEventView != null && isChanged)
						{
							if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
							{
								mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
							}
							mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
							mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();
							
							mouseoperate.SelectedEventView.ObjCalendarInfo.CalObject.SaveToIcs();
							isChanged = false;
						}
						objCalendars.BuildCalendarCollection();
						// Starts in-place title editing for the new event.
						TitleEdited(this, this);
						editing = true;
						SelectablePanel.RefreshiCalendar();
						return;
					}
				}
			}//没有选中的日历
			else
			{
				if (CalendarManager.Instance().GetCalendarTotalNum() > 0)
				{
					System.Windows.Forms.MessageBox.Show(Languages.GetResString("CCalendarPromptMsgPlsSelectCalendar1"), Languages.GetResString("CCalendarPromptTitleInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(Languages.GetResString("CCalendarPromptMsgPlsSelectCalendar2"), Languages.GetResString("CCalendarPromptTitleInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				return;
			}
		}
		/// <summary>
		/// Moves eventData so it starts at the time under location. An all-day event becomes a
		/// one-hour timed event.
		/// </summary>
		protected void PutEventAtPoint(Event eventData, Point location)
		{
			TimeSpan duration;
			if (eventData.IsAllDay)
			{
				eventData.IsAllDay = false;
				duration = new TimeSpan(1, 0, 0);
			}
			else
			{
				duration = eventData.End - eventData.Start;
			}

			DateTime start = PtToDatetime(location);
			DateTime end = start.Add(duration);
			// When the event would run past midnight, it is pulled back to end at 23:59 on the
			// same day. A one-hour drop at 23:30 becomes 22:59 to 23:59.
			if (start.Date != end.Date)
			{
				eventData.End.Value = start.Date.AddDays(1).AddMinutes(-1);
				eventData.Start.Value = eventData.End.Value.Add(-duration);
			}
			else
			{
				eventData.Start.Value = start;
				eventData.End.Value = end;
			}
		}
		/// <summary>
		/// Records the press point, selects the day cell and event under it, counts repeated clicks
		/// on the same event, and fixes the anchor time and operation mode that HandleDrag and
		/// OnMouseMove use later.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Allows PasteEventAtPoint and NewEventAtPoint to run.
			isFocusOn = true;
			pressPoint.X = e.Location.X;
			pressPoint = GetScrollPoint(e.Location);
			DateTime dtselected = new DateTime();
			// Each cell is flagged from the hit test until the first match, and DrawBackground
			// highlights the flagged cells.
			foreach (CellView cell in InternalCalendarView.CellList)
			{
				cell.IsSelected = cell.r.Contains(pressPoint);
				if (cell.IsSelected)
				{
					dtselected = cell.Date;
					break;
				}
			}

			if (dtselected != new DateTime())
			{
				if (SelectedDateChanged != null)
				{
					SelectedDateChanged(SenderType.WeekPanel, PtToDatetime(e.Location).Date);
				}
			}
			// Every event is cleared first because the next loop stops at the first hit and does
			// not reset the events after it.
			mouseoperate.SelectedEventView = null;
			foreach (CalendarEvent vk in eventViewList)
			{
				vk.IsSelected = false;
			}
			foreach (CalendarEvent vk in eventViewList)
			{
				vk.IsSelected = vk.Rects[0].Rect.Contains(pressPoint);
				if (vk.IsSelected)
				{
					//如果矩形位置差异为0，则看是否是双击的现象
					if (clickRect != vk.Rects[0].Rect)
					{
						// A click on a different rectangle starts the count again at 1. A repeat
						// click on the same rectangle raises it, and OnClick starts title editing
						// at 2.
						clickRect = vk.Rects[0].Rect;
						clickNum = 1;
					}
					else
					{
						clickNum++;
					}
					// The clicked event's calendar becomes active, so DrawContent draws its events
					// solid.
					ActiveCalendar = (iCalendar)vk.EventData.Parent;
					mouseoperate.SelectedEventView = vk;
					mouseoperate.Location = pressPoint;
					if (ClickEvent != null)
					{
						ClickEvent(this, e);
					}
					break;
				}
			}
			if (SelectedItemChanged != null)
			{
				SelectedItemChanged(SenderType.WeekPanel, mouseoperate.SelectedEventView);
			}
			// This anchor is the reference time for the timeDiff computed in HandleDrag.
			this.mouseoperate.Date = PtToDatetime(pressPoint);
			// Must run after the selection is set, because it reads the selected event's
			// rectangle.
			this.DetectOperation(pressPoint);
			PrepareBmp();
			DrawBmptoWindow();
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
		}
		/// <summary>
		/// Chooses the operation from where the point lies on the selected event: within 5 pixels
		/// of the top edge resizes upward, within 5 pixels of the bottom edge resizes downward, and
		/// anywhere else inside starts a move. The 20-pixel minimum height keeps the two edge zones
		/// from overlapping.
		/// </summary>
		protected void DetectOperation(Point location)
		{
			if (mouseoperate.SelectedEventView != null)
			{
				// Top-edge resizes also reset the anchor to the edge point, so the resize is
				// measured from the edge and not from the original press.
				if (Math.Abs(location.Y - mouseoperate.SelectedEventView.Rects[0].Rect.Y) < 5)
				{
					if (BetweenRectV(mouseoperate.SelectedEventView.Rects[0].Rect, location))
					{
						resizingUp = true;
						mouseoperate.Operate = OperationOfMouse.resize;
						mouseoperate.Location = location;
						mouseoperate.Date = PtToDatetime(location);
					}
				}
				else
					if (Math.Abs(location.Y - (mouseoperate.SelectedEventView.Rects[0].Rect.Y + mouseoperate.SelectedEventView.Rects[0].Rect.Height)) < 5)
					{
						if (BetweenRectV(mouseoperate.SelectedEventView.Rects[0].Rect, location))
						{
							resizingDown = true;
							mouseoperate.Operate = OperationOfMouse.resize;
							mouseoperate.Location = location;
							mouseoperate.Date = PtToDatetime(location);
						}
					}
					else if (!(resizingUp || resizingDown))
					{
						// A move is chosen only when no resize is already running.
						if (mouseoperate.SelectedEventView.Rects[0].Rect.Contains(location))
						{
							moving = true;
							mouseoperate.Operate = OperationOfMouse.drag;
						}
					}
			}
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
		}
		/// <summary>
		/// Ends any gesture. It saves the edited event, starts title editing for a new event, and
		/// clears all operation flags.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (PanelGetFocus != null)
			{
				PanelGetFocus(SenderType.WeekPanel, null);
			}
			if (mouseoperate.SelectedEventView != null && isChanged)
			{
				// The occurrence's component is what gets saved, together with its updated
				// Last-Modified time.
				Event ev = (Event)mouseoperate.SelectedEventView.ObjOccurrence.Component;
				if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
				{
					mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
				}
				mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
				mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();
				mouseoperate.SelectedEventView.ObjCalendarInfo.CalObject.SaveEvent(ev, false);
				isChanged = false;
				SelectablePanel.RefreshiCalendar();
			}
			// newEvent is set by CreatingNewEvent and by double-click creation, so a newly drawn
			// event goes straight into title editing.
			if (newEvent)
			{
				newEvent = false;
				TitleEdited(this, e);
				editing = true;
			}
			moving = false;
			resizingUp = false;
			resizingDown = false;
			mouseoperate.Operate = OperationOfMouse.none;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// Saves the dragged event once the drop ends the move that HandleDrag applied during
			// OnDragOver.
			if (mouseoperate.SelectedEventView != null)
			{
				mouseoperate.Operate = OperationOfMouse.none;
				Event ev = (Event)mouseoperate.SelectedEventView.ObjOccurrence.Component;
				if (mouseoperate.SelectedEventView.EventData.Last_Modified == null)
				{
					mouseoperate.SelectedEventView.EventData.Last_Modified = new iCalDateTime();
				}
				mouseoperate.SelectedEventView.EventData.Last_Modified.IsUniversalTime = true;
				mouseoperate.SelectedEventView.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();

				mouseoperate.SelectedEventView.ObjCalendarInfo.CalObject.SaveEvent(ev, false);
				isChanged = false;
				// Recurring events are queried again so all their occurrences reflect the change.
				if (mouseoperate.SelectedEventView.EventData.RRule != null)
				{
					QueryEvents();
				}
				PrepareBmp();
				DrawBmptoWindow();
				SelectablePanel.RefreshiCalendar();
			}
			// ItemChanged is raised even when nothing was selected.
			if (ItemChanged != null)
			{
				ItemChanged(SenderType.WeekPanel, null);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (drgevent.Data == null)
			{
				return;
			}
			// Drags that carry no CalendarEvent under this format name are ignored and keep the
			// default effect.
			DragEvent = (CalendarEvent)(drgevent.Data.GetData("BelroFen.Kernel.Calendars.CalendarEvent"));
			if (DragEvent == null)
			{
				return;
			}
			// DragInHandle is raised only for drags that started outside this panel.
			if (!isInPanelDrag)
				if (DragInHandle != null)
				{
					DragInHandle(SenderType.WeekPanel, null);
				}
			if (DragEvent != null)
			{
				drgevent.Effect = DragDropEffects.Move;
				// An all-day event dragged in becomes one hour at the pointer. Only non-recurring
				// events are converted in place; a recurring one stays all-day. Remove and then
				// Add keep a single entry, placed at the end of the list.
				if (DragEvent.EventData.IsAllDay)
				{
					Point temp = this.PointToClient(Cursor.Position);
					temp = GetScrollPoint(temp);
					DateTime start = PtToDatetime(temp);
					DateTime end = start.AddHours(1);
					if (DragEvent.EventData.RRule == null)
					{
						DragEvent.EventData.IsAllDay = false;
						moving = true;
						mouseoperate.Operate = OperationOfMouse.drag;
						mouseoperate.Date = start;
						DragEvent.EventData.Start = new iCalDateTime(start);
						DragEvent.EventData.End = new iCalDateTime(end);
						DragEvent.EventData.Duration = end - start;
						DragEvent.ObjOccurrence.Period.StartTime = new iCalDateTime(start);
						DragEvent.ObjOccurrence.Period.EndTime = new iCalDateTime(end);
						DragEvent.IsMultiDay = false;
						DragEvent.IsSelected = true;
						eventViewList.Remove(DragEvent);
						eventViewList.Add(DragEvent);
						isInPanelDrag = true;
					}
					this.PrepareBmp();
					DrawBmptoWindow();
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnDragLeave(EventArgs e)
		{
		}
		/// <summary>
		/// Updates the dragged event live while it moves over the day columns. Over the time column
		/// or the scrollbar strip the drop is refused.
		/// </summary>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if (drgevent.Data == null)
			{
				return;
			}
			// The dragged object replaces the selection, so HandleDrag changes it directly.
			mouseoperate.SelectedEventView = (CalendarEvent)(drgevent.Data.GetData("BelroFen.Kernel.Calendars.CalendarEvent"));
			Point p = this.PointToClient(Cursor.Position);
			if (p.X < TimeWidth || p.X >(this.Width - SystemInformation.VerticalScrollBarWidth))
			{
				drgevent.Effect = DragDropEffects.None;
				return;
			}
			drgevent.Effect = DragDropEffects.Move;
			p = GetScrollPoint(p);
			this.HandleDrag(p);
		}
		/// <summary>
		/// Starts title editing on the second click inside the selected event's text area, counted
		/// by OnMouseDown, when its calendar allows new events. A click on empty space resets the
		/// counter.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (onClick != null)
			{
				onClick(this, e);
			}
			// Any click first ends editing. It is switched on again only when the click conditions
			// below are met.
			editing = false;
			Point p = Cursor.Position;
			p = this.PointToClient(p);
			p = GetScrollPoint(p);
			if (mouseoperate.SelectedEventView != null)
			{
				//判断点击位置
				if (!mouseoperate.SelectedEventView.TextRect.Contains(p))
					return;
				if (!mouseoperate.SelectedEventView.CanCreateEvent)
					return;
				if (clickNum >= 2)
				{
					clickNum = 0;
					clickRect = new Rectangle(0, 0, 0, 0);
					TitleEdited(this, e);
					editing = true;
				}
			}
			else
			{
				clickNum = 0;
				clickRect = new Rectangle(0, 0, 0, 0);
			}
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyData includes modifiers, so only a plain Delete key removes the event;
			// Shift+Delete does not.
			switch (e.KeyData)
			{
				case Keys.Delete:
					DeleteCalendarEvent();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Sizes the off-screen bitmap to the control width minus the scrollbar, with at least 1440
		/// pixels of height (48 rows of 30). AutoScrollMinSize then makes any extra height
		/// scrollable, and the view is resized before the base class draws.
		/// </summary>
		public override void PrepareBmp()
		{
			// The "WeekCalendar" render list is loaded first, so the ThemeRender lookups during
			// drawing find their entries.
			ThemeRender.LoadRenderList("WeekCalendar");
			Rectangle r = GetBounds(this.Width, this.Height);
			if (r.Height < 48 * HalfHourHeight)
				r.Height = 48 * HalfHourHeight;
			r.Width -= SystemInformation.VerticalScrollBarWidth;
			this.AutoScrollMinSize = r.Size;
				
			// The bitmap is rebuilt only when its size changes, and the old one is disposed first.
			if (OffBmp.Width != r.Width || OffBmp.Height != r.Height)
			{
				OffBmp.Dispose();
				OffBmp = new Bitmap(r.Width, r.Height);
			}
			InternalCalendarView.Resize(r.Width, r.Height);
			base.PrepareBmp();

			this.PerformLayout();
		}

		#endregion
		#region Browser friendly
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
		}
		#endregion

		#region Help Methods
		/// <summary>
		/// Returns a rectangle at the origin with the given size.
		/// </summary>
		protected Rectangle GetBounds(int width, int height)
		{
			return new Rectangle {
				Width = width,
				Height = height
			};
		}

		protected void WeekCalendarPanel_Click(object sender, EventArgs e)
		{
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// WeekCalendarPanel
			// 
			this.Click += new System.EventHandler(this.WeekCalendarPanel_Click);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
