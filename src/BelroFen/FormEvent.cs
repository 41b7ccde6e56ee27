/*
 * Draws a borderless, skinned list of calendar occurrences grouped by day, and handles the mouse,
 * the context menu and alarms for it. Every redraw goes through DisplayUpdate: Heightcalculation
 * sorts eventList occurrences into buckets keyed by day label, measures each entry and stores its
 * rectangle in shownEventsByDay, and DrawEvents then paints onto the background bitmap by
 * replaying the same vertical layout, so the text lands inside those rectangles. HasInRect reads
 * shownEventsByDay, so hover, double click and the menu work on the latest layout, with
 * selectedEvent passing the chosen entry to the menu handlers. A one-minute timer compares alarm
 * trigger times with the current minute and raises notifiers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DDay.iCal;
using DDay.iCal.Serialization;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;

using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using BelroFen.GUI;
using System.IO;
using System.Threading;
using System.Globalization;
using BelroFen.GUI.TaskbarNotifier;

namespace BelroFen
{
    public partial class FormEvent : FormParent
    {
        #region "Fields"

        /// <summary>
        /// The three fonts are rebuilt by every Heightcalculation call from the skin's fonts at
        /// 1/1.2 of their size. DrawEvents and DrawDefaultString read them, so a layout pass must
        /// run before any drawing.
        /// </summary>
        private Font titleFont;
        private Font dateFont;
        private Font eventFont;
        /// <summary>
        /// Last pointer position at which MouseMove processed a hover change. A repeated move event
        /// at the same point is ignored.
        /// </summary>
        private Point oldP = new Point();
        /// <summary>
        /// Left x of date labels and entry rectangles. The TextMaxWidth column is centred in the
        /// background when it fits. For example, a background width of 200 and a TextMaxWidth of
        /// 180 give (200 - 180) / 2 = 10. Otherwise the value is 1.
        /// </summary>
        private int pointX;
        /// <summary>
        /// True while a hover highlight is drawn. While it is true, MouseMove does not switch the
        /// highlight from one entry straight to another. It is cleared only when the pointer is
        /// outside every entry rectangle.
        /// </summary>
        private bool hasDrawnRect;
        /// <summary>
        /// shownEventsByDay is rebuilt by Heightcalculation and read by DrawEvents and HasInRect. Its
        /// keys are the date labels shown.
        /// </summary>
        private Dictionary<string, List<EventRect>> shownEventsByDay;
        /// <summary>
        /// Entry the other handlers act on. MouseMove sets it to the hovered entry, and
        /// DealWithMenu sets it to the entry under a right-click. It is null when the pointer is
        /// over no entry.
        /// </summary>
        private EventRect selectedEvent = null;
        /// <summary>
        /// Receives the pop-up notifications raised by timerAlarm_Tick.
        /// </summary>
        private Notifiers notifiers;
        /// <summary>
        /// 16x16 hit area of the add button, set on every DrawEvents call from the skin offset.
        /// Until the first draw it is an empty rectangle, so clicks cannot hit it.
        /// </summary>
        private Rectangle addIcon;

        /// <summary>
        /// Pairs one displayed occurrence with its layout rectangle in client coordinates. The same
        /// occurrence can have one EventRect per day it spans.
        /// </summary>
        private class EventRect
        {
            /// <summary>
            /// Rectangle left empty. Heightcalculation uses this only while grouping occurrences by
            /// day, before any measuring.
            /// </summary>
            public EventRect(CalendarEvent objEvent)
            {
                this.objEvent = objEvent;
                this.rect = new RectangleF();
            }

            /// <summary>
            /// Final layout entry with a measured rectangle, as stored in shownEventsByDay.
            /// </summary>
            public EventRect(RectangleF rect, CalendarEvent objEvent)
            {
                this.rect = rect;
                this.objEvent = objEvent;
            }

            /// <summary>
            /// DrawEvents compares this rectangle by value with the selected entry's to decide
            /// which entry to highlight.
            /// </summary>
            public RectangleF rect;
            public CalendarEvent objEvent;
        }
        #endregion

        #region "Initialize"

        /// <summary>
        /// Registers the form in the shared forms collection under its designer Name and creates
        /// the notifier set. shownEventsByDay must exist before the first DisplayUpdate, because
        /// Heightcalculation clears it on every pass.
        /// </summary>
        public FormEvent(FormParent owner)
        {
            InitializeComponent();
            this.selectedEvent = null;
            this.shownEventsByDay = new Dictionary<string, List<EventRect>>();
            forms.Add(this.Name, this);
            this.notifiers = new Notifiers();
            this.Owner = owner;
        }
        #endregion

        #region "GUI event handling"

        /// <summary>
        /// Draws once with no highlight before the base load runs. Then it starts the alarm timer
        /// and the first-run timer, both set to 60000 ms in the designer. The image at index 0 of
        /// imageList, keyed add.png, becomes the icon of the new-event menu item.
        /// </summary>
        protected override void Form_Load(object sender, EventArgs e)
        {
            DisplayUpdate(null);
            base.Form_Load(sender, e);
           
            this.timerAlarm.Enabled = true;
            this.timerAlarm.Start();
            this.timerFirstRun.Enabled = true;
            this.timerFirstRun.Start();
            this.newEventToolStripMenuItem.Image = imageList.Images[0];
        }

        /// <summary>
        /// A left click is tested against three hit areas in a fixed order: the add button, then
        /// the menu button, then the close button. A click that misses all three does nothing here.
        /// </summary>
        protected override void Form_MouseClick(object sender, MouseEventArgs e)
        {
            base.Form_MouseClick(sender, e);
            if (e.Button == MouseButtons.Left)
            {
                if (addIcon.Contains(e.Location))
                {
                    List<CalendarInfo> list = objCalManager.GetEventCalendars();
                    // A new event needs at least one event calendar. A positive selectedDay means
                    // day number selectedDay of CurrentDate's month. For example, with CurrentDate
                    // on March 10 and selectedDay 25, AddDays(25 - 10) gives March 25.
                    if (list.Count > 0)
                    {
                        FormEventEdit form;
                        if (selectedDay > 0)
                        {
                            form = new FormEventEdit(CurrentDate.Date.AddDays(selectedDay - CurrentDate.Date.Day), false);
                        }
                        else
                        {
                            form = new FormEventEdit(false);
                        }
                        form.Show();
                    }
                    else
                    {
                        MessageBox.Show(Languages.FmtResString("NoCalendarMsg"), Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else if (menuIconRect.Contains(e.Location))
                {
                    // Every item that needs an entry is disabled first, because the menu button is
                    // never on an entry. DealWithMenu then fills the calendar and copy submenus
                    // after the menu is shown.
                    this.deleteToolStripMenuItem.Enabled = false;
                    this.openToolStripMenuItem.Enabled = false;
                    this.copyToToolStripMenuItem.Enabled = false;
                    this.forwardToolStripMenuItem.Enabled = false;
                    this.rightContextMenuStrip1.Show(this, e.Location);
                    DealWithMenu(e);
                }
                else if (closeIconRect.Contains(e.Location))
                {
                    // The close button only stores the display setting. Any hiding of the form
                    // happens through code that reacts to that setting.
                    objSetting.StoreDisplay("DisplayAppointment", false);
                }
            }
        }

        /// <summary>
        /// Opens the editor on the entry under the pointer. A double click outside every entry
        /// rectangle does nothing.
        /// </summary>
        protected override void Form_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            base.Form_MouseDoubleClick(sender, e);
            EventRect evt = null;
            if (HasInRect(e.Location, ref evt))
            {
                FormEventEdit form = new FormEventEdit(evt.objEvent, false);
                form.Show();
            }
        }

        /// <summary>
        /// A right button press anywhere opens the context menu. DealWithMenu then enables the
        /// entry items only if the press fell on an entry.
        /// </summary>
        protected override void Form_MouseDown(object sender, MouseEventArgs e)
        {
            base.Form_MouseDown(sender, e);
            if (e.Button == MouseButtons.Right)
            {
                this.deleteToolStripMenuItem.Enabled = false;
                this.openToolStripMenuItem.Enabled = false;
                this.copyToToolStripMenuItem.Enabled = false;
                this.forwardToolStripMenuItem.Enabled = false;
                rightContextMenuStrip1.Show(this, e.Location);
                this.DealWithMenu(e);
            }
        }
 
        protected override void Form_MouseUp(object sender, MouseEventArgs e)
        {
            base.Form_MouseUp(sender, e);
        }

        /// <summary>
        /// Nothing happens while a button is held, so dragging the window does not trigger redraws.
        /// Nothing happens while the context menu has focus either, so the entry it was opened on
        /// stays selected.
        /// </summary>
        protected override void Form_MouseMove(object sender, MouseEventArgs e)
        {
            base.Form_MouseMove(sender, e);
            try
            {
                if (!isMouseDown)
                {
                    EventRect evt = null;
                    if (rightContextMenuStrip1.Focused) return;
                    if (this.HasInRect(e.Location, ref evt))
                    {
                        // A redraw and a new tooltip happen only when the pointer reaches a
                        // different entry than the current selection. Moving within the same entry
                        // does not repaint.
                        if (!hasDrawnRect && oldP != e.Location)
                        {
                            oldP = e.Location;
                            if (evt != selectedEvent)
                            {
                                hasDrawnRect = true;
                                selectedEvent = evt;
                                this.DisplayUpdate(evt);
                                this.SetToolTip();
                            }
                        }
                    }
                    else
                    {
                        // Outside every entry, the selection and tooltip are cleared and the form
                        // is redrawn without a highlight. This happens on each move event, whether
                        // or not a highlight was drawn.
                        if (this.hasDrawnRect)
                        {
                            this.selectedEvent = null;
                            this.hasDrawnRect = false;
                            this.DisplayUpdate(null);
                            this.toolTip.RemoveAll();
                        }
                        else
                        {
                            this.selectedEvent = null;
                            this.hasDrawnRect = false;
                            this.DisplayUpdate(null);
                            this.toolTip.RemoveAll();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during hover handling is logged and the event ends there. Nothing is
                // rethrown.
                SysLog.AddLog("Form Event MouseMove : " + ex.Message);
            }
        }

        /// <summary>
        /// Ends the hover state only after the pointer has been outside the form on two ticks in a
        /// row. The first such tick raises tickCount from 0 to 1. The next one resets it, stops
        /// this timer, clears the selection and redraws. Bounds are tested in screen coordinates
        /// against Location and Size, with the right and bottom edges excluded.
        /// </summary>
        protected override void timerMouseLeave_Tick(object sender, EventArgs e)
        {
            Point point = MousePosition;
            if (this.rightContextMenuStrip1.Visible) return;    // 判断右键菜单是否存在
            if (point.X >= Location.X && point.X < Location.X + this.Width && point.Y >= Location.Y && point.Y < Location.Y + this.Height) return;
            if (tickCount > 0)
            {
                tickCount = 0;
                isMouseIn = false;
                timerMouseLeave.Stop();
                timerMouseLeave.Enabled = false;
                this.selectedEvent = null;
                this.hasDrawnRect = false;
                this.DisplayUpdate(null);
            }
            else
            {
                tickCount++;
            }
        }

        protected override void NeedRefresh()
        {
            // DisplayUpdate runs before HandlePosition, so the new size is already in place when
            // the window is positioned.
            change = NeedAdjust();
            this.DisplayUpdate(null);
            HandlePosition();
        }

        #endregion

        #region "Other Functions"

        /// <summary>
        /// Works out the content height first, so that the skin background can be scaled to that
        /// height. If the scaled bitmap comes out taller, the form grows to match it. The width
        /// always equals the skin background width. The bitmap and its Graphics are disposed right
        /// after SetLayerForm, so they are valid only during that call.
        /// </summary>
        private void DisplayUpdate(EventRect selected)
        {
            Height = Heightcalculation();
            // Scales the skin background image to the fixed background width and the computed
            // height, passing the skin's four margins to ImageZoom.
            Bitmap bitmap = ImageProcessing.ImageZoom(objSetting.AppSkinPath + objSkin.ObjEventForm.ObjBackground.Bitmap, objSkin.ObjEventForm.ObjBackground.Width, Height, objSkin.ObjEventForm.ObjBackground.MarginLeft, objSkin.ObjEventForm.ObjBackground.MarginTop, objSkin.ObjEventForm.ObjBackground.MarginRight, objSkin.ObjEventForm.ObjBackground.MarginBottom);
            Height = bitmap.Height > Height ? bitmap.Height : Height;
            Width = objSkin.ObjEventForm.ObjBackground.Width;
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            DrawEvents(graphics, selected);
            SetLayerForm(bitmap, Width, Height, this, objSetting.ObjGeneralSetting.DisplayEvent);
            graphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Returns the pixel height the content needs. As side effects, it rebuilds the three
        /// fonts, pointX and shownEventsByDay. The first pass groups occurrences into day buckets,
        /// and the second pass stacks the day labels and entries and records each entry's
        /// rectangle.
        /// </summary>
        private int Heightcalculation()
        {
            Dictionary<string, List<EventRect>> eventsByDay = new Dictionary<string, List<EventRect>>();

            int height = 0, eventCount = 0;
            int eTitleH = 0, eDateH = 0;

            #region 画标题及标题空缺
            try
            {
                pointX = objSkin.ObjEventForm.ObjBackground.Width > objSkin.ObjEventForm.ObjBackground.TextMaxWidth
                    ? (objSkin.ObjEventForm.ObjBackground.Width - objSkin.ObjEventForm.ObjBackground.TextMaxWidth) / 2
                    : 1;
                eventCount = eventList.Count;

                // Skin font sizes are divided by 1.2. For example, a skin size of 12 becomes a
                // 10-point font.
                this.titleFont = new Font(objSkin.ObjEventForm.ObjHeader.Font.FontName,
                    objSkin.ObjEventForm.ObjHeader.Font.Size / 1.2f,
                    (FontStyle)objSkin.ObjEventForm.ObjHeader.Font.Style);
                this.dateFont = new Font(objSkin.ObjEventForm.ObjEventDay.Font.FontName,
                    objSkin.ObjEventForm.ObjEventDay.Font.Size / 1.2f,
                    (FontStyle)objSkin.ObjEventForm.ObjEventDay.Font.Style);
                this.eventFont = new Font(objSkin.ObjEventForm.ObjEventList.Font.FontName,
                    objSkin.ObjEventForm.ObjEventList.Font.Size / 1.2f,
                    (FontStyle)objSkin.ObjEventForm.ObjEventList.Font.Style);

                // The height of the text "22" serves as one line height for the title and the date
                // labels.
                eTitleH = TextRenderer.MeasureText("22", titleFont).Height;
                eDateH = TextRenderer.MeasureText("22", dateFont).Height;

                // The header takes one and a half title lines plus the header's Y offset. For
                // example, a title height of 14 and an offset of 5 give 14 * 3 / 2 + 5 = 26.
                // DrawEvents starts from the same value.
                height += eTitleH * 3 / 2 + objSkin.ObjEventForm.ObjHeader.Offset.Y;
                if (shownEventsByDay == null)
                {
                    SysLog.AddLog("shownEventsByDay is null");
                }
                this.shownEventsByDay.Clear();
                if (eventsByDay == null)
                {
                    SysLog.AddLog("eventsByDay is null");
                }
                eventsByDay.Clear();

            }
            catch (Exception oerr)
            {
                // Any failure in this setup block is logged and rethrown as a plain Exception that
                // carries only the message, so the failure reaches DisplayUpdate's caller.
                SysLog.AddLog("section1 error occurred.");
                throw new Exception(oerr.Message);
            }
            #endregion

            #region "创建Event- Date字典"
            // Occurrences with no occurrence object, no component or no period are logged and
            // skipped, and the next occurrence is processed.
            for (int i = 0; i < eventCount; i++)
            {
                if (eventList[i].ObjOccurrence == null)
                {
                    SysLog.AddLog("ObjOccurrence is null , index is " + i.ToString());
                    continue;
                }
                Event evt = (Event)eventList[i].ObjOccurrence.Component;
                if (evt == null)
                {
                    SysLog.AddLog("evt is null");
                    continue;
                }
                if (eventList[i].ObjOccurrence.Period == null)
                {
                    SysLog.AddLog("Period is null");
                    continue;
                }
                try
                {
                    DateTime start;
                    DateTime end;// convert to current time zone

                    // Timed events are placed by their local time, converted from UTC.
                    start = eventList[i].ObjOccurrence.Period.StartTime.UTC.ToLocalTime();
                    end = eventList[i].ObjOccurrence.Period.EndTime.UTC.ToLocalTime();

                    // All-day events use the stored Value with no time zone conversion, so their
                    // date does not shift between zones. When start equals end, 23 hours are added
                    // to end so that the test below keeps the start day. For example, start and
                    // end both May 4 00:00 become May 4 00:00 to 23:00: the event is shown on May
                    // 4 but not on May 5.
                    if (evt.IsAllDay)
                    {
                        start = eventList[i].ObjOccurrence.Period.StartTime.Value;
                        end = eventList[i].ObjOccurrence.Period.EndTime.Value;
                        if (start == end)
                        {
                            end = end.AddHours(23);
                        }
                    }

                    // Walks Maxday consecutive days. A negative selectedDay starts the walk at
                    // CurrentDate. Otherwise the walk starts at day number selectedDay of
                    // CurrentDate's month. A selectedDay of zero takes the second branch and
                    // starts at the last day of the previous month.
                    for (int j = 0; j < objSetting.ObjAppointment.Maxday; j++)
                    {
                        DateTime today;
                        if (selectedDay < 0)
                        {
                            today = CurrentDate.Date.AddDays(j);
                        }
                        else
                        {
                            today = CurrentDate.Date.AddDays(selectedDay + j - CurrentDate.Day);
                        }

                        string date;
                        // Day label rules. Today and tomorrow get a resource word, and every other
                        // day gets the invariant English weekday name. The date part is the
                        // current culture's "MMM dd" when the language is Chinese, and invariant
                        // "MMMM dd" otherwise. These labels are the dictionary keys, so two days
                        // with the same label share one bucket.
                        if ((today.Date == System.DateTime.Today) || (today.Date == System.DateTime.Today.AddDays(1)))
                        {
                            date = string.Format("{0} {1}", ((today.Date == System.DateTime.Today) ? Languages.FmtResString("StringToday") : Languages.FmtResString("StringTomorrow")), ((Languages.CurrentLanguage == "Chinese") ? today.ToString("MMM dd") : today.ToString("MMMM dd", CultureInfo.InvariantCulture)));
                        }
                        else
                        {
                            date = string.Format("{0} {1}", CultureInfo.InvariantCulture.DateTimeFormat.DayNames[(int)today.DayOfWeek], ((Languages.CurrentLanguage == "Chinese") ? today.ToString("MMM dd") : today.ToString("MMMM dd", CultureInfo.InvariantCulture)));
                        }
                        // The bucket is created before the range test. Every day in the walk
                        // therefore gets a key, even one with no events, and the layout pass can
                        // still show an empty day when ShowDate is on.
                        if (!eventsByDay.ContainsKey(date))
                        {
                            List<EventRect> lst = new List<EventRect>();
                            eventsByDay.Add(date, lst);
                        }
                        // All-day events treat end as exclusive at midnight. Timed events compare
                        // whole dates, with both ends included. A timed event from 23:00 Monday to
                        // 01:00 Tuesday therefore appears under both days.
                        if (evt.IsAllDay && (start > today.Date || end <= today.Date)) continue;
                        else if (!evt.IsAllDay && (start.Date > today.Date || end.Date < today.Date)) continue;

                        if (eventsByDay[date] == null)
                        {
                            SysLog.AddLog("eventsByDay[i] is null : " + date);
                        }
                        else
                        {
                            eventsByDay[date].Add(new EventRect(eventList[i]));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure for one occurrence is logged along with its calendar's name and
                    // path and its summary. The loop then continues with the next occurrence.
                    SysLog.AddLog("FormEvent Heightcalculation , create event list failed! " + ex.Message);
                    SysLog.AddLog(eventList[i].ObjCalendarInfo.Name);
                    SysLog.AddLog(eventList[i].ObjCalendarInfo.LocalPath);
                    SysLog.AddLog(evt.Summary.Value);
                }
            }
            #endregion

            #region "画事件"
            // Layout pass. A day with entries gets a date line, then one measured rectangle per
            // entry, then half a date line of spacing. An empty day gets the label and spacing
            // only when ShowDate is set. Otherwise it is left out of shownEventsByDay entirely.
            foreach (KeyValuePair<string, List<EventRect>> pair in eventsByDay)
            {
                List<EventRect> events = new List<EventRect>();
                if (pair.Value.Count > 0)
                {
                    shownEventsByDay.Add(pair.Key, events);
                    height += eDateH;

                    foreach (EventRect item in pair.Value)
                    {
                        Event evt = (Event)item.objEvent.ObjOccurrence.Component;
                        Period per = item.objEvent.ObjOccurrence.Period;
                        SizeF size;
                        string eventString;
                        // Entry text takes one of three forms: summary only for all-day events, a
                        // multi-day prefix when the local start and end dates differ, or the short
                        // local start time otherwise. DrawEvents builds the same three forms into
                        // the rectangles measured here.
                        if (evt.IsAllDay)
                        {
                            eventString = string.Format("{0}", evt.Summary.Value);
                        }
                        else if (per.StartTime.UTC.ToLocalTime().Date != per.EndTime.UTC.ToLocalTime().Date)
                        {
                            eventString = string.Format("{0} - {1}", Languages.FmtResString("StringMultiday"), evt.Summary.Value);
                        }
                        else
                        {
                            eventString = string.Format("{0} - {1}", per.StartTime.UTC.ToLocalTime().ToShortTimeString(), evt.Summary.Value);
                        }
                        // Measures the wrapped height of the text at TextMaxWidth using a Graphics
                        // on the window handle. The width is then set to the full column, so the
                        // hit area spans the column even for short text.
                        using (Graphics graphics = Graphics.FromHwnd(this.Handle))
                        {
                            size = graphics.MeasureString(eventString, eventFont, objSkin.ObjEventForm.ObjBackground.TextMaxWidth);
                        }
                        size.Width = objSkin.ObjEventForm.ObjBackground.TextMaxWidth;
                        RectangleF rect = new RectangleF(new PointF(pointX, height), size);
                        // Each entry adds its rounded-down height plus a 1-pixel gap. After the
                        // day's last entry, half a date line is added. For example, eDateH 14 adds
                        // 7.
                        height += ((int)rect.Height) + 1;
                        shownEventsByDay[pair.Key].Add(
                            new EventRect(rect, item.objEvent)
                            );
                    }
                    height += eDateH / 2;
                }
                else if (objSetting.ObjAppointment.ShowDate)
                {
                    shownEventsByDay.Add(pair.Key, events);
                    height += eDateH;
                    height += eDateH / 2;
                }
            }
            #endregion

            // The height never drops below the sum of the top and bottom background margins. The
            // skin's bottom padding is always added on top.
            if (height < objSkin.ObjEventForm.ObjBackground.MarginTop + objSkin.ObjEventForm.ObjBackground.MarginBottom)
            {
                height = objSkin.ObjEventForm.ObjBackground.MarginTop + objSkin.ObjEventForm.ObjBackground.MarginBottom;
            }
            height += objSkin.ObjEventForm.ObjBackground.BottomPadding;
            return height;
        }

        /// <summary>
        /// Paints the header, the add and menu buttons, and every day and entry onto the background
        /// bitmap. The running height mirrors Heightcalculation, starting at the same header height
        /// and adding the same line and gap amounts. The labels therefore line up with the stored
        /// rectangles, which position the entries themselves.
        /// </summary>
        private void DrawEvents(Graphics graphics, EventRect selected)
        {
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            #region "画事件"
            Size titleSize = TextRenderer.MeasureText("22", titleFont);
            int eTitleH = titleSize.Height;
            Size dateSize = TextRenderer.MeasureText("22", dateFont);
            int eDateH = dateSize.Height;
            Size eventSize = TextRenderer.MeasureText("22", eventFont);
            int eEventH = eventSize.Height;
            Size halfSpace = TextRenderer.MeasureText("2", eventFont);
            int halfSpaceWidth = halfSpace.Width;

            int height = eTitleH * 3 / 2 + objSkin.ObjEventForm.ObjHeader.Offset.Y;
            Color titleColor = ImageProcessing.TransformStringToColor(objSkin.ObjEventForm.ObjHeader.Font.Color);
            // A header image path that is non-empty after trimming replaces the header text. If
            // the image fails to load or draw, the failure is ignored and the header is left
            // blank.
            if (objSkin.ObjEventForm.ObjHeader.Bitmap.Trim().Length > 0)
            {
                Image image = null;
                try
                {
                    image = ImageProcessing.LoadImage(objSkin.ObjEventForm.ObjHeader.Bitmap.Trim());
                    graphics.DrawImage(image, objSkin.ObjEventForm.ObjHeader.Offset);
                }
                catch { }
                finally
                {
                    if (image != null)
                    {
                        image.Dispose();
                    }
                }
            }
            else
            {
                graphics.DrawString(objSkin.ObjEventForm.ObjHeader.Text, titleFont, new SolidBrush(titleColor), objSkin.ObjEventForm.ObjHeader.Offset);
            }

            Color dayColor = ImageProcessing.TransformStringToColor(objSkin.ObjEventForm.ObjEventDay.Font.Color);
            Color eventColor = ImageProcessing.TransformStringToColor(objSkin.ObjEventForm.ObjEventList.Font.Color);
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            DateTimeFormatInfo dtFmi = ci.DateTimeFormat;

            // Each enabled icon kind indents the entry text by 16 px. With both kinds enabled, the
            // text starts 32 px into the rectangle. The category icon sits at x + 16 when the
            // calendar icon is on, and at x otherwise.
            int width = 0, iconWidth = 0;
            if (objSetting.ObjAppointment.ShowCalIcon)
            {
                width += 16;
                iconWidth += 16;
            }
            if (objSetting.ObjAppointment.ShowCatIcon)
            {
                width += 16;
            }

            // addIcon is updated on every draw, even when the button is not painted. The add
            // button and the menu button are painted only while the pointer is over the form.
            addIcon = new Rectangle(objSkin.ObjEventForm.ObjAddBtn.Offset, new Size(16, 16));
            if (isMouseIn)
            {
                Image addImage = null;
                try
                {
                    addImage = ImageProcessing.LoadImage(objSetting.AppSkinPath + @"\" + objSkin.ObjEventForm.ObjAddBtn.Img);
                    graphics.DrawImage(addImage, addIcon);
                    addImage.Dispose();
                }
                catch { }
                DrawMenuButton(graphics, objSkin.ObjEventForm);
            }

            foreach (KeyValuePair<string, List<EventRect>> pair in shownEventsByDay)
            {
                if (pair.Value.Count > 0)
                {
                    graphics.DrawString(pair.Key, dateFont, new SolidBrush(dayColor), new PointF(pointX, height));
                    height += eDateH;
                    foreach (EventRect item in pair.Value)
                    {
                        // The selected entry is marked with white at alpha 25 filling its
                        // rectangle, under its icon and text.
                        if (selected != null && selected.rect == item.rect)
                        {
                            Rectangle hRect = new Rectangle((int)item.rect.X, (int)item.rect.Y, (int)item.rect.Width, (int)item.rect.Height);
                            graphics.FillRectangle(new SolidBrush(Color.FromArgb(25, Color.White)), hRect);
                        }

                        Event evt = (Event)item.objEvent.ObjOccurrence.Component;
                        Period per = item.objEvent.ObjOccurrence.Period;
                        // The calendar icon is drawn 16x16 at the rectangle's top-left only when
                        // the icon file exists and the setting is on. Load failures are ignored.
                        if (File.Exists(item.objEvent.ObjCalendarInfo.Icon) && objSetting.ObjAppointment.ShowCalIcon)
                        {
                            Image image = null;
                            try
                            {
                                image = ImageProcessing.LoadImage(item.objEvent.ObjCalendarInfo.Icon);
                                graphics.DrawImage(image, item.rect.X, item.rect.Y, 16, 16);
                            }
                            catch { }
                            finally
                            {
                                if (image != null)
                                {
                                    image.Dispose();
                                }
                            }
                        }
                        try
                        {
                            // The category picture is looked up in CategoryPictures by a category
                            // value. Any exception from the lookup or the drawing is swallowed, so
                            // a missing or malformed category only leaves out the icon.
                            if ((evt.Categories != null) && objSetting.CategoryPictures.ContainsKey(evt.Categories[evt.Categories.Length - 1].Values[evt.Categories[0].Values.Count - 1].Value) && objSetting.ObjAppointment.ShowCatIcon)
                            {
                                graphics.DrawImage(objSetting.CategoryPictures[evt.Categories[evt.Categories.Length - 1].Values[evt.Categories[0].Values.Count - 1].Value], iconWidth + item.rect.X, item.rect.Y, 16, 16);
                            }
                        }
                        catch { }

                        string eventString;

                        if (evt.IsAllDay)
                        {
                            eventString = string.Format("{0}", evt.Summary.Value);
                        }
                        else if (per.StartTime.UTC.ToLocalTime().Date != per.EndTime.UTC.ToLocalTime().Date)
                        {
                            eventString = string.Format("{0} - {1}", Languages.FmtResString("StringMultiday"), evt.Summary.Value);
                        }
                        else
                        {
                            // Uses the current culture's short time pattern with ":ss" removed,
                            // formatted with the invariant culture.
                            eventString = string.Format("{0} - {1}", per.StartTime.UTC.ToLocalTime().ToString(dtFmi.ShortTimePattern.Replace(":ss", ""), CultureInfo.InvariantCulture), evt.Summary.Value);
                        }
                        // The text is drawn inside the entry rectangle, shifted right by the icon
                        // indent, and wraps within the remaining width.
                        graphics.DrawString(eventString, eventFont, new SolidBrush(eventColor), new RectangleF(item.rect.Left + width, item.rect.Top, item.rect.Width - width, item.rect.Height));
                        height += (int)item.rect.Height + 1;
                    }
                    height += eDateH / 2;
                }
                else if (objSetting.ObjAppointment.ShowDate)
                {
                    graphics.DrawString(pair.Key, dateFont, new SolidBrush(dayColor), new PointF(pointX, height));
                    height += eDateH;
                    height += eDateH / 2;
                }
            }
            #endregion
        }

        /// <summary>
        /// The item's position in the calendar submenu is passed to EnableCalendar as the calendar
        /// index. DealWithMenu adds one item per calendar in GetAllCalendars order, hidden items
        /// included, so the positions match. A checked item is disabled and an unchecked item is
        /// enabled. A full refresh follows.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int i = calendarToolStripMenuItem.DropDownItems.IndexOf(item);
            if (item.CheckState == CheckState.Checked)
            {
                this.EnableCalendar(i, false);
            }
            else
            {
                this.EnableCalendar(i, true);
            }
            FormParent.ShouldRefresh(RefreshType.All);
            FormParent.RefreshMooCalendar();
        }

        /// <summary>
        /// Copies the selected entry's event into the calendar at the clicked position in the copy
        /// submenu. That position matches GetAllCalendars order because DealWithMenu builds the
        /// submenu in the same order. The item is enabled only when DealWithMenu found an entry,
        /// which is how selectedEvent gets set.
        /// </summary>
        private void CopyItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int i = copyToToolStripMenuItem.DropDownItems.IndexOf(item);
            List<CalendarInfo> list = objCalManager.GetAllCalendars();
            // copy event

            iCalendar srciCal = selectedEvent.objEvent.ObjOccurrence.Component.iCalendar;
            CalendarInfo dstCalInfo = list[i];
            // convert source timezone to destination timezone
            if (selectedEvent.objEvent.ObjOccurrence.Component.Start.TZID != null && srciCal.TimeZones != null)
            {
                bool isAlreadyExist = false;
                string TZName = selectedEvent.objEvent.ObjOccurrence.Component.Start.TZID.ID;
                // find this timezone in the destination list
                if (dstCalInfo.CalObject.TimeZones != null && dstCalInfo.CalObject.TimeZones.Count > 0)
                {
                    foreach (iCalTimeZone tz in dstCalInfo.CalObject.TimeZones)
                    {
                        if (TZName == tz.TZID.ID)
                        {
                            isAlreadyExist = true;
                            break;
                        }
                    }
                }
                if (!isAlreadyExist)
                {
                    foreach (iCalTimeZone tz in srciCal.TimeZones)
                    {
                        if (TZName == tz.TZID.ID)
                        {
                            dstCalInfo.CalObject.Copy(tz);
                            break;
                        }
                    }
                }
            }

            // The copy gets a new UID so it is a separate event from the source. The UrlWellenor
            // property is not carried over.
            Event evt = (Event)list[i].CalObject.Copy(selectedEvent.objEvent.ObjOccurrence.Component);
            evt.UID = UniqueComponent.NewUID();
            if (evt.Properties.ContainsKey("UrlWellenor"))
            {
                evt.Properties.Remove("UrlWellenor");
            }
            // The copied event is wrapped in a new Occurrence only to build a CalendarEvent that
            // leads to the destination calendar for saving.
            Occurrence objOccurrence = new Occurrence();
            objOccurrence.Component = evt;
            CalendarEvent objEvent = new CalendarEvent(list[i], objOccurrence);
            try
            {
                objEvent.ObjCalendarInfo.CalObject.SaveEvent(evt, false);
            }
            catch (Exception ex)
            {
                // If saving fails, the error is logged and shown, and the method returns without
                // any refresh.
                SysLog.AddLog("Copy Event: " + ex.Message);
                MessageBox.Show(ex.Message, Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            FormParent.ShouldRefresh(RefreshType.All);
            FormParent.RefreshMooCalendar();
        }

        /// <summary>
        /// Builds the hover tooltip: summary, calendar name, period, location, category and
        /// description, one per line. Fields are read from a copy of the component made into a
        /// throwaway iCalendar. If that copy fails, no tooltip is set. Any later exception is
        /// swallowed and leaves the tooltip as it was.
        /// </summary>
        private void SetToolTip()
        {
            string str = null;
            Event evt;
            iCalendar convert = new iCalendar();
            try
            {
                try
                {
                    evt = (Event)selectedEvent.objEvent.ObjOccurrence.Component.Copy(convert);
                }
                catch
                {
                    return;
                }
                str = Languages.FmtResString("StringSummary") + selectedEvent.objEvent.ObjOccurrence.Component.Summary.Value.Trim() + "\n";
                str = str + Languages.FmtResString("StringCalendar") + selectedEvent.objEvent.ObjCalendarInfo.Name + "\n";

                // Timed events show their local short start and end times, with a none word for a
                // missing end. All-day events show a fixed all-day text.
                if (selectedEvent.objEvent.ObjOccurrence.Period != null && !evt.IsAllDay)
                {
                    str = str + Languages.FmtResString("StringPeriod");
                    if (selectedEvent.objEvent.ObjOccurrence.Period.StartTime != null)
                    {
                        str = str + selectedEvent.objEvent.ObjOccurrence.Period.StartTime.UTC.ToLocalTime().ToShortTimeString();
                    }
                    else
                    {
                        str = str + Languages.FmtResString("ListItemNone");
                    }
                    str = str + " - ";
                    if (selectedEvent.objEvent.ObjOccurrence.Period.EndTime != null)
                    {
                        str = str + selectedEvent.objEvent.ObjOccurrence.Period.EndTime.UTC.ToLocalTime().ToShortTimeString();
                    }
                    else
                    {
                        str = str + Languages.FmtResString("ListItemNone");
                    }
                    str = str + "\n";
                }
                else if (evt.IsAllDay)
                {
                    str = str + Languages.FmtResString("StringPeriod") + "All day\n";
                }
                if (evt.Location != null)
                {
                    str = str + Languages.FmtResString("StringLocation") + evt.Location.Value.Trim() + "\n";
                }
                else
                {
                    str = str + Languages.FmtResString("StringLocation") + Languages.FmtResString("ListItemNone") + "\n";
                }

                // The first value of the last category is shown. A value equal to the fixed schema
                // string in the test is shown as none, as is a missing category list.
                if (evt.Categories != null && evt.Categories.Length > 0)
                {
                    if (evt.Categories[evt.Categories.Length - 1].Values[0].Value == "http://schemas.google.com/g/2005#event")
                    {
                        str = str + Languages.FmtResString("StringCategory") + Languages.FmtResString("ListItemNone") + "\n";
                    }
                    else
                    {
                        str = str + Languages.FmtResString("StringCategory") + evt.Categories[evt.Categories.Length - 1].Values[0].Value + "\n";
                    }
                }
                else
                {
                    str = str + Languages.FmtResString("StringCategory") + Languages.FmtResString("ListItemNone") + "\n";
                }

                if (evt.Description != null && evt.Description.Value != null)
                {
                    // In the description, each "#8$" becomes a line break.
                    str = str + Languages.FmtResString("StringDescription") + "\n" + evt.Description.Value.Replace("#8$", "\n").Trim() + "\n";
                }
                else
                {
                    str = str + Languages.FmtResString("StringDescription") + Languages.FmtResString("ListItemNone") + "\n";
                }

                this.toolTip.AutomaticDelay = 2000; //设定2秒的延时显示
                //设定提示信息
                this.toolTip.SetToolTip(this, str.TrimEnd('\n'));
            }
            catch { }
        }
        /// <summary>
        /// Returns the first entry whose rectangle strictly contains the point, searched in
        /// dictionary order. Points on the edges do not count. On a miss it returns false and
        /// leaves cldEvent unchanged.
        /// </summary>
        private bool HasInRect(Point point, ref EventRect cldEvent)
        {
            foreach (KeyValuePair<string, List<EventRect>> pair in this.shownEventsByDay)
            {
                foreach (EventRect item in pair.Value)
                {
                    if (point.X > item.rect.X && point.X < item.rect.X + item.rect.Width && point.Y > item.rect.Y && point.Y < item.rect.Y + item.rect.Height)
                    {
                        cldEvent = item;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds both calendar submenus on every opening, in GetAllCalendars order, because
        /// item_Click and CopyItem_Click turn item positions back into list indexes. In the
        /// calendar submenu, the check mirrors IsActive and calendars of type GoogleTask are hidden
        /// but still take a position. Then the sync and lock items are set and the entry under the
        /// pointer is chosen.
        /// </summary>
        private void DealWithMenu(MouseEventArgs e)
        {
            List<CalendarInfo> list = objCalManager.GetAllCalendars();
            this.calendarToolStripMenuItem.DropDownItems.Clear();
            foreach (CalendarInfo info in list)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = info.Name;
                if (info.IsActive)
                {
                    item.CheckState = CheckState.Checked;
                }

                if (info.CalendarType == "GoogleTask")
                {
                    item.Visible = false;
                }
                item.Click += new EventHandler(item_Click);
                this.calendarToolStripMenuItem.DropDownItems.Add(item);
            }

            this.copyToToolStripMenuItem.DropDownItems.Clear();
            foreach (CalendarInfo info in list)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                // This check uses selectedEvent as it stands before the hit test below, which is
                // the entry last hovered. That entry's own calendar is shown bold and disabled as
                // a copy target.
                if (selectedEvent != null && selectedEvent.objEvent.ObjCalendarInfo.LocalPath == info.LocalPath)
                {
                    item.Enabled = false;
                    item.Font = new Font(item.Font, FontStyle.Bold);
                }
                // Read-only calendars get a suffix and stay disabled, so no copy can be made into
                // them.
                if (info.IsReadOnly == false)
                {
                    item.Text = info.Name;
                    item.Click += new EventHandler(this.CopyItem_Click);
                }
                else
                {
                    item.Text = info.Name + Languages.FmtResString("StringReadOnly");
                    item.Enabled = false;
                }
                this.copyToToolStripMenuItem.DropDownItems.Add(item);
            }

            // Sync is offered only while no sync is running.
            this.syncWithGoogleCalendarToolStripMenuItem.Enabled = (objCalManager.IsSyncing) ? false : true;

            // Checked means locked, which is the opposite of the stored Movable setting.
            this.lockAllToolStripMenuItem.CheckState = (FormParent.objSetting.ObjAppearanceSetting.Movable) ? CheckState.Unchecked : CheckState.Checked;

            // The selection is replaced by the entry under the pointer, or left null. Delete is
            // enabled only for writable calendars, while open, copy and forward are enabled for
            // any entry.
            this.selectedEvent = null;
            if (this.HasInRect(e.Location, ref selectedEvent))
            {
                if (!selectedEvent.objEvent.ObjCalendarInfo.IsReadOnly)
                {
                    this.deleteToolStripMenuItem.Enabled = true;
                }
                this.copyToToolStripMenuItem.Enabled = true;
                this.openToolStripMenuItem.Enabled = true;
                this.forwardToolStripMenuItem.Enabled = true;
            }
        }
        #endregion

        #region "Context MenuStrip"

        /// <summary>
        /// Flips the lock state. The check mark changes only when StoreMovable reports success. A
        /// checked, locked item stores movable true and becomes unchecked, and the reverse also
        /// holds.
        /// </summary>
        private void lockAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.lockAllToolStripMenuItem.CheckState == CheckState.Checked)
            {
                if (objSetting.StoreMovable(true))
                {
                    this.lockAllToolStripMenuItem.CheckState = CheckState.Unchecked;
                }
            }
            else
            {
                if (objSetting.StoreMovable(false))
                {
                    this.lockAllToolStripMenuItem.CheckState = CheckState.Checked;
                }
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            objSetting.StoreDisplay("DisplayAppointment", false);
        }

        /// <summary>
        /// Refreshes only the appointment view, unlike the full refresh after calendar changes.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormParent.ShouldRefresh(RefreshType.Appointment);
        }

        /// <summary>
        /// Keeps one add-calendar window through its static field. An existing one is brought
        /// forward instead of creating another.
        /// </summary>
        private void addCalendarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FormCalendarAdd.staticForm == null)
            {
                FormCalendarAdd.staticForm = new FormCalendarAdd();
                FormCalendarAdd.staticForm.Show();
            }
            else
            {
                FormCalendarAdd.staticForm.Activate();
            }
        }

        private void manageCalendarsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FormCalendarManagement.staticForm == null)
            {
                FormCalendarManagement.staticForm = new FormCalendarManagement(objSetting.AppCalendarFile);
                FormCalendarManagement.staticForm.Show();
            }
            else
            {
                FormCalendarManagement.staticForm.Activate();
            }
        }

        private void settingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FormSetting.staticForm == null)
            {
                FormSetting.staticForm = new FormSetting();
                FormSetting.staticForm.Show();
            }
            else
            {
                FormSetting.staticForm.Activate();
            }
        }

        private void syncWithGoogleCalendarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            objCalManager.SyncCalendars();
        }

        private void editSkinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FormSkinEdit.staticForm == null)
            {
                FormSkinEdit.staticForm = new FormSkinEdit(1);
                FormSkinEdit.staticForm.Show();
            }
            else
            {
                FormSkinEdit.staticForm.Activate();
            }
        }

        /// <summary>
        /// Deletes the selected entry's event, or for a recurring event asks whether to delete the
        /// whole series or only this occurrence. Nothing happens without a selection or for a
        /// read-only calendar. The occurrence start and the selection are saved before the modal
        /// dialog, because timer and mouse handlers that run while it is open may set selectedEvent
        /// to null.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedEvent == null)
            {
                return;
            }

            iCalDateTime originalOccurrence = selectedEvent.objEvent.ObjOccurrence.Period.StartTime;
            EventRect copySelected = selectedEvent;

            if (selectedEvent.objEvent.ObjCalendarInfo.IsReadOnly)
            {
                return;
            }
            Event evt = (Event)selectedEvent.objEvent.ObjOccurrence.Component;
            // 如果是循环事件，弹出对话框
            if (evt.RRule != null)
            {
                DeleteOptionDialog optionForm = new DeleteOptionDialog();
                if (optionForm.ShowDialog() == DialogResult.OK)
                {
                    selectedEvent = copySelected;
                    // Deleting one occurrence excludes its start time. If the event has no
                    // exclusion list yet, one is created. Otherwise the UTC time is added to the
                    // first list. Last_Modified is then updated and the event saved.
                    if (optionForm.DeleteSerials)
                    {
                        selectedEvent.objEvent.ObjCalendarInfo.CalObject.DeleteEvent(evt);
                    }
                    else
                    {
                        if (evt.ExDate == null)
                        {
                            evt.AddSingleException(originalOccurrence);
                        }
                        else
                        {
                            evt.ExDate[0].Add(originalOccurrence.UTC);
                        }
                        evt.Last_Modified = new iCalDateTime(DateTime.Now);

                        selectedEvent.objEvent.ObjCalendarInfo.CalObject.SaveEvent(evt, false);
                    }
                }
                else
                {
                    // Cancelling the dialog leaves the event untouched and skips the refresh.
                    return;
                }
            }
            else
            {
                selectedEvent.objEvent.ObjCalendarInfo.CalObject.DeleteEvent(evt);
            }
            // After a delete, both the appointment view and the remote month view are refreshed.
            FormParent.ShouldRefresh(RefreshType.Appointment | RefreshType.RemoteMonth);
            FormParent.RefreshMooCalendar();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedEvent != null)
            {
                FormEventEdit form = new FormEventEdit(selectedEvent.objEvent, false);
                form.Show();
            }
        }

        /// <summary>
        /// Same date rule as the add button. A positive selectedDay opens the editor on that day of
        /// CurrentDate's month. Without an event calendar, a warning is shown instead.
        /// </summary>
        private void newEventToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<CalendarInfo> list = objCalManager.GetEventCalendars();
            if (list.Count > 0)
            {
                if (selectedDay > 0)
                {
                    (new FormEventEdit(CurrentDate.Date.AddDays(selectedDay - CurrentDate.Date.Day), false)).Show();
                }
                else
                {
                    (new FormEventEdit(false)).Show();
                }
            }
            else
            {
                MessageBox.Show(Languages.FmtResString("formEventMessageText1"), Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Runs each minute and compares times at minute resolution. The current time is cut to the
        /// minute, and each occurrence's local start, cut to the minute, is shifted by the first
        /// alarm's trigger duration. For example, a start at 10:00 with a trigger of minus 15
        /// minutes fires on the tick whose minute is 09:45. Only the first alarm counts, and a tick
        /// in any other minute misses it.
        /// </summary>
        private void timerAlarm_Tick(object sender, EventArgs e)
        {
            if (eventAlarmList.Count == 0) return;
            DateTime date, start;
            Event evt;
            string soundPath;
            bool isSoundReminder;
            date = DateTime.Now;
            // 得到现在的时间
            date = new DateTime(date.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
            foreach (Occurrence evto in eventAlarmList)
            {
                evt = (Event)evto.Component;
                if (evt.Alarms.Count == 0) { continue; }
                try
                {
                    // Occurrences whose start equals DateTime.MinValue are skipped.
                    if (evto.Period.StartTime != new iCalDateTime(DateTime.MinValue))
                    {
                        start = evto.Period.StartTime.UTC.ToLocalTime();
                        start = start.AddSeconds(-start.Second) + evt.Alarms[0].Trigger.Duration;
                        if (date == start)
                        {
                            // A sound is attached only when IsSoundReminder parses as true and
                            // SoundPath exists. Otherwise the notifier gets an empty path. A parse
                            // failure lands in the catch below and skips this occurrence.
                            soundPath = "";
                            if (evt.Properties.ContainsKey("IsSoundReminder"))
                            {
                                isSoundReminder = Boolean.Parse(evt.Properties["IsSoundReminder"].Value);
                                if (evt.Properties.ContainsKey("SoundPath"))
                                {
                                    if (isSoundReminder)
                                    {
                                        soundPath = evt.Properties["SoundPath"].Value;
                                    }
                                }
                            }

                            notifiers.AddNotifier("Event", DateTime.Now.ToString("t") + "\n" + (string)evt.Summary, soundPath);
                        }
                    }
                }
                catch { }
            }
        }
        #endregion


        #region " Draw Default string "
        /// <summary>
        /// Draws a note centred across the form's width, 30 px above the bottom edge, in the entry
        /// font and colour.
        /// </summary>
        private void DrawDefaultString(Graphics graphic, string note)
        {
            Size size = TextRenderer.MeasureText(note, eventFont);

            PointF spot = new PointF((this.Width - size.Width) / 2, (this.Height - 30));
            Color color = ImageProcessing.TransformStringToColor(objSkin.ObjEventForm.ObjEventList.Font.Color);

            graphic.DrawString(note, eventFont, new SolidBrush(color), spot);
        }
        #endregion

        #region " Send event "

        /// <summary>
        /// Turns free text into an event. If the text contains a time, the event starts at that
        /// time and lasts 30 minutes. Because the time is parsed on its own, it falls on the
        /// current date. Without a time the event is all-day. Either way, the summary is the text
        /// with the time token removed.
        /// </summary>
        private void GetStringWithTime(string text, ref Event evt)
        {
            DateTime time;
            string str;
            if (HandleString(text, out time, out str))
            {
                evt.Start = new iCalDateTime(time);
                evt.End = new iCalDateTime(time.AddMinutes(30));
            }
            else
            {
                evt.IsAllDay = true;
            }
            evt.Summary = new Text();
            evt.Summary.Value = str;
        }

        /// <summary>
        /// Splits the text on spaces and on Western and CJK punctuation, then takes the first token
        /// that is a 24-hour H:MM or a 12-hour time with an AM or PM suffix and that TryParse
        /// accepts. For example, "Lunch 12:30pm, cafe" finds "12:30pm", parses "12:30PM" and
        /// returns "Lunch , cafe". Replace removes every copy of the token from the text. With no
        /// match, the text is returned unchanged with a default time.
        /// </summary>
        private bool HandleString(string text, out DateTime resTime, out string resString)
        {
            char[] delimiters = new char[] { ' ', '.', ',', ';', '。', '，', '；', '、', '-', '_' };
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^(([0-9])|([0-1][0-9])|(2[0-3])):([0-5][0-9])$",
                                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regexAM = new System.Text.RegularExpressions.Regex(@"^(([0-9])|(0[0-9])|(1[0-2])):([0-5][0-9])AM$",
                                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regexPM = new System.Text.RegularExpressions.Regex(@"^(([0-9])|(0[0-9])|(1[0-2])):([0-5][0-9])PM$",
                                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach (string word in text.Split(delimiters))
            {
                if (regex.IsMatch(word) || regexAM.IsMatch(word) || regexPM.IsMatch(word))
                {
                    if (DateTime.TryParse(word.ToUpper(), out resTime))
                    {
                        resString = text.Replace(word, "").Trim();
                        return true;
                    }
                }
            }
            resTime = new DateTime();
            resString = text;
            return false;
        }
        #endregion

        private void forwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedEvent != null)
            {
                SendEventTo(this.selectedEvent);
            }
        }

        /// <summary>
        /// Writes the event to a temporary .ics file through EventAsAttach and opens a mail through
        /// MAPI with that file attached. The subject is the summary, and the body is the
        /// description or empty. An empty file name stops the send. Any exception is swallowed.
        /// </summary>
        private void SendEventTo(EventRect attachEvent)
        {
            if (attachEvent == null)
            {
                return;
            }
            try
            {
                string fileName = this.EventAsAttach(attachEvent);
                if (fileName == "")
                {
                    return;
                }
                MAPI mapi = new MAPI();
                mapi.AddAttachment(fileName);
                mapi.AddRecipientTo("email@host.com");
                string body = "";
                if (attachEvent.objEvent.ObjOccurrence.Component.Description != null)
                {
                    body = attachEvent.objEvent.ObjOccurrence.Component.Description.Value;
                }
                mapi.SendMailPopup(attachEvent.objEvent.ObjOccurrence.Component.Summary.Value,
                                   body);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the path of a temporary .ics file named after the summary, with each invalid
        /// file-name character replaced by '_'. A null summary value gives the name ".ics". An
        /// existing file at that path is deleted first. If a later step fails, the path assigned so
        /// far is still returned, which is empty only when the failure comes before the name is
        /// built.
        /// </summary>
        private string EventAsAttach(EventRect attachEvent)
        {
            string fileName = "";
            try
            {
                string summary = ((Text)attachEvent.objEvent.ObjOccurrence.Component.Summary).Value ?? "";
                foreach (char invalid in System.IO.Path.GetInvalidFileNameChars())
                {
                    summary = summary.Replace(invalid, '_');
                }
                fileName = System.IO.Path.GetTempPath() + summary + ".ics";

                if (File.Exists(fileName)) File.Delete(fileName);
                iCalendar convert = new iCalendar();
                // AddChild reparents the event; it goes back to its own calendar afterwards.
                iCalObject owner = attachEvent.objEvent.ObjOccurrence.Component.Parent;
                convert.AddChild(attachEvent.objEvent.ObjOccurrence.Component);
                iCalendarSerializer serializer = new iCalendarSerializer(convert);
                serializer.Serialize(fileName);
                attachEvent.objEvent.ObjOccurrence.Component.Parent = owner;
            }
            catch { }
            return fileName;
        }

        /// <summary>
        /// Forces the window back to the normal state on any size change, undoing minimize or
        /// maximize.
        /// </summary>
        private void FormEvent_SizeChanged(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Stops itself on its first tick, one minute after load. Nothing else is done here.
        /// </summary>
        private void timerFirstRun_Tick(object sender, EventArgs e)
        {
            timerFirstRun.Stop();
            timerFirstRun.Enabled = false;
        }
    }
}
