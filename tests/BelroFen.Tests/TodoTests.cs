/*
 * Drives the to-do panel FormTodo the way a user would and checks the result in the .ics files it
 * writes. Each test writes scratch calendars with Calendar, which registers them with
 * CalendarManager, then calls Refresh, after which the panel's private TaskTreeView is expected to
 * hold one header node per calendar with its tasks beneath. Input goes straight into the panel's
 * protected mouse handlers by reflection, at form points that ToForm works out from a node's
 * rectangles after scrolling the node into view; menu items and the tree are read from private
 * fields. One static panel serves every test: the constructor saves and clears ShowTaskDone, and
 * Dispose restores it, closes edit forms and removes the test's calendars.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelroFen.GUI;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// The to-do panel's jobs, driven through FormTodo's own mouse handlers, its tree and its
    /// menu, checked in the calendars' .ics files.
    /// </summary>
    public class TodoTests : IDisposable
    {
        /// <summary>
        /// Static so that all tests share one panel; xUnit builds a new instance for every test, so
        /// the constructor creates the panel only the first time.
        /// </summary>
        private static FormTodo panel;
        /// <summary>
        /// The calendars this test added, taken out of the manager again in Dispose.
        /// </summary>
        private readonly List<CalendarInfo> calendars = new List<CalendarInfo>();
        /// <summary>
        /// ShowTaskDone as it was before the test, put back in Dispose.
        /// </summary>
        private readonly bool showTaskDone;

        public TodoTests()
        {
            if (panel == null)
            {
                // not shown: its Load places it beside the calendar panel, which tests do not make
                panel = new FormTodo(null);
            }
            showTaskDone = Setting.Instance().ObjTodoTask.ShowTaskDone;
            // Every test starts with done tasks hidden; tests that need them set this to true and
            // refresh.
            Setting.Instance().ObjTodoTask.ShowTaskDone = false;
        }

        public void Dispose()
        {
            Setting.Instance().ObjTodoTask.ShowTaskDone = showTaskDone;
            // ToList copies the list first, because closing a form changes Application.OpenForms
            // while it is being enumerated.
            foreach (Form form in Application.OpenForms.OfType<FormTodoEdit>().ToList())
            {
                form.Close();
            }
            foreach (CalendarInfo info in calendars)
            {
                CalendarManager.Instance().RemoveCalendarInfo(info);
            }
            // Rebuilds the tree without the removed calendars so that the next test finds no stale
            // headers.
            Refresh();
        }

        #region Jobs

        [Fact]
        public void ShowsTodosGroupedByCalendarWithDoneHiddenOrShown()
        {
            // The third Vtodo argument is raw lines placed in the VTODO, here a COMPLETED status.
            CalendarInfo first = Calendar("Local", Vtodo("a1", "open", ""), Vtodo("a2", "done", "STATUS:COMPLETED\r\n"));
            CalendarInfo second = Calendar("Local", Vtodo("a3", "other", ""));
            Refresh();

            // With ShowTaskDone false, only the open task sits under the first header, and the
            // header's text is the calendar's Name.
            Assert.Equal(new[] { "open" }, Texts(Header(first)));
            Assert.Equal(new[] { "other" }, Texts(Header(second)));
            Assert.Equal(first.Name, Header(first).Text);

            Setting.Instance().ObjTodoTask.ShowTaskDone = true;
            Refresh();
            // Once done tasks are shown, they appear in file order, open before done.
            Assert.Equal(new[] { "open", "done" }, Texts(Header(first)));
        }

        [Fact]
        public void NestsGoogleTasksByParentWithOverdueMarked()
        {
            // GoogleTask calendars nest by GTASK-PARENTID: child names g-p, the task id Gtask gave
            // parent, and grandchild names g-c. The parent's DUE is past, so it is expected in
            // red; the child has no DUE and is not.
            CalendarInfo info = Calendar("GoogleTask",
                Gtask("p", "parent", "", 1, "DUE:20200101T000000Z\r\n"),
                Gtask("c", "child", "g-p", 2),
                Gtask("g", "grandchild", "g-c", 3));
            Refresh();

            TaskTreeNode parent = Node(info, "parent");
            Assert.Equal(new[] { "parent" }, Texts(Header(info)));
            Assert.Equal(new[] { "child" }, Texts(parent));
            Assert.Equal(new[] { "grandchild" }, Texts(parent[0]));
            // The grandchild, two levels under a top-level task, has Deep 2.
            Assert.Equal(2, Node(info, "grandchild").Deep);
            Assert.Equal(Color.Red, parent.ForeColor);
            Assert.NotEqual(Color.Red, Node(info, "child").ForeColor);
        }

        [Fact]
        public void AddsTodoFromCalendarAddButton()
        {
            CalendarInfo info = Calendar("Local", Vtodo("b1", "first", ""));
            Refresh();

            TaskTreeNodeCalendar header = (TaskTreeNodeCalendar)Header(info);
            // BtnRect is the header's add button in content coordinates; its horizontal middle at
            // mid-row height opens a FormTodoEdit, taken as the last open form.
            Rectangle btn = header.BtnRect;
            Click(MouseButtons.Left, ToForm(header, btn.X + btn.Width / 2));

            FormTodoEdit edit = Application.OpenForms.OfType<FormTodoEdit>().Last();
            Ctl<TextBox>(edit, "txtBoxSummary").Text = "added";
            // Index 1 is expected to be written as PRIORITY:1.
            Ctl<ComboBox>(edit, "cboBoxPriority").SelectedIndex = 1;
            Ctl<Button>(edit, "btnOk").PerformClick();

            string ics = File.ReadAllText(info.LocalPath);
            Assert.Contains("SUMMARY:added", ics);
            Assert.Contains("PRIORITY:1", ics);
            // A new task is expected to get a GTODO-POSITION and to be listed before the existing
            // task.
            Assert.Contains("GTODO-POSITION", ics);
            Assert.Equal(new[] { "added", "first" }, Texts(Header(info)));
        }

        [Fact]
        public void OpensAndEditsTodoByDoubleClick()
        {
            CalendarInfo info = Calendar("Local", Vtodo("c1", "to edit", ""));
            Refresh();

            TaskTreeNode node = Node(info, "to edit");
            // TextRect.X + 4 lands just inside the task's text, and a double-click with a count of
            // two opens its editor.
            Point p = ToForm(node, node.TextRect.X + 4);
            Mouse("OnMouseDoubleClick", MouseButtons.Left, p, 2);

            FormTodoEdit edit = Application.OpenForms.OfType<FormTodoEdit>().Last();
            Assert.Equal("to edit", Ctl<TextBox>(edit, "txtBoxSummary").Text);
            Ctl<TextBox>(edit, "txtBoxSummary").Text = "edited";
            DateTimePicker due = Ctl<DateTimePicker>(edit, "dtPickerDue");
            due.Value = new DateTime(2030, 5, 6);
            // Checked marks the date as set; without it the value would not count.
            due.Checked = true;
            Ctl<ComboBox>(edit, "cboBoxPriority").SelectedIndex = 3;
            Ctl<ComboBox>(edit, "cboBoxStatus").SelectedIndex = 1;
            Ctl<NumericUpDown>(edit, "numUpDownPercent").Value = 40;
            Ctl<TextBox>(edit, "txtBoxDescription").Text = "line one\r\nline two";
            DateTimePicker alarm = Ctl<DateTimePicker>(edit, "dtPickerAlarm");
            alarm.Value = new DateTime(2030, 5, 5, 9, 30, 0);
            alarm.Checked = true;
            Ctl<Button>(edit, "btnOk").PerformClick();

            string ics = File.ReadAllText(info.LocalPath);
            Assert.Contains("SUMMARY:edited", ics);
            // Dates are expected in UTC with a Z suffix, so the expectation converts the local
            // date with ToUniversalTime and formats it yyyyMMddTHHmmss.
            Assert.Contains("DUE:" + new DateTime(2030, 5, 6).ToUniversalTime().ToString("yyyyMMdd'T'HHmmss") + "Z", ics);
            // Priority index 3 is expected to map to PRIORITY:9, and status index 1 to IN-PROCESS.
            Assert.Contains("PRIORITY:9", ics);
            Assert.Contains("STATUS:IN-PROCESS", ics);
            Assert.Contains("PERCENT-COMPLETE:40", ics);
            // The CRLF in the description is expected to be written as an escaped \n, as iCalendar
            // text escaping requires.
            Assert.Contains("DESCRIPTION:line one\\nline two", ics);
            // The alarm becomes an absolute TRIGGER, VALUE=DATE-TIME in UTC, not an offset.
            Assert.Contains("TRIGGER;VALUE=DATE-TIME:" + new DateTime(2030, 5, 5, 9, 30, 0).ToUniversalTime().ToString("yyyyMMdd'T'HHmmss") + "Z", ics);
            Assert.Equal(new[] { "edited" }, Texts(Header(info)));
        }

        [Fact]
        public void RemindsOfTodoAtItsAlarmMinute()
        {
            CalendarInfo info = Calendar("Local", Vtodo("r1", "remind me", ""));
            Refresh();
            // The alarm is set to the current minute, so after second 50 the test waits 11 s into
            // the next minute; at second 55, for example, it resumes near second 6, which leaves
            // room for the edit and the tick to fall in one minute.
            if (DateTime.Now.Second > 50)
            {
                System.Threading.Thread.Sleep(11000);
            }

            TaskTreeNode node = Node(info, "remind me");
            Mouse("OnMouseDoubleClick", MouseButtons.Left, ToForm(node, node.TextRect.X + 4), 2);
            FormTodoEdit edit = Application.OpenForms.OfType<FormTodoEdit>().Last();
            DateTimePicker alarm = Ctl<DateTimePicker>(edit, "dtPickerAlarm");
            alarm.Value = DateTime.Now;
            alarm.Checked = true;
            Ctl<Button>(edit, "btnOk").PerformClick();

            // notifiers is private and is read by reflection so that shown reminders can be
            // counted before and after.
            var notifiers = (BelroFen.GUI.TaskbarNotifier.Notifiers)typeof(FormTodo).GetField("notifiers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            int shown = notifiers.Count;
            // Calls the alarm timer's tick handler directly rather than waiting for the timer; one
            // reminder is expected to be added.
            typeof(FormTodo).GetMethod("timerAlarm_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { null, EventArgs.Empty });
            Assert.Equal(shown + 1, notifiers.Count);
        }

        [Fact]
        public void TicksTodoDoneAndUndone()
        {
            CalendarInfo info = Calendar("Local", Vtodo("d1", "tick me", ""));
            Refresh();

            TaskTreeNode node = Node(info, "tick me");
            // The middle of ImageRect is the check box, and clicking it toggles the task done.
            Click(MouseButtons.Left, ToForm(node, node.ImageRect.X + node.ImageRect.Width / 2));
            string ics = File.ReadAllText(info.LocalPath);
            Assert.Contains("STATUS:COMPLETED", ics);
            Assert.Contains("PERCENT-COMPLETE:100", ics);
            // With done tasks hidden, the ticked task leaves the tree.
            Assert.Empty(Texts(Header(info)));

            // Done tasks are shown again so that the ticked node can be found and unticked;
            // unticking is expected to set NEEDS-ACTION and to drop the COMPLETED time.
            Setting.Instance().ObjTodoTask.ShowTaskDone = true;
            Refresh();
            node = Node(info, "tick me");
            Click(MouseButtons.Left, ToForm(node, node.ImageRect.X + node.ImageRect.Width / 2));
            ics = File.ReadAllText(info.LocalPath);
            Assert.Contains("STATUS:NEEDS-ACTION", ics);
            Assert.DoesNotContain("COMPLETED:", ics);
        }

        [Fact]
        public void CopiesTodoToAnotherCalendar()
        {
            CalendarInfo from = Calendar("Local", Vtodo("e1", "copy me", "PRIORITY:5\r\n"));
            CalendarInfo to = Calendar("Local");
            Refresh();

            // The right-click opens the panel's context menu for this task; Copy To lists
            // calendars by Name, and Single requires exactly one entry for the target.
            RightClick(Node(from, "copy me"));
            ToolStripMenuItem copyTo = Item("toolStripMenuItemCopyTo");
            copyTo.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == to.Name).PerformClick();

            string ics = File.ReadAllText(to.LocalPath);
            Assert.Contains("SUMMARY:copy me", ics);
            Assert.Contains("PRIORITY:5", ics);
            // The copy gets a new UID, so e1 must not appear in the target, and the source keeps
            // its task.
            Assert.DoesNotContain("UID:e1", ics);
            Assert.Contains("SUMMARY:copy me", File.ReadAllText(from.LocalPath));
        }

        [Fact]
        public void DeletesTodoFromMenu()
        {
            CalendarInfo info = Calendar("Local", Vtodo("f1", "keep", ""), Vtodo("f2", "delete me", ""));
            Refresh();

            // The Delete item is expected to act on the task right-clicked just before it.
            RightClick(Node(info, "delete me"));
            Item("toolStripMenuItemDelete").PerformClick();

            string ics = File.ReadAllText(info.LocalPath);
            Assert.DoesNotContain("delete me", ics);
            Assert.Contains("SUMMARY:keep", ics);
            Assert.Equal(new[] { "keep" }, Texts(Header(info)));
        }

        [Fact]
        public void DeletesDoneTodosOfCalendar()
        {
            CalendarInfo info = Calendar("Local",
                Vtodo("g1", "done one", "STATUS:COMPLETED\r\n"),
                Vtodo("g2", "still open", ""),
                Vtodo("g3", "done two", "STATUS:COMPLETED\r\n"));
            Refresh();

            // Right-clicking the header rather than a task offers the calendar-wide item that
            // removes every COMPLETED task in it.
            RightClick(Header(info));
            Item("toolStripMenuItemDeleteDone").PerformClick();

            string ics = File.ReadAllText(info.LocalPath);
            Assert.DoesNotContain("done one", ics);
            Assert.DoesNotContain("done two", ics);
            Assert.Contains("SUMMARY:still open", ics);
        }

        [Fact]
        public void IndentsAndUnindentsGoogleTask()
        {
            CalendarInfo info = Calendar("GoogleTask", Gtask("1", "first", "", 1), Gtask("2", "second", "", 2));
            Refresh();

            RightClick(Node(info, "second"));
            Assert.True(Item("toolStripMenuItemIndent").Enabled);
            Item("toolStripMenuItemIndent").PerformClick();
            // Indent is expected to write the previous sibling's task id as GTASK-PARENTID and to
            // move the node under it at once, without a Refresh.
            Assert.Contains("GTASK-PARENTID:g-1", Block(info, "second"));
            Assert.Equal(new[] { "second" }, Texts(Node(info, "first")));

            RightClick(Node(info, "second"));
            Assert.True(Item("toolStripMenuItemUnindent").Enabled);
            Item("toolStripMenuItemUnindent").PerformClick();
            // Unindent clears the parent in the file; the tree is rebuilt before both tasks are
            // checked as top-level again.
            Assert.DoesNotContain("GTASK-PARENTID:g-1", Block(info, "second"));
            Refresh();
            Assert.Equal(new[] { "first", "second" }, Texts(Header(info)));
        }

        [Fact]
        public void DragsTodoToReorderAndReparent()
        {
            CalendarInfo info = Calendar("GoogleTask", Gtask("1", "one", "", 1), Gtask("2", "two", "", 2), Gtask("3", "three", "", 3));
            Refresh();

            // onto the top of "one": "three" goes first
            Drag(Node(info, "three"), Node(info, "one"), 2);
            string ics = File.ReadAllText(info.LocalPath);
            // The file order follows the new order, with three's SUMMARY before one's.
            Assert.True(ics.IndexOf("SUMMARY:three") < ics.IndexOf("SUMMARY:one"));
            Refresh();
            Assert.Equal(new[] { "three", "one", "two" }, Texts(Header(info)));

            // onto the middle of "one": "two" becomes its child
            TaskTreeNode one = Node(info, "one");
            // Half the row height aims at the row's middle band, which is expected to reparent
            // rather than reorder; the y of 2 above aimed at its top edge.
            Drag(Node(info, "two"), one, one.Bounds.Height / 2);
            Assert.Contains("GTASK-PARENTID:g-1", Block(info, "two"));
            Refresh();
            Assert.Equal(new[] { "three", "one" }, Texts(Header(info)));
            Assert.Equal(new[] { "two" }, Texts(Node(info, "one")));
        }

        [Fact]
        public void SortsByThreeKeys()
        {
            // Priority ascending puts s-c (1) first. s-b and the two s-a tasks share 5 and go by
            // Subject, and the two s-a tie again and go by due date descending, so h4, due later,
            // comes before h3.
            CalendarInfo info = Calendar("Local",
                Vtodo("h1", "s-b", "PRIORITY:5\r\n"),
                Vtodo("h2", "s-c", "PRIORITY:1\r\n"),
                Vtodo("h3", "s-a", "PRIORITY:5\r\nDUE:20300101T000000Z\r\n"),
                Vtodo("h4", "s-a", "PRIORITY:5\r\nDUE:20300202T000000Z\r\n"));
            // ties of the first key keep the order the second key gave them
            CalendarInfo ties = Calendar("Local",
                Vtodo("k1", "t-c", "PRIORITY:1\r\n"),
                Vtodo("k2", "t-a", "PRIORITY:5\r\n"),
                Vtodo("k3", "t-b", "PRIORITY:5\r\n"));
            Refresh();

            // The sort item is expected to open FormSortTodo modally, so PerformClick below does
            // not return until the dialog closes; this Windows Forms timer ticks every 50 ms in
            // the dialog's message loop, fills it in and clicks OK.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                FormSortTodo sort = Application.OpenForms.OfType<FormSortTodo>().FirstOrDefault();
                // Until the dialog is open, a tick does nothing.
                if (sort == null)
                {
                    return;
                }
                // Stopped first so that a later tick cannot fill in a second dialog.
                timer.Stop();
                Ctl<ComboBox>(sort, "cboBoxSort1").SelectedIndex = 3;      // Priority
                Ctl<RadioButton>(sort, "rdoBtnAscending1").Checked = true;
                Ctl<ComboBox>(sort, "cboBoxSort2").SelectedIndex = 5;      // Subject
                Ctl<RadioButton>(sort, "rdoBtnAscending2").Checked = true;
                Ctl<ComboBox>(sort, "cboBoxSort3").SelectedIndex = 2;      // Due date
                Ctl<RadioButton>(sort, "rdoBtnDescending3").Checked = true;
                Ctl<Button>(sort, "btnOk").PerformClick();
            };
            timer.Start();
            try
            {
                Item("toolStripMenuItemSort").PerformClick();

                string ini = File.ReadAllText(Setting.Instance().TodoSortFilename);
                Assert.Contains("SortType=Priority", ini);
                Assert.Contains("SortType=Subject", ini);
                Assert.Contains("SortType=DueDate", ini);
                Assert.Equal(new[] { "s-c", "s-a", "s-a", "s-b" }, Texts(Header(info)));
                Assert.Equal("h4", ((DDay.iCal.Components.Todo)Header(info)[1].Attached).UID.Value);
                Assert.Equal(new[] { "t-c", "t-a", "t-b" }, Texts(Header(ties)));
                // Sorted rows are expected not to allow dragging.
                Assert.False(Header(info)[0].EnableDrag);
            }
            finally
            {
                // All keys are reset to None and saved, so the saved sort does not reorder later
                // tests.
                TodoSort sort = TodoSort.Instance();
                foreach (SortStyle style in sort.SortStyles)
                {
                    style.SortType = SortType.None;
                }
                sort.SaveSortToFile();
                Refresh();
            }
        }

        [Fact]
        public void CollapsesAndExpandsTaskWithChildren()
        {
            CalendarInfo info = Calendar("GoogleTask", Gtask("p", "parent", "", 1), Gtask("c", "child", "g-p", 2));
            Refresh();

            TaskTreeNode parent = Node(info, "parent");
            // ExpandRect is the expand glyph: the first click hides the child from GetVisibleNodes
            // and the second shows it again, while the node stays in the tree throughout.
            Click(MouseButtons.Left, ToForm(parent, parent.ExpandRect.X + parent.ExpandRect.Width / 2));
            Assert.DoesNotContain(Node(info, "child"), Tree().GetVisibleNodes());
            Click(MouseButtons.Left, ToForm(parent, parent.ExpandRect.X + parent.ExpandRect.Width / 2));
            Assert.Contains(Node(info, "child"), Tree().GetVisibleNodes());
        }

        [Fact]
        public void WheelScrollsWithinTheList()
        {
            // Forty tasks make the list taller than the tree.
            string[] todos = Enumerable.Range(0, 40).Select(i => Vtodo("w" + i, "task " + i, "")).ToArray();
            Calendar("Local", todos);
            Refresh();

            TaskTreeView tree = Tree();
            // The furthest scroll position is the total height of the visible rows less the tree's
            // height; for example, 41 rows of 20 pixels in a 300-pixel tree give 820 − 300 = 520.
            int max = tree.GetVisibleNodes().Count * tree.ItemHeight - tree.Height;
            Assert.True(max > 0);
            for (int i = 0; i < 40; i++)
            {
                // −120 is one wheel notch down, and forty notches are more than enough, so the
                // position is expected to stop at max rather than overshoot.
                Wheel(-120);
            }
            Assert.Equal(max, tree.ScrollPosition);
            for (int i = 0; i < 40; i++)
            {
                // The same number of notches up must bring the position back to 0 and no further.
                Wheel(120);
            }
            Assert.Equal(0, tree.ScrollPosition);
        }

        [Fact]
        public void DrawsCheckBoxesIntoPanelBitmap()
        {
            CalendarInfo info = Calendar("Local", Vtodo("k1", "open", ""), Vtodo("k2", "done", "STATUS:COMPLETED\r\n"));
            Setting.Instance().ObjTodoTask.ShowTaskDone = true;
            Refresh();

            TaskTreeView tree = Tree();
            TaskTreeNode open = Node(info, "open");
            TaskTreeNode done = Node(info, "done");
            // ImageRect.Y less the row's Bounds.Y is the box's offset within the row; adding 10
            // picks pixel row 10 of the check-box image, just as X + 8 picks column 8.
            Point openBox = ToForm(open, open.ImageRect.X + 8, open.ImageRect.Y - open.Bounds.Y + 10);
            Point doneBox = ToForm(done, done.ImageRect.X + 8, done.ImageRect.Y - done.Bounds.Y + 10);
            // Sized from the form origin to the tree's far corner, so the form points from ToForm
            // can be read from it directly after Display draws at Point.Empty.
            using (Bitmap bitmap = new Bitmap(tree.Location.X + tree.Width, tree.Location.Y + tree.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    tree.Display(graphics, Point.Empty);
                }
                // The open task must show the unchecked image and the done task the checked one,
                // each channel within AssertNear's tolerance.
                AssertNear(((Bitmap)tree.ImgCkBoxUnchecked).GetPixel(8, 10), bitmap.GetPixel(openBox.X, openBox.Y));
                AssertNear(((Bitmap)tree.ImgCkBoxChecked).GetPixel(8, 10), bitmap.GetPixel(doneBox.X, doneBox.Y));
            }
        }

        [Fact]
        public void OffersIndentAndUnindentOnlyForGoogleTasksThatCanMove()
        {
            // top has no earlier sibling, so neither move is offered; nested has a parent but no
            // sibling before it, so only Unindent is; the local task is not offered Indent even
            // though a task precedes it.
            CalendarInfo google = Calendar("GoogleTask", Gtask("1", "top", "", 1), Gtask("2", "nested", "g-1", 2));
            CalendarInfo local = Calendar("Local", Vtodo("l1", "local one", ""), Vtodo("l2", "local two", ""));
            Refresh();

            RightClick(Node(google, "top"));
            Assert.False(Item("toolStripMenuItemIndent").Enabled);
            Assert.False(Item("toolStripMenuItemUnindent").Enabled);
            RightClick(Node(google, "nested"));
            Assert.False(Item("toolStripMenuItemIndent").Enabled);
            Assert.True(Item("toolStripMenuItemUnindent").Enabled);
            RightClick(Node(local, "local two"));
            Assert.False(Item("toolStripMenuItemIndent").Enabled);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// One VTODO with fixed DTSTAMP and LAST-MODIFIED; extra is inserted verbatim before
        /// END:VTODO, so each of its lines must end with CRLF.
        /// </summary>
        private static string Vtodo(string uid, string summary, string extra)
        {
            return "BEGIN:VTODO\r\nUID:" + uid + "\r\nDTSTAMP:20260101T000000Z\r\nLAST-MODIFIED:20260101T000000Z\r\nSUMMARY:"
                + summary + "\r\n" + extra + "END:VTODO\r\n";
        }

        private static string Gtask(string id, string summary, string parentId, int position, string extra = "")
        {
            // The UID gains six hex digits of a Guid so that it stays unique across tests, while
            // GTASK-TASKID is g- plus id, which other tasks name as their parent. The position is
            // padded to 8 digits, so 2 becomes 00000002, and an empty parentId still writes an
            // empty GTASK-PARENTID line.
            return Vtodo("u-" + id + "-" + Guid.NewGuid().ToString("N").Substring(0, 6), summary,
                "GTASK-TASKID:g-" + id + "\r\nGTASK-PARENTID:" + parentId + "\r\nGTASK-POSITION:" + position.ToString("D8") + "\r\n" + extra);
        }

        /// <summary>a calendar of the given type in a scratch .ics file, added to the manager</summary>
        private CalendarInfo Calendar(string type, params string[] todos)
        {
            // All files share one temp folder; 8 hex digits of a Guid keep the names apart, and
            // the name is also the calendar's display name.
            string dir = Path.Combine(Path.GetTempPath(), "belrofen-todo-tests");
            Directory.CreateDirectory(dir);
            string name = "todo-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string path = Path.Combine(dir, name + ".ics");
            File.WriteAllText(path, "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//tests//EN\r\n" + string.Concat(todos) + "END:VCALENDAR\r\n");

            CalendarInfo info = new CalendarInfo();
            info.Name = name;
            info.LocalPath = path;
            info.CalendarType = type;
            info.IsActive = true;
            // GoogleTask calendars get a GoogleTasks object, and any other type gets a
            // LocalCalendar.
            info.CalObject = (type == "GoogleTask") ? (BaseCalendar)new GoogleTasks(info) : new LocalCalendar(info);
            CalendarManager.Instance().AddCalendarInfo(info);
            // Recorded so that Dispose removes it from the manager.
            calendars.Add(info);
            return info;
        }

        /// <summary>the VTODO block of the task with this summary in the calendar's file</summary>
        private static string Block(CalendarInfo info, string summary)
        {
            string ics = File.ReadAllText(info.LocalPath);
            // Splitting on BEGIN:VTODO leaves the calendar header in the first piece, hence
            // Skip(1); each later piece runs from one task's properties up to the next task.
            foreach (string block in ics.Split(new[] { "BEGIN:VTODO" }, StringSplitOptions.None).Skip(1))
            {
                // The CRLF after the summary stops a summary from matching a longer one that
                // begins with the same text.
                if (block.Contains("SUMMARY:" + summary + "\r\n"))
                {
                    return block;
                }
            }
            return null;
        }

        private static void Refresh()
        {
            FormParent.ShouldRefresh(RefreshType.Task);
        }

        private static TaskTreeView Tree()
        {
            // treeView is a private field of the shared panel, reached by reflection.
            return (TaskTreeView)typeof(FormTodo).GetField("treeView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
        }

        private static TaskTreeNode Header(CalendarInfo info)
        {
            TaskTreeView tree = Tree();
            // Headers are the top-level nodes, and each carries its CalendarInfo in Attached,
            // compared by reference.
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i].Attached == info)
                {
                    return tree[i];
                }
            }
            return null;
        }

        private static TaskTreeNode Node(CalendarInfo info, string text)
        {
            return Find(Header(info), text);
        }

        /// <summary>
        /// Depth-first search through all descendants in which the first Text match wins, so tests
        /// that use it keep summaries unique within a calendar.
        /// </summary>
        private static TaskTreeNode Find(TaskTreeNode node, string text)
        {
            for (int i = 0; i < node.Count; i++)
            {
                if (node[i].Text == text)
                {
                    return node[i];
                }
                TaskTreeNode found = Find(node[i], text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Only direct children, so nested tasks do not appear in their ancestor's list.
        /// </summary>
        private static string[] Texts(TaskTreeNode node)
        {
            List<string> texts = new List<string>();
            for (int i = 0; i < node.Count; i++)
            {
                texts.Add(node[i].Text);
            }
            return texts.ToArray();
        }

        /// <summary>the form point of content x in the node's row, scrolling the row into view</summary>
        private static Point ToForm(TaskTreeNode node, int x, int y = -1)
        {
            TaskTreeView tree = Tree();
            // A row lying partly outside the visible band is scrolled to its top, so that the
            // computed point falls inside the tree.
            if (node.Bounds.Y < tree.ScrollPosition || node.Bounds.Bottom > tree.ScrollPosition + tree.Height)
            {
                tree.ScrollPosition = node.Bounds.Y;
            }
            Rectangle content = tree.ContentBounds;
            // Y is content top + row top − scroll + the offset in the row (its middle when y < 0);
            // a row at 100, 20 high, with scroll 80 and content top 30 gives 30 + 100 − 80 + 10 =
            // 60.
            return new Point(content.X + x, content.Y + node.Bounds.Y - tree.ScrollPosition + (y < 0 ? node.Bounds.Height / 2 : y));
        }

        private static void Mouse(string handler, MouseButtons button, Point p, int clicks = 1)
        {
            // The OnMouse methods are protected on Control; invoking them on panel runs FormTodo's
            // overrides through virtual dispatch, as if the mouse had acted on the form.
            MethodInfo method = typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null);
            method.Invoke(panel, new object[] { new MouseEventArgs(button, clicks, p.X, p.Y, 0) });
        }

        private static void Click(MouseButtons button, Point p)
        {
            // Down, up, then click: the order Windows Forms raises them for a real click.
            Mouse("OnMouseDown", button, p);
            Mouse("OnMouseUp", button, p);
            Mouse("OnMouseClick", button, p);
        }

        private static void RightClick(TaskTreeNode node)
        {
            Click(MouseButtons.Right, ToForm(node, node.TextRect.X + 4));
        }

        private static void Drag(TaskTreeNode node, TaskTreeNode target, int y)
        {
            Point from = ToForm(node, node.TextRect.X + 4);
            // A press on the dragged node, a single move straight to the target, then release and
            // click there; the panel is expected to recognise the drag from that single move.
            Mouse("OnMouseDown", MouseButtons.Left, from);
            Point to = ToForm(target, target.TextRect.X + 4, y);
            Mouse("OnMouseMove", MouseButtons.Left, to);
            Mouse("OnMouseUp", MouseButtons.Left, to);
            Mouse("OnMouseClick", MouseButtons.Left, to);
        }

        private static void Wheel(int delta)
        {
            MethodInfo method = typeof(Control).GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null);
            // Wheel arguments carry no button or position, and the sign of the delta gives the
            // direction.
            method.Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta) });
        }

        private static void AssertNear(Color expected, Color actual)
        {
            // Each colour channel must differ by less than 24, and alpha is not compared.
            Assert.True(Math.Abs(expected.R - actual.R) < 24 && Math.Abs(expected.G - actual.G) < 24 && Math.Abs(expected.B - actual.B) < 24,
                "expected " + expected + ", drawn " + actual);
        }

        private static ToolStripMenuItem Item(string name)
        {
            // Menu items are private fields of FormTodo, reached by reflection.
            return (ToolStripMenuItem)typeof(FormTodo).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
        }

        private static T Ctl<T>(Form form, string name) where T : Control
        {
            // Single fails the test when the name is absent or found more than once in the form.
            return (T)form.Controls.Find(name, true).Single();
        }

        #endregion
    }
}
