/*
 * These tests drive the event editor and its dialogs through reflection. Each test makes a fresh
 * local calendar with its own .ics file, opens FormEventEdit, sets its private controls through
 * Get and fires its handlers through Click. It then reads the file back through EventsOnDisk to
 * check what the OK handler wrote. While a handler blocks in a modal dialog, a ModalDriver timer
 * feeds that dialog its steps and closes any message box, so a failed save shows up as a recorded
 * box instead of a hang. Everything a test adds to shared singletons is noted in the instance
 * lists and undone in Dispose, which xUnit calls after each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelroFen.GUI;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using DDay.iCal;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// The event editor, its dialogs, the event panel's menu jobs and the pop-up reminders, driven
    /// the way a user's clicks drive them: set the controls, call the handlers.
    /// </summary>
    public partial class EventEditorTests : IDisposable
    {
        /// <summary>What a test added to the shared program state, taken away again after it.</summary>
        private readonly List<CalendarInfo> calendars = new List<CalendarInfo>();
        /// <summary>
        /// Forms listed here are taken out of FormParent.forms by their Name and disposed, in
        /// Dispose.
        /// </summary>
        private readonly List<Form> madePanels = new List<Form>();
        /// <summary>
        /// Category names whose pictures a test copied into the CategoryPic folder; Dispose deletes
        /// each name's .png and then reloads the category pictures.
        /// </summary>
        private readonly List<string> categoryPictures = new List<string>();

        /// <summary>
        /// Teardown runs in a fixed order: open editors, then panels, then calendars, then category
        /// pictures, and only after all removals the picture reload and the full refresh. Each step
        /// runs even if an earlier test failed, because xUnit calls Dispose regardless.
        /// </summary>
        public void Dispose()
        {
            // ToList copies the open editors first, because closing a form removes it from
            // Application.OpenForms while the loop would still be enumerating it.
            foreach (Form form in Application.OpenForms.OfType<FormEventEdit>().ToList())
            {
                form.Close();
            }
            foreach (Form form in madePanels)
            {
                FormParent.forms.Remove(form.Name);
                form.Dispose();
            }
            foreach (CalendarInfo info in calendars)
            {
                CalendarManager.Instance().RemoveCalendarInfo(info);
            }
            foreach (string name in categoryPictures)
            {
                File.Delete(Setting.Instance().AppDataPath + @"CategoryPic\" + name + ".png");
            }
            // Reloading after the deletions leaves the settings' category list without the names
            // the test added.
            Setting.Instance().LoadCategoryPic();
            FormParent.ShouldRefresh(RefreshType.All);
        }

        #region Helpers

        /// <summary>
        /// Reaches public and non-public instance members, so private controls and handlers of a
        /// form can be read and called. Static members are not included.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// GetField on the runtime type alone does not return private fields declared in a base
        /// class. A wrong name makes GetField return null, and GetValue then throws a
        /// NullReferenceException. A wrong T throws an InvalidCastException.
        /// </summary>
        private static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, Any).GetValue(owner);
        }

        /// <summary>
        /// The method is looked up by name only, so a name with two overloads throws an
        /// AmbiguousMatchException. An exception thrown inside the handler reaches the test wrapped
        /// in a TargetInvocationException.
        /// </summary>
        private static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, Any).Invoke(owner, args);
        }

        /// <summary>
        /// A null sender and EventArgs.Empty match the (object, EventArgs) shape of a button's
        /// Click handler.
        /// </summary>
        private static void Click(object owner, string handler)
        {
            Call(owner, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// A new local calendar with its own .ics in the scratch data folder, listed in the
        /// calendar manager as the program lists one.
        /// </summary>
        private CalendarInfo NewLocalCalendar()
        {
            CalendarManager manager = CalendarManager.Instance();
            CalendarInfo info = new CalendarInfo();
            // The "N" format gives 32 hex digits without hyphens. Keeping the first 8 gives each
            // test its own calendar name and .ics file.
            info.Name = "Dialogs" + Guid.NewGuid().ToString("N").Substring(0, 8);
            info.LocalPath = Setting.Instance().AppDataPath + @"CalendarData\" + info.Name + ".ics";
            info.IsReadOnly = false;
            info.IsActive = true;
            info.CalendarType = "Local";
            info.Color = CalendarManager.GetDefaultColor();
            info.Icon = Setting.Instance().AppCalendarIcons + "DefaultCalendar.png";
            // The folder is created before the empty calendar file is written into it.
            Directory.CreateDirectory(Setting.Instance().AppDataPath + "CalendarData");
            // The .ics file exists before a LocalCalendar is built on this info.
            BaseCalendar.CreateNewCalendarFile(info.LocalPath);
            info.CalObject = new LocalCalendar(info);
            manager.AddCalendarInfo(info);
            // Recorded so that Dispose takes the calendar out of the manager again.
            calendars.Add(info);
            return info;
        }

        /// <summary>The events as the calendar's .ics file holds them now.</summary>
        private static List<Event> EventsOnDisk(CalendarInfo info)
        {
            // Parses the file anew instead of using info.CalObject, so assertions see only what
            // was really written to disk.
            return BaseCalendar.LoadCalendar(info.LocalPath).Events.ToList();
        }

        private static CalendarEvent FirstOccurrence(CalendarInfo info, DateTime from)
        {
            // Searches from midnight of the day through 400 days and takes the first occurrence
            // found. The 400-day span is wide enough to reach the first occurrence of a yearly
            // rule, but the event must start inside it or the index fails.
            Occurrence occ = info.CalObject.GetOccurrences(from.Date, from.Date.AddDays(400))[0];
            // Wrapped the way a panel hands an occurrence to the editor.
            return new CalendarEvent(info, occ);
        }

        /// <summary>
        /// Runs the user's part in a modal window: each tick looks for an open form of type T and
        /// hands it to the steps, one step per tick. A message box met meanwhile is noted and
        /// closed, so that a failing save cannot hang the run.
        /// </summary>
        private sealed class ModalDriver : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread's message loop. That is why it still
            /// fires while a handler sits inside a modal dialog's own loop, and only while messages
            /// are pumped.
            /// </summary>
            private readonly Timer timer = new Timer();
            /// <summary>
            /// Titles of the message boxes the driver closed; tests assert this list is empty to
            /// show that no error box appeared.
            /// </summary>
            public readonly List<string> MessageBoxes = new List<string>();

            public ModalDriver(Func<Form, bool> isTarget, params Action<Form>[] steps)
            {
                // Captured by the tick closure. It advances only after a step ran, and once every
                // step has run, matching forms are left alone.
                int step = 0;
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Message boxes are recognised by their type name and closed before any
                        // step runs.
                        if (f.GetType().Name == "MessageBoxForm")
                        {
                            MessageBoxes.Add(f.Text);
                            f.Close();
                            // Each tick does one action and returns, so the next tick looks at a
                            // fresh list of open forms.
                            return;
                        }
                        // With isTarget null the driver only closes message boxes. The Visible
                        // check keeps a step from being sent to a form that is not yet on screen.
                        if (isTarget != null && isTarget(f) && step < steps.Length && f.Visible)
                        {
                            steps[step++](f);
                            return;
                        }
                    }
                };
                timer.Start();
            }

            /// <summary>
            /// The timer is stopped before it is disposed, so no tick runs after the test's using
            /// block ends.
            /// </summary>
            public void Dispose()
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>A new event editor, shown and loaded, with the summary typed.</summary>
        private static FormEventEdit OpenNewEditor(CalendarInfo info, DateTime day, string summary)
        {
            FormEventEdit form = new FormEventEdit(day);
            // Show and then DoEvents let the form's load code run, so the calendar combo is filled
            // before an item is picked in it.
            form.Show();
            Application.DoEvents();
            ComboBox calendars = Get<ComboBox>(form, "cboBoxCalendar");
            // The combo lists calendar names. If the name is missing, IndexOf gives -1, which
            // leaves no calendar selected.
            calendars.SelectedIndex = calendars.Items.IndexOf(info.Name);
            Get<TextBox>(form, "txtBoxSummary").Text = summary;
            return form;
        }

        #endregion

        /// <summary>
        /// Job 41: a new event with every field and a recurrence with an end is written to the
        /// calendar's .ics; opened again it shows the same values, and an edit rewrites the same
        /// event.
        /// </summary>
        [Theory]
        [InlineData(0, null)]
        [InlineData(1, FrequencyType.Daily)]
        [InlineData(2, FrequencyType.Weekly)]
        [InlineData(3, FrequencyType.Monthly)]
        [InlineData(4, FrequencyType.Yearly)]
        public void CreateAndEditEvent(int period, FrequencyType? frequency)
        {
            CalendarInfo info = NewLocalCalendar();
            // Period indexes 0 to 4 select the "none", daily, weekly, monthly and yearly entries
            // of cboBoxPeriod, matching the frequency in each InlineData row.
            string category = "Meeting" + period;
            string picture = Path.Combine(Path.GetTempPath(), category + ".png");
            // A blank 16x16 picture in the temp folder is copied into CategoryPic, overwriting any
            // earlier copy. LoadCategoryPic then lists the category in the editor's combo.
            new Bitmap(16, 16).Save(picture);
            Directory.CreateDirectory(Setting.Instance().AppDataPath + "CategoryPic");
            File.Copy(picture, Setting.Instance().AppDataPath + @"CategoryPic\" + category + ".png", true);
            categoryPictures.Add(category);
            Setting.Instance().LoadCategoryPic();
            DateTime day = new DateTime(2027, 3, 1); // a Monday
            DateTime until = day.AddMonths(3);

            // A driver with no target only closes message boxes, so a save error is recorded
            // rather than blocking btnOk_Click.
            using (ModalDriver driver = new ModalDriver(null))
            {
                FormEventEdit form = OpenNewEditor(info, day, "Review");
                Get<TextBox>(form, "txtBoxLocation").Text = "Room 4";
                Get<RichTextBox>(form, "txtBoxDescription").Text = "Agenda\nNotes";
                ComboBox categories = Get<ComboBox>(form, "cboBoxCategory");
                categories.SelectedIndex = categories.Items.IndexOf(category);
                Get<CheckBox>(form, "ckBoxAllDay").Checked = false;
                Get<Jalveren.BigCalendar.Controls.NullableDateTimePicker>(form, "dtPickerFromTime").Value = day.AddHours(9);
                Get<Jalveren.BigCalendar.Controls.NullableDateTimePicker>(form, "dtPickerToTime").Value = day.AddHours(10.5);
                // Alarm index 1 with time index 3 is saved as an "alert" AlarmWellenor property
                // and a trigger 15 minutes before the start, as the assertions below check.
                Get<ComboBox>(form, "cboBoxAlarm").SelectedIndex = 1;
                Get<ComboBox>(form, "cboTimeToAlarm").SelectedIndex = 3;
                Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
                Get<ComboBox>(form, "cboBoxPeriod").SelectedIndex = period;
                if (period == 2)
                {
                    // The start day is a Monday, so ticking Friday should give a ByDay of Monday
                    // then Friday.
                    Get<CheckBox>(Get<PageWeekly>(form, "objPageWeekly"), "ckBoxFriday").Checked = true;
                }
                if (period > 0)
                {
                    // The Until option is chosen before its end date is set, so the rule gets an
                    // end.
                    Get<RadioButton>(form, "rdoBtnUntil").Checked = true;
                    Get<DateTimePicker>(form, "dtPickerEnd").Value = until;
                }
                Click(form, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
                Assert.True(form.IsDisposed);
            }

            // Single also proves that the save wrote exactly one event.
            Event saved = EventsOnDisk(info).Single();
            Assert.Equal("Review", saved.Summary.Value);
            Assert.Equal("Room 4", saved.Location.Value);
            Assert.Equal("Agenda\nNotes", saved.Description.Value);
            Assert.Equal(category, saved.Categories.Last().Values[0].Value);
            // Times are read back through UTC and converted to local time, so the comparison holds
            // in any local time zone.
            Assert.Equal(day.AddHours(9), saved.Start.UTC.ToLocalTime());
            Assert.Equal(day.AddHours(10.5), saved.End.UTC.ToLocalTime());
            Assert.Equal(TimeSpan.FromMinutes(-15), saved.Alarms.Single().Trigger.Duration.Value);
            Assert.Equal("alert", saved.Alarms.Single().Properties["AlarmWellenor"].Value);
            if (frequency == null)
            {
                // A rule-less event may have no RRule at all or an empty array; both are accepted.
                Assert.True(saved.RRule == null || saved.RRule.Length == 0);
            }
            else
            {
                RecurrencePattern rp = saved.RRule.Single();
                Assert.Equal(frequency.Value, rp.Frequency);
                // Only the date of Until is compared, so its time of day and zone are not checked.
                Assert.Equal(until.Date, rp.Until.UTC.ToLocalTime().Date);
                if (period == 2)
                {
                    Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Friday }, rp.ByDay.Select(d => d.DayOfWeek).ToArray());
                }
            }

            // Open it again, as a double-click in a panel does, and change it.
            using (ModalDriver driver = new ModalDriver(null))
            {
                // Built from an occurrence, not a day, so the editor loads the existing event.
                FormEventEdit form = new FormEventEdit(FirstOccurrence(info, day));
                form.Show();
                Application.DoEvents();
                Assert.Equal("Review", Get<TextBox>(form, "txtBoxSummary").Text);
                // Lines splits the stored text on its newline, so the description came back with
                // its line break.
                Assert.Equal(new[] { "Agenda", "Notes" }, Get<RichTextBox>(form, "txtBoxDescription").Lines);
                Assert.Equal(category, Get<ComboBox>(form, "cboBoxCategory").SelectedItem);
                Assert.Equal(1, Get<ComboBox>(form, "cboBoxAlarm").SelectedIndex);
                Assert.Equal(3, Get<ComboBox>(form, "cboTimeToAlarm").SelectedIndex);
                Assert.Equal(period, Get<ComboBox>(form, "cboBoxPeriod").SelectedIndex);
                Get<TextBox>(form, "txtBoxSummary").Text = "Review moved";
                Get<Jalveren.BigCalendar.Controls.NullableDateTimePicker>(form, "dtPickerToTime").Value = day.AddHours(11);
                Click(form, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
            }

            Event edited = EventsOnDisk(info).Single();
            // The same UID, together with Single, shows that the edit replaced the event rather
            // than adding a second one.
            Assert.Equal(saved.UID.Value, edited.UID.Value);
            Assert.Equal("Review moved", edited.Summary.Value);
            Assert.Equal(day.AddHours(11), edited.End.UTC.ToLocalTime());
            if (frequency == null)
            {
                Assert.True(edited.RRule == null || edited.RRule.Length == 0);
            }
            else
            {
                // The rule is saved again from the page that showed it: same period, days and end.
                RecurrencePattern rp = edited.RRule.Single();
                Assert.Equal(frequency.Value, rp.Frequency);
                Assert.Equal(until.Date, rp.Until.UTC.ToLocalTime().Date);
                // The ByDay list must match the one saved first, for every frequency, including
                // the empty lists of non-weekly rules.
                Assert.Equal(saved.RRule[0].ByDay.Select(d => d.DayOfWeek).ToArray(), rp.ByDay.Select(d => d.DayOfWeek).ToArray());
            }
        }

        /// <summary>
        /// Job 41, all-day: an all-day event over two days ends at the exclusive midnight after
        /// its last day.
        /// </summary>
        [Fact]
        public void CreateAllDayEvent()
        {
            CalendarInfo info = NewLocalCalendar();
            DateTime day = new DateTime(2027, 4, 12);
            using (ModalDriver driver = new ModalDriver(null))
            {
                FormEventEdit form = OpenNewEditor(info, day, "Trip");
                Get<CheckBox>(form, "ckBoxAllDay").Checked = true;
                // With the To date one day after the start, the saved end is two days after the
                // start: the midnight following the last day.
                Get<DateTimePicker>(form, "dtPickerToDate").Value = day.AddDays(1);
                Click(form, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
            }
            Event saved = EventsOnDisk(info).Single();
            Assert.True(saved.IsAllDay);
            Assert.Equal(day, saved.Start.Value.Date);
            Assert.Equal(day.AddDays(2), saved.End.Value.Date);
        }

        /// <summary>
        /// Job 42: the reminder-sound button opens the picker; the file and "play" flag chosen
        /// there are saved on the event with its alarm.
        /// </summary>
        [Fact]
        public void ChooseReminderSound()
        {
            CalendarInfo info = NewLocalCalendar();
            string wav = Path.Combine(Path.GetTempPath(), "dialogs-chime.wav");
            File.WriteAllBytes(wav, new byte[44]);
            // The two steps run on two ticks: the first fills the picker's path and sound box, the
            // next presses its OK.
            using (ModalDriver driver = new ModalDriver(f => f is ReminderSoundPicker,
                picker =>
                {
                    Get<TextBox>(picker, "txtBoxPath").Text = wav;
                    Get<CheckBox>(picker, "ckBoxSound").Checked = true;
                },
                picker => Click(picker, "btnOk_Click")))
            {
                FormEventEdit form = OpenNewEditor(info, new DateTime(2027, 5, 3), "Call");
                // An alarm is chosen first; the assertion then shows that the sound button is
                // enabled.
                Get<ComboBox>(form, "cboBoxAlarm").SelectedIndex = 1;
                Assert.True(Get<Button>(form, "buttonRS").Enabled);
                // The click returns only after the timer has driven the picker to its OK.
                Click(form, "buttonRS_Click");
                Click(form, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
            }
            Event saved = EventsOnDisk(info).Single();
            // The flag is stored as the string "True" in a custom property of the event.
            Assert.Equal("True", saved.Properties["IsSoundReminder"].Value);
            Assert.Equal(wav, saved.Properties["SoundPath"].Value);
        }

        /// <summary>
        /// Job 43: "Add Category..." copies the picture into the category folder, lists it and
        /// selects it; the event saved then carries that category.
        /// </summary>
        [Fact]
        public void AddCategoryWithPicture()
        {
            CalendarInfo info = NewLocalCalendar();
            string name = "Sport" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Registered before anything is copied, so Dispose deletes the picture even if a later
            // step fails.
            categoryPictures.Add(name);
            string picture = Path.Combine(Path.GetTempPath(), name + ".png");
            new Bitmap(16, 16).Save(picture);
            ComboBox fileName = null;
            // The file dialog is found by its type name. Its exact-type ComboBox, other than the
            // one showing "Icon files", is the file-name box.
            using (ModalDriver driver = new ModalDriver(f => f.GetType().Name == "DialogForm",
                dialog =>
                {
                    // Mono's file dialog: type the path into the file-name box, then press Open.
                    fileName = dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text != "Icon files");
                    fileName.Text = picture;
                },
                dialog => dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick()))
            {
                FormEventEdit form = OpenNewEditor(info, new DateTime(2027, 6, 7), "Match");
                // The click returns once the driven dialog has pressed Open and the handler has
                // added the category.
                Click(form, "button1_Click");
                Assert.Equal(name, Get<ComboBox>(form, "cboBoxCategory").SelectedItem);
                Click(form, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
            }
            // The copied file, the settings' picture list and the event's category are checked
            // independently of one another.
            Assert.True(File.Exists(Setting.Instance().AppDataPath + @"CategoryPic\" + name + ".png"));
            Assert.True(Setting.Instance().CategoryPictures.ContainsKey(name));
            Assert.Equal(name, EventsOnDisk(info).Single().Categories.Last().Values[0].Value);
        }

        /// <summary>A timed hour-long event with this rule, saved in a new local calendar.</summary>
        private CalendarInfo CalendarWithRule(DateTime start, RecurrencePattern rp, out Event evt)
        {
            CalendarInfo info = NewLocalCalendar();
            // The calendar is loaded from its file before CreateEvent, so the new event joins the
            // loaded calendar. Nothing is saved here; each caller saves.
            info.CalObject.LoadFromIcs();
            evt = info.CalObject.CreateEvent();
            evt.Summary = "Series";
            // Both ends are stored as UTC with IsUniversalTime set.
            evt.DTStart = new iCalDateTime(start.ToUniversalTime());
            evt.DTStart.IsUniversalTime = true;
            evt.DTEnd = new iCalDateTime(start.AddHours(1).ToUniversalTime());
            evt.DTEnd.IsUniversalTime = true;
            evt.RRule = new[] { rp };
            return info;
        }

        /// <summary>
        /// Job 41, one occurrence: the category and reminder changed for it are saved on its
        /// exception, not on the series. The series' email reminder, which a local calendar does
        /// not offer, opens as Popup.
        /// </summary>
        [Fact]
        public void EditOneOccurrenceOfASeries()
        {
            DateTime start = new DateTime(2027, 7, 5, 9, 0, 0);
            Event series;
            CalendarInfo info = CalendarWithRule(start, new RecurrencePattern { Frequency = FrequencyType.Daily }, out series);
            series.AddCategory("Work");
            Alarm alarm = new Alarm();
            series.AddAlarm(alarm);
            // Email is the alarm action the editor must map to Popup for a local calendar.
            alarm.Action = AlarmAction.Email;
            alarm.Trigger = new Trigger(TimeSpan.FromMinutes(-5));
            // The property is built with the alarm as its parent; the returned object is not kept.
            new Property(alarm, "AlarmWellenor", "email");
            info.CalObject.SaveEvent(series, false);

            using (ModalDriver driver = new ModalDriver(null))
            {
                FormEventEdit form = new FormEventEdit(FirstOccurrence(info, start));
                // Editing only this occurrence sends the save to an exception event, not to the
                // series.
                form.IsEditSerial = false;
                form.Show();
                Application.DoEvents();
                Assert.Equal(1, Get<ComboBox>(form, "cboBoxAlarm").SelectedIndex);
                // Index 0 is the "none" category item; the exception stores its localised text, as
                // checked below.
                Get<ComboBox>(form, "cboBoxCategory").SelectedIndex = 0;
                Get<ComboBox>(form, "cboTimeToAlarm").SelectedIndex = 3;
                Click(form, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
            }

            List<Event> saved = EventsOnDisk(info);
            // The master carries no Recurrence_ID, while the exception for the edited occurrence
            // has one.
            Event master = saved.Single(e => e.Recurrence_ID == null);
            Event exception = saved.Single(e => e.Recurrence_ID != null);
            Assert.Equal("Work", master.Categories.Last().Values[0].Value);
            Assert.Equal(TimeSpan.FromMinutes(-5), master.Alarms.Single().Trigger.Duration.Value);
            Assert.Equal(Languages.FmtResString("ListItemNone"), exception.Categories.Last().Values[0].Value);
            Assert.Equal(TimeSpan.FromMinutes(-15), exception.Alarms.Single().Trigger.Duration.Value);
        }

        /// <summary>
        /// Job 41, rules: a rule opened in German and saved again after a time change keeps its
        /// fifth weekday, its month and its interval of years.
        /// </summary>
        [Theory]
        [InlineData(FrequencyType.Monthly, 1, 0, 5)]
        [InlineData(FrequencyType.Yearly, 2, 3, 2)]
        public void RuleIsSavedAsItWasOpened(FrequencyType frequency, int interval, int month, int ordinal)
        {
            // 2027-01-29 is the fifth Friday of its month, 2027-03-08 the second Monday.
            DateTime start = month == 0 ? new DateTime(2027, 1, 29, 9, 0, 0) : new DateTime(2027, 3, 8, 9, 0, 0);
            // The Monthly row asks for the fifth Friday every month. The Yearly row asks for the
            // second Monday of March every two years.
            RecurrencePattern rp = new RecurrencePattern { Frequency = frequency, Interval = interval };
            rp.ByDay.Add(new DaySpecifier(start.DayOfWeek, ordinal));
            if (month > 0)
            {
                rp.ByMonth.Add(month);
            }
            Event series;
            CalendarInfo info = CalendarWithRule(start, rp, out series);
            info.CalObject.SaveEvent(series, false);

            // The private static resource manager is swapped for the German one. The finally block
            // restores it so later tests run in English.
            FieldInfo language = typeof(Languages).GetField("language", BindingFlags.Static | BindingFlags.NonPublic);
            object english = language.GetValue(null);
            language.SetValue(null, BelroFen.Resources.lang_de.ResourceManager);
            try
            {
                using (ModalDriver driver = new ModalDriver(null))
                {
                    FormEventEdit form = new FormEventEdit(FirstOccurrence(info, start));
                    form.Show();
                    Application.DoEvents();
                    // Changing the end time makes the OK handler rewrite the event together with
                    // its rule.
                    Get<Jalveren.BigCalendar.Controls.NullableDateTimePicker>(form, "dtPickerToTime").Value = start.AddHours(2);
                    Click(form, "btnOk_Click");
                    Assert.Empty(driver.MessageBoxes);
                }
            }
            finally
            {
                language.SetValue(null, english);
            }

            RecurrencePattern saved = EventsOnDisk(info).Single().RRule.Single();
            Assert.Equal(frequency, saved.Frequency);
            Assert.Equal(interval, saved.Interval);
            // Num holds the weekday's ordinal, 5 or 2 here.
            Assert.Equal(ordinal, saved.ByDay.Single().Num);
            Assert.Equal(month == 0 ? new int[0] : new[] { month }, saved.ByMonth.ToArray());
        }
    }
}
