/*
 * Edits the daily part of an iCal recurrence pattern: repeat every N days, with N from 1 to 30, or
 * repeat on workdays. InitPageDaily loads a pattern into the controls and SavePageDaily writes it
 * back. The workday choice is saved as a weekly Monday-to-Friday pattern, and loading recognises
 * it by its Weekly frequency.
 */
using System;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    public partial class PageDaily : UserControl
    {
        public RecurrenceChanged changed;


        #region Init

        public PageDaily()
        {
            InitializeComponent();
            InitUIString();
        }


        private void InitUIString()
        {
            rdoBtnRepeat.Text = BelroFen.Kernel.Languages.FmtResString("pageDailyrdoBtnRepeatText");
            lblDay.Text = BelroFen.Kernel.Languages.FmtResString("pageDailylblDayText");
            rdoBtnWeekly.Text = BelroFen.Kernel.Languages.FmtResString("pageDailyrdoBtnWeeklyText");
        }


        public void InitPageDaily(DDay.iCal.DataTypes.RecurrencePattern rp)
        {
            switch (rp.Frequency)
            {
                case DDay.iCal.DataTypes.FrequencyType.Weekly:
                    rdoBtnWeekly.Checked = true; 
                    break;
                default:
                    rdoBtnRepeat.Checked = true;
                    // Interval must lie within the control's 1 to 30 range, or setting Value
                    // throws.
                    numericUpDown1.Value = rp.Interval;
                    break;
            }
        }

        #endregion


        #region Method

        public void SavePageDaily(ref DDay.iCal.DataTypes.RecurrencePattern rp)
        {
            // Clearing all three lists first stops day, month or month-day values left over from
            // another form from surviving the save.
            rp.ByDay.Clear();
            rp.ByMonth.Clear();
            rp.ByMonthDay.Clear();

            if (rdoBtnRepeat.Checked)
            {
                rp.Interval = (int)numericUpDown1.Value;
            }
            else
            {
                // Monday is 1 and Friday is 5 in DayOfWeek, so the loop adds five days.
                for (int i = (int)DayOfWeek.Monday; i <= (int)DayOfWeek.Friday; ++i)
                {
                    rp.ByDay.Add(new DDay.iCal.DataTypes.DaySpecifier((DayOfWeek)i));
                }
                rp.Interval = 1;
                rp.Frequency = DDay.iCal.DataTypes.FrequencyType.Weekly;
            }
        }
        #endregion


        #region UI Logical

        private void numericUpDown1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
                e.Handled = true;
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        /// <summary>
        /// Also runs when the workday button is checked, because that unchecks this one, so changed
        /// hears both choices.
        /// </summary>
        private void rdoBtnRepeat_CheckedChanged(object sender, EventArgs e)
        {
            if (changed != null)
                changed(sender, e);
        }

        #endregion
    }
}
