namespace BelroFen.GUI
{
    /// <summary>
    /// Web calendar page: the address of an .ics file (http, https or webcal). The host reads
    /// textLink when Finish is clicked.
    /// </summary>
    public partial class PageWebCal : PageWizard
    {
        public PageWebCal()
        {
            InitializeComponent();
        }
    }
}
