// Stands in for the DDay.iCal library: the DURATION value and the VALARM TRIGGER.
using System;

namespace DDay.iCal.DataTypes
{
    /// <summary>A DURATION value.</summary>
    public class Duration
    {
        private readonly TimeSpan value;

        private Duration(TimeSpan value)
        {
            this.value = value;
        }

        /// <summary>The span.</summary>
        public TimeSpan Value
        {
            get { return value; }
        }

        /// <summary>Wraps a span.</summary>
        public static implicit operator Duration(TimeSpan value)
        {
            return new Duration(value);
        }

        /// <summary>The span.</summary>
        public static implicit operator TimeSpan(Duration value)
        {
            return value.Value;
        }
    }

    /// <summary>
    /// A VALARM TRIGGER: relative (<see cref="Duration"/> set, <see cref="DateTime"/> null) or
    /// absolute (<see cref="DateTime"/> set, <see cref="Duration"/> null).
    /// </summary>
    public class Trigger
    {
        /// <summary>A trigger relative to the start; negative means before it.</summary>
        public Trigger(TimeSpan offset)
        {
            Duration = offset;
        }

        /// <summary>An empty trigger, filled in by the reader.</summary>
        internal Trigger()
        {
        }

        /// <summary>The offset of a relative trigger, or null.</summary>
        public Duration Duration { get; set; }

        /// <summary>The time of an absolute trigger, or null.</summary>
        public iCalDateTime DateTime { get; set; }

        /// <summary>Parameters other than VALUE (e.g. RELATED=END), kept as written.</summary>
        internal string ExtraParams = "";
    }
}
