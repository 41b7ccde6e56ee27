using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using Jalveren.BigCalendar.Controls;
using Jalveren.BigCalendar.Core;
using Jalveren.BigCalendar.Print;

namespace Jalveren.BigCalendar.Forms
{
    /// <summary>
    /// The explorer window: the day, week, month, list and search views of all calendars, with
    /// a tool bar to switch view and period, pick the calendar that takes new events, search and
    /// print a month, and a context menu on the calendar views for new, open, copy, paste and
    /// delete. One window at a time is open; MooCalendar holds it.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Fields
        /// <summary>
        /// The open explorer window, or null while none is open.
        /// </summary>
        public static MainForm MooCalendar;

        /// <summary>
        /// Closing a main window ends the application.
        /// </summary>
        private bool isMainForm;

        private CalendarManager objCalendars = CalendarManager.Instance();
        private ViewType currentView = ViewType.Month;
        private DateTime currentDate = DateTime.Today;

        // The shown views; null when not shown.
        private MonthCalendarPanel monthPanel;
        private WeekCalendarPanel weekPanel;
        private AlldayWeekCalendarPanel alldayPanel;
        private ListPannel listPanel;

        // The range of the list view and the text of the last search.
        private DateTime listFrom = DateTime.Today;
        private DateTime listTo = DateTime.Today.AddDays(6);
        private string searchText = "";

        private Event copiedEvent;

        // The event whose title is being edited in place, and its panel.
        private CalendarEvent titleEvent;
        private BaseCalendarPanel titlePanel;
        #endregion

        /// <summary>
        /// Opens on the month view of today. isMainForm: closing the window ends the application.
        /// </summary>
        public MainForm(bool isMainForm)
        {
            InitializeComponent();
            this.isMainForm = isMainForm;
            CreateHeader();
            FillCalendars();
            ShowView(ViewType.Month);
        }

        #region Public methods
        /// <summary>
        /// Reloads the calendars and shows the current view again.
        /// </summary>
        public void RefreshData()
        {
            FillCalendars();
            ShowView(currentView);
        }
        #endregion

        #region Views
        /// <summary>
        /// Replaces the shown view by a new one for currentDate, wired to this window.
        /// </summary>
        internal void ShowView(ViewType view)
        {
            EndTitleEdit(true);
            ClearViews();
            currentView = view;
            objCalendars.BuildCalendarCollection();
            switch (view)
            {
                case ViewType.Month:
                    monthPanel = new MonthCalendarPanel(currentDate);
                    WirePanel(monthPanel);
                    panelView.Controls.Add(monthPanel);
                    monthPanel.Size = panelView.ClientSize;
                    monthPanel.SetCalendarCollection(objCalendars.CalendarCollection);
                    monthPanel.UpdateSelf();
                    break;
                case ViewType.Week:
                case ViewType.Day:
                    alldayPanel = new AlldayWeekCalendarPanel(currentDate, view);
                    if (view == ViewType.Week)
                    {
                        weekPanel = new WeekCalendarPanel(currentDate);
                    }
                    else
                    {
                        weekPanel = new DayCalendarPanel(currentDate, true);
                    }
                    WirePanel(alldayPanel);
                    WirePanel(weekPanel);
                    weekPanel.Dock = DockStyle.Fill;
                    alldayPanel.Dock = DockStyle.Top;
                    panelView.Controls.Add(weekPanel);
                    panelView.Controls.Add(alldayPanel);
                    alldayPanel.SetCalendarCollection(objCalendars.CalendarCollection);
                    weekPanel.SetCalendarCollection(objCalendars.CalendarCollection);
                    alldayPanel.UpdateSelf();
                    weekPanel.UpdateSelf();
                    break;
                case ViewType.List:
                case ViewType.Search:
                    listPanel = new ListPannel();
                    listPanel.Calendars = objCalendars;
                    listPanel.Dock = DockStyle.Fill;
                    panelView.Controls.Add(listPanel);
                    if (view == ViewType.List)
                    {
                        listPanel.GetEvent(listFrom.Date, listTo.Date.AddDays(1).AddSeconds(-1));
                    }
                    else
                    {
                        listPanel.GetSearchResult(searchText);
                    }
                    listPanel.PrepareBmp();
                    listPanel.Invalidate();
                    break;
            }
            ShowHeader(view);
            toolStripButtonDay.Checked = view == ViewType.Day;
            toolStripButtonWeek.Checked = view == ViewType.Week;
            toolStripButtonMonth.Checked = view == ViewType.Month;
            toolStripButtonList.Checked = view == ViewType.List;
            bool hasPeriod = view == ViewType.Day || view == ViewType.Week || view == ViewType.Month;
            toolStripButtonPrevious.Enabled = hasPeriod;
            toolStripButtonNext.Enabled = hasPeriod;
        }

