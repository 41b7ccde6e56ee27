/*
 * Draws the borderless month calendar window, owns the tray icon and the shared context menu, and
 * starts the companion event, to-do and weather windows. The constructor prepares calendar data (a
 * default local calendar and a public holiday calendar when the manager asks for setup, and an
 * optional import on first run), builds the tray icons and joins the clipboard viewer chain.
 * Form_Load then draws the first frame and starts the timers. Every redraw goes through
 * DisplayUpdate, which first lets Heightcalculation fill the grid geometry fields and then lets
 * DrawCalendar set highlightedDay, daySelected and dateEvent, which the mouse handlers and
 * tooltips read afterwards. Navigation and menu handlers change FormParent.CurrentDate or settings
 * and ask for a redraw through ShouldRefresh, while sync notifications from other threads are
 * moved to the UI thread with BeginInvoke. Closing removes the event subscriptions and the
 * clipboard chain membership made at start.
 */
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Media;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Jalveren.BigCalendar.Forms;
using Google.Apis.Calendar.v3;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;



namespace BelroFen.GUI
{
    /// <summary>
    /// Acts as the main window when isMainForm is true: only then are webcal links read from the
    /// command line and the clipboard, and only then is the calendar manager's sync thread stopped
    /// on close. Shared state such as CurrentDate, selectedDay, objSetting, objSkin and
    /// objCalManager is inherited from FormParent, so other forms see the same date and settings.
    /// </summary>
    public class FormCalendar : FormParent
    {
        #region  Constants, Variables, and Delegates

        /// <summary>
        /// Companion windows created in the constructor and shown in Form_Load; the event and to-do
        /// windows receive this form in their constructors.
        /// </summary>
        private FormEvent formEvent;
        private FormTodo formTask;
        private FormWeather formWeather;
        /// <summary>
        /// Date seen by the last time-change check; SysTimeChanged compares it with DateTime.Today
        /// so its rebuild runs once per date change, however often it is called.
        /// </summary>
        private DateTime appRunDate = DateTime.Now.Date;
        /// <summary>
        /// Number of week rows in the grid, set by Heightcalculation as a ceiling division: e.g. a
        /// first-day column of 6 and 31 days give (6 + 31 + 6) / 7 = 6 rows.
        /// </summary>
        private uint dayLines;
        /// <summary>
        /// Column of the 1st of CurrentDate's month, 0 to 6, counted from Sunday or from Monday
        /// according to IsStartFromSunday. Cell indexes below it are leading blanks, and day of
        /// month = cell index - dayOfWeek + 1.
        /// </summary>
        private uint dayOfWeek;
        /// <summary>
        /// Hit rectangles of the previous and next month buttons, moved and resized to the skin
        /// images on each DrawButton call and tested in Form_MouseClick.
        /// </summary>
        private Rectangle rectPre;
        private Rectangle rectNxt;
        /// <summary>
        /// Tray icons built for the current day of month: defaultIcon when idle, errorIcon after a
        /// failed sync, and the icons list cycled by timerUpdate_Tick while syncing. SysTimeChanged
        /// rebuilds all three when the date changes.
        /// </summary>
        private Icon defaultIcon;
        private Icon errorIcon;
        private List<Icon> icons = new List<Icon>();

        /// <summary>
        /// Set from the constructor argument; only the main instance handles command-line and
        /// clipboard webcal links and stops the sync thread when closing.
        /// </summary>
        private bool isMainForm;

        /// <summary>
        /// Date of the highlighted cell, set by DrawCalendar; each draw resets it to today, so it
        /// means a chosen day only while highlightedDay &gt; 0.
        /// </summary>
        private DateTime daySelected = DateTime.Now.Date;
        /// <summary>
        /// True only while a mouse handler is redrawing; DrawCalendar then stores the highlighted
        /// day in FormParent.selectedDay so it survives month changes.
        /// </summary>
        private bool mouseSelectDay = false;
        /// <summary>
        /// Day number (nDay) of the highlighted cell after the last DrawCalendar, or -1 when no
        /// cell is highlighted; the initial 0 also counts as none for the &gt; 0 tests.
        /// </summary>
        private int highlightedDay = 0;

        /// <summary>
        /// Day whose tooltip text was set last, so moving within the same cell does not rebuild it;
        /// 0 when the cell under the pointer has no events.
        /// </summary>
        private int tooltipDay = 0;
        /// <summary>
        /// Day-number font and one cell's size (Dayspace wide, as tall as "22" in dayFont), both
        /// set in Heightcalculation.
        /// </summary>
        private Font dayFont;
        private SizeF daySize;
        /// <summary>
        /// Area of the day cells in client coordinates, excluding the week-number column;
        /// IsInDateArea maps points inside it to cell indexes.
        /// </summary>
        private Rectangle rectFont;
        /// <summary>
        /// Row pitch in pixels: the skin's DayVerticalSpace, or the text height when the skin gives
        /// 0.
        /// </summary>
        private int vspace = 15;

        // holds information about each event for the current visible month
        private Dictionary<int, List<DDay.iCal.Components.Occurrence>> dateEvent;

        /// <summary>
        /// Held while a clipboard webcal link is being downloaded.
        /// </summary>
        private object downloadLock = new object();
        /// <summary>
        /// Next window in the clipboard viewer chain, returned by SetClipboardViewer; clipboard
        /// messages are forwarded to it, and ChangeClipboardChain hands it back on close.
        /// </summary>
        private IntPtr nextClipboardViewer;
        /// <summary>
        /// Tick counter for timerUpdate_Tick; index % 4 picks the sync animation frame.
        /// </summary>
        private int index = 0;

        #endregion

