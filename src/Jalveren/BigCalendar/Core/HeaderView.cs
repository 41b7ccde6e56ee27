/*
 * Holds one column header: its layout rectangle and the name forms CalendarView fills and
 * positions for weekday and list columns.
 */
using BelroFen.Kernel;
using System.Windows.Forms;
using System.Drawing;





        namespace Jalveren.BigCalendar.Core
    {            
          

        public class HeaderView
        {
            public Rectangle Rect = new Rectangle();
            public string LongName;
            public string ShortName;
            public string MidName;
            public bool IsToday;
        }
    }
