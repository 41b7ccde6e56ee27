using System;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    public partial class PageWeekly : UserControl
    {
        /// <summary>
        /// Raised by every value or tick change so the owner can react; stays null until the
        /// owner assigns it.
        /// </summary>
        public RecurrenceChanged changed;

        /// <summary>
        /// The weekday boxes, indexed by DayOfWeek (Sunday = 0).
        /// </summary>
        private CheckBox[] weekBoxes;


        #region Init

        public PageWeekly()
        {
            InitializeComponent();
            weekBoxes = new CheckBox[] { ckBoxSunday, ckBoxMonday, ckBoxTuesday, ckBoxWednesday,
                ckBoxThursday, ckBoxFriday, ckBoxSaturday };
            InitUIString();
        }


        private void InitUIString()
        {
            lblEvery.Text = BelroFen.Kernel.Languages.FmtResString("pageDailyrdoBtnRepeatText");
            // This order must match DayOfWeek (Sunday = 0), as in the monthly page's weekday list.
            ckBoxSunday.Text = BelroFen.Kernel.Languages.FmtResString("WeekSunday");
            ckBoxMonday.Text = BelroFen.Kernel.Languages.FmtResString("WeekMonday");
            ckBoxTuesday.Text = BelroFen.Kernel.Languages.FmtResString("WeekTuesday");
            ckBoxWednesday.Text = BelroFen.Kernel.Languages.FmtResString("WeekWednesday");
            ckBoxThursday.Text = BelroFen.Kernel.Languages.FmtResString("WeekThursday");
            ckBoxFriday.Text = BelroFen.Kernel.Languages.FmtResString("WeekFriday");
            ckBoxSaturday.Text = BelroFen.Kernel.Languages.FmtResString("WeekSaturday");
        }


        /// <summary>
        /// Ticks exactly the rule's by-day entries and shows its interval.
        /// </summary>
        public void InitPageWeekly(DDay.iCal.DataTypes.RecurrencePattern rp)
        {
            ClearAllChecked();
            foreach (DDay.iCal.DataTypes.DaySpecifier ds in rp.ByDay)
            {
                weekBoxes[(int)ds.DayOfWeek].Checked = true;
            }
            // Throws if the rule's interval is outside the spinner's 1 to 30 range.
            numUpDwnWeek.Value = rp.Interval;
        }

        #endregion


        #region Method

        /// <summary>
        /// Unticks every weekday box.
        /// </summary>
        public void ClearAllChecked()
        {
            foreach (CheckBox one in weekBoxes)
            {
                one.Checked = false;
            }
        }

        /// <summary>
        /// Ticks one weekday, leaving the others as they are.
        /// </summary>
        public void TickWeek(DayOfWeek day)
        {
            weekBoxes[(int)day].Checked = true;
        }

        /// <summary>
        /// Clears the by-day, by-month and by-month-day lists first so that parts of a previous
        /// rule never survive the save, then adds one by-day entry per ticked weekday, Sunday
        /// first.
        /// </summary>
        public void SavePageWeekly(ref DDay.iCal.DataTypes.RecurrencePattern rp)
        {
            rp.ByDay.Clear();
            rp.ByMonth.Clear();
            rp.ByMonthDay.Clear();

            for (int i = (int)DayOfWeek.Sunday; i <= (int)DayOfWeek.Saturday; ++i)
            {
                if (weekBoxes[i].Checked)
                {
                    rp.ByDay.Add(new DDay.iCal.DataTypes.DaySpecifier((DayOfWeek)i));
                }
            }
            rp.Interval = (int)numUpDwnWeek.Value;
        }

        #endregion


        #region UI Logical

        /// <summary>
        /// Drops the decimal point so the spinner only ever takes whole numbers.
        /// </summary>
        private void numUpDwnWeek_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
                e.Handled = true;
        }

        private void numUpDwnWeek_ValueChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        private void ckBoxWeek_CheckedChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        #endregion
    }
}