        /// <summary>
        /// Shows the list view for the days from..to.
        /// </summary>
        internal void ListRange(DateTime from, DateTime to)
        {
            listFrom = from;
            listTo = to;
            ShowView(ViewType.List);
        }

        /// <summary>
        /// Shows the events whose summary, location or description holds the text.
        /// </summary>
        internal void Search(string text)
        {
            searchText = text;
            ShowView(ViewType.Search);
        }

        /// <summary>
        /// Removes and disposes the shown view.
        /// </summary>
        private void ClearViews()
        {
            List<Control> old = new List<Control>();
            foreach (Control c in panelView.Controls)
            {
                old.Add(c);
            }
            panelView.Controls.Clear();
            foreach (Control c in old)
            {
                if (c != pictureBoxPreview)
                {
                    c.Dispose();
                }
            }
            monthPanel = null;
            weekPanel = null;
            alldayPanel = null;
            listPanel = null;
        }

        /// <summary>
        /// Connects a calendar panel's notifications and context menu to this window.
        /// </summary>
        private void WirePanel(BaseCalendarPanel panel)
        {
            panel.SelectedDateChanged += Panel_SelectedDateChanged;
            panel.ItemChanged += Panel_ItemChanged;
            panel.PanelGetFocus += Panel_PanelGetFocus;
            panel.DragInHandle += Panel_DragInHandle;
            panel.TitleEdited += Panel_TitleEdited;
            panel.onClick += Panel_onClick;
            panel.ContextMenuStrip = contextMenuStripPanel;
        }

        /// <summary>
        /// The calendar panels shown now.
        /// </summary>
        private List<BaseCalendarPanel> ShownPanels()
        {
            List<BaseCalendarPanel> panels = new List<BaseCalendarPanel>();
            if (monthPanel != null)
            {
                panels.Add(monthPanel);
            }
            if (alldayPanel != null)
            {
                panels.Add(alldayPanel);
            }
            if (weekPanel != null)
            {
                panels.Add(weekPanel);
            }
            return panels;
        }

        /// <summary>
        /// The panel the last press went to: the month grid, or in the week and day views the
        /// all-day strip or the timed grid.
        /// </summary>
        private BaseCalendarPanel ActivePanel()
        {
            if (monthPanel != null)
            {
                return monthPanel;
            }
            if (alldayPanel != null && alldayPanel.IsFocusOn)
            {
                return alldayPanel;
            }
            return weekPanel;
        }

        /// <summary>
        /// Reloads the events of a panel and redraws it.
        /// </summary>
        private void Requery(BaseCalendarPanel panel)
        {
            objCalendars.BuildCalendarCollection();
            panel.SetCalendarCollection(objCalendars.CalendarCollection);
            panel.UpdateSelf();
        }

        /// <summary>
        /// Moves the current date by one period of the shown view and shows it.
        /// </summary>
        private void MovePeriod(int count)
        {
            switch (currentView)
            {
                case ViewType.Month:
                    currentDate = currentDate.AddMonths(count);
                    break;
                case ViewType.Week:
                    currentDate = currentDate.AddDays(7 * count);
                    break;
                case ViewType.Day:
                    currentDate = currentDate.AddDays(count);
                    break;
            }
            ShowView(currentView);
        }
        #endregion

        #region Calendars
        /// <summary>
        /// Lists the calendars that take events and selects the one new events go to: the
        /// selected calendar, else the default one, else the first.
        /// </summary>
        private void FillCalendars()
        {
            List<CalendarInfo> calendars = objCalendars.GetEventCalendars();
            CalendarInfo selected = CalendarManager.SelectedCalendar;
            if (selected == null || !calendars.Contains(selected))
            {
                selected = calendars.Find(delegate(CalendarInfo c) { return c.AsDefault; });
            }
            if (selected == null && calendars.Count > 0)
            {
                selected = calendars[0];
            }
            toolStripComboBoxCalendar.Items.Clear();
            foreach (CalendarInfo info in calendars)
            {
                toolStripComboBoxCalendar.Items.Add(info);
            }
            toolStripComboBoxCalendar.SelectedItem = selected;
            CalendarManager.SelectedCalendar = selected;
        }

