using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BelroFen.Kernel
{
    /// <summary>
    /// A list of text lines that is read from and written to a file (SysLog's line store).
    /// </summary>
    internal class Strings : List<string>
    {
        /// <summary>
        /// Replaces the lines with those of the file.
        /// </summary>
        public void LoadFromFile(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName, Encoding.UTF8);
            Clear();
            AddRange(lines);
        }

        /// <summary>
        /// Writes every line, each ending in CRLF. With append false the file is rewritten with
        /// the lines; with append true they are added at its end. The file is created if missing.
        /// </summary>
        public void SaveToFile(string fileName, bool append)
        {
            using (StreamWriter writer = new StreamWriter(fileName, append, new UTF8Encoding(false)))
            {
                writer.NewLine = "\r\n";
                foreach (string line in this)
                {
                    writer.WriteLine(line);
                }
            }
        }
    }
}
