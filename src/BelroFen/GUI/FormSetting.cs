using System;
using System.IO;
using System.Windows.Forms;
using BelroFen.Kernel;

namespace BelroFen.GUI
{
    /// <summary>
    /// The settings dialog: every choice Setting holds for the panels, the calendar, the hourly
    /// chime, updates, syncing, the skin file and the language. OK stores them and has the panels
    /// apply them.
    /// </summary>
    public partial class FormSetting : Form
    {
        /// <summary>
        /// The open settings dialog, null when none is open.
        /// </summary>
        public static FormSetting staticForm = null;

        /// <summary>
        /// The languages Languages knows, as custom.ini names them.
        /// </summary>
        private static readonly string[] languages = { "English", "German", "Chinese" };

        private Setting objSetting;

        /// <summary>
        /// Shows the current settings.
        /// </summary>
        public FormSetting()
        {
            InitializeComponent();
            objSetting = Setting.Instance();
            grpBoxWeather.Text = Languages.FmtResString("uctrlWeatherSettinggrpBoxWeatherText");
            LoadSettings();
        }

        #region private

        /// <summary>
        /// Fills the controls from Setting, the skin folder and custom.ini's language.
        /// </summary>
        private void LoadSettings()
        {
            Setting.GeneralSettings g = objSetting.ObjGeneralSetting;
            chkRunAtStartup.Checked = g.RunAtStartup;
            chkCheckUpdate.Checked = g.CheckUpdate;
            chkStartFromSunday.Checked = g.IsStartFromSunday;
            chkShowThreeMonths.Checked = g.ShowThreeMonths;
            chkHourlyChime.Checked = g.HourlyTimeAnnouncement;
            txtReminderWav.Text = g.ReminderWav;
            numSyncInterval.Value = Math.Max(numSyncInterval.Minimum, Math.Min(numSyncInterval.Maximum, g.SyncGoogleInterval));
            chkDisplayEvent.Checked = g.DisplayEvent;
            chkDisplayTodo.Checked = g.DisplayTodo;
            chkDisplayWeather.Checked = g.DisplayWeather;

            Setting.AppearanceSettings a = objSetting.ObjAppearanceSetting;
            chkDesktop.Checked = a.Desktop;
            chkTopmost.Checked = a.Topmost;
            chkMovable.Checked = a.Movable;
            trackTransparent.Value = Math.Max(trackTransparent.Minimum, Math.Min(trackTransparent.Maximum, a.Transparent));

            numMaxday.Value = Math.Max(numMaxday.Minimum, Math.Min(numMaxday.Maximum, objSetting.ObjAppointment.Maxday));
            chkShowDate.Checked = objSetting.ObjAppointment.ShowDate;
            chkShowCalIcon.Checked = objSetting.ObjAppointment.ShowCalIcon;
            chkShowCatIcon.Checked = objSetting.ObjAppointment.ShowCatIcon;

            numMaxTask.Value = Math.Max(numMaxTask.Minimum, Math.Min(numMaxTask.Maximum, objSetting.ObjTodoTask.MaxTask));
            chkShowTaskDone.Checked = objSetting.ObjTodoTask.ShowTaskDone;
            txtAPIKey.Text = objSetting.ObjTodoTask.APIKey;

            chkCentigrade.Checked = objSetting.ObjWeather.Centigrade;
            numHours.Value = Math.Max(numHours.Minimum, Math.Min(numHours.Maximum, objSetting.ObjWeather.hours));

            // The skins are the skin files in the skin folder.
            cmbSkin.Items.Clear();
            if (Directory.Exists(objSetting.AppSkinPath))
            {
                foreach (string file in Directory.GetFiles(objSetting.AppSkinPath, "*.xml"))
                {
                    cmbSkin.Items.Add(Path.GetFileName(file));
                }
            }
            cmbSkin.SelectedItem = objSetting.AppSkinFilename.Substring(objSetting.AppSkinPath.Length);

            cmbLanguage.Items.Clear();
            cmbLanguage.Items.AddRange(languages);
            cmbLanguage.SelectedItem = new IniFile(objSetting.AppDataPath + "custom.ini").ReadString("Language", "Lang", "English");
            if (cmbLanguage.SelectedIndex < 0)
                cmbLanguage.SelectedIndex = 0;
        }

        /// <summary>
        /// Stores the controls' values, then has the panels apply them: start-up registration
        /// and window mode, the new skin if another was chosen, and a redraw of every panel. The
        /// language is used from the next start.
        /// </summary>
        private void SaveSettings()
        {
            Setting.GeneralSettings g = objSetting.ObjGeneralSetting;
            g.RunAtStartup = chkRunAtStartup.Checked;
            g.CheckUpdate = chkCheckUpdate.Checked;
            g.IsStartFromSunday = chkStartFromSunday.Checked;
            g.ShowThreeMonths = chkShowThreeMonths.Checked;
            g.HourlyTimeAnnouncement = chkHourlyChime.Checked;
            g.ReminderWav = txtReminderWav.Text;
            g.SyncGoogleInterval = (int)numSyncInterval.Value;
            g.DisplayEvent = chkDisplayEvent.Checked;
            g.DisplayTodo = chkDisplayTodo.Checked;
            g.DisplayWeather = chkDisplayWeather.Checked;

            Setting.AppearanceSettings a = objSetting.ObjAppearanceSetting;
            a.Desktop = chkDesktop.Checked;
            a.Topmost = chkTopmost.Checked;
            a.Movable = chkMovable.Checked;
            a.Transparent = trackTransparent.Value;

            objSetting.ObjAppointment.Maxday = (int)numMaxday.Value;
            objSetting.ObjAppointment.ShowDate = chkShowDate.Checked;
            objSetting.ObjAppointment.ShowCalIcon = chkShowCalIcon.Checked;
            objSetting.ObjAppointment.ShowCatIcon = chkShowCatIcon.Checked;

            objSetting.ObjTodoTask.MaxTask = (int)numMaxTask.Value;
            objSetting.ObjTodoTask.ShowTaskDone = chkShowTaskDone.Checked;
            objSetting.ObjTodoTask.APIKey = txtAPIKey.Text;

            objSetting.ObjWeather.Centigrade = chkCentigrade.Checked;
            objSetting.ObjWeather.hours = (int)numHours.Value;

            objSetting.Save();

            RefreshType refresh = RefreshType.Layout | RefreshType.Calendar | RefreshType.Event | RefreshType.Todo | RefreshType.Weather;
            if (cmbSkin.SelectedItem != null && objSetting.AppSkinPath + cmbSkin.SelectedItem != objSetting.AppSkinFilename)
            {
                objSetting.StoreSkin((string)cmbSkin.SelectedItem);
                refresh |= RefreshType.Skin;
            }

            // Languages reads the language from custom.ini once, at start.
            new IniFile(objSetting.AppDataPath + "custom.ini").WriteString("Language", "Lang", (string)cmbLanguage.SelectedItem);

            FormParent.ShouldRefresh(refresh);
        }

        private void btnBrowseWav_Click(object sender, EventArgs e)
        {
            openFileDialogWav.FileName = txtReminderWav.Text;
            if (openFileDialogWav.ShowDialog(this) == DialogResult.OK)
            {
                txtReminderWav.Text = openFileDialogWav.FileName;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            SaveSettings();
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            staticForm = null;
        }

        #endregion
    }
}
