// Stands in for the DDay.iCal library: one instance of a recurring component.
using System;
using DDay.iCal.DataTypes;

namespace DDay.iCal.Components
{
    /// <summary>One instance of an event or to-do: the component and the instance's period.</summary>
    public class Occurrence : IComparable<Occurrence>
    {
        /// <summary>An empty occurrence.</summary>
        public Occurrence()
        {
        }

        /// <summary>The event or to-do (the override component for an overridden instance).</summary>
        public RecurringComponent Component { get; set; }

        /// <summary>Start and end of this instance.</summary>
        public Period Period { get; set; }

        /// <summary>Orders by start instant.</summary>
        public int CompareTo(Occurrence other)
        {
            if (other == null || other.Period == null || other.Period.StartTime == null)
            {
                return 1;
            }
            if (Period == null || Period.StartTime == null)
            {
                return -1;
            }
            return Period.StartTime.UTC.CompareTo(other.Period.StartTime.UTC);
        }
    }
}
