/*
 * Edits the yearly form of an iCal recurrence pattern in one of two modes: a fixed month and day
 * ("Every"), or an nth weekday of a month ("The"), each repeated every 1 to 30 years.
 * InitPageYearly copies a RecurrencePattern into the controls, and SavePageYearly writes the
 * controls back into it. Every control change passes through the `changed` callback, so the host
 * can react. The constructor fills the localized lists before selecting their first items. When
 * the language is Chinese, it also rearranges the second row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using DDay.iCal;
using DDay.iCal.DataTypes;

namespace BelroFen.GUI
{
    public partial class PageYearly : UserControl
    {
        /// <summary>
        /// Called by each event handler with the original sender and event args. While it is null,
        /// changes are not reported.
        /// </summary>
        public RecurrenceChanged changed;

        public PageYearly()
        {
            // InitializeComponent creates the controls that InitUIString fills, so it must run
            // first. The lists must be filled before the SelectedIndex = 0 lines, because
            // selecting index 0 in an empty ComboBox throws.
            InitializeComponent();
            this.InitUIString();
            // This first selection fires cboBoxMonth1_SelectedIndexChanged, which sets the day
            // maximum to 31 for January. `changed` is still null at this point, so nothing is
            // reported.
            cboBoxMonth1.SelectedIndex = 0;
            cboBoxSer.SelectedIndex = 0;
            cboBoxWeekDay.SelectedIndex = 0;
            cboBoxMonth2.SelectedIndex = 0;
            cboYears.SelectedIndex = 0;

            // Re-adding existing children with new coordinates moves them to new cells. Row 1 then
            // reads month, "of", ordinal, weekday, in columns 2, 3, 4 and 6.
            if (Kernel.Languages.CurrentLanguage == "Chinese")
            {
                // 如果本地语言是中文，其部件顺序需要变化：
                rdoBtnThe.Text = Kernel.Languages.FmtResString("rdoBtnEvery");
                tableLayoutPanel1.Controls.Add(this.cboBoxMonth2, 2, 1);
                tableLayoutPanel1.Controls.Add(this.lblOf, 3, 1);
                tableLayoutPanel1.Controls.Add(this.cboBoxSer, 4, 1);
                tableLayoutPanel1.Controls.Add(this.cboBoxWeekDay, 6, 1);
            }// end of if()
        }

        #region 自定义方法................
        /// <summary>
        /// 初始字符串资源
        /// </summary>
        private void InitUIString()
        {
            rdoBtnEvery.Text = Kernel.Languages.FmtResString("rdoBtnEvery");
            rdoBtnThe.Text = Kernel.Languages.FmtResString("pageMonthlyrdoBtnTheText");
            cboBoxMonth1.Items.Clear();
            cboBoxMonth1.Items.AddRange(new object[]{
                Kernel.Languages.FmtResString("MonthJanuary"),
                Kernel.Languages.FmtResString("MonthFebruary"),
                Kernel.Languages.FmtResString("MonthMarch"),
                Kernel.Languages.FmtResString("MonthApril"),
                Kernel.Languages.FmtResString("MonthMay"),
                Kernel.Languages.FmtResString("MonthJune"),
                Kernel.Languages.FmtResString("MonthJuly"),
                Kernel.Languages.FmtResString("MonthAugust"),
                Kernel.Languages.FmtResString("MonthSeptember"),
                Kernel.Languages.FmtResString("MonthOctober"),
                Kernel.Languages.FmtResString("MonthNovember"),
                Kernel.Languages.FmtResString("MonthDecember")});

            cboBoxSer.Items.Clear();
            cboBoxSer.Items.AddRange(new object[]{
                Kernel.Languages.FmtResString("cboBoxSerFirst"),
                Kernel.Languages.FmtResString("cboBoxSerSecond"),
                Kernel.Languages.FmtResString("cboBoxSerThird"),
                Kernel.Languages.FmtResString("cboBoxSerForth"),
                Kernel.Languages.FmtResString("cboBoxSerFifth"),
                Kernel.Languages.FmtResString("cboBoxSerLast") });

            cboBoxWeekDay.Items.Clear();
            cboBoxWeekDay.Items.AddRange(new object[]{
                Kernel.Languages.FmtResString("WeekSunday"),
                Kernel.Languages.FmtResString("WeekMonday"),
                Kernel.Languages.FmtResString("WeekTuesday"),
                Kernel.Languages.FmtResString("WeekWednesday"),
                Kernel.Languages.FmtResString("WeekThursday"),
                Kernel.Languages.FmtResString("WeekFriday"),
                Kernel.Languages.FmtResString("WeekSaturday") });

            cboBoxMonth2.Items.Clear();
            cboBoxMonth2.Items.AddRange(new object[]{
                Kernel.Languages.FmtResString("MonthJanuary"),
                Kernel.Languages.FmtResString("MonthFebruary"),
                Kernel.Languages.FmtResString("MonthMarch"),
                Kernel.Languages.FmtResString("MonthApril"),
                Kernel.Languages.FmtResString("MonthMay"),
                Kernel.Languages.FmtResString("MonthJune"),
                Kernel.Languages.FmtResString("MonthJuly"),
                Kernel.Languages.FmtResString("MonthAugust"),
                Kernel.Languages.FmtResString("MonthSeptember"),
                Kernel.Languages.FmtResString("MonthOctober"),
                Kernel.Languages.FmtResString("MonthNovember"),
                Kernel.Languages.FmtResString("MonthDecember") });

            lblOf.Text = Kernel.Languages.FmtResString("pageYearlylblOf");
            label1.Text = Kernel.Languages.FmtResString("pageYearlyLabel1");
            label2.Text = Kernel.Languages.FmtResString("pageYearlyLabel2");
        }

        /// <summary>
        ///  Init PageYearly interface controls by recurrence pattern
        /// </summary>
        public void InitPageYearly(RecurrencePattern rp, iCalDateTime start)
        {
            // Interval must be 1 to 30 to match the 30 items. For example, an interval of 3
            // selects index 2, which shows "3".
            cboYears.SelectedIndex = rp.Interval - 1;

            if (rp.ByMonth.Count > 0)
            {
                // Only the month of this date is used. It equals ByMonth[0], which the DateTime
                // constructor requires to be 1 to 12.
                DateTime date = new DateTime(DateTime.Today.Year, rp.ByMonth[0], 1);


                // Only the first entry of ByMonthDay or ByDay is shown. A day-of-month rule takes
                // priority over a weekday rule.
                if (rp.ByMonthDay.Count > 0)
                {
                    rdoBtnEvery.Checked = true;
                    numUpDwnDay.Value = rp.ByMonthDay[0];
                    cboBoxMonth1.SelectedIndex = date.Month - 1;
                }
                else if (rp.ByDay.Count > 0)
                {
                    rdoBtnThe.Checked = true;
                    // A positive Num maps to First..Fifth (Num 2 -> index 1); zero or any negative
                    // Num falls to the last item, "Last".
                    if (rp.ByDay[0].Num > 0)
                        cboBoxSer.SelectedIndex = rp.ByDay[0].Num - 1;
                    else
                        cboBoxSer.SelectedIndex = cboBoxSer.Items.Count - 1;

                    // DayOfWeek numbers Sunday as 0, which matches the weekday list starting with
                    // Sunday.
                    cboBoxWeekDay.SelectedIndex = (int)rp.ByDay[0].DayOfWeek;
                    cboBoxMonth2.SelectedIndex = date.Month - 1;
                }
                else
                {
                    // The pattern names a month but no day rule, so the event's start month and
                    // day are shown instead.
                    rdoBtnEvery.Checked = true;
                    cboBoxMonth1.SelectedIndex = start.Month - 1;
                    numUpDwnDay.Value = start.Day;
                }
            }
            else
            {
                // Without ByMonth, the start date supplies both month and day. For example, a
                // start of 15 March selects index 2 and day 15.
                rdoBtnEvery.Checked = true;
                cboBoxMonth1.SelectedIndex = start.Month - 1;
                numUpDwnDay.Value = start.Day;
            }
        }

        /// <summary>
        ///  Save PageYearly interface controls to recurrence pattern
        /// </summary>
        public void SavePageYearly(ref RecurrencePattern rp)
        {
            int intMonth = 1;
            // All three rule lists are emptied first, so the saved pattern holds only the rule for
            // the checked mode.
            rp.ByMonth.Clear();
            rp.ByMonthDay.Clear();
            rp.ByDay.Clear();

            // 定义重复 ...
            if (rdoBtnEvery.Checked)
            {
                // The spinner holds a whole decimal, and the cast stores it as an int from 1 to
                // 31.
                rp.ByMonthDay.Add((int)numUpDwnDay.Value);
                intMonth = cboBoxMonth1.SelectedIndex + 1;
                // With no month selected, SelectedIndex is -1, which gives 0 and is raised to 1
                // (January).
                if (intMonth < 1)
                    intMonth = 1;
                else if (intMonth > 12)
                    intMonth = 12;
                rp.ByMonth.Add(intMonth);
                rp.Interval = cboYears.SelectedIndex + 1;
            }// end if(rdoBtnEvery.checked)
            else
            {
                DaySpecifier ds = new DaySpecifier();
                // The index maps back through DayOfWeek's numbering, Sunday = 0.
                ds.DayOfWeek = (DayOfWeek)cboBoxWeekDay.SelectedIndex;
                // The last item always means "last" and is written as -1; the others are written 1
                // to 5.
                if (cboBoxSer.SelectedIndex == (cboBoxSer.Items.Count - 1))
                    ds.Num = -1;
                else
                    ds.Num = cboBoxSer.SelectedIndex + 1;
                rp.ByDay.Add(ds);

                // This is the same clamp as in the "Every" branch. Here the month comes from the
                // second month list.
                intMonth = cboBoxMonth2.SelectedIndex + 1;
                if (intMonth < 1)
                    intMonth = 1;
                else if (intMonth > 12)
                    intMonth = 12;
                rp.ByMonth.Add(intMonth);
                rp.Interval = cboYears.SelectedIndex + 1;
            }// end if ... else
        }// end savePageYearly()
        #endregion

        #region 小部件事件...........
        /// <summary>
        /// February (index 1) allows 29 so a leap day can be picked. Other months take their length
        /// from 1900; for example, index 3 (April) gives 30. If the current value is above the new
        /// maximum, NumericUpDown lowers it to that maximum.
        /// </summary>
        private void cboBoxMonth1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboBoxMonth1.SelectedIndex == 1)
            {
                numUpDwnDay.Maximum = 29;
            }
            else
            {
                numUpDwnDay.Maximum = DateTime.DaysInMonth(1900, cboBoxMonth1.SelectedIndex + 1);
            }// end if...else
            if (changed != null)
            {
                changed(sender, e);
            }
        }

        private void numUpDwnDay_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Dropping '.' keeps the day entry a whole number. No other keys are filtered.
            if (e.KeyChar == '.')
                e.Handled = true;
        }
        /// <summary>
        /// The two radio buttons share a container, so checking "The" unchecks "Every" and fires
        /// this handler too. That is why rdoBtnThe needs no handler of its own.
        /// </summary>
        private void rdoBtnEvery_CheckedChanged(object sender, EventArgs e)
        {
            if (changed != null)
            {
                changed(sender, e);
            }
        }

        /// <summary>
        /// Fires for both typed and spun changes, and also when the maximum lowers the value.
        /// </summary>
        private void numUpDwnDay_ValueChanged(object sender, EventArgs e)
        {
            if (changed != null)
            {
                changed(sender, e);
            }
        }

        /// <summary>
        /// The interval is read only by SavePageYearly, as SelectedIndex + 1.
        /// </summary>
        private void cboYears_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (changed != null)
            {
                changed(sender, e);
            }
        }

        /// <summary>
        /// In SavePageYearly, the last item of this list becomes Num -1 and the others become 1 to
        /// 5.
        /// </summary>
        private void cboBoxSer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (changed != null)
            {
                changed(sender, e);
            }
        }

        private void cboBoxWeekDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (changed != null)
            {
                changed(sender, e);
            }
        }

        /// <summary>
        /// This list applies only in "The" mode. It is still reported while "Every" is checked.
        /// </summary>
        private void cboBoxMonth2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (changed != null)
            {
                changed(sender, e);
            }
        }
        #endregion
    }// end of class PageYearly
}// end of namespace
