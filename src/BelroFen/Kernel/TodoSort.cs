#region using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Management;
using DDay.iCal;
using DDay.iCal.Serialization.iCalendar;
using BelroFen.Kernel.Calendars;

using BelroFen.Kernel;
#endregion
namespace BelroFen.Kernel
{
    public class TodoSort
    {
        /// <summary>
        /// Lazily creates the instance, which reads the INI file once. Later calls return the same
        /// object and do not reread the file.
        /// </summary>
        public static TodoSort Instance()
        {
            if (instance == null)
                instance = new TodoSort();
            return instance;
        }

        private TodoSort()
        {
            // objSetting is ready here because static field initializers run before Instance, the
            // first static member used, can call this constructor.
            IniFile objIni = new IniFile(objSetting.TodoSortFilename);

            SortStyles = new SortStyle[3];
            SortStyles[0] = new SortStyle();
            SortStyles[0].SortType = getSortType(objIni.ReadString("SortLevel1", "SortType", ""));
            // bool.Parse accepts only True or False, ignoring case and surrounding spaces. A
            // missing key reads as the empty default, throws FormatException and fails
            // construction. SaveSortToFile writes all three keys in the accepted form.
            SortStyles[0].Ascending = bool.Parse(objIni.ReadString("SortLevel1", "Ascending", ""));
            
            SortStyles[1] = new SortStyle();
            SortStyles[1].SortType = getSortType(objIni.ReadString("SortLevel2", "SortType", ""));
            SortStyles[1].Ascending = bool.Parse(objIni.ReadString("SortLevel2", "Ascending", ""));
            
            SortStyles[2] = new SortStyle();
            SortStyles[2].SortType = getSortType(objIni.ReadString("SortLevel3", "SortType", ""));
            SortStyles[2].Ascending = bool.Parse(objIni.ReadString("SortLevel3", "Ascending", ""));
        }

        private static TodoSort instance=null;

        /// <summary>
        /// Three levels, with index 0 as the primary key. Sort and SaveSortToFile index 0 to 2
        /// directly, so the array must keep three non-null entries.
        /// </summary>
        public SortStyle[] SortStyles;


        /// <summary>
        /// Shared by load and save to find the INI file name.
        /// </summary>
        private static Setting objSetting=Setting.Instance();

        /// <summary>
        /// Maps a stored name to a sort type by exact, case-sensitive comparison. Any unknown text,
        /// including an empty string, becomes None.
        /// </summary>
        private SortType getSortType(string str)
        {            
            if (Languages.FmtResString("ListItemNone") == str)
            {
                return SortType.None;
            }
            else if ("Created" == str)
            {
                return SortType.Created;
            }
            else if ("DueDate" == str)
            {
                return SortType.DueDate;
            }
            else if ("Priority" == str)
            {
                return SortType.Priority;
            }
            else if ("StartDate" == str)
            {
                return SortType.StartDate;
            }
            else if ("Subject" == str)
            {
                return SortType.Subject;
            }
            else if ("%Completed" == str)
            {
                // The stored name is "%Completed", not "Completed". It must match getSortTypeStr
                // exactly for the value to round-trip.
                return SortType.Completed;
            }
            else
            {
                return SortType.None;
            }

        }

        /// <summary>
        /// Inverse of getSortType. Changing any string here without changing it there makes saved
        /// levels load as None.
        /// </summary>
        private string getSortTypeStr(SortType type)
        {
            switch (type)
            { 
                // None is written as the localized None text. Read back under a different language
                // it still yields None, because getSortType maps unmatched text to None.
                case SortType.None:
                    return Languages.FmtResString("ListItemNone");
                    
                case SortType.Created:
                    return "Created";
                    
                case SortType.DueDate:
                    return "DueDate";
                    
                case SortType.Priority:
                    return "Priority";
                    
                case SortType.StartDate:
                    return "StartDate";
                    
                case SortType.Subject:
                    return "Subject";
                    
                case SortType.Completed:
                    return "%Completed";
                    
                // Values outside the listed cases are saved as None.
                default:
                    return Languages.FmtResString("ListItemNone");
                    
            }
        }

        /// <summary>
        /// Writes every key the constructor parses, so the next load finds all three levels. The
        /// flags are written as True or False, the form bool.Parse reads back.
        /// </summary>
        public void SaveSortToFile()
        {
            IniFile objIni = new IniFile(objSetting.TodoSortFilename);

            objIni.WriteString("SortLevel1", "SortType",getSortTypeStr(SortStyles[0].SortType));
            objIni.WriteString("SortLevel1", "Ascending", SortStyles[0].Ascending ? "True":"False");
            
            objIni.WriteString("SortLevel2", "SortType", getSortTypeStr(SortStyles[1].SortType));
            objIni.WriteString("SortLevel2", "Ascending", SortStyles[1].Ascending ? "True" : "False");
            
            objIni.WriteString("SortLevel3", "SortType", getSortTypeStr(SortStyles[2].SortType));
            objIni.WriteString("SortLevel3", "Ascending", SortStyles[2].Ascending ? "True" : "False");
        }

