/*
 * Checks which registered panels FormParent.ShouldRefresh redraws for each RefreshType, and that a
 * Skin refresh replaces the shared skin with one carrying a saved edit. The Panel subclass
 * registers itself under the name of one of the four real panels and counts NeedRefresh calls
 * instead of drawing. The first test copies FormParent.forms before its panels are registered and
 * puts those entries back afterwards. The second test restores the skin's edited text, saves it
 * and refreshes again before it ends.
 */
using System;
using System.Collections.Generic;
using BelroFen.GUI;
using BelroFen.Kernel;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// FormParent.ShouldRefresh as the panels and menus call it.
    /// </summary>
    [Collection("Kernel")]
    public class SkinPanelTests
    {
        /// <summary>
        /// Registers under a panel's name and counts the redraws ShouldRefresh asks of it.
        /// </summary>
        private class Panel : FormParent
        {
            /// <summary>
            /// Incremented by NeedRefresh below, which does not call the base, so nothing is drawn.
            /// </summary>
            public int Redraws;

            public Panel(string name)
            {
                Name = name;
                // Registers the panel under the given name so ShouldRefresh can reach it.
                AddToFormList(name, this);
            }

            /// <summary>
            /// Gives the tests access to the protected static skin, so the second test can tell
            /// whether a refresh swapped it.
            /// </summary>
            public static Skin SharedSkin
            {
                get { return objSkin; }
            }

            protected override void NeedRefresh()
            {
                Redraws++;
            }
        }

        [Fact]
        public void EachRefreshReachesThePanelsItNames()
        {
            // Taken before the four Panel constructors register themselves, so the finally block
            // can restore the previous entries.
            Dictionary<string, FormParent> saved = new Dictionary<string, FormParent>(FormParent.forms);
            Panel calendar = new Panel("FormCalendar"), events = new Panel("FormEvent"), todo = new Panel("FormTodo"), weather = new Panel("FormWeather");
            Func<string> redraws = () => calendar.Redraws + "" + events.Redraws + todo.Redraws + weather.Redraws;
            try
            {
                FormParent.ShouldRefresh(RefreshType.Weather);
                Assert.Equal("0001", redraws());
                FormParent.ShouldRefresh(RefreshType.Appointment);
                Assert.Equal("0101", redraws());
                FormParent.ShouldRefresh(RefreshType.MonthEvents | RefreshType.Task);
                Assert.Equal("1111", redraws());
                // All redraws the three other panels but not the weather panel ("2221"). The next
                // call also reaches the weather panel ("3332").
                FormParent.ShouldRefresh(RefreshType.All);
                Assert.Equal("2221", redraws());
                FormParent.ShouldRefresh(RefreshType.REFRESH_ALL_WITH_WEATHER);
                Assert.Equal("3332", redraws());
            }
            finally
            {
                // Clearing before re-adding leaves exactly the saved entries and drops the four
                // test panels.
                FormParent.forms.Clear();
                foreach (KeyValuePair<string, FormParent> pair in saved)
                {
                    FormParent.forms.Add(pair.Key, pair.Value);
                }
                calendar.Dispose(); events.Dispose(); todo.Dispose(); weather.Dispose();
            }
        }

        [Fact]
        public void SkinRefreshReloadsTheEditedSkinForEveryPanel()
        {
            // The instance held before the refresh; the test checks that RefreshType.Skin replaces
            // it.
            Skin skin = Panel.SharedSkin;
            string text = skin.ObjTodoForm.ObjHeader.Text;
            try
            {
                skin.ObjTodoForm.ObjHeader.Text = "Jobs";
                // The edit is written to the skin file before the refresh, and the reloaded skin
                // is expected to carry "Jobs".
                skin.Save();
                FormParent.ShouldRefresh(RefreshType.Skin);

                Assert.NotSame(skin, Panel.SharedSkin);
                Assert.Equal("Jobs", Panel.SharedSkin.ObjTodoForm.ObjHeader.Text);
            }
            finally
            {
                // Restores the text through the old instance, saves it and refreshes, so later
                // tests see the skin as it was.
                skin.ObjTodoForm.ObjHeader.Text = text;
                skin.Save();
                FormParent.ShouldRefresh(RefreshType.Skin);
            }
        }
    }
}
