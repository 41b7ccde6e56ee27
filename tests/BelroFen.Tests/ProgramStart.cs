using System;
using System.Collections.Generic;

namespace BelroFen.Tests
{
    /// <summary>
    /// One start of the program for a test: a fresh AppDomain (its own Setting, CalendarManager
    /// and Licence) whose data folder lies under a folder of the test's.
    /// </summary>
    internal static class ProgramStart
    {
        /// <summary>
        /// Runs body in the new domain after handing it data (read there with
        /// AppDomain.CurrentDomain.GetData), then cleanup there if given, and returns what body
        /// stored under "result".
        /// </summary>
        public static string Run(string configHome, CrossAppDomainDelegate body, CrossAppDomainDelegate cleanup, IDictionary<string, object> data)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            AppDomain domain = AppDomain.CreateDomain("start", null, setup);
            string saved = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            try
            {
                foreach (KeyValuePair<string, object> item in data)
                {
                    domain.SetData(item.Key, item.Value);
                }
                domain.DoCallBack(body);
                return (string)domain.GetData("result");
            }
            finally
            {
                if (cleanup != null)
                {
                    domain.DoCallBack(cleanup);
                }
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", saved);
                AppDomain.Unload(domain);
            }
        }
    }
}
