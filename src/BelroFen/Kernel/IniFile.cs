using System.Text;

namespace BelroFen.Kernel
{
    /// <summary>
    /// Thin wrapper over the Win32 private profile API for one INI file path.
    /// </summary>
    class IniFile
    {
        private string iniPath;
        /// <summary>
        /// A stored value longer than this buffer is truncated when read.
        /// </summary>
        private const int valueLength = 255;

        public IniFile(string iniFilePath)
        {
            iniPath = iniFilePath;
        }

        /// <summary>
        /// Write string to ini file.
        /// </summary>
        public void WriteString(string section, string key, string value)
        {
            Win32.WritePrivateProfileString(section, key, value, iniPath);
        }

        /// <summary>
        /// Write int to ini file.
        /// </summary>
        public void WriteInt(string section, string key, int value)
        {
            WriteString(section, key, value.ToString());
        }

        /// <summary>
        /// Write double to ini file.
        /// </summary>
        public void WriteDouble(string section, string key, double value)
        {
            // Uses the current culture, so a decimal comma written here must be read back under
            // the same culture.
            WriteString(section, key, value.ToString());
        }

        /// <summary>
        /// Write bool to ini file.
        /// </summary>
        public void WriteBool(string section, string key, bool value)
        {
            WriteString(section, key, value.ToString());
        }

        /// <summary>
        /// Read string from ini file.
        /// </summary>
        public string ReadString(string section, string key, string defValue)
        {
            StringBuilder value = new StringBuilder(valueLength);
            Win32.GetPrivateProfileString(section, key, defValue, value, valueLength, iniPath);
            return value.ToString();
        }

        /// <summary>
        /// Read int value from ini file.
        /// </summary>
        public int ReadInt(string section, string key, int defValue)
        {
            // Throws FormatException when the stored text is not an integer. The default value is
            // used only when the key is missing.
            return int.Parse(ReadString(section, key, defValue.ToString()));
        }

        /// <summary>
        /// Read double from ini file.
        /// </summary>
        public double ReadDouble(string section, string key, double defValue)
        {
            return double.Parse(ReadString(section, key, defValue.ToString()));
        }

        /// <summary>
        /// Read bool from ini file.
        /// </summary>
        public bool ReadBool(string section, string key, bool defValue)
        {
            // Accepts only "True" or "False", ignoring case, which matches what WriteBool writes.
            return bool.Parse(ReadString(section, key, defValue.ToString()));
        }
    }
}
