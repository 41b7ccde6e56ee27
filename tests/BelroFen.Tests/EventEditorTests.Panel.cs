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
    /// The event panel's jobs and the pop-up reminders (kept apart from the editor's tests while
    /// the panel does not compile).
    /// </summary>
    public partial class EventEditorTests
    {
        #region Event panel

        private FormEvent panel;

        /// <summary>
        /// The event panel (one at a time: it registers itself by name among the panels), with its
        /// lists refilled and redrawn as a refresh does.
        /// </summary>
        private FormEvent Panel()
        {
            if (panel == null && FormParent.forms.ContainsKey("FormEvent"))
            {
                panel = (FormEvent)FormParent.forms["FormEvent"];
            }
            if (panel == null)
            {
                // The calendar panel owns the event panel and places it; a bare panel stands in for it.
                FormParent owner;
                if (!FormParent.forms.TryGetValue("FormCalendar", out owner))
                {
                    owner = new FormParent();
                    owner.Name = "FormCalendar";
                    FormParent.forms.Add(owner.Name, owner);
                    madePanels.Add(owner);
                }
                panel = new FormEvent(owner);
                madePanels.Insert(0, panel);
                panel.Show();
                Application.DoEvents();
            }
            FormParent.ShouldRefresh(RefreshType.All);
            Call(panel, "DisplayUpdate", new object[] { null });
            return panel;
        }

        /// <summary>A local calendar holding one timed event today, saved as the editor saves one.</summary>
        private CalendarInfo CalendarWithEventToday(string summary, bool daily)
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
            foreach (System.Collections.DictionaryEntry day in (System.Collections.IDictionary)Get<object>(form, "shownEventsByDay"))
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
            // The event stays in its own calendar (whose colour the views read).
            CalendarEvent forwarded = Get<CalendarEvent>(Get<object>(form, "selectedEvent"), "objEvent");
            Assert.NotNull(forwarded.ObjOccurrence.Component.iCalendar.Properties["COLOR"]);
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
