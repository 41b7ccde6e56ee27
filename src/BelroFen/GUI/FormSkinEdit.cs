using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using BelroFen.Kernel;

namespace BelroFen.GUI
{
    /// <summary>
    /// The skin editor: one tab per panel (calendar, event, to-do, weather), each a PropertyGrid
    /// over the panel's section of the shared skin and a preview of the panel's buttons. Save
    /// writes the skin file and has the panels reload and redraw it.
    /// </summary>
    public partial class FormSkinEdit : Form
    {
        #region member variables

        /// <summary>
        /// The open skin editor, null when none is open.
        /// </summary>
        public static FormSkinEdit staticForm = null;

        /// <summary>
        /// Parts of the calendar panel reported by the preview buttons.
        /// </summary>
        public enum CalendarPropertyType
        {
            PreviousButton,
            NextButton,
            MenuButton,
            ExitButton
        }

        /// <summary>
        /// Parts of the event panel reported by the preview buttons.
        /// </summary>
        public enum EventPropertyType
        {
            MenuButton,
            ExitButton
        }

        /// <summary>
        /// Parts of the to-do panel reported by the preview buttons.
        /// </summary>
        public enum TodoPropertyType
        {
            MenuButton,
            ExitButton
        }

        /// <summary>
        /// Parts of the weather panel reported by the preview buttons.
        /// </summary>
        public enum WeatherPropertyType
        {
            MenuButton,
            ExitButton
        }

        private Setting objSetting;

        /// <summary>
        /// The shared skin being edited.
        /// </summary>
        private Skin objSkin;

        /// <summary>
        /// The preview buttons, each joined to the form by its CustomerBtn.
        /// </summary>
        private List<NpButton> npButtons = new List<NpButton>();

        /// <summary>
        /// The CustomerBtn of each preview button.
        /// </summary>
        private List<CustomerBtn> customerBtns = new List<CustomerBtn>();

        /// <summary>
        /// The skin holds edits that are not saved.
        /// </summary>
        private bool modified = false;

        #endregion

        /// <summary>
        /// Opens the editor on a panel's tab: 0 calendar, 1 event, 2 to-do, 3 weather.
        /// </summary>
        /// <param name="tab">The tab to show</param>
        public FormSkinEdit(int tab)
        {
            InitializeComponent();
            objSetting = Setting.Instance();

            npButtons.AddRange(new NpButton[] { npCalendarPre, npCalendarNxt, npCalendarMenu, npCalendarClose,
                npEventMenu, npEventClose, npTodoMenu, npTodoClose, npWeatherMenu, npWeatherClose });
            customerBtns.Add(new CustomerPreBtn(this, npCalendarPre));
            customerBtns.Add(new CustomerNxtBtn(this, npCalendarNxt));
            customerBtns.Add(new CustomerMenuBtn(this, npCalendarMenu, "calendar"));
            customerBtns.Add(new CustomerExitBtn(this, npCalendarClose, "calendar"));
            customerBtns.Add(new CustomerMenuBtn(this, npEventMenu, "event"));
            customerBtns.Add(new CustomerExitBtn(this, npEventClose, "event"));
            customerBtns.Add(new CustomerMenuBtn(this, npTodoMenu, "todo"));
            customerBtns.Add(new CustomerExitBtn(this, npTodoClose, "todo"));
            customerBtns.Add(new CustomerMenuBtn(this, npWeatherMenu, "weather"));
            customerBtns.Add(new CustomerExitBtn(this, npWeatherClose, "weather"));

            BindSkin();
            tabControlSkin.SelectedIndex = tab;
        }

        #region button changes

        /// <summary>
        /// A button of the calendar panel was edited: its preview is redrawn.
        /// </summary>
        public void CalendarAttrChanged(CalendarPropertyType type)
        {
            switch (type)
            {
                case CalendarPropertyType.PreviousButton:
                    npCalendarPre.ShowImage(objSetting.AppSkinPath);
                    break;
                case CalendarPropertyType.NextButton:
                    npCalendarNxt.ShowImage(objSetting.AppSkinPath);
                    break;
                case CalendarPropertyType.MenuButton:
                    npCalendarMenu.ShowImage(objSetting.AppSkinPath);
                    break;
                case CalendarPropertyType.ExitButton:
                    npCalendarClose.ShowImage(objSetting.AppSkinPath);
                    break;
            }
        }

        /// <summary>
        /// A button of the event panel was edited: its preview is redrawn.
        /// </summary>
        public void EventAttrChanged(EventPropertyType type)
        {
            if (type == EventPropertyType.MenuButton)
                npEventMenu.ShowImage(objSetting.AppSkinPath);
            else
                npEventClose.ShowImage(objSetting.AppSkinPath);
        }

