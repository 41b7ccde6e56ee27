/*
 * Edits the monthly part of an iCal recurrence pattern in one of two forms, each repeating every N
 * months with N from 1 to 30. The first is a fixed day of the month from 1 to 31; the second is an
 * ordinal weekday such as the third Tuesday. InitPageMonthly reads a RecurrencePattern into the
 * controls, and SavePageMonthly writes them back into ByMonthDay or ByDay plus Interval. Both
 * depend on the combo box item order set in InitUIString, and control edits are forwarded to the
 * changed delegate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelroFen.Kernel;

namespace BelroFen.GUI
{
    public partial class PageMonthly : UserControl
    {
        /// <summary>
        /// Called with the control's sender and args when a value, a selection or the day choice
        /// changes; it may be null, so each handler checks it first.
        /// </summary>
        public RecurrenceChanged changed;


        #region Init

        public PageMonthly()
        {
            InitializeComponent();
            InitUIString();
            // InitUIString has just filled the lists, so index 0 exists. The changed delegate is
            // still null here, so these selections notify nobody.
            cboBoxSer.SelectedIndex = 0;
            cboBoxWeekDay.SelectedIndex = 0;

            // For Chinese the row labels take swapped resource strings and lblMonth2 is hidden.
            // The number and combo controls move to other cells so that the month count comes
            // before the day or the ordinal.
            if (Languages.CurrentLanguage == "Chinese")
            {
                rdoBtnThe.Text = Languages.FmtResString("pageMonthlyrdoBtnDayText");
                lblOf2.Text = Languages.FmtResString("pageMonthlyrdoBtnTheText");
                lblMonth2.Visible = false;
                tableLayoutPanel1.Controls.Add(this.numUpDwnMonth1, 2, 0);
                tableLayoutPanel1.Controls.Add(this.lblOf1, 3, 0);
                tableLayoutPanel1.Controls.Add(this.numUpDwnDay, 5, 0);

                tableLayoutPanel1.Controls.Add(this.numUpDwnMonth2, 2, 1);
                tableLayoutPanel1.Controls.Add(this.lblOf2, 3, 1);
                tableLayoutPanel1.Controls.Add(this.cboBoxSer, 5, 1);
                tableLayoutPanel1.Controls.Add(this.cboBoxWeekDay, 8, 1);
            }

        }


        private void InitUIString()
        {
            rdoBtnDay.Text = Languages.FmtResString("pageMonthlyrdoBtnDayText");
            rdoBtnThe.Text = Languages.FmtResString("pageMonthlyrdoBtnTheText");
            lblOf1.Text = Languages.FmtResString("pageMonthlylblOf1");
            lblMonth1.Text = Languages.FmtResString("pageMonthlylblMonth1");

            #region Init cboBoxSer
            // The last entry must stay last, because both load and save treat the final index as
            // the -1 ordinal.
            cboBoxSer.Items.Clear();
            cboBoxSer.Items.AddRange(new object[] {
                Languages.FmtResString("cboBoxSerFirst"),
                Languages.FmtResString("cboBoxSerSecond"),
                Languages.FmtResString("cboBoxSerThird"),
                Languages.FmtResString("cboBoxSerForth"),
                Languages.FmtResString("cboBoxSerFifth"),
                Languages.FmtResString("cboBoxSerLast")
            });
            #endregion


            #region Init cboBoxWeekDay
            // Sunday comes first to match System.DayOfWeek, where Sunday is 0 and Saturday is 6.
            // List index and day value therefore convert by a plain cast in both directions, and
            // reordering the list would shift every saved weekday.
            cboBoxWeekDay.Items.Clear();
            cboBoxWeekDay.Items.AddRange(new object[] {
                Languages.FmtResString("WeekSunday"),
                Languages.FmtResString("WeekMonday"),
                Languages.FmtResString("WeekTuesday"),
                Languages.FmtResString("WeekWednesday"),
                Languages.FmtResString("WeekThursday"),
                Languages.FmtResString("WeekFriday"),
                Languages.FmtResString("WeekSaturday")
            });
            #endregion


            lblOf2.Text = Languages.FmtResString("pageMonthlylblOf1");
            lblMonth2.Text = Languages.FmtResString("pageMonthlylblMonth1");
        }

        public void InitPageMonthly(DDay.iCal.DataTypes.RecurrencePattern rp)
        {
            // A day-of-month rule wins over a weekday rule, and with both lists empty the controls
            // keep their current state. A day outside 1 to 31 or an Interval outside 1 to 30 makes
            // the Value setter throw.
            if (rp.ByMonthDay.Count > 0)
            {
                rdoBtnDay.Checked = true;
                // ByMonthDay中的值应该均相同,所以可取为0
                numUpDwnDay.Value = rp.ByMonthDay[0];
                numUpDwnMonth1.Value = rp.Interval;
            }

            else if (rp.ByDay.Count > 0)
            { 
                rdoBtnThe.Checked = true;
                // A -1 ordinal means the last entry. Ordinals 1 to 5 map to index Num - 1, so Num =
                // 3 selects the third entry; any other ordinal leaves the list as it is.
                if (rp.ByDay[0].Num == -1)
                    cboBoxSer.SelectedIndex = cboBoxSer.Items.Count - 1;
                else if (rp.ByDay[0].Num > 0 && rp.ByDay[0].Num < cboBoxSer.Items.Count)
                    cboBoxSer.SelectedIndex = rp.ByDay[0].Num - 1;
                // Only the first ByDay entry is read, and its DayOfWeek value is used directly as
                // the list index.
                cboBoxWeekDay.SelectedIndex = (int) rp.ByDay[0].DayOfWeek;
                numUpDwnMonth2.Value = rp.Interval;
            }
        }

        #endregion


        #region Method

        public void SavePageMonthly(ref DDay.iCal.DataTypes.RecurrencePattern rp)
        {
            // Clearing first leaves only the chosen form in the pattern. Frequency is left as the
            // caller set it.
            rp.ByDay.Clear();
            rp.ByMonth.Clear();
            rp.ByMonthDay.Clear();

            // uses the day in a month to specify
            if (rdoBtnDay.Checked)
            {
                rp.ByMonthDay.Add((int)numUpDwnDay.Value);
                rp.Interval = (int)numUpDwnMonth1.Value;
            }

            else
            {
                // With six entries, index 2 saves as 3, index 4 as 5, and index 5 as -1 (last)
                // rather than 6.
                int offset = cboBoxSer.SelectedIndex + 1;
                if (cboBoxSer.SelectedIndex == (cboBoxSer.Items.Count - 1))
                    offset = -1;           
                // For example, Second and Tuesday give DaySpecifier(Tuesday, 2), and Last and
                // Friday give DaySpecifier(Friday, -1).
                DDay.iCal.DataTypes.DaySpecifier ds = new DDay.iCal.DataTypes.DaySpecifier((System.DayOfWeek)
                    cboBoxWeekDay.SelectedIndex, offset);
                rp.ByDay.Add(ds);
                rp.Interval = (int)numUpDwnMonth2.Value;
            }
        }

        #endregion



        #region UI LOGICAL METHODS

        /// <summary>
        /// Swallowing the '.' key keeps a decimal point from being typed into the day box; the two
        /// month boxes below do the same.
        /// </summary>
        private void numUpDwnDay_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
                e.Handled = true;
        }

        private void numUpDwnMonth1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
                e.Handled = true;
        }
        private void numUpDwnMonth2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
                e.Handled = true;
        }

        /// <summary>
        /// Also runs when "The" is checked, because that unchecks this button, so both choices
        /// reach changed.
        /// </summary>
        private void rdoBtnDay_CheckedChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        private void numUpDwnDay_ValueChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        private void numUpDwnMonth1_ValueChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        private void cboBoxSer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        private void cboBoxWeekDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        private void numUpDwnMonth2_ValueChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        #endregion

        #region useless
        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }
        #endregion
    }
}
