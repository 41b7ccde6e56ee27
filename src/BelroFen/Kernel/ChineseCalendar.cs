using System;
using System.Globalization;

namespace BelroFen.Kernel
{
    /// <summary>
    /// Chinese month and weekday names and the lunar date of a day, used when the language is
    /// Chinese.
    /// </summary>
    internal static class ChineseCalendar
    {
        /// <summary>Numerals of the twelve months; the caller appends 月.</summary>
        public static readonly string[] Months = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十", "十一", "十二" };
        /// <summary>Long weekday names, Sunday first.</summary>
        public static readonly string[] LongDayNames = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
        /// <summary>Short weekday names, Sunday first.</summary>
        public static readonly string[] ShortDayNames = { "日", "一", "二", "三", "四", "五", "六" };

        private static readonly string[] lunarMonths = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
        private static readonly string[] dayTens = { "初", "十", "廿", "三" };
        private static readonly string[] dayUnits = { "十", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        private static readonly ChineseLunisolarCalendar lunar = new ChineseLunisolarCalendar();

        /// <summary>
        /// The lunar date of a day as shown in a calendar cell: the month's name (e.g. 正月,
        /// 闰四月) on its first day, otherwise the day (初二 ... 三十). Empty outside the range the
        /// lunar calendar covers.
        /// </summary>
        public static string GetChineseDate(DateTime date)
        {
            if (date < lunar.MinSupportedDateTime || date > lunar.MaxSupportedDateTime)
                return "";
            int year = lunar.GetYear(date);
            int month = lunar.GetMonth(date);
            int day = lunar.GetDayOfMonth(date);
            if (day == 1)
            {
                // In a leap year the months after the leap month are numbered one higher; the leap
                // month itself repeats the previous month's name.
                int leapMonth = lunar.GetLeapMonth(year);
                bool isLeap = leapMonth > 0 && month == leapMonth;
                if (leapMonth > 0 && month >= leapMonth)
                    month--;
                return (isLeap ? "闰" : "") + lunarMonths[month - 1] + "月";
            }
            switch (day)
            {
                case 10: return "初十";
                case 20: return "二十";
                case 30: return "三十";
                default: return dayTens[day / 10] + dayUnits[day % 10];
            }
        }
    }
}
