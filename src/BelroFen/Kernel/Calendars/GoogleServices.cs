using System;
using System.Threading;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Services;
using Google.Apis.Tasks.v1;
using Google.Apis.Util.Store;

namespace BelroFen.Kernel.Calendars
{
    /// <summary>
    /// Signs in to Google and makes the Calendar and Tasks services the Google calendars and task
    /// lists sync through. The sign-in of each account key is kept in a token store in the data
    /// folder, so it is asked for once and then reused.
    /// </summary>
    internal static class GoogleServices
    {
        #region Fields

        /// <summary>
        /// The name the program gives Google for itself.
        /// </summary>
        private const string ApplicationName = "BelroFen";

        /// <summary>
        /// The program's OAuth client (installed application).
        /// </summary>
        private const string ClientId = "BelroFen.apps.googleusercontent.com";
        private const string ClientSecret = "BelroFen";

        /// <summary>
        /// The account key used when a calendar has none (public calendars have Account = "").
        /// It is the key every other caller uses.
        /// </summary>
        private const string DefaultUser = "user";

        /// <summary>
        /// The time given to a sign-in in the browser before the sync gives up.
        /// </summary>
        private static readonly TimeSpan SignInTimeout = TimeSpan.FromMinutes(3);

        #endregion

        #region Publics

        /// <summary>
        /// The credential of an account key: the token kept for it in the data folder's token
        /// store, or, when there is none yet, the one a sign-in in the browser gives.
        /// </summary>
        /// <param name="user">The account key ("user"; empty for public calendars)</param>
        public static UserCredential CreateUserCredential(string user)
        {
            if (string.IsNullOrEmpty(user))
            {
                user = DefaultUser;
            }
            ClientSecrets secrets = new ClientSecrets();
            secrets.ClientId = ClientId;
            secrets.ClientSecret = ClientSecret;
            string[] scopes = new string[] { CalendarService.Scope.Calendar, TasksService.Scope.Tasks };
            FileDataStore store = new FileDataStore(Setting.Instance().AppDataPath + "GoogleToken", true);
            using (CancellationTokenSource cancel = new CancellationTokenSource(SignInTimeout))
            {
                return GoogleWebAuthorizationBroker.AuthorizeAsync(secrets, scopes, user, cancel.Token, store)
                    .GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// The Calendar service of a credential.
        /// </summary>
        public static CalendarService GoogleCalendarService(UserCredential credential)
        {
            return new CalendarService(Initializer(credential));
        }

        /// <summary>
        /// The Tasks service of a credential.
        /// </summary>
        public static TasksService GoogleTasksService(UserCredential credential)
        {
            return new TasksService(Initializer(credential));
        }

        #endregion

        #region Privates

        private static BaseClientService.Initializer Initializer(UserCredential credential)
        {
            BaseClientService.Initializer initializer = new BaseClientService.Initializer();
            initializer.HttpClientInitializer = credential;
            initializer.ApplicationName = ApplicationName;
            return initializer;
        }

        #endregion
    }
}
