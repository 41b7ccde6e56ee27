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
    /// The to-do panel's reminder (kept apart while the to-do panel does not compile).
    /// </summary>
    public partial class EventEditorTests
    {
        /// <summary>
        /// Job 11: when a to-do's alarm time comes, the to-do panel's alarm timer shows a "Task"
        /// pop-up with its summary (and plays the to-do's reminder sound from its file).
        /// </summary>
        [Fact]
        public void TodoReminderPopsUp()
        {
            string summary = "Task" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string wav = Path.Combine(Path.GetTempPath(), "dialogs-alarm.wav");
            File.WriteAllBytes(wav, new byte[44]);
            CalendarInfo info = NewLocalCalendar();
            info.CalObject.LoadFromIcs();
            Todo todo = info.CalObject.CreateTodo();
            todo.Summary = summary;
            DateTime now = DateTime.Now;
            DateTime minute = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            Alarm alarm = new Alarm();
            todo.AddAlarm(alarm);
            alarm.Action = AlarmAction.Display;
            alarm.Trigger = new Trigger(TimeSpan.Zero);
            alarm.Trigger.Duration = null;
            alarm.Trigger.DateTime = new iCalDateTime(minute.ToUniversalTime());
            new DDay.iCal.Components.Property(todo, "IsSoundReminder", "True");
            new DDay.iCal.Components.Property(todo, "SoundPath", wav);
            info.CalObject.SaveTodo(todo, false);

            FormParent todoPanel;
            if (!FormParent.forms.TryGetValue("FormTodo", out todoPanel))
            {
                todoPanel = new FormTodo(Panel());
                madePanels.Insert(0, todoPanel);
            }
            FormParent.ShouldRefresh(RefreshType.TodoAlarm);
            List<TaskbarNotifier> shown = Get<List<TaskbarNotifier>>(todoPanel, "notifiers");
            int before = shown.Count;
            Click(todoPanel, "timerAlarm_Tick");
            if (DateTime.Now.Minute != minute.Minute)
            {
                return; // the minute turned while the test ran, so the alarm time has passed
            }
            TaskbarNotifier popup = shown.Skip(before).Single(n => Get<string>(n, "contentText").Contains(summary));
            Assert.Equal("Task", Get<string>(popup, "titleText"));
            Assert.True(popup.Visible);
            Call(popup, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 155, 12, 0));
            Assert.DoesNotContain(popup, shown);
        }
    }
}
