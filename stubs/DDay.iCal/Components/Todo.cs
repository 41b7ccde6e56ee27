// Stands in for the DDay.iCal library: VTODO.
using System;
using System.Globalization;
using DDay.iCal.DataTypes;
using DDay.iCal.Internal;

namespace DDay.iCal.Components
{
    /// <summary>A VTODO.</summary>
    public class Todo : RecurringComponent
    {
        /// <summary>An empty to-do.</summary>
        public Todo()
        {
            Name = "VTODO";
        }

        /// <summary>DUE, or null.</summary>
        public iCalDateTime Due { get; set; }

        /// <summary>STATUS (<see cref="TodoStatus.None"/> when absent).</summary>
        public TodoStatus Status { get; set; }

        /// <summary>PRIORITY, or null.</summary>
        public int? Priority { get; set; }

        /// <summary>PERCENT-COMPLETE, or null.</summary>
        public int? Percent_Complete { get; set; }

        /// <summary>COMPLETED, or null.</summary>
        public iCalDateTime Completed { get; set; }

        private static readonly string[] StatusNames = { "", "NEEDS-ACTION", "IN-PROCESS", "COMPLETED", "CANCELLED" };

        internal override TimeSpan InstanceLength
        {
            get { return DTStart != null && Due != null ? Due - DTStart : TimeSpan.Zero; }
        }

        internal override bool ReadProperty(RawLine line, ParseContext ctx)
        {
            switch (line.Name.ToUpperInvariant())
            {
                case "DUE":
                    Due = DateTimeText.Read(line, ctx);
                    return true;
                case "COMPLETED":
                    Completed = DateTimeText.Read(line, ctx);
                    return true;
                case "PRIORITY":
                    Priority = int.Parse(line.Value.Trim(), CultureInfo.InvariantCulture);
                    return true;
                case "PERCENT-COMPLETE":
                    Percent_Complete = int.Parse(line.Value.Trim(), CultureInfo.InvariantCulture);
                    return true;
                case "STATUS":
                    int i = Array.IndexOf(StatusNames, line.Value.Trim().ToUpperInvariant());
                    if (i > 0)
                    {
                        Status = (TodoStatus)i;
                        return true;
                    }
                    return false;
            }
            return base.ReadProperty(line, ctx);
        }

        internal override void WriteOwn(LineWriter w)
        {
            DateTimeText.Write(w, "DUE", Due, false);
            DateTimeText.Write(w, "COMPLETED", Completed, false);
            if (Status != TodoStatus.None)
            {
                w.Write("STATUS", "", StatusNames[(int)Status]);
            }
            if (Priority.HasValue)
            {
                w.Write("PRIORITY", "", Priority.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (Percent_Complete.HasValue)
            {
                w.Write("PERCENT-COMPLETE", "", Percent_Complete.Value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
