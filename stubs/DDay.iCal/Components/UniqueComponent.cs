// Stands in for the DDay.iCal library: components with a UID, and recurring components.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using DDay.iCal.DataTypes;
using DDay.iCal.Internal;

namespace DDay.iCal.Components
{
    /// <summary>A component identified by UID (VEVENT, VTODO).</summary>
    public class UniqueComponent : ComponentBase
    {
        /// <summary>A new unique identifier.</summary>
        public static string NewUID()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>UID.</summary>
        public Text UID { get; set; }

        /// <summary>DTSTAMP, or null.</summary>
        public iCalDateTime DTStamp { get; set; }

        /// <summary>LAST-MODIFIED, or null.</summary>
        public iCalDateTime Last_Modified { get; set; }

        /// <summary>CREATED, or null.</summary>
        public iCalDateTime Created { get; set; }

        /// <summary>Same UID and same RECURRENCE-ID (both absent, or the same instant).</summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            UniqueComponent other = obj as UniqueComponent;
            return other != null && other.GetType() == GetType() && SameIdentity(other);
        }

        /// <summary>Hash of the UID.</summary>
        public override int GetHashCode()
        {
            return UID == null || UID.Value == null ? 0 : UID.Value.GetHashCode();
        }

        internal bool SameIdentity(UniqueComponent other)
        {
            if (UID == null || other.UID == null || UID.Value != other.UID.Value)
            {
                return false;
            }
            RecurringComponent a = this as RecurringComponent;
            RecurringComponent b = other as RecurringComponent;
            return (a == null ? null : a.Recurrence_ID) == (b == null ? null : b.Recurrence_ID);
        }

        internal override bool ReadProperty(RawLine line, ParseContext ctx)
        {
            switch (line.Name.ToUpperInvariant())
            {
                case "UID":
                    UID = line.Value;
                    return true;
                case "DTSTAMP":
                    DTStamp = DateTimeText.Read(line, ctx);
                    return true;
                case "LAST-MODIFIED":
                    Last_Modified = DateTimeText.Read(line, ctx);
                    return true;
                case "CREATED":
                    Created = DateTimeText.Read(line, ctx);
                    return true;
            }
            return false;
        }

