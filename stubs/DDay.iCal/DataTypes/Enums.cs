// Stands in for the DDay.iCal library: enumerations of iCalendar values.
namespace DDay.iCal.DataTypes
{
    /// <summary>RRULE FREQ.</summary>
    public enum FrequencyType
    {
        /// <summary>No frequency.</summary>
        None,
        /// <summary>SECONDLY.</summary>
        Secondly,
        /// <summary>MINUTELY.</summary>
        Minutely,
        /// <summary>HOURLY.</summary>
        Hourly,
        /// <summary>DAILY.</summary>
        Daily,
        /// <summary>WEEKLY.</summary>
        Weekly,
        /// <summary>MONTHLY.</summary>
        Monthly,
        /// <summary>YEARLY.</summary>
        Yearly
    }

    /// <summary>VTODO STATUS.</summary>
    public enum TodoStatus
    {
        /// <summary>No STATUS property.</summary>
        None,
        /// <summary>NEEDS-ACTION.</summary>
        NeedsAction,
        /// <summary>IN-PROCESS.</summary>
        InProcess,
        /// <summary>COMPLETED.</summary>
        Completed,
        /// <summary>CANCELLED.</summary>
        Cancelled
    }

    /// <summary>VALARM ACTION.</summary>
    public enum AlarmAction
    {
        /// <summary>AUDIO.</summary>
        Audio,
        /// <summary>DISPLAY.</summary>
        Display,
        /// <summary>EMAIL.</summary>
        Email,
        /// <summary>PROCEDURE.</summary>
        Procedure
    }
}
