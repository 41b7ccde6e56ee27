/*
 * Shows the to-do items of the active calendars as a skinned tree that is drawn into one bitmap
 * and handed to the layered window, instead of being drawn by child controls. The constructor
 * wires the TaskTreeView callbacks. AddData rebuilds the nodes for each calendar: a parent-linked
 * hierarchy for the "GoogleTask" type, a flat list for the others. DisplayUpdate measures the
 * form, draws the background, title bar and tree, and passes the result to SetLayerForm. Form
 * mouse events go to the tree first. The tree's click callback sets selectedInfo and selectedTodo,
 * which the context-menu handlers read; edits are saved to the calendar and followed by
 * FormParent.ShouldRefresh and RefreshMooCalendar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BelroFen.Kernel.Calendars;
using BelroFen.GUI.TaskbarNotifier;
using BelroFen.Kernel;
using DDay.iCal;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using DDay.iCal.Serialization;
using DDay.iCal.Serialization.iCalendar;

using BelroFen.Properties;

namespace BelroFen.GUI
{
    public partial class FormTodo : FormParent
    {
        #region Variable Declaration

        /// <summary>
        /// Owner-drawn tree that is not a child control. DisplayUpdate paints it into the form
        /// bitmap, and the form's mouse handlers feed it input by hand.
        /// </summary>
        private TaskTreeView treeView;
        /// <summary>
        /// Set in Heightcalculation and used by DrawTitleBar and AdjustHeight. AddData and its
        /// helpers declare locals with these same names, which hide these fields inside those
        /// methods.
        /// </summary>
        private Font titleFont, taskFont, taskFontBold;
        /// <summary>
        /// Starts empty, so it matches no point until the first DrawTitleBar call replaces it with
        /// the skin's 16x16 add-button area.
        /// </summary>
        private Rectangle addIconRect = new Rectangle();
        /// <summary>
        /// Shows the popups raised by timerAlarm_Tick.
        /// </summary>
        private Notifiers notifiers;
        private TodoSort todoSort;

        //interface member
        private CalendarInfo selectedInfo;
        /// <summary>
        /// Both are reset before the tree sees a mouse event (selectedInfo in Form_MouseDown,
        /// selectedTodo in Form_MouseClick). They stay set only when TreeView_Click assigns them,
        /// and the context-menu handlers read them afterwards.
        /// </summary>
        private CalendarTodo selectedTodo;

        #endregion

        #region Constructor 

        //Constructor        
        public FormTodo(FormParent owner)
        {
            // Must run first: imageList, the menu and the timers it creates are used just below.
            InitializeComponent();

            // Registers this form in the shared FormParent.forms collection under the Name that
            // InitializeComponent set.
            FormParent.forms.Add(this.Name, this);
            this.Owner = owner;

            notifiers = new Notifiers();
            // The same sort object the Sort dialog edits, so a change made there shows up in the
            // next AddData.
            todoSort = TodoSort.Instance();

            // Reading this.Handle forces the window handle to be created so the tree can be given
            // it.
            treeView = new TaskTreeView(this.Handle);
            // Images 2 and 1 of the designer image list are the checked and unchecked checkbox
            // glyphs.
            treeView.ImgCkBoxChecked = this.imageList.Images[2];
            treeView.ImgCkBoxUnchecked = this.imageList.Images[1];
            // The tree reports clicks, double clicks and hover through these delegates, each with
            // the affected node.
            treeView.ClickEventHandler = new ClickEvent(TreeView_Click);
            treeView.DoubleClickEventHandler = new DoubleClickEvent(TreeView_DoubleClick);
            treeView.MouseEnterEventHandler = new MouseEnterEvent(TreeView_MouseEnter);
            // Redraw, scroll and selection changes all re-render the whole form through
            // DisplayUpdate, because the tree has no surface of its own.
            treeView.ReDrawEventHandler = new ReDrawEvent(DisplayUpdate);
            treeView.ScrollBarEventHandler = new ScrollBarEvent(DisplayUpdate);
            treeView.SelectEventHandler = new SelectEvent(DisplayUpdate);
            // Drag-and-drop, checkbox and per-calendar add-button actions call back here so the
            // form can write the change into the calendar data.
            treeView.DragMoveEventHandler = new DragMoveEvent(TreeView_DragMove);
            treeView.CheckBoxEventHandler = new CheckBoxEvent(TreeView_CheckBoxEvent);
            treeView.AddButtonEventHandler = new AddButtonEvent(TreeView_AddButtonEvent);
        }
     
        #endregion

        #region Override methods

        //Event handler
        protected override void Form_Load(object sender, EventArgs e)
        {
                      
            // Draws the form once before the base load logic runs.
            DisplayUpdate();
            base.Form_Load(sender, e);

            // The alarm check starts only after loading. Its designer interval is 60000 ms, which
            // matches the minute precision used in timerAlarm_Tick.
            this.timerAlarm.Enabled = true;
        }
        
        protected override void Form_MouseClick(object sender, MouseEventArgs e)
        {
            base.Form_MouseClick(sender, e);
            this.selectedTodo = null;

            treeView.MouseClick(e);

            if (e.Button ==  MouseButtons.Left)
            {
                // addIconRect is also set while the add button is not drawn, so this test runs
                // whether or not the mouse was hovering.
                if (addIconRect.Contains(e.Location))
                {
                    List<CalendarInfo> lstTodo = FormParent.objCalManager.GetTodoCalendars();
                    if (lstTodo.Count > 0)
                    {
                        // Null calendar and insert index 0: the editor is opened with no
                        // preselected calendar.
                        FormTodoEdit edit = new FormTodoEdit((CalendarInfo)null, false, 0);
                        edit.Show();
                    }
                    else
                    {
                        MessageBox.Show(Languages.FmtResString("formTodoMessageText1"), Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else if (menuIconRect.Contains(e.Location)) //Setting Button
                {
                    //show tool strip
                    this.PrepareRightContextMenu(e);
                }
                else if (closeIconRect.Contains(e.Location))
                {
                    //close
                    FormParent.objSetting.StoreDisplay("DisplayTask", false);
                    // Stores the hidden state first so that NeedRefresh, and the base display
                    // logic, see DisplayTask as false.
                    this.NeedRefresh();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                //right click
                this.PrepareRightContextMenu(e);
            }

        }

        /// <summary>
        /// The base handler runs first, then the tree, which may call TreeView_DoubleClick.
        /// </summary>
        protected override void Form_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            base.Form_MouseDoubleClick(sender, e);
            treeView.MouseDoubleClick(e);
        }

        /// <summary>
        /// If the tree consumed the release (for example to end a drag it began), the base handler
        /// is skipped.
        /// </summary>
        protected override void Form_MouseUp(object sender, MouseEventArgs e)
        {
            if (treeView.MouseUp(e))
            {
                return;
            }

            base.Form_MouseUp(sender, e);
        }

        /// <summary>
        /// Clears the calendar selection before each press. The tree or the add icon can swallow
        /// the press so it never reaches the base handler.
        /// </summary>
        protected override void Form_MouseDown(object sender, MouseEventArgs e)
        {
            selectedInfo = null;

            if (treeView.MouseDown(e))
            {
                return;
            }
            // A press on the add icon does not reach the base handler; the icon's action happens
            // on the click in Form_MouseClick.
            if (addIconRect.Contains(e.Location))
            {
                return;
            }
            
            base.Form_MouseDown(sender, e);
        }

        /// <summary>
        /// While the context menu is open, moves are ignored entirely and the base handler is not
        /// called. Exceptions from the tree are logged, and the base handler still runs afterwards.
        /// </summary>
        protected override void Form_MouseMove(object sender, MouseEventArgs e)
        {

            try
            {
                if (rightContextMenuStrip1.Visible)
                {
                    return;
                }
                if (treeView.MouseMove(e))
                {
                    return;
                }
                // The pointer is over no tree item the tree handled, so any tooltip from the last
                // hovered node is removed.
                this.toolTip.RemoveAll();
            }
            catch (System.Exception exp)
            {
                SysLog.AddLog("Form Todo MouseMove : " + exp.Message);
            }

            base.Form_MouseMove(sender, e);
        }

        /// <summary>
        /// Forwards hover entry to the tree so it can update its hover state.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            treeView.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Wheel scrolling goes to the tree unless the context menu is open.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (rightContextMenuStrip1.Visible)
            {
                return;
            }

            treeView.OnMouseWheel(e);
        }
        
        //Event handler
        protected override void timerMouseLeave_Tick(object sender, EventArgs e)
        {
            // Checks the screen pointer against the form's bounds: left and top edges inclusive,
            // right and bottom exclusive. While the context menu is open the check is skipped.
            Point mousePoint = Control.MousePosition;
            if (rightContextMenuStrip1.Visible)
            {
                return;
            }
            
            // If the pointer is still inside, the tick returns without touching tickCount.
            if (mousePoint.X >= this.Location.X)
            {
                if (mousePoint.X < this.Location.X + this.Width)
                {
                    if (mousePoint.Y >= this.Location.Y)
                    {
                        if (mousePoint.Y < this.Location.Y + this.Height)
                        {
                            return;
                        }
                    }
                }
            }

            // Needs two outside ticks in a row from a zero count. The first one only raises
            // tickCount to 1; the next resets it, clears isMouseIn, tells the tree the mouse left
            // and stops the timer.
            if (tickCount > 0)
            {
                tickCount = 0;
                isMouseIn = false;
                treeView.OnMouseLeave(e);

                timerMouseLeave.Stop();
                timerMouseLeave.Enabled = false;
            }
            else tickCount++;

        }

        /// <summary>
        /// Full rebuild in a fixed order. The menu is hidden so it does not stay open on stale
        /// items, the nodes are rebuilt from the calendars, then the form is redrawn and positioned
        /// for its new size.
        /// </summary>
        protected override void NeedRefresh()
        {
            if(rightContextMenuStrip1.Visible)
                rightContextMenuStrip1.Hide();

            this.AddData();
            this.DisplayUpdate();
            this.HandlePosition();
        }

        private void timerAlarm_Tick(object sender, EventArgs e)
        {
            if (FormParent.todoAlarmList.Count == 0) return;

            DateTime dtLocal, dtLocalAlarm;
            DateTime date;

            String soundPath;
            Boolean isSoundReminder;

            date = DateTime.Now;
            // Current local time with seconds and sub-second parts dropped. For example,
            // 14:07:42.318 becomes 14:07:00.
            dtLocal = new DateTime(date.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

            foreach (Todo todo in FormParent.todoAlarmList)
            {
                if (todo.Alarms != null && todo.Alarms.Count != 0)
                {
                    try
                    {
                        DateTime dtAlarm = todo.Alarms[0].Trigger.DateTime.UTC;
                        dtLocalAlarm = dtAlarm.ToLocalTime();
                        // Drops the seconds of the local trigger so it can be compared minute to
                        // minute. For example, a trigger of 14:07:30 becomes 14:07:00 and matches
                        // the tick that runs during 14:07.
                        dtLocalAlarm = dtLocalAlarm.AddSeconds(-dtLocalAlarm.Second);

                        if (dtLocal == dtLocalAlarm)
                        {
                            soundPath = "";
                            if (todo.Properties.ContainsKey("IsSoundReminder"))
                            {
                                isSoundReminder = Boolean.Parse(todo.Properties["IsSoundReminder"].Value);

                                if (todo.Properties.ContainsKey("SoundPath"))
                                {
                                    if (isSoundReminder)
                                    {
                                        soundPath = todo.Properties["SoundPath"].Value;
                                    }
                                }
                            }

                            // The popup text is the current time in short time format ("t"), a
                            // newline, then the summary.
                            notifiers.AddNotifier("Task",DateTime.Now.ToString("t") + "\n" + todo.Summary, soundPath);
                        }

                    }
                    catch { }
                }
            }

            
        }

        #endregion

        #region Private methods

        private TaskTreeNode SearchParentNode(TaskTreeNode root, string taskId)
        {
	        TaskTreeNode node = null;
        	
	        // A node with no children has nothing to search and returns null.
	        if(root.Count == 0) return node;

	        for(TaskTreeNode nd = root[0]; nd!=null; nd = nd.NextNode)
	        {
		        if(nd.Attached != null)
		        {
			        Todo todo = (Todo)nd.Attached;
			        if ((todo.Properties.ContainsKey("GTASK-TASKID") && todo.Properties["GTASK-TASKID"].Value == taskId) || todo.UID.Value==taskId)
			        {
				        return nd;
			        }
		        }

		        // The subtree of each sibling is searched before moving to the next sibling.
		        node = SearchParentNode(nd, taskId);
		        if(node!=null) break;
	        }

	        return node;
        }
		
        /// <summary>
        /// Rebuilds all tree nodes from the calendar manager and keeps the scroll position across
        /// the rebuild. A null or empty calendar list leaves the tree empty.
        /// </summary>
        private void AddData()
        {
            List<CalendarInfo> lstCal = FormParent.objCalManager.GetAllCalendars();
            int scrollPos = 0;

            // The old scroll position is read only when there are nodes; otherwise 0 is kept.
            if(treeView.GetNodeCount(true) > 0)
            {
                scrollPos = treeView.ScrollPosition;
            }

            this.toolTip.RemoveAll();

            // The tree is cleared before the null and empty checks, so those early returns still
            // leave no stale nodes.
            treeView.Clear();
            if (lstCal == null) return;
            if (lstCal.Count == 0) return;

            Color headerColor = ImageProcessing.TransformStringToColor(objSkin.ObjEventForm.ObjEventDay.Font.Color);
            Color todoColor = ImageProcessing.TransformStringToColor(objSkin.ObjTodoForm.ObjEventList.Font.Color);

            // Skin font sizes are divided by 1.2 for the tree; for example a 12 pt skin font
            // becomes 10 pt.
            Font titleFont = new Font(objSkin.ObjEventForm.ObjEventDay.Font.FontName,
                objSkin.ObjEventForm.ObjEventDay.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjEventForm.ObjEventDay.Font.Style);

            Font taskFont = new Font(objSkin.ObjTodoForm.ObjEventList.Font.FontName,
                objSkin.ObjTodoForm.ObjEventList.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjTodoForm.ObjEventList.Font.Style);

            // This font is assigned as CompletedFont, so completed items are drawn with strikeout.
            Font taskFontBold = new Font(objSkin.ObjTodoForm.ObjEventList.Font.FontName,
                objSkin.ObjTodoForm.ObjEventList.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjTodoForm.ObjEventList.Font.Style | FontStyle.Strikeout);

            TaskTreeNodeCalendar treeNodeCalendar;

            foreach (CalendarInfo info in lstCal)
            {
                if (info.IsActive && info.CalObject != null)
                {
                    if (info.CalObject.HasiCalObject)
                    {
                        if (info.CalObject.GetTodos().Count > 0)
                        {
                            // create calendar node
                            treeNodeCalendar = new TaskTreeNodeCalendar(treeView, info);
                            
                            treeNodeCalendar.NodeFont = titleFont;

                            treeNodeCalendar.ForeColor = headerColor;
                            treeNodeCalendar.EnableFocus = false;
                            // Image path is the skin folder joined with the skin's add-button file
                            // name; each header draws its own add button.
                            treeNodeCalendar.AddBtnImg = ImageProcessing.LoadImage(objSetting.AppSkinPath + objSkin.ObjTodoForm.ObjAddBtn.Img);

                            // "GoogleTask" calendars are built as a parent-child tree; every other
                            // type becomes a flat list.
                            if (info.CalendarType == "GoogleTask")
                            {
                                AddGoogleTaskData(info,treeNodeCalendar);
                            }// end of google task
                            else
                            {
                                AddOtherData(info,treeNodeCalendar);
                            }
                        }// end of if info.CalObject.GetTodos().Count > 0
                    } // end of if info.CalObject.HasiCalObject
                } // end of if info.IsActive
            } // end of foreach (CalendarInfo info in lstCal)

            if(treeView.GetNodeCount(true) > 0)
            {
                treeView.ScrollPosition = scrollPos;
            }

        }

        private void AddGoogleTaskData(CalendarInfo info, TaskTreeNodeCalendar nodeCal)
        {
            bool canDrag = true;

            Color todoColor = ImageProcessing.TransformStringToColor(objSkin.ObjTodoForm.ObjEventList.Font.Color);

            Font titleFont = new Font(objSkin.ObjEventForm.ObjEventDay.Font.FontName,
                objSkin.ObjEventForm.ObjEventDay.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjEventForm.ObjEventDay.Font.Style);

            Font taskFont = new Font(objSkin.ObjTodoForm.ObjEventList.Font.FontName,
                objSkin.ObjTodoForm.ObjEventList.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjTodoForm.ObjEventList.Font.Style);

            Font taskFontBold = new Font(objSkin.ObjTodoForm.ObjEventList.Font.FontName,
                objSkin.ObjTodoForm.ObjEventList.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjTodoForm.ObjEventList.Font.Style | FontStyle.Strikeout);

            // "GoogleTask" calendars always get this header icon.
            Image googletaskImage = ImageProcessing.LoadImage(objSetting.AppCalendarIcons + "googletask.png");
            nodeCal.Image = googletaskImage;

            List<Todo> childTodos; 
            List<Todo> lstTodo;
            List<CalendarTodo> lstTodos;

            childTodos = new List<Todo>();

            //get todos
            lstTodo = info.CalObject.GetTodos();
            lstTodos = new List<CalendarTodo>();
            CalendarTodo todo;

            foreach (Todo objTodo in lstTodo)
            {
                todo = new CalendarTodo(info, objTodo);
                lstTodos.Add(todo);
            }
            // If any of the three sort styles is active, the list is sorted and dragging is turned
            // off. The shown order then differs from the stored order that drag moves rely on.
            if (todoSort.SortStyles[0].SortType != SortType.None
                || todoSort.SortStyles[1].SortType != SortType.None
                || todoSort.SortStyles[2].SortType != SortType.None)
            {
                todoSort.Sort(ref lstTodos);
                canDrag = false;
            }

            Color taskColor;
            DateTime dtLocal;
            TaskTreeNodeTodo nodeTodo;

            foreach (CalendarTodo cTodo in lstTodos)
            {
                if (objSetting.ObjTodoTask.ShowTaskDone == true || cTodo.ObjTodo.Status != TodoStatus.Completed)
                {
                    if (!cTodo.ObjTodo.Properties.ContainsKey("GTASK-PARENTID")
                        || cTodo.ObjTodo.Properties["GTASK-PARENTID"].Value == null
                        || cTodo.ObjTodo.Properties["GTASK-PARENTID"].Value.Trim() == "")
                    {
                        string summary;
                        summary = cTodo.ObjTodo.Summary;

                        taskColor = todoColor;
                        if (cTodo.ObjTodo.Due != null)
                        {
                            DateTime dt = cTodo.ObjTodo.Due.UTC;
                            dtLocal = dt.ToLocalTime();
                            if (dtLocal.Date < DateTime.Now.Date && cTodo.ObjTodo.Status != TodoStatus.Completed && cTodo.ObjTodo.Status != TodoStatus.Cancelled)
                            {
                                taskColor = Color.Red;
                            }
                        }

                        nodeTodo = new TaskTreeNodeTodo(treeView, nodeCal, cTodo.ObjTodo);

                        nodeTodo.NormalFont = taskFont;
                        nodeTodo.CompletedFont = taskFontBold;

                        nodeTodo.ForeColor = taskColor;
                        nodeTodo.BackColor = Color.White;
                        nodeTodo.EnableDrag = canDrag;
                    }
                    else
                    {
                        // Deferred until the whole top level exists, because its parent may come
                        // later in the list.
                        childTodos.Add(cTodo.ObjTodo);
                    }
                }
            }// end of foreach (CalendarTodo todo in lstTodos)

            //add todo to the last
            TaskTreeNode taskNode;
            // Each pass attaches at most one child (the first whose parent node now exists) and
            // then rescans. For example, with [C under B, B under A]: pass 1 fails on C, attaches
            // B under A; pass 2 attaches C under B. A pass that attaches nothing ends the method,
            // which drops children of hidden or missing parents.
            while (childTodos.Count > 0)
            {
                bool attached = false;
                foreach (Todo childTodo in childTodos)
                {
                    // GTASK-PARENTID is always present and non-blank here, because only such items
                    // were put in childTodos.
                    taskNode = SearchParentNode(nodeCal, childTodo.Properties["GTASK-PARENTID"].Value);
                    // The parent must already be in this calendar's subtree. A completed parent
                    // that ShowTaskDone hid is absent, so its children stay unattached.
                    if (taskNode != null)
                    {
                        string summary;
                        summary = childTodo.Summary;

                        taskColor = todoColor;
                        if (childTodo.Due != null)
                        {
                            DateTime dt = childTodo.Due.UTC;
                            dtLocal = dt.ToLocalTime();
                            if (dtLocal.Date < DateTime.Now.Date && childTodo.Status != TodoStatus.Completed && childTodo.Status != TodoStatus.Cancelled)
                            {
                                taskColor = Color.Red;
                            }
                        }

                        nodeTodo = new TaskTreeNodeTodo(treeView, taskNode, childTodo);

                        nodeTodo.NormalFont = taskFont;
                        nodeTodo.CompletedFont = taskFontBold;

                        nodeTodo.ForeColor = taskColor;
                        nodeTodo.BackColor = Color.White;
                        nodeTodo.EnableDrag = canDrag;

                        // The break is required: removing from childTodos while its
                        // foreach is still running would throw InvalidOperationException.
                        childTodos.Remove(childTodo);
                        attached = true;
                        break;
                    }
                }

                // No remaining child has a reachable parent, so the rest are left out of the tree.
                if (attached==false)
                {
                    return;
                }
            }// end of while(childTodos.Count>0)
        }

        private void AddOtherData(CalendarInfo info, TaskTreeNodeCalendar nodeCal)
        {
            bool canDrag = true;

            Color todoColor = ImageProcessing.TransformStringToColor(objSkin.ObjTodoForm.ObjEventList.Font.Color);

            Font titleFont = new Font(objSkin.ObjEventForm.ObjEventDay.Font.FontName,
                objSkin.ObjEventForm.ObjEventDay.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjEventForm.ObjEventDay.Font.Style);

            Font taskFont = new Font(objSkin.ObjTodoForm.ObjEventList.Font.FontName,
                objSkin.ObjTodoForm.ObjEventList.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjTodoForm.ObjEventList.Font.Style);

            Font taskFontBold = new Font(objSkin.ObjTodoForm.ObjEventList.Font.FontName,
                objSkin.ObjTodoForm.ObjEventList.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjTodoForm.ObjEventList.Font.Style | FontStyle.Strikeout);


            // The local icon is the default and "GooglePersonal" replaces it. If an image fails to
            // load, the error is ignored and the header is kept without it.
            try
            {
                Image localImage = ImageProcessing.LoadImage(objSetting.AppCalendarIcons + "local.png");
                nodeCal.Image = localImage;
                if (info.CalendarType == "GooglePersonal")
                {
                    Image googleImage = ImageProcessing.LoadImage(objSetting.AppCalendarIcons + "googlecal.png");
                    nodeCal.Image = googleImage;
                }
            }
            catch { }

            List<CalendarTodo> lstTodo = new List<CalendarTodo>();
            CalendarTodo todo;

            //get todos
            foreach (Todo objTodo in info.CalObject.GetTodos())
            {
                todo = new CalendarTodo(info, objTodo);
                lstTodo.Add(todo);
            }
            if (todoSort.SortStyles[0].SortType != SortType.None
                || todoSort.SortStyles[1].SortType != SortType.None
                || todoSort.SortStyles[2].SortType != SortType.None)
            {
                this.todoSort.Sort(ref lstTodo);
                canDrag = false;
            }

            TaskTreeNodeTodo nodeTodo;

            foreach (CalendarTodo cTodo in lstTodo)
            {
                if (objSetting.ObjTodoTask.ShowTaskDone == true || cTodo.ObjTodo.Status != TodoStatus.Completed)
                {
                    nodeTodo = new TaskTreeNodeTodo(treeView, nodeCal, cTodo.ObjTodo);

                    nodeTodo.NormalFont = taskFont;
                    nodeTodo.CompletedFont = taskFontBold;

                    nodeTodo.ForeColor = todoColor;
                    nodeTodo.BackColor = Color.White;
                    nodeTodo.EnableDrag = canDrag;
                    nodeTodo.CanHaveChildren = false;
                }
            }// end of foreach (CalendarTodo todo in lstTodo)
        }

        /// <summary>
        /// Returns the form height: title band, then the tree sized for MaxTask rows, raised to at
        /// least the background margins, plus bottom padding. Also sets the tree's location and
        /// width and the font fields.
        /// </summary>
        private int Heightcalculation()
        {
            int height = 0;
            int textStartX;
            // Centers the text column. For example, a background width of 200 and TextMaxWidth of
            // 180 give x = 10. If TextMaxWidth is not smaller than the width, x falls back to 1.
            textStartX = (objSkin.ObjTodoForm.ObjBackground.Width > objSkin.ObjTodoForm.ObjBackground.TextMaxWidth) ? (objSkin.ObjTodoForm.ObjBackground.Width - objSkin.ObjTodoForm.ObjBackground.TextMaxWidth) / 2 : 1;

            titleFont = new Font(objSkin.ObjTodoForm.ObjHeader.Font.FontName,
                objSkin.ObjTodoForm.ObjHeader.Font.Size / (float)1.2,
                (FontStyle)objSkin.ObjTodoForm.ObjHeader.Font.Style);


            taskFont = new Font(objSkin.ObjTodoForm.ObjEventList.Font.FontName, objSkin.ObjTodoForm.ObjEventList.Font.Size / (float)1.2, (FontStyle)objSkin.ObjTodoForm.ObjEventList.Font.Style);

            taskFontBold = new Font(objSkin.ObjTodoForm.ObjEventList.Font.FontName,
                objSkin.ObjTodoForm.ObjEventList.Font.Size / (float)1.2,FontStyle.Bold);

            int titleHeight;
            // Height of a sample string in the title font, used as the title line height.
            titleHeight = TextRenderer.MeasureText("22", titleFont).Height; 

            // Title band is 1.5 title lines plus the header's Y offset plus 3 px. For example, a
            // 14 px line and offset 5 give 21 + 5 + 3 = 29, where the tree starts.
            height += (titleHeight*3)/2 + objSkin.ObjTodoForm.ObjHeader.Offset.Y + 3;

            treeView.Location = new Point(textStartX, height);
            treeView.Width = objSkin.ObjTodoForm.ObjBackground.TextMaxWidth;
            // The tree sizes itself for MaxTask rows measured with the bold task font.
            treeView.AdjustHeight(objSetting.ObjTodoTask.MaxTask,taskFontBold);
            height += treeView.Height;
            

            // The height is never less than the top and bottom margins of the background together,
            // so the stretched background keeps its edges.
            if (height < (objSkin.ObjTodoForm.ObjBackground.MarginTop + objSkin.ObjTodoForm.ObjBackground.MarginBottom))
            {
                height = objSkin.ObjTodoForm.ObjBackground.MarginTop + objSkin.ObjTodoForm.ObjBackground.MarginBottom;
            }

            height += objSkin.ObjTodoForm.ObjBackground.BottomPadding;
            return height;
        }

        /// <summary>
        /// Renders the whole form: sets the height, builds a background of that size, draws the
        /// title bar and tree onto it and hands it to the layered window. Because the tree's
        /// redraw, scroll and select callbacks all land here, every visual change repaints
        /// everything.
        /// </summary>
        private void DisplayUpdate()
        {
            this.Height = this.Heightcalculation();
            Background bkground = objSkin.ObjTodoForm.ObjBackground;

            // The skin background is scaled to the form width and computed height using its four
            // margins.
            Bitmap bitmap = ImageProcessing.ImageZoom(objSetting.AppSkinPath + bkground.Bitmap, bkground.Width, this.Height, bkground.MarginLeft, bkground.MarginTop, bkground.MarginRight, bkground.MarginBottom);
            // If the scaled image came out taller than requested, the form grows to match it.
            this.Height = (bitmap.Height > this.Height) ? bitmap.Height : this.Height;
            this.Width = objSkin.ObjTodoForm.ObjBackground.Width;

            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            DrawTitleBar(graphics);
            // The pointer is converted to client coordinates so the tree can draw hover state for
            // the item under it.
            treeView.Display(graphics,this.PointToClient(Control.MousePosition));

            // The final bitmap goes to the layered window, along with the DisplayTodo setting.
            base.SetLayerForm(bitmap, this.Width, this.Height, this, objSetting.ObjGeneralSetting.DisplayTodo);

            bitmap.Dispose();
            graphics.Dispose();
        }

        /// <summary>
        /// Draws the header image or, with no image, the header text. Hover-only buttons follow.
        /// addIconRect is updated on every call so Form_MouseClick hit-tests against the current
        /// skin offset.
        /// </summary>
        private void DrawTitleBar(Graphics graphics)
        {
            Color titleTextColor = ImageProcessing.TransformStringToColor(objSkin.ObjTodoForm.ObjHeader.Font.Color);

            addIconRect = new Rectangle(objSkin.ObjTodoForm.ObjAddBtn.Offset, new Size(16, 16));

            // A non-blank header bitmap path is loaded as given, without AppSkinPath. A load or
            // draw failure is ignored, and the text header is not drawn in its place.
            if (objSkin.ObjTodoForm.ObjHeader.Bitmap.Trim().Length > 0)
            {
                Image headerImage = null;
                try
                {
                    headerImage = ImageProcessing.LoadImage(objSkin.ObjTodoForm.ObjHeader.Bitmap.Trim());
                    graphics.DrawImage(headerImage, objSkin.ObjTodoForm.ObjHeader.Offset);
                }
                catch
                {
                }
                finally
                {
                    if (headerImage != null)
                    {
                        headerImage.Dispose();
                    }
                }
            }
            else
            {
                //draw title text
                graphics.DrawString(objSkin.ObjTodoForm.ObjHeader.Text, titleFont, new SolidBrush(titleTextColor), objSkin.ObjTodoForm.ObjHeader.Offset);
            }


            Color taskTextColor = ImageProcessing.TransformStringToColor(objSkin.ObjTodoForm.ObjEventList.Font.Color);

            // The add and menu buttons are drawn only while the mouse is over the form. If the add
            // image fails, the error is ignored and the menu button is still drawn.
            if (isMouseIn)
            {
                Image addImage = null;
                try
                {
                    if (objSkin.ObjTodoForm.ObjAddBtn.Img != null)
                    {
                        addImage = ImageProcessing.LoadImage(objSetting.AppSkinPath + objSkin.ObjTodoForm.ObjAddBtn.Img);

                        graphics.DrawImage(addImage, addIconRect);

                        addImage.Dispose();
                    }
                }
                catch
                {
                }
                this.DrawMenuButton(graphics, objSkin.ObjTodoForm);
            }
        }

        #endregion

        #region Interface events handler

        #region TreeView events handler
        private void TreeView_Click(MouseEventArgs e, TaskTreeNode node)
        {
            TaskTreeNode mouseEnterNode = treeView.MouseEnterNode;

            if (mouseEnterNode != null && mouseEnterNode.Root == node.Root)
            {
                if (mouseEnterNode == node.Root)
                {
                    selectedTodo = null;
                    this.selectedInfo = (CalendarInfo)node.Root.Attached;
                }
                else
                {
                    Todo objTodoTmp = (Todo)mouseEnterNode.Attached;
                    CalendarInfo infoTmp = (CalendarInfo)mouseEnterNode.Root.Attached;

                    if (objTodoTmp != null && infoTmp != null)
                    {
                        selectedTodo = new CalendarTodo(infoTmp,objTodoTmp);
                    }
                    selectedInfo = infoTmp;
                }
            }

        }

        private void TreeView_DoubleClick(MouseEventArgs e, TaskTreeNode node)
        {
            if (e.Button == MouseButtons.Left)
            {
                Todo objTodo = (Todo)node.Attached;
                CalendarInfo info = (CalendarInfo)node.Root.Attached;

                if (objTodo != null && info != null)
                {
                    CalendarTodo clTodo = new CalendarTodo(info, objTodo);
                    FormTodoEdit objEvent = new FormTodoEdit(clTodo,false);
                    objEvent.Show();
                }

            }
        }

        private void TreeView_MouseEnter(MouseEventArgs e, TaskTreeNode node)
        {
            toolTip.RemoveAll();
        
            if (node != null)
            {
                if (node.Root != node)
                {
                    Todo todo = (Todo)node.Attached;
                    CalendarInfo info = (CalendarInfo)node.Root.Attached;

                    if (todo != null && info != null)
                    {
                        SetToolTip(new CalendarTodo(info,todo));
                    }
                }
                else
                {
                    CalendarInfo info = (CalendarInfo)node.Root.Attached;
                    SetToolTip(info);
                }               
            }
        }

        /// <summary>
        /// Writes a tree drag back into the calendar. It updates GTASK-PARENTID when the parent
        /// changed, then computes a target index in the calendar's Children list and a newIndex
        /// flag. For "GooglePersonal" and "Local" calendars it also recomputes GTODO-POSITION. It
        /// increments GTASK-POSITION, calls SetPosition and refreshes.
        /// </summary>
        private void TreeView_DragMove(TaskTreeNode node, TaskTreeNode parent, TaskTreeNode oldParent)
        {
            CalendarInfo info = (CalendarInfo)node.Root.Attached;
            Todo todo = (Todo)node.Attached;

            int position, newIndex, index;
            position = 0;
            newIndex = 0;
            index = 0;

            TaskTreeNode oldPrevNode, oldNextNode;
            // The node's siblings as the tree reports them at callback time; they choose the
            // reference item for the new position.
            oldPrevNode = node.PrevNode;
            oldNextNode = node.NextNode;

            Todo prevTodo = null, nextTodo = null;
            if (oldPrevNode != null)
            {
                prevTodo = (Todo)oldPrevNode.Attached;
            }

            if (oldNextNode != null)
            {
                nextTodo = (Todo)oldNextNode.Attached;
            }

            // On a parent change the link is rewritten: blank when dropped at top level, otherwise
            // the new parent's GTASK-TASKID, or its UID when it has none. This is the same id that
            // SearchParentNode matches.
            if (parent != oldParent)
            {
                if (parent == node.Root)
                {
                    if(todo.Properties.ContainsKey("GTASK-PARENTID"))
                    {
                        todo.Properties["GTASK-PARENTID"].Value = "";
                    }
                    else
                    {
                        todo.AddProperty("GTASK-PARENTID", "");
                    }
                }
                else
                {
                    Todo objTodo = (Todo)parent.Attached;
                    String objTodoID = "";

                    if (objTodo.Properties.ContainsKey("GTASK-TASKID"))
                    {
                        objTodoID = objTodo.Properties["GTASK-TASKID"].Value;
                    }
                    else
                    {
                        objTodoID = objTodo.UID.Value;
                    }

                    if (todo.Properties.ContainsKey("GTASK-PARENTID"))
                    {
                        todo.Properties["GTASK-PARENTID"].Value = objTodoID;
                    }
                    else
                    {
                        todo.AddProperty("GTASK-PARENTID", objTodoID);
                    }
                }
            }

            // No previous sibling means the node is the first child of its new parent.
            if (oldPrevNode == null)
            {
                if (parent == node.Root)
                {
                    position = 0;
                    newIndex = 1;

                    //set position for Google to 0 position for other calendar
                    if (info.CalendarType == "GooglePersonal" || info.CalendarType == "Local")
                    {
                        // First at top level: the order key is set to 1000 below the next
                        // sibling's. For example, a next sibling at 5000 gives 4000.
                        long p = long.Parse(nextTodo.Properties["GTODO-POSITION"].Value) - 1000;
                        todo.Properties["GTODO-POSITION"].Value = p.ToString();
                    }
                }
                else
                {
                    Todo todoTmp = (Todo)parent.Attached;

                    List<iCalObject> todoChildren = info.CalObject.Children;
                    foreach (iCalObject objTodo in todoChildren)
                    {
                        if (objTodo.Name == "VTODO")
                        {
                            Todo childTodo = (Todo)objTodo;

                            // index of the reference item (todoTmp)
                            if (childTodo.UID.Value == todoTmp.UID.Value)
                            {
                                index = todoChildren.IndexOf(childTodo);
                            }

                            // index of the dragged item
                            if (childTodo.UID.Value == todo.UID.Value)
                            {
                                position = todoChildren.IndexOf(childTodo);
                            }

                        }
                    }// end of foreach (iCalObject obj in info.CalObject.Children)

                    if (index < position)
                    {
                        position = index + 1;
                        newIndex = 1;
                    }
                    else
                    {
                        position = index - node.GetNodeCount(true);
                        newIndex = 0;
                    }
                }
                // end of if (prevTodo == null)
            }
            else
            {
                // Same scan, but the reference is the previous sibling, and the target lies past
                // that sibling's subtree.
                Todo todoTmp = (Todo)oldPrevNode.Attached;

                List<iCalObject> todoChildren = info.CalObject.Children;
                foreach (iCalObject objTodo in todoChildren)
                {
                    if (objTodo.Name == "VTODO")
                    {
                        Todo childTodo = (Todo)objTodo;

                        // index of the reference item (todoTmp)
                        if (childTodo.UID.Value == todoTmp.UID.Value)
                        {
                            index = todoChildren.IndexOf(childTodo);
                        }

                        // index of the dragged item
                        if (childTodo.UID.Value == todo.UID.Value)
                        {
                            position = todoChildren.IndexOf(childTodo);
                        }

                    }
                }// end of foreach (iCalObject obj in info.CalObject.Children)

                if (index < position)
                {
                    position = index + oldPrevNode.GetNodeCount(true);
                    position++;
                    newIndex = 1;
                }
                else
                {
                    position = index + oldPrevNode.GetNodeCount(true);
                    newIndex = 0;
                }

                //set position for Google to 0 position for other calendar
                if (info.CalendarType == "GooglePersonal" || info.CalendarType == "Local")
                {
                    // The new order key falls between the neighbours' keys using integer division.
                    // For example, 3000 and 4000 give 3500. With no next sibling it is previous +
                    // 1000, so 3000 gives 4000.
                    long p = long.Parse(prevTodo.Properties["GTODO-POSITION"].Value);

                    if (nextTodo == null)
                    {
                        todo.Properties["GTODO-POSITION"].Value = (p + 1000).ToString();
                    }
                    else
                    {
                        long p2 = long.Parse(nextTodo.Properties["GTODO-POSITION"].Value);
                        todo.Properties["GTODO-POSITION"].Value = ((p + p2) / 2).ToString();
                    }
                }
                // end of else
            }

            //modify position for GTask
            if (todo.Properties["GTASK-POSITION"] != null)
            {
                // GTASK-POSITION is read as an unsigned number and raised by one.
                ulong tmpPosition = ulong.Parse(todo.Properties["GTASK-POSITION"].Value);
                todo.Properties["GTASK-POSITION"].Value = (++tmpPosition).ToString();
            }

            info.CalObject.SetPosition(todo, position, newIndex);

            FormParent.RefreshMooCalendar();

        }

        private void TreeView_CheckBoxEvent(TaskTreeNode node, List<TaskTreeNode> children)
        {
            CalendarInfo info = (CalendarInfo)node.Root.Attached;
            Todo todo = (Todo)node.Attached;

            if (todo.Status == TodoStatus.Completed)
            {
                todo.Status = TodoStatus.NeedsAction;
                todo.Percent_Complete = 0;
                todo.Completed = null;

            }
            else
            {
                todo.Status = TodoStatus.Completed;
                todo.Percent_Complete = 100;

                // A missing timestamp object is created, and the current time is stored in UTC or
                // local time to match that object's IsUniversalTime flag.
                if (todo.Completed == null)
                    todo.Completed = new iCalDateTime();
                if (todo.Completed.IsUniversalTime)
                    todo.Completed.Value = DateTime.UtcNow;
                else todo.Completed.Value = DateTime.Now;

            }

            if (todo.Last_Modified == null)
                todo.Last_Modified = new iCalDateTime();
            if (todo.Last_Modified.IsUniversalTime)
                todo.Last_Modified.Value = DateTime.UtcNow;
            else todo.Last_Modified.Value = DateTime.Now;

            info.CalObject.SaveTodo(todo,false);

            if (!FormParent.objSetting.ObjTodoTask.ShowTaskDone && todo.Status == TodoStatus.Completed)
            {
                FormParent.ShouldRefresh(RefreshType.MonthEvents | RefreshType.Task);
                FormParent.RefreshMooCalendar();
            }
        }

        /// <summary>
        /// Only a calendar header's add button opens the editor, preset to that calendar at insert
        /// index 0.
        /// </summary>
        private void TreeView_AddButtonEvent(TaskTreeNode node)
        {
            if (node == node.Root)
            {
                CalendarInfo info;
                
                info = (CalendarInfo)node.Attached;
                if (info != null)
                {
                    FormTodoEdit edit = new FormTodoEdit(info, false, 0);
                    edit.Show();
                }               
            }
        }
        #endregion

        #region Interface event handler
        /// <summary>
        /// Disables the selection-dependent items, shows the menu at the click point, then rebuilds
        /// "Copy to" and enables items by selection. New, Sort, Setting, Skin and Close are never
        /// disabled here.
        /// </summary>
        private void PrepareRightContextMenu(MouseEventArgs e)
        {
            List<CalendarInfo> lstCal = FormParent.objCalManager.GetAllCalendars();
            

            this.toolStripMenuItemDelete.Enabled = false;
            this.toolStripMenuItemOpen.Enabled = false;
            this.toolStripMenuItemCopyTo.Enabled = false;
            this.toolStripMenuItemDeleteDone.Enabled = false;
            this.toolStripMenuItemIndent.Enabled = false;
            this.toolStripMenuItemUnindent.Enabled = false;

            this.rightContextMenuStrip1.Show(this, e.Location);
            
            // One entry per calendar in GetAllCalendars order; CopyItem_Click maps a clicked entry
            // back by that index.
            this.toolStripMenuItemCopyTo.DropDownItems.Clear();
            ToolStripMenuItem calMenuItem;
            foreach (CalendarInfo info in lstCal)
            {
                calMenuItem = new ToolStripMenuItem();
                if (this.selectedTodo != null && this.selectedTodo.ObjCalendarInfo.LocalPath == info.LocalPath)
                {
                    calMenuItem.Enabled = false;
                    calMenuItem.Font = new Font(calMenuItem.Font, FontStyle.Bold);
                }
                // Read-only calendars get a read-only suffix and stay disabled, so copying is
                // offered only into writable calendars.
                if (!info.IsReadOnly)
                {
                    calMenuItem.Text = info.Name;
                    calMenuItem.Click += new EventHandler(CopyItem_Click);
                }
                else
                {
                    calMenuItem.Text = info.Name + Languages.FmtResString("StringReadOnly");
                    calMenuItem.Enabled = false;
                }
                this.toolStripMenuItemCopyTo.DropDownItems.Add(calMenuItem);
            }

            if (this.selectedTodo != null)
            {
                if (!this.selectedTodo.ObjCalendarInfo.IsReadOnly)
                {
                    toolStripMenuItemDelete.Enabled = true;
                }
                toolStripMenuItemCopyTo.Enabled = true;
                toolStripMenuItemOpen.Enabled = true;

                if (!this.selectedTodo.ObjCalendarInfo.IsReadOnly)
                {
                    if (this.selectedTodo.ObjCalendarInfo.CalendarType == "GoogleTask")
                    {
                        if (treeView.SelectedNode!=null && treeView.SelectedNode!=treeView.SelectedNode.Root)
                        {
                            if (treeView.SelectedNode.Deep > 0)
                            {
                                toolStripMenuItemUnindent.Enabled = true;
                            }

                            if (treeView.SelectedNode.PrevNode != null)
                            {
                                toolStripMenuItemIndent.Enabled = true;
                            }
                        }
                    }
                }
            }

            // Deleting completed items acts on the selected calendar and needs it to be writable.
            if (this.selectedInfo != null)
            {
                if (!this.selectedInfo.IsReadOnly)
                {
                    toolStripMenuItemDeleteDone.Enabled = true;                   
                }
            }

        }

        private void CopyItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmItem = (ToolStripMenuItem)sender;
            int index = this.toolStripMenuItemCopyTo.DropDownItems.IndexOf(tsmItem);

            // The list is fetched again here, so the index lines up only if the calendars have the
            // same order and count as when the menu was built.
            List<CalendarInfo> lstCal = FormParent.objCalManager.GetAllCalendars();

            Todo newTodo = (Todo)lstCal[index].CalObject.Copy(this.selectedTodo.ObjTodo);
            
            newTodo.UID = Todo.NewUID();
            if (newTodo.Properties.ContainsKey("UrlJordan"))
            {
                newTodo.Properties.Remove("UrlJordan");
            }
            if (newTodo.Properties.ContainsKey("GTASK-PARENTID"))
            {
                newTodo.Properties.Remove("GTASK-PARENTID");
            }
            if (newTodo.Properties.ContainsKey("GTASK-POSITION"))
            {
                newTodo.Properties.Remove("GTASK-POSITION");
            }
            if (newTodo.Properties.ContainsKey("GTASK-SELFLINK"))
            {
                newTodo.Properties.Remove("GTASK-SELFLINK");
            }
            if (newTodo.Properties.ContainsKey("GTASK-TASKID"))
            {
                newTodo.Properties.Remove("GTASK-TASKID");
            }

            CalendarTodo clTodo = new CalendarTodo(lstCal[index],newTodo);

            try
            {
                // If saving fails, the error is logged and shown, and the method returns without a
                // refresh.
                lstCal[index].CalObject.SaveTodo(newTodo,false);
            }
            catch (Exception exp)
            {
                SysLog.AddLog("Copy Todo: " +exp.Message);
                MessageBox.Show(exp.Message, Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            // A successful copy refreshes every event view as well as the task list.
            FormParent.ShouldRefresh(RefreshType.TodayEvents | RefreshType.TomorrowEvents | RefreshType.MonthEvents | RefreshType.WeekEvents | RefreshType.Task);
            FormParent.RefreshMooCalendar();
        }
        #endregion

        #region Right menu event handler

        private void toolStripMenuItemNewTodo_Click(object sender, EventArgs e)
        {
            List<CalendarInfo> lstCal = FormParent.objCalManager.GetTodoCalendars();

            if (lstCal.Count > 0)
            {
                int insertIndex = 0;
                if (this.selectedTodo != null)
                {
                    insertIndex = this.selectedTodo.ObjCalendarInfo.CalObject.Children.IndexOf(this.selectedTodo.ObjTodo) + 1;
                }
                FormTodoEdit objEvent = new FormTodoEdit(this.selectedInfo, false, insertIndex);
                objEvent.Show();
            }
            else
            {
                MessageBox.Show(Languages.FmtResString("formTodoMessageText1"), Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        private void toolStripMenuItemOpen_Click(object sender, EventArgs e)
        {
            if (this.selectedTodo != null)
            {
                FormTodoEdit objEvent = new FormTodoEdit(this.selectedTodo,false);
                objEvent.Show();
            }
        }

        /// <summary>
        /// Deleting is refused for read-only calendars, and a refresh follows only when DeleteTodo
        /// returns true.
        /// </summary>
        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {           
            if (this.selectedTodo != null)
            {
                if (this.selectedTodo.ObjCalendarInfo.IsReadOnly)
                {
                    return;
                }

                if (this.selectedTodo.ObjCalendarInfo.CalObject.DeleteTodo(this.selectedTodo.ObjTodo))
                {
                    FormParent.ShouldRefresh(RefreshType.MonthEvents | RefreshType.Task);
                    FormParent.RefreshMooCalendar();
                }
            }
        }

        private void toolStripMenuItemSort_Click(object sender, EventArgs e)
        {
            FormSortTodo sortEvent = new FormSortTodo(this.todoSort);
            sortEvent.ShowDialog();

            if (sortEvent.DialogResult == DialogResult.OK)
            {
                FormParent.ShouldRefresh(RefreshType.Task);
                FormParent.RefreshMooCalendar();
            }
        }

        /// <summary>
        /// A single settings window is kept in a static field; a second request brings the existing
        /// one forward.
        /// </summary>
        private void toolStripMenuItemSetting_Click(object sender, EventArgs e)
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
        /// Same single-instance handling for the skin editor, opened with argument 2.
        /// </summary>
        private void toolStripMenuItemEditSkin_Click(object sender, EventArgs e)
        {
            if (FormSkinEdit.staticForm == null)
            {
                FormSkinEdit.staticForm = new FormSkinEdit(2);
                FormSkinEdit.staticForm.Show();
            }
            else
            {
                FormSkinEdit.staticForm.Activate();
            }
        }

        /// <summary>
        /// Same hide path as the title-bar close icon.
        /// </summary>
        private void toolStripMenuItemClose_Click(object sender, EventArgs e)
        {
            FormParent.objSetting.StoreDisplay("DisplayTask", false);
            this.NeedRefresh();
        }

        private void toolStripMenuItemDeleteDone_Click(object sender, EventArgs e)
        {
            if (this.selectedInfo!=null)
            {
                if (this.selectedInfo.IsReadOnly)
                {
                    return;
                }

                if (this.selectedInfo.CalObject.DelCalendarCompletedTodos())
                {
                    FormParent.ShouldRefresh(RefreshType.MonthEvents | RefreshType.Task);
                    FormParent.RefreshMooCalendar();
                }
            }
        }

        /// <summary>
        /// Indent and unindent are done by the tree; the menu only gates when they are offered.
        /// </summary>
        private void toolStripMenuItemIndent_Click(object sender, EventArgs e)
        {
            treeView.Indent();
        }

        private void toolStripMenuItemUnindent_Click(object sender, EventArgs e)
        {
            treeView.Unindent();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Shows the calendar type after a 1500 ms delay for "GooglePersonal", "GoogleTask" and
        /// "Local"; any other type or a null calendar gets no tooltip.
        /// </summary>
        private void SetToolTip(CalendarInfo info)
        {
            if (info == null)
            {
                return;
            }

            string tmpStr = null;
            switch (info.CalendarType)
            {
                case "GooglePersonal":
                    tmpStr = Languages.FmtResString("GoogleCalendarType") + "\n";
                    break;
                case "GoogleTask":
                    tmpStr = Languages.FmtResString("GoogleTaskType") + "\n";
                    break;
                case "Local":
                    tmpStr = Languages.FmtResString("LocalCalendarType") + "\n";
                    break;
            }
            
            if(tmpStr != null)
            {
                toolTip.AutomaticDelay = 1500;
                // The trailing newline is trimmed so the tooltip has no empty last line.
                toolTip.SetToolTip(this, tmpStr.TrimEnd('\n'));
            }
        }

        private void SetToolTip(CalendarTodo calendarTodo)
        {
            String tmpStr = null;
            Todo objTodo;

            iCalendar iCal;
            iCal = new iCalendar();

            try
            {
                objTodo = ((Todo)calendarTodo.ObjTodo.Copy(iCal));

                tmpStr = Languages.FmtResString("StringSummary") + objTodo.Summary.Value.Trim() + "\n";
                tmpStr += Languages.FmtResString("StringCalendar") + calendarTodo.ObjCalendarInfo.Name + "\n";

                if (objTodo.Due != null)
                {
                    DateTime dt = objTodo.Due.UTC;
                    // Due is shown as a local short date, converted from its UTC value.
                    tmpStr += Languages.FmtResString("StringDuedate") + dt.ToLocalTime().ToShortDateString() + "\n";
                }
                else
                {
                    tmpStr += Languages.FmtResString("StringDuedate") + Languages.FmtResString("ListItemNone") + "\n";
                }

                if (objTodo.Priority != null)
                {
                    // Priority 1, 5 and 9 show as high, normal and low; every other value, 2 to 4
                    // and 6 to 8 included, shows as none.
                    switch (objTodo.Priority.Value)
                    {
                        case 1:
                            tmpStr += Languages.FmtResString("StringPriority") + Languages.FmtResString("StringHigh") + "\n";
                            break;
                        case 5:
                            tmpStr += Languages.FmtResString("StringPriority") + Languages.FmtResString("StringNormal") + "\n";
                            break;
                        case 9:
                            tmpStr += Languages.FmtResString("StringPriority") + Languages.FmtResString("StringLow") + "\n";
                            break;
                        default:
                            tmpStr += Languages.FmtResString("StringPriority") + Languages.FmtResString("ListItemNone") + "\n";
                            break;
                    }
                }
                else
                {
                    tmpStr += Languages.FmtResString("StringPriority") + Languages.FmtResString("ListItemNone") + "\n";
                }

                switch (objTodo.Status)
                {
                    case TodoStatus.NeedsAction:
                        tmpStr += Languages.FmtResString("StringStatus") + Languages.FmtResString("StringNeedsAction") + "\n";
                        break;
                    case TodoStatus.InProcess:
                        tmpStr += Languages.FmtResString("StringStatus") + Languages.FmtResString("StringInProcess") + "\n";
                        break;
                    case TodoStatus.Completed:
                        tmpStr += Languages.FmtResString("StringStatus") + Languages.FmtResString("StringCompleted") + "\n";
                        break;
                    case TodoStatus.Cancelled:
                        tmpStr += Languages.FmtResString("StringStatus") + Languages.FmtResString("StringCancelled") + "\n";
                        break;
                    default:
                        tmpStr += Languages.FmtResString("StringStatus") + Languages.FmtResString("ListItemNone") + "\n";
                        break;
                }


                if (objTodo.Categories != null)
                {
                    if (objTodo.Categories.Length > 0)
                    {
                        // Only the first value of the last category is shown, and one particular
                        // schema URI value is shown as none. No line is added when Categories is
                        // null or empty.
                        if (objTodo.Categories[objTodo.Categories.Length - 1].Values.Count > 0)
                        {
                            if (objTodo.Categories[objTodo.Categories.Length - 1].Values[0].Value == @"http://schemas.google.com/g/2005#event")
                            {
                                tmpStr += Languages.FmtResString("StringCategory") + Languages.FmtResString("ListItemNone") + "\n";
                            }
                            else
                            {
                                tmpStr += Languages.FmtResString("StringCategory") + objTodo.Categories[objTodo.Categories.Length - 1].Values[0].Value + "\n";
                            }   
                        }
                        else
                        {
                            tmpStr += Languages.FmtResString("StringCategory") + Languages.FmtResString("ListItemNone") + "\n";
                        }
                        
                    }
                }

                if (objTodo.Description != null)
                {
                    // "#8$" sequences in the description are turned into line breaks before it is
                    // trimmed.
                    tmpStr += Languages.FmtResString("StringDescription") + "\n" + objTodo.Description.Value.Replace("#8$", "\n").Trim() + "\n";
                }
                else
                {
                    tmpStr += Languages.FmtResString("StringDescription") + Languages.FmtResString("ListItemNone") + "\n";
                }

                toolTip.AutomaticDelay = 1500;
                toolTip.SetToolTip(this, tmpStr.TrimEnd('\n'));
            }
            catch
            {
            }
        }
        #endregion

        #endregion

    }
}
