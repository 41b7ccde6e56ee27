#region using
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
#endregion
namespace BelroFen.Kernel
{
    /// <summary>
    /// Process-wide settings: the program's paths and the user's choices, loaded from custom.ini
    /// in the data folder at start and written back by the Store* methods. The constructor must
    /// not log or read languages: both ask for this instance again before it exists.
    /// </summary>
    public class Setting
    {
        #region singleton

        private static readonly object instanceLock = new object();
        private static Setting instance = null;

        /// <summary>
        /// Returns the shared instance, creating it on first use.
        /// </summary>
        public static Setting Instance()
        {
            lock (instanceLock)
            {
                if (instance == null)
                    instance = new Setting();
                return instance;
            }
        }

        #endregion

        #region ini sections and keys

        private const string SecGeneral = "General";
        private const string SecAppearance = "Appearance";
        private const string SecWeather = "Weather";
        private const string SecAppointment = "Appointment";
        private const string SecTodoTask = "TodoTask";
        private const string SecFirstRun = "FirstRun";
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string RunValue = "BelroFen";

        #endregion

        private string customIniFile;
        private string osType;

        /// <summary>
        /// Fills the paths, copies the shipped data into the data folder where it is missing and
        /// loads the user's settings.
        /// </summary>
        private Setting()
        {
            AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\norroro\\BelroFen\\";
            AppCalendarFile = AppDataPath + "Calendars.xml";
            AppFormPosFilename = AppDataPath + "FormPos.ini";
            TodoSortFilename = AppDataPath + "TodoSort.ini";
            AppPublicCldFile = AppDataPath + "PublicCalendars.xml";
            AppSkinPath = AppDataPath + "skin\\";
            AppSkinFilename = AppSkinPath + "skin.xml";
            AppIconFile = AppDataPath + "img\\app.png";
            ErrIconFile = AppDataPath + "img\\err.png";
            AppCalendarIcons = AppDataPath + "img\\calendar\\";
            AppCityFilename1 = AppDataPath + "weather\\cities.txt";
            AppCityFilename2 = AppDataPath + "weather\\uscities.txt";
            WeatherImgFilename = AppDataPath + "weather\\weatherimg.xml";
            customIniFile = AppDataPath + "custom.ini";

            ObjGeneralSetting = new GeneralSettings();
            ObjAppearanceSetting = new AppearanceSettings();
            ObjWeather = new WeatherSettings();
            ObjAppointment = new AppointmentSettings();
            ObjTodoTask = new TodoTaskSettings();
            ObjFirstRun = new FirstRunSettings();
            CategoryPictures = new Dictionary<string, Image>();

            Directory.CreateDirectory(AppDataPath);
            CopyShippedData();
            Load();
            LoadCategoryPic();
        }

        #region paths

        /// <summary>The program's folder, without a trailing separator.</summary>
        public string AppPath { get; private set; }
        /// <summary>The user's data folder, ending with a separator.</summary>
        public string AppDataPath { get; private set; }
        /// <summary>The calendar list (CalendarManager's XML file).</summary>
        public string AppCalendarFile { get; private set; }
        /// <summary>Folder of the calendar icons, ending with a separator.</summary>
        public string AppCalendarIcons { get; private set; }
        /// <summary>Folder of the skin images, ending with a separator.</summary>
        public string AppSkinPath { get; private set; }
        /// <summary>The skin definition file.</summary>
        public string AppSkinFilename { get; private set; }
        /// <summary>The tray icon image.</summary>
        public string AppIconFile { get; private set; }
        /// <summary>The tray icon image shown after a failed sync.</summary>
        public string ErrIconFile { get; private set; }
        /// <summary>INI file of the panel positions.</summary>
        public string AppFormPosFilename { get; private set; }
        /// <summary>Catalogue of the public Google calendars.</summary>
        public string AppPublicCldFile { get; private set; }
        /// <summary>City list of the weather location picker.</summary>
        public string AppCityFilename1 { get; private set; }
        /// <summary>US city list of the weather location picker.</summary>
        public string AppCityFilename2 { get; private set; }
        /// <summary>Map of weather conditions to images.</summary>
        public string WeatherImgFilename { get; private set; }
        /// <summary>INI file of the to-do sort order.</summary>
        public string TodoSortFilename { get; private set; }

