using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace BelroFen.GUI
{
    public partial class FormEventEdit : Form
    {
        /// <summary>
        /// The event being edited. It is null for a new event until btnOk_Click creates one, and
        /// from then on it holds that new event.
        /// </summary>
        private BelroFen.Kernel.Calendars.CalendarEvent cldEvent;
        private BelroFen.Kernel.Setting objSetting;
        private BelroFen.Kernel.Calendars.CalendarManager objCalManager;
        /// <summary>
        /// Day a new event opens on, and the day whose weekday the weekly page ticks. The editing
        /// constructor leaves it at this initializer value, which is the time the form was created.
        /// </summary>
        private DateTime fromDate = DateTime.Now;
        /// <summary>
        /// When true, the event's own component is changed and saved as the whole series. When
        /// false, a copy is changed and stored through SaveExceptionEvent as a one-occurrence
        /// exception. The caller sets it before showing the dialog.
        /// </summary>
        public bool IsEditSerial = true;
        /// <summary>
        /// Sound path for the reminder. InitAlarm reads it from the event's SoundPath property,
        /// GetSoundInfo replaces it, and SaveAlarm writes it back only when an alarm type is
        /// selected.
        /// </summary>
        private string reminderSound="";
        /// <summary>
        /// Sound flag, kept alongside reminderSound. It is read from and written to the
        /// IsSoundReminder property as the text True or False.
        /// </summary>
        private bool reminderSoundChecked = false;
        /// <summary>
        /// Cleared in Load when an existing event is shown. While it is true, btnOk_Click always
        /// rewrites the timing and recurrence.
        /// </summary>
        private bool newEvent = true;
        /// <summary>
        /// Week start of the event's first recurrence rule. It is kept so that SaveRecurrence
        /// writes the same Wkst back.
        /// </summary>
        private DayOfWeek dayOfWeek= DayOfWeek.Monday;
        /// <summary>
        /// Set by InitRule when the event already has a rule. Otherwise SaveRecurrence takes the
        /// week start from the settings.
        /// </summary>
        private bool hasRRule = false;
        /// <summary>
        /// Set by recurrence_Changed once any timing or recurrence control changes after loading.
        /// For an existing event it decides whether SaveEditEventProperties runs.
        /// </summary>
        private bool recurrenceChanged=false;
        /// <summary>
        /// When true, a successful save skips refreshing MainForm.MooCalendar.
        /// </summary>
        private bool fromMooCalendar;
        /// <summary>
        /// New event starting on today's date.
        /// </summary>
        public FormEventEdit(bool fromMoo=false)
        {
            InitializeComponent();
            fromMooCalendar = fromMoo;
            fromDate = DateTime.Now;
            InitObj();
        }

        /// <summary>
        /// New event on a given day. Load sets its time to 08:00–08:30 on that day.
        /// </summary>
        public FormEventEdit(DateTime date,bool fromMoo= false)
        {
            InitializeComponent();
            fromMooCalendar = fromMoo;
            fromDate = date;
            InitObj();
        }

        /// <summary>
        /// Existing event. fromDate keeps its initializer value, so selecting Weekly ticks the
        /// weekday of the day the form was created.
        /// </summary>
        public FormEventEdit(BelroFen.Kernel.Calendars.CalendarEvent cldEvent, bool fromMoo = false)
        {
            InitializeComponent();
            InitObj();
            fromMooCalendar = fromMoo;
            this.cldEvent = cldEvent;
        }

        /// <summary>
        /// Fetches the shared setting and calendar manager instances that Load and the save path
        /// use.
        /// </summary>
        private void InitObj()
        {
            objSetting = BelroFen.Kernel.Setting.Instance();
            objCalManager = BelroFen.Kernel.Calendars.CalendarManager.Instance();
        }

        /// <summary>
        /// Fills every control. Handlers hooked in InitializeComponent run while values are set
        /// here, including dtPickerFromDate_ValueChanged, cboBoxCalendar_SelectedIndexChanged,
        /// ckBoxAllDay_CheckedChanged and cboBoxPeriod_SelectedIndexChanged. Later steps therefore
        /// see the effects of those handlers.
        /// </summary>
        private void FormEventEdit_Load(object sender, EventArgs e)
        {
            InitUIString();

            // Gives both time pickers a value before the date pickers below fire
            // dtPickerFromDate_ValueChanged, which casts both time values to DateTime.
            dtPickerToTime.Value = DateTime.Now;
            dtPickerFromTime.Value = DateTime.Now;
            bool hasDefault = false;
            List<Kernel.Calendars.CalendarInfo> objCalInfoList = objCalManager.GetAllCalendars();

            // Cleared together with the combo so that list index and item index keep matching.
            calendarsShow.Clear();
            cboBoxCalendar.Items.Clear();
            cboBoxCategory.Items.Clear();
            // Index 0 is the None entry, so category item i is drawn from imageList[i - 1].
            cboBoxCategory.Items.Add(BelroFen.Kernel.Languages.FmtResString("ListItemNone"));
            imageList.Clear();
            foreach(KeyValuePair<string,System.Drawing.Image> one in objSetting.CategoryPictures)
            {
                imageList.Add(new ImagePair(one.Key, one.Value));
                cboBoxCategory.Items.Add(one.Key);
            }

            foreach (Kernel.Calendars.CalendarInfo one in objCalInfoList)
            {
                // && binds tighter than ||. A calendar is listed when it is the edited event's own
                // calendar or when it can take new events, so a calendar that cannot create events
                // appears only while one of its own events is edited.
                if (cldEvent != null && one.CalendarID == cldEvent.ObjCalendarInfo.CalendarID || one.CanCreateEvent)
                {
                    cboBoxCalendar.Items.Add(one.Name);
                    // Added right after the name so that calendarsShow[i] matches combo item i.
                    // The SelectedIndex set below fires cboBoxCalendar_SelectedIndexChanged, which
                    // reads calendarsShow at that index.
                    calendarsShow.Add(one);
                    // If several listed calendars are marked default, the last of them stays
                    // selected.
                    if (one.AsDefault)
                    {
                        hasDefault = true;
                        cboBoxCalendar.SelectedIndex = cboBoxCalendar.Items.Count - 1;
                    }
                }
            }


            if (cldEvent != null)
            {

                // The occurrence's component is the event, while the dates come from the
                // occurrence's period, so the From and To pickers show this occurrence.
                DDay.iCal.Components.Event obj = (DDay.iCal.Components.Event)cldEvent.ObjOccurrence.Component;
                newEvent = false;
                cboBoxCalendar.SelectedIndex = calendarsShow.IndexOf(cldEvent.ObjCalendarInfo);
                // The calendar of an existing event cannot be changed in this dialog.
                cboBoxCalendar.Enabled = false;
                if (obj.IsAllDay)
                {
                    dtPickerFromDate.Value = cldEvent.ObjOccurrence.Period.StartTime.UTC.ToLocalTime();
                    // All-day events store an exclusive end at the next midnight, so one second is
                    // taken off to show the last day. For an event on the 3rd, the end of 4th
                    // 00:00 becomes 3rd 23:59:59, and To shows the 3rd; btnOk_Click adds the day
                    // back.
                    dtPickerToDate.Value = cldEvent.ObjOccurrence.Period.EndTime.UTC.ToLocalTime().AddSeconds(-1);
                    dtPickerFromTime.Value = dtPickerFromDate.Value;
                    dtPickerToTime.Value = cldEvent.ObjOccurrence.Period.EndTime.UTC.ToLocalTime();
                    // Checking All Day hides both time pickers through ckBoxAllDay_CheckedChanged.
                    ckBoxAllDay.Checked = true;
                }
                else
                {
                    dtPickerFromDate.Value = cldEvent.ObjOccurrence.Period.StartTime.UTC.ToLocalTime();
                    dtPickerToDate.Value = cldEvent.ObjOccurrence.Period.EndTime.UTC.ToLocalTime();
                    dtPickerFromTime.Value = dtPickerFromDate.Value;
                    dtPickerToTime.Value = dtPickerToDate.Value;
                    ckBoxAllDay.Checked = false;
                }
                txtBoxSummary.Text = obj.Summary;
                txtBoxLocation.Text = obj.Location;
                if (obj.Description != null)
                {
                    // Converts the stored LF line breaks to CRLF for the text box.
                    txtBoxDescription.Text = obj.Description.ToString() == null ? "" : obj.Description.Value.Replace("\n", "\r\n");
                }
                Kernel.SysLog.AddLog("Open an event");
            }
            else
            {
                // Falls back to the first listed calendar when none is marked default.
                if (!hasDefault && cboBoxCalendar.Items.Count > 0)
                {
                    cboBoxCalendar.SelectedIndex = 0;
                }
                dtPickerFromDate.Value = fromDate;
                dtPickerToDate.Value = fromDate;
                // Setting the start time can fire dtPickerFromTime_ValueChanged, which moves the
                // end to start plus 30 minutes when start is not before end. The next line then
                // sets that same 30-minute end explicitly.
                dtPickerFromTime.Value = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, 8, 0, 0);
                dtPickerToTime.Value = ((DateTime)(dtPickerFromTime.Value)).AddMinutes(30);
                // InitializeComponent already checks Never, so setting true alone would raise no
                // CheckedChanged. Going through false makes rdoBtnNever_CheckedChanged run and
                // leaves dtPickerEnd hidden, and this happens before recurrence_Changed is
                // attached.
                rdoBtnNever.Checked = false;//之前经常因是否改动Recurrence而弹出保存对话框
                rdoBtnNever.Checked = true;
                Kernel.SysLog.AddLog("Create an event");
            }
            // These three run after the calendar is selected, because selecting a calendar
            // replaces the alarm items that InitAlarm picks from.
            InitCategory();
            InitAlarm();
            InitRule();
			//将控件变化监听绑定到已初始化的自定义事件处理函数
			ckBoxAllDay.CheckedChanged +=this.recurrence_Changed;
			// Attached only now, so the values set above never set recurrenceChanged. The date and
			// time pickers count as well, so any timing edit makes btnOk_Click rewrite DTStart,
			// DTEnd and the rule.
			dtPickerFromDate.ValueChanged +=this.recurrence_Changed;
			dtPickerFromTime.ValueChanged +=this.recurrence_Changed;
			dtPickerToDate.ValueChanged +=this.recurrence_Changed;
			dtPickerToTime.ValueChanged +=this.recurrence_Changed;
			dtPickerStart.ValueChanged +=this.recurrence_Changed;
			dtPickerEnd.ValueChanged +=this.recurrence_Changed;
			rdoBtnUntil.CheckedChanged +=this.recurrence_Changed;
			rdoBtnNever.CheckedChanged +=this.recurrence_Changed;
			cboBoxPeriod.SelectedIndexChanged +=this.recurrence_Changed;
			// The recurrence pages report their own edits through their changed events.
			objPageDaily.changed += this.recurrence_Changed;
			objPageMonthly.changed += this.recurrence_Changed;
			objPageWeekly.changed += this.recurrence_Changed;
			objPageYearly.changed += this.recurrence_Changed;
            // The combo is OwnerDrawVariable, so its items show only through this handler, which
            // is hooked after the items exist.
            cboBoxCategory.DrawItem += new DrawItemEventHandler(cboBoxCategory_DrawItem);
            // Focus has no effect before the form is visible, so FormEventEdit_Shown sets it
            // again.
            txtBoxSummary.Focus();
        }

        /// <summary>
        /// Rebuilds the category list the same way Load does, after button1_Click adds a picture. A
        /// category that InitCategory appended is not rebuilt.
        /// </summary>
        private void LoadCategories()
        {
            cboBoxCategory.Items.Clear();
            cboBoxCategory.Items.Add(Kernel.Languages.FmtResString("ListItemNone"));
            imageList.Clear();
            foreach (KeyValuePair<string, System.Drawing.Image> one in objSetting.CategoryPictures)
            {
                imageList.Add(new ImagePair( one.Key, one.Value));
                cboBoxCategory.Items.Add(one.Key);
            }
        }

        /// <summary>
        /// Localizes captions and builds the item lists. The alarm type and alarm time items are
        /// read by index elsewhere, so their order must stay as it is here.
        /// </summary>
        private void InitUIString()
        {
            tabPageEvent.Text = Kernel.Languages.FmtResString("formEventEditTabPageEventText");
            lblTimeToAlarm.Text =Kernel.Languages.FmtResString("formEventEditlblTimeToAlarmText");
            cboBoxAlarm.Items.Clear();
            // Default alarm list of None, Popup, EMail and SMS.
            // cboBoxCalendar_SelectedIndexChanged replaces it for some calendar types.
            cboBoxAlarm.Items.AddRange(new object[] {  
                Kernel.Languages.FmtResString("ListItemNone"),
                "Popup",
				"EMail", 
				"SMS"
            });
            ckBoxAllDay.Text = Kernel.Languages.FmtResString("formEventEditckBoxAllDayText");
            lblAlarm.Text = Kernel.Languages.FmtResString("formEventEditlblAlarmText");
            lblCategory.Text = Kernel.Languages.FmtResString("formEventEditlblCategoryText");
            lblDescription.Text = Kernel.Languages.FmtResString("formEventEditlblDescriptionText");
            lblLocation.Text = Kernel.Languages.FmtResString("formEventEditlblLocationText");
            lblTo.Text = Kernel.Languages.FmtResString("formEventEditlblToText");
            lblFrom.Text = Kernel.Languages.FmtResString("formEventEditlblFromText");
            lblSummary.Text = Kernel.Languages.FmtResString("formEventEditlblSummaryText");
            lblCalendar.Text = Kernel.Languages.FmtResString("formEventEditlblCalendarText");
            linkLabel1.Text = Kernel.Languages.FmtResString("formEventEditlinkLabel1");

            tabPageRecurrence.Text = Kernel.Languages.FmtResString("EventEditRecurrence");
            lblEnd.Text = Kernel.Languages.FmtResString("formEventEditlblEnd");
            lblStart.Text = Kernel.Languages.FmtResString("formEventEditlblStart");
            rdoBtnUntil.Text = Kernel.Languages.FmtResString("formEventEditrdoBtnUntilText");
            rdoBtnNever.Text = Kernel.Languages.FmtResString("formEventEditrdoBtnNeverText");
            lblRange.Text = Kernel.Languages.FmtResString("formEventEditlblRangeText");
            lblRule.Text = Kernel.Languages.FmtResString("formEventEditlblRuleText");
            cboBoxPeriod.Items.Clear();
            cboBoxPeriod.Items.AddRange(new object[] {
                Kernel.Languages.FmtResString("ListItemNone"),
                Kernel.Languages.FmtResString("ListItemDaily"),
                Kernel.Languages.FmtResString("ListItemWeekly"),
                Kernel.Languages.FmtResString("ListItemMonthly"),
                Kernel.Languages.FmtResString("ListItemYearly")
            });
            lblPeriod.Text = Kernel.Languages.FmtResString("formEventEditlblPeriodText");
            btnOk.Text = Kernel.Languages.FmtResString("formEventEditbtnOkText");
            btnCancel.Text = Kernel.Languages.FmtResString("formEventEditbtnCancelText");
            #region
            this.Text = Kernel.Languages.FmtResString("formEventEditTabPageEventText");
            cboTimeToAlarm.Items.Clear();
            // Index i here must match case i in the switches of InitAlarm and SaveAlarm. For
            // example, index 7 is one hour, stored as a trigger of -60 minutes.
            cboTimeToAlarm.Items.AddRange(
                new object[]{
                "0 "+ Kernel.Languages.FmtResString("StringMinutes"),
                "5 "+ Kernel.Languages.FmtResString("StringMinutes"),
                "10 "+ Kernel.Languages.FmtResString("StringMinutes"),
                "15 "+ Kernel.Languages.FmtResString("StringMinutes"),
                "20 "+ Kernel.Languages.FmtResString("StringMinutes"),
                "30 "+ Kernel.Languages.FmtResString("StringMinutes"),
                "45 "+ Kernel.Languages.FmtResString("StringMinutes"),
                "1 "+ Kernel.Languages.FmtResString("StringHour"),
                "2 "+ Kernel.Languages.FmtResString("StringHours"),
                "3 "+ Kernel.Languages.FmtResString("StringHours"),
                "12 "+ Kernel.Languages.FmtResString("StringHours"),
                "1 "+ Kernel.Languages.FmtResString("StringDay"),
                "2 "+ Kernel.Languages.FmtResString("StringDays"),
                "1 "+ Kernel.Languages.FmtResString("StringWeek")
                });
            #endregion
            // Opens the dialog on the Event tab.
            tabControl1.SelectedIndex = 0;
        }

        /// <summary>
        /// Starts with no recurrence: index 0 disables the range controls through
        /// cboBoxPeriod_SelectedIndexChanged. The end date is set one month after the recurrence
        /// start. An existing rule then overrides both.
        /// </summary>
        private void InitRule()
        {
            cboBoxPeriod.SelectedIndex = 0;
            dtPickerStart.Enabled = false;
            dtPickerEnd.Value = dtPickerStart.Value.AddMonths(1);
            if (cldEvent != null)
            {
                DDay.iCal.Components.Event obj = (DDay.iCal.Components.Event)cldEvent.ObjOccurrence.Component;
                if (obj.RRule != null && obj.RRule.Length > 0)
                {                   
                    // The recurrence start shows the series start, not the opened occurrence.
                    dtPickerStart.Value = obj.Start.UTC.ToLocalTime();
                    hasRRule = true;
                    // Only the first rule is read, shown and written back.
                    dayOfWeek = obj.RRule[0].Wkst;
                    InitRecurrence();
                }
            }
        }

        /// <summary>
        /// Paints the category items. Index 0 shows the None text at 2 pixels in. Items with a
        /// picture get a 16 by 16 icon and the name at 20 pixels in. Items beyond imageList, added
        /// by InitCategory, get text only at the same indent. Any drawing exception is swallowed.
        /// </summary>
        void cboBoxCategory_DrawItem(object sender, DrawItemEventArgs e)
        {
            
            Graphics objg = e.Graphics;
            Font fnt = this.Font;
            Brush myBrush = Brushes.Black;
            try
            {
                e.DrawFocusRectangle();
                e.DrawBackground();
                if (e.Index != 0)
                {
                    
                    // Item e.Index maps to imageList[e.Index - 1] because the None entry sits at
                    // index 0.
                    if (e.Index - 1 < imageList.Count)
                    {
                        objg.DrawImage(imageList[e.Index-1].image, e.Bounds.X + 2, e.Bounds.Y, 16, 16);
                        objg.DrawString(imageList[e.Index - 1].name, fnt, myBrush, e.Bounds.X + 20, e.Bounds.Y);
                    }
                    else
                    {
                        objg.DrawString(cboBoxCategory.Items[e.Index].ToString(), fnt, myBrush, e.Bounds.X + 20, e.Bounds.Y);
                    }
                }
                else
                {
                    objg.DrawString(Kernel.Languages.FmtResString("ListItemNone"), fnt, myBrush, e.Bounds.X + 2, e.Bounds.Y);
                }             
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selects the first value of the event's last category entry, matching item text
        /// case-insensitively. An unknown name is appended as a text-only item and selected. Any
        /// exception falls back to None.
        /// </summary>
        private void InitCategory()
        {
            cboBoxCategory.SelectedIndex = 0;
            cboTimeToAlarm.SelectedIndex = 0;
            if (cldEvent != null)
            {
                try
                {
                    DDay.iCal.Components.Event obj = (DDay.iCal.Components.Event)cldEvent.ObjOccurrence.Component;
                    if (obj.Categories != null && obj.Categories.Length > 0 && obj.Categories[obj.Categories.Length - 1].Values != null
                        && obj.Categories[obj.Categories.Length - 1].Values.Count > 0)
                    {
                        // A value containing this marker text is shown as no category.
                        if(obj.Categories[obj.Categories.Length - 1].Values[0].Value.Contains("2005#event"))
                        {
                            cboBoxCategory.SelectedIndex = 0;
                        }
                        else
                        {
                            int i;
                            // The search starts at 0, so a stored category equal to the None text
                            // selects None. That is how a None saved by SaveCategory reads back.
                            for (i = 0; i < cboBoxCategory.Items.Count; i++)
                            {
                                if (cboBoxCategory.Items[i].ToString().ToLower() == obj.Categories[obj.Categories.Length - 1].Values[0].Value.ToLower())
                                {
                                    cboBoxCategory.SelectedIndex = i;
                                    break;
                                }
                            }
                            // i equals Count only when the loop finished without a match.
                            if (i == cboBoxCategory.Items.Count)
                            {
                                cboBoxCategory.Items.Add(obj.Categories[obj.Categories.Length - 1].Values[0].Value);
                                cboBoxCategory.SelectedIndex = cboBoxCategory.Items.Count - 1;
                            }
                        }
                    }                   
                }
                catch
                {
                    cboBoxCategory.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Shows the event's first alarm. Setting cboBoxAlarm.SelectedIndex fires
        /// cboBoxAlarm_SelectedIndexChanged, which enables buttonRS and the time combo. The later
        /// buttonRS.Enabled assignments must therefore come after it.
        /// </summary>
        private void InitAlarm()
        {
            cboBoxAlarm.SelectedIndex = 0;
            cboTimeToAlarm.SelectedIndex = 0;
            buttonRS.Enabled = false;
            if (cldEvent != null)
            {
                DDay.iCal.Components.Event obj = (DDay.iCal.Components.Event)(cldEvent.ObjOccurrence.Component);
                if (obj.Alarms != null && obj.Alarms.Count > 0)
                {
                    if (obj.Properties.ContainsKey("IsSoundReminder"))
                    {
                        // bool.Parse accepts only true or false text, in any case. Other text
                        // throws, and nothing in this method catches it.
                        reminderSoundChecked = System.Boolean.Parse(obj.Properties["IsSoundReminder"].Value);
                        if (obj.Properties.ContainsKey("SoundPath") && reminderSoundChecked == true)
                        {
                            // The path is read only when the flag is true; otherwise reminderSound
                            // keeps its current value.
                            reminderSound = obj.Properties["SoundPath"].Value;
                        }

                    }
                    DDay.iCal.Components.Alarm tmpAlarm;
                    tmpAlarm = (DDay.iCal.Components.Alarm)obj.Alarms[0];
                    cboBoxAlarm.SelectedIndex = 1;
                    buttonRS.Enabled = true;
                    if (tmpAlarm.Properties != null && tmpAlarm.Properties.ContainsKey("AlarmWellenor"))
                    {
                        // A list without email and SMS (a local calendar's) shows such an alarm as
                        // Popup.
                        if (tmpAlarm.Properties["AlarmWellenor"].Value == "alert")
                        {
                            cboBoxAlarm.SelectedIndex = 1;
                        }
                        else if (tmpAlarm.Properties["AlarmWellenor"].Value == "email")
                        {
                            cboBoxAlarm.SelectedIndex = Math.Min(2, cboBoxAlarm.Items.Count - 1);
                        }
                        else if (tmpAlarm.Properties["AlarmWellenor"].Value == "sms")
                        {
                            cboBoxAlarm.SelectedIndex = Math.Min(3, cboBoxAlarm.Items.Count - 1);
                        }
                        else
                        {
                            // An unknown marker value keeps Popup selected but disables the sound
                            // button.
                            buttonRS.Enabled = false;
                        }
                    }
                    else if (tmpAlarm.Action == DDay.iCal.DataTypes.AlarmAction.Email)
                    {
                        // An alarm with no marker but an Email action is shown as item 1.
                        cboBoxAlarm.SelectedIndex = 1;
                    }
                    else
                    {
                        buttonRS.Enabled = false;
                    }
                    
                    // A trigger before the start is negative, and its whole minutes choose the
                    // item. For example, -1440 selects index 11 (one day).
                    TimeSpan tp = obj.Alarms[0].Trigger.Duration.Value;
                    int tpI = (int)tp.TotalMinutes;
                    switch (tpI)
                    {
                        case 0: cboTimeToAlarm.SelectedIndex = 0; break;
                        case -5: cboTimeToAlarm.SelectedIndex = 1; break;
                        case -10: cboTimeToAlarm.SelectedIndex = 2; break;
                        case -15: cboTimeToAlarm.SelectedIndex = 3; break;
                        case -20: cboTimeToAlarm.SelectedIndex = 4; break;
                        case -30: cboTimeToAlarm.SelectedIndex = 5; break;
                        case -45: cboTimeToAlarm.SelectedIndex = 6; break;
                        case -60: cboTimeToAlarm.SelectedIndex = 7; break;
                        case -120: cboTimeToAlarm.SelectedIndex = 8; break;
                        case -180: cboTimeToAlarm.SelectedIndex = 9; break;
                        case -720: cboTimeToAlarm.SelectedIndex = 10; break;
                        case -1440: cboTimeToAlarm.SelectedIndex = 11; break;
                        case -2880: cboTimeToAlarm.SelectedIndex = 12; break;
                        case -10080: cboTimeToAlarm.SelectedIndex = 13; break;
                        // Any other offset is appended as a minutes item and selected. A -25
                        // minute trigger adds 25 followed by the minutes word, and SaveAlarm's
                        // default case parses it back.
                        default:cboTimeToAlarm.Items.Add(string.Format("{0} "+ Kernel.Languages.FmtResString("StringMinutes"), -(int)(obj.Alarms[0].Trigger.Duration.Value).TotalMinutes)); cboTimeToAlarm.SelectedIndex = cboTimeToAlarm.Items.Count-1; break;
                    }
                }
            }
        }

        /// <summary>
        /// 根据DDay.Date初始化每天页面
        /// </summary>
        private void InitDaily(DDay.iCal.DataTypes.RecurrencePattern rp)
        {
            // SelectedItem matches the localized text added in InitUIString, so the period combo
            // switches to Daily and its handler shows that page.
            cboBoxPeriod.SelectedItem= Kernel.Languages.FmtResString("ListItemDaily");
            objPageDaily.InitPageDaily(rp);
        }

        private void InitWeekly(DDay.iCal.DataTypes.RecurrencePattern rp)
        {
            // Clears the weekday boxes before the rule's days are applied.
            objPageWeekly.ClearAllChecked();
            cboBoxPeriod.SelectedItem = Kernel.Languages.FmtResString("ListItemWeekly");
            objPageWeekly.InitPageWeekly(rp);
        }

        private void InitMonthly(DDay.iCal.DataTypes.RecurrencePattern rp)
        {
            cboBoxPeriod.SelectedItem =  Kernel.Languages.FmtResString("ListItemMonthly");
            objPageMonthly.InitPageMonthly(rp);
        }

        /// <summary>
        /// The yearly page also needs the series start date.
        /// </summary>
        private void InitYearly(DDay.iCal.DataTypes.RecurrencePattern rp, DDay.iCal.DataTypes.iCalDateTime start)
        {
            cboBoxPeriod.SelectedItem = Kernel.Languages.FmtResString("ListItemYearly");
            objPageYearly.InitPageYearly(rp, start);
        }

        /// <summary>
        /// Shows the first recurrence rule on the page that matches its frequency and sets the
        /// range controls from its Until value.
        /// </summary>
        private void InitRecurrence()
        {
            if (cldEvent == null) return;

            DDay.iCal.Components.Event obj = cldEvent.ObjOccurrence.Component as DDay.iCal.Components.Event;

            if (obj.RRule == null || obj.RRule.Length == 0) return;

            DDay.iCal.DataTypes.RecurrencePattern rp = obj.RRule[0];

            switch (rp.Frequency)
            {
                case DDay.iCal.DataTypes.FrequencyType.Daily:
                    {
                        InitDaily(rp);
                        break;
                    }
                case DDay.iCal.DataTypes.FrequencyType.Weekly:
                    {
                        // A weekly rule that repeats every week on exactly Monday to Friday, in
                        // that order, is shown on the daily page. DayOfWeek numbers Monday 1
                        // through Friday 5. MO,TU,WE,TH,FR with interval 1 goes to InitDaily,
                        // while MO,WE,FR goes to InitWeekly.
                        if (rp.ByDay.Count == 5 && rp.Interval == 1)
                        {
                            bool bWeekday = true;
                            for (int i = 1; i <= 5; i++)
                            {
                                if ((int)rp.ByDay[i - 1].DayOfWeek != i)
                                    bWeekday = false;
                            }

                            if (bWeekday)
                            {
                                InitDaily(rp);
                                break;
                            }
                            else
                            {
                                InitWeekly(rp);
                            }
                        }
                        else
                        {
                            InitWeekly(rp);
                        }
                        break;
                    }
                case DDay.iCal.DataTypes.FrequencyType.Monthly:
                    {
                        InitMonthly(rp);
                        break;
                    }
                case DDay.iCal.DataTypes.FrequencyType.Yearly:
                    {
						InitYearly(rp,obj.Start.Date.ToLocalTime());
                        break;
                    }
            }

            // A rule with Until checks the Until option and shows the end picker. Otherwise the
            // range stays on Never and the picker is hidden.
            if (rp.Until != null)
            {
                rdoBtnUntil.Checked = true;
                // An all-day UTC Until is converted to local time, a floating all-day Until is
                // shown as it is, and a timed Until is always shown in local time.
                if (obj.IsAllDay && rp.Until.IsUniversalTime)
                {
					dtPickerEnd.Value = rp.Until.UTC.ToLocalTime();
				}
				else if (obj.IsAllDay && !rp.Until.IsUniversalTime)
				{
					dtPickerEnd.Value = rp.Until.Value;
				}
				else
				{
					dtPickerEnd.Value = rp.Until.UTC.ToLocalTime();
				}
                dtPickerEnd.Show();
            }
            else
            {
                dtPickerEnd.Hide();
            }
        }

        /// <summary>
        /// The form's CancelButton is this button, so Escape also lands here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Kernel.SysLog.AddLog("Edit event canceled");
            this.Close();
        }

        /// <summary>
        /// Adapts the notice text and the alarm choices to the selected calendar's type. OK is
        /// disabled for calendars that cannot create events.
        /// </summary>
        private void cboBoxCalendar_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the combo has no selection.
            if (cboBoxCalendar.SelectedIndex < 0) return;

            Kernel.Calendars.CalendarInfo objCal =calendarsShow[cboBoxCalendar.SelectedIndex];
            
            this.btnOk.Enabled = true;
            // The public and task types keep the alarm list built in InitUIString.
            if (objCal.CalendarType == "GooglePublic")
            {
                linkLabel1.Text = Kernel.Languages.FmtResString("formEventEditlinkLabel");
            }
    		else if (objCal.CalendarType == "GoogleTask")
			{
				linkLabel1.Text = Kernel.Languages.FmtResString("formEventEditlinkLabel5");
			}
            else if (objCal.CalendarType == "Local")
            {
                // Only None and Popup are offered here, so SaveAlarm can write only a Popup alarm
                // for this type.
                cboBoxAlarm.Items.Clear();
                cboBoxAlarm.Items.Add(Kernel.Languages.FmtResString("ListItemNone"));
                cboBoxAlarm.Items.Add("Popup");
                cboBoxAlarm.SelectedIndex = 0;
                linkLabel1.Text = Kernel.Languages.FmtResString("formEventEditlinkLabel2");
            }
            else if (objCal.CalendarType == "GooglePersonal")
            {
                // Only this type offers all four alarm items, so only here can SaveAlarm write
                // email or SMS markers.
                cboBoxAlarm.Items.Clear();
                cboBoxAlarm.Items.Add(Kernel.Languages.FmtResString("ListItemNone"));
                cboBoxAlarm.Items.Add("Popup");
                cboBoxAlarm.Items.Add("Email");
                cboBoxAlarm.Items.Add("SMS");
                cboBoxAlarm.SelectedIndex = 0;
                linkLabel1.Text = Kernel.Languages.FmtResString("formEventEditlinkLabel3");
            }
            else
            {
                cboBoxAlarm.Items.Clear();
                cboBoxAlarm.Items.Add(Kernel.Languages.FmtResString("ListItemNone"));
                cboBoxAlarm.Items.Add("Popup");
                cboBoxAlarm.SelectedIndex = 0;
                linkLabel1.Text = Kernel.Languages.FmtResString("formEventEditlinkLabel44");
            }

            // An existing event from a calendar that cannot create events is listed but cannot be
            // saved. The notice gets a read-only suffix or another suffix, and OK is disabled.
            if (!objCal.CanCreateEvent)
            {
                if (objCal.IsReadOnly)
                {
                    linkLabel1.Text += Kernel.Languages.FmtResString("formEventEditlinkLabel4");
                }
                else
                {
                    linkLabel1.Text +=Kernel.Languages.FmtResString("formEventEditlinkLabel6");
                }
                btnOk.Enabled = false;
            }

        }

        /// <summary>
        /// Any alarm type other than None enables the sound button and the time combo.
        /// </summary>
        private void cboBoxAlarm_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboBoxAlarm.SelectedIndex >= 1)
            {
                buttonRS.Enabled = true;
                cboTimeToAlarm.Enabled = true;
            }
            else
            {
                buttonRS.Enabled = false;
                cboTimeToAlarm.Enabled = false;
            }
        }

        /// <summary>
        /// Only hides the time pickers. Their values are kept and used again if All Day is cleared.
        /// </summary>
        private void ckBoxAllDay_CheckedChanged(object sender, EventArgs e)
        {
            if (ckBoxAllDay.Checked)
            {
                dtPickerFromTime.Visible = false;
                dtPickerToTime.Visible = false;
            }
            else
            {
                dtPickerFromTime.Visible = true;
                dtPickerToTime.Visible = true;
            }
        }

        /// <summary>
        /// Index 0 (None) disables every range and rule control, and any other index enables them.
        /// Exactly one page is visible, the one matching the index: 0 None, 1 Daily, 2 Weekly, 3
        /// Monthly, 4 Yearly.
        /// </summary>
        private void cboBoxPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboBoxPeriod.SelectedIndex > 0)
            {
                rdoBtnNever.Enabled = true;
                rdoBtnUntil.Enabled = true;
                dtPickerEnd.Enabled = true;
                objPageYearly.Enabled = true;
                objPageMonthly.Enabled = true;
                objPageWeekly.Enabled = true;
                objPageDaily.Enabled = true;
                objPageNone.Enabled = true;
                dtPickerStart.Enabled = true;

                objPageNone.Visible = (cboBoxPeriod.SelectedIndex == 0) ? true: false;
                objPageDaily.Visible = (cboBoxPeriod.SelectedIndex == 1) ?true: false;
                objPageWeekly.Visible = cboBoxPeriod.SelectedIndex == 2 ? true:false;
                if(objPageWeekly.Visible)
                {
                    // Ticks the weekday of fromDate whenever Weekly becomes visible.
                    objPageWeekly.TickWeek(fromDate.DayOfWeek);
                }
                objPageMonthly.Visible = cboBoxPeriod.SelectedIndex == 3 ? true:false;
                objPageYearly.Visible =cboBoxPeriod.SelectedIndex == 4 ? true:false;
            }
            else
            {
               
                rdoBtnNever.Enabled = false;
                rdoBtnUntil.Enabled = false;
                dtPickerEnd.Enabled = false;
                objPageYearly.Enabled = false;
                objPageMonthly.Enabled = false;
                objPageWeekly.Enabled = false;
                objPageDaily.Enabled = false;
                objPageNone.Enabled = false;
                dtPickerStart.Enabled = false;

                objPageNone.Visible = (cboBoxPeriod.SelectedIndex == 0) ? true : false;
                objPageDaily.Visible = (cboBoxPeriod.SelectedIndex == 1) ? true : false;
                objPageWeekly.Visible = cboBoxPeriod.SelectedIndex == 2 ? true : false;
                objPageMonthly.Visible = cboBoxPeriod.SelectedIndex == 3 ? true : false;
                objPageYearly.Visible = cboBoxPeriod.SelectedIndex == 4 ? true : false;
            }
        }
		
		/// <summary>
		/// Keeps the recurrence start on the From date and the end after the start. From 10 May
		/// 09:00 with To 9 May 10:00 gives start &gt;= end, so both To pickers move to 10 May
		/// 09:30.
		/// </summary>
		private void dtPickerFromDate_ValueChanged(object sender, EventArgs e)
		{
			dtPickerStart.Value = dtPickerFromDate.Value;
			DateTime dtStart = new DateTime(dtPickerFromDate.Value.Year, dtPickerFromDate.Value.Month, dtPickerFromDate.Value.Day,
				((DateTime)dtPickerFromTime.Value).Hour, ((DateTime)dtPickerFromTime.Value).Minute, ((DateTime)dtPickerFromTime.Value).Second);

			DateTime dtEnd = new DateTime(dtPickerToDate.Value.Year, dtPickerToDate.Value.Month, dtPickerToDate.Value.Day,
				((DateTime)dtPickerToTime.Value).Hour, ((DateTime)dtPickerToTime.Value).Minute, ((DateTime)dtPickerToTime.Value).Second);
			if (newEvent)
			{
				dtPickerStart.Value = dtPickerFromDate.Value;
			}
			
			
			if (dtStart >= dtEnd)
			{
				dtPickerToDate.Value = dtStart.AddMinutes(30);
				dtPickerToTime.Value = dtStart.AddMinutes(30);				
			}                     
		}
		
		private void dtPickerStart_ValueChanged(object sender, EventArgs e)
		{
			
		}

        private void rdoBtnNever_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoBtnNever.Checked)
            {
                dtPickerEnd.Hide();
            }
            else
            {
                dtPickerEnd.Show();
            }
        }
		
		/// <summary>
		/// Applies the same end adjustment when the time changes. From 11:00 with To 10:30 on the
		/// same day moves To to 11:30.
		/// </summary>
		private void dtPickerFromTime_ValueChanged(object sender, EventArgs e)
		{
			DateTime dtStart = new DateTime(dtPickerFromDate.Value.Year, dtPickerFromDate.Value.Month, dtPickerFromDate.Value.Day,
				((DateTime)dtPickerFromTime.Value).Hour, ((DateTime)dtPickerFromTime.Value).Minute, ((DateTime)dtPickerFromTime.Value).Second);

			DateTime dtEnd = new DateTime(dtPickerToDate.Value.Year, dtPickerToDate.Value.Month, dtPickerToDate.Value.Day,
				((DateTime)dtPickerToTime.Value).Hour, ((DateTime)dtPickerToTime.Value).Minute, ((DateTime)dtPickerToTime.Value).Second);

			if (dtStart >= dtEnd)
			{
				dtPickerToDate.Value = dtStart.AddMinutes(30);
				dtPickerToTime.Value = dtStart.AddMinutes(30);
			}
		}
        /// <summary>
        /// Shared handler for all timing and recurrence controls. Nothing in the form resets the
        /// flag.
        /// </summary>
        private void recurrence_Changed(object sender, EventArgs e)
        {
            recurrenceChanged = true;
        }
		/// <summary>
		/// OK is disabled at once so that a second click or Enter cannot save twice. Every exit
		/// that keeps the form open enables it again.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
        {
            btnOk.Enabled = false;
            try
            {
                DateTime dtNew1, dtNew2;
                DDay.iCal.Components.iCalTimeZone zone = null;

                if (ckBoxAllDay.Checked)
                {
                    // All-day values use dates only, and the end moves to the next midnight. From
                    // and To both on the 3rd give 3rd 00:00 to 4th 00:00.
                    dtNew1 = new DateTime(dtPickerFromDate.Value.Year, dtPickerFromDate.Value.Month, dtPickerFromDate.Value.Day, 0, 0, 0);
                    dtNew2 = new DateTime(dtPickerToDate.Value.Year, dtPickerToDate.Value.Month, dtPickerToDate.Value.Day, 0, 0, 0).AddDays(1);
                }
                else
                {
                    // Timed values combine the date and the time of day, then are converted to UTC
                    // for the comparison below.
                    dtNew1 = new DateTime(dtPickerFromDate.Value.Year, dtPickerFromDate.Value.Month, dtPickerFromDate.Value.Day, ((DateTime)dtPickerFromTime.Value).Hour, ((DateTime)dtPickerFromTime.Value).Minute, ((DateTime)dtPickerFromTime.Value).Second);
                    dtNew2 = new DateTime(dtPickerToDate.Value.Year, dtPickerToDate.Value.Month, dtPickerToDate.Value.Day, ((DateTime)dtPickerToTime.Value).Hour, ((DateTime)dtPickerToTime.Value).Minute, ((DateTime)dtPickerToTime.Value).Second);
                    dtNew1 = dtNew1.ToUniversalTime();
                    dtNew2 = dtNew2.ToUniversalTime();
                }
                if (txtBoxSummary.Text.Length <= 0)
                {
                    MessageBox.Show(BelroFen.Kernel.Languages.FmtResString("formEventEdittxtBoxSummaryText"), Kernel.Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnOk.Enabled = true;
                    return;
                }

                // A timed event needs its end strictly after its start. An all-day event only
                // needs the To date not before the From date, so a one-day event passes.
                if ((!ckBoxAllDay.Checked) && dtNew1 >= dtNew2
                    || ckBoxAllDay.Checked && dtNew1.Date > dtNew2.Date)
                {
                    MessageBox.Show(BelroFen.Kernel.Languages.FmtResString("formEventEditckBoxAllDayText1"), Kernel.Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnOk.Enabled = true;
                    return;
                }
                //Until should be larger than DTStart
                if (rdoBtnUntil.Checked)
                {
                    // Compares the Until date with the recurrence start date; equal dates are
                    // accepted.
                    if (dtPickerEnd.Value.Date < dtPickerStart.Value.Date)
                    {
                        MessageBox.Show(BelroFen.Kernel.Languages.FmtResString("formEventEditrdoBtnUntilText1"), Kernel.Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        btnOk.Enabled = true;
                        return;
                    }
                }
                BelroFen.Kernel.Calendars.CalendarInfo cldInfo = null;
                int i = 0;

                // Walks calendarsShow to the selected index; the list is aligned with the combo
                // items.
                foreach(Kernel.Calendars.CalendarInfo one in calendarsShow)
                {
                    if (i == cboBoxCalendar.SelectedIndex)
                    {
                        cldInfo = one;
                        break;
                    }
                    i++;
                }

                // Loads the calendar's ics data if it is not loaded yet, before an event is
                // created in it or saved.
                if (!cldInfo.CalObject.HasiCalObject)
                {
                    cldInfo.CalObject.LoadFromIcs();
                }
                if (cldEvent == null)
                {
					 // A new event is created in the selected calendar and wrapped in an
					 // occurrence, so the rest of the method handles new and existing events
					 // alike.
					 DDay.iCal.Components.Event objEvent = cldInfo.CalObject.CreateEvent();
                    DDay.iCal.Components.Occurrence objOccurrence = new DDay.iCal.Components.Occurrence();
                    objOccurrence.Component = objEvent;
                    cldEvent = new BelroFen.Kernel.Calendars.CalendarEvent(calendarsShow[cboBoxCalendar.SelectedIndex], objOccurrence);
                }
                DDay.iCal.Components.Event evet;
                if (IsEditSerial)
                {
                    evet = cldEvent.ObjOccurrence.Component as DDay.iCal.Components.Event;
                }
                else
                {
                    // For a single occurrence the edits go to a copy, so the series component is
                    // not changed by the assignments below.
                    evet = (cldEvent.ObjOccurrence.Component as DDay.iCal.Components.Event).Copy() as DDay.iCal.Components.Event;
                }
				
                evet.Summary = txtBoxSummary.Text;
                evet.Location = txtBoxLocation.Text;
                evet.Description = txtBoxDescription.Text;

                if (evet.Last_Modified == null) evet.Last_Modified = new DDay.iCal.DataTypes.iCalDateTime();
                evet.Last_Modified.IsUniversalTime = true;
                evet.Last_Modified.Value = DateTime.Now.ToUniversalTime();
                SaveCategory(evet);
                SaveAlarm(evet);
                // An existing event keeps its timing and rule unless a timing or recurrence
                // control changed after loading.
                if (newEvent || recurrenceChanged)
                {
                    if (!SaveEditEventProperties(zone, evet))
                    {
                        btnOk.Enabled = true;
                        return;
                    }
                }
                if (!IsEditSerial)
                {
                    // The edited copy is stored as an exception to the series.
                    cldEvent.ObjCalendarInfo.CalObject.SaveExceptionEvent(cldEvent, evet);
                }
                else
                {
                    cldEvent.ObjCalendarInfo.CalObject.SaveEvent(evet, false);
                }

                // The calendar just saved to is passed to SetDefaultCalendar.
                objCalManager.SetDefaultCalendar(cldEvent.ObjCalendarInfo);
            }
            catch (Exception ex)
            {
                // Any failure while saving is logged and shown, and the form stays open with OK
                // enabled. The refresh and close below run only after success.
                Kernel.SysLog.AddLog("Add or modify event: " + ex.Message);
                MessageBox.Show(ex.Message, Kernel.Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                btnOk.Enabled = true;
                return;
            }

            FormParent.ShouldRefresh(RefreshType.Other);

            // MainForm.MooCalendar is refreshed only when the form was not opened with fromMoo
            // set.
            if (!fromMooCalendar)
            {
                if (Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null)
                {
                    Jalveren.BigCalendar.Forms.MainForm.MooCalendar.RefreshData();
                }
            }
            Kernel.SysLog.AddLog("Save an event down");
            this.Close();
        }

        /// <summary>
        /// For timed events, looks for a time zone in the event's calendar whose TZID equals the
        /// Windows standard time zone name. If none is found, it builds one from
        /// GetTimeZoneInformation and adds it to the calendar. All-day events leave icalzone as it
        /// was.
        /// </summary>
        private void SaveTimeZone(ref DDay.iCal.Components.iCalTimeZone icalzone)
        {
            if (!ckBoxAllDay.Checked)
            {
                DDay.iCal.Components.Event obj = (DDay.iCal.Components.Event)cldEvent.ObjOccurrence.Component;
                if (obj.iCalendar.TimeZones == null)
                {
                    obj.iCalendar.TimeZones = new List<DDay.iCal.Components.iCalTimeZone>();
                }
                Win32.TimeZoneInformation tzinfo;
                Win32.GetTimeZoneInformation(out tzinfo);
                bool bFind = false;
                foreach (DDay.iCal.Components.iCalTimeZone one in obj.iCalendar.TimeZones)
                {
                    if (tzinfo.standardName == one.TZID.ID)
                    {
                        icalzone = one;
                        bFind = true;
                        break;
                    }
                }
                if (!bFind)
                {
                    icalzone = new DDay.iCal.Components.iCalTimeZone();
                    BelroFen.Kernel.Calendars.BaseCalendar.CreateVTimeZone(tzinfo, ref icalzone);
                    obj.iCalendar.AddChild(icalzone);
                }
            }
        }

        /// <summary>
        /// 保存目录
        /// </summary>

        private void SaveCategory(DDay.iCal.Components.Event obj)
        {
            // Replaces the event's categories with the selected item's text, the None text
            // included. InitCategory maps that None text back to index 0.
            if (cboBoxCategory.SelectedIndex >= 0)
            {
                obj.Categories = null;
                if (obj.Categories != null && obj.Categories.Length > 0)
                {
                    obj.Categories[obj.Categories.Length - 1] = new DDay.iCal.DataTypes.TextCollection(cboBoxCategory.SelectedItem.ToString());
                }
                else
                {
                    obj.AddCategory(cboBoxCategory.SelectedItem.ToString());
                }
            }

        }

        /// <summary>
        /// 保存提醒
        /// </summary>

        private void SaveAlarm(DDay.iCal.Components.Event obj)
        {
            // With an alarm type chosen, every existing alarm is removed and one new alarm is
            // added. With None, all alarms are removed and Alarms is set to null.
            if (cboBoxAlarm.SelectedIndex >= 1)
            {
                if (obj.Alarms == null)
                {
                    obj.Alarms = new List<DDay.iCal.Components.Alarm>();
                }
                else
                {
                    while (obj.Alarms.Count > 0)
                    {
                        obj.RemoveChild(obj.Alarms[0]);
                    }
                }
                DDay.iCal.Components.Alarm alarm = new DDay.iCal.Components.Alarm();
                obj.AddAlarm(alarm);
                // The alarm takes the event summary set earlier in btnOk_Click.
                alarm.Summary = obj.Summary;
                // Both branches set the action and the AlarmWellenor marker. The first covers an
                // alarm that already carries the property, and the second creates it.
                if (alarm.Properties.ContainsKey("AlarmWellenor"))
                {
                if (cboBoxAlarm.SelectedIndex == 1)
                {
                    alarm.Action = DDay.iCal.DataTypes.AlarmAction.Display;
                    alarm.Properties["AlarmWellenor"].Value = "alert";
						
                }
                else if (cboBoxAlarm.SelectedIndex == 2)
                {
                    alarm.Action = DDay.iCal.DataTypes.AlarmAction.Email;
                    alarm.Properties["AlarmWellenor"].Value = "email";                   
                }
                else
                {
                    // SMS, index 3, uses a Display action and differs from Popup only by its
                    // marker value.
                    alarm.Action = DDay.iCal.DataTypes.AlarmAction.Display;
                    alarm.Properties["AlarmWellenor"].Value = "sms";
                }
                }
                else
                {
                    if (cboBoxAlarm.SelectedIndex == 1)
                    {
                        alarm.Action = DDay.iCal.DataTypes.AlarmAction.Display;
                        new DDay.iCal.Components.Property(alarm, "AlarmWellenor", "alert");

                    }
                    else if (cboBoxAlarm.SelectedIndex == 2)
                    {
                        alarm.Action = DDay.iCal.DataTypes.AlarmAction.Email;
                        new DDay.iCal.Components.Property(alarm, "AlarmWellenor", "email");
                    }
                    else
                    {
                        alarm.Action = DDay.iCal.DataTypes.AlarmAction.Display;
                        new DDay.iCal.Components.Property(alarm, "AlarmWellenor", "sms");
                    }
                }
            // Follows the item order from InitUIString. Case 7, one hour, matches the -60 minutes
            // that InitAlarm looks for.
            switch (cboTimeToAlarm.SelectedIndex)
            {
                case 0: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(0)); break;
                case 1: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(-5)); break;
                case 2: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(-10)); break;
                case 3: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(-15)); break;
                case 4: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(-20)); break;
                case 5: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(-30)); break;
                case 6: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(-45)); break;
                case 7: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromHours(-1)); break;
                case 8: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromHours(-2)); break;
                case 9: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromHours(-3)); break;
                case 10: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromHours(-12)); break;
                case 11: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromDays(-1)); break;
                case 12: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromDays(-2)); break;
                case 13: alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromDays(-7)); break;
                default:
                    // The custom item text is a number, a space and the minutes word. Trimming
                    // that word's characters from the end leaves a number and a space, such as 25,
                    // which int.Parse accepts, giving a -25 minute trigger.
                    string mins = cboTimeToAlarm.Text.TrimEnd(BelroFen.Kernel.Languages.FmtResString("StringMinutes").ToCharArray());
                    int min = int.Parse(mins);
                    alarm.Trigger = new DDay.iCal.DataTypes.Trigger(TimeSpan.FromMinutes(0-min));
                    break;
            }
            if (!obj.Properties.ContainsKey("IsSoundReminder"))
            {
                // The next line reads obj.Properties["IsSoundReminder"], so creating the Property
                // with the event as parent is what adds it.
                new DDay.iCal.Components.Property(obj, "IsSoundReminder", "");
            }
            // Stored as True or False text, which InitAlarm parses back with bool.Parse.
            obj.Properties["IsSoundReminder"].Value = reminderSoundChecked.ToString();
            if (!obj.Properties.ContainsKey("SoundPath"))
            {
                new DDay.iCal.Components.Property(obj, "SoundPath", "");
            }
            obj.Properties["SoundPath"].Value = reminderSound;
            }
            else
            {
                // With None selected, the alarms go, and the IsSoundReminder and SoundPath
                // properties are left as they were.
                while (obj.Alarms != null && obj.Alarms.Count > 0)
                {
                    obj.RemoveChild(obj.Alarms[0]);
                }
                obj.Alarms = null;
            }
        }
        /// <summary>
        /// 保存日程编辑数据
        /// </summary>
        private bool SaveEditEventProperties(DDay.iCal.Components.iCalTimeZone zone, DDay.iCal.Components.Event evt)
        {

            // Gives the occurrence a period when it has none.
            if (cldEvent.ObjOccurrence.Period == null)
            {
                cldEvent.ObjOccurrence.Period = new DDay.iCal.DataTypes.Period();
            }
         
            // Writes start, end, duration and the all-day flag. For a series edit it also writes
            // the recurrence rule. Seconds are dropped from all times.
            DateTime newStart;
            if ((string)cboBoxPeriod.SelectedItem != Kernel.Languages.FmtResString("ListItemNone"))
			{
				newStart = new DateTime(dtPickerStart.Value.Year, dtPickerStart.Value.Month, dtPickerStart.Value.Day,
					((DateTime)dtPickerFromTime.Value).Hour, ((DateTime)dtPickerFromTime.Value).Minute, 0);
			}
			else
			{
				// With no recurrence the rule is removed and the start comes from the From date.
				evt.RRule = null;
				newStart = new DateTime(dtPickerFromDate.Value.Year, dtPickerFromDate.Value.Month, dtPickerFromDate.Value.Day,
					((DateTime)dtPickerFromTime.Value).Hour, ((DateTime)dtPickerFromTime.Value).Minute, 0);
			}

			DateTime dtStart = new DateTime(dtPickerFromDate.Value.Year, dtPickerFromDate.Value.Month, dtPickerFromDate.Value.Day,
				((DateTime)dtPickerFromTime.Value).Hour, ((DateTime)dtPickerFromTime.Value).Minute, 0);	
			DateTime dtNew2 = new DateTime(dtPickerToDate.Value.Year, dtPickerToDate.Value.Month, dtPickerToDate.Value.Day,
				((DateTime)dtPickerToTime.Value).Hour, ((DateTime)dtPickerToTime.Value).Minute, 0);
            // The end keeps the From–To length on the new start date. From 10 May 09:00, To 10 May
            // 10:30 and a recurrence start of 12 May give 12 May 09:00 to 10:30.
            DateTime dtNew1 = newStart + (dtNew2 - dtStart);

            if (ckBoxAllDay.Checked)
            {
                evt.IsAllDay = true;
                // An all-day DTStart is the start date, and DTEnd is the day after the end date,
                // exclusive. From = To = 3rd gives 3rd to 4th, a one-day duration.
                evt.DTStart = newStart.Date;
                evt.DTEnd = dtNew1.AddDays(1).Date;
                evt.Duration = evt.DTEnd - evt.DTStart;
                evt.IsAllDay = true;
            }
            else
            {
                // Timed values here are local times built from the pickers, not the UTC values
                // compared in btnOk_Click.
                evt.DTStart = new DDay.iCal.DataTypes.iCalDateTime(newStart);
                evt.DTEnd = new DDay.iCal.DataTypes.iCalDateTime(dtNew1);
                evt.Duration = evt.DTEnd - evt.DTStart;
                evt.IsAllDay = false;                
            }
            if ((string)cboBoxPeriod.SelectedItem != Kernel.Languages.FmtResString("ListItemNone"))
            {
                // A missing rule gets a one-element array for SaveRecurrence to fill.
                if (evt.RRule == null)
                {
                    evt.RRule = new DDay.iCal.DataTypes.RecurrencePattern[1];
                    evt.RRule[0] = new DDay.iCal.DataTypes.RecurrencePattern();
                }
                // A single-occurrence edit leaves the rule fields as they are on the copied event.
                if (IsEditSerial)
                {
                    SaveRecurrence(ref evt);
                }

            }
            return true;
        }
        /// <summary>
        /// 保存重复日程
        /// </summary>
        private void SaveRecurrence(ref DDay.iCal.Components.Event evet)
        {
            // Fills the first rule from the selected period's page, then sets the week start and
            // the Until range. This method runs only when the period is not None, so any text
            // other than Daily, Weekly or Monthly is saved as Yearly.
            DDay.iCal.DataTypes.RecurrencePattern rp = evet.RRule[0];
            string strPeriod = (string)cboBoxPeriod.SelectedItem;
            if (strPeriod == Kernel.Languages.FmtResString("ListItemDaily"))
            {
                rp.Frequency = DDay.iCal.DataTypes.FrequencyType.Daily;                
                objPageDaily.SavePageDaily(ref rp);
            }
            else if (strPeriod == Kernel.Languages.FmtResString("ListItemWeekly"))
            {
                rp.Frequency = DDay.iCal.DataTypes.FrequencyType.Weekly;
               
                objPageWeekly.SavePageWeekly(ref rp);
            }
            else if (strPeriod == Kernel.Languages.FmtResString("ListItemMonthly"))
            {
                rp.Frequency = DDay.iCal.DataTypes.FrequencyType.Monthly;
                
                objPageMonthly.SavePageMonthly(ref rp);
            }
            else
            {
                rp.Frequency = DDay.iCal.DataTypes.FrequencyType.Yearly;
                
                objPageYearly.SavePageYearly(ref rp);
            }
            // Keeps the week start read from the event's existing rule. A new rule takes it from
            // the Sunday-start setting.
            if (hasRRule)
            {
                rp.Wkst = dayOfWeek;
            }
            else
            {
                // For First Use of this Calender Software
                if (objSetting.ObjGeneralSetting.IsStartFromSunday)
                {
                    rp.Wkst = DayOfWeek.Sunday;
                }
                else
                {
                    rp.Wkst = DayOfWeek.Monday;
                }
            }
            if (rdoBtnUntil.Checked)
            {

                if (rp.Until == null)
                {
                    rp.Until = new DDay.iCal.DataTypes.iCalDateTime();                    
                }
                // An all-day Until is a floating date. A timed Until takes the event start's time
                // of day on the end date and is stored in UTC: an end of 30 June with a start at
                // 09:00 gives 30 June 09:00 local, converted to UTC.
                if (evet.IsAllDay)
                {
                    rp.Until.IsUniversalTime = false;
                    rp.Until.Value = dtPickerEnd.Value.Date;
                }
                else
                {
                    rp.Until.IsUniversalTime = true;
                    DateTime start = (evet.Start.Value);

                    DateTime newUntil = new DateTime(dtPickerEnd.Value.Date.Year, dtPickerEnd.Value.Date.Month, dtPickerEnd.Value.Date.Day, start.Hour, start.Minute, start.Second);
                    rp.Until.Value = newUntil.ToUniversalTime();
                }

            }
            else
            {
                // Never removes the Until date from the rule.
                rp.Until = null;
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees Enter before the focused
        /// control.
        /// </summary>
        private void FormEventEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter saves unless the description box has focus, because that box needs Enter for
            // new lines.
            if (e.KeyCode == Keys.Enter && !txtBoxDescription.Focused && btnOk.Enabled)
            {
                // Calls the click handler directly; the handler does not use its event arguments.
                btnOk_Click(btnOk, null);
            }
        }

        /// <summary>
        /// Sets the focus again once the form is visible.
        /// </summary>
        private void FormEventEdit_Shown(object sender, EventArgs e)
        {
            txtBoxSummary.Focus();
        }

        /// <summary>
        /// Opens the sound picker modally with the current settings. The picker reports its choice
        /// through OnMsgReport to GetSoundInfo.
        /// </summary>
        private void buttonRS_Click(object sender, EventArgs e)
        {
            ReminderSoundPicker objPicker = new ReminderSoundPicker(reminderSound, reminderSoundChecked);
            objPicker.OnMsgReport += GetSoundInfo;
            objPicker.ShowDialog();
        }

        /// <summary>
        /// Stores the picker's values. They reach the event only through SaveAlarm, when the dialog
        /// is saved with an alarm type selected.
        /// </summary>
        void GetSoundInfo(string path, bool reminderChecked)
        {
            reminderSound = path;
            reminderSoundChecked = reminderChecked;
        }

        /// <summary>
        /// Adds a category picture. It copies the chosen image under the same file name into the
        /// CategoryPic folder below AppDataPath, reloads the pictures, rebuilds the list and
        /// selects the new item.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (openFileCategoryDialog.ShowDialog() == DialogResult.OK)
            {
                string name = openFileCategoryDialog.SafeFileName;
                try
                {
                    // File.Copy without overwrite throws when the file already exists. That and
                    // any other failure is swallowed, and a failed copy leaves the list as it was.
                    System.IO.File.Copy(openFileCategoryDialog.FileName, Kernel.Setting.Instance().AppDataPath + "CategoryPic\\" + name);
                    Kernel.Setting.Instance().LoadCategoryPic();
                    LoadCategories();
                    name = System.IO.Path.GetFileNameWithoutExtension(openFileCategoryDialog.FileName);
                    // Selects by the file name without extension. IndexOf returns -1 when no item
                    // has that text, which clears the selection.
                    cboBoxCategory.SelectedIndex = cboBoxCategory.Items.IndexOf(name);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Category pictures in list order. Entry i is drawn for combo item i + 1.
        /// </summary>
        private List<ImagePair> imageList=new List<ImagePair>();
        /// <summary>
        /// Pairs a category name with its picture. The constructor takes the name first and the
        /// image second.
        /// </summary>
        class ImagePair
        {
            public Image image;
            public string name;
            public ImagePair(string val1, Image val2)
            {
                this.image = val2;
                this.name = val1;
            }
        }

        /// <summary>
        /// Calendars shown in cboBoxCalendar, index for index. Filled in Load and read by index in
        /// cboBoxCalendar_SelectedIndexChanged and btnOk_Click.
        /// </summary>
        private List<Kernel.Calendars.CalendarInfo> calendarsShow = new List<Kernel.Calendars.CalendarInfo>();
        
    }
}
