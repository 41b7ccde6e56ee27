namespace BelroFen.GUI
{
    /// <summary>
    /// The pages of the add-calendar wizard (FormCalendarAdd.SetWorkPage shows one of them).
    /// </summary>
    public enum PageType
    {
        Add,
        Local,
        Google,
        GooglePublic,
        GooglePersonal,
        GooglePersonalList,
        Other,
        CalDAVOther,
        iPhoneCalendar,
        iPhoneAccount,
        WebCal
    }
}
