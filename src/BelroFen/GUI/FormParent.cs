/*
 * Base class for the borderless desktop widget windows that paint a per-pixel-alpha bitmap. It
 * holds state shared across forms as statics: a registry of open forms keyed by name, the setting,
 * skin and calendar-manager singletons, and cached event and alarm lists. ShouldRefresh takes a
 * RefreshType bit mask and either reloads that data or walks the registry, calling SetWindowModel
 * or the virtual NeedRefresh on each form found. Dragging runs through MouseDown, MouseMove and
 * MouseUp. PositionManagement then writes the resting point to the form-position INI file, and
 * InitPosition reads that file back when a form loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DDay.iCal.Components;

using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;

namespace BelroFen.GUI
{
    /// <summary>
    /// Forms are found in the static registry by the string keys FormCalendar, FormEvent, FormTodo,
    /// FormWeather and FormTask. Code here that positions or refreshes a form does nothing for a
    /// form missing from the registry, except InitPosition and ArrangeWindows where noted.
    /// </summary>
    public class FormParent : Form
    {
        #region member variables
        
        /// <summary>
        /// Form's dictionary
        /// </summary>
        public static Dictionary<string, FormParent> forms = new Dictionary<string, FormParent>();
        
        /// <summary>
        /// Global setting instance
        /// </summary>
        protected static Setting objSetting = Setting.Instance();
        
        /// <summary>
        /// Global skin instance
        /// </summary>
        protected static Skin objSkin = Skin.InitSkinObj(objSetting.AppSkinFilename);

        /// <summary>
        /// Global Manager instance
        /// </summary>
        protected static CalendarManager objCalManager = CalendarManager.Instance();
        
        /// <summary>
        /// Global calendar event collection
        /// </summary>
        protected static List<CalendarEvent> eventList = new List<CalendarEvent>();
        
        /// <summary>
        /// Global Event Alarm collection
        /// </summary>
        protected static List<DDay.iCal.Components.Occurrence> eventAlarmList = new List<DDay.iCal.Components.Occurrence>();
        
        /// <summary>
        /// Global todo Alarm collection
        /// </summary>
        protected static List<DDay.iCal.Components.Todo> todoAlarmList = new List<DDay.iCal.Components.Todo>();
        
        /// <summary>
        /// Browse day
        /// </summary>
        protected static int selectedDay = -1;
        
        protected static bool isFirstRun = false;
        /// <summary>
        /// Mouse activities state flag
        /// </summary>
        protected bool isMouseDown = false,
                       isMouseMove = false,
                       isAdjusting = false,
                       isMouseIn = false;

        protected int tickCount;
      
        /// <summary>
        /// Window move coordinate
        /// </summary>
        protected Point lastMousePoint = new Point(0, 0);

        /// <summary>
        /// Left if attached with other window
        /// </summary>
        public bool isAttached = false;

        /// <summary>
        /// Menu icon rectangle
        /// </summary>
        protected Rectangle menuIconRect = new Rectangle();

        /// <summary>
        /// Close icon rectangle
        /// </summary>
        protected Rectangle closeIconRect = new Rectangle();

        /// <summary>
        /// Adjust window coordinate
        /// </summary>
        private Point grabPoint = new Point(0, 0);

        /// <summary>
        /// Original window coordinate
        /// </summary>
        private Point oriPoint = new Point(0, 0);

        /// <summary>
        /// Form change
        /// </summary>
        public FormParent change;

        /// <summary>
        /// Win32#define WM_POWERBROADCAST      0x0218
        /// </summary>
        protected const uint WM_POWERBROADCAST = 0x0218;

        /// <summary>
        /// Owns timerMouseLeave, so Dispose releases the timer along with the form.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Started when the cursor leaves the form and stopped when it comes back. Tick fires only
        /// after 600 ms outside, and the base Tick handler is empty, so subclasses decide what
        /// leaving does.
        /// </summary>
        protected Timer timerMouseLeave;
        
        /// <summary>
        /// Starts at today's date. Assigning through CurrentDate, not this field, is what reloads
        /// eventList.
        /// </summary>
        private static DateTime currentDate = DateTime.Today;
        /// <summary>
        /// Current display date
        /// </summary>
        public static DateTime CurrentDate
        {
            get { return currentDate; }
            set 
            {
                // Reloads only on a real change, so assigning the same date again runs no calendar
                // query.
                if (currentDate != value)
                {
                    currentDate = value;
                    // The window covers three whole months from the first of the chosen month.
                    // AddMonths(3) gives the first of the fourth month, and AddSeconds(-1) steps
                    // back to the last second of the third month.
                    DateTime start = new DateTime(currentDate.Year, currentDate.Month, 1);
                    objCalManager.GetEvents(eventList, start, start.AddMonths(3).AddSeconds(-1));
                }
            }
        }

        /// <summary>
        /// Lock shared by every ShouldRefresh call, so two refresh requests never reload the shared
        /// lists or the skin at the same time.
        /// </summary>
        private static object threadObj = new Object();
        #endregion

        public delegate void ThreadInvoke(object sender, EventArgs e);

        /// <summary>
        /// default constructor
        /// </summary>
        public FormParent()
        {
            // Creates timerMouseLeave and wires every form event handler. It must run before any
            // mouse event, since OnMouseLeave and OnMouseEnter touch the timer.
            InitializeComponent();
        }

        /// <summary>
        /// Layered window style
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // UpdateLayeredWindow in SetLayerForm only works on a window created with this
                // extended style, so dropping it would leave the window with no visible content.
                cp.ExStyle |= 0x00080000; // WS_EX_LAYERED
                return cp;
            }
        }

        /// <summary>
        /// Should refresh form data
        /// </summary>
        /// <param name="formType"></param>
        public static void ShouldRefresh(RefreshType formType)
        {
            // Each flag below is tested as (flag & mask) == flag, so callers can OR several
            // RefreshType values together and every matching block runs in the order written. A
            // flag made of several bits matches only when all of its bits are in the mask.
            lock (threadObj)
            {
                if ((int)RefreshType.Skin == ((int)RefreshType.Skin & (int)formType))
                {
                    // The old skin is released before the new one is built from the current skin
                    // filename, so a changed skin setting takes effect here.
                    Skin.ReleaseSkinObj();
                    objSkin = Skin.InitSkinObj(objSetting.AppSkinFilename);
                }

                if ((int)RefreshType.All == ((int)RefreshType.All & (int)formType))
                {
                    // Uses the same three-month window as the CurrentDate setter, anchored on the
                    // month currently shown.
                    DateTime start = new DateTime(currentDate.Year, currentDate.Month, 1);
                    objCalManager.GetEvents(eventList, start, start.AddMonths(3).AddSeconds(-1));
                    objCalManager.GetAlarmEvents(eventAlarmList);
                    objCalManager.GetAlarmTodos(todoAlarmList);
                }

                if ((int)RefreshType.TodoAlarm == ((int)RefreshType.TodoAlarm & (int)formType))
                {
                    objCalManager.GetAlarmTodos(todoAlarmList);
                }

                if ((int)RefreshType.Layout == ((int)RefreshType.Layout & (int)formType))
                {
                    // Startup registration is synced only while the calendar form is registered.
                    // The RunAtStartup value is passed straight to SetSelfStartup.
                    if (FormParent.forms.ContainsKey("FormCalendar"))
                    {
                        if (objSetting.ObjGeneralSetting.RunAtStartup)
                        {
                            objSetting.SetSelfStartup(true);
                        }
                        else
                        {
                            objSetting.SetSelfStartup(false);
                        }

                        // Reattaches each registered widget to the desktop layer, or detaches it,
                        // according to the current Desktop setting.
                        FormParent.forms["FormCalendar"].SetWindowModel(objSetting.ObjAppearanceSetting.Desktop);
                    }

                    if (FormParent.forms.ContainsKey("FormEvent"))
                    {
                        FormParent.forms["FormEvent"].SetWindowModel(objSetting.ObjAppearanceSetting.Desktop);
                    }

                    if (FormParent.forms.ContainsKey("FormTodo"))
                    {
                        FormParent.forms["FormTodo"].SetWindowModel(objSetting.ObjAppearanceSetting.Desktop);
                    }

                    if (FormParent.forms.ContainsKey("FormWeather"))
                    {
                        FormParent.forms["FormWeather"].SetWindowModel(objSetting.ObjAppearanceSetting.Desktop);
                    }
                }

                // Repeats the SetWindowModel pass of Layout without touching startup registration.
                if ((int)RefreshType.Position == ((int)RefreshType.Position & (int)formType))
                {
                    if (FormParent.forms.ContainsKey("FormCalendar"))
                    {
                        FormParent.forms["FormCalendar"].SetWindowModel(objSetting.ObjAppearanceSetting.Desktop);
                    }

                    if (FormParent.forms.ContainsKey("FormEvent"))
                    {
                        FormParent.forms["FormEvent"].SetWindowModel(objSetting.ObjAppearanceSetting.Desktop);
                    }

                    if (FormParent.forms.ContainsKey("FormWeather"))
                    {
                        FormParent.forms["FormWeather"].SetWindowModel(objSetting.ObjAppearanceSetting.Desktop);
                    }

                    if (FormParent.forms.ContainsKey("FormTodo"))
                    {
                        FormParent.forms["FormTodo"].SetWindowModel(objSetting.ObjAppearanceSetting.Desktop);
                    }

                }

                if ((int)RefreshType.Calendar == ((int)RefreshType.Calendar & (int)formType))
                {
                    if (FormParent.forms.ContainsKey("FormCalendar"))
                    {
                        // NeedRefresh is virtual and empty in this class, so what is redrawn
                        // depends on the form's own override.
                        FormParent.forms["FormCalendar"].NeedRefresh();
                    }
                }

                if ((int)RefreshType.Event == ((int)RefreshType.Event & (int)formType))
                {
                    if (FormParent.forms.ContainsKey("FormEvent"))
                    {
                        FormParent.forms["FormEvent"].NeedRefresh();
                    }
                }

                if ((int)RefreshType.Weather == ((int)RefreshType.Weather & (int)formType))
                {
                    if (FormParent.forms.ContainsKey("FormWeather"))
                    {
                        FormParent.forms["FormWeather"].NeedRefresh();
                    }
                }

                if ((int)RefreshType.Todo == ((int)RefreshType.Todo & (int)formType))
                {
                    if (FormParent.forms.ContainsKey("FormTodo"))
                    {
                        FormParent.forms["FormTodo"].NeedRefresh();
                    }

                    if (FormParent.forms.ContainsKey("FormTask"))
                    {
                        FormParent.forms["FormTask"].NeedRefresh();
                    }
                }
            }
        }

        #region Protected and Private instance methods

        /// <summary>
        /// Initialize OnHandleCreated delegate
        /// </summary>
        /// <param name="e">Event argument</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // Styles are set before the base handler runs, so the first paint already uses user
            // painting.
            InitializeStyles();

            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Initialize OnMouseLeave delegate
        /// </summary>
        /// <param name="e">Event argument</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Leaving the form cancels any drag in progress. A MouseMove that arrives later cannot
            // move the window until a new left-button press.
            isMouseDown = false;
            isMouseMove = false;

            // If the cursor returns within the timer interval, OnMouseEnter disables the timer
            // before Tick fires.
            timerMouseLeave.Enabled = true;
        }

        /// <summary>
        /// Initialize OnMouseEnter delegate
        /// </summary>
        /// <param name="e">Event argument</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            timerMouseLeave.Enabled = false;
            // DrawMenuButton reads this flag to decide whether to draw the menu and close icons.
            isMouseIn = true;
        }

        /// <summary>
        /// Initialize OnActivated delegate
        /// </summary>
        /// <param name="e">Event argument</param>
        protected override void OnActivated(EventArgs e)
        {
            // Topmost is reapplied on every activation, so a changed setting takes effect the next
            // time the form is activated.
            if (objSetting.ObjAppearanceSetting.Topmost)
            {
                this.TopMost = true;
            }
            else
            {
                this.TopMost = false;
            }

            base.OnActivated(e);
        }
        
        /// <summary>
        /// Handle forms' mouseup event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        protected virtual void Form_MouseUp(object sender, MouseEventArgs e)
        {
            // Commits wherever the form now is. PositionManagement saves a point that lies on a
            // screen, or puts the form back at oriPoint when the top-left is on no screen.
            PositionManagement(new Point(this.Left, this.Top));
            isMouseDown = false;
            isMouseMove = false;
        }

        /// <summary>
        /// Handle forms' load event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        protected virtual void Form_Load(object sender, EventArgs e)
        {
            // In the designer there is no INI file or real screen layout to place the form
            // against.
            if (this.DesignMode)
            {
                return;
            }

            InitPosition();
        }

        /// <summary>
        /// Handle forms' handle event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void Form_LocationChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Handle forms' Closing event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        protected virtual void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unregisters by the form's Name, so a form must be added under a key equal to its
            // Name or this removal misses it.
            forms.Remove(this.Name);
        }

        protected virtual void AddToFormList(string name, FormParent form)
        {
            // Replaces any earlier entry under the same name. This lets a reopened form take over
            // the key instead of Add throwing on a duplicate.
            if (forms.ContainsKey(name))
            {
                forms.Remove(name);
            }
            forms.Add(name, form);
        }
        /// <summary>
        /// Handle forms' mouseclick event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        protected virtual void Form_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Handle forms' mousedoubleclick event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        protected virtual void Form_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Handle forms' mousedown event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        protected virtual void Form_MouseDown(object sender, MouseEventArgs e)
        {
            // Drags start only with the left button and only when the Movable setting is on.
            // oriPoint keeps the form's position for PositionManagement to fall back to, and
            // grabPoint is where the form was grabbed, in client coordinates.
            if ((MouseButtons.Left == e.Button) && objSetting.ObjAppearanceSetting.Movable)
            {
                oriPoint.X = this.Left;
                oriPoint.Y = this.Top;
                grabPoint = e.Location;
                lastMousePoint = e.Location;

                // Arms Form_MouseMove. Without this flag, mouse movement never moves the window.
                isMouseDown = true;
            }
        }

        /// <summary>
        /// Handle forms' mousemove event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        protected virtual void Form_MouseMove(object sender, MouseEventArgs e)
        {
            // lastMousePoint holds the last cursor point seen, so repeated MouseMove messages at one
            // spot are ignored.
            if (isMouseDown && (e.Location != lastMousePoint))
            {
                lastMousePoint = e.Location;
                isMouseMove = true;

                // isAdjusting stays true while Location is assigned, so a MouseMove handled during
                // that assignment does not move the form a second time.
                if (!isAdjusting)
                {
                    isAdjusting = true;
                    // Shifts the form by the cursor's offset from the grab point, which keeps the
                    // grabbed pixel under the cursor. With the form at (500,300), grabbed at
                    // (20,10), and the cursor now at (25,14), the form moves to (505,304).
                    Location = new Point(this.Left + e.X - grabPoint.X, this.Top + e.Y - grabPoint.Y);
                    isAdjusting = false;
                }
            }
        }

        /// <summary>
        /// Handle forms' mouseleave event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        protected virtual void timerMouseLeave_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Set the layer of the form
        /// </summary>
        /// <param name="bitmap">Form's picture</param>
        /// <param name="width">Form trim</param>
        /// <param name="height">Form heigth</param>
        /// <param name="show">Form transparent</param>
        protected virtual void SetLayerForm(Bitmap bitmap, int width, int height, FormParent self, bool show)
        {
            // Scales the Transparent setting to a byte. A setting of 10 gives 255 and a setting of
            // 7 gives 255*7/10 = 178.
            byte opacity = (byte)((255 * objSetting.ObjAppearanceSetting.Transparent) / 10);
            if (show == false)
            {
                // A hidden form still has its bitmap pushed, but with zero constant alpha, so
                // nothing of it shows.
                opacity = 0;
            }

            IntPtr oldBits = IntPtr.Zero;
            // GDI handles are taken before the try so the finally block can release them whether
            // the update succeeds or throws.
            IntPtr screenDC = Win32.GetDC(IntPtr.Zero);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr memDc = Win32.CreateCompatibleDC(screenDC);

            try
            {
                Win32.Point formPosOnScreen = new Win32.Point(self.Left, self.Top);
                Win32.Size formSize = new Win32.Size(width, height);
                Win32.BLENDFUNCTION blendFunc = new Win32.BLENDFUNCTION();
                Win32.Point zero = new Win32.Point(0, 0);

                // GetHbitmap returns a new GDI bitmap that the caller must delete. The background
                // colour passed in is fully transparent black.
                hBitmap = bitmap.GetHbitmap(System.Drawing.Color.FromArgb(0x0));
                // The previously selected object is kept so it can be put back before the bitmap
                // is deleted.
                oldBits = Win32.SelectObject(memDc, hBitmap);

                blendFunc.BlendOp = Win32.AC_SRC_OVER;
                blendFunc.SourceConstantAlpha = opacity;
                // With AC_SRC_ALPHA, each pixel's own alpha is used and then scaled by
                // SourceConstantAlpha. This gives the form per-pixel transparency plus the overall
                // opacity.
                blendFunc.AlphaFormat = Win32.AC_SRC_ALPHA;
                blendFunc.BlendFlags = 0;

                // Places the bitmap at the form's current screen position with the given size,
                // copied from the memory DC starting at its (0,0) corner.
                Win32.UpdateLayeredWindow(
                    self.Handle,
                    screenDC,
                    ref formPosOnScreen,
                    ref formSize,
                    memDc,
                    ref zero,
                    0,
                    ref blendFunc,
                    Win32.ULW_ALPHA);
            }
            catch (Exception ee)
            {
                // Failures are logged and not rethrown. The caller carries on, and the finally
                // block still frees the handles.
                SysLog.AddLog("Set layer form: " + ee.Message);
            }
            finally
            {
                if (hBitmap != IntPtr.Zero)
                {
                    // The bitmap is deselected before deletion because GDI does not delete a
                    // bitmap that is still selected into a device context.
                    Win32.SelectObject(memDc, oldBits);
                    Win32.DeleteObject(hBitmap);
                }

                Win32.ReleaseDC(IntPtr.Zero, screenDC);
                Win32.DeleteDC(memDc);
            }
        }

        /// <summary>
        /// Calculate window position
        /// </summary>
        protected void InitPosition()
        {
            Point pos;
            // The default position is taken from the first entry in Screen.AllScreens, whatever
            // monitor the form ends up on.
            int screenX = Screen.AllScreens[0].Bounds.Width;
            int screenY = Screen.AllScreens[0].Bounds.Height;

            IniFile formPos = new IniFile(objSetting.AppFormPosFilename);

            // The calendar's saved point is the anchor that every other widget's default position
            // is derived from.
            string location = formPos.ReadString("FormCalendar", "CurrentPos", "");
            if (location.Trim() != "")
            {
                pos = Str2Point(location.Trim());
            }
            else
            {
                // With no saved point, the calendar goes 1 px from the right edge at Y 200. For a
                // 1920 px wide screen and a 341 px wide form, that is (1578,200).
                pos = new Point(screenX - this.Width - 1, 200);
            }

            if (this.Name == "FormCalendar")
            {
                // The calendar uses its own point and needs no sibling lookup.
                PositionManagement(pos);
                return;
            }

            location = formPos.ReadString(this.Name, "CurrentPos", "");
            if (location.Trim() == "")
            {
                // With no saved point, the form stacks relative to the calendar. This requires
                // FormCalendar to be registered already, since the indexer throws
                // KeyNotFoundException otherwise.
                if (this.Name == "FormEvent")
                {
                    pos = new Point(pos.X, pos.Y + FormParent.forms["FormCalendar"].Height);
                }
                else if (this.Name == "FormTodo")
                {
                    pos = new Point(pos.X, pos.Y + FormParent.forms["FormCalendar"].Height + (objSetting.ObjGeneralSetting.DisplayEvent ? FormParent.forms["FormEvent"].Height : 0));
                }
                else
                {
                    // Any other form without a saved point sits directly above the calendar, using
                    // its own height.
                    pos = new Point(pos.X, pos.Y - this.Height);
                }
            }
            else
            {
                // A saved point for this form takes precedence over the stacked default.
                pos = Str2Point(location.Trim());
                location = formPos.ReadString(this.Name, "CurrentPos", "");
                if (location.Trim() != "")
                {
                    pos = Str2Point(location.Trim());
                }
            }

            // PositionManagement checks the point lies on a screen before applying and saving it.
            PositionManagement(pos);
        }
        #region Piecewise solution
        protected void EnableCalendar(int index, bool enable)
        {
            // index selects from the manager's calendar list. An index outside that list throws
            // ArgumentOutOfRangeException.
            List<BelroFen.Kernel.Calendars.CalendarInfo> calendars = BelroFen.Kernel.Calendars.CalendarManager.Instance().GetAllCalendars();
            BelroFen.Kernel.Calendars.CalendarInfo calInfo = calendars[index];

            // Enabling requires a loaded iCal object and only warns if there is none. Disabling is
            // always applied.
            if (enable && !calInfo.CalObject.HasiCalObject)
            {
                MessageBox.Show("Open this calendar failed. Please try to" +
                    " remove it from the calendar list and add it again.",
                    Languages.FmtResString("StringWarning"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            calendars[index].IsActive = enable;
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Draw menu button
        /// </summary>
        /// <param name="graphics">Graphics</param>
        /// <param name="formsetting">Form setting</param>
        protected void DrawMenuButton(Graphics graphics, ParentForm formsetting)
        {
            // Both hit rectangles are reset to 16×16 at the skin offsets on every call. While the
            // mouse is outside the form they keep that size, and while it is inside they take the
            // drawn image's size.
            menuIconRect = new Rectangle(formsetting.ObjMenuBtn.Offset, new Size(16, 16));
            closeIconRect = new Rectangle(formsetting.ObjCloseBtn.Offset, new Size(16, 16));

            // The icons are drawn only while the cursor is over the form.
            if (isMouseIn)
            {
                Image image = null;
                // Any load or draw failure ends icon drawing for this paint, with no message and
                // no log entry.
                try
                {
                    if (null != formsetting.ObjMenuBtn.Img)
                    {
                        image = ImageProcessing.LoadImage(objSetting.AppSkinPath + formsetting.ObjMenuBtn.Img);
                        menuIconRect.Width = image.Width;
                        menuIconRect.Height = image.Height;
                        graphics.DrawImage(image, menuIconRect);
                        // Images are loaded from the skin path on every paint and disposed right
                        // after drawing.
                        image.Dispose();
                    }

                    if (null != formsetting.ObjCloseBtn.Img)
                    {
                        image = ImageProcessing.LoadImage(objSetting.AppSkinPath + formsetting.ObjCloseBtn.Img);
                        closeIconRect.Width = image.Width;
                        closeIconRect.Height = image.Height;
                        graphics.DrawImage(image, closeIconRect);
                        image.Dispose();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Need refresh
        /// </summary>
        protected virtual void NeedRefresh()
        {
        }

        /// <summary>
        /// Arrange windows
        /// </summary>
        protected void ArrangeWindows()
        {
            int maxWidth = 0;

            int calendarWidth = 0;
            int calendarHeight = 0;

            int eventWidth = 0;
            int eventHeight = 0;

            int weatherWidth = 0;
            int weatherHeight = 0;

            int todoWidth = 0;
            int todoHeight = 0;

            // Falls back to the primary screen's edges when the calendar is not registered or sits
            // on no screen.
            int screenX = Screen.AllScreens[0].Bounds.Width;
            int screenY = Screen.AllScreens[0].Bounds.Height;

            #region 修正屏幕分辨率
            // screenX and screenY become the right and bottom edges, in virtual-screen
            // coordinates, of the screen holding the calendar's top-left. For a screen at X 1920
            // that is 1280 wide, screenX is 3200.
            if (FormParent.forms.ContainsKey("FormCalendar"))
            {
                for (int j = 0; j < Screen.AllScreens.Length; j++)
                {
                    Screen scr = Screen.AllScreens[j];
                    if ((forms["FormCalendar"].Location.X >= scr.Bounds.X) &&
                        (forms["FormCalendar"].Location.X < (scr.Bounds.Width + scr.Bounds.X)) &&
                        (forms["FormCalendar"].Location.Y >= scr.Bounds.Y) &&
                        (forms["FormCalendar"].Location.Y < (scr.Bounds.Height + scr.Bounds.Y)))
                    {
                        screenX = scr.Bounds.Width + scr.Bounds.X;
                        screenY = scr.Bounds.Height + scr.Bounds.Y;
                    }
                }
            }
            #endregion

            // A form that is not registered or is turned off in settings keeps zero width and
            // height, so the column closes up without a gap for it.
            if (FormParent.forms.ContainsKey("FormCalendar"))
            {
                calendarWidth = FormParent.forms["FormCalendar"].Width;
                calendarHeight = FormParent.forms["FormCalendar"].Height;
            }

            if (FormParent.forms.ContainsKey("FormEvent") && objSetting.ObjGeneralSetting.DisplayEvent)
            {
                eventWidth = FormParent.forms["FormEvent"].Width;
                eventHeight = FormParent.forms["FormEvent"].Height;
            }

            if (FormParent.forms.ContainsKey("FormTodo") && objSetting.ObjGeneralSetting.DisplayTodo)
            {
                todoWidth = FormParent.forms["FormTodo"].Width;
                todoHeight = FormParent.forms["FormTodo"].Height;
            }

            if (FormParent.forms.ContainsKey("FormWeather") && objSetting.ObjGeneralSetting.DisplayWeather)
            {
                weatherWidth = FormParent.forms["FormWeather"].Width;
                weatherHeight = FormParent.forms["FormWeather"].Height;
            }

            maxWidth = Math.Max(calendarWidth, eventWidth);
            maxWidth = Math.Max(maxWidth, eventWidth);
            maxWidth = Math.Max(maxWidth, todoWidth);

            if (FormParent.forms.ContainsKey("FormWeather"))
            {
                // Weather is pinned at the top of the column, 10 px down and 1 px from the right
                // edge.
                FormParent.forms["FormWeather"].Location = new Point(screenX - weatherWidth - 1, 10);
                FormParent.forms["FormWeather"].PositionManagement(FormParent.forms["FormWeather"].Location);
            }

            if (FormParent.forms.ContainsKey("FormCalendar"))
            {
                FormParent.forms["FormCalendar"].Location = new Point(screenX - maxWidth - 1, 10 + weatherHeight);
                FormParent.forms["FormCalendar"].PositionManagement(FormParent.forms["FormCalendar"].Location);
                this.isAttached = true;
            }

            if (FormParent.forms.ContainsKey("FormEvent"))
            {
                FormParent.forms["FormEvent"].Location = new Point(screenX - maxWidth - 1, 10 + weatherHeight + calendarHeight);
                FormParent.forms["FormEvent"].PositionManagement(FormParent.forms["FormEvent"].Location);
                this.isAttached = true;
            }

            if (FormParent.forms.ContainsKey("FormTodo"))
            {
                if (FormParent.forms.ContainsKey("FormEvent") && objSetting.ObjGeneralSetting.DisplayEvent)
                {
                    if ((10 + weatherHeight + calendarHeight + eventHeight + todoHeight) > screenY)
                    {
                        FormParent.forms["FormTodo"].Location = new Point(screenX - (maxWidth * 2) - 1, 20);
                    }
                    else
                    {
                        FormParent.forms["FormTodo"].Location = new Point(screenX - maxWidth - 1, 10 + weatherHeight + calendarHeight + eventHeight);
                        this.isAttached = true;
                    }
                }
                else
                {
                    FormParent.forms["FormTodo"].Location = new Point(screenX - maxWidth - 1, 10 + weatherHeight + calendarHeight);
                    this.isAttached = true;
                }
                // Each moved form saves its new point through PositionManagement.
                FormParent.forms["FormTodo"].PositionManagement(FormParent.forms["FormTodo"].Location);
            }
            
        }

        protected static void ActiveForms()
        {
            if (FormParent.forms.ContainsKey("FormWeather"))
            {
                FormParent.forms["FormWeather"].Activate();
            }

            if (FormParent.forms.ContainsKey("FormEvent"))
            {
                FormParent.forms["FormEvent"].Activate();
            }

            if (FormParent.forms.ContainsKey("FormTodo"))
            {
                FormParent.forms["FormTodo"].Activate();
            }

            if (FormParent.forms.ContainsKey("FormCalendar"))
            {
                // The calendar is activated last, so it finishes as the active form of the group.
                FormParent.forms["FormCalendar"].Activate();
            }
        }

        /// <summary>
        /// Refresh the big calendar view
        /// </summary>
        protected static void RefreshMooCalendar()
        {
            // The big calendar view may not be open, and in that case nothing is refreshed.
            if (Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null)
            {
                Jalveren.BigCalendar.Forms.MainForm.MooCalendar.RefreshData();
            }
        }
        #endregion

        protected FormParent NeedAdjust()
        {
            // Returns the first other registered form, in dictionary order, whose top touches this
            // form's bottom and whose span overlaps horizontally. With this form at left 100,
            // width 300, top 0, height 200, a form 250 wide at top 200 matches when its left is
            // between -150 and 400. Returns null when no form matches.
            foreach (KeyValuePair<string, FormParent> kvp in forms)
            {
                if ((kvp.Key != this.Name) &&
                    (kvp.Value.Top == (this.Top + this.Height)) &&
                    (kvp.Value.Left >= this.Left - kvp.Value.Width) &&
                    (kvp.Value.Left <= this.Left + this.Width))
                {
                    return kvp.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Handle position of the forms
        /// </summary>
        protected void HandlePosition()
        {
            // Places change directly under this form, pulled up so its bottom does not pass the
            // bottom of the screen holding this form's top-left. With top 700, change 400 high and
            // a screen 1080 high, change.Top becomes 680.
            if (change != null)
            {
                int top = this.Top + this.Height;

                // cope with the situation when the window should be shown on the second monitor.
                int scrBottom = Screen.FromPoint(this.Location).Bounds.Bottom; 
                if ((top + change.Height) > scrBottom) 
                    change.Top = scrBottom - change.Height;
                else
                    change.Top = top;
            }
        }

        #endregion

        #region private instance methods
        /// <summary>
        /// Initialize form's control style
        /// </summary>
        private void InitializeStyles()
        {
            // With both styles on, background erase and painting happen in the form's own WM_PAINT
            // handling.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            // Applies the style changes to the already created handle.
            UpdateStyles();
        }

        /// <summary>
        /// Arrange windows
        /// </summary>
        /// <param name="location">last location</param>
        private void Adjust(Point testPoint)
        {
            // Snaps a candidate point against each visible sibling and then against the screen
            // edges. Each snap that applies moves the form at once.
            Point pt = testPoint;
            Rectangle moveRect = new Rectangle(testPoint.X, testPoint.Y, this.Width, this.Height);
   
            if ((this.Name != "FormWeather") && forms.ContainsKey("FormWeather") && objSetting.ObjGeneralSetting.DisplayWeather)
            {
                // The sibling's rectangle is grown by this form's size on every side, so aligning
                // edges with it places this form flush outside the sibling. With the calendar at
                // (1578,200), 341×355, and this form 341×300, a left-edge snap gives X 1237, so
                // the right edge meets X 1578.
                pt = this.AdjustPosition(
                    moveRect,
                    new Rectangle(forms["FormWeather"].Left - this.Width,
                        forms["FormWeather"].Top - this.Height,
                        forms["FormWeather"].Width + (2 * this.Width),
                        forms["FormWeather"].Height + (2 * this.Height)),
                    10);
                // (-1,-1) means the form is not near this sibling. Otherwise moveRect follows the
                // new Location, so the next sibling snaps from the already snapped point.
                if (new Point(-1, -1) != pt)
                {
                    Location = pt;
                    moveRect = new Rectangle(this.Left, this.Top, this.Width, this.Height);
                }
            }

            if ((this.Name != "FormCalendar") && forms.ContainsKey("FormCalendar"))
            {
                pt = this.AdjustPosition(
                    moveRect,
                    new Rectangle(forms["FormCalendar"].Left - this.Width,
                        forms["FormCalendar"].Top - this.Height,
                        forms["FormCalendar"].Width + (2 * this.Width),
                        forms["FormCalendar"].Height + (2 * this.Height)),
                    10);
                if (new Point(-1, -1) != pt)
                {
                    Location = pt;
                    moveRect = new Rectangle(this.Left, this.Top, this.Width, this.Height);
                }
            }

            if ((this.Name != "FormEvent") && forms.ContainsKey("FormEvent") && objSetting.ObjGeneralSetting.DisplayEvent)
            {
                pt = this.AdjustPosition(
                    moveRect,
                    new Rectangle(forms["FormEvent"].Left - this.Width,
                        forms["FormEvent"].Top - this.Height,
                        forms["FormEvent"].Width + (2 * this.Width),
                        forms["FormEvent"].Height + (2 * this.Height)),
                    10);
                if (new Point(-1, -1) != pt)
                {
                    Location = pt;
                    moveRect = new Rectangle(this.Left, this.Top, this.Width, this.Height);
                }
            }

            if ((this.Name != "FormTodo") && forms.ContainsKey("FormTodo") && objSetting.ObjGeneralSetting.DisplayTodo)
            {
                pt = this.AdjustPosition(
                    moveRect,
                    new Rectangle(forms["FormTodo"].Left - this.Width,
                        forms["FormTodo"].Top - this.Height,
                        forms["FormTodo"].Width + (2 * this.Width),
                        forms["FormTodo"].Height + (2 * this.Height)),
                    10);
                if (new Point(-1, -1) != pt)
                {
                    Location = pt;
                    moveRect = new Rectangle(this.Left, this.Top, this.Width, this.Height);
                }
            }

            #region Desktop edge adjustment
            // Screen edges are checked last against the screen holding testPoint. While the form
            // fits inside that screen, AdjustPosition returns the current location even when no
            // edge is close, so Location is set anyway.
            pt = this.AdjustPosition(
                moveRect,
                new Rectangle(Screen.FromPoint(testPoint).Bounds.X,
                    Screen.FromPoint(testPoint).Bounds.Y,
                    Screen.FromPoint(testPoint).Bounds.Width,
                    Screen.FromPoint(testPoint).Bounds.Height),
                10);
            if (new Point(-1, -1) != pt)
            {
                Location = pt;
            }
            #endregion
        }

        /// <summary>
        /// Adjust position
        /// </summary>
        /// <param name="move">Walk rectangle</param>
        /// <param name="standard">Stand rectangle</param>
        /// <param name="p">Paddings</param>
        private Point AdjustPosition(Rectangle move, Rectangle standard, int p)
        {
            //判断是否需要处理
            Rectangle limit = new Rectangle( standard.X - p, 
                                            standard.Y - p,
                                            standard.Width - move.Width + (2 * p),
                                            standard.Height - move.Height + (2 * p));
            // limit holds the top-left points where move fits inside standard grown by p. For
            // standard (0,0,1920,1080), a 341×355 form and p 10, X must lie in [-10,1589) and Y in
            // [-10,735). Outside that area, (-1,-1) is returned.
            if (!limit.Contains(move.Location))
            {
                isAttached = false;
                return new Point(-1, -1);
            }

            // A top edge within 2p, which is 20 px, of standard's top snaps to it. A form at Y 15
            // against a top of 0 moves to Y 0. Otherwise the bottom edges are compared the same
            // way.
            if (Math.Abs(move.Y - standard.Y) <= (2 * p))
            {
                move.Y = standard.Y;
                isAttached = true;
            }
            else if (Math.Abs((move.Y + move.Height) - standard.Y - standard.Height) <= (2 * p))
            {
                move.Y = standard.Y + standard.Height - move.Height;
                isAttached = true;
            }
            else
            {
                isAttached = false;
            }

            // The horizontal edges are tested the same way, on their own. A form can snap on one
            // axis, on both, or on neither.
            if (Math.Abs(move.X - standard.X) <= (2 * p))
            {
                move.X = standard.X;
                isAttached = true;
            }
            else if (Math.Abs((move.X + move.Width) - standard.X - standard.Width) <= (2 * p))
            {
                move.X = standard.X + standard.Width - move.Width;
                isAttached = true;
            }
            else
            {
                isAttached = false;
            }

            // Returns the adjusted top-left, or the unchanged one when no edge was close.
            return move.Location;
        }

        /// <summary>
        /// Handle forms' shown event
        /// </summary>
        /// <param name="sender">Event source object</param>
        /// <param name="e">Event argument</param>
        private void FormParent_Shown(object sender, EventArgs e)
        {
            // Forms stay ordinary top-level windows unless desktop mode is on when they are first
            // shown.
            if (objSetting.ObjAppearanceSetting.Desktop)
            {
                SetWindowModel(objSetting.ObjAppearanceSetting.Desktop);
            }
        }
     
        /// <summary>
        /// Set window model
        /// </summary>
        /// <param name="desktop">Desktop left</param>
        private void SetWindowModel(bool desktop)
        {
            if (desktop)
            {
                // For OS name strings containing " 7 " or " 8 ", the desktop view may sit under a
                // WorkerW window instead of Progman, so those windows are searched first.
                if (objSetting.OStype.Contains(" 7 ") || objSetting.OStype.Contains(" 8 "))
                {
                    IntPtr hwndWorkerW = Win32.FindWindowEx(
                        IntPtr.Zero,
                        IntPtr.Zero,
                        "WorkerW",
                        "");
                    IntPtr defview = IntPtr.Zero;
                    // Walks the top-level WorkerW windows in turn until one contains
                    // SHELLDLL_DefView or none are left.
                    while ((defview == IntPtr.Zero) && (hwndWorkerW != IntPtr.Zero))
                    {
                        defview = Win32.FindWindowEx(hwndWorkerW, IntPtr.Zero, "SHELLDLL_DefView", null);
                        // Passing the current WorkerW as the child-after argument returns the next
                        // WorkerW window.
                        hwndWorkerW = Win32.FindWindowEx(IntPtr.Zero, hwndWorkerW, "WorkerW", null);
                    }

                    // Falls back to looking under Progman when no WorkerW held the view.
                    if (defview == IntPtr.Zero)
                    {
                        IntPtr hwndProgman = Win32.FindWindow("Progman", "Program Manager");
                        defview = Win32.FindWindowEx(hwndProgman, IntPtr.Zero, "SHELLDLL_DefView", "");
                    }

                    IntPtr panel = Win32.FindWindowEx(defview, IntPtr.Zero, "SysListView32", "FolderView");

                    // Stores the desktop icon list view's handle through SetWindowLong on this
                    // window, then returns so the SetParent branch below is skipped.
                    Win32.SetWindowLong(this.Handle, -8, panel);
                    return;
                }
            }

            if (desktop && (objSetting.OStype.Contains(" 2000") ||
                     objSetting.OStype.ToLower().Contains(" xp") ||
                     objSetting.OStype.Contains(" 2003")))
            {
                // For the older OS name strings, the list view is looked up under Progman
                // directly.
                IntPtr hwndProgman = Win32.FindWindow("Progman", "Program Manager");
                IntPtr defview = Win32.FindWindowEx(hwndProgman, IntPtr.Zero, "SHELLDLL_DefView", "");
                IntPtr panel = Win32.FindWindowEx(defview, IntPtr.Zero, "SysListView32", "FolderView");

                Win32.SetWindowLong(this.Handle, -8, panel);
            }
            else
            {
                // Any other case, including desktop mode on an OS string matched by neither check,
                // sets the parent to zero and leaves the form a plain top-level window.
                Win32.SetParent(this.Handle, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Str to point
        /// </summary>
        /// <param name="pos">Position</param>
        /// <returns></returns>
        private Point Str2Point(string pos)
        {
            // Reads "X,Y": X is the text before the first comma and Y the text after the last
            // comma, so "1578,200" gives (1578,200). Text with no comma throws
            // ArgumentOutOfRangeException, and non-numeric parts throw FormatException.
            return new Point(
                Convert.ToInt32(pos.Substring(0, pos.IndexOf(","))),
                Convert.ToInt32(pos.Substring(pos.LastIndexOf(",") + 1)));
        }

        private void PositionManagement(Point pos)
        {
            // Only the top-left point is checked against each screen's bounds, so a form may still
            // extend past an edge.
            bool isOnScreen = false;

            for (int j = 0; j < Screen.AllScreens.Length; j++)
            {
                Screen scr = Screen.AllScreens[j];
                // These are the screen's width and height, not its far edges. They label the
                // per-resolution key written below.
                int screenX = scr.Bounds.Width;
                int screenY = scr.Bounds.Height;

                if ((pos.X >= scr.Bounds.X) &&
                    (pos.X < (scr.Bounds.Width + scr.Bounds.X)) &&
                    (pos.Y >= scr.Bounds.Y) &&
                    (pos.Y < (scr.Bounds.Height + scr.Bounds.Y)))
                {
                    isOnScreen = true;
                    Location = pos;

                    IniFile formPos = new IniFile(objSetting.AppFormPosFilename);

                    // Two keys are written: one tagged with the screen's size, such as
                    // CurrentPos(1920,1080), and the plain CurrentPos key that InitPosition reads
                    // back.
                    formPos.WriteString(this.Name, "CurrentPos(" + screenX + "," + screenY + ")", pos.X + "," + pos.Y);
                    formPos.WriteString(this.Name, "CurrentPos", pos.X + "," + pos.Y);
                }
            }

            if (!isOnScreen)
            {
                // A point on no screen is not saved. The form returns to oriPoint, the position at
                // the last drag start, or (0,0) if no drag has happened yet.
                Location = oriPoint;
            }
        }
        #endregion

        #region Event Handlers
        private void FormParent_VisibleChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region Component designer code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes timerMouseLeave.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every form event is wired here to a virtual handler, so subclasses change behaviour by
        /// overriding handlers, not by subscribing again. The form is created borderless and
        /// without a taskbar button, and the leave timer's interval is 600 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerMouseLeave = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerMouseLeave
            // 
            this.timerMouseLeave.Interval = 600;
            this.timerMouseLeave.Tick += new System.EventHandler(this.timerMouseLeave_Tick);
            // 
            // FormParent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(341, 355);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormParent";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.Shown += new System.EventHandler(this.FormParent_Shown);
            this.LocationChanged += new System.EventHandler(this.Form_LocationChanged);
            this.VisibleChanged += new System.EventHandler(this.FormParent_VisibleChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Form_MouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form_MouseUp);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