        /// <summary>
        /// Reorders the list in place. The ref parameter is never reassigned, so the caller's list
        /// object is the one reordered. A null or empty list is left untouched.
        /// </summary>
        public void Sort(ref List<CalendarTodo> lst)
        {
            if (lst == null||lst.Count==0)
                return;
            // Runs from level 3 down to level 1. With a stable sort, the last pass decides the
            // order and earlier passes survive only among ties. Example: level 1 is Priority
            // ascending, level 2 is DueDate ascending and level 3 is None. The loop skips level 3,
            // sorts by due date, then sorts by priority, so two items with equal priority keep
            // their due-date order.
            for (int i = 2; i >= 0; i--)
            {
                switch (SortStyles[i].SortType)
                {
                    case SortType.Completed:
                        if (SortStyles[i].Ascending)
                        {
                            StableSort(lst, SortCompletedA);
                        }
                        else
                        {
                            StableSort(lst, SortCompletedD);
                        }
                        break;
                    case SortType.Created:
                        if (SortStyles[i].Ascending)
                        {
                            StableSort(lst, SortCreatedA);
                        }
                        else
                        {
                            StableSort(lst, SortCreatedD);
                        }
                        break;
                    case SortType.DueDate:
                        if (SortStyles[i].Ascending)
                        {
                            StableSort(lst, SortDueDateA);
                        }
                        else
                        {
                            StableSort(lst, SortDueDateD);
                        }
                        break;
                    case SortType.Priority:
                        if (SortStyles[i].Ascending)
                        {
                            StableSort(lst, SortPriorityA);
                        }
                        else
                        {
                            StableSort(lst, SortPriorityD);
                        }
                        break;
                    case SortType.StartDate:
                        if (SortStyles[i].Ascending)
                        {
                            StableSort(lst, SortStartDateA);
                        }
                        else
                        {
                            StableSort(lst, SortStartDateD);
                        }
                        break;
                    case SortType.Subject:
                        if (SortStyles[i].Ascending)
                        {
                            StableSort(lst, SortSubjectA);
                        }
                        else
                        {
                            StableSort(lst, SortSubjectD);
                        }
                        break;
                    // None leaves the list as the previous pass left it.
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Sorts in place keeping the current order of items that compare equal, which the earlier,
        /// lower levels have set. List.Sort does not keep it.
        /// </summary>
        private static void StableSort(List<CalendarTodo> lst, Comparison<CalendarTodo> comparison)
        {
            // The result is built in a new list and copied back into the same list object, so
            // references held elsewhere see the new order.
            List<CalendarTodo> sorted = lst.OrderBy(t => t, Comparer<CalendarTodo>.Create(comparison)).ToList();
            lst.Clear();
            lst.AddRange(sorted);
        }

        private static int SortCompletedA(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Percent_Complete == null && cldtodo2.ObjTodo.Percent_Complete == null)
                return 0;
            if (cldtodo1.ObjTodo.Percent_Complete == null)
                return -1;
            if (cldtodo2.ObjTodo.Percent_Complete == null)
                return 1;
            if (cldtodo1.ObjTodo.Percent_Complete < cldtodo2.ObjTodo.Percent_Complete)
                return -1;
            else if (cldtodo1.ObjTodo.Percent_Complete > cldtodo2.ObjTodo.Percent_Complete)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Mirror of SortCompletedA: highest percentage first and no value last, for example: 100,
        /// 40, 0, none.
        /// </summary>
        private static int SortCompletedD(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Percent_Complete == null && cldtodo2.ObjTodo.Percent_Complete == null)
                return 0;
            if (cldtodo1.ObjTodo.Percent_Complete == null)
                return 1;
            if (cldtodo2.ObjTodo.Percent_Complete == null)
                return -1;
            if (cldtodo1.ObjTodo.Percent_Complete < cldtodo2.ObjTodo.Percent_Complete)
                return 1;
            else if (cldtodo1.ObjTodo.Percent_Complete > cldtodo2.ObjTodo.Percent_Complete)
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// Earliest creation first, with missing values before all present ones. The order between
        /// two present values comes from their own CompareTo.
        /// </summary>
        private static int SortCreatedA(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Created == null && cldtodo2.ObjTodo.Created == null)
                return 0;
            if (cldtodo1.ObjTodo.Created == null)
                return -1;
            if (cldtodo2.ObjTodo.Created == null)
                return 1;
            return cldtodo1.ObjTodo.Created.CompareTo(cldtodo2.ObjTodo.Created);
        }

        /// <summary>
        /// Negates the ascending comparison so the latest comes first. Missing values move to the
        /// end.
        /// </summary>
        private static int SortCreatedD(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Created == null && cldtodo2.ObjTodo.Created == null)
                return 0;
            if (cldtodo1.ObjTodo.Created == null)
                return 1;
            if (cldtodo2.ObjTodo.Created == null)
                return -1;
            return -cldtodo1.ObjTodo.Created.CompareTo(cldtodo2.ObjTodo.Created);
        }

        private static int SortDueDateA(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Due == null && cldtodo2.ObjTodo.Due == null)
                return 0;
            if (cldtodo1.ObjTodo.Due == null)
                return -1;
            if (cldtodo2.ObjTodo.Due == null)
                return 1;
            return cldtodo1.ObjTodo.Due.CompareTo(cldtodo2.ObjTodo.Due);
        }

