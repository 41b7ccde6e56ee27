namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// The gesture under way on the selected event.
    /// </summary>
    public enum OperationOfMouse
    {
        /// <summary>No gesture.</summary>
        none,
        /// <summary>The event is being moved.</summary>
        drag,
        /// <summary>An edge of the event is being moved.</summary>
        resize
    }
}