        private void toolStripComboBoxCalendar_SelectedIndexChanged(object sender, EventArgs e)
        {
            CalendarManager.SelectedCalendar = toolStripComboBoxCalendar.SelectedItem as CalendarInfo;
        }
        #endregion

        #region Panel notifications
        private void Panel_SelectedDateChanged(SenderType sender, DateTime date)
        {
            currentDate = date.Date;
        }

        /// <summary>
        /// A panel changed calendar data: the other shown panels reload theirs. The month grid
        /// reports as WeekPanel, so it reloads too.
        /// </summary>
        private void Panel_ItemChanged(SenderType sender, object arg)
        {
            if (monthPanel != null && sender != SenderType.MonthPanel)
            {
                Requery(monthPanel);
            }
            if (alldayPanel != null && sender != SenderType.AlldayPanel)
            {
                Requery(alldayPanel);
            }
            if (weekPanel != null && sender != SenderType.WeekPanel)
            {
                Requery(weekPanel);
            }
        }

        /// <summary>
        /// Only the panel pressed last takes new and pasted events.
        /// </summary>
        private void Panel_PanelGetFocus(SenderType sender, object arg)
        {
            if (sender == SenderType.AlldayPanel && weekPanel != null)
            {
                weekPanel.IsFocusOn = false;
            }
            if (sender == SenderType.WeekPanel && alldayPanel != null)
            {
                alldayPanel.IsFocusOn = false;
            }
        }

        /// <summary>
        /// An all-day event dragged into the timed grid leaves the all-day strip.
        /// </summary>
        private void Panel_DragInHandle(SenderType sender, object arg)
        {
            if (sender == SenderType.WeekPanel && alldayPanel != null)
            {
                alldayPanel.RemoveSelected();
                alldayPanel.UpdateSelf();
            }
        }

        private void Panel_onClick(object sender, EventArgs e)
        {
            EndTitleEdit(true);
        }

        private void Panel_TitleEdited(object sender, object arg)
        {
            BeginTitleEdit((BaseCalendarPanel)sender);
        }
        #endregion

        #region In-place title editing
        /// <summary>
        /// Opens the title editor over the title of the panel's selected event.
        /// </summary>
        private void BeginTitleEdit(BaseCalendarPanel panel)
        {
            EndTitleEdit(true);
            CalendarEvent ev = panel.SelectedEvent;
            if (ev == null || !ev.CanCreateEvent)
            {
                return;
            }
            titleEvent = ev;
            titlePanel = panel;
            // TextRect is in the panel's content coordinates; the scroll position turns them into
            // the panel's client coordinates.
            Rectangle r = ev.TextRect;
            r.Offset(panel.AutoScrollPosition);
            r = RectangleToClient(panel.RectangleToScreen(r));
            r.Width = Math.Max(r.Width, 120);
            textBoxTitle.Location = r.Location;
            textBoxTitle.Width = r.Width;
            textBoxTitle.Text = ev.Summary;
            textBoxTitle.Visible = true;
            textBoxTitle.BringToFront();
            textBoxTitle.Focus();
            textBoxTitle.SelectAll();
        }

        /// <summary>
        /// Closes the title editor; with save, a changed title is written to the event's calendar.
        /// </summary>
        internal void EndTitleEdit(bool save)
        {
            if (titleEvent == null)
            {
                return;
            }
            CalendarEvent ev = titleEvent;
            BaseCalendarPanel panel = titlePanel;
            titleEvent = null;
            titlePanel = null;
            textBoxTitle.Visible = false;
            if (save && textBoxTitle.Text != ev.Summary)
            {
                DDay.iCal.DataTypes.Text summary = new DDay.iCal.DataTypes.Text();
                summary.Value = textBoxTitle.Text;
                ev.EventData.Summary = summary;
                if (ev.EventData.Last_Modified == null)
                {
                    ev.EventData.Last_Modified = new iCalDateTime();
                }
                ev.EventData.Last_Modified.IsUniversalTime = true;
                ev.EventData.Last_Modified.Value = DateTime.Now.ToUniversalTime();
                ev.ObjCalendarInfo.CalObject.SaveToIcs();
                SelectablePanel.RefreshiCalendar();
            }
            if (!panel.IsDisposed)
            {
                panel.UpdateSelf();
            }
        }

