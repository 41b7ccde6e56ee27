// Stands in for the DDay.iCal library: the VCALENDAR object, loading and occurrences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using DDay.iCal.Internal;

namespace DDay.iCal
{
    /// <summary>A VCALENDAR: its properties and, in file order, its components.</summary>
    public class iCalendar : iCalObject, IDisposable
    {
        private const string DefaultProductId = "-//BelroFen//iCalendar 2.0//EN";
        private string productId;

        /// <summary>An empty calendar.</summary>
        public iCalendar()
        {
            Name = "VCALENDAR";
        }

        /// <summary>Reads the first VCALENDAR of a file (the file is closed in every case).</summary>
        public static iCalendar LoadFromFile(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return LoadFromStream(stream);
            }
        }

        /// <summary>Reads the first VCALENDAR of a stream of UTF-8 text; null when there is none.</summary>
        public static iCalendar LoadFromStream(Stream stream)
        {
            string text;
            using (StreamReader reader = new StreamReader(stream, new UTF8Encoding(false), true, 4096, true))
            {
                text = reader.ReadToEnd();
            }
            ParseContext ctx = new ParseContext();
            foreach (iCalObject obj in IcsParser.Parse(text, ctx))
            {
                iCalendar cal = obj as iCalendar;
                if (cal != null)
                {
                    ctx.Resolve(cal);
                    return cal;
                }
            }
            return null;
        }

        /// <summary>The VEVENT children, in order.</summary>
        public UniqueComponentList<Event> Events
        {
            get { return new UniqueComponentList<Event>(OfType<Event>()); }
        }

        /// <summary>The VTODO children, in order.</summary>
        public UniqueComponentList<Todo> Todos
        {
            get { return new UniqueComponentList<Todo>(OfType<Todo>()); }
        }

        /// <summary>The VTIMEZONE children, in order; setting replaces them.</summary>
        public List<iCalTimeZone> TimeZones
        {
            get { return new List<iCalTimeZone>(OfType<iCalTimeZone>()); }
            set
            {
                Children.RemoveAll(c => c is iCalTimeZone);
                if (value != null)
                {
                    foreach (iCalTimeZone tz in value)
                    {
                        AddChild(tz);
                    }
                }
            }
        }

        /// <summary>A new component with a fresh UID and DTSTAMP, appended to this calendar.</summary>
        public T Create<T>() where T : UniqueComponent, new()
        {
            T item = new T();
            item.UID = UniqueComponent.NewUID();
            DateTime now = DateTime.UtcNow;
            item.DTStamp = new iCalDateTime(new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc));
            AddChild(item);
            return item;
        }

        /// <summary>Occurrences are computed on every query, so there is nothing to clear.</summary>
        public void ClearEvaluation()
        {
        }

        /// <summary>Every instance of every event and to-do that overlaps the range, sorted by start.</summary>
        public List<Occurrence> GetOccurrences(iCalDateTime from, iCalDateTime to)
        {
            DateTime fromUtc = from.UTC;
            DateTime toUtc = to.UTC;
            Dictionary<string, List<iCalDateTime>> overrides = new Dictionary<string, List<iCalDateTime>>();
            foreach (iCalObject child in Children)
            {
                RecurringComponent rc = child as RecurringComponent;
                if (rc != null && rc.Recurrence_ID != null && rc.UID != null && rc.UID.Value != null)
                {
                    string key = rc.GetType().Name + "\n" + rc.UID.Value;
                    if (!overrides.ContainsKey(key))
                    {
                        overrides[key] = new List<iCalDateTime>();
                    }
                    overrides[key].Add(rc.Recurrence_ID);
                }
            }
            List<Occurrence> list = new List<Occurrence>();
            foreach (iCalObject child in Children)
            {
                RecurringComponent rc = child as RecurringComponent;
                if (rc == null)
                {
                    continue;
                }
                List<iCalDateTime> ids = null;
                if (rc.Recurrence_ID == null && rc.UID != null && rc.UID.Value != null)
                {
                    overrides.TryGetValue(rc.GetType().Name + "\n" + rc.UID.Value, out ids);
                }
                list.AddRange(Occurrences.Evaluate(rc, fromUtc, toUtc, ids ?? new List<iCalDateTime>()));
            }
            StableSort(list);
            return list;
        }

        /// <summary>As <see cref="GetOccurrences(iCalDateTime, iCalDateTime)"/>, for local or UTC times.</summary>
        public List<Occurrence> GetOccurrences(DateTime from, DateTime to)
        {
            return GetOccurrences(new iCalDateTime(from), new iCalDateTime(to));
        }

        /// <summary>Nothing to release.</summary>
        public void Dispose()
        {
        }

        private IEnumerable<T> OfType<T>() where T : iCalObject
        {
            foreach (iCalObject child in Children)
            {
                T item = child as T;
                if (item != null)
                {
                    yield return item;
                }
            }
        }

        private static void StableSort(List<Occurrence> list)
        {
            List<KeyValuePair<int, Occurrence>> keyed = new List<KeyValuePair<int, Occurrence>>();
            for (int i = 0; i < list.Count; i++)
            {
                keyed.Add(new KeyValuePair<int, Occurrence>(i, list[i]));
            }
            keyed.Sort((a, b) =>
            {
                int c = a.Value.CompareTo(b.Value);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            list.Clear();
            foreach (KeyValuePair<int, Occurrence> k in keyed)
            {
                list.Add(k.Value);
            }
        }

        #region Reading and writing

        internal override bool ReadProperty(RawLine line, ParseContext ctx)
        {
            switch (line.Name.ToUpperInvariant())
            {
                case "VERSION":
                    // The VERSION value is read and dropped, and WriteTyped always writes 2.0.
                    // DDay.iCal instead keeps the value it read in the calendar's Version
                    // property.
                    return true;
                case "PRODID":
                    productId = line.Value;
                    return true;
            }
            return false;
        }

        internal override void WriteTyped(LineWriter w)
        {
            w.Write("VERSION", "", "2.0");
            w.Write("PRODID", "", productId ?? DefaultProductId);
        }

        #endregion
    }

    /// <summary>A list of calendars.</summary>
    public class iCalendarCollection : List<iCalendar>
    {
    }
}
