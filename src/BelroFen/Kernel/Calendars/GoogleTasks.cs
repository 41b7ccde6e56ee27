using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DDay.iCal;
using DDay.iCal.DataTypes;
using DDay.iCal.Serialization.iCalendar;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Tasks.v1;
using Google.Apis.Tasks.v1.Data;
using Microsoft.Win32;

namespace BelroFen.Kernel.Calendars
{
    class GoogleTasks : BaseCalendar
    {
        public GoogleTasks(CalendarInfo info)
            : base(info)
        {

        }

        /// <summary>
        /// Always false, so no event can be created on a task list.
        /// </summary>
        public override bool CanCreateEvent()
        {
            return false;
        }

        /// <summary>
        /// 保存某任务，并更新其所有子任务的状态
        /// </summary>
        public override bool SaveTodo(DDay.iCal.Components.Todo td, bool updateTime = false)
        {
            if (td == null)
            {
                return false;
            }



            List<DDay.iCal.Components.Todo> todoList = new List<DDay.iCal.Components.Todo>();
            // get result todo and its children
            DDay.iCal.Components.Todo updateTodo = null;

            // Searching, updating and saving all happen under the lock, so another thread never
            // sees a half-updated subtree or a file that differs from memory.
            lock (ObjcalendarLock)
            {
                foreach (DDay.iCal.Components.Todo tmp in icalObject.Todos)
                {
                    if (tmp == td)
                    {
                        // set properties of the todo
                        VtodoToVtodo(td, tmp, updateTime);
                        updateTodo = tmp;
                        break;
                    }
                }

                // The status of td is pushed down to every subtask. For example, completing a
                // parent with two children marks all three Completed at 100 percent with a
                // completion time, and reopening sets all three to 0 percent with no completion
                // time.
                if (updateTodo != null)
                {
                    todoList.Add(updateTodo);
                    GetSubtasks(updateTodo, todoList);
                    foreach (DDay.iCal.Components.Todo t in todoList)
                    {
                        t.Status = td.Status;
                        if (t.Status == TodoStatus.Completed)
                        {
                            t.Percent_Complete = 100;
                            if (t.Completed == null)
                            {
                                t.Completed = new iCalDateTime();
                            }
                            // The new completion time keeps the kind of the existing value: UTC
                            // now if the stored date is universal, local now otherwise.
                            if (t.Completed.IsUniversalTime)
                            {
                                t.Completed.Value = DateTime.UtcNow;
                            }
                            else
                            {
                                t.Completed.Value = DateTime.Now;
                            }
                        }
                        else
                        {
                            t.Percent_Complete = 0;
                            t.Completed = null;
                        }

                        if (t.Last_Modified == null)
                        {
                            t.Last_Modified = new iCalDateTime();
                        }
                        if (t.Last_Modified.IsUniversalTime)
                        {
                            t.Last_Modified.Value = DateTime.UtcNow;
                        }
                        else
                        {
                            t.Last_Modified.Value = DateTime.Now;
                        }
                    }

                    SaveCalendar(calendarInfo.LocalPath, icalObject);
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// 删除某任务及其所有子任务
        /// </summary>
        public override bool DeleteTodo(DDay.iCal.Components.Todo td)
        {
            if (td == null)
            {
                return false;
            }

            List<DDay.iCal.Components.Todo> todoList = new List<DDay.iCal.Components.Todo>();
            // get result todo and its children
            DDay.iCal.Components.Todo updateTodo = null;

            lock (ObjcalendarLock)
            {
                // As in SaveTodo, only the identical object held in icalObject matches.
                foreach (DDay.iCal.Components.Todo tmp in icalObject.Todos)
                {
                    if (tmp == td)
                    {
                        updateTodo = tmp;
                        break;
                    }
                }

                // The subtasks are collected before anything is removed, because GetSubtasks finds
                // them by their positions after the parent in the children list.
                if (updateTodo != null)
                {
                    todoList.Add(updateTodo);
                    GetSubtasks(updateTodo, todoList);
                    foreach (DDay.iCal.Components.Todo t in todoList)
                    {
                        icalObject.RemoveChild(t);
                    }

                    SaveCalendar(calendarInfo.LocalPath, icalObject);
                    return true;
                }
            }


            return false;
        }

        public override bool SetPosition(DDay.iCal.Components.Todo todo, int index, int step)
        {
            if (todo == null)
            {
                return false;
            }

            List<DDay.iCal.Components.Todo> todoList = new List<DDay.iCal.Components.Todo>();
            // get result todo and its children
            DDay.iCal.Components.Todo todoEdited = null;

            lock (ObjcalendarLock)
            {
                foreach (DDay.iCal.Components.Todo tmp in icalObject.Todos)
                {
                    if (todo == tmp)
                    {
                        todoEdited = tmp;
                        break;
                    }
                }

                if (todoEdited != null)
                {
                    GetSubtasks(todoEdited, todoList);
                    if (todoEdited.Properties.ContainsKey("GTASK-PARENTID"))
                    {
                        todoEdited.Properties["GTASK-PARENTID"].Value = todo.Properties["GTASK-PARENTID"].Value;
                    }
                    else
                    {
                        todoEdited.AddProperty("GTASK-PARENTID", todo.Properties["GTASK-PARENTID"].Value);
                    }

                    if (todoEdited.Properties.ContainsKey("GTASK-POSITION") && todo.Properties.ContainsKey("GTASK-POSITION"))
                    {
                        todoEdited.Properties["GTASK-POSITION"].Value = todo.Properties["GTASK-POSITION"].Value;
                    }
                    todoEdited.Last_Modified.Value = DateTime.UtcNow;

                    this.icalObject.Children.Remove(todoEdited);
                    this.icalObject.Children.Insert(index, todoEdited);

                    // Each subtask is taken out and put back step slots further on, so the block
                    // stays together.
                    foreach (DDay.iCal.Components.Todo t in todoList)
                    {
                        index += step;
                        this.icalObject.Children.Remove(t);
                        this.icalObject.Children.Insert(index, t);
                    }

                    SaveCalendar(calendarInfo.LocalPath, icalObject);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the sync finished or there was nothing to do, and false after any
        /// exception, which is recorded in calendarInfo instead of being thrown.
        /// </summary>
        public override bool SyncWithRemote()
        {

            SysLog.AddLog("Calendar Information:");
            SysLog.AddLog("\tName: " + calendarInfo.Name);
            SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
            SysLog.AddLog("\t Sync Start.");

            // An exception anywhere below skips the final save, so the local file and its snapshot
            // stay as they were.
            try
            {
                // get credential
                var service = GoogleServices.GoogleTasksService(GoogleServices.CreateUserCredential("user"));
                SysLog.AddLog("get GTasksService finished");

                // LoadFromIcs
                iCalendar ical = null;
                // ical is a separate working copy; icalObject is replaced only near the end, under
                // the lock.
                this.LoadFromIcs(ref ical);

                // Get Local Modified Task
                iCalendar icalBackup = BaseCalendar.LoadCalendar(calendarInfo.LocalPath + "_bak");

                SysLog.AddLog("get localChangedComponent");
                // A local change is any difference between the current file and the _bak snapshot
                // written by the last successful sync or download.
                List<ChangedComponent> localChangedComponent = BaseCalendar.GetLocalChangedComponent(ical, icalBackup);

                SysLog.AddLog("get googleModifiedTask");
                // This list is used only to decide whether the sync can stop early and for the log
                // count.
                IList<Google.Apis.Tasks.v1.Data.Task> googleModifiedTask = this.GetGoogleModifiedTask(service);

                SysLog.AddLog("get finished");
                // The early exit happens only when nothing changed locally and the server returned
                // no tasks at all; in that case no file is rewritten.
                if (localChangedComponent.Count == 0
                    && (googleModifiedTask == null || googleModifiedTask.Count == 0))
                {
                    // no task need to update
                    calendarInfo.ErrorOccurred = false;
                    calendarInfo.ErrorMsg = "";

                    SysLog.AddLog("Calendar Information:");
                    SysLog.AddLog("\tName: " + calendarInfo.Name);
                    SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
                    SysLog.AddLog("\t nothing need to be sync.");
                    return true;
                }

                SysLog.AddLog("localChangedComponent: " + localChangedComponent.Count);
                SysLog.AddLog("googleModifiedTask: " + (googleModifiedTask == null ? "0" : googleModifiedTask.Count + ""));


                // One request for up to 1000 tasks, including deleted, completed and hidden ones,
                // passed to the push step.
                var tlReq = service.Tasks.List(this.calendarInfo.IdOnServer);
                tlReq.MaxResults = 1000;
                tlReq.ShowDeleted = true;
                tlReq.ShowCompleted = true;
                tlReq.ShowHidden = true;
                Tasks ts = tlReq.Execute();

                foreach (ChangedComponent cc in localChangedComponent)
                {
                    if (cc.CoType == ChangedComponent.ComponentType.iCalTodo)
                    {
                        this.UpdateGoogleTaskByTodo(service, ts, ical, icalBackup, (ChangedTodo)cc);
                    }
                }

                while (ical.Todos.Count > 0)
                {
                    ical.RemoveChild(ical.Todos[0]);
                }

                // Go through google tasks again, and updates local ics file
                tlReq = service.Tasks.List(this.calendarInfo.IdOnServer);
                tlReq.MaxResults = 1000;
                // Pages through the list until no next-page token is returned. The deleted and
                // hidden flags are not set on this request, so the rebuilt list uses the service's
                // default filtering.
                do
                {
                    ts = tlReq.Execute();
                    if (ts.Items != null)
                    {
                        foreach (Google.Apis.Tasks.v1.Data.Task t in ts.Items)
                        {
                            var newTodo = ical.Create<DDay.iCal.Components.Todo>();
                            UpdateTodoByGtask(newTodo, t);
                        }
                    }
                    // Later pages are fetched using the page token.
                    tlReq.PageToken = ts.NextPageToken;
                } while (ts.NextPageToken != null);

                // The list itself is fetched only for its Updated time, which is stored once the
                // files are saved.
                TaskList tlist = service.Tasklists.Get(calendarInfo.IdOnServer).Execute();

                // sync result to icalobject and save to disk
                lock (ObjcalendarLock)
                {
                    this.icalObject.Children.Clear();
                    for (int i = 0; i < ical.Children.Count; i++)
                    {
                        this.icalObject.AddChild(ical.Children[i]);
                    }

                    // The file and the snapshot get the same content, so the next sync starts with
                    // no local changes.
                    SaveCalendar(calendarInfo.LocalPath, icalObject);
                    SaveCalendar(calendarInfo.LocalPath + "_bak", icalObject);
                }


                // save update time
                calendarInfo.UpdateTimeOnServer = tlist.Updated.Value;

                calendarInfo.ErrorOccurred = false;
                calendarInfo.ErrorMsg = "";

                SysLog.AddLog("Calendar Information:");
                SysLog.AddLog("\tName: " + calendarInfo.Name);
                SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
                SysLog.AddLog("\t Sync end.");
                return true;
            }
            catch (Exception ex)
            {

                // set error message
                calendarInfo.ErrorOccurred = true;
                calendarInfo.ErrorMsg = Languages.FmtResString(
                    "ErrorTaskSync"
                    , calendarInfo.Name
                    , ex.Message);

                SysLog.AddLog("Calendar Information:");
                SysLog.AddLog("\tName: " + calendarInfo.Name);
                SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
                SysLog.AddLog("SyncWithRemote, exception: " + ex.Message + "\n" + ex.StackTrace);
            }


            return false;
        }

        public static void UpdateTodoByGtask(DDay.iCal.Components.Todo todo, Google.Apis.Tasks.v1.Data.Task task)
        {
            todo.Summary = task.Title;

            if (task.Due != null)
            {
                todo.Due = new iCalDateTime();
                todo.Due.IsUniversalTime = true; // must set this value true
                todo.Due.Value = task.Due.Value;
            }
            else
            {
                todo.Due = null;
            }

            // Missing notes become an empty description, never null.
            todo.Description = task.Notes != null ? task.Notes : "";
            switch (task.Status)
            {
                case "needsAction":
                    todo.Status = TodoStatus.NeedsAction;
                    if (todo.Percent_Complete != null && todo.Percent_Complete.Value > 0)
                    {
                        todo.Status = TodoStatus.InProcess;
                    }
                    break;
                case "completed":
                    todo.Status = TodoStatus.Completed;
                    todo.Percent_Complete = 100;
                    break;
                default:
                    todo.Status = TodoStatus.NeedsAction;
                    break;
            }

            // An unset priority defaults to 5; an existing priority is kept.
            if (todo.Priority == null)
            {
                todo.Priority = 5;
            }

            if (task.Completed != null)
            {
                todo.Completed = new iCalDateTime();
                todo.Completed.IsUniversalTime = true;
                todo.Completed = task.Completed.Value;
            }
            else
            {
                todo.Completed = null;
            }

            if (task.Updated != null)
            {
                todo.Last_Modified = new iCalDateTime();
                todo.Last_Modified.IsUniversalTime = true;
                todo.Last_Modified = task.Updated.Value;
            }
            else
            {
                todo.Last_Modified = null;
            }


            // An empty GTASK-PARENTID marks a top-level task; GetSubtasks and ProcessAdded both
            // treat "" as no parent.
            if (task.Parent != null)
            {
                todo.AddProperty("GTASK-PARENTID", task.Parent);
            }
            else
            {
                todo.AddProperty("GTASK-PARENTID", "");
            }

            // GTASK-POSITION holds the server's position string, which ProcessModified compares to
            // detect a local move.
            if (task.Position != null)
            {
                todo.AddProperty("GTASK-POSITION", task.Position);
            }
            else
            {
                todo.AddProperty("GTASK-POSITION", "");
            }

            if (task.SelfLink != null)
            {
                todo.AddProperty("GTASK-SELFLINK", task.SelfLink);
            }
            else
            {
                todo.AddProperty("GTASK-SELFLINK", task.SelfLink);
            }

            if (todo.Properties.ContainsKey("GTASK-TASKID") == false)
            {
                todo.AddProperty("GTASK-TASKID", task.Id);
            }
            else
            {
                todo.Properties["GTASK-TASKID"].Value = task.Id;
            }
        }

        /// <summary>
        /// Creates a new calendar file, fills it with every task of the list whose id matches id in
        /// the given account's lists, and returns that list's Updated time.
        /// </summary>
        public static DateTime DownloadTaskListFile(string filename, string id, string account)
        {
            try
            {
                BaseCalendar.CreateNewCalendarFile(filename);
                iCalendar ical = BaseCalendar.LoadCalendar(filename);
                var service = GoogleServices.GoogleTasksService(GoogleServices.CreateUserCredential(account));

                var tlReq = service.Tasklists.List();
                var tls = tlReq.Execute();

                Tasks ts = null;
                TaskList tlist = null;

                // Only the first list with a matching id is read; the loop stops after it.
                foreach (TaskList list in tls.Items)
                {
                    if (list.Id == id)
                    {
                        tlist = list;

                        var tReq = service.Tasks.List(list.Id);
                        tReq.MaxResults = 1000;
                        // Fetches up to 1000 tasks per request and follows the page token until
                        // none is left.
                        do
                        {
                            ts = tReq.Execute();
                            if (ts.Items != null)
                            {
                                foreach (Google.Apis.Tasks.v1.Data.Task t in ts.Items)
                                {
                                    var newTodo = ical.Create<DDay.iCal.Components.Todo>();
                                    UpdateTodoByGtask(newTodo, t);
                                }
                            }
                            // Later pages are fetched using the page token.
                            tReq.PageToken = ts.NextPageToken;
                        } while (ts.NextPageToken != null);
                        break;
                    }
                }

                BaseCalendar.SaveCalendar(filename, ical);
                // The snapshot is an exact copy, so the first SyncWithRemote finds no local
                // changes.
                File.Copy(filename, filename + "_bak", true);

                return DateTime.Parse(tlist.Updated.ToString());

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void GetSubtasks(DDay.iCal.Components.Todo todo, List<DDay.iCal.Components.Todo> list)
        {
            List<DDay.iCal.Components.iCalObject> children = new List<DDay.iCal.Components.iCalObject>();
            // Works on a copy of the children list, so the scan does not depend on the live
            // collection.
            children.AddRange(icalObject.Children);

            int next = children.IndexOf(todo) + 1;
            // Subtasks follow their parent, so a following task is a descendant while its parent
            // is the task or a descendant already found.
            List<string> ids = new List<string>();
            if (todo.Properties["GTASK-TASKID"] != null)
            {
                ids.Add(todo.Properties["GTASK-TASKID"].Value);
            }
            // For example, with children A(id a), B(parent a), C(parent b) and D(parent ""),
            // starting at A yields B and C, and the scan stops at D.
            while (next < children.Count)
            {
                if (children[next].Name == "VTODO")
                {
                    DDay.iCal.Components.Todo tmp = (DDay.iCal.Components.Todo)children[next];
                    string strDst = "";
                    if (tmp.Properties["GTASK-PARENTID"] != null)
                    {
                        strDst = tmp.Properties["GTASK-PARENTID"].Value;
                    }
                    if (strDst == "" || !ids.Contains(strDst))
                    {
                        // not children
                        break;
                    }
                    else
                    {
                        list.Add(tmp);
                        if (tmp.Properties["GTASK-TASKID"] != null)
                        {
                            ids.Add(tmp.Properties["GTASK-TASKID"].Value);
                        }
                    }
                }

                next++;
            }
        }

        /// <summary>
        /// Makes a single list request with default options, so it returns only the first page of
        /// tasks. The result is null when the response is null, and the Items it returns can be
        /// null too.
        /// </summary>
        private IList<Google.Apis.Tasks.v1.Data.Task> GetGoogleModifiedTask(TasksService service)
        {
            // build query
            TasksResource tkReq = service.Tasks;
            Google.Apis.Tasks.v1.Data.Tasks tasks = tkReq.List(calendarInfo.IdOnServer).Execute();
            if (tasks != null)
            {
                return tasks.Items;
            }

            return null;
        }

        /// <summary>
        /// Sends one local change to Google according to its change type.
        /// </summary>
        private void UpdateGoogleTaskByTodo(TasksService service, Google.Apis.Tasks.v1.Data.Tasks tasks, iCalendar ical, iCalendar icalBackup, ChangedTodo changedTodo)
        {
            try
            {
                switch (changedTodo.ChType)
                {
                    case ChangedComponent.ChangeType.Added:
                        ProcessAdded(service, tasks, ical, changedTodo.ObjTodo);
                        break;
                    case ChangedComponent.ChangeType.Modified:
                        ProcessModified(service, tasks, ical, icalBackup, changedTodo.ObjTodo);
                        break;
                    case ChangedComponent.ChangeType.Deleted:
                        if (changedTodo.ObjTodo.Properties.ContainsKey("GTASK-TASKID"))
                        {
                            string id = changedTodo.ObjTodo.Properties["GTASK-TASKID"].Value;
                            service.Tasks.Delete(calendarInfo.IdOnServer, id).Execute();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Rethrows, so one failed change ends the whole sync through SyncWithRemote's
                // handler.
                throw ex;
            }
        }

        private void ProcessAdded(TasksService service, Google.Apis.Tasks.v1.Data.Tasks tasks, iCalendar ical, DDay.iCal.Components.Todo todo)
        {
            Google.Apis.Tasks.v1.Data.Task newTask = new Google.Apis.Tasks.v1.Data.Task();
            if (todo.Summary != null)
            {
                newTask.Title = todo.Summary;
            }
            if (todo.Due != null)
            {
                // The due date goes through a fixed invariant text form before being parsed back
                // into a DateTime.
                newTask.Due = DateTime.Parse(todo.Due.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
            }
            if (todo.Description != null)
            {
                newTask.Notes = todo.Description;
            }
            // Cancelled is sent as completed and InProcess as needsAction; for any other status,
            // Status stays unset.
            switch (todo.Status)
            {
                case TodoStatus.NeedsAction:
                case TodoStatus.InProcess:
                    newTask.Status = "needsAction";
                    break;
                case TodoStatus.Completed:
                case TodoStatus.Cancelled:
                    newTask.Status = "completed";
                    break;
            }

            if (todo.Completed != null)
            {
                newTask.Completed = todo.Completed.UTC;
            }

            // The insert returns the server copy, which carries the new id and a top-level
            // position.
            newTask = service.Tasks.Insert(newTask, calendarInfo.IdOnServer).Execute();

            string parentId = "";
            if (todo.Properties["GTASK-PARENTID"] != null && todo.Properties["GTASK-PARENTID"].Value != "")
            {
                parentId = todo.Properties["GTASK-PARENTID"].Value;
            }

            //Update ics with newTask
            UpdateTodoByGtask(todo, newTask);

            // then go through all todo in ics, update GTASK-PARENTID if it is equal to old todo.UID
            foreach (DDay.iCal.Components.Todo tmp in ical.Todos)
            {
                if (tmp.Properties["GTASK-PARENTID"] != null && tmp.Properties["GTASK-PARENTID"].Value == todo.UID.Value)
                {
                    tmp.Properties["GTASK-PARENTID"].Value = newTask.Id;
                }
            }

            // A failed move is only logged; the task already exists on the server.
            try
            {
                // then set the new position
                TasksResource.MoveRequest mvReq = service.Tasks.Move(calendarInfo.IdOnServer, newTask.Id);
                mvReq.Parent = (parentId == "" ? null : parentId);
                int index = ical.Todos.IndexOf(todo);
                if (index > 0)
                {
                    while (index > 0)
                    {
                        string gtaskParentID = mvReq.Parent == null ? "" : mvReq.Parent;
                        DDay.iCal.Components.Todo tmp = ical.Todos[--index];
                        if (tmp.Properties["GTASK-PARENTID"].Value == gtaskParentID)
                        {
                            mvReq.Previous = tmp.Properties["GTASK-TASKID"].Value;
                            break;
                        }
                    }
                }

                newTask = mvReq.Execute();

                //Update ics with newTask
                UpdateTodoByGtask(todo, newTask);
            }
            catch (Exception ex)
            {
                SysLog.AddLog("Calendar Information:");
                SysLog.AddLog("\tName: " + calendarInfo.Name);
                SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
                SysLog.AddLog("ProcessAdded, exception: " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        private void ProcessModified(TasksService service, Google.Apis.Tasks.v1.Data.Tasks tasks, iCalendar ical, iCalendar icalBackup, DDay.iCal.Components.Todo todo)
        {
            DDay.iCal.Components.Todo todoInBackup = null;
            foreach (DDay.iCal.Components.Todo tmp in icalBackup.Todos)
            {
                if (tmp.UID.Value == todo.UID.Value)
                {
                    todoInBackup = tmp;
                    break;
                }
            }
            Google.Apis.Tasks.v1.Data.Task task = service.Tasks.Get(calendarInfo.IdOnServer, todo.Properties["GTASK-TASKID"].Value).Execute();

            DateTime updatedServer = DateTime.Parse(task.Updated.ToString());
            // 如果google task上已经删除，则不处理
            if (task.Deleted != null && task.Deleted == true)
            {
                return;
            }

            // 只要google上的修改时间不比本地的修改时间晚，就是用本地
            if (todo.Last_Modified == null || updatedServer < todo.Last_Modified)
            {
                // When the local copy is newer or has no modification time, the title and status
                // go to the server only if they differ from the backup. Notes are sent whenever
                // the local description is not null.
                string strSrc = todo.Summary == null ? "" : todo.Summary.Value;
                string strDst = todoInBackup.Summary == null ? "" : todoInBackup.Summary.Value;
                if (strDst != strSrc)
                {
                    task.Title = todo.Summary;
                }

                strSrc = "";
                strDst = "";
                if (todo.Due != null)
                {
                    strSrc = todo.Due.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                }

                if (todoInBackup.Due != null)
                {
                    strDst = todoInBackup.Due.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                }
                if (todo.Due != null && strDst != strSrc)
                {
                    task.Due = DateTime.Parse(strSrc);
                }

                if (todo.Description != null)
                {
                    task.Notes = todo.Description;
                }

                if (todo.Status != todoInBackup.Status)
                {
                    switch (todo.Status)
                    {
                        case TodoStatus.NeedsAction:
                        case TodoStatus.InProcess:
                            task.Status = "needsAction";
                            task.Completed = null;
                            break;
                        case TodoStatus.Completed:
                        case TodoStatus.Cancelled:
                            task.Status = "completed";
                            break;
                    }
                }
            }
            else  // 如果google上的修改时间比较晚， 就用google 上的
            {
                // When the server is newer, a field is taken from the local copy only if the
                // server still equals the backup and the local copy differs. For example, backup
                // "A", server "A", local "B" sends "B", but with server "C" the title stays "C".
                string strSrc = todo.Summary == null ? "" : todo.Summary.Value;
                string strDst = todoInBackup.Summary == null ? "" : todoInBackup.Summary.Value;
                string strNew = task.Title == null ? "" : task.Title;
                // todo、 backup、 new
                // 修改前后，google和ics一致，可以同步google新的数据。如果只修改ics,则鉯ics为主(修改前后google未修改)
                // 如果google上的数据已经被修改了，则忽略本次修改

                if (strDst == strNew && strSrc != strDst)
                {
                    task.Title = todo.Summary;
                }

                strSrc = "";
                strDst = "";
                if (todo.Due != null)
                {
                    strSrc = todo.Due.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                }

                if (todoInBackup.Due != null)
                {
                    strDst = todoInBackup.Due.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                }

                // The server's due date is formatted the same way as the local and backup values,
                // so the three strings can be compared directly.
                string dueNew = task.Due == null ? "" : task.Due.Value.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                if (strDst == dueNew && strSrc != strDst)
                {
                    task.Due = DateTime.Parse(strSrc);
                }

                // 状态修改
                if (todo.Status != todoInBackup.Status)
                {
                    // The backup status is turned into Google's status string so it can be checked
                    // against the server status.
                    string strStatusInBackup = "";
                    switch (todoInBackup.Status)
                    {
                        case TodoStatus.NeedsAction:
                        case TodoStatus.InProcess:
                            strStatusInBackup = "needsAction";
                            break;
                        case TodoStatus.Completed:
                        case TodoStatus.Cancelled:
                            strStatusInBackup = "completed";
                            break;
                    }

                    if (task.Status == strStatusInBackup)
                    {
                        switch (todo.Status)
                        {
                            case TodoStatus.NeedsAction:
                            case TodoStatus.InProcess:
                                task.Status = "needsAction";
                                break;
                            case TodoStatus.Completed:
                            case TodoStatus.Cancelled:
                                task.Status = "completed";
                                break;
                        }
                    }

                }

            }


            // completed
            if (task.Status == "completed")
            {
                if (todo.Completed != null)
                {
                    task.Completed = todo.Completed.UTC;
                }
                else
                {
                    task.Completed = DateTime.Now;
                }
            }
            else
            {
                task.Completed = null;
            }

            // The update sends the whole merged task back under its own id.
            task = service.Tasks.Update(task, calendarInfo.IdOnServer, task.Id).Execute();

            try
            {
                // update position
                TasksResource.MoveRequest mvReq = service.Tasks.Move(calendarInfo.IdOnServer, task.Id);
                // A move is sent only when the local position differs from the server's and the
                // server still has the backup's position, that is, only when the task was moved
                // locally.
                if (todo.Properties["GTASK-POSITION"].Value != task.Position
                    && todoInBackup.Properties["GTASK-POSITION"].Value == task.Position)
                {
                    if (todo.Properties["GTASK-PARENTID"] != null && todo.Properties["GTASK-PARENTID"].Value != "")
                    {
                        mvReq.Parent = todo.Properties["GTASK-PARENTID"].Value;
                    }
                    int index = ical.Todos.IndexOf(todo);
                    if (index > 0)
                    {
                        string gtaskParentID = todo.Properties["GTASK-PARENTID"] == null ? "" : todo.Properties["GTASK-PARENTID"].Value;
                        while (index > 0)
                        {
                            DDay.iCal.Components.Todo tmp = ical.Todos[--index];
                            if (tmp.Properties["GTASK-PARENTID"].Value == gtaskParentID)
                            {
                                mvReq.Previous = tmp.Properties["GTASK-TASKID"].Value;
                                break;
                            }
                        }
                    }

                    // A failed move is caught below and only logged, so the field update above
                    // still stands.
                    task = mvReq.Execute();
                }
            }
            catch (Exception ex)
            {
                SysLog.AddLog("Calendar Information:");
                SysLog.AddLog("\tName: " + calendarInfo.Name);
                SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
                SysLog.AddLog("ProcessModified, exception: " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }
}