        /// <summary>A component read without UID gets one derived from its text, the same on every read.</summary>
        internal override void EndParse(string componentText)
        {
            if (UID == null)
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(componentText));
                    UID = new Guid(hash).ToString();
                }
            }
        }

        internal override void WriteTyped(LineWriter w)
        {
            if (UID != null && UID.Value != null)
            {
                w.Write("UID", "", UID.Value);
            }
            DateTimeText.Write(w, "DTSTAMP", DTStamp, false);
            DateTimeText.Write(w, "CREATED", Created, false);
            DateTimeText.Write(w, "LAST-MODIFIED", Last_Modified, false);
        }
    }

    /// <summary>A list of components that can also be looked up by UID.</summary>
    public class UniqueComponentList<T> : List<T> where T : UniqueComponent
    {
        internal UniqueComponentList(IEnumerable<T> items)
            : base(items)
        {
        }

        /// <summary>The component with the UID (preferring one without RECURRENCE-ID), or null.</summary>
        public T this[string uid]
        {
            get
            {
                T found = null;
                foreach (T item in this)
                {
                    if (item.UID == null || item.UID.Value != uid)
                    {
                        continue;
                    }
                    RecurringComponent rc = item as RecurringComponent;
                    if (rc == null || rc.Recurrence_ID == null)
                    {
                        return item;
                    }
                    if (found == null)
                    {
                        found = item;
                    }
                }
                return found;
            }
        }
    }

    /// <summary>The common part of events and to-dos: start, texts, rules, exceptions, alarms.</summary>
    public class RecurringComponent : UniqueComponent
    {
        private List<Alarm> alarms = new List<Alarm>();

        /// <summary>DTSTART, or null.</summary>
        public iCalDateTime DTStart { get; set; }

        /// <summary>The same value as <see cref="DTStart"/>.</summary>
        public iCalDateTime Start
        {
            get { return DTStart; }
            set { DTStart = value; }
        }

        /// <summary>SUMMARY, or null.</summary>
        public Text Summary { get; set; }

        /// <summary>DESCRIPTION, or null.</summary>
        public Text Description { get; set; }

        /// <summary>One entry per CATEGORIES line, or null.</summary>
        public TextCollection[] Categories { get; set; }

        /// <summary>RRULEs, or null when the component does not recur.</summary>
        public RecurrencePattern[] RRule { get; set; }

        /// <summary>One entry per EXDATE line, or null.</summary>
        public RecurrenceDates[] ExDate { get; set; }

        /// <summary>RECURRENCE-ID of an overriding instance, or null for a master.</summary>
        public iCalDateTime Recurrence_ID { get; set; }

        /// <summary>The VALARMs written inside this component (never null when read).</summary>
        public List<Alarm> Alarms
        {
            get
            {
                if (alarms == null)
                {
                    alarms = new List<Alarm>();
                }
                return alarms;
            }
            set { alarms = value; }
        }

        /// <summary>Appends a CATEGORIES entry.</summary>
        public void AddCategory(string category)
        {
            Categories = Append(Categories, new TextCollection(category));
        }

        /// <summary>Appends an alarm and makes this its parent.</summary>
        public void AddAlarm(Alarm alarm)
        {
            alarm.Parent = this;
            Alarms.Add(alarm);
        }

        /// <summary>Adds an EXDATE value.</summary>
        public void AddSingleException(iCalDateTime dt)
        {
            if (ExDate == null || ExDate.Length == 0)
            {
                ExDate = new RecurrenceDates[] { new RecurrenceDates() };
            }
            ExDate[ExDate.Length - 1].Add(dt);
        }

        /// <summary>Alarms go to <see cref="Alarms"/>; other components to the children.</summary>
        public override void AddChild(iCalObject child)
        {
            if (child is Alarm)
            {
                AddAlarm((Alarm)child);
            }
            else
            {
                base.AddChild(child);
            }
        }

        /// <summary>Alarms are taken out of <see cref="Alarms"/>.</summary>
        public override void RemoveChild(iCalObject child)
        {
            if (child is Alarm)
            {
                int index = Alarms.FindIndex(a => ReferenceEquals(a, child));
                if (index >= 0)
                {
                    Alarms.RemoveAt(index);
                }
                return;
            }
            base.RemoveChild(child);
        }

        internal static T[] Append<T>(T[] array, T item)
        {
            int length = array == null ? 0 : array.Length;
            T[] result = new T[length + 1];
            if (array != null)
            {
                array.CopyTo(result, 0);
            }
            result[length] = item;
            return result;
        }

        /// <summary>True for all-day components (DTSTART is a DATE).</summary>
        internal virtual bool AllDay
        {
            get { return DTStart != null && !DTStart.HasTime; }
        }

        /// <summary>The nominal length of one instance.</summary>
        internal virtual TimeSpan InstanceLength
        {
            get { return TimeSpan.Zero; }
        }

        /// <summary>The end of an instance that starts at <paramref name="start"/>.</summary>
        internal virtual iCalDateTime InstanceEnd(iCalDateTime start)
        {
            return start + InstanceLength;
        }

        internal override bool ReadProperty(RawLine line, ParseContext ctx)
        {
            switch (line.Name.ToUpperInvariant())
            {
                case "DTSTART":
                    DTStart = DateTimeText.Read(line, ctx);
                    return true;
                case "SUMMARY":
                    Summary = TextEscaping.Unescape(line.Value);
                    return true;
                case "DESCRIPTION":
                    Description = TextEscaping.Unescape(line.Value);
                    return true;
                case "CATEGORIES":
                    List<string> values = new List<string>();
                    foreach (string s in TextEscaping.SplitList(line.Value))
                    {
                        values.Add(TextEscaping.Unescape(s));
                    }
                    Categories = Append(Categories, new TextCollection(values));
                    return true;
                case "RRULE":
                    RRule = Append(RRule, RecurrencePattern.Parse(line.Value));
                    return true;
                case "EXDATE":
                    ExDate = Append(ExDate, DateTimeText.ReadDates(line, ctx));
                    return true;
                case "RECURRENCE-ID":
                    Recurrence_ID = DateTimeText.Read(line, ctx);
                    return true;
            }
            return base.ReadProperty(line, ctx);
        }

        internal override void AttachParsed(iCalObject child)
        {
            AddChild(child);
        }

        internal override void WriteTyped(LineWriter w)
        {
            base.WriteTyped(w);
            DateTimeText.Write(w, "DTSTART", DTStart, AllDay);
            WriteOwn(w);
            DateTimeText.Write(w, "RECURRENCE-ID", Recurrence_ID, false);
            if (Summary != null && Summary.Value != null)
            {
                w.Write("SUMMARY", "", TextEscaping.Escape(Summary.Value));
            }
            if (Description != null && Description.Value != null)
            {
                w.Write("DESCRIPTION", "", TextEscaping.Escape(Description.Value));
            }
            if (Categories != null)
            {
                foreach (TextCollection tc in Categories)
                {
                    if (tc != null)
                    {
                        w.Write("CATEGORIES", "", tc.ToValueText());
                    }
                }
            }
            if (RRule != null)
            {
                foreach (RecurrencePattern rp in RRule)
                {
                    if (rp != null)
                    {
                        w.Write("RRULE", "", rp.ToText(AllDay));
                    }
                }
            }
            if (ExDate != null)
            {
                foreach (RecurrenceDates rd in ExDate)
                {
                    if (rd != null)
                    {
                        DateTimeText.WriteDates(w, "EXDATE", rd);
                    }
                }
            }
        }

        /// <summary>Writes the properties of the concrete kind (after DTSTART).</summary>
        internal virtual void WriteOwn(LineWriter w)
        {
        }

        internal override IEnumerable<iCalObject> WrittenChildren
        {
            get
            {
                foreach (Alarm a in Alarms)
                {
                    yield return a;
                }
                foreach (iCalObject c in Children)
                {
                    yield return c;
                }
            }
        }
    }
}
