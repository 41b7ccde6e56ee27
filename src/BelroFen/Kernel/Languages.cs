/*
 * Supplies localized strings. The static constructor reads the language name from custom.ini in
 * the application data folder, defaulting to English. GetResString binds a resource set on its
 * first call and looks ids up in it, and the FmtResString overloads format the result.
 */
using BelroFen.Resources;
using System;
using System.Resources;

namespace BelroFen.Kernel
{
    class Languages
    {
        public static string CurrentLanguage { get; private set; }
        private static ResourceManager language;

        static Languages()
        {
            CurrentLanguage = "";
            try
            {
                Setting Setting = Setting.Instance();
                IniFile iniFile = new IniFile(Setting.AppDataPath + "custom.ini");
                CurrentLanguage = iniFile.ReadString("Language", "Lang", "English");
            }
            catch (Exception err)
            {
                // If reading fails the name stays empty, which GetResString later treats as
                // English.
                SysLog.AddLog("Languages execption " + err.Message);
            }
        }

        public static string GetResString(string id)
        {
            string res = "";
            try
            {
                // The resource set is chosen once and cached for the process. An unknown or empty
                // name falls back to English and overwrites CurrentLanguage.
                if (language == null)
                {
                    switch (CurrentLanguage)
                    {
                        case "English":
                            language = lang_en.ResourceManager;
                            break;
                        case "German":
                            language = lang_de.ResourceManager;
                            break;
                        case "Chinese":
                            language = lang_cn.ResourceManager;
                            break;
                        default:
                            {
                                CurrentLanguage = "English";
                                language = lang_en.ResourceManager;
                                break;
                            }
                    }
                }
                res = language.GetString(id);
                // Lookups do not throw: a missing id or any exception yields a message containing
                // the id.
                if (res == null) res = "Not found res id: " + id;
            }
            catch (Exception err)
            {
                res = "Error:" + err.Message + " resource id not found: " + id;
            }
            return res;
        }


        public static string FmtResString(string id, object arg0)
        {
            string res = GetResString(id);
            // If the resource text has placeholders beyond the supplied arguments, string.Format
            // throws FormatException.
            return string.Format(res, arg0);
        }

        public static string FmtResString(string id, object arg0, object arg1)
        {
            string res = GetResString(id);
            return string.Format(res, arg0, arg1);
        }

        public static string FmtResString(string id, params object[] args)
        {
            string res = GetResString(id);
            return string.Format(res, args);
        }
    }
}
