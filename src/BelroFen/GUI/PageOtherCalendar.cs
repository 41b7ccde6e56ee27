namespace BelroFen.GUI
{
    /// <summary>
    /// Chooses between a calendar on a CalDAV server and a web calendar (.ics address). The host
    /// reads the radio buttons when Next is clicked.
    /// </summary>
    public partial class PageOtherCalendar : PageWizard
    {
        public PageOtherCalendar()
        {
            InitializeComponent();
        }
    }
}
