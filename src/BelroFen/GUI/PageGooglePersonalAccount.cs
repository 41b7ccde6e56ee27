using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Tasks.v1;
using Google.Apis.Tasks.v1.Data;

namespace BelroFen.GUI
{
    /// <summary>
    /// Google account page: signs in to Google through GoogleServices (in the browser the first
    /// time, then from the kept token) and fetches the account's calendars and task lists.
    /// </summary>
    public partial class PageGooglePersonalAccount : PageWizard
    {
        /// <summary>
        /// The account key the sign-in is kept under; the task lists' sync always uses it.
        /// </summary>
        private const string UserKey = "user";

        private CalendarManager calManager;

        public PageGooglePersonalAccount()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The calendar manager of the program.
        /// </summary>
        public CalendarManager CalManager
        {
            set
            {
                calManager = value;
            }
        }

        /// <summary>
        /// The program's Google API key.
        /// </summary>
        public string ApiKey { get; set; }

        /// <summary>
        /// The account's calendars found by Retrieve, by calendar ID.
        /// </summary>
        public Dictionary<string, PersonalCalendar> Calendars { get; set; }

        /// <summary>
        /// The account's task lists found by Retrieve, by task list ID.
        /// </summary>
        public Dictionary<string, PersonalTaskList> TaskLists { get; set; }

        /// <summary>
        /// Signs in and lists the account's calendars and task lists into Calendars and
        /// TaskLists. Shows the error and returns false when that fails.
        /// </summary>
        public bool Retrieve()
        {
            try
            {
                UserCredential credential = GoogleServices.CreateUserCredential(UserKey);

                Dictionary<string, PersonalCalendar> calendars = new Dictionary<string, PersonalCalendar>();
                CalendarService calendarService = GoogleServices.GoogleCalendarService(credential);
                CalendarListResource.ListRequest calendarRequest = calendarService.CalendarList.List();
                CalendarList calendarPage;
                do
                {
                    calendarPage = calendarRequest.Execute();
                    if (calendarPage.Items != null)
                    {
                        foreach (CalendarListEntry entry in calendarPage.Items)
                        {
                            PersonalCalendar calendar = new PersonalCalendar();
                            calendar.ID = entry.Id;
                            calendar.Name = entry.Summary;
                            calendar.AccessLevel = GetAccessLevel(entry.AccessRole);
                            calendars[entry.Id] = calendar;
                        }
                    }
                    calendarRequest.PageToken = calendarPage.NextPageToken;
                }
                while (calendarPage.NextPageToken != null);

                Dictionary<string, PersonalTaskList> taskLists = new Dictionary<string, PersonalTaskList>();
                TasksService tasksService = GoogleServices.GoogleTasksService(credential);
                TasklistsResource.ListRequest taskListRequest = tasksService.Tasklists.List();
                TaskLists taskListPage;
                do
                {
                    taskListPage = taskListRequest.Execute();
                    if (taskListPage.Items != null)
                    {
                        foreach (TaskList entry in taskListPage.Items)
                        {
                            PersonalTaskList taskList = new PersonalTaskList();
                            taskList.ID = entry.Id;
                            taskList.Name = entry.Title;
                            taskLists[entry.Id] = taskList;
                        }
                    }
                    taskListRequest.PageToken = taskListPage.NextPageToken;
                }
                while (taskListPage.NextPageToken != null);

                Calendars = calendars;
                TaskLists = taskLists;
                return true;
            }
            catch (Exception ex)
            {
                SysLog.AddLog("Google sign-in: " + ex.Message);
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// The account key the calendars are added under, and no password (the sign-in keeps a
        /// token instead).
        /// </summary>
        public void GetAccount(ref string userId, ref string password)
        {
            userId = UserKey;
            password = "";
        }

        /// <summary>
        /// The access level the wizard stores for a Google access role: freeBusyReader becomes
        /// "freebusy" and reader "read"; owner and writer stay.
        /// </summary>
        private static string GetAccessLevel(string accessRole)
        {
            if (accessRole == "freeBusyReader")
                return "freebusy";
            if (accessRole == "reader")
                return "read";
            return accessRole;
        }
    }
}
