namespace BelroFen.Kernel
{
    /// <summary>
    /// Field a level of the to-do sort order sorts on. The text stored for each is fixed by
    /// TodoSort, not by these values.
    /// </summary>
    public enum SortType
    {
        None,
        Created,
        DueDate,
        Priority,
        StartDate,
        Subject,
        Completed
    }
}