        /// <summary>
        /// A button of the to-do panel was edited: its preview is redrawn.
        /// </summary>
        public void TodoAttrChanged(TodoPropertyType type)
        {
            if (type == TodoPropertyType.MenuButton)
                npTodoMenu.ShowImage(objSetting.AppSkinPath);
            else
                npTodoClose.ShowImage(objSetting.AppSkinPath);
        }

        /// <summary>
        /// A button of the weather panel was edited: its preview is redrawn.
        /// </summary>
        public void WeatherAttrChanged(WeatherPropertyType type)
        {
            if (type == WeatherPropertyType.MenuButton)
                npWeatherMenu.ShowImage(objSetting.AppSkinPath);
            else
                npWeatherClose.ShowImage(objSetting.AppSkinPath);
        }

        #endregion

        #region private

        /// <summary>
        /// Shows the shared skin's sections in the grids and its buttons in the previews.
        /// </summary>
        private void BindSkin()
        {
            objSkin = Skin.InitSkinObj(objSetting.AppSkinFilename);
            propertyGridCalendar.SelectedObject = objSkin.ObjCalendarForm;
            propertyGridEvent.SelectedObject = objSkin.ObjEventForm;
            propertyGridTodo.SelectedObject = objSkin.ObjTodoForm;
            propertyGridWeather.SelectedObject = objSkin.ObjWetherForm;

            npCalendarPre.SkinButton = objSkin.ObjCalendarForm.ObjPreBtn;
            npCalendarNxt.SkinButton = objSkin.ObjCalendarForm.ObjNxtBtn;
            npCalendarMenu.SkinButton = objSkin.ObjCalendarForm.ObjMenuBtn;
            npCalendarClose.SkinButton = objSkin.ObjCalendarForm.ObjCloseBtn;
            npEventMenu.SkinButton = objSkin.ObjEventForm.ObjMenuBtn;
            npEventClose.SkinButton = objSkin.ObjEventForm.ObjCloseBtn;
            npTodoMenu.SkinButton = objSkin.ObjTodoForm.ObjMenuBtn;
            npTodoClose.SkinButton = objSkin.ObjTodoForm.ObjCloseBtn;
            npWeatherMenu.SkinButton = objSkin.ObjWetherForm.ObjMenuBtn;
            npWeatherClose.SkinButton = objSkin.ObjWetherForm.ObjCloseBtn;
            foreach (NpButton button in npButtons)
            {
                button.ShowImage(objSetting.AppSkinPath);
            }
        }

        /// <summary>
        /// Full path of a file, with the code's backslashes read as separators.
        /// </summary>
        private static string FullPath(string path)
        {
            return Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            modified = true;
            GridItem item = e.ChangedItem;

            // The panels load button and background images by name from the skin folder (header
            // images as written), so an image picked elsewhere is copied into it.
            if (item.PropertyDescriptor != null && item.Parent != null
                && item.PropertyDescriptor.GetEditor(typeof(UITypeEditor)) is ImgCustomFileNameEditor
                && !(item.Parent.Value is SkinHeader))
            {
                string file = item.Value as string;
                if (!string.IsNullOrEmpty(file) && Path.IsPathRooted(file) && File.Exists(file))
                {
                    string name = Path.GetFileName(file);
                    if (FullPath(file) != FullPath(objSetting.AppSkinPath + name))
                    {
                        File.Copy(file, objSetting.AppSkinPath + name, true);
                    }
                    item.PropertyDescriptor.SetValue(item.Parent.Value, name);
                    ((PropertyGrid)s).Refresh();
                }
            }

            // A button edited (its image or its offset) tells its preview button.
            for (; item != null; item = item.Parent)
            {
                foreach (NpButton button in npButtons)
                {
                    if (button.SkinButton != null && object.ReferenceEquals(button.SkinButton, item.Value))
                    {
                        button.OnAttrChanged();
                        return;
                    }
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            objSkin.Save();
            modified = false;
            FormParent.ShouldRefresh(RefreshType.Skin | RefreshType.Calendar | RefreshType.Event | RefreshType.Todo | RefreshType.Weather);
            BindSkin();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormSkinEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Edits that were not saved are dropped: the panels read the skin file again.
            if (modified)
            {
                FormParent.ShouldRefresh(RefreshType.Skin | RefreshType.Calendar | RefreshType.Event | RefreshType.Todo | RefreshType.Weather);
            }
            staticForm = null;
        }

        #endregion
    }
}
