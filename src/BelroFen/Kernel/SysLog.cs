/*
 * Keeps a process-wide application log in a file named applog.txt, plus helpers that report system
 * details. The static methods lazily create a single instance, either from InitSysLog's path or
 * from the application data path on the first AddLog. Each message is stamped with the current
 * time and added to an in-memory buffer, and the whole buffer is saved to the file under a lock.
 * GetLogs reads the file back as text, first trimming it to today's lines once it passes 200 KB.
 * File errors in these steps are swallowed rather than reported.
 */
#region using
using System;
using System.Windows.Forms;
using System.IO;
using DDay.iCal;
using DDay.iCal.Serialization.iCalendar;
using BelroFen.Kernel.Calendars;
#endregion
namespace BelroFen.Kernel
{
    public class SysLog
    {
        /// <summary>
        /// The path is used as a directory prefix and the file name is appended by plain
        /// concatenation, so it needs its trailing separator.
        /// </summary>
        private SysLog(string path)
        {
            log = new Strings();
            logPath = path;
        }
        
        /// <summary>
        /// The only instance. InitSysLog sets it once, and any later path is ignored.
        /// </summary>
        private static SysLog iCalendarLog;

        /// <summary>
        /// Lines written during this run, or reloaded by filterLog. Each save writes all of them.
        /// </summary>
        private Strings log;

        private string logPath;

        private void addLog(string msg)
        {
            // Locking the instance serializes writers on several threads, so the buffer and the
            // file stay in step.
            lock (this)
            {
                // The default DateTime format is the short date followed by the long time, so each
                // line begins with the same text that filterLog matches against.
                log.Add(String.Format("{0} {1}", System.DateTime.Now.ToString(), msg));
                try
                {
                    // A failed save is ignored. The line stays in the buffer and is written out
                    // with the next successful save.
                    log.SaveToFile(logPath + "applog.txt", false);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Reloads the file and keeps only lines that begin with today's date in the current
        /// culture's short date form, as addLog writes it. They replace the buffer, which then
        /// rewrites the file.
        /// </summary>
        private void filterLog()
        {
            lock (this)
            {
                try
                {
                    Strings temp = new Strings();
                    temp.LoadFromFile(logPath + "applog.txt");
                    log.Clear();
                    for (int i=0;i<temp.Count;i++)
                    {
                        if (temp[i].StartsWith(string.Format("{0:d}", System.DateTime.Today)))
                        {
                            log.Add(temp[i]);
                        }
                    }
                    log.SaveToFile(logPath + "applog.txt", false);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Returns the file's lines joined with CRLF. If the file is missing or unreadable it
        /// returns an empty string, because FileInfo.Length throws for a missing file and the catch
        /// leaves str as it was.
        /// </summary>
        private string getLogs()
        {
            string str = "";
            lock (this)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(logPath + "applog.txt");
                    // 200*1024 = 204800 bytes. Above that size filterLog runs inside this lock. C#
                    // locks are reentrant on the same thread, so this does not deadlock.
                    if (fileInfo.Length>200*1024)
                    {
                        filterLog();
                    }
                    Strings temp = new Strings();
                    temp.LoadFromFile(logPath + "applog.txt");
                    for (int i = 0; i < temp.Count; i++)
                    {
                        str = str + temp[i] + "\r\n";
                    }
                }
                catch (Exception ex) { }
            }
            return str;
        }
        
        public static void InitSysLog(string path)
        {   
            if (iCalendarLog == null)
            {
               iCalendarLog = new SysLog(path);
            }
        }

        /// <summary>
        /// Creates the log from the application data path if InitSysLog has not run.
        /// </summary>
        public static void AddLog(string msg)
        {
            if (iCalendarLog==null)
            {
                InitSysLog(Setting.Instance().AppDataPath);
            }
            iCalendarLog.addLog(msg);
        }

        /// <summary>
        /// The args fill the {0}, {1}… placeholders in msg before logging. A FormatException from a
        /// bad pattern reaches the caller.
        /// </summary>
        public static void AddLog(string msg,Object[] args)
        {
            AddLog(String.Format(msg, args));
        }

        public static void AddLog(string value, Object arg)
        {
            AddLog(String.Format(value, arg));
        }

        /// <summary>
        /// Unlike AddLog, this does not create the log, so before any init it returns an empty
        /// string.
        /// </summary>
        public static string GetLogs()
        {
            if (iCalendarLog != null)
            {
                return iCalendarLog.getLogs();
            }
            return "";
        }

        /// <summary>
        /// Builds a report of platform, versions, culture, paths and the current date formats, with
        /// label and value separated by tabs or a CRLF.
        /// </summary>
        public static string GetSysInfo()
        {   
            //get culture
            System.Globalization.CultureInfo culture =
            System.Globalization.CultureInfo.CurrentCulture;
            String sysInfo = "";
            sysInfo += String.Format("Platform:\t\t{0}\r\n",GetOSType());
            sysInfo += String.Format("Verson:\t\t{0}\r\n",Application.ProductVersion);
            sysInfo += String.Format(".Net Framework:\t{0}\r\n",System.Environment.Version.ToString());
            sysInfo += String.Format("Culture Name:\t{0} : {1}\r\n", culture.EnglishName, culture.Name);
            sysInfo += String.Format("Native Name:\t{0}\r\n", culture.NativeName);

            sysInfo += String.Format("Application:\r\n{0}\r\n", Application.ExecutablePath);
            sysInfo += String.Format("Calendar Path:\r\n" + Setting.Instance().AppDataPath + "CalendarData\r\n", new object[0]);
            sysInfo += String.Format("Skin Path:\r\n" + Setting.Instance().AppSkinFilename, new object[0]);
            sysInfo += String.Format("Long Date format:\r\n" + DateTime.Now.ToLongDateString(), new object[0]);
            sysInfo += String.Format("Short Date format:\r\n" + DateTime.Now.ToShortDateString(), new object[0]);

            return sysInfo;
        }

        /// <summary>
        /// Asks WMI for the operating system, keeps the name text before the first '|', and appends
        /// the service pack string. If the query yields no object the result starts with "Unknown".
        /// If anything throws, the localized unknown word is returned without the service pack.
        /// </summary>
        private static string GetOSType()
        {   
            String os = "Unknown";
            String sp = null;
           try
            {
                sp = System.Environment.OSVersion.ServicePack;

                System.Management.WqlObjectQuery svrInfoQuery = new System.Management.WqlObjectQuery("select * from win32_OperatingSystem");
                System.Management.ManagementObjectSearcher svrInfoSearch = new System.Management.ManagementObjectSearcher(svrInfoQuery);
                foreach (System.Management.ManagementObject svrInfo in svrInfoSearch.Get())
                {
                    os = svrInfo["name"].ToString();
                    string[] arrStr = os.Split('|');
                    os = arrStr[0];
                }
            }
            catch (System.Exception ex) { return Languages.FmtResString("WordUnknown"); }
            return os + " " + sp;
        }
    }

}