        /// <summary>
        /// The operating system's caption as WMI gives it (e.g. "Microsoft Windows 7 Professional "),
        /// or the runtime's OS description where WMI is not available.
        /// </summary>
        public string OStype
        {
            get
            {
                if (osType == null)
                    osType = GetOSCaption();
                return osType;
            }
        }

        #endregion

        #region state

        /// <summary>Index of the next calendar colour; set to the calendar count at start.</summary>
        public int ColorIndex { get; set; }

        /// <summary>Category pictures by category name (the file name without extension).</summary>
        public Dictionary<string, Image> CategoryPictures { get; private set; }

        /// <summary>General choices.</summary>
        public GeneralSettings ObjGeneralSetting { get; private set; }
        /// <summary>How the panels look and behave.</summary>
        public AppearanceSettings ObjAppearanceSetting { get; private set; }
        /// <summary>The weather panel's location and units.</summary>
        public WeatherSettings ObjWeather { get; private set; }
        /// <summary>The event panel's choices.</summary>
        public AppointmentSettings ObjAppointment { get; private set; }
        /// <summary>The to-do panel's choices.</summary>
        public TodoTaskSettings ObjTodoTask { get; private set; }
        /// <summary>Whether the program runs for the first time.</summary>
        public FirstRunSettings ObjFirstRun { get; private set; }

        #endregion

        #region methods

