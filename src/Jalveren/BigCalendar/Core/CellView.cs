/*
 * Holds one displayed cell: its date, its text, its layout rectangle r, and flags that
 * CalendarView's builders, selection and layout code set, plus an event height they reset.
 */
using System;
using BelroFen.Kernel;
using System.Windows.Forms;
using System.Drawing;



    namespace Jalveren.BigCalendar.Core
    {
        
        public class CellView
        {
          
            public Rectangle r;
            public DateTime Date;
            public string DisplayValue;
            public bool IsCurrentMonth;
            public bool IsToday;
            public bool IsSelectWeek;
            public int EventHeight;
            public bool IsSelected;

            public CellView()
            {
                
            }
        }
    }