        private void textBoxTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                EndTitleEdit(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                EndTitleEdit(false);
            }
        }

        private void textBoxTitle_Leave(object sender, EventArgs e)
        {
            EndTitleEdit(true);
        }
        #endregion

        #region Context menu of the calendar views
        private void toolStripMenuItemNew_Click(object sender, EventArgs e)
        {
            foreach (BaseCalendarPanel panel in ShownPanels())
            {
                panel.NewEventAtPoint();
            }
        }

        private void toolStripMenuItemOpen_Click(object sender, EventArgs e)
        {
            if (ActivePanel().EditCalendarEvent())
            {
                foreach (BaseCalendarPanel panel in ShownPanels())
                {
                    Requery(panel);
                }
            }
        }

        private void toolStripMenuItemCopy_Click(object sender, EventArgs e)
        {
            CalendarEvent ev = ActivePanel().SelectedEvent;
            if (ev != null)
            {
                copiedEvent = ev.EventData;
            }
        }

        private void toolStripMenuItemPaste_Click(object sender, EventArgs e)
        {
            if (copiedEvent == null || CalendarManager.SelectedCalendar == null)
            {
                return;
            }
            foreach (BaseCalendarPanel panel in ShownPanels())
            {
                panel.PasteEventAtPoint(copiedEvent, CalendarManager.SelectedCalendar);
            }
            foreach (BaseCalendarPanel panel in ShownPanels())
            {
                Requery(panel);
            }
        }

        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            ActivePanel().DeleteCalendarEvent();
        }
        #endregion

        #region Tool bar
        private void toolStripButtonPrevious_Click(object sender, EventArgs e)
        {
            MovePeriod(-1);
        }

        private void toolStripButtonToday_Click(object sender, EventArgs e)
        {
            currentDate = DateTime.Today;
            ShowView(currentView == ViewType.List || currentView == ViewType.Search ? ViewType.Month : currentView);
        }

        private void toolStripButtonNext_Click(object sender, EventArgs e)
        {
            MovePeriod(1);
        }

        private void toolStripButtonDay_Click(object sender, EventArgs e)
        {
            ShowView(ViewType.Day);
        }

        private void toolStripButtonWeek_Click(object sender, EventArgs e)
        {
            ShowView(ViewType.Week);
        }

        private void toolStripButtonMonth_Click(object sender, EventArgs e)
        {
            ShowView(ViewType.Month);
        }

        private void toolStripButtonList_Click(object sender, EventArgs e)
        {
            ShowView(ViewType.List);
        }

        private void toolStripButtonSearch_Click(object sender, EventArgs e)
        {
            Search(toolStripTextBoxSearch.Text);
        }

        private void toolStripTextBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                Search(toolStripTextBoxSearch.Text);
            }
        }
        #endregion

        #region Printing
        /// <summary>
        /// The month of the current date, laid out for printing with the calendar list, colours
        /// and the small month views, starting the week as set.
        /// </summary>
        private PrintMonthView CreatePrintMonthView()
        {
            return new PrintMonthView(currentDate.Year, currentDate.Month, objCalendars, true, true,
                Setting.Instance().ObjGeneralSetting.IsStartFromSunday, true);
        }

        /// <summary>
        /// Shows the current month as it prints on a landscape A4 page, in place of the view.
        /// </summary>
        private void toolStripButtonPrintPreview_Click(object sender, EventArgs e)
        {
            EndTitleEdit(true);
            ClearViews();
            Bitmap page = new Bitmap(1169, 827);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                CreatePrintMonthView().DrawPreviewMonthView(g, true, 1, page.Width, page.Height, new Margins(40, 40, 40, 40));
            }
            if (pictureBoxPreview.Image != null)
            {
                pictureBoxPreview.Image.Dispose();
            }
            pictureBoxPreview.Image = page;
            panelView.Controls.Add(pictureBoxPreview);
        }

        /// <summary>
        /// Prints the current month on the printer picked in the print dialog.
        /// </summary>
        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            if (printDialog.ShowDialog(this) == DialogResult.OK)
            {
                printDocument.Print();
            }
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            CreatePrintMonthView().DrawMonthView(e.Graphics, e.PageSettings.Landscape, 1, e.PageSettings.Margins, e);
        }
        #endregion

        #region Window
        private void panelView_Resize(object sender, EventArgs e)
        {
            if (monthPanel != null)
            {
                monthPanel.Size = panelView.ClientSize;
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (MooCalendar == this)
            {
                MooCalendar = null;
            }
            if (isMainForm)
            {
                Application.Exit();
            }
        }
        #endregion

        /// <summary>
        /// Creates the view header (in MainForm.Header.cs).
        /// </summary>
        partial void CreateHeader();

        /// <summary>
        /// Shows the header of a view (in MainForm.Header.cs).
        /// </summary>
        partial void ShowHeader(ViewType view);
    }
}
