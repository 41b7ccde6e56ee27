namespace BelroFen.GUI
{
    /// <summary>
    /// First page of the wizard: the kind of calendar to add (local, web or CalDAV, Google, or
    /// iCloud). The host reads the radio buttons when Next is clicked.
    /// </summary>
    public partial class PageAddCalendar : PageWizard
    {
        public PageAddCalendar()
        {
            InitializeComponent();
        }
    }
}
