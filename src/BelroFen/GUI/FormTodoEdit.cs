/*
 * Shows one to-do in a dialog, either an existing CalendarTodo or a new one for a chosen calendar,
 * and writes the edits back through that calendar's SaveTodo. Load fills the controls from the
 * iCal to-do or from defaults, and the handlers keep OK, the percent box and the sound button in
 * step. btnOk_Click validates the input, copies each field back, rebuilds the alarm and saves. The
 * static priorities and statuses arrays map combo indexes to iCal values both ways, so
 * InitUIString must add the items in the same order. CreateTodo places a new to-do and gives it
 * ordering properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;

namespace BelroFen.GUI
{
    /// <summary>
    /// Editor of one to-do: summary, due date, priority, status, percent done, description,
    /// alarm and its sound. A new to-do is made in the chosen calendar; both are saved through the
    /// calendar's own SaveTodo.
    /// </summary>
    public partial class FormTodoEdit : Form
    {
        #region Variable Declaration

        // priority of each entry of cboBoxPriority; 0 is none
        private static readonly int[] priorities = new int[] { 0, 1, 5, 9 };
        // status of each entry of cboBoxStatus
        private static readonly TodoStatus[] statuses = new TodoStatus[] {
            TodoStatus.NeedsAction, TodoStatus.InProcess, TodoStatus.Completed, TodoStatus.Cancelled };

        /// <summary>
        /// Set for an existing to-do; null means a new one, until the first OK creates it and
        /// stores it here.
        /// </summary>
        private CalendarTodo cldTodo;
        /// <summary>
        /// Calendar to preselect for a new to-do; CreateTodo also reorders only within this
        /// calendar when it is set.
        /// </summary>
        private CalendarInfo calendarInfo;
        /// <summary>
        /// Wanted position of a new to-do among the calendar's children, read only by CreateTodo.
        /// </summary>
        private int insertIndex;
        /// <summary>
        /// When true the explorer window is not refreshed directly after a save.
        /// </summary>
        private bool fromMooCalendar;
        /// <summary>
        /// Sound choice carried from InitAlarm through the sound picker to SaveAlarm.
        /// </summary>
        private string reminderSound = "";
        private bool reminderSoundChecked = false;
        private Setting objSetting;
        private CalendarManager objCalManager;
        /// <summary>
        /// Calendars in the same order as the cboBoxCalendar items, so a combo index picks its
        /// CalendarInfo.
        /// </summary>
        private List<CalendarInfo> calendarsShow = new List<CalendarInfo>();

        #endregion

        #region Constructor

        /// <summary>
        /// opens an existing to-do
        /// </summary>
        /// <param name="todo">the to-do and its calendar</param>
        /// <param name="fromMoo">opened from the explorer window</param>
        public FormTodoEdit(CalendarTodo todo, bool fromMoo)
        {
            InitializeComponent();
            InitObj();
            this.cldTodo = todo;
            this.fromMooCalendar = fromMoo;
        }

        /// <summary>
        /// makes a new to-do
        /// </summary>
        /// <param name="calendar">calendar to preselect, or null for the default one</param>
        /// <param name="fromMoo">opened from the explorer window</param>
        /// <param name="insertIndex">place of the new to-do among the calendar's children</param>
        public FormTodoEdit(CalendarInfo calendar, bool fromMoo, int insertIndex)
        {
            InitializeComponent();
            InitObj();
            this.calendarInfo = calendar;
            this.fromMooCalendar = fromMoo;
            this.insertIndex = insertIndex;
        }

        private void InitObj()
        {
            objSetting = Setting.Instance();
            objCalManager = CalendarManager.Instance();
        }

        #endregion

        #region Load

        private void FormTodoEdit_Load(object sender, EventArgs e)
        {
            InitUIString();

            calendarsShow.Clear();
            cboBoxCalendar.Items.Clear();
            // Only the first calendar marked AsDefault is preselected; later defaults are ignored.
            bool hasDefault = false;
            foreach (CalendarInfo one in objCalManager.GetAllCalendars())
            {
                // the to-do's own calendar is listed even when it takes no new to-dos
                if ((cldTodo != null && one == cldTodo.ObjCalendarInfo) || one.CanCreateTodo)
                {
                    cboBoxCalendar.Items.Add(one.Name);
                    calendarsShow.Add(one);
                    if (one.AsDefault && !hasDefault)
                    {
                        hasDefault = true;
                        cboBoxCalendar.SelectedIndex = cboBoxCalendar.Items.Count - 1;
                    }
                }
            }

            if (cldTodo != null)
            {
                Todo todo = cldTodo.ObjTodo;
                // The loop lists the to-do's own calendar even when it can't create to-dos, and
                // the combo is locked so an edit never moves the to-do to another calendar.
                cboBoxCalendar.SelectedIndex = calendarsShow.IndexOf(cldTodo.ObjCalendarInfo);
                cboBoxCalendar.Enabled = false;

                txtBoxSummary.Text = todo.Summary == null ? "" : todo.Summary.Value;
                if (todo.Due != null)
                {
                    // The due date is stored in UTC and shown in local time.
                    dtPickerDue.Value = todo.Due.UTC.ToLocalTime();
                    dtPickerDue.Checked = true;
                }
                else
                {
                    dtPickerDue.Value = DateTime.Today;
                    dtPickerDue.Checked = false;
                }

                // Priority 0 or missing shows None; otherwise, for example, 3 shows High and is
                // saved back as 1, while 7 shows Low and is saved back as 9.
                cboBoxPriority.SelectedIndex = 0;
                if (todo.Priority != null && todo.Priority.Value > 0)
                {
                    // 1-4 high, 5 normal, 6-9 low
                    cboBoxPriority.SelectedIndex = todo.Priority.Value < 5 ? 1 : (todo.Priority.Value == 5 ? 2 : 3);
                }
                // A status not found in statuses shows the first entry.
                cboBoxStatus.SelectedIndex = Math.Max(0, Array.IndexOf(statuses, todo.Status));
                // Setting a NumericUpDown Value outside its range, 0 to 100 by default, throws, so
                // the stored value is clamped first; 150 shows as 100.
                numUpDownPercent.Value = (todo.Percent_Complete != null) ? Math.Max(0, Math.Min(100, (int)todo.Percent_Complete.Value)) : 0;

                if (todo.Description != null && todo.Description.Value != null)
                {
                    // Brings line breaks to CRLF for the text box without doubling them: "a\r\nb"
                    // first becomes "a\nb" and then "a\r\nb" again.
                    txtBoxDescription.Text = todo.Description.Value.Replace("\r\n", "\n").Replace("\n", "\r\n");
                }

                InitAlarm(todo);
                SysLog.AddLog("Open a todo");
            }
            else
            {
                // For a new to-do the calendar the caller asked for wins, then the default picked
                // above, then the first listed one.
                int index = (calendarInfo != null) ? calendarsShow.IndexOf(calendarInfo) : -1;
                if (index >= 0)
                {
                    cboBoxCalendar.SelectedIndex = index;
                }
                else if (!hasDefault && cboBoxCalendar.Items.Count > 0)
                {
                    cboBoxCalendar.SelectedIndex = 0;
                }

                dtPickerDue.Value = DateTime.Today;
                dtPickerDue.Checked = false;
                cboBoxPriority.SelectedIndex = 0;
                cboBoxStatus.SelectedIndex = 0;
                numUpDownPercent.Value = 0;
                // The default alarm is the start of the hour after now plus one hour, e.g. 09:40
                // gives 10:00, and stays unchecked until the user turns it on.
                DateTime alarm = DateTime.Now.AddHours(1);
                dtPickerAlarm.Value = new DateTime(alarm.Year, alarm.Month, alarm.Day, alarm.Hour, 0, 0);
                dtPickerAlarm.Checked = false;
                SysLog.AddLog("Create a todo");
            }

            // With no listed calendar the index stays -1 and OK stays off.
            btnOk.Enabled = cboBoxCalendar.SelectedIndex >= 0;
            // The sound button is usable only while an alarm is set.
            buttonRS.Enabled = dtPickerAlarm.Checked;
            txtBoxSummary.Focus();
        }

        private void InitUIString()
        {
            // The title depends on whether a to-do was given, which the constructor has already
            // decided.
            this.Text = Languages.FmtResString(cldTodo == null ? "formTodoToolStripMenuItemNewTodoText" : "formTodoToolStripMenuItemOpenText");
            lblCalendar.Text = Languages.FmtResString("formEventEditlblCalendarText");
            lblSummary.Text = Languages.FmtResString("formEventEditlblSummaryText");
            lblDue.Text = Languages.FmtResString("StringDuedate");
            lblPriority.Text = Languages.FmtResString("StringPriority");
            lblStatus.Text = Languages.FmtResString("StringStatus");
            lblAlarm.Text = Languages.FmtResString("formEventEditlblAlarmText");
            lblDescription.Text = Languages.FmtResString("formEventEditlblDescriptionText");
            btnOk.Text = Languages.FmtResString("formEventEditbtnOkText");
            btnCancel.Text = Languages.FmtResString("formEventEditbtnCancelText");

            // the order must follow priorities and statuses
            cboBoxPriority.Items.Clear();
            cboBoxPriority.Items.AddRange(new object[] {
                Languages.FmtResString("ListItemNone"),
                Languages.FmtResString("StringHigh"),
                Languages.FmtResString("StringNormal"),
                Languages.FmtResString("StringLow") });
            cboBoxStatus.Items.Clear();
            cboBoxStatus.Items.AddRange(new object[] {
                Languages.FmtResString("StringNeedsAction"),
                Languages.FmtResString("StringInProcess"),
                Languages.FmtResString("StringCompleted"),
                Languages.FmtResString("StringCancelled") });
        }

        /// <summary>
        /// The to-do alarm is absolute: its trigger holds the date and time it goes off. The sound
        /// settings are kept on the to-do.
        /// </summary>
        private void InitAlarm(Todo todo)
        {
            DateTime alarm = DateTime.Now.AddHours(1);
            dtPickerAlarm.Value = new DateTime(alarm.Year, alarm.Month, alarm.Day, alarm.Hour, 0, 0);
            dtPickerAlarm.Checked = false;

            // Only the first alarm is read, and only when its trigger has an absolute date;
            // otherwise the default unchecked time from above remains.
            if (todo.Alarms != null && todo.Alarms.Count > 0 && todo.Alarms[0].Trigger != null && todo.Alarms[0].Trigger.DateTime != null)
            {
                dtPickerAlarm.Value = todo.Alarms[0].Trigger.DateTime.UTC.ToLocalTime();
                dtPickerAlarm.Checked = true;
            }

            if (todo.Properties.ContainsKey("IsSoundReminder"))
            {
                // Boolean.Parse accepts only true or false text, in any case; the path is read
                // only when sound is on.
                reminderSoundChecked = Boolean.Parse(todo.Properties["IsSoundReminder"].Value);
                if (todo.Properties.ContainsKey("SoundPath") && reminderSoundChecked)
                {
                    reminderSound = todo.Properties["SoundPath"].Value;
                }
            }
        }

        #endregion

        #region Event handler

        private void cboBoxCalendar_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OK needs a selected calendar to save into.
            btnOk.Enabled = cboBoxCalendar.SelectedIndex >= 0;
        }

        private void cboBoxStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // a finished to-do is 100 % done
            if (cboBoxStatus.SelectedIndex >= 0 && statuses[cboBoxStatus.SelectedIndex] == TodoStatus.Completed)
            {
                // Choosing another status afterwards leaves this value as it is.
                numUpDownPercent.Value = 100;
            }
        }

        private void dtPickerAlarm_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the sound button on only while the alarm is checked.
            buttonRS.Enabled = dtPickerAlarm.Checked;
        }

        private void buttonRS_Click(object sender, EventArgs e)
        {
            // The picker starts from the current choice and reports back through GetSoundInfo; the
            // values reach the to-do only when SaveAlarm runs on OK.
            ReminderSoundPicker objPicker = new ReminderSoundPicker(reminderSound, reminderSoundChecked);
            objPicker.OnMsgReport += GetSoundInfo;
            objPicker.ShowDialog();
        }

        /// <summary>
        /// called by the sound picker; the values are saved with the alarm
        /// </summary>
        private void GetSoundInfo(string path, bool reminderChecked)
        {
            reminderSound = path;
            reminderSoundChecked = reminderChecked;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            SysLog.AddLog("Edit todo canceled");
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Kept off while saving so a second click can't start a second save; each failing exit
            // turns it back on.
            btnOk.Enabled = false;
            try
            {
                // A summary of only spaces is refused; the text is trimmed again when stored.
                if (txtBoxSummary.Text.Trim().Length <= 0)
                {
                    MessageBox.Show(Languages.FmtResString("formEventEdittxtBoxSummaryText"), Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnOk.Enabled = true;
                    return;
                }

                CalendarInfo cldInfo = calendarsShow[cboBoxCalendar.SelectedIndex];
                // Loads the calendar's iCal data through LoadFromIcs when none is in memory,
                // before a to-do is created or saved in it.
                if (!cldInfo.CalObject.HasiCalObject)
                {
                    cldInfo.CalObject.LoadFromIcs();
                }

                Todo todo;
                if (cldTodo == null)
                {
                    todo = CreateTodo(cldInfo);
                    // cldTodo is set at once, so if the save below fails and OK is clicked again,
                    // the same new to-do is reused instead of a second one being made.
                    cldTodo = new CalendarTodo(cldInfo, todo);
                }
                else
                {
                    todo = cldTodo.ObjTodo;
                }

                todo.Summary = txtBoxSummary.Text.Trim();
                if (txtBoxDescription.Text.Length > 0)
                {
                    // Stored with LF breaks only; an empty box clears the description.
                    todo.Description = txtBoxDescription.Text.Replace("\r\n", "\n");
                }
                else
                {
                    todo.Description = null;
                }

                if (dtPickerDue.Checked)
                {
                    // Saves local midnight of the chosen day as UTC; with the box unchecked the
                    // due date is removed.
                    todo.Due = new iCalDateTime(dtPickerDue.Value.Date.ToUniversalTime());
                }
                else
                {
                    todo.Due = null;
                }

                // Index 0, None, maps to 0 and removes the priority; High, Normal and Low map to
                // 1, 5 and 9.
                int priority = priorities[Math.Max(0, cboBoxPriority.SelectedIndex)];
                if (priority > 0)
                {
                    todo.Priority = priority;
                }
                else
                {
                    todo.Priority = null;
                }

                todo.Status = statuses[Math.Max(0, cboBoxStatus.SelectedIndex)];
                todo.Percent_Complete = (int)numUpDownPercent.Value;
                // Completed forces 100 percent and stamps the completion time only once, keeping
                // an earlier stamp; any other status clears the stamp.
                if (todo.Status == TodoStatus.Completed)
                {
                    todo.Percent_Complete = 100;
                    if (todo.Completed == null)
                    {
                        todo.Completed = new iCalDateTime(DateTime.UtcNow);
                    }
                }
                else
                {
                    todo.Completed = null;
                }

                // Last_Modified is set to the UTC time of each save, creating the value if the
                // to-do had none.
                if (todo.Last_Modified == null) todo.Last_Modified = new iCalDateTime();
                todo.Last_Modified.IsUniversalTime = true;
                todo.Last_Modified.Value = DateTime.UtcNow;

                SaveAlarm(todo);

                cldInfo.CalObject.SaveTodo(todo, false);
            }
            catch (Exception ex)
            {
                SysLog.AddLog("Add or modify todo: " + ex.Message);
                MessageBox.Show(ex.Message, Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                btnOk.Enabled = true;
                return;
            }

            // Asks for the month events and task views to be refreshed; the explorer window is
            // refreshed directly only when this dialog was not opened from it.
            FormParent.ShouldRefresh(RefreshType.MonthEvents | RefreshType.Task);

            if (!fromMooCalendar)
            {
                if (Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null)
                {
                    Jalveren.BigCalendar.Forms.MainForm.MooCalendar.RefreshData();
                }
            }
            SysLog.AddLog("Save a todo done");
            this.Close();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Makes the to-do in the calendar and puts it at insertIndex when the calendar is the one
        /// the panel asked for. It gets the ordering properties the panel's drag code reads.
        /// </summary>
        private Todo CreateTodo(CalendarInfo cldInfo)
        {
            Todo todo = cldInfo.CalObject.CreateTodo();
            DateTime now = DateTime.UtcNow;
            // Created is UTC now with the milliseconds dropped, e.g. 12:30:15.678 becomes
            // 12:30:15.
            todo.Created = new iCalDateTime(new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc));

            // Moves the new to-do to insertIndex only in the calendar the caller named, or in any
            // calendar when none was named, and only when insertIndex is below Count - 1; with 5
            // children, indexes 0 to 3 move it and others leave it where CreateTodo put it.
            if ((calendarInfo == null || calendarInfo == cldInfo) && insertIndex >= 0 && insertIndex < cldInfo.CalObject.Children.Count - 1)
            {
                cldInfo.CalObject.Remove(todo);
                cldInfo.CalObject.Insert(insertIndex, todo);
            }

            if (cldInfo.CalendarType == BaseCalendar.CalendarType.GoogleTask)
            {
                // a new task sits at the top level of its list
                todo.AddProperty("GTASK-PARENTID", "");
            }
            else if (cldInfo.CalendarType == BaseCalendar.CalendarType.GooglePersonal || cldInfo.CalendarType == BaseCalendar.CalendarType.Local)
            {
                // GTODO-POSITION orders the to-dos: between the neighbours, or 1000 past the end
                List<Todo> todos = cldInfo.CalObject.GetTodos();
                // Neighbours are read from GetTodos after any move above, so the position fits the
                // to-do's current place.
                int index = todos.IndexOf(todo);
                Todo prev = index > 0 ? todos[index - 1] : null;
                Todo next = index + 1 < todos.Count ? todos[index + 1] : null;
                // For example, prev 2000 and next 4000 give 3000, prev 2000 alone gives 3000, next
                // 4000 alone gives 3000, and neither gives 0.
                long position = 0;
                if (prev != null && prev.Properties.ContainsKey("GTODO-POSITION"))
                {
                    position = long.Parse(prev.Properties["GTODO-POSITION"].Value) + 1000;
                    if (next != null && next.Properties.ContainsKey("GTODO-POSITION"))
                    {
                        position = (long.Parse(prev.Properties["GTODO-POSITION"].Value) + long.Parse(next.Properties["GTODO-POSITION"].Value)) / 2;
                    }
                }
                else if (next != null && next.Properties.ContainsKey("GTODO-POSITION"))
                {
                    position = long.Parse(next.Properties["GTODO-POSITION"].Value) - 1000;
                }
                todo.AddProperty("GTODO-POSITION", position.ToString());
            }
            return todo;
        }

        /// <summary>
        /// One absolute display alarm, or none; the sound settings go on the to-do.
        /// </summary>
        private void SaveAlarm(Todo todo)
        {
            if (todo.Alarms != null)
            {
                foreach (Alarm old in new List<Alarm>(todo.Alarms))
                {
                    todo.RemoveChild(old);
                }
            }
            todo.Alarms = null;

            // With the alarm unchecked the to-do is left with no alarm at all.
            if (dtPickerAlarm.Checked)
            {
                todo.Alarms = new List<Alarm>();
                Alarm alarm = new Alarm();
                todo.AddAlarm(alarm);
                alarm.Action = AlarmAction.Display;
                alarm.Summary = todo.Summary;
                new Property(alarm, "AlarmWellenor", "alert");
                // A zero-offset trigger is made, then its duration is cleared and an absolute
                // DateTime is set, so the trigger holds only the date and time.
                alarm.Trigger = new Trigger(TimeSpan.Zero);
                alarm.Trigger.Duration = null;
                // whole minutes: the panel's alarm timer compares minutes
                DateTime at = dtPickerAlarm.Value;
                alarm.Trigger.DateTime = new iCalDateTime(new DateTime(at.Year, at.Month, at.Day, at.Hour, at.Minute, 0, DateTimeKind.Local).ToUniversalTime());

                // Sound settings are written only together with an alarm; with the alarm off, any
                // stored IsSoundReminder and SoundPath are left unchanged.
                if (!todo.Properties.ContainsKey("IsSoundReminder"))
                {
                    new Property(todo, "IsSoundReminder", "");
                }
                // Stored as True or False, the text InitAlarm reads back with Boolean.Parse.
                todo.Properties["IsSoundReminder"].Value = reminderSoundChecked.ToString();
                if (!todo.Properties.ContainsKey("SoundPath"))
                {
                    new Property(todo, "SoundPath", "");
                }
                todo.Properties["SoundPath"].Value = reminderSound;
            }
        }

        #endregion
    }
}