        #region  Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip rightContextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem gotoTodayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gotoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextMonthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previousMonthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextYearToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previousYearToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem neToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem wToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem lockAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem manageCalendarsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem calendarsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem settingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editSkinToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem windowsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eventToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem weatherToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem arrangeWindowsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem explorerWindowToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTipCalendar;
        /// <summary>
        /// Tray icon; it shows the same context menu as a right click on the window, so
        /// DealWithMenu serves both.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIconCalendar;
        /// <summary>
        /// Ticks every second (Interval 1000 below), not once an hour; timerHourly_Tick tests for
        /// the full hour itself.
        /// </summary>
        private System.Windows.Forms.Timer timerHourly;
        /// <summary>
        /// Ticks every 250 ms to update the tray icon, so the four sync frames cycle once per
        /// second.
        /// </summary>
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.ToolStripMenuItem todoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRegister;
        private System.Windows.Forms.ImageList imageList;

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // components owns the timers, tooltip, image list and context menu, and on Windows the
            // tray icon. Mono's NotifyIcon does not join the container, and its finalizer would hide
            // its window where no message loop runs, so it is disposed here (twice does nothing).
            if (disposing && components != null)
            {
                notifyIconCalendar.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the context menu, tray icon, tooltip, timers and image list; all menu texts are
        /// read from Languages resource strings once, here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCalendar));
            this.rightContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gotoTodayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gotoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextMonthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previousMonthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextYearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previousYearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.neToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.wToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.lockAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.manageCalendarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calendarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSkinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.windowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eventToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.todoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.weatherToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arrangeWindowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.explorerWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipCalendar = new System.Windows.Forms.ToolTip(this.components);
            this.notifyIconCalendar = new System.Windows.Forms.NotifyIcon(this.components);
            this.timerHourly = new System.Windows.Forms.Timer(this.components);
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.rightContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rightContextMenuStrip1
            // 
            this.rightContextMenuStrip1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this.rightContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.explorerWindowToolStripMenuItem,
            this.toolStripSeparator1,
            this.gotoTodayToolStripMenuItem,
            this.previousYearToolStripMenuItem,
            this.nextYearToolStripMenuItem,
            this.toolStripSeparator2,
            this.neToolStripMenuItem,
            this.toolStripSeparator3,
            this.wToolStripMenuItem,
            this.toolStripSeparator4,
            this.lockAllToolStripMenuItem,
            this.toolStripSeparator5,
            this.manageCalendarsToolStripMenuItem,
            this.calendarsToolStripMenuItem,
            this.toolStripSeparator6,
            this.settingToolStripMenuItem,
            this.editSkinToolStripMenuItem,
            this.toolStripSeparator7,
            this.windowsToolStripMenuItem,
            this.arrangeWindowsToolStripMenuItem,
            this.toolStripSeparator8,
            this.helpToolStripMenuItem,
            this.toolStripMenuItemRegister,
            this.aboutToolStripMenuItem,
            this.toolStripSeparator9,
            this.exitToolStripMenuItem});
            this.rightContextMenuStrip1.Name = "rightContextMenuStrip1";
            this.rightContextMenuStrip1.Size = new System.Drawing.Size(205, 454);
            // 
            // gotoTodayToolStripMenuItem
            // 
            this.gotoTodayToolStripMenuItem.Name = "gotoTodayToolStripMenuItem";
            this.gotoTodayToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.gotoTodayToolStripMenuItem.Text = Languages.FmtResString("formCalendarGotoTodayToolStripMenuItemText");
            this.gotoTodayToolStripMenuItem.Click += new System.EventHandler(this.gotoTodayToolStripMenuItem_Click);
            // 
            // nextMonthToolStripMenuItem
            // 
            this.nextMonthToolStripMenuItem.Name = "nextMonthToolStripMenuItem";
            this.nextMonthToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.nextMonthToolStripMenuItem.Text = Languages.FmtResString("formCalendarNextMonthToolStripMenuItemText");
            this.nextMonthToolStripMenuItem.Click += new System.EventHandler(this.nextMonthToolStripMenuItem_Click);
            // 
            // previousMonthToolStripMenuItem
            // 
            this.previousMonthToolStripMenuItem.Name = "previousMonthToolStripMenuItem";
            this.previousMonthToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.previousMonthToolStripMenuItem.Text = Languages.FmtResString("formCalendarPreviousMonthToolStripMenuItemText");
            this.previousMonthToolStripMenuItem.Click += new System.EventHandler(this.previousMonthToolStripMenuItem_Click);
            // 
            // nextYearToolStripMenuItem
            // 
            this.nextYearToolStripMenuItem.Name = "nextYearToolStripMenuItem";
            this.nextYearToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.nextYearToolStripMenuItem.Text = Languages.FmtResString("formCalendarNextYearToolStripMenuItemText");
            this.nextYearToolStripMenuItem.Click += new System.EventHandler(this.nextYearToolStripMenuItem_Click);
            // 
            // previousYearToolStripMenuItem
            // 
            this.previousYearToolStripMenuItem.Name = "previousYearToolStripMenuItem";
            this.previousYearToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.previousYearToolStripMenuItem.Text = Languages.FmtResString("formCalendarPreviousYearToolStripMenuItemText");
            this.previousYearToolStripMenuItem.Click += new System.EventHandler(this.previousYearToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(201, 6);
            // 
            // neToolStripMenuItem
            // 
            this.neToolStripMenuItem.Name = "neToolStripMenuItem";
            this.neToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.neToolStripMenuItem.Text = Languages.FmtResString("formCalendarNeToolStripMenuItemText");
            this.neToolStripMenuItem.Click += new System.EventHandler(this.neToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(201, 6);
            // 
            // wToolStripMenuItem
            // 
            this.wToolStripMenuItem.Name = "wToolStripMenuItem";
            this.wToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.wToolStripMenuItem.Text = Languages.FmtResString("formCalendarwToolStripMenuItemText");
            this.wToolStripMenuItem.Click += new System.EventHandler(this.wToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(201, 6);
            // 
            // lockAllToolStripMenuItem
            // 
            this.lockAllToolStripMenuItem.Name = "lockAllToolStripMenuItem";
            this.lockAllToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.lockAllToolStripMenuItem.Text = Languages.FmtResString("formCalendarLockAllToolStripMenuItemText");
            this.lockAllToolStripMenuItem.Click += new System.EventHandler(this.lockAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(201, 6);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(201, 6);
            // 
            // manageCalendarsToolStripMenuItem
            // 
            this.manageCalendarsToolStripMenuItem.Name = "manageCalendarsToolStripMenuItem";
            this.manageCalendarsToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.manageCalendarsToolStripMenuItem.Text = Languages.FmtResString("formCalendarManageCalendarsToolStripMenuItemText");
            this.manageCalendarsToolStripMenuItem.Click += new System.EventHandler(this.manageCalendarsToolStripMenuItem_Click);
            // 
            // calendarsToolStripMenuItem
            // 
            this.calendarsToolStripMenuItem.Name = "calendarsToolStripMenuItem";
            this.calendarsToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.calendarsToolStripMenuItem.Text = Languages.FmtResString("formCalendarCalendarsToolStripMenuItemText");
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(201, 6);
            // 
            // settingToolStripMenuItem
            // 
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            this.settingToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.settingToolStripMenuItem.Text = Languages.FmtResString("formCalendarSettingToolStripMenuItemText");
            this.settingToolStripMenuItem.Click += new System.EventHandler(this.settingToolStripMenuItem_Click);
            // 
            // editSkinToolStripMenuItem
            // 
            this.editSkinToolStripMenuItem.Name = "editSkinToolStripMenuItem";
            this.editSkinToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.editSkinToolStripMenuItem.Text = Languages.FmtResString("formCalendarEditSkinToolStripMenuItemText");
            this.editSkinToolStripMenuItem.Click += new System.EventHandler(this.editSkinToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(201, 6);
            // 
            // windowsToolStripMenuItem
            // 
            this.windowsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.eventToolStripMenuItem,
            this.todoToolStripMenuItem,
            this.weatherToolStripMenuItem});
            this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
            this.windowsToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.windowsToolStripMenuItem.Text = Languages.FmtResString("formCalendarWindowsToolStripMenuItemText");
            // 
            // eventToolStripMenuItem
            // 
            this.eventToolStripMenuItem.Name = "eventToolStripMenuItem";
            this.eventToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.eventToolStripMenuItem.Text = Languages.FmtResString("formEventEditTabPageEventText");
            this.eventToolStripMenuItem.Click += new System.EventHandler(this.eventToolStripMenuItem_Click);
            // 
            // todoToolStripMenuItem
            // 
            this.todoToolStripMenuItem.Name = "todoToolStripMenuItem";
            this.todoToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.todoToolStripMenuItem.Text = Languages.FmtResString("formSkinEdittabPageEventText");
            this.todoToolStripMenuItem.Click += new System.EventHandler(this.todoToolStripMenuItem_Click);
            // 
            // weatherToolStripMenuItem
            // 
            this.weatherToolStripMenuItem.Name = "weatherToolStripMenuItem";
            this.weatherToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.weatherToolStripMenuItem.Text = Languages.FmtResString("uctrlWeatherSettinggrpBoxWeatherText");
            this.weatherToolStripMenuItem.Click += new System.EventHandler(this.weatherToolStripMenuItem_Click);
            // 
            // arrangeWindowsToolStripMenuItem
            // 
            this.arrangeWindowsToolStripMenuItem.Name = "arrangeWindowsToolStripMenuItem";
            this.arrangeWindowsToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.arrangeWindowsToolStripMenuItem.Text = Languages.FmtResString("formCalendarArrangeWindowsToolStripMenuItemText");
            this.arrangeWindowsToolStripMenuItem.Click += new System.EventHandler(this.arrangeWindowsToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(201, 6);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.helpToolStripMenuItem.Text = Languages.FmtResString("formCalendarHelpToolStripMenuItemText");
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // toolStripMenuItemRegister
            // 
            this.toolStripMenuItemRegister.Name = "toolStripMenuItemRegister";
            this.toolStripMenuItemRegister.Size = new System.Drawing.Size(204, 22);
            this.toolStripMenuItemRegister.Text = Languages.FmtResString("formCalendarToolStripMenuItemRegisterText");
            this.toolStripMenuItemRegister.Click += new System.EventHandler(this.toolStripMenuItemRegister_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.aboutToolStripMenuItem.Text = Languages.FmtResString("formCalendarAboutToolStripMenuItemText");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(201, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.exitToolStripMenuItem.Text = Languages.FmtResString("formcalendarExitToolStripMenuItemText");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // explorerWindowToolStripMenuItem
            // 
            this.explorerWindowToolStripMenuItem.Name = "explorerWindowToolStripMenuItem";
            this.explorerWindowToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.explorerWindowToolStripMenuItem.Text = Languages.FmtResString("formcalendarExplorerWindowToolStripMenuItemText");
            this.explorerWindowToolStripMenuItem.Click += new System.EventHandler(this.explorerWindowToolStripMenuItem_Click);
            // 
            // notifyIconCalendar
            // 
            this.notifyIconCalendar.ContextMenuStrip = this.rightContextMenuStrip1;
            this.notifyIconCalendar.Visible = true;
            this.notifyIconCalendar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.notifyIconCalendar_MouseMove);
            this.notifyIconCalendar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconCalendar_MouseClick);
            // 
            // timerHourly
            // 
            this.timerHourly.Interval = 1000;
            this.timerHourly.Tick += new System.EventHandler(this.timerHourly_Tick);
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 250;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "add.png");
            // 
            // FormCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 288);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCalendar";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeChanged += new System.EventHandler(this.FormCalendar_SizeChanged);
            this.Shown += new System.EventHandler(this.FormCalendar_Shown);
            this.rightContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region  Init

        /// <summary>
        /// Order matters: calendar data and first-run work happen before InitializeComponent, the
        /// controls exist before the tray icons are assigned, and the window handle exists before
        /// the clipboard chain and sync events are joined.
        /// </summary>
        public FormCalendar(bool isMainForm = true)
        {
            // In the designer nothing below runs, not even InitializeComponent.
            if (DesignMode)
                return;

            this.isMainForm = isMainForm;

            // The log is opened first so every later step can write to it.
            SysLog.InitSysLog(objSetting.AppDataPath);
            SysLog.AddLog("Application starting!");

            // The licence check runs for every language except Chinese; when CheckLicence(false)
            // returns true the process exits at once, before any window is created.
            if (Languages.CurrentLanguage != "Chinese")
            {
                if (Licence.CheckLicence(false))
                {
                    Environment.Exit(0);
                    return;
                }
            }

            // When the calendar manager reports NeedUpdate, a writable local calendar and a
            // read-only public holiday calendar are added, and the flag is cleared and saved so
            // this block runs once.
            if (objCalManager.NeedUpdate)
            {
                CalendarInfo objCalInfo = new CalendarInfo();
                objCalInfo.Name = "Local Default Calendar";
                // Example: the name "Local Default Calendar" gives AppDataPath + "CalendarData\" +
                // the name passed through HandleInvalidString + ".ics".
                objCalInfo.LocalPath = objSetting.AppDataPath + @"CalendarData\" + Win32.HandleInvalidString(objCalInfo.Name) + @".ics";
                objCalInfo.IsReadOnly = false;
                objCalInfo.IsActive = true;
                objCalInfo.CalendarType = "Local";
                objCalInfo.Color = CalendarManager.GetDefaultColor();
                objCalInfo.Icon = objSetting.AppCalendarIcons + "DefaultCalendar.png";

                // The folder must exist before the file is created; an existing file is kept as it
                // is, so earlier local data survives.
                Directory.CreateDirectory(objSetting.AppDataPath + "CalendarData");
                if (!File.Exists(objCalInfo.LocalPath))
                    BaseCalendar.CreateNewCalendarFile(objCalInfo.LocalPath);
                // Read only after the file has been created or found.
                objCalInfo.LastModifyTime = File.GetLastWriteTime(objCalInfo.LocalPath);
                objCalInfo.UpdateTimeOnServer = DateTime.Now.ToUniversalTime();
                objCalInfo.AccessLevel = "";
                objCalInfo.CalObject = new LocalCalendar(objCalInfo);

                objCalManager.AddCalendarInfo(objCalInfo);

                // The public calendar is only added to the manager; the SaveToFile call below
                // writes both new entries.
                SetDefaultPublicCalendar("US Holidays ", "usa__en@holiday.calendar.google.com");
                objCalManager.NeedUpdate = false;
                objCalManager.SaveToFile();
            }

            // The first-time flag is stored before the import prompt and the add-calendar dialog,
            // so they are offered once even if the user dismisses them.
            if (objSetting.ObjFirstRun.IsFirstTime)
            {
                isFirstRun = true;
                objSetting.StoreFirstTime();

                DealWithFirstTimeRun();
            }

            // InitializeComponent sets Name to "FormCalendar", which forms.Add uses as the key,
            // and creates notifyIconCalendar used below.
            InitializeComponent();
            forms.Add(this.Name, this);
            tooltipDay = 0;
            rectPre = new Rectangle();
            rectNxt = new Rectangle();
            // dateEvent must exist before any drawing, because DrawCalendar clears and refills it.
            dateEvent = new Dictionary<int, List<DDay.iCal.Components.Occurrence>>();

            formEvent = new FormEvent(this);
            formTask = new FormTodo(this);
            formWeather = new FormWeather();

            try
            {
                // Icons are drawn for CurrentDate.Day; a failure is logged and shown in a message
                // box, and construction continues.
                errorIcon = ImageProcessing.DrawIcon(objSetting.ErrIconFile, CurrentDate.Day);
                defaultIcon = ImageProcessing.DrawIcon(objSetting.AppIconFile, CurrentDate.Day);
                notifyIconCalendar.Icon = defaultIcon;
                icons = ImageProcessing.DrawIcons(objSetting.AppIconFile, CurrentDate.Day);
            }
            catch (Exception e)
            {
                SysLog.AddLog("Set wall paper: " + e.Message);
                MessageBox.Show(e.Message, Languages.FmtResString("StringError"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The update check starts only when enabled; its result is stored by
            // SetCheckUpdateSetting.
            if (objSetting.ObjGeneralSetting.CheckUpdate)
                StartCheckUpdate();

            // Fills the event and to-do alarm lists from the calendar manager.
            objCalManager.GetAlarmEvents(eventAlarmList);
            objCalManager.GetAlarmTodos(todoAlarmList);

            objSetting.ColorIndex = objCalManager.GetAllCalendars().Count;
            ShouldRefresh(RefreshType.All);




            // Reading Handle creates the window if needed; the window joins the clipboard viewer
            // chain and keeps the previous head in nextClipboardViewer for forwarding in WndProc.
            nextClipboardViewer = (IntPtr)Win32.SetClipboardViewer((int)this.Handle);

            // CalendarSyncEvent hands every notification to the UI thread with BeginInvoke, which
            // needs the window handle: the subscription comes after the handle exists.
            objCalManager.CalendarSyncEvent += new EventHandler(CalendarSyncEvent);
        }

        /// <summary>
        /// Draws the first frame with no clicked cell, shortens long account names, runs the base
        /// load, shows the companion windows and starts both timers.
        /// </summary>
        protected override void Form_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;

            DisplayUpdate(-1);

            UpdateCalendarAccount();

            base.Form_Load(sender, e);

            formEvent.Show();
            formTask.Show();
            // Shown is subscribed before Show(), which raises it: a handler added later may miss it.
            formWeather.Shown += formWeather_Shown;
            formWeather.Show();

            // Owner is set after Show; an owned window stays above its owner and is minimized with
            // it.
            formWeather.Owner = this;

            // Clock adjustments go to SysTimeChanged; the subscription is removed in
            // Form_FormClosing.
            SystemEvents.TimeChanged += new EventHandler(SysTimeChanged);

            // Setting Enabled to true already starts a Windows Forms timer; Start() does the same.
            timerHourly.Enabled = true;
            timerHourly.Start();

            timerUpdate.Enabled = true;
            timerUpdate.Start();

            // Image 0 is the entry stored under the key add.png in InitializeComponent.
            neToolStripMenuItem.Image = this.imageList.Images[0];

            SysLog.AddLog("Skin path is {0}", objSetting.AppSkinFilename);
        }

        #endregion

        #region  Event handler

        /// <summary>
        /// Removing a new delegate works because delegates compare equal when their target and
        /// method match.
        /// </summary>
        protected override void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            objCalManager.CalendarSyncEvent -= new EventHandler(CalendarSyncEvent);
            SystemEvents.TimeChanged -= new EventHandler(SysTimeChanged);
            // Leaves the clipboard viewer chain joined in the constructor.
            Win32.ChangeClipboardChain(this.Handle, nextClipboardViewer);

            // Only the main instance stops the shared sync thread, so closing another FormCalendar
            // leaves syncing running.
            if (isMainForm)
                objCalManager.StopSyncThread();

            SysLog.AddLog("Application closing!");
        }

        /// <summary>
        /// A double-click on a day cell opens the event editor for daySelected; cells before the
        /// 1st or past the month's last day are ignored.
        /// </summary>
        protected override void Form_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int num = -1;

            if (IsInDateArea(e.Location, ref num))
            {
                if (num >= dayOfWeek)
                {
                    // Example: dayOfWeek 2 and cell 9 give day 8. In three-month mode later cells
                    // give days above DaysInMonth, which the next test rejects.
                    int day = num - (int)dayOfWeek + 1;
                    if (day > DateTime.DaysInMonth(CurrentDate.Year, CurrentDate.Month))//var is day of the month
                        return;

                    List<CalendarInfo> calList = objCalManager.GetAllCalendars();


                    // highlightedDay was set by the MouseDown redraw that precedes the double-click.
                    if (highlightedDay > 0)
                    {
                        // With no calendar at all the editor is not opened and a warning is shown
                        // instead.
                        if (calList.Count <= 0)
                        {
                            MessageBox.Show("Please add a calendar first.", Languages.FmtResString("StringWarning"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        FormEventEdit aForm = new FormEventEdit(daySelected);
                        aForm.Show();

                    }
                }

            }
        }

        /// <summary>
        /// Handles left clicks on the month arrows, the menu button and the close button;
        /// isMouseMove, set by the base class, skips a click that ended a drag.
        /// </summary>
        protected override void Form_MouseClick(object sender, MouseEventArgs e)
        {
            base.Form_MouseClick(sender, e);
            if (isMouseMove)
                return;

            if (e.Button == MouseButtons.Left)
            {
                // mouseSelectDay is true only while the navigation refresh runs, so a redraw it
                // causes remembers the highlighted day in FormParent.selectedDay.
                mouseSelectDay = true;

                if (rectNxt.Contains(e.Location))
                {
                    CurrentDate = CurrentDate.AddMonths(1);
                    ShouldRefresh(RefreshType.Calendar);
                }

                if (rectPre.Contains(e.Location))
                {
                    CurrentDate = CurrentDate.AddMonths(-1);
                    ShouldRefresh(RefreshType.Calendar);
                }

                mouseSelectDay = false;


                // The menu is shown first and then filled by DealWithMenu with the current
                // calendars and check states.
                if (menuIconRect.Contains(e.Location))
                {
                    rightContextMenuStrip1.Show(this, e.Location);
                    DealWithMenu();
                }

                // Closing this form raises Form_FormClosing, which undoes the start-up
                // subscriptions.
                if (closeIconRect.Contains(e.Location))
                {
                    this.Close();
                }

            }

        }

        /// <summary>
        /// Left and right presses redraw with the cell under the pointer as the clicked cell; a
        /// press outside the grid or on a leading blank redraws with no clicked cell, and only when
        /// a day was highlighted.
        /// </summary>
        protected override void Form_MouseDown(object sender, MouseEventArgs e)
        {
            base.Form_MouseDown(sender, e);
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                int num = -1;

                mouseSelectDay = true;
                // num >= dayOfWeek skips the blank cells before the 1st; cells after the last day
                // pass here and DrawCalendar treats them as no click.
                if (IsInDateArea(e.Location, ref num) && num >= dayOfWeek)//num = 0...firstday of month
                {
                    DisplayUpdate(num);
                }
                else if (highlightedDay > 0)
                {
                    DisplayUpdate(-1);
                }

                mouseSelectDay = false;
                ShouldRefresh(RefreshType.Appointment);
            }


            // A right press also opens the context menu at the pointer.
            if (e.Button == MouseButtons.Right)
            {
                rightContextMenuStrip1.Show(this, e.Location);
                DealWithMenu();
            }
        }

        /// <summary>
        /// Sets the tooltip for the day cell under the pointer from dateEvent, which the last
        /// DrawCalendar filled, one line per occurrence.
        /// </summary>
        protected override void Form_MouseMove(object sender, MouseEventArgs e)
        {
            base.Form_MouseMove(sender, e);
            int num = -1;
            if (IsInDateArea(e.Location, ref num))
            {
                if (num >= dayOfWeek)
                {
                    int day = num - (int)dayOfWeek + 1;
                    if (dateEvent.ContainsKey(day))
                    {
                        // Same cell as last time: its tooltip text is already set.
                        if (tooltipDay == day)
                            return;

                        tooltipDay = day;
                        string txt = "";
                        foreach (DDay.iCal.Components.Occurrence occur in dateEvent[day])
                        {
                            DDay.iCal.Components.Event evt = (DDay.iCal.Components.Event)occur.Component;
                            DDay.iCal.DataTypes.Period period = occur.Period;

                            // Line formats: all-day events show the summary, events whose local
                            // end date is after their local start date show "Multiday - " and the
                            // summary, and others show the local start time first, e.g. "9:30 AM -
                            // Meeting" in an English culture.
                            if (evt.IsAllDay)
                            {
                                txt += evt.Summary + "\n";
                            }
                            else if (period.EndTime.UTC.ToLocalTime().Date > period.StartTime.UTC.ToLocalTime().Date)
                            {
                                txt += "Multiday - " + evt.Summary + "\n";
                            }
                            else
                            {

                                txt += period.StartTime.UTC.ToLocalTime().ToShortTimeString() + " - " + evt.Summary + "\n";
                            }
                        }
                        // Drops the newline after the last line.
                        txt = txt.TrimEnd(new char[] { '\n' });
                        toolTipCalendar.SetToolTip(this, txt);
                    }
                    else
                    {
                        // Cells without events reset tooltipDay, so returning to a day with events
                        // rebuilds its text.
                        tooltipDay = 0;
                    }
                }
            }
        }

        protected override void Form_MouseUp(object sender, MouseEventArgs e)
        {
            base.Form_MouseUp(sender, e);
        }

        /// <summary>
        /// Redraws on entry; DrawButton draws the menu button while isMouseIn is true.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            DisplayUpdate(-1);
        }

        /// <summary>
        /// Clears the mouse-over state only after the pointer has been outside the window on two
        /// successive ticks, and never while the context menu is open. The bounds test uses screen
        /// coordinates, with the right and bottom edges counting as outside.
        /// </summary>
        protected override void timerMouseLeave_Tick(object sender, EventArgs e)
        {
            Point pt = MousePosition;//mouse position on the screen


            if (rightContextMenuStrip1.Visible)
                return;

            if (pt.X >= this.Location.X && pt.X < this.Location.X + this.Width)
            {
                if (pt.Y >= this.Location.Y && pt.Y < this.Location.Y + this.Height)
                    return;
            }

            // The first outside tick only counts; the second resets the count, stops the timer and
            // redraws without the menu button.
            if (tickCount > 0)
            {
                tickCount = 0;
                isMouseIn = false;
                timerMouseLeave.Stop();
                timerMouseLeave.Enabled = false;
                DisplayUpdate(-1);
            }
            else
            {
                ++tickCount;
            }
        }

        /// <summary>
        /// Recomputes the layout flag from NeedAdjust, redraws, then positions the window;
        /// DisplayUpdate may change Width and Height and runs before HandlePosition.
        /// </summary>
        protected override void NeedRefresh()
        {
            change = NeedAdjust();
            DisplayUpdate(-1);
            HandlePosition();
        }

        /// <summary>
        /// Handles resume from hibernation and the clipboard viewer protocol here; those messages
        /// do not reach base.WndProc. Any exception is logged and swallowed, so none leaves the
        /// message handler.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (m.Msg == (int)Win32.WindowMessages.WM_POWERBROADCAST)
                {
                    // After resume the date may have changed, so the same date check as for a
                    // clock change runs.
                    if (m.WParam.ToInt32() == 7)// PBT_APMRESUMESUSPEND
                    {
                        SysLog.AddLog("Restore from hibernation");
                        SysTimeChanged(null, null);
                        return;
                    }
                }

                // Each viewer in the chain must pass WM_DRAWCLIPBOARD on, so the next viewer
                // receives the message after the local check.
                if (m.Msg == 0x0308)// WM_DRAWCLIPBOARD
                {
                    DealWithClipboardData();
                    Win32.SendMessage(nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                }
                else if (m.Msg == 0x030D)// WM_CHANGECBCHAIN
                {
                    // When the window after this one leaves the chain, LParam names its successor,
                    // which becomes the new next viewer; other removals are passed down the chain.
                    if (m.WParam == nextClipboardViewer)
                        nextClipboardViewer = m.LParam;
                    else
                        Win32.SendMessage(nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
            catch (Exception e)
            {
                SysLog.AddLog("FormCalendar WndProc: " + e.Message);
            }
        }

        #endregion

        #region  Methods

        /// <summary>
        /// Replaces any account name longer than 20 characters with "user" and saves the calendar
        /// list once, only when something changed.
        /// </summary>
        private void UpdateCalendarAccount()
        {
            bool needSave = false;

            List<CalendarInfo> calList = new List<CalendarInfo>();
            CalendarManager.Instance().GetCalendars(calList);
            foreach (CalendarInfo ci in calList)
            {
                if (ci.Account.Length > 20)
                {
                    ci.Account = "user";
                    needSave = true;
                }
            }

            if (needSave)
                CalendarManager.Instance().SaveToFile();
        }

        /// <summary>
        /// Copies calendars and Google, CalDAV and iCloud accounts from the given settings file
        /// into this installation's calendar manager and saves once at the end.
        /// </summary>
        private void ImportCalendars(string filename)
        {
            //calendar
            List<CalendarInfo> calList = CalendarManager.GetCalendarInfoInLite(filename);

            //google account
            Dictionary<string, AccountInfo> googleAccDic = CalendarManager.GetAccountInfoInLite(filename, "GooglePersonal");

            //caldav account
            Dictionary<string, AccountInfo> caldavAccDic = CalendarManager.GetAccountInfoInLite(filename, "CalDAV");

            //icloud account
            Dictionary<string, AccountInfo> icloudAccDic = CalendarManager.GetAccountInfoInLite(filename, "iCloud");

            //convert to new format and add to calendar manager
            string appCalPath = objSetting.AppDataPath + @"CalendarData\";
            // Each calendar is rewritten into CalendarData under a free file name and renamed
            // after that file.
            foreach (CalendarInfo ci in calList)
            {
                string localPath = appCalPath + Path.GetFileName(ci.LocalPath);
                // Built from the old LocalPath before it is replaced below.
                string backFile = ci.LocalPath + "_bak";

                // Example: if Work.ics and Work_1.ics both exist, the loop settles on Work_2.ics
                // and the calendar is renamed Work_2.
                if (File.Exists(localPath))
                {
                    int count = 0;
                    do
                    {
                        ++count;
                        localPath = appCalPath + Path.GetFileNameWithoutExtension(ci.LocalPath) + "_" + count.ToString() + ".ics";
                    } while (File.Exists(localPath));
                }

                ci.Name = Path.GetFileNameWithoutExtension(localPath);
                ci.LocalPath = localPath;
                // Writes the calendar data to the new LocalPath; the _bak file beside the old path
                // is then copied next to the new one when it exists.
                ci.CalObject.SaveToIcs();

                if (File.Exists(backFile))
                    File.Copy(backFile, ci.LocalPath + "_bak", true);

                // Both times come from the rewritten file.
                ci.LastModifyTime = File.GetLastWriteTime(ci.LocalPath);
                ci.LastSyncTime = ci.LastModifyTime;
                objCalManager.AddCalendarInfo(ci);
            }

            // An account dictionary may be null, in which case that account type is skipped.
            if (googleAccDic != null)
            {
                foreach (KeyValuePair<string, AccountInfo> kv in googleAccDic)
                {
                    objCalManager.AddGoogleAccount(kv.Value);
                }
            }

            if (caldavAccDic != null)
            {
                foreach (KeyValuePair<string, AccountInfo> kv in caldavAccDic)
                {
                    objCalManager.AddCalDavAccount(kv.Value);
                }
            }

            if (icloudAccDic != null)
            {
                foreach (KeyValuePair<string, AccountInfo> kv in icloudAccDic)
                {
                    objCalManager.AddiCloudAccount(kv.Value);
                }
            }

            objCalManager.SaveToFile();
        }

        /// <summary>
        /// Offers to import data from the BelroFenLite folder, then opens the add-calendar dialog
        /// or brings its open instance forward; errors are logged, not shown.
        /// </summary>
        private void DealWithFirstTimeRun()
        {
            try
            {
                string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\norroro\BelroFenLite\";
                // Import is offered only when Calendars.xml exists in the BelroFenLite
                // folder under the user's application data.
                if (File.Exists(appDataPath + "Calendars.xml"))
                    if (MessageBox.Show(Languages.FmtResString("ImportFreeVersionMsg"), Languages.FmtResString("StringImport"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        ImportCalendars(appDataPath + "Calendars.xml");

                // FormCalendarAdd.staticForm holds the single open instance; the same
                // show-or-activate pattern is used for the other tool windows below.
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
            catch (Exception e)
            {
                SysLog.AddLog("Run application first time: " + e.Message);
            }
        }

        /// <summary>
        /// Starts an update check against the configured URL; the result arrives through OnResult.
        /// </summary>
        private void StartCheckUpdate()
        {
            CheckUpdate cu = new CheckUpdate(Properties.Settings.Default.UpdateUrl, false);
            cu.OnResult += new EventHandler(SetCheckUpdateSetting);
        }

        /// <summary>
        /// The result arrives as the sender, which must be a boxed bool, and is stored as the
        /// check-update setting.
        /// </summary>
        private void SetCheckUpdateSetting(object sender, EventArgs e)
        {
            objSetting.StoreCheckUpdate((bool)sender);
        }

        /// <summary>
        /// Adds a read-only public calendar with the given server id and a local file named after
        /// the calendar; nothing is saved here, the caller saves the manager.
        /// </summary>
        private void SetDefaultPublicCalendar(string name, string id)
        {
            string localPath = objSetting.AppDataPath + @"CalendarData\" + Win32.HandleInvalidString(name) + @".ics";

            CalendarInfo objCalInfo = new CalendarInfo();
            objCalInfo.Name = name;
            objCalInfo.LocalPath = localPath;
            objCalInfo.IsReadOnly = true;
            objCalInfo.IsActive = true;
            objCalInfo.CalendarType = "GooglePublic";
            objCalInfo.IdOnServer = id;
            objCalInfo.Color = CalendarManager.GetDefaultColor();
            objCalInfo.Account = "";
            objCalInfo.UpdateTimeOnServer = DateTime.Now.ToUniversalTime();
            objCalInfo.AccessLevel = "read";
            objCalInfo.Icon = objSetting.AppCalendarIcons + "DefaultCalendar.png";
            objCalInfo.LastModifyTime = File.GetLastWriteTime(localPath);
            objCalInfo.CalObject = new GooglePublicCalendar(objCalInfo);

            objCalManager.AddCalendarInfo(objCalInfo);
        }




        #endregion

        #region Handle Shortcut Event

        /// <summary>
        /// Runs once the weather window has been shown, which Form_Load arranges after the event
        /// and to-do windows are shown.
        /// </summary>
        private void formWeather_Shown(object sender, EventArgs e)
        {
            // On first run the add-calendar dialog gets a taskbar button and is activated again
            // after the companion windows appeared.
            if (FormParent.isFirstRun && FormCalendarAdd.staticForm != null)
            {
                FormCalendarAdd.staticForm.ShowInTaskbar = true;
                FormCalendarAdd.staticForm.Activate();
            }

            if (isMainForm == true)
            {
                string[] args = Environment.GetCommandLineArgs();
                // args[0] is the program path, so "-url <link>" needs at least three entries; the
                // link is added as a calendar and RefreshMooCalendar runs afterwards.
                if (args.Length > 2)
                {
                    if (args[1] == "-url")
                    {
                        DownloadWebCal(args[2]);
                        RefreshMooCalendar();
                    }
                }
            }
        }

        private void DealWithClipboardData()
        {
            try
            {

                if (isMainForm == true)
                {
                    IDataObject ido = Clipboard.GetDataObject();
                    if (ido.GetDataPresent(DataFormats.Text))
                    {
                        string clipStr = (string)ido.GetData(DataFormats.Text);
                        if (clipStr.ToLower().StartsWith("webcal://") && clipStr.ToLower().EndsWith(".ics"))
                        {
                            // The lock keeps downloads started through this path one at a time.
                            lock (downloadLock)
                            {
                                DownloadWebCal(clipStr);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a web calendar from a URL: validates it, skips URLs already present, downloads into
        /// CalendarData, picks the calendar type, keeps a _bak copy and refreshes the views.
        /// Validation and download errors are shown; any other exception is swallowed.
        /// </summary>
        public static void DownloadWebCal(string url)
        {
            try
            {
                WebCal wcal = new WebCal();
                string msg = wcal.ValidateUrl(url);
                // ValidateUrl and Download report failure as a non-empty message.
                if (msg != "")
                {
                    MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // A URL already in the manager is ignored without a message.
                if (CalendarManager.Instance().IsUrlExists(url))
                {
                    return;
                }

                string fileName = wcal.GetICSFileName(url);
                // The calendar name is the file name with ".ics" removed, e.g. holidays.ics gives
                // holidays.
                string calName = fileName.Replace(".ics", "");
                fileName = Setting.Instance().AppDataPath + @"CalendarData\" + fileName;
                // On a name clash a random file name is used, while the calendar keeps the name
                // taken from the URL.
                if (File.Exists(fileName))
                {
                    fileName = Path.GetRandomFileName();
                    fileName = Setting.Instance().AppDataPath + @"CalendarData\" + fileName + ".ics";
                }

                msg = wcal.Download(url, fileName);
                if (msg != "")
                {
                    MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                
                CalendarInfo cal = new CalendarInfo();
                cal.LocalPath = fileName;
                cal.Name = calName;
                cal.IsActive = true;
                cal.IsReadOnly = true;
                // Links containing google.com from which a calendar id can be extracted become
                // GooglePublic calendars; all others, including google.com links without an id,
                // are plain WebCal calendars.
                if (url.Contains("google.com"))
                {
                    cal.IdOnServer = WebCalendar.ExtractGoogleID(url);
                    if (cal.IdOnServer != "")
                    {
                        cal.CalendarType = "GooglePublic";
                        cal.CalObject = new GooglePublicCalendar(cal);
                    }
                    else
                    {
                        cal.CalendarType = "WebCal";
                        cal.CalObject = new WebCalendar(cal);
                    }
                }
                else
                {
                    cal.CalendarType = "WebCal";
                    cal.CalObject = new WebCalendar(cal);
                }

                cal.AccessLevel = "read";
                cal.Url = url;
                cal.LastModifyTime = DateTime.Now;
                cal.UpdateTimeOnServer = DateTime.Now.ToUniversalTime();
                cal.Color = CalendarManager.GetDefaultColor();
                cal.LastSyncTime = cal.LastModifyTime;

                CalendarManager.Instance().AddCalendarInfo(cal);
                // The _bak copy is taken from the freshly downloaded file, after the calendar is
                // registered.
                File.Copy(cal.LocalPath, cal.LocalPath + "_bak", true);

                // The management window, when open, reloads its list.
                if (FormCalendarManagement.staticForm != null)
                    FormCalendarManagement.staticForm.ShouldRefresh();

                ShouldRefresh(RefreshType.All);
                CalendarManager.Instance().SaveToFile();


                return;
            }
            catch
            {


            }
        }
       #endregion

        #region  Handle My Functions

        /// <summary>
        /// notify the message
        /// </summary>
        /// <param name="strMsg">the message</param>
        private void NotifyMessage(string strMsg)
        {
            notifyIconCalendar.BalloonTipText = strMsg;
            notifyIconCalendar.ShowBalloonTip(5);// show for 5s
        }


        /// <summary>
        /// update the tray icon
        /// </summary>
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // Every 250 ms: while syncing, cycles through icons 0 to 3 by index % 4; after a
            // failed sync shows errorIcon; otherwise shows defaultIcon. Errors are logged.
            try
            {
                index++;
                if (objCalManager.IsSyncing)
                {
                    notifyIconCalendar.Icon = icons[index % 4];
                }
                else if (objCalManager.SyncFailed)
                {
                    notifyIconCalendar.Icon = errorIcon;
                }
                else
                    notifyIconCalendar.Icon = defaultIcon;
            }
            catch (Exception exp)
            {
                SysLog.AddLog("Set icon: " + exp.Message);
            }

        }
        /// <summary>
        /// Display the UI contain the icon of calendar and TasksList
        /// </summary>
        /// <param name="num">index of the selected day cell, or -1</param>
        private void DisplayUpdate(int num)
        {

            // Heightcalculation must run first: it sets dayOfWeek, dayLines, daySize, vspace and
            // rectFont, which DrawCalendar and the mouse handlers read.
            int height = Heightcalculation(CurrentDate);

            // The skin background is scaled to the skin width and the computed height, using the
            // skin's four margins.
            Bitmap bmp = ImageProcessing.ImageZoom(objSetting.AppSkinPath + objSkin.ObjCalendarForm.ObjBackground.Bitmap,
                    objSkin.ObjCalendarForm.ObjBackground.Width, height,
                    objSkin.ObjCalendarForm.ObjBackground.MarginLeft,
                    objSkin.ObjCalendarForm.ObjBackground.MarginTop,
                    objSkin.ObjCalendarForm.ObjBackground.MarginRight,
                    objSkin.ObjCalendarForm.ObjBackground.MarginBottom);

            // The window is never shorter than the scaled bitmap: e.g. a bitmap 200 high and a
            // computed 180 give 200.
            Height = (bmp.Height > height ? bmp.Height : height);

            Width = objSkin.ObjCalendarForm.ObjBackground.Width;

            Graphics graphics = Graphics.FromImage(bmp);
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // Buttons are drawn first, so the grid draws over them where they overlap; DrawButton
            // also updates the arrow hit rectangles.
            DrawButton(graphics);
            DrawCalendar(graphics, num);


            // The layered window takes its content from bmp here; graphics and bmp are disposed
            // only after this call returns.
            SetLayerForm(bmp, objSkin.ObjCalendarForm.ObjBackground.Width, height, this, true);

            graphics.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// Returns the window height for the month of date and, as a side effect, sets the grid
        /// geometry fields.
        /// </summary>
        private int Heightcalculation(DateTime date)
        {
            bool isWeekBar = objSkin.ObjCalendarForm.ObjWeekNumber.Visible;
            int height = 0;
            // Uses the same size expression as the day numbers in DrawCalendar, so measured and
            // drawn text agree.
            dayFont = new Font(objSkin.ObjCalendarForm.ObjDay.Font.FontName, (objSkin.ObjCalendarForm.ObjDay.Font.Size / 1.33f), (FontStyle)objSkin.ObjCalendarForm.ObjDay.Font.Style);

            //get the maximum number of days displayed
            uint num = (uint)DateTime.DaysInMonth(date.Year, date.Month);
            // In three-month mode the grid continues into the next two months, so their days add
            // rows: e.g. 31 + 30 + 31 = 92 days.
            if (objSetting.ObjGeneralSetting.ShowThreeMonths)
            {
                DateTime nextMonth = date;
                nextMonth = nextMonth.AddMonths(1);
                num += (uint)DateTime.DaysInMonth(nextMonth.Year, nextMonth.Month);
                nextMonth = nextMonth.AddMonths(1);
                num += (uint)DateTime.DaysInMonth(nextMonth.Year, nextMonth.Month);
            }

            // DayOfWeek counts from Sunday = 0; for weeks starting Monday, (d + 6) % 7 moves
            // Sunday to 6 and Monday to 0.
            dayOfWeek = (uint)new DateTime(date.Year, date.Month, 1).DayOfWeek;
            if (!objSetting.ObjGeneralSetting.IsStartFromSunday)
                dayOfWeek = (dayOfWeek + 6) % 7;
            // Ceiling of (blank cells + days) / 7: e.g. dayOfWeek 6 and 31 days make 37 cells, and
            // (37 + 6) / 7 = 6 rows.
            dayLines = (dayOfWeek + num + 6) / 7;

            //get the single day's size

            daySize = new SizeF(objSkin.ObjCalendarForm.ObjDay.Dayspace,
                TextRenderer.MeasureText("22", dayFont).Height);

            if (objSkin.ObjCalendarForm.ObjDay.DayVerticalSpace == 0)
                vspace = (int)daySize.Height;
            else
                vspace = objSkin.ObjCalendarForm.ObjDay.DayVerticalSpace;

            // Starts one column to the right when the week-number column is shown, and spans seven
            // columns and all rows.
            rectFont = new Rectangle(
                       objSkin.ObjCalendarForm.ObjDay.Offset.X + (isWeekBar ? (int)daySize.Width : 0),
                       objSkin.ObjCalendarForm.ObjDay.Offset.Y,
                       objSkin.ObjCalendarForm.ObjDay.Dayspace * 7,
                       vspace * (int)dayLines);

            // Example: Offset.Y 40, 6 rows and vspace 16 give 40 + (int)(6.6 * 16) + 1 = 40 + 105
            // + 1 = 146, before BottomPadding is added.
            height = objSkin.ObjCalendarForm.ObjDay.Offset.Y +
                   (int)((dayLines + 0.6) * vspace) + 1;
            height += objSkin.ObjCalendarForm.ObjBackground.BottomPadding;
            return height;
        }

        /// <summary>
        /// Draws the arrow buttons and records their rectangles for hit-testing; if an image fails
        /// to load, the arrows are skipped and the rectangles keep their previous values. The menu
        /// button is drawn only while the pointer is over the window.
        /// </summary>
        private void DrawButton(Graphics graphics)
        {
            try
            {
                Image imgPre = ImageProcessing.LoadImage(objSetting.AppSkinPath + @"\" + objSkin.ObjCalendarForm.ObjPreBtn.Img);
                Image imgNxt = ImageProcessing.LoadImage(objSetting.AppSkinPath + @"\" + objSkin.ObjCalendarForm.ObjNxtBtn.Img);

                this.rectPre.Location = objSkin.ObjCalendarForm.ObjPreBtn.Offset;
                this.rectPre.Width = imgPre.Width;
                this.rectPre.Height = imgPre.Height;

                this.rectNxt.Location = objSkin.ObjCalendarForm.ObjNxtBtn.Offset;
                this.rectNxt.Width = imgNxt.Width;
                this.rectNxt.Height = imgNxt.Height;


                graphics.DrawImage(imgPre, this.rectPre);
                graphics.DrawImage(imgNxt, this.rectNxt);

                imgPre.Dispose();
                imgNxt.Dispose();
            }
            catch
            {
            }

            if (isMouseIn)
                DrawMenuButton(graphics, objSkin.ObjCalendarForm);

        }

        /// <summary>
        /// Draws month, year, optional week numbers, weekday headers and day cells, and recomputes
        /// highlightedDay, daySelected and dateEvent. num is the clicked cell index or -1. Any
        /// exception ends drawing silently, keeping what was drawn so far.
        /// </summary>
        private void DrawCalendar(Graphics graphics, int num)
        {
            try
            {
                bool isWeekBar = objSkin.ObjCalendarForm.ObjWeekNumber.Visible;
                Point point;
                Color color;
                Color color2;
                Color color3;
                Font font;

                color = ImageProcessing.TransformStringToColor(objSkin.ObjCalendarForm.ObjMonth.Font.Color);
                font = new System.Drawing.Font(
                    objSkin.ObjCalendarForm.ObjMonth.Font.FontName,
                    objSkin.ObjCalendarForm.ObjMonth.Font.Size,
                    (FontStyle)objSkin.ObjCalendarForm.ObjMonth.Font.Style);

                // Chinese uses a month name from ChineseCalendar.Months followed by 月; other
                // languages use the invariant three-letter abbreviation in upper case, e.g. JAN.
                if (Languages.CurrentLanguage == "Chinese")
                {
                    graphics.DrawString(
                        ChineseCalendar.Months[CurrentDate.Month - 1] + @"月",
                        font, new SolidBrush(color), objSkin.ObjCalendarForm.ObjMonth.Offset);
                }
                else
                {
                    graphics.DrawString(
                        CurrentDate.ToString("MMM", CultureInfo.InvariantCulture).ToUpper(),
                        font, new SolidBrush(color), objSkin.ObjCalendarForm.ObjMonth.Offset);
                }

                color = ImageProcessing.TransformStringToColor(objSkin.ObjCalendarForm.ObjYear.Font.Color);
                font = new System.Drawing.Font(
                   objSkin.ObjCalendarForm.ObjYear.Font.FontName,
                   objSkin.ObjCalendarForm.ObjYear.Font.Size,
                   (FontStyle)objSkin.ObjCalendarForm.ObjYear.Font.Style);
                graphics.DrawString(CurrentDate.ToString("yyyy", CultureInfo.CurrentCulture), font,
                    new SolidBrush(color), objSkin.ObjCalendarForm.ObjYear.Offset);

                if (isWeekBar)
                {
                    DateTime firstDayOfMonth = new DateTime(CurrentDate.Year, CurrentDate.Month, 1);
                    DateTime lastDayOfMonth = new DateTime(CurrentDate.Year, CurrentDate.Month, DateTime.DaysInMonth(CurrentDate.Year, CurrentDate.Month));

                    // Week numbers come from GetWeekOfYear with FirstFourDayWeek and Monday as
                    // first day, whatever the display's first weekday.
                    int firstWeek = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(firstDayOfMonth,
                        CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);//calculate the index of first week
                    int lastWeek = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(new DateTime(CurrentDate.Year, CurrentDate.Month,
                    DateTime.DaysInMonth(CurrentDate.Year, CurrentDate.Month)), CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

                    point = new Point(
                        objSkin.ObjCalendarForm.ObjWeekNumber.Offset.X,
                        objSkin.ObjCalendarForm.ObjWeekNumber.Offset.Y);

                    color2 = ImageProcessing.TransformStringToColor(objSkin.ObjCalendarForm.ObjWeekNumber.Font.Color);
                    font = new System.Drawing.Font(
                        objSkin.ObjCalendarForm.ObjWeekNumber.Font.FontName,
                        objSkin.ObjCalendarForm.ObjWeekNumber.Font.Size,
                        (FontStyle)objSkin.ObjCalendarForm.ObjWeekNumber.Font.Style);

                    // firstWeek > lastWeek when the 1st falls in the last week of the previous
                    // year, as in a January starting late in the week. Then firstWeek is drawn
                    // first, followed by 1 to lastWeek: e.g. 53, then 1 to 4.
                    if (firstWeek > lastWeek)
                    {
                        // With Sunday-start rows, a month ending on Sunday needs one more number,
                        // since that Sunday opens a row whose Monday-based week is the next one.
                        if (
                            (lastDayOfMonth.DayOfWeek == DayOfWeek.Sunday) &&
                            (firstDayOfMonth.DayOfWeek != DayOfWeek.Sunday) && objSetting.ObjGeneralSetting.IsStartFromSunday)
                        {
                            lastWeek++;//for the 28-03 of 2011 & the first of 2012 and so on
                        }

                        // A month starting on Sunday with Sunday-start rows: the first row is
                        // labeled 1 and the loop continues from 2.
                        if (firstDayOfMonth.DayOfWeek == DayOfWeek.Sunday && objSetting.ObjGeneralSetting.IsStartFromSunday)
                        {
                            graphics.DrawString((1).ToString(), font, new SolidBrush(color2), point);
                            // After the first label the position moves down by the text height,
                            // then by vspace - 1 per row.
                            point.Y += (int)daySize.Height;
                            for (int i = 2; i <= lastWeek; i++)
                            {
                                graphics.DrawString(i.ToString(), font, new SolidBrush(color2), point);
                                point.Y += (vspace - 1);
                            }
                        }
                        else
                        {
                            graphics.DrawString(firstWeek.ToString(), font, new SolidBrush(color2), point);
                            point.Y += (int)daySize.Height;
                            for (int j = 1; j <= lastWeek; j++)
                            {
                                graphics.DrawString(j.ToString(), font, new SolidBrush(color2), point);
                                point.Y += (vspace - 1);
                            }
                        }
                    }
                    else
                    {
                        // With Sunday-start rows each row begins a day before its Monday-based
                        // week, so a 1st or last day on Sunday labels its row with the next week
                        // number.
                        if (objSetting.ObjGeneralSetting.IsStartFromSunday)
                        {
                            if (firstDayOfMonth.DayOfWeek == DayOfWeek.Sunday)
                            {
                                firstWeek++;
                            }

                            if (lastDayOfMonth.DayOfWeek == DayOfWeek.Sunday)
                            {
                                lastWeek++;
                            }
                        }
                        for (int k = firstWeek; k <= lastWeek; k++)
                        {
                            graphics.DrawString(k.ToString(), font, new SolidBrush(color2), point);
                            point.Y += (vspace - 1);
                        }
                    }
                }

                point = new System.Drawing.Point(
                    objSkin.ObjCalendarForm.ObjDay.Offset.X,
                    objSkin.ObjCalendarForm.ObjDay.Offset.Y);
                font = new System.Drawing.Font(
                    objSkin.ObjCalendarForm.ObjWeekDay.Font.FontName,
                    objSkin.ObjCalendarForm.ObjWeekDay.Font.Size / 1.33f,
                    (FontStyle)objSkin.ObjCalendarForm.ObjWeekDay.Font.Style);
                color = ImageProcessing.TransformStringToColor(objSkin.ObjCalendarForm.ObjWeekDay.Font.Color);

                // The resource string lists seven comma-separated names beginning with Sunday;
                // with Monday-start rows (idx + 6) % 7 moves name 0 to the last column.
                string[] strArray = Languages.FmtResString("ShortDayOfWeekNames").Split(new string[] { "," }, StringSplitOptions.None);
                if (!objSkin.ObjCalendarForm.ObjWeekDay.UseShort)
                    strArray = Languages.FmtResString("MiddleDayOfWeekNames").Split(new string[] { "," }, StringSplitOptions.None);

                // Centers the names in a cell using the width of the first name.
                int xoff = (objSkin.ObjCalendarForm.ObjDay.Dayspace - TextRenderer.MeasureText(strArray[0], font).Width) / 2;
                for (int idx = 0; idx < 7; idx++)
                {
                    if (!objSetting.ObjGeneralSetting.IsStartFromSunday)
                    {
                        graphics.DrawString(strArray[idx], font, new SolidBrush(color),
                        new Point(
                            point.X + ((int)daySize.Width) * ((idx + 6) % 7 + (isWeekBar ? 1 : 0)) + xoff,
                            point.Y - font.Height - 3));
                    }
                    else
                    {
                        graphics.DrawString(strArray[idx], font,
                            new SolidBrush(ImageProcessing.TransformStringToColor(objSkin.ObjCalendarForm.ObjWeekDay.Font.Color)),
                            new Point(
                            point.X + ((int)daySize.Width) * (idx + (isWeekBar ? 1 : 0)) + xoff,
                            point.Y - font.Height - 3));
                    }
                }


                // f centers the day number in its rectangle; f2 aligns the Chinese date text to
                // the left.
                StringFormat f = new StringFormat();
                f.Alignment = StringAlignment.Center;
                f.LineAlignment = StringAlignment.Center;

                StringFormat f2 = new StringFormat();
                f2.Alignment = StringAlignment.Near;
                f2.LineAlignment = StringAlignment.Center;

                // Half the day-number size, for the Chinese date shown beside each number.
                Font font2 = new Font(
                        objSkin.ObjCalendarForm.ObjWeekDay.Font.FontName,
                        objSkin.ObjCalendarForm.ObjDay.Font.Size / 2.66f,
                        (FontStyle)objSkin.ObjCalendarForm.ObjDay.Font.Style);

                font = new System.Drawing.Font(
                    objSkin.ObjCalendarForm.ObjDay.Font.FontName,
                    objSkin.ObjCalendarForm.ObjDay.Font.Size / 1.33f,
                    (FontStyle)objSkin.ObjCalendarForm.ObjDay.Font.Style);
                color = ImageProcessing.TransformStringToColor(objSkin.ObjCalendarForm.ObjDay.Font.Color);
                // color is for normal days, color2 for weekends and color3 for days with events;
                // the event color wins over the weekend color.
                color2 = ImageProcessing.TransformStringToColor(objSkin.ObjCalendarForm.ObjDay.WeekendColor);
                color3 = ImageProcessing.TransformStringToColor(objSkin.ObjCalendarForm.ObjDay.EventColor);

                // clear out calendar events
                dateEvent.Clear();

                // Reset before the loop. If neither the click nor the remembered day matches a
                // cell, highlightedDay stays -1 and daySelected stays today. Callers that test
                // highlightedDay > 0 then treat the grid as having no selection.
                highlightedDay = -1;
                daySelected = DateTime.Now.Date;

                //draw the date of current month
                int dayCount = DateTime.DaysInMonth(CurrentDate.Year, CurrentDate.Month);

                if (objSetting.ObjGeneralSetting.ShowThreeMonths)
                {
                    DateTime nextMonth = CurrentDate;
                    nextMonth = nextMonth.AddMonths(1);
                    dayCount += DateTime.DaysInMonth(nextMonth.Year, nextMonth.Month);
                    nextMonth = nextMonth.AddMonths(1);
                    dayCount += DateTime.DaysInMonth(nextMonth.Year, nextMonth.Month);
                }

                // Index of the last filled cell: blanks plus days minus one. A num above it, such
                // as an empty cell after the last day, counts as no click.
                int daysTotal = (int)(dayCount + dayOfWeek - 1);


                // Cells are numbered across rows: column idx % 7, row idx / 7; cells below
                // dayOfWeek stay blank.
                for (int idx = 0; idx < (dayCount + (int)dayOfWeek); idx++)
                {
                    if (((idx + 1) - dayOfWeek) > 0)
                    {
                        // In three-month mode dtDay runs on into the next months; sGrDay restarts
                        // at 1 while nDay keeps counting (32, 33 and so on).
                        DateTime dtDay = new DateTime(CurrentDate.Year, CurrentDate.Month, 1).AddDays(((idx - dayOfWeek)));

                        // Gregorian day
                        string sGrDay = dtDay.Day.ToString();

                        // Chinese date
                        string sCnDay = ChineseCalendar.GetChineseDate(dtDay);

                        // day of the month
                        int nDay = (int)((idx + 1) - dayOfWeek);

                        // prepare the various rectangles we're going to be drawing on
                        RectangleF rect = new RectangleF();
                        // Day cells use the same column offset as the weekday headers, including
                        // the shift for the week-number column.
                        rect.X = point.X + ((int)daySize.Width) * (idx % 7 + (isWeekBar ? (1) : 0));
                        rect.Y = point.Y + vspace * (idx / 7) - 1;
                        if (Languages.CurrentLanguage == "Chinese")
                        {
                            // Chinese cells keep two thirds of the cell width for the day number
                            // and at least two lines of the small font in height; rect2 takes the
                            // right third.
                            rect.Width = daySize.Width * 2 / 3;
                            rect.Height = daySize.Height;
                            if (rect.Width > rect.Height)
                                rect.X += (int)(rect.Width - rect.Height - 2) / 2 - 2;
                            if (rect.Height < graphics.MeasureString("22", font2).Height * 2 + 2)
                                rect.Height = graphics.MeasureString("22", font2).Height * 2 + 2;
                        }
                        else
                        {
                            // Other languages use a square of text height + 2, moved toward the
                            // cell center when the cell is wider than tall.
                            if (daySize.Width > daySize.Height)
                                rect.X += (int)(daySize.Width - daySize.Height - 2) / 2 - 2;
                            rect.Y = point.Y + vspace * (idx / 7) - 1;
                            rect.Width = daySize.Height + 2;
                            rect.Height = daySize.Height + 2;
                        }

                        SizeF sizeF = graphics.MeasureString(sGrDay, font);
                        // Widened when the day number is wider than the square, e.g. with a wide
                        // font.
                        if (rect.Width < sizeF.Width)
                        {
                            rect.Width = sizeF.Width;
                        }

                        RectangleF rect2 = rect;
                        rect2.X += daySize.Width * 2 / 3;
                        rect2.Width = daySize.Width * 1 / 3;
                        // rect2 is no wider than "22" in font2 and tall enough for one line per
                        // character of the Chinese date.
                        if (rect2.Width > graphics.MeasureString("22", font2).Width)
                            rect2.Width = graphics.MeasureString("22", font2).Width;
                        if (rect2.Height < graphics.MeasureString("22", font2).Height * sCnDay.Length)
                            rect2.Height = graphics.MeasureString("22", font2).Height * sCnDay.Length;

                        #region high light selected day

                        // The clicked cell wins; without a usable click (num < 0 or beyond the
                        // last cell) the remembered FormParent.selectedDay is highlighted instead.
                        if (idx == num)
                        {
                            highlightedDay = nDay;
                            daySelected = dtDay;
                            graphics.DrawImage(BelroFen.Properties.Resources.focus, rect);
                        }
                        else
                        {
                            if ((num < 0 || num > daysTotal) && FormParent.selectedDay > 0)
                            {
                                if (FormParent.selectedDay == nDay)
                                {
                                    highlightedDay = nDay;
                                    daySelected = dtDay;
                                    graphics.DrawImage(BelroFen.Properties.Resources.focus, rect);
                                }
                            }

                            if ((num < 0 || num > daysTotal) && nDay == dayCount)    //select the last day when the remembered day is beyond it
                            {
                                // Example: day 31 is remembered and the view moves to a 30-day
                                // month in single-month mode. Then dayCount = 30, so the 30th is
                                // highlighted and stored as the new remembered day.
                                if (FormParent.selectedDay > dayCount)
                                {
                                    highlightedDay = nDay;
                                    daySelected = dtDay;
                                    FormParent.selectedDay = dayCount;
                                    graphics.DrawImage(BelroFen.Properties.Resources.focus, rect);
                                }
                            }
                        }


                        #endregion


                        // event exist
                        List<DDay.iCal.Components.Occurrence> events = FindEventByDate(dtDay);
                        // The shadow is drawn in black one pixel down and right, before the text.
                        RectangleF shadowOffset = rect;
                        shadowOffset.Offset(1, 1);

                        if (objSkin.ObjCalendarForm.ObjDay.Font.Shadow)
                            graphics.DrawString(sGrDay, font, Brushes.Black, shadowOffset, f);

                        if (events != null && events.Count > 0)
                        {
                            // The key is nDay, the same day number Form_MouseMove derives from a
                            // cell index.
                            dateEvent.Add((int)((idx + 1) - dayOfWeek), events);
                            graphics.DrawString(sGrDay, font, new SolidBrush(color3), rect, f);
                        }
                        else if (objSetting.ObjGeneralSetting.IsStartFromSunday && (idx % 7 == 0 || idx % 7 == 6) ||
                            !objSetting.ObjGeneralSetting.IsStartFromSunday && (idx % 7 == 5 || idx % 7 == 6))
                        {
                            graphics.DrawString(sGrDay, font, new SolidBrush(color2), rect, f);
                        }
                        else
                        {
                            graphics.DrawString(sGrDay, font, new SolidBrush(color), rect, f);
                        }

                        if (Languages.CurrentLanguage == "Chinese")
                            graphics.DrawString(sCnDay, font2, Brushes.LightGray, rect2, f2);

                        // The today image is drawn over the day number, taken from the skin folder
                        // or else from the img folder under AppDataPath; load errors skip it.
                        if (DateTime.Today == dtDay)
                        {
                            try
                            {
                                Image imgToday = null;
                                string imgFilename = objSetting.AppSkinPath + objSkin.ObjCalendarForm.TodayImg;

                                if (File.Exists(imgFilename))
                                    imgToday = ImageProcessing.LoadImage(imgFilename);
                                else
                                    imgToday = ImageProcessing.LoadImage(objSetting.AppDataPath + @"img\" + objSkin.ObjCalendarForm.TodayImg);

                                graphics.DrawImage(imgToday, rect);
                                imgToday.Dispose();
                            }
                            catch
                            {
                            }
                        }
                    }
                }


                // Only draws caused by a mouse selection update the remembered day; plain redraws
                // keep it.
                if (mouseSelectDay && highlightedDay > 0)
                {
                    FormParent.selectedDay = highlightedDay;//remember the day
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// An occurrence counts for a day when its local start date is on or before the day and its
        /// local end minus one second is on or after it. Example: an all-day event from 5 Jan 00:00
        /// to 6 Jan 00:00 ends at 5 Jan 23:59:59 after the subtraction, so it marks only 5 Jan.
        /// </summary>
        private List<DDay.iCal.Components.Occurrence> FindEventByDate(DateTime dateTime)
        {
            List<DDay.iCal.Components.Occurrence> ret = new List<DDay.iCal.Components.Occurrence>();
            foreach (CalendarEvent calendarEvent in eventList)
            {
                if (calendarEvent.ObjOccurrence.Period.StartTime.UTC.ToLocalTime().Date <= dateTime.Date &&
                    calendarEvent.ObjOccurrence.Period.EndTime.UTC.ToLocalTime().AddSeconds(-1).Date >= dateTime.Date)
                {
                    ret.Add(calendarEvent.ObjOccurrence);
                }
            }

            return ret;
        }

        /// <summary>
        /// Get the date by point in UI
        /// </summary>
        /// <param name="location">mouse position</param>
        /// <param name="num">index of the day cell under the mouse</param>
        /// <returns></returns>
        private bool IsInDateArea(Point location, ref int num)
        {
            //system window border
            int borderWidth = (Width - ClientSize.Width) / 2;
            // With the borderless style set in InitializeComponent both differences are zero, so
            // location is left unchanged.
            int borderHeight = Height - ClientSize.Height - borderWidth;
            location.X += borderWidth;
            location.Y += borderHeight;

            if (rectFont.Contains(location))
            {
                // Cell index = column + row * 7; the column is a float division by the cell width
                // truncated, the row an integer division by vspace. Example: 50 px right and 35 px
                // down with a cell width of 30 and vspace 15 give 1 + 2 * 7 = 15.
                num = (int)((location.X - rectFont.Location.X) / daySize.Width) + ((location.Y - rectFont.Location.Y) / vspace) * 7;

                return true;
            }
            return false;
        }

        #endregion

        #region New Event Handler of 'BelroFen'

        /// <summary>
        /// Monitor system time change events. Keep the desktop switch when the date
        /// </summary>
        private void SysTimeChanged(object sender, EventArgs e)
        {
            // Runs from the system clock event, from timerHourly every second and after resume;
            // only a new calendar date triggers the rebuild.
            if (appRunDate != DateTime.Today)
            {
                appRunDate = DateTime.Today;
                // Clears cached culture data so date formatting reflects current system settings.
                CultureInfo.CurrentCulture.ClearCachedData();
                CurrentDate = appRunDate;

                // The tray icons show the day of month, so they are redrawn for the new day.
                errorIcon = ImageProcessing.DrawIcon(objSetting.ErrIconFile, CurrentDate.Day);
                defaultIcon = ImageProcessing.DrawIcon(objSetting.AppIconFile, CurrentDate.Day);
                icons = ImageProcessing.DrawIcons(objSetting.AppIconFile, CurrentDate.Day);
                notifyIconCalendar.Icon = defaultIcon;

                ShouldRefresh(RefreshType.Weather);
                // Moves the view to today and remembers today's day before the full refresh.
                gotoTodayToolStripMenuItem_Click(this, e);
                ShouldRefresh(RefreshType.All);
            }
        }
        #endregion

        #region Toolbar ContextMenu Event
        /// <summary>
        /// Resets the view to today and remembers today's day of month as the selected day.
        /// </summary>
        private void gotoTodayToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormParent.CurrentDate = DateTime.Today;
            mouseSelectDay = false;
            FormParent.selectedDay = DateTime.Today.Day;
            ShouldRefresh(RefreshType.Event);
        }

        /// <summary>
        /// Menu navigation moves FormParent.CurrentDate; AddMonths keeps the day valid, e.g. 31 Jan
        /// plus one month gives 28 or 29 Feb.
        /// </summary>
        private void nextMonthToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormParent.CurrentDate = FormParent.CurrentDate.AddMonths(1);
            ShouldRefresh(RefreshType.Event);
        }

        private void previousMonthToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormParent.CurrentDate = FormParent.CurrentDate.AddMonths(-1);
            ShouldRefresh(RefreshType.Calendar);
        }

        /// <summary>
        /// AddYears keeps the day valid too: 29 Feb plus one year gives 28 Feb.
        /// </summary>
        private void nextYearToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormParent.CurrentDate = FormParent.CurrentDate.AddYears(1);
            ShouldRefresh(RefreshType.Calendar);
        }

        private void previousYearToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormParent.CurrentDate = FormParent.CurrentDate.AddYears(-1);
            ShouldRefresh(RefreshType.Calendar);
        }

        /// <summary>
        /// Checked means locked, i.e. not movable; the check mark flips only when StoreMovable
        /// returns true.
        /// </summary>
        private void lockAllToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (lockAllToolStripMenuItem.CheckState == CheckState.Checked)
            {
                if (objSetting.StoreMovable(true))
                    lockAllToolStripMenuItem.CheckState = CheckState.Unchecked;
            }
            else
            {
                if (objSetting.StoreMovable(false))
                    lockAllToolStripMenuItem.CheckState = CheckState.Checked;
            }
        }

        private void refreshToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ShouldRefresh(RefreshType.Calendar);
        }

        /// <summary>
        /// Flips the check mark, stores DisplayAppointment to match and refreshes the appointment
        /// view; failures are logged.
        /// </summary>
        private void eventToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (eventToolStripMenuItem.CheckState == CheckState.Checked)
                {
                    eventToolStripMenuItem.CheckState = CheckState.Unchecked;
                    objSetting.StoreDisplay("DisplayAppointment", false);
                }
                else
                {
                    eventToolStripMenuItem.CheckState = CheckState.Checked;
                    objSetting.StoreDisplay("DisplayAppointment", true);
                }
                ShouldRefresh(RefreshType.Appointment);
            }
            catch (Exception exp)
            {
                SysLog.AddLog("Store display setting of event: " + exp.Message);
            }

        }

        /// <summary>
        /// Same pattern for DisplayWeather, refreshing the weather view.
        /// </summary>
        private void weatherToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (weatherToolStripMenuItem.CheckState == CheckState.Checked)
                {
                    weatherToolStripMenuItem.CheckState = CheckState.Unchecked;
                    objSetting.StoreDisplay("DisplayWeather", false);
                }
                else
                {
                    weatherToolStripMenuItem.CheckState = CheckState.Checked;
                    objSetting.StoreDisplay("DisplayWeather", true);
                }
                ShouldRefresh(RefreshType.Weather);
            }
            catch (Exception exp)
            {
                SysLog.AddLog("Store display setting of weather: " + exp.Message);
            }
        }

        /// <summary>
        /// Close runs Form_FormClosing, which stops syncing in the main instance.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the explorer window as a non-main instance, or activates the one already kept in
        /// MainForm.MooCalendar.
        /// </summary>
        private void explorerWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MainForm.MooCalendar == null)
            {
                MainForm.MooCalendar = new MainForm(false);
                MainForm.MooCalendar.Show();
            }
            else
            {
                MainForm.MooCalendar.Activate();
            }
        }

        /// <summary>
        /// Opens the calendar management window once, on the file in AppCalendarFile, or brings the
        /// open one forward.
        /// </summary>
        private void manageCalendarsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (FormCalendarManagement.staticForm == null)
            {
                FormCalendarManagement.staticForm = new FormCalendarManagement(FormParent.objSetting.AppCalendarFile);
                FormCalendarManagement.staticForm.Show();
            }
            else
            {
                FormCalendarManagement.staticForm.Activate();
            }
        }

        private void settingToolStripMenuItem_Click(object sender, System.EventArgs e)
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

        /// <summary>
        /// Starts a sync of all calendars; DealWithMenu disables this item while a sync runs.
        /// </summary>
        private void wToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            objCalManager.SyncCalendars();
        }

        /// <summary>
        /// Tray tooltip: after a failed sync, the error messages of the failing calendars;
        /// otherwise the long date, with the English weekday name added when the culture's long
        /// date lacks it, followed by a second line with the product name.
        /// </summary>
        private void notifyIconCalendar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string csText = "";
            if (objCalManager.SyncFailed)
            {
                List<CalendarInfo> calList = objCalManager.GetAllCalendars();

                foreach (CalendarInfo ci in calList)
                {
                    if (ci.ErrorOccurred)
                    {
                        csText += (ci.ErrorMsg + "\n");
                    }
                }
            }
            else
            {
                csText = DateTime.Now.ToLongDateString();
                if (!csText.Contains(DateTime.Now.DayOfWeek.ToString()))
                    csText += " " + DateTime.Now.DayOfWeek.ToString();

                csText += "\nDesktop iCalendar";
            }

            // NotifyIcon.Text rejects 64 characters or more, so longer text is cut to 60
            // characters plus "...", 63 in all.
            if (csText.Length >= 64)
            {
                notifyIconCalendar.Text = csText.Substring(0, 60) + "...";
            }
            else
            {
                notifyIconCalendar.Text = csText;
            }
        }

        /// <summary>
        /// A right click rebuilds the menu the icon then shows; a left click in Desktop mode sends
        /// the taskbar message and activates this window, otherwise it brings the application's
        /// forms forward.
        /// </summary>
        private void notifyIconCalendar_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DealWithMenu();
                SysLog.AddLog("notifyIconCalendar_MouseClick Right");
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                SysLog.AddLog("notifyIconCalendar_MouseClick Left");
                if (objSetting.ObjAppearanceSetting.Desktop)
                {
                    MinAllWindows();
                    this.Activate();
                }
                else
                {
                    ActiveForms();
                }
            }
        }

        /// <summary>
        /// Sends the taskbar window, found by its class name Shell_TrayWnd, the same WM_COMMAND
        /// that FormCalendar_Shown sends in Desktop mode.
        /// </summary>
        private void MinAllWindows()
        {
            IntPtr hTray = Win32.FindWindow("Shell_TrayWnd", null);
            Win32.SendMessage(hTray, (int)Win32.WindowMessages.WM_COMMAND, (IntPtr)419, IntPtr.Zero);
        }

        /// <summary>
        /// Prepares the context menu before it is used: rebuilds the calendars submenu and sets
        /// enabled and check states from the manager and settings.
        /// </summary>
        private void DealWithMenu()
        {
            List<CalendarInfo> calList = objCalManager.GetAllCalendars();
            ToolStripMenuItem tsmi;

            calendarsToolStripMenuItem.DropDownItems.Clear();
            // Items follow GetAllCalendars order; item_Click relies on an item's position matching
            // the calendar's index.
            foreach (CalendarInfo ci in calList)
            {
                tsmi = new ToolStripMenuItem();
                tsmi.Text = ci.Name;
                if (ci.IsActive)
                    tsmi.CheckState = CheckState.Checked;

                tsmi.Click += new EventHandler(item_Click);
                calendarsToolStripMenuItem.DropDownItems.Add(tsmi);
            }

            if (objCalManager.IsSyncing)
                wToolStripMenuItem.Enabled = false;
            else
                wToolStripMenuItem.Enabled = true;

            #region Display Option

            if (objSetting.ObjGeneralSetting.DisplayEvent)
                eventToolStripMenuItem.CheckState = CheckState.Checked;
            else
                eventToolStripMenuItem.CheckState = CheckState.Unchecked;

            if (objSetting.ObjGeneralSetting.DisplayTodo)
                todoToolStripMenuItem.CheckState = CheckState.Checked;
            else
                todoToolStripMenuItem.CheckState = CheckState.Unchecked;

            if (objSetting.ObjGeneralSetting.DisplayWeather)
                weatherToolStripMenuItem.CheckState = CheckState.Checked;
            else
                weatherToolStripMenuItem.CheckState = CheckState.Unchecked;
            #endregion

            if (objSetting.ObjAppearanceSetting.Movable)
                lockAllToolStripMenuItem.CheckState = CheckState.Unchecked;
            else
                lockAllToolStripMenuItem.CheckState = CheckState.Checked;


            // The register item is hidden under Chinese and disabled once registered.
            if (Languages.CurrentLanguage == "Chinese")
            {
                toolStripMenuItemRegister.Enabled = false;
                toolStripMenuItemRegister.Visible = false;
            }

            if (Licence.LicStatus == Licence.LicenceStatus.Registered)
                toolStripMenuItemRegister.Enabled = false;

        }

        /// <summary>
        /// Toggles the calendar at the clicked item's index and refreshes everything; the submenu
        /// itself is rebuilt on the next DealWithMenu.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int index = calendarsToolStripMenuItem.DropDownItems.IndexOf(item);

            if (item.CheckState == CheckState.Checked)
            {
                EnableCalendar(index, false);
            }
            else
            {
                EnableCalendar(index, true);
            }
            ShouldRefresh(RefreshType.All);
        }

        private void editSkinToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (FormSkinEdit.staticForm == null)
            {
                FormSkinEdit.staticForm = new FormSkinEdit(0);
                FormSkinEdit.staticForm.Show();
            }
            else
            {
                FormSkinEdit.staticForm.Activate();
            }

        }

        /// <summary>
        /// Counts calendars other than GoogleTask; with at least one, opens the event editor on the
        /// highlighted day, or with its default date when no day is highlighted.
        /// </summary>
        private void neToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            int count = 0;
            List<CalendarInfo> calList = objCalManager.GetAllCalendars();
            foreach (CalendarInfo ci in calList)
            {
                if (ci.CalendarType != "GoogleTask")
                    count += 1;
            }

            if (count > 0)
            {
                if (highlightedDay > 0)
                {
                    FormEventEdit aForm = new FormEventEdit(daySelected);
                    aForm.Show();
                }
                else
                {

                    FormEventEdit aForm = new FormEventEdit();
                    aForm.Show();
                }
            }
            else
            {
                MessageBox.Show(Languages.FmtResString("formCalendarMessageText1"), Languages.FmtResString("StringWarning"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Runs every second: checks for a date change on each tick and plays the reminder sound
        /// when the clock reads minute 0, second 0.
        /// </summary>
        private void timerHourly_Tick(object sender, EventArgs e)
        {
            // now is read before SysTimeChanged, so the time spent there does not move the
            // on-the-hour test.
            DateTime now = new DateTime(DateTime.Now.Ticks);
            SysTimeChanged(sender, e);//update the calendar system

            if (objSetting.ObjGeneralSetting.HourlyTimeAnnouncement)
            {
                if (now.Minute == 0 && now.Second == 0)
                {
                    try
                    {
                        if (!File.Exists(objSetting.ObjGeneralSetting.ReminderWav))
                            return;

                        // Thread.Sleep holds this tick for three seconds while the sound plays,
                        // then playback stops.
                        SoundPlayer reminderSoundPlayer = new SoundPlayer();
                        reminderSoundPlayer.SoundLocation = objSetting.ObjGeneralSetting.ReminderWav;
                        reminderSoundPlayer.LoadAsync();
                        reminderSoundPlayer.Play();
                        Thread.Sleep(3000);
                        reminderSoundPlayer.Stop();
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void arrangeWindowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ArrangeWindows();
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The help file is help.chm in AppPath; when it is absent the error message names the
            // current directory.
            if (!File.Exists(objSetting.AppPath + @"\help.chm"))
            {
                MessageBox.Show(Languages.FmtResString("formCalendarMessageText2") + Environment.CurrentDirectory,
                    Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Help.ShowHelp(this, objSetting.AppPath + @"\help.chm");
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormAbout fa = new FormAbout();
            fa.Show();
        }

        /// <summary>
        /// In Desktop mode sends the same taskbar message as MinAllWindows, on first run arranges
        /// the windows, then lists calendars without a loaded iCal object in a balloon tip.
        /// </summary>
        private void FormCalendar_Shown(object sender, EventArgs e)
        {
            if (DesignMode) return;

            if (objSetting.ObjAppearanceSetting.Desktop)
            {
                IntPtr hTray = Win32.FindWindow("Shell_TrayWnd", null);
                Win32.SendMessage(hTray, (int)Win32.WindowMessages.WM_COMMAND, (IntPtr)419, IntPtr.Zero);
            }

            if (isFirstRun)
            {
                ArrangeWindows();
            }

            string csTitle = "Open '";
            int num = 0;
            List<CalendarInfo> calList = objCalManager.GetAllCalendars();
            foreach (CalendarInfo ci in calList)
            {
                // Names are joined with "', '": e.g. failures A and B give "Open 'A', 'B'
                // calendars failed. ...", and a single failure uses the singular text.
                if (ci.CalObject == null || ci.CalObject.HasiCalObject == false)
                {
                    if (num > 0)
                        csTitle += "', '";
                    csTitle += ci.Name;
                    num++;
                }
            }

            if (num > 0)
            {
                if (num > 1)
                    csTitle += "' calendars failed. Please try to remove them from the calendar list and add them again.";
                else
                    csTitle += "' calendar failed. Please try to remove it from the calendar list and add it again.";

                NotifyMessage(csTitle);
            }
        }

        /// <summary>
        /// Same pattern for DisplayTask, refreshing the task view.
        /// </summary>
        private void todoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (todoToolStripMenuItem.CheckState == CheckState.Checked)
                {
                    todoToolStripMenuItem.CheckState = CheckState.Unchecked;
                    objSetting.StoreDisplay("DisplayTask", false);
                }
                else
                {
                    todoToolStripMenuItem.CheckState = CheckState.Checked;
                    objSetting.StoreDisplay("DisplayTask", true);
                }
                ShouldRefresh(RefreshType.Task);
            }
            catch (Exception exp)
            {
                SysLog.AddLog("Store display setting of todo: " + exp.Message);
            }
        }

        /// <summary>
        /// Forces the normal state after any size change, so the window does not stay minimized or
        /// maximized.
        /// </summary>
        private void FormCalendar_SizeChanged(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Normal;
        }
        #endregion

        /// <summary>
        /// Registered users get a thank-you message; everyone else gets the registration form.
        /// </summary>
        private void toolStripMenuItemRegister_Click(object sender, EventArgs e)
        {
            if (Licence.LicStatus == Licence.LicenceStatus.Registered)
            {
                MessageBox.Show(Languages.FmtResString("RegisteredMsg"), Languages.FmtResString("StringThanks"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            FormRegister fr = new FormRegister();
            fr.Show();
        }

        /// <summary>
        /// Runs on the UI thread, queued by CalendarSyncEvent, and refreshes all views.
        /// </summary>
        private void SyncCompleted(object sender, EventArgs args)
        {
            ShouldRefresh(RefreshType.All);
        }

        /// <summary>
        /// Raised by the calendar manager, possibly on a sync thread; BeginInvoke queues
        /// SyncCompleted with the same sender and args on the UI thread and returns without
        /// waiting.
        /// </summary>
        private void CalendarSyncEvent(object sender, EventArgs args)
        {
            ThreadInvoke ti = new ThreadInvoke(SyncCompleted);
            object[] objs = new object[2] { sender, args };
            this.BeginInvoke(ti, objs);
        }
    }

}
