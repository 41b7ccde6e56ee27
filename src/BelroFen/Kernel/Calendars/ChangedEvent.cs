/*
 * Wraps a changed event, taking its UID as the ID and a timestamp used to pick the winner when the
 * same UID changed both locally and remotely.
 */
using System;
using DDay.iCal.Components;

namespace BelroFen.Kernel.Calendars
{
    public class ChangedEvent : ChangedComponent
    {
        public Event ObjEvent;

        public ChangedEvent(Event objEvent, ChangedComponent.ChangeType chType)
            : base(chType, ChangedComponent.ComponentType.iCalEvent)
        {
            this.ObjEvent = objEvent;
            this.ID = ObjEvent.UID;

            // Falls back from LAST-MODIFIED to DTSTAMP; with neither, ten years before now is
            // used, so the change loses conflicts against a recently stamped change.
            if (objEvent.Last_Modified != null)
                this.LastModified = objEvent.Last_Modified.Value;
            else if (objEvent.DTStamp != null)
                this.LastModified = objEvent.DTStamp.Value;
            else if (objEvent.DTStamp == null && objEvent.Last_Modified == null)
                this.LastModified = DateTime.Now.AddYears(-10);

            CoreObj = objEvent;
        }
    }
}
