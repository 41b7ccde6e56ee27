/*
 * Wraps a changed task, taking its UID as the ID and a timestamp used to decide which side wins
 * when the same UID changed on both sides.
 */
using System;
using DDay.iCal.Components;

namespace BelroFen.Kernel.Calendars
{
    public class ChangedTodo : ChangedComponent
    {
        public Todo ObjTodo;

        public ChangedTodo(Todo objTodo, ChangedComponent.ChangeType chType)
            : base(chType, ChangedComponent.ComponentType.iCalTodo)
        {
            this.ObjTodo = objTodo;

            this.ID = ObjTodo.UID;

            // Prefers LAST-MODIFIED, then DTSTAMP; an unstamped task is dated ten years back, so
            // it loses against a recently stamped change to the same UID.
            if (objTodo.Last_Modified != null)
                this.LastModified = objTodo.Last_Modified.Value;
            else if (objTodo.DTStamp != null)
                this.LastModified = objTodo.DTStamp.Value;
            else if (objTodo.DTStamp == null && objTodo.Last_Modified == null)
                this.LastModified = DateTime.Now.AddYears(-10);

            CoreObj = objTodo;
        }
    }
}
