// Stands in for the DDay.iCal library: VTIMEZONE and its STANDARD / DAYLIGHT observances.
using System.Collections.Generic;
using DDay.iCal.DataTypes;
using DDay.iCal.Internal;

namespace DDay.iCal.Components
{
    /// <summary>A VTIMEZONE.</summary>
    public class iCalTimeZone : ComponentBase
    {
        /// <summary>An empty zone.</summary>
        public iCalTimeZone()
        {
            Name = "VTIMEZONE";
            TimeZoneInfos = new List<iCalTimeZoneInfo>();
        }

        /// <summary>TZID.</summary>
        public TZID TZID { get; set; }

        /// <summary>LAST-MODIFIED, or null.</summary>
        public iCalDateTime Last_Modified { get; set; }

        /// <summary>The STANDARD and DAYLIGHT observances, written in this order.</summary>
        public List<iCalTimeZoneInfo> TimeZoneInfos { get; set; }

        /// <summary>Observances go to <see cref="TimeZoneInfos"/>.</summary>
        public override void AddChild(iCalObject child)
        {
            if (child is iCalTimeZoneInfo)
            {
                child.Parent = this;
                if (TimeZoneInfos == null)
                {
                    TimeZoneInfos = new List<iCalTimeZoneInfo>();
                }
                TimeZoneInfos.Add((iCalTimeZoneInfo)child);
            }
            else
            {
                base.AddChild(child);
            }
        }

        internal override bool ReadProperty(RawLine line, ParseContext ctx)
        {
            switch (line.Name.ToUpperInvariant())
            {
                case "TZID":
                    TZID = new TZID(line.Value);
                    return true;
                case "LAST-MODIFIED":
                    Last_Modified = DateTimeText.Read(line, ctx);
                    return true;
            }
            return false;
        }

        internal override void WriteTyped(LineWriter w)
        {
            if (TZID != null)
            {
                w.Write("TZID", "", TZID.ID);
            }
            DateTimeText.Write(w, "LAST-MODIFIED", Last_Modified, false);
        }

        internal override IEnumerable<iCalObject> WrittenChildren
        {
            get
            {
                if (TimeZoneInfos != null)
                {
                    foreach (iCalTimeZoneInfo info in TimeZoneInfos)
                    {
                        yield return info;
                    }
                }
                foreach (iCalObject c in Children)
                {
                    yield return c;
                }
            }
        }
    }

    /// <summary>A STANDARD or DAYLIGHT observance of a VTIMEZONE.</summary>
    public class iCalTimeZoneInfo : ComponentBase
    {
        /// <summary>An observance named "STANDARD" or "DAYLIGHT"; it is not added to the parent.</summary>
        public iCalTimeZoneInfo(string name, iCalObject parent)
        {
            Name = name;
            Parent = parent;
        }

        /// <summary>DTSTART (the onset, in local time), or null.</summary>
        public iCalDateTime DTStart { get; set; }

        /// <summary>The same value as <see cref="DTStart"/>.</summary>
        public iCalDateTime Start
        {
            get { return DTStart; }
            set { DTStart = value; }
        }

        /// <summary>TZOFFSETFROM.</summary>
        public UTC_Offset TZOffsetFrom { get; set; }

        /// <summary>TZOFFSETTO.</summary>
        public UTC_Offset TZOffsetTo { get; set; }

        /// <summary>TZNAME, or null.</summary>
        public string TimeZoneName { get; set; }

        /// <summary>RRULEs of the onsets, or null.</summary>
        public RecurrencePattern[] RRule { get; set; }

        internal override bool ReadProperty(RawLine line, ParseContext ctx)
        {
            switch (line.Name.ToUpperInvariant())
            {
                case "DTSTART":
                    DTStart = DateTimeText.Read(line, ctx);
                    return true;
                case "TZOFFSETFROM":
                    TZOffsetFrom = new UTC_Offset(line.Value);
                    return true;
                case "TZOFFSETTO":
                    TZOffsetTo = new UTC_Offset(line.Value);
                    return true;
                case "TZNAME":
                    if (line.ParamText.Length > 0)
                    {
                        return false;
                    }
                    TimeZoneName = line.Value;
                    return true;
                case "RRULE":
                    RRule = RecurringComponent.Append(RRule, RecurrencePattern.Parse(line.Value));
                    return true;
            }
            return false;
        }

        internal override void WriteTyped(LineWriter w)
        {
            DateTimeText.Write(w, "DTSTART", DTStart, false);
            if (TZOffsetFrom != null)
            {
                w.Write("TZOFFSETFROM", "", TZOffsetFrom.ToString());
            }
            if (TZOffsetTo != null)
            {
                w.Write("TZOFFSETTO", "", TZOffsetTo.ToString());
            }
            if (TimeZoneName != null)
            {
                w.Write("TZNAME", "", TimeZoneName);
            }
            if (RRule != null)
            {
                foreach (RecurrencePattern rp in RRule)
                {
                    if (rp != null)
                    {
                        w.Write("RRULE", "", rp.ToText(false));
                    }
                }
            }
        }
    }
}
