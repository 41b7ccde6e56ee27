using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelroFen.GUI;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// The settings, skin editor and calendar management windows, driven as the user drives them
    /// (their controls set, their buttons clicked), each in a program start over a fresh data
    /// folder; a second start reads back what was saved.
    /// </summary>
    public class SettingsWindowTests
    {
        #region jobs

        [Fact]
        public void SettingsAreSavedAndUsed()
        {
            string home = NewFolder();
            string used = Start(home, ChangeSettings);
            string kept = Start(home, DescribeSettings);

            Assert.Equal("False|True|False|6|3|False|5|45|False|7|German|blue.xml|True", used);
            Assert.Equal(used, kept);
        }

        [Fact]
        public void SkinOfAPanelIsEditedFromItsTabAndSaved()
        {
            string home = NewFolder();
            string edited = Start(home, EditEventSkin);
            string kept = Start(home, DescribeEventSkin);

            Assert.Equal("1|mine.png|5,4|True|True|21", edited);
            Assert.Equal("mine.png|5,4|21", kept);
        }

        #endregion

        #region bodies run in a program start

        private static void ChangeSettings()
        {
            Setting s = Setting.Instance();
            File.Copy(s.AppSkinFilename, s.AppSkinPath + "blue.xml");
            FormSetting form = new FormSetting();
            form.Show();
            form.cmbSkin.SelectedItem = "blue.xml";
            form.chkDisplayWeather.Checked = false;
            form.chkShowThreeMonths.Checked = true;
            form.chkStartFromSunday.Checked = false;
            form.trackTransparent.Value = 6;
            form.numMaxday.Value = 3;
            form.chkCentigrade.Checked = false;
            form.numHours.Value = 5;
            form.numSyncInterval.Value = 45;
            form.chkShowTaskDone.Checked = false;
            form.numMaxTask.Value = 7;
            form.cmbLanguage.SelectedItem = "German";
            form.btnOK.PerformClick();
            Result(DescribeSetting() + "|" + form.IsDisposed);
        }

        private static void DescribeSettings()
        {
            Result(DescribeSetting() + "|True");
        }

        private static string DescribeSetting()
        {
            Setting s = Setting.Instance();
            return string.Join("|", s.ObjGeneralSetting.DisplayWeather, s.ObjGeneralSetting.ShowThreeMonths,
                s.ObjGeneralSetting.IsStartFromSunday, s.ObjAppearenceSetting.Transparent, s.ObjAppointment.Maxday,
                s.ObjWeather.Centigrade, s.ObjWeather.hours, s.ObjGeneralSetting.SyncGoogleInterval,
                s.ObjTodoTask.ShowTaskDone, s.ObjTodoTask.MaxTask,
                new IniFile(s.AppDataPath + "custom.ini").ReadString("Language", "Lang", ""),
                s.AppSkinFilename.Substring(s.AppSkinPath.Length));
        }

        private static void EditEventSkin()
        {
            string picked = Path.Combine((string)AppDomain.CurrentDomain.GetData("site"), "mine.png");
            using (Bitmap bitmap = new Bitmap(21, 21))
            {
                bitmap.Save(picked, ImageFormat.Png);
            }

            FormSkinEdit form = new FormSkinEdit(1);
            form.Show();
            PropertyGrid grid = form.propertyGridEvent;
            GridItem img = Find(grid, "ObjMenuBtn", "Img");
            img.PropertyDescriptor.SetValue(img.Parent.Value, picked);
            Call(form, "propertyGrid_PropertyValueChanged", grid, new PropertyValueChangedEventArgs(img, "menu.png"));
            GridItem offset = Find(grid, "ObjMenuBtn", "Offset");
            offset.PropertyDescriptor.SetValue(offset.Parent.Value, new Point(5, 4));
            Call(form, "propertyGrid_PropertyValueChanged", grid, new PropertyValueChangedEventArgs(offset, Point.Empty));
            form.btnSave.PerformClick();

            SkinButton button = Skin.InitSkinObj(Setting.Instance().AppSkinFilename).ObjEventForm.ObjMenuBtn;
            Result(string.Join("|", ((TabControl)form.propertyGridEvent.Parent.Parent).SelectedIndex, button.Img,
                button.Offset.X + "," + button.Offset.Y, File.Exists(Setting.Instance().AppSkinPath + "mine.png"),
                form.npEventMenu.SkinButton == button, form.npEventMenu.Image.Width));
        }

        private static void DescribeEventSkin()
        {
            SkinButton button = Skin.InitSkinObj(Setting.Instance().AppSkinFilename).ObjEventForm.ObjMenuBtn;
            FormSkinEdit form = new FormSkinEdit(1);
            Result(string.Join("|", button.Img, button.Offset.X + "," + button.Offset.Y, form.npEventMenu.Image.Width));
        }

        #endregion

        #region helpers

        /// <summary>
        /// The grid item of a property of a section's part, as the user expands it.
        /// </summary>
        private static GridItem Find(PropertyGrid grid, string part, string property)
        {
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            GridItem partItem = All(root).First(i => i.Label == part);
            return All(partItem).First(i => i.Label == property && i.Parent == partItem);
        }

        private static IEnumerable<GridItem> All(GridItem item)
        {
            foreach (GridItem child in item.GridItems)
            {
                yield return child;
                foreach (GridItem grandChild in All(child))
                    yield return grandChild;
            }
        }

        private static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        private static void Result(string result)
        {
            AppDomain.CurrentDomain.SetData("result", result);
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "belrofen-settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs body in a program start of its own (a fresh AppDomain) over the data folder under
        /// configHome, and returns what it reported.
        /// </summary>
        private static string Start(string configHome, CrossAppDomainDelegate body)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            AppDomain domain = AppDomain.CreateDomain("start", null, setup);
            string saved = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            try
            {
                domain.SetData("site", configHome);
                domain.DoCallBack(body);
                return (string)domain.GetData("result");
            }
            finally
            {
                domain.DoCallBack(StopSync);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", saved);
                AppDomain.Unload(domain);
            }
        }

        private static void StopSync()
        {
            CalendarManager.Instance().StopSyncThread();
        }

        #endregion
    }
}