        private static int SortDueDateD(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Due == null && cldtodo2.ObjTodo.Due == null)
                return 0;
            if (cldtodo1.ObjTodo.Due == null)
                return 1;
            if (cldtodo2.ObjTodo.Due == null)
                return -1;
            return -cldtodo1.ObjTodo.Due.CompareTo(cldtodo2.ObjTodo.Due);
        }

        /// <summary>
        /// Ascending by the numeric priority value, smaller numbers first, with no value before any
        /// number. For example, 9, none, 1, 5 becomes none, 1, 5, 9.
        /// </summary>
        private static int SortPriorityA(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Priority == null && cldtodo2.ObjTodo.Priority == null)
                return 0;
            if (cldtodo1.ObjTodo.Priority == null)
                return -1;
            if (cldtodo2.ObjTodo.Priority == null)
                return 1;
            if (cldtodo1.ObjTodo.Priority > cldtodo2.ObjTodo.Priority)
                return 1;
            else if (cldtodo1.ObjTodo.Priority < cldtodo2.ObjTodo.Priority)
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// Larger priority numbers first and no value last. For example, 9, none, 1, 5 becomes 9,
        /// 5, 1, none.
        /// </summary>
        private static int SortPriorityD(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Priority == null && cldtodo2.ObjTodo.Priority == null)
                return 0;
            if (cldtodo1.ObjTodo.Priority == null)
                return 1;
            if (cldtodo2.ObjTodo.Priority == null)
                return -1;
            if (cldtodo1.ObjTodo.Priority > cldtodo2.ObjTodo.Priority)
                return -1;
            else if (cldtodo1.ObjTodo.Priority < cldtodo2.ObjTodo.Priority)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Earliest start first, with missing start values before all present ones.
        /// </summary>
        private static int SortStartDateA(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Start == null && cldtodo2.ObjTodo.Start == null)
                return 0;
            if (cldtodo1.ObjTodo.Start == null)
                return -1;
            if (cldtodo2.ObjTodo.Start == null)
                return 1;
            return cldtodo1.ObjTodo.Start.CompareTo(cldtodo2.ObjTodo.Start);
        }

        /// <summary>
        /// Latest start first, with missing start values after all present ones.
        /// </summary>
        private static int SortStartDateD(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Start == null && cldtodo2.ObjTodo.Start == null)
                return 0;
            if (cldtodo1.ObjTodo.Start == null)
                return 1;
            if (cldtodo2.ObjTodo.Start == null)
                return -1;
            return -cldtodo1.ObjTodo.Start.CompareTo(cldtodo2.ObjTodo.Start);
        }

        /// <summary>
        /// string.Compare with no options is culture-sensitive and case-sensitive. Under an English
        /// culture "apple" sorts before "Banana", the reverse of an ordinal comparison.
        /// </summary>
        private static int SortSubjectA(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Summary == null && cldtodo2.ObjTodo.Summary == null)
                return 0;
            if (cldtodo1.ObjTodo.Summary == null)
                return -1;
            if (cldtodo2.ObjTodo.Summary == null)
                return 1;
            return string.Compare(cldtodo1.ObjTodo.Summary, cldtodo2.ObjTodo.Summary);
        }

        /// <summary>
        /// Reverse subject order, with missing subjects last.
        /// </summary>
        private static int SortSubjectD(CalendarTodo cldtodo1, CalendarTodo cldtodo2)
        {
            if (cldtodo1.ObjTodo.Summary == null && cldtodo2.ObjTodo.Summary == null)
                return 0;
            if (cldtodo1.ObjTodo.Summary == null)
                return 1;
            if (cldtodo2.ObjTodo.Summary == null)
                return -1;
            return -string.Compare(cldtodo1.ObjTodo.Summary, cldtodo2.ObjTodo.Summary);
        }
    }
}
