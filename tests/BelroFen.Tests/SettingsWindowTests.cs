/*
 * Drives the settings, skin editor and calendar management forms in code and checks what they
 * save. Each test runs one or two starts through ProgramStart.Run over one new temp folder, so
 * singletons such as Setting.Instance and CalendarManager.Instance begin fresh each time. A second
 * start can only see what the first wrote to disk. Each body reports one string through Result,
 * which Run reads back from the domain. Grid and tree events that setting a value in code does not
 * raise are invoked directly by reflection on the forms' private handlers.
 */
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

        /// <summary>
        /// The expected string follows DescribeSetting's join order, with form.IsDisposed after OK
        /// last. The second start appends a literal "True" so the two strings can be compared
        /// whole.
        /// </summary>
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

            // The fields are the tab index, the image name, the X,Y offset, whether mine.png was
            // copied into the skin folder, whether the panel shares the reloaded SkinButton by
            // reference, and the image width. The kept string drops the three items that need the
            // first start's form.
            Assert.Equal("1|mine.png|5,4|True|True|21", edited);
            Assert.Equal("mine.png|5,4|21", kept);
        }

        [Fact]
        public void CalendarsAreManagedAndSavedToTheList()
        {
            string home = NewFolder();
            string wizard = Start(home, ManageCalendars);
            string kept = Start(home, DescribeCalendars);

            // The wizard was visible and opened on the Home category.
            Assert.Equal("True:Home", wizard);
            // Beta went above Alpha, was hidden, coloured red, given beta.png and made default, so
            // Alpha ("Renamed") lost default. Work is left empty once Gamma is removed. Beta's
            // .ics file holds red as a Win32 colour value.
            Assert.Equal("Home:Beta(False,Red,True,beta.png),Renamed(True,Green,False,DefaultCalendar.png)" +
                "|Work:|Beta-ics-colour:" + ColorTranslator.ToWin32(Color.Red), kept);
        }

        [Fact]
        public void SkinEditsThatAreNotSavedAreDroppedOnClose()
        {
            // The first value is read after the grid change and the second after closing without
            // saving.
            Assert.Equal("other.png|today.png", Start(NewFolder(), EditSkinAndClose));
        }

        [Fact]
        public void CalendarMovedPastTheEndOfItsCategoryJoinsTheNext()
        {
            // B is last in Home, so moving it down makes it the first calendar of Work, ahead of
            // C.
            Assert.Equal("Home:A|Work:B,C", Start(NewFolder(), MoveAcrossCategories));
        }

        #endregion

        #region bodies run in a program start

        private static void ChangeSettings()
        {
            Setting s = Setting.Instance();
            // The copy is made before the form exists, so blue.xml is already in the skin folder
            // when the form is built.
            File.Copy(s.AppSkinFilename, s.AppSkinPath + "blue.xml");
            FormSetting form = new FormSetting();
            // Show raises Load, so the values below are set after anything Load puts into the
            // controls.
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
            // The language comes straight from custom.ini. The skin is reported as its file name
            // by cutting off the AppSkinPath prefix.
            return string.Join("|", s.ObjGeneralSetting.DisplayWeather, s.ObjGeneralSetting.ShowThreeMonths,
                s.ObjGeneralSetting.IsStartFromSunday, s.ObjAppearanceSetting.Transparent, s.ObjAppointment.Maxday,
                s.ObjWeather.Centigrade, s.ObjWeather.hours, s.ObjGeneralSetting.SyncGoogleInterval,
                s.ObjTodoTask.ShowTaskDone, s.ObjTodoTask.MaxTask,
                new IniFile(s.AppDataPath + "custom.ini").ReadString("Language", "Lang", ""),
                s.AppSkinFilename.Substring(s.AppSkinPath.Length));
        }

        private static void EditEventSkin()
        {
            // The image is written in the test's own folder, outside the skin folder, at 21x21 so
            // its width shows up later as the panel image width.
            string picked = Path.Combine((string)AppDomain.CurrentDomain.GetData("site"), "mine.png");
            using (Bitmap bitmap = new Bitmap(21, 21))
            {
                bitmap.Save(picked, ImageFormat.Png);
            }

            FormSkinEdit form = new FormSkinEdit(1);
            form.Show();
            PropertyGrid grid = form.propertyGridEvent;
            GridItem img = Find(grid, "ObjMenuBtn", "Img");
            // Setting the value through the descriptor does not raise the grid's event. The
            // handler is therefore invoked by hand, with "menu.png" as the old value.
            img.PropertyDescriptor.SetValue(img.Parent.Value, picked);
            Call(form, "propertyGrid_PropertyValueChanged", grid, new PropertyValueChangedEventArgs(img, "menu.png"));
            GridItem offset = Find(grid, "ObjMenuBtn", "Offset");
            offset.PropertyDescriptor.SetValue(offset.Parent.Value, new Point(5, 4));
            Call(form, "propertyGrid_PropertyValueChanged", grid, new PropertyValueChangedEventArgs(offset, Point.Empty));
            form.btnSave.PerformClick();

            // The skin is reloaded from the saved file rather than read from the form.
            SkinButton button = Skin.InitSkinObj(Setting.Instance().AppSkinFilename).ObjEventForm.ObjMenuBtn;
            // The grid sits in a tab page whose parent is the TabControl, so its grandparent gives
            // the selected tab.
            Result(string.Join("|", ((TabControl)form.propertyGridEvent.Parent.Parent).SelectedIndex, button.Img,
                button.Offset.X + "," + button.Offset.Y, File.Exists(Setting.Instance().AppSkinPath + "mine.png"),
                form.npEventMenu.SkinButton == button, form.npEventMenu.Image.Width));
        }

        private static void DescribeEventSkin()
        {
            SkinButton button = Skin.InitSkinObj(Setting.Instance().AppSkinFilename).ObjEventForm.ObjMenuBtn;
            // The form is built but not shown; the width of 21 shows the panel loaded the copied
            // image.
            FormSkinEdit form = new FormSkinEdit(1);
            Result(string.Join("|", button.Img, button.Offset.X + "," + button.Offset.Y, form.npEventMenu.Image.Width));
        }

        private static void ManageCalendars()
        {
            CalendarManager cm = CalendarManager.Instance();
            CalendarInfo alpha = AddLocalCalendar("Alpha", "Home");
            CalendarInfo beta = AddLocalCalendar("Beta", "Home");
            CalendarInfo gamma = AddLocalCalendar("Gamma", "Work");
            // Alpha starts as default, so making Beta default later must move the flag.
            cm.SetDefaultCalendar(alpha);

            FormCalendarManagement form = new FormCalendarManagement(Setting.Instance().AppCalendarFile);
            form.Show();
            TreeView tree = form.treeViewCalendars;

            // show or hide
            Node(tree, beta).Checked = false;
            // rename
            Call(form, "treeViewCalendars_AfterLabelEdit", tree, new NodeLabelEditEventArgs(Node(tree, alpha), "Renamed"));
            // colour, icon, default
            tree.SelectedNode = Node(tree, beta);
            // This relies on selecting a tree node putting that calendar into
            // propertyGridCalendar, since SetProperty writes to whatever the grid shows.
            SetProperty(form, "Color", Color.Red);
            SetProperty(form, "Icon", "beta.png");
            SetProperty(form, "Default", true);
            tree.SelectedNode = Node(tree, alpha);
            SetProperty(form, "Color", Color.Green);
            // reorder
            tree.SelectedNode = Node(tree, beta);
            // Beta is second in Home, so one step up puts it first.
            form.btnUp.PerformClick();
            // remove
            tree.SelectedNode = Node(tree, gamma);
            // RemoveSelected is invoked directly by reflection.
            Call(form, "RemoveSelected");
            // add a calendar to a category: the wizard opens on it
            tree.SelectedNode = Node(tree, beta).Parent;
            form.btnAddCalendar.PerformClick();
            FormCalendarAdd wizard = FormCalendarAdd.staticForm;
            // The wizard is reached through its static field, and its private CategoryName through
            // reflection.
            Result(wizard.Visible + ":" + typeof(FormCalendarAdd).GetField("CategoryName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard));
            // Both windows are closed before the cleanup and unload that follow in
            // ProgramStart.Run.
            wizard.Close();
            form.Close();
        }

        private static void EditSkinAndClose()
        {
            FormSkinEdit form = new FormSkinEdit(0);
            form.Show();
            PropertyGrid grid = form.propertyGridCalendar;
            // TodayImg is searched for anywhere in the grid's tree, starting from its root.
            GridItem today = All(Root(grid)).First(i => i.Label == "TodayImg");
            today.PropertyDescriptor.SetValue(grid.SelectedObject, "other.png");
            Call(form, "propertyGrid_PropertyValueChanged", grid, new PropertyValueChangedEventArgs(today, "today.png"));
            string edited = Skin.InitSkinObj(Setting.Instance().AppSkinFilename).ObjCalendarForm.TodayImg;
            form.Close();
            Result(edited + "|" + Skin.InitSkinObj(Setting.Instance().AppSkinFilename).ObjCalendarForm.TodayImg);
        }

        private static void MoveAcrossCategories()
        {
            AddLocalCalendar("A", "Home");
            CalendarInfo b = AddLocalCalendar("B", "Home");
            AddLocalCalendar("C", "Work");
            FormCalendarManagement form = new FormCalendarManagement(Setting.Instance().AppCalendarFile);
            form.Show();
            form.treeViewCalendars.SelectedNode = Node(form.treeViewCalendars, b);
            form.btnDown.PerformClick();
            Result(string.Join("|", CalendarManager.Instance().ListCategory.Select(c => c.Name + ":" + string.Join(",", c.ListItem.Select(i => i.Name)))));
            form.Close();
        }

        private static void DescribeCalendars()
        {
            CalendarManager cm = CalendarManager.Instance();
            // The icon is cut after its last slash or backslash, so "C:\d\beta.png" becomes
            // "beta.png". With neither character, LastIndexOfAny gives -1 and the whole string is
            // kept.
            List<string> parts = cm.ListCategory.Select(c => c.Name + ":" + string.Join(",", c.ListItem.Select(i =>
                i.Name + "(" + i.IsActive + "," + i.ColorName + "," + i.AsDefault + "," + i.Icon.Substring(i.Icon.LastIndexOfAny(new[] { '\\', '/' }) + 1) + ")"))).ToList();
            CalendarInfo beta = cm.GetAllCalendars().Single(i => i.Name == "Beta");
            // LocalPath was built with backslashes, which are turned into forward slashes here.
            // Single throws unless exactly one COLOR: line exists, and Substring(6) drops that
            // six-character prefix.
            parts.Add("Beta-ics-colour:" + File.ReadAllLines(beta.LocalPath.Replace('\\', '/')).Single(l => l.StartsWith("COLOR:")).Substring(6));
            Result(string.Join("|", parts));
        }

        #endregion

        #region helpers

        /// <summary>
        /// Makes a local .ics calendar under CalendarData and adds it to the category with that
        /// name. If no such category exists, a new one is created.
        /// </summary>
        private static CalendarInfo AddLocalCalendar(string name, string category)
        {
            CalendarManager cm = CalendarManager.Instance();
            Setting s = Setting.Instance();
            Directory.CreateDirectory(s.AppDataPath + "CalendarData");
            CalendarInfo info = new CalendarInfo();
            info.Name = name;
            info.IsActive = true;
            info.CalendarType = "Local";
            info.Color = CalendarManager.GetDefaultColor();
            info.LocalPath = s.AppDataPath + "CalendarData\\" + name + ".ics";
            LocalCalendar.CreateNewCalendarFile(info.LocalPath);
            info.CalObject = new LocalCalendar(info, null);
            info.CalObject.SaveToIcs();
            CalendarCategory cate = cm.ListCategory.FirstOrDefault(c => c.Name == category) ?? new CalendarCategory { Name = category };
            cm.AddCalendarInfo(cate, info);
            return info;
        }

        private static TreeNode Node(TreeView tree, object item)
        {
            // Only second-level nodes (calendars under category nodes) are searched, matched by
            // Tag reference. Single throws if there are none or several.
            return tree.Nodes.Cast<TreeNode>().SelectMany(c => c.Nodes.Cast<TreeNode>()).Single(n => n.Tag == item);
        }

        /// <summary>
        /// Changes a property of the selected calendar as its property grid does.
        /// </summary>
        private static void SetProperty(FormCalendarManagement form, string name, object value)
        {
            object shown = form.propertyGridCalendar.SelectedObject;
            TypeDescriptor(shown, name).SetValue(shown, value);
            // The handler is passed event args with no item and no old value.
            Call(form, "propertyGridCalendar_PropertyValueChanged", form.propertyGridCalendar, new PropertyValueChangedEventArgs(null, null));
        }

        private static System.ComponentModel.PropertyDescriptor TypeDescriptor(object component, string name)
        {
            // Returns null for an unknown property name, so SetValue in SetProperty would then
            // throw.
            return System.ComponentModel.TypeDescriptor.GetProperties(component)[name];
        }

        /// <summary>
        /// The grid item of a property of a section's part, as the user expands it.
        /// </summary>
        private static GridItem Find(PropertyGrid grid, string part, string property)
        {
            // The part may lie at any depth. The property must be a direct child of it, so a
            // same-named property deeper inside is skipped.
            GridItem partItem = All(Root(grid)).First(i => i.Label == part);
            return All(partItem).First(i => i.Label == property && i.Parent == partItem);
        }

        private static GridItem Root(PropertyGrid grid)
        {
            // SelectedGridItem must not be null, which is why each form is shown before its grid
            // is searched.
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            return root;
        }

        /// <summary>
        /// A lazy depth-first walk that yields each item before its descendants.
        /// </summary>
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
            // Only non-public instance methods are found. An unknown name makes GetMethod return
            // null and Invoke fail, and a handler's exception comes back wrapped in
            // TargetInvocationException.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        private static void Result(string result)
        {
            // The value lands in the domain the body runs in, which is where ProgramStart.Run
            // calls GetData.
            AppDomain.CurrentDomain.SetData("result", result);
        }

        private static string NewFolder()
        {
            // A GUID in the name gives every test its own data folder. The folder is left in place
            // afterwards.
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
            // The folder is also handed over as "site" for files a body creates. StopSync is the
            // cleanup, so it runs in the start's domain even when the body throws.
            return ProgramStart.Run(configHome, body, StopSync, new Dictionary<string, object> { { "site", configHome } });
        }

        private static void StopSync()
        {
            // Stops the calendar sync thread before ProgramStart.Run unloads the domain.
            CalendarManager.Instance().StopSyncThread();
        }

        #endregion
    }
}
