using System;
using System.Windows.Forms;
using BelroFen.GUI;

namespace BelroFen
{
    /// <summary>
    /// The program's start. FormCalendar does the start-up work itself (log, licence, calendars,
    /// first run, the other panels and the tray icon); closing it ends the program.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Entry point. The "-url &lt;link&gt;" argument is read by FormCalendar itself.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormCalendar());
        }
    }
}
