/*
 * Describes one component that differs between two copies of a calendar: the kind of change, event
 * or task, its UID, a timestamp for comparing conflicting changes, and the component itself.
 */
using System;
using DDay.iCal.Components;

namespace BelroFen.Kernel.Calendars
{
    public class ChangedComponent
    {
        public enum ChangeType
        {
            Added = 1,
            Modified,
            Deleted,
        }

        public enum ComponentType
        {
            iCalEvent = 1,
            iCalTodo,
        }

        public ChangeType ChType;
        public ComponentType CoType;
        public String ID;
        public DateTime LastModified;
        /// <summary>
        /// Set on the older side when a local and a remote change share an ID.
        /// </summary>
        public bool Conflicted;

        public UniqueComponent CoreObj;

        public ChangedComponent(ChangeType chType, ComponentType coType)
        {
            this.ChType = chType;
            this.CoType = coType;
        }
    }
}
