/*
 * Synchronizes a locally stored calendar with a CalDAV collection in both directions, using a
 * backup file at the local path plus "_bak" as the last agreed state. SyncWithRemote compares the
 * server CTag with the one stored in the backup, and downloads and diffs the remote ICS only when
 * they differ. The local calendar is always diffed against the backup. Changes made on both sides
 * are resolved by timestamp. Local changes are then uploaded one by one, remote changes are merged
 * into the local calendar under ObjcalendarLock, and the resulting calendar and CTag are written
 * to both files.
 */
using System;
using System.Collections.Generic;

using DDay.iCal.Components;
using DDay.iCal;

namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// CalendarType "iCloud" is narrowed to "iCloudEvent" or "iCloudTodo" when uploads reveal which
    /// component kind the collection accepts, and the creation checks below consult it.
    /// </summary>
    internal class DavCalendar : BaseCalendar
    {
        public DavCalendar(CalendarInfo info, DDay.iCal.iCalendar calObj = null)
            : base(info, calObj)
        {
        }

        #region Public Methods

        /// <summary>
        /// Checks the base event permission, then refuses events on a calendar learned to hold only
        /// tasks.
        /// </summary>
        public override bool CanCreateEvent()
        {
            return base.CanCreateEvent() &&
                   calendarInfo.CalendarType != "iCloudTodo";
        }

        public override bool CanCreateTodo()
        {
            // Checks the base task permission, then refuses tasks on a calendar learned to hold
            // only events.
            return base.CanCreateTodo() &&
                   calendarInfo.CalendarType != "iCloudEvent";
        }

        /// <summary>
        /// Sync calendar informations with remote calendar.
        /// The Last_Modified property is the most important property which MUST be supported. Because the ical Library use the LastModified to judge if it is needed to be updated.
        /// </summary>
        /// <returns>true if update event successfully.</returns>
        public override bool SyncWithRemote()
        {
            SysLog.AddLog("Calendar Information:");
            SysLog.AddLog("\tName: " + calendarInfo.Name);
            SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
            SysLog.AddLog("\t Sync Start.");
            try
            {
                bool isLocalUpdated = false;
                bool isRemoteUpdated = false;

                CalDavServer server = new CalDavServer(accountInfo.AccountID, accountInfo.Password,
                                                        calendarInfo.IdOnServer);
                DDay.iCal.iCalendar remoteCal = null;

                DDay.iCal.iCalendar ical_bak =
                    BaseCalendar.LoadCalendar(calendarInfo.LocalPath + "_bak");

                // An absent DCCTAG property is added so the CTag comparison below can read its
                // Value.
                if (ical_bak.Properties["DCCTAG"] == null)
                    ical_bak.AddProperty("DCCTAG", "");

                List<ChangedComponent> remoteChanges = new List<ChangedComponent>();
                //如果本地缓存的远端CTag和目前的CTag不一致，则为远端修改
                string ctag = server.GetCTag();
                // Matching tags mean the collection is unchanged since the last sync, so remoteCal
                // stays null and remoteChanges stays empty.
                if (ctag != ical_bak.Properties["DCCTAG"].Value)
                {
                    remoteCal = server.GetCalendarICS();

                    isRemoteUpdated = true;
                    // The same diff routine is reused, comparing the downloaded calendar with the
                    // backup instead of the local one.
                    remoteChanges = GetLocalChangedComponent(remoteCal, ical_bak);
                }
                //将本地和本地缓存做对比查看文件变更列表
                var localChanges = GetLocalChangedComponent(icalObject, ical_bak);

                // Runs before either side is applied, so an ID changed on both sides is applied
                // from one side only.
                HandleConflict(localChanges, remoteChanges);

                if (localChanges.Count < 1 && remoteChanges.Count < 1)
                {
                    SysLog.AddLog("Calendar Information:");
                    SysLog.AddLog("\tName: " + calendarInfo.Name);
                    SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
                    SysLog.AddLog("\t nothing need to be sync.");
                    //nothing changed.
                    return true;
                }

                if (localChanges.Count > 0)
                {
                    UpdateRemoteICS(localChanges, ical_bak, server);
                    // Uploading changes the server CTag, so it is read again; storing the earlier
                    // tag would make the next sync treat this upload as a remote change.
                    ctag = server.GetCTag();

                    isLocalUpdated = true;
                }

                if (remoteChanges.Count > 0)
                {
                    lock (ObjcalendarLock)
                    {
                        // Remote time zones are added first so that merged remote components can
                        // find the zones they reference.
                        MergeTimeZone(icalObject, remoteCal);

                        BaseCalendar.SaveCalendar(calendarInfo.LocalPath, icalObject);
                    }

                    // Takes the lock per item rather than around the whole batch.
                    UpdateLocalICS(remoteChanges);

                    isRemoteUpdated = true;
                }

                if (isLocalUpdated || isRemoteUpdated)
                {
                    // Both files end with the same content and CTag, so the next diff starts from
                    // this merged state.
                    lock (ObjcalendarLock)
                    {
                        if (icalObject.Properties["DCCTAG"] == null)
                            icalObject.AddProperty("DCCTAG", "");
                        icalObject.Properties["DCCTAG"].Value = ctag;

                        BaseCalendar.SaveCalendar(calendarInfo.LocalPath, icalObject);
                    }
                    BaseCalendar.SaveCalendar(calendarInfo.LocalPath + "_bak", icalObject);
                }

                // remoteCal is null whenever the CTag matched and nothing was downloaded.
                if (remoteCal != null)
                    remoteCal.Dispose();
                if (ical_bak != null)
                    ical_bak.Dispose();

                // A successful pass clears any error left by an earlier failed sync.
                calendarInfo.ErrorOccurred = false;
                calendarInfo.ErrorMsg = "";

                SysLog.AddLog("Calendar Information:");
                SysLog.AddLog("\tName: " + calendarInfo.Name);
                SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
                SysLog.AddLog("\t Sync Start.");

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one rethrown from an upload, is recorded on the
                // calendar info and reported as false instead of propagating to the caller.
                calendarInfo.ErrorOccurred = true;
                calendarInfo.ErrorMsg =
                    Languages.FmtResString("ErrorCalendarSync", calendarInfo.Name, ex.Message);

                SysLog.AddLog("Calendar Information:");
                SysLog.AddLog("\tName: " + calendarInfo.Name);
                SysLog.AddLog("\tType: " + calendarInfo.CalendarType);
                SysLog.AddLog("SyncWithRemote, exception: " + ex.Message + "\n" + ex.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// 更新本地ICS
        /// </summary>
        /// <param name="list"></param>
        private void UpdateLocalICS(List<ChangedComponent> list)
        {
            // Each item gets its own lock acquisition, so other threads can reach the calendar
            // between items; ClearEvaluation follows every change so later evaluation works from
            // the updated components.
            foreach (var obj in list)
            {
                lock (ObjcalendarLock)
                {
                    if (obj.ChType == ChangedComponent.ChangeType.Added)
                        icalObject.AddChild(obj.CoreObj);
                    if (obj.ChType == ChangedComponent.ChangeType.Deleted)
                        RemoveETItem(icalObject, obj);
                    if (obj.ChType == ChangedComponent.ChangeType.Modified)
                        UpdateETItem(icalObject, obj);
                    icalObject.ClearEvaluation();
                }
            }
        }

        /// <summary>
        /// 更新CalDAV上的ICS
        /// </summary>
        /// <param name="list"></param>
        /// <param name="ical_bak"></param>
        /// <param name="server"></param>
        private void UpdateRemoteICS(List<ChangedComponent> list, DDay.iCal.iCalendar ical_bak, CalDavServer server)
        {
            // Components are uploaded one at a time, and the backup is updated alongside each so
            // it tracks what the server has accepted.
            foreach (var obj in list)
            {
                try
                {
                    UpdateCalDAVComponent(obj, ical_bak, server);
                    // A successful upload to a calendar still typed "iCloud" shows which kind it
                    // accepts, so the type is narrowed to that kind.
                    if (calendarInfo.CalendarType == "iCloud")
                    {
                        if (obj.CoType == ChangedComponent.ComponentType.iCalEvent)
                            calendarInfo.CalendarType = "iCloudEvent";
                        else if (obj.CoType == ChangedComponent.ComponentType.iCalTodo)
                            calendarInfo.CalendarType = "iCloudTodo";
                    }
                }
                catch (Exception valexp)
                {
                    //405 not allowed
                    if (valexp.Message != null && valexp.Message.Contains("(405)") &&
                        obj.ChType == ChangedComponent.ChangeType.Added &&
                        calendarInfo.CalendarType == "iCloud")
                    {
                        // A 405 when adding to an untyped iCloud calendar is read as a refusal of
                        // this component kind: the local item is deleted, the calendar is typed
                        // for the other kind, and NeedSave is raised for the changed type.
                        if (obj.CoType == ChangedComponent.ComponentType.iCalEvent)
                        {
                            DeleteEvent(((ChangedEvent)obj).ObjEvent);
                            calendarInfo.CalendarType = "iCloudTodo";
                            calendarInfo.NeedSave = true;
                        }
                        else if (obj.CoType == ChangedComponent.ComponentType.iCalTodo)
                        {
                            DeleteTodo(((ChangedTodo)obj).ObjTodo);
                            calendarInfo.CalendarType = "iCloudEvent";
                            calendarInfo.NeedSave = true;
                        }
                    }
                    else
                    {
                        // Any other failure stops the remaining uploads, skips the backup CTag
                        // update below and reaches the catch in SyncWithRemote.
                        throw valexp;
                    }
                }
            }

            if (ical_bak.Properties["DCCTAG"] == null)
                ical_bak.AddProperty("DCCTAG", "");
            // The backup records the CTag read after all uploads, so it matches the server state
            // that includes them.
            ical_bak.Properties["DCCTAG"].Value = server.GetCTag();
            BaseCalendar.SaveCalendar(calendarInfo.LocalPath + "_bak", ical_bak);
        }

        /// <summary>
        /// Sends one change to the server and mirrors it in the backup: Added copies the component
        /// into the backup, Deleted removes it, and Modified removes the old entry before copying
        /// the new one. It returns the server's result, except that a deletion reports true.
        /// </summary>
        private bool UpdateCalDAVComponent(ChangedComponent obj, DDay.iCal.iCalendar ical_bak, CalDavServer server)
        {
            bool isUpdated;
            switch (obj.ChType)
            {
                case ChangedComponent.ChangeType.Added:
                    isUpdated = server.AddUniqueComponent(obj.CoreObj);
                    obj.CoreObj.Copy(ical_bak);
                    return isUpdated;
                case ChangedComponent.ChangeType.Deleted:
                    isUpdated = server.DeleteUniqueComponent(obj.CoreObj);
                    ical_bak.RemoveChild(obj.CoreObj);
                    return true;
                case ChangedComponent.ChangeType.Modified:
                    isUpdated = server.ModifyUniqueComponent(obj.CoreObj);
                    ical_bak.RemoveChild(obj.CoreObj);
                    obj.CoreObj.Copy(ical_bak);
                    return isUpdated;
            }
            return false;
        }

        private static void MergeTimeZone(DDay.iCal.iCalendar ical, DDay.iCal.iCalendar icalRemote)
        {
            // Adds each remote time zone whose TZID text is missing locally and leaves existing
            // local zones as they are. For example, remote zones A and B against a local A add
            // only B.
            foreach (iCalTimeZone tzRemote in icalRemote.TimeZones)
            {
                bool exists = false;
                foreach (iCalTimeZone tzLocal in ical.TimeZones)
                {
                    if (tzLocal.TZID.ToString() == tzRemote.TZID.ToString())
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                    ical.AddChild(tzRemote);
            }
        }

        /// <summary>
        /// Pairs every local change with every remote change by ID. For each pair, the side with
        /// the older LastModified is flagged, and ties flag the local side. Flagged entries are
        /// then dropped from both lists. Example: local 10:00 and remote 10:05 keep only the remote
        /// change; local 10:05 and remote 10:00 keep only the local one.
        /// </summary>
        private static void HandleConflict(List<ChangedComponent> local, List<ChangedComponent> remote)
        {
            foreach (var itemLocal in local)
            {
                foreach (var itemRemote in remote)
                {
                    if (itemRemote.ID == itemLocal.ID)
                    {
                        if (itemRemote.LastModified >= itemLocal.LastModified)
                            itemLocal.Conflicted = true;
                        else
                            itemRemote.Conflicted = true;
                    }
                }
            }
            remote.RemoveAll(IsConflicted);
            local.RemoveAll(IsConflicted);
        }

        private static bool IsConflicted(ChangedComponent item)
        {
            return item.Conflicted;
        }

        private static void RemoveETItem(DDay.iCal.iCalendar cal, ChangedComponent item)
        {
            if (item.CoType == ChangedComponent.ComponentType.iCalEvent)
            {
                var objEvent = (Event) item.CoreObj;
                // A recurrence exception shares the UID of its series, so it is found by UID and
                // Recurrence_ID together.
                if (objEvent.Recurrence_ID == null)
                {
                    // An event without Recurrence_ID is looked up directly by UID.
                    var objDelete = cal.Events[item.ID];
                    cal.RemoveChild(objDelete);
                }
                else
                {
                    Event objChange = null;
                    // Scans for the instance whose UID and Recurrence_ID both match; if none
                    // matches, nothing is removed.
                    foreach (Event objEventInItem in cal.Events)
                    {
                        if (objEventInItem.UID.Value == objEvent.UID.Value && objEventInItem.Recurrence_ID == objEvent.Recurrence_ID)
                        {
                            objChange = objEventInItem;
                            break;
                        }
                    }
                    if (objChange != null)
                        cal.RemoveChild(objChange);
                }
            }
            // Tasks are looked up by UID alone.
            if (item.CoType == ChangedComponent.ComponentType.iCalTodo)
            {
                var objDeleteTodo = cal.Todos[item.ID];
                cal.RemoveChild(objDeleteTodo);
            }
        }

        /// <summary>
        /// A modification is applied as remove then add, so the incoming component replaces the
        /// stored instance whole instead of having properties merged into it.
        /// </summary>
        private static void UpdateETItem(DDay.iCal.iCalendar cal, ChangedComponent item)
        {
            RemoveETItem(cal, item);
            cal.AddChild(item.CoreObj);
        }

        #endregion
    }
}
