// Stands in for the DDay.iCal library: the iCalendar PERIOD value.
namespace DDay.iCal.DataTypes
{
    /// <summary>A span of time, start and end; the end is null for a plain date-time.</summary>
    public class Period
    {
        /// <summary>An empty period.</summary>
        public Period()
        {
        }

        /// <summary>The start.</summary>
        public iCalDateTime StartTime { get; set; }

        /// <summary>The end.</summary>
        public iCalDateTime EndTime { get; set; }
    }
}