        /// <summary>
        /// Rebuilds CategoryPictures from the pictures in the CategoryPic folder. The files are
        /// read into memory, so they stay free to be replaced.
        /// </summary>
        public void LoadCategoryPic()
        {
            Dictionary<string, Image> pictures = new Dictionary<string, Image>();
            string folder = AppDataPath + "CategoryPic\\";
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    string ext = Path.GetExtension(file).ToLower();
                    if (ext != ".png" && ext != ".ico" && ext != ".jpg")
                        continue;
                    try
                    {
                        pictures[Path.GetFileNameWithoutExtension(file)] = Image.FromStream(new MemoryStream(File.ReadAllBytes(file)));
                    }
                    catch (Exception)
                    {
                        // A file that is not a picture is left out.
                    }
                }
            }
            CategoryPictures = pictures;
        }

        /// <summary>
        /// Registers (true) or removes (false) the program in the current user's Run key, so that
        /// it starts with the session.
        /// </summary>
        public void SetSelfStartup(bool run)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (run)
                    key.SetValue(RunValue, "\"" + Application.ExecutablePath + "\"");
                else
                    key.DeleteValue(RunValue, false);
            }
        }

        /// <summary>
        /// Stores whether the program looks for a newer version at start.
        /// </summary>
        public void StoreCheckUpdate(bool check)
        {
            ObjGeneralSetting.CheckUpdate = check;
            Ini().WriteBool(SecGeneral, "CheckUpdate", check);
        }

        /// <summary>
        /// Stores whether a panel is shown: key "DisplayAppointment", "DisplayTask" or
        /// "DisplayWeather".
        /// </summary>
        public void StoreDisplay(string key, bool display)
        {
            switch (key)
            {
                case "DisplayAppointment":
                    ObjGeneralSetting.DisplayEvent = display;
                    break;
                case "DisplayTask":
                    ObjGeneralSetting.DisplayTodo = display;
                    break;
                case "DisplayWeather":
                    ObjGeneralSetting.DisplayWeather = display;
                    break;
            }
            Ini().WriteBool(SecGeneral, key, display);
        }

        /// <summary>
        /// Stores that the first run is over.
        /// </summary>
        public void StoreFirstTime()
        {
            ObjFirstRun.IsFirstTime = false;
            Ini().WriteBool(SecFirstRun, "IsFirstTime", false);
        }

        /// <summary>
        /// Stores whether the panels can be dragged. Returns false when it could not be stored.
        /// </summary>
        public bool StoreMovable(bool movable)
        {
            try
            {
                Ini().WriteBool(SecAppearance, "Movable", movable);
                ObjAppearanceSetting.Movable = movable;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the weather location; citytype is "public" or "us". Returns false when it could
        /// not be stored.
        /// </summary>
        public bool StoreLocation(string city, string station, string country, string citytype)
        {
            try
            {
                IniFile ini = Ini();
                ini.WriteString(SecWeather, "CityName", city);
                ini.WriteString(SecWeather, "Station", station);
                ini.WriteString(SecWeather, "Contry", country);
                ini.WriteString(SecWeather, "CityType", citytype);
                ObjWeather.cityname = city;
                ObjWeather.station = station;
                ObjWeather.country = country;
                ObjWeather.citytype = citytype;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the skin file, a file in the skin folder (AppSkinPath), and makes it
        /// AppSkinFilename.
        /// </summary>
        public void StoreSkin(string fileName)
        {
            AppSkinFilename = AppSkinPath + fileName;
            Ini().WriteString(SecAppearance, "Skin", fileName);
        }

        /// <summary>
        /// Writes the user's choices in ObjGeneralSetting, ObjAppearanceSetting, ObjWeather (units
        /// and period), ObjAppointment and ObjTodoTask to custom.ini.
        /// </summary>
        public void Save()
        {
            IniFile ini = Ini();
            GeneralSettings g = ObjGeneralSetting;
            ini.WriteBool(SecGeneral, "CheckUpdate", g.CheckUpdate);
            ini.WriteBool(SecGeneral, "DisplayAppointment", g.DisplayEvent);
            ini.WriteBool(SecGeneral, "DisplayTask", g.DisplayTodo);
            ini.WriteBool(SecGeneral, "DisplayWeather", g.DisplayWeather);
            ini.WriteBool(SecGeneral, "HourlyTimeAnnouncement", g.HourlyTimeAnnouncement);
            ini.WriteBool(SecGeneral, "IsStartFromSunday", g.IsStartFromSunday);
            ini.WriteBool(SecGeneral, "RunAtStartup", g.RunAtStartup);
            ini.WriteBool(SecGeneral, "ShowThreeMonths", g.ShowThreeMonths);
            ini.WriteString(SecGeneral, "ReminderWav", g.ReminderWav);
            ini.WriteInt(SecGeneral, "SyncGoogleInterval", g.SyncGoogleInterval);

            AppearanceSettings a = ObjAppearanceSetting;
            ini.WriteBool(SecAppearance, "Desktop", a.Desktop);
            ini.WriteBool(SecAppearance, "Movable", a.Movable);
            ini.WriteBool(SecAppearance, "Topmost", a.Topmost);
            ini.WriteInt(SecAppearance, "Transparent", a.Transparent);

            ini.WriteBool(SecWeather, "Centigrade", ObjWeather.Centigrade);
            ini.WriteInt(SecWeather, "Hours", ObjWeather.hours);

            AppointmentSettings p = ObjAppointment;
            ini.WriteInt(SecAppointment, "Maxday", p.Maxday);
            ini.WriteBool(SecAppointment, "ShowDate", p.ShowDate);
            ini.WriteBool(SecAppointment, "ShowCalIcon", p.ShowCalIcon);
            ini.WriteBool(SecAppointment, "ShowCatIcon", p.ShowCatIcon);

            TodoTaskSettings t = ObjTodoTask;
            ini.WriteBool(SecTodoTask, "ShowTaskDone", t.ShowTaskDone);
            ini.WriteInt(SecTodoTask, "MaxTask", t.MaxTask);
            ini.WriteString(SecTodoTask, "APIKey", t.APIKey);
        }

        #endregion

        #region private

        private IniFile Ini()
        {
            return new IniFile(customIniFile);
        }

        /// <summary>
        /// Copies every file under AppPath\Data into the data folder where it is not there yet,
        /// keeping sub-folders. The shipped calendar list (which asks for the default calendars)
        /// is not copied over an old version's CalList.xml, which CalendarManager upgrades instead.
        /// </summary>
        private void CopyShippedData()
        {
            string dataDir = Path.Combine(AppPath, "Data");
            if (!Directory.Exists(dataDir))
                return;
            foreach (string file in Directory.GetFiles(dataDir, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(dataDir.Length + 1);
                string target = AppDataPath + relative;
                if (File.Exists(target))
                    continue;
                if (target == AppCalendarFile && File.Exists(AppDataPath + "CalList.xml"))
                    continue;
                Directory.CreateDirectory(AppDataPath + Path.GetDirectoryName(relative));
                File.Copy(file, target);
            }
        }

        /// <summary>
        /// Reads the settings from custom.ini; a missing key keeps its default. A broken file
        /// leaves the defaults, as nothing can be logged from here.
        /// </summary>
        private void Load()
        {
            try
            {
                IniFile ini = Ini();
                GeneralSettings g = ObjGeneralSetting;
                g.CheckUpdate = ini.ReadBool(SecGeneral, "CheckUpdate", g.CheckUpdate);
                g.DisplayEvent = ini.ReadBool(SecGeneral, "DisplayAppointment", g.DisplayEvent);
                g.DisplayTodo = ini.ReadBool(SecGeneral, "DisplayTask", g.DisplayTodo);
                g.DisplayWeather = ini.ReadBool(SecGeneral, "DisplayWeather", g.DisplayWeather);
                g.HourlyTimeAnnouncement = ini.ReadBool(SecGeneral, "HourlyTimeAnnouncement", g.HourlyTimeAnnouncement);
                g.IsStartFromSunday = ini.ReadBool(SecGeneral, "IsStartFromSunday", g.IsStartFromSunday);
                g.RunAtStartup = ini.ReadBool(SecGeneral, "RunAtStartup", g.RunAtStartup);
                g.ShowThreeMonths = ini.ReadBool(SecGeneral, "ShowThreeMonths", g.ShowThreeMonths);
                g.ReminderWav = ini.ReadString(SecGeneral, "ReminderWav", g.ReminderWav);
                g.SyncGoogleInterval = ini.ReadInt(SecGeneral, "SyncGoogleInterval", g.SyncGoogleInterval);

                AppearanceSettings a = ObjAppearanceSetting;
                a.Desktop = ini.ReadBool(SecAppearance, "Desktop", a.Desktop);
                a.Movable = ini.ReadBool(SecAppearance, "Movable", a.Movable);
                a.Topmost = ini.ReadBool(SecAppearance, "Topmost", a.Topmost);
                a.Transparent = ini.ReadInt(SecAppearance, "Transparent", a.Transparent);
                AppSkinFilename = AppSkinPath + ini.ReadString(SecAppearance, "Skin", "skin.xml");

                WeatherSettings w = ObjWeather;
                w.Centigrade = ini.ReadBool(SecWeather, "Centigrade", w.Centigrade);
                w.cityname = ini.ReadString(SecWeather, "CityName", w.cityname);
                w.station = ini.ReadString(SecWeather, "Station", w.station);
                w.country = ini.ReadString(SecWeather, "Contry", w.country);
                w.citytype = ini.ReadString(SecWeather, "CityType", w.citytype);
                w.hours = ini.ReadInt(SecWeather, "Hours", w.hours);

                AppointmentSettings p = ObjAppointment;
                p.Maxday = ini.ReadInt(SecAppointment, "Maxday", p.Maxday);
                p.ShowDate = ini.ReadBool(SecAppointment, "ShowDate", p.ShowDate);
                p.ShowCalIcon = ini.ReadBool(SecAppointment, "ShowCalIcon", p.ShowCalIcon);
                p.ShowCatIcon = ini.ReadBool(SecAppointment, "ShowCatIcon", p.ShowCatIcon);

                TodoTaskSettings t = ObjTodoTask;
                t.ShowTaskDone = ini.ReadBool(SecTodoTask, "ShowTaskDone", t.ShowTaskDone);
                t.MaxTask = ini.ReadInt(SecTodoTask, "MaxTask", t.MaxTask);
                t.APIKey = ini.ReadString(SecTodoTask, "APIKey", t.APIKey);

                ObjFirstRun.IsFirstTime = ini.ReadBool(SecFirstRun, "IsFirstTime", ObjFirstRun.IsFirstTime);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// WMI's Win32_OperatingSystem caption; where WMI cannot answer (as under Mono), the
        /// runtime's description of the OS.
        /// </summary>
        private static string GetOSCaption()
        {
            try
            {
                using (System.Management.ManagementObjectSearcher searcher =
                    new System.Management.ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
                {
                    foreach (System.Management.ManagementBaseObject os in searcher.Get())
                    {
                        object caption = os["Caption"];
                        if (caption != null)
                            return caption.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            return Environment.OSVersion.VersionString;
        }

        #endregion

        #region setting objects

        /// <summary>General choices.</summary>
        public class GeneralSettings
        {
            /// <summary>Look for a newer version at start.</summary>
            public bool CheckUpdate = true;
            /// <summary>Show the event panel.</summary>
            public bool DisplayEvent = true;
            /// <summary>Show the to-do panel.</summary>
            public bool DisplayTodo = true;
            /// <summary>Show the weather panel.</summary>
            public bool DisplayWeather = true;
            /// <summary>Chime every full hour.</summary>
            public bool HourlyTimeAnnouncement = false;
            /// <summary>Weeks start on Sunday (else Monday).</summary>
            public bool IsStartFromSunday = true;
            /// <summary>Start the program with the session.</summary>
            public bool RunAtStartup = false;
            /// <summary>Show three months in the calendar panel.</summary>
            public bool ShowThreeMonths = false;
            /// <summary>The .wav file of the hourly chime.</summary>
            public string ReminderWav = "";
            /// <summary>Minutes between two syncs of a calendar.</summary>
            public int SyncGoogleInterval = 30;
        }

        /// <summary>How the panels look and behave.</summary>
        public class AppearanceSettings
        {
            /// <summary>Panels sit on the desktop (else float as normal windows).</summary>
            public bool Desktop = true;
            /// <summary>Panels can be dragged.</summary>
            public bool Movable = true;
            /// <summary>Panels stay on top of other windows.</summary>
            public bool Topmost = false;
            /// <summary>Opacity on a scale 0..10.</summary>
            public int Transparent = 10;
        }

        /// <summary>The weather panel's location and units.</summary>
        public class WeatherSettings
        {
            /// <summary>Temperatures in Celsius (else Fahrenheit).</summary>
            public bool Centigrade = true;
            /// <summary>City name.</summary>
            public string cityname = "";
            /// <summary>"public" or "us".</summary>
            public string citytype = "public";
            /// <summary>Country.</summary>
            public string country = "";
            /// <summary>Weather station.</summary>
            public string station = "";
            /// <summary>Hours between two weather updates.</summary>
            public int hours = 3;
        }

        /// <summary>The event panel's choices.</summary>
        public class AppointmentSettings
        {
            /// <summary>Days listed in the event panel.</summary>
            public int Maxday = 7;
            /// <summary>Show the calendar's icon by each event.</summary>
            public bool ShowCalIcon = true;
            /// <summary>Show the category picture by each event.</summary>
            public bool ShowCatIcon = true;
            /// <summary>Show the date of each event.</summary>
            public bool ShowDate = true;
        }

        /// <summary>The to-do panel's choices.</summary>
        public class TodoTaskSettings
        {
            /// <summary>Google API key.</summary>
            public string APIKey = "";
            /// <summary>To-dos listed in the to-do panel.</summary>
            public int MaxTask = 20;
            /// <summary>List completed to-dos too.</summary>
            public bool ShowTaskDone = true;
        }

        /// <summary>Whether the program runs for the first time.</summary>
        public class FirstRunSettings
        {
            /// <summary>True until the first start has been handled.</summary>
            public bool IsFirstTime = true;
        }

        #endregion
    }
}
