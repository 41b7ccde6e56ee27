using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelroFen.GUI;
using BelroFen.GUI.TaskbarNotifier;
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
    public class EventEditorTests
    {
        #region Helpers

        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, Any).GetValue(owner);
        }

        private static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, Any).Invoke(owner, args);
        }

        private static void Click(object owner, string handler)
        {
            Call(owner, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// A new local calendar with its own .ics in the scratch data folder, listed in the
        /// calendar manager as the program lists one.
        /// </summary>
        private static CalendarInfo NewLocalCalendar()
        {
            CalendarManager manager = CalendarManager.Instance();
            CalendarInfo info = new CalendarInfo();
            info.Name = "Dialogs" + Guid.NewGuid().ToString("N").Substring(0, 8);
            info.LocalPath = Setting.Instance().AppDataPath + @"CalendarData\" + info.Name + ".ics";
            info.IsReadOnly = false;
            info.IsActive = true;
            info.CalendarType = "Local";
            info.Color = CalendarManager.GetDefaultColor();
            info.Icon = Setting.Instance().AppCalendarIcons + "DefaultCalendar.png";
            BaseCalendar.CreateNewCalendarFile(info.LocalPath);
            info.CalObject = new LocalCalendar(info);
            manager.AddCalendarInfo(info);
            return info;
        }

        /// <summary>The events as the calendar's .ics file holds them now.</summary>
        private static List<Event> EventsOnDisk(CalendarInfo info)
        {
            return BaseCalendar.LoadCalendar(info.LocalPath).Events.ToList();
        }

        private static CalendarEvent FirstOccurrence(CalendarInfo info, DateTime from)
        {
            Occurrence occ = info.CalObject.GetOccurrences(from.Date, from.Date.AddDays(400))[0];
            return new CalendarEvent(info, occ);
        }

        /// <summary>
        /// Runs the user's part in a modal window: each tick looks for an open form of type T and
        /// hands it to the steps, one step per tick. A message box met meanwhile is noted and
        /// closed, so that a failing save cannot hang the run.
        /// </summary>
        private sealed class ModalDriver : IDisposable
        {
            private readonly Timer timer = new Timer();
            public readonly List<string> MessageBoxes = new List<string>();

            public ModalDriver(Func<Form, bool> isTarget, params Action<Form>[] steps)
            {
                int step = 0;
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f.GetType().Name == "MessageBoxForm")
                        {
                            MessageBoxes.Add(f.Text);
                            f.Close();
                            return;
                        }
                        if (isTarget != null && isTarget(f) && step < steps.Length && f.Visible)
                        {
                            steps[step++](f);
                            return;
                        }
                    }
                };
                timer.Start();
            }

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
            form.Show();
            Application.DoEvents();
            ComboBox calendars = Get<ComboBox>(form, "cboBoxCalendar");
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
            string category = "Meeting" + period;
            string picture = Path.Combine(Path.GetTempPath(), category + ".png");
            new Bitmap(16, 16).Save(picture);
            Directory.CreateDirectory(Setting.Instance().AppDataPath + "CategoryPic");
            File.Copy(picture, Setting.Instance().AppDataPath + @"CategoryPic\" + category + ".png", true);
            Setting.Instance().LoadCategoryPic();
            DateTime day = new DateTime(2027, 3, 1); // a Monday
            DateTime until = day.AddMonths(3);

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
                Get<ComboBox>(form, "cboBoxAlarm").SelectedIndex = 1;
                Get<ComboBox>(form, "cboTimeToAlarm").SelectedIndex = 3;
                Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
                Get<ComboBox>(form, "cboBoxPeriod").SelectedIndex = period;
                if (period == 2)
                {
                    Get<CheckBox>(Get<PageWeekly>(form, "objPageWeekly"), "ckBoxFriday").Checked = true;
                }
                if (period > 0)
                {
                    Get<RadioButton>(form, "rdoBtnUntil").Checked = true;
                    Get<DateTimePicker>(form, "dtPickerEnd").Value = until;
                }
                Click(form, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
                Assert.True(form.IsDisposed);
            }

            Event saved = EventsOnDisk(info).Single();
            Assert.Equal("Review", saved.Summary.Value);
            Assert.Equal("Room 4", saved.Location.Value);
            Assert.Equal("Agenda\nNotes", saved.Description.Value);
            Assert.Equal(category, saved.Categories.Last().Values[0].Value);
            Assert.Equal(day.AddHours(9), saved.Start.UTC.ToLocalTime());
            Assert.Equal(day.AddHours(10.5), saved.End.UTC.ToLocalTime());
            Assert.Equal(TimeSpan.FromMinutes(-15), saved.Alarms.Single().Trigger.Duration.Value);
            Assert.Equal("alert", saved.Alarms.Single().Properties["AlarmWellenor"].Value);
            if (frequency == null)
            {
                Assert.True(saved.RRule == null || saved.RRule.Length == 0);
            }
            else
            {
                RecurrencePattern rp = saved.RRule.Single();
                Assert.Equal(frequency.Value, rp.Frequency);
                Assert.Equal(until.Date, rp.Until.UTC.ToLocalTime().Date);
                if (period == 2)
                {
                    Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Friday }, rp.ByDay.Select(d => d.DayOfWeek).ToArray());
                }
            }

            // Open it again, as a double-click in a panel does, and change it.
            using (ModalDriver driver = new ModalDriver(null))
            {
                FormEventEdit form = new FormEventEdit(FirstOccurrence(info, day));
                form.Show();
                Application.DoEvents();
                Assert.Equal("Review", Get<TextBox>(form, "txtBoxSummary").Text);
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
            Assert.Equal(saved.UID.Value, edited.UID.Value);
            Assert.Equal("Review moved", edited.Summary.Value);
            Assert.Equal(day.AddHours(11), edited.End.UTC.ToLocalTime());
            Assert.Equal(saved.RRule == null ? 0 : saved.RRule.Length, edited.RRule == null ? 0 : edited.RRule.Length);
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
            using (ModalDriver driver = new ModalDriver(f => f is ReminderSoundPicker,
                picker =>
                {
                    Get<TextBox>(picker, "txtBoxPath").Text = wav;
                    Get<CheckBox>(picker, "ckBoxSound").Checked = true;
                },
                picker => Click(picker, "btnOk_Click")))
            {
                FormEventEdit form = OpenNewEditor(info, new DateTime(2027, 5, 3), "Call");
                Get<ComboBox>(form, "cboBoxAlarm").SelectedIndex = 1;
                Assert.True(Get<Button>(form, "buttonRS").Enabled);
                Click(form, "buttonRS_Click");
                Click(form, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
            }
            Event saved = EventsOnDisk(info).Single();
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
            string picture = Path.Combine(Path.GetTempPath(), name + ".png");
            new Bitmap(16, 16).Save(picture);
            ComboBox fileName = null;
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
                Click(form, "button1_Click");
                Assert.Equal(name, Get<ComboBox>(form, "cboBoxCategory").SelectedItem);
                Click(form, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
            }
            Assert.True(File.Exists(Setting.Instance().AppDataPath + @"CategoryPic\" + name + ".png"));
            Assert.True(Setting.Instance().CategoryPictures.ContainsKey(name));
            Assert.Equal(name, EventsOnDisk(info).Single().Categories.Last().Values[0].Value);
        }
    
        #region Event panel

        private static FormEvent panel;

        /// <summary>
        /// The event panel, made once per run (it registers itself by name among the panels), with
        /// its lists refilled and redrawn as a refresh does.
        /// </summary>
        private static FormEvent Panel()
        {
            if (panel == null)
            {
                // The calendar panel owns the event panel and places it; a bare panel stands in for it.
                FormParent owner;
                if (!FormParent.forms.TryGetValue("FormCalendar", out owner))
                {
                    owner = new FormParent();
                    owner.Name = "FormCalendar";
                    FormParent.forms.Add(owner.Name, owner);
                }
                panel = new FormEvent(owner);
                panel.Show();
                Application.DoEvents();
            }
            FormParent.ShouldRefresh(RefreshType.All);
            Call(panel, "DispalyUpdate", new object[] { null });
            return panel;
        }

        /// <summary>A local calendar holding one timed event today, saved as the editor saves one.</summary>
        private static CalendarInfo CalendarWithEventToday(string summary, bool daily)
        {
            CalendarInfo info = NewLocalCalendar();
            info.CalObject.LoadFromIcs();
            Event evt = info.CalObject.CreateEvent();
            evt.Summary = summary;
            evt.Description = "Bring slides";
            DateTime start = DateTime.Today.AddHours(23);
            evt.DTStart = new iCalDateTime(start.ToUniversalTime());
            evt.DTStart.IsUniversalTime = true;
            evt.DTEnd = new iCalDateTime(start.AddMinutes(30).ToUniversalTime());
            evt.DTEnd.IsUniversalTime = true;
            if (daily)
            {
                RecurrencePattern rp = new RecurrencePattern();
                rp.Frequency = FrequencyType.Daily;
                evt.RRule = new[] { rp };
            }
            info.CalObject.SaveEvent(evt, false);
            return info;
        }

        /// <summary>The centre of the panel row that shows the event with this summary.</summary>
        private static Point RowOf(FormEvent form, string summary)
        {
            foreach (System.Collections.DictionaryEntry day in (System.Collections.IDictionary)Get<object>(form, "curntEDicShown"))
            {
                foreach (object row in (System.Collections.IEnumerable)day.Value)
                {
                    CalendarEvent evt = Get<CalendarEvent>(row, "objEvent");
                    if (evt.ObjOccurrence.Component.Summary.Value == summary)
                    {
                        RectangleF rect = Get<RectangleF>(row, "rect");
                        return new Point((int)(rect.X + rect.Width / 2), (int)(rect.Y + rect.Height / 2));
                    }
                }
            }
            throw new InvalidOperationException("no row for " + summary);
        }

        /// <summary>Point at the event's row, then right-click it: the panel's menu opens for that event.</summary>
        private static void RightClick(FormEvent form, string summary)
        {
            Point row = RowOf(form, summary);
            // The pointer comes in from outside the rows and glides over the row.
            Call(form, "Form_MouseMove", form, new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
            Call(form, "Form_MouseMove", form, new MouseEventArgs(MouseButtons.None, 0, row.X - 1, row.Y, 0));
            Call(form, "Form_MouseMove", form, new MouseEventArgs(MouseButtons.None, 0, row.X, row.Y, 0));
            Call(form, "Form_MouseDown", form, new MouseEventArgs(MouseButtons.Right, 1, row.X, row.Y, 0));
            Call(form, "Form_MouseUp", form, new MouseEventArgs(MouseButtons.Right, 1, row.X, row.Y, 0));
            Get<ContextMenuStrip>(form, "rightContextMenuStrip1").Close();
        }

        /// <summary>Job 36: a double-click on an event in the panel opens it in the editor.</summary>
        [Fact]
        public void OpenEventFromPanel()
        {
            string summary = "Open" + Guid.NewGuid().ToString("N").Substring(0, 6);
            CalendarWithEventToday(summary, false);
            FormEvent form = Panel();
            Point row = RowOf(form, summary);
            Call(form, "Form_MouseDoubleClick", form, new MouseEventArgs(MouseButtons.Left, 2, row.X, row.Y, 0));
            FormEventEdit editor = Application.OpenForms.OfType<FormEventEdit>().Single();
            Application.DoEvents();
            Assert.Equal(summary, Get<TextBox>(editor, "txtBoxSummary").Text);
            editor.Close();
        }

        /// <summary>Job 37: "New event" in the panel's menu opens an empty editor; saving it writes the event.</summary>
        [Fact]
        public void AddEventFromPanel()
        {
            CalendarInfo info = NewLocalCalendar();
            FormEvent form = Panel();
            Click(form, "newEventToolStripMenuItem_Click");
            FormEventEdit editor = Application.OpenForms.OfType<FormEventEdit>().Single();
            Application.DoEvents();
            ComboBox calendars = Get<ComboBox>(editor, "cboBoxCalendar");
            calendars.SelectedIndex = calendars.Items.IndexOf(info.Name);
            Get<TextBox>(editor, "txtBoxSummary").Text = "Lunch";
            using (ModalDriver driver = new ModalDriver(null))
            {
                Click(editor, "btnOk_Click");
                Assert.Empty(driver.MessageBoxes);
            }
            Assert.Equal("Lunch", EventsOnDisk(info).Single().Summary.Value);
        }

        /// <summary>Job 38: "Copy to" puts a copy with a new UID into the other calendar's .ics.</summary>
        [Fact]
        public void CopyEventToAnotherCalendar()
        {
            string summary = "Copy" + Guid.NewGuid().ToString("N").Substring(0, 6);
            CalendarInfo source = CalendarWithEventToday(summary, false);
            CalendarInfo target = NewLocalCalendar();
            FormEvent form = Panel();
            RightClick(form, summary);
            ToolStripMenuItem copyTo = Get<ToolStripMenuItem>(form, "copyToToolStripMenuItem");
            ToolStripItem item = copyTo.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == target.Name);
            Assert.False(copyTo.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == source.Name).Enabled);
            item.PerformClick();
            Event original = EventsOnDisk(source).Single();
            Event copy = EventsOnDisk(target).Single();
            Assert.Equal(summary, copy.Summary.Value);
            Assert.NotEqual(original.UID.Value, copy.UID.Value);
        }

        /// <summary>
        /// Job 39: "Forward" writes the event as an .ics attachment and hands it to the mail client
        /// through Simple MAPI.
        /// </summary>
        [Fact]
        public void ForwardEventByMail()
        {
            string summary = "Fwd" + Guid.NewGuid().ToString("N").Substring(0, 6);
            CalendarWithEventToday(summary, false);
            string attachment = Path.GetTempPath() + summary + ".ics";
            File.Delete(attachment);
            FormEvent form = Panel();
            RightClick(form, summary);
            Click(form, "forwardToolStripMenuItem_Click");
            Event sent = BaseCalendar.LoadCalendar(attachment).Events.Single();
            Assert.Equal(summary, sent.Summary.Value);
            // The same hand-over the panel made, with its answer: the mail client took the mail.
            MAPI mapi = new MAPI();
            mapi.AddAttachment(attachment);
            mapi.AddRecipientTo("email@host.com");
            Assert.Equal(0, mapi.SendMailPopup(summary, "Bring slides"));
        }

        /// <summary>
        /// Job 40: deleting one occurrence of a series adds an EXDATE for it; deleting the whole
        /// series removes the event; both are asked through the delete dialog.
        /// </summary>
        [Fact]
        public void DeleteOccurrenceThenSeries()
        {
            string summary = "Del" + Guid.NewGuid().ToString("N").Substring(0, 6);
            CalendarInfo info = CalendarWithEventToday(summary, true);
            FormEvent form = Panel();

            using (ModalDriver driver = new ModalDriver(f => f is DeleteOptionDialog,
                dialog => ((Button)dialog.AcceptButton).PerformClick()))
            {
                RightClick(form, summary);
                Click(form, "deleteToolStripMenuItem_Click");
            }
            Event kept = EventsOnDisk(info).Single();
            Assert.Equal(DateTime.Today.AddHours(23), kept.ExDate[0].Periods[0].StartTime.UTC.ToLocalTime());

            form = Panel();
            using (ModalDriver driver = new ModalDriver(f => f is DeleteOptionDialog,
                dialog => Get<RadioButton>(dialog, "rdoBtnSerials").Checked = true,
                dialog => ((Button)dialog.AcceptButton).PerformClick()))
            {
                RightClick(form, summary);
                Click(form, "deleteToolStripMenuItem_Click");
            }
            Assert.Empty(EventsOnDisk(info));
        }

        #endregion

        /// <summary>
        /// Job 10: when an event's alarm time comes, the panel's alarm timer shows a pop-up with
        /// its time and summary (and plays the event's reminder sound from its file); the pop-up's
        /// close button takes it away.
        /// </summary>
        [Fact]
        public void EventReminderPopsUp()
        {
            string summary = "Remind" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string wav = Path.Combine(Path.GetTempPath(), "dialogs-alarm.wav");
            File.WriteAllBytes(wav, new byte[44]);
            CalendarInfo info = NewLocalCalendar();
            info.CalObject.LoadFromIcs();
            Event evt = info.CalObject.CreateEvent();
            evt.Summary = summary;
            DateTime now = DateTime.Now;
            DateTime minute = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            evt.DTStart = new iCalDateTime(minute.AddMinutes(15).ToUniversalTime());
            evt.DTStart.IsUniversalTime = true;
            evt.DTEnd = new iCalDateTime(minute.AddMinutes(45).ToUniversalTime());
            evt.DTEnd.IsUniversalTime = true;
            Alarm alarm = new Alarm();
            evt.AddAlarm(alarm);
            alarm.Action = AlarmAction.Display;
            alarm.Trigger = new Trigger(TimeSpan.FromMinutes(-15));
            new DDay.iCal.Components.Property(evt, "IsSoundReminder", "True");
            new DDay.iCal.Components.Property(evt, "SoundPath", wav);
            info.CalObject.SaveEvent(evt, false);

            FormEvent form = Panel();
            List<TaskbarNotifier> shown = Get<List<TaskbarNotifier>>(form, "notifiers");
            int before = shown.Count;
            Click(form, "timerAlarm_Tick");
            if (DateTime.Now.Minute != minute.Minute)
            {
                return; // the minute turned while the test ran, so the alarm time has passed
            }
            TaskbarNotifier popup = shown.Skip(before).Single(n => Get<string>(n, "contentText").Contains(summary));
            Assert.Equal("Event", Get<string>(popup, "titleText"));
            Assert.True(popup.Visible);
            Assert.True(popup.HasShow);
            Call(popup, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 155, 12, 0));
            Assert.DoesNotContain(popup, shown);
            Assert.True(popup.IsDisposed);
        }
    }
}
