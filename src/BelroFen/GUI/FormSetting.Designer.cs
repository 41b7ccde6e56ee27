namespace BelroFen.GUI
{
    partial class FormSetting
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlSetting = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.tabPageAppearance = new System.Windows.Forms.TabPage();
            this.tabPagePanels = new System.Windows.Forms.TabPage();
            this.chkRunAtStartup = new System.Windows.Forms.CheckBox();
            this.chkCheckUpdate = new System.Windows.Forms.CheckBox();
            this.chkStartFromSunday = new System.Windows.Forms.CheckBox();
            this.chkShowThreeMonths = new System.Windows.Forms.CheckBox();
            this.chkHourlyChime = new System.Windows.Forms.CheckBox();
            this.lblReminderWav = new System.Windows.Forms.Label();
            this.txtReminderWav = new System.Windows.Forms.TextBox();
            this.btnBrowseWav = new System.Windows.Forms.Button();
            this.lblSyncInterval = new System.Windows.Forms.Label();
            this.numSyncInterval = new System.Windows.Forms.NumericUpDown();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.chkDisplayEvent = new System.Windows.Forms.CheckBox();
            this.chkDisplayTodo = new System.Windows.Forms.CheckBox();
            this.chkDisplayWeather = new System.Windows.Forms.CheckBox();
            this.chkDesktop = new System.Windows.Forms.CheckBox();
            this.chkTopmost = new System.Windows.Forms.CheckBox();
            this.chkMovable = new System.Windows.Forms.CheckBox();
            this.lblTransparent = new System.Windows.Forms.Label();
            this.trackTransparent = new System.Windows.Forms.TrackBar();
            this.lblSkin = new System.Windows.Forms.Label();
            this.cmbSkin = new System.Windows.Forms.ComboBox();
            this.grpBoxEvent = new System.Windows.Forms.GroupBox();
            this.lblMaxday = new System.Windows.Forms.Label();
            this.numMaxday = new System.Windows.Forms.NumericUpDown();
            this.chkShowDate = new System.Windows.Forms.CheckBox();
            this.chkShowCalIcon = new System.Windows.Forms.CheckBox();
            this.chkShowCatIcon = new System.Windows.Forms.CheckBox();
            this.grpBoxTodo = new System.Windows.Forms.GroupBox();
            this.lblMaxTask = new System.Windows.Forms.Label();
            this.numMaxTask = new System.Windows.Forms.NumericUpDown();
            this.chkShowTaskDone = new System.Windows.Forms.CheckBox();
            this.lblAPIKey = new System.Windows.Forms.Label();
            this.txtAPIKey = new System.Windows.Forms.TextBox();
            this.grpBoxWeather = new System.Windows.Forms.GroupBox();
            this.chkCentigrade = new System.Windows.Forms.CheckBox();
            this.lblHours = new System.Windows.Forms.Label();
            this.numHours = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.openFileDialogWav = new System.Windows.Forms.OpenFileDialog();
            this.tabControlSetting.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tabPageAppearance.SuspendLayout();
            this.tabPagePanels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSyncInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackTransparent)).BeginInit();
            this.grpBoxEvent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxday)).BeginInit();
            this.grpBoxTodo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxTask)).BeginInit();
            this.grpBoxWeather.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHours)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlSetting
            // 
            this.tabControlSetting.Controls.Add(this.tabPageGeneral);
            this.tabControlSetting.Controls.Add(this.tabPageAppearance);
            this.tabControlSetting.Controls.Add(this.tabPagePanels);
            this.tabControlSetting.Location = new System.Drawing.Point(8, 8);
            this.tabControlSetting.Name = "tabControlSetting";
            this.tabControlSetting.SelectedIndex = 0;
            this.tabControlSetting.Size = new System.Drawing.Size(368, 330);
            this.tabControlSetting.TabIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.chkRunAtStartup);
            this.tabPageGeneral.Controls.Add(this.chkCheckUpdate);
            this.tabPageGeneral.Controls.Add(this.chkStartFromSunday);
            this.tabPageGeneral.Controls.Add(this.chkShowThreeMonths);
            this.tabPageGeneral.Controls.Add(this.chkHourlyChime);
            this.tabPageGeneral.Controls.Add(this.lblReminderWav);
            this.tabPageGeneral.Controls.Add(this.txtReminderWav);
            this.tabPageGeneral.Controls.Add(this.btnBrowseWav);
            this.tabPageGeneral.Controls.Add(this.lblSyncInterval);
            this.tabPageGeneral.Controls.Add(this.numSyncInterval);
            this.tabPageGeneral.Controls.Add(this.lblLanguage);
            this.tabPageGeneral.Controls.Add(this.cmbLanguage);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGeneral.Size = new System.Drawing.Size(360, 304);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // tabPageAppearance
            // 
            this.tabPageAppearance.Controls.Add(this.chkDisplayEvent);
            this.tabPageAppearance.Controls.Add(this.chkDisplayTodo);
            this.tabPageAppearance.Controls.Add(this.chkDisplayWeather);
            this.tabPageAppearance.Controls.Add(this.chkDesktop);
            this.tabPageAppearance.Controls.Add(this.chkTopmost);
            this.tabPageAppearance.Controls.Add(this.chkMovable);
            this.tabPageAppearance.Controls.Add(this.lblTransparent);
            this.tabPageAppearance.Controls.Add(this.trackTransparent);
            this.tabPageAppearance.Controls.Add(this.lblSkin);
            this.tabPageAppearance.Controls.Add(this.cmbSkin);
            this.tabPageAppearance.Location = new System.Drawing.Point(4, 22);
            this.tabPageAppearance.Name = "tabPageAppearance";
            this.tabPageAppearance.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAppearance.Size = new System.Drawing.Size(360, 304);
            this.tabPageAppearance.TabIndex = 1;
            this.tabPageAppearance.Text = "Appearance";
            this.tabPageAppearance.UseVisualStyleBackColor = true;
            // 
            // tabPagePanels
            // 
            this.tabPagePanels.Controls.Add(this.grpBoxEvent);
            this.tabPagePanels.Controls.Add(this.grpBoxTodo);
            this.tabPagePanels.Controls.Add(this.grpBoxWeather);
            this.tabPagePanels.Location = new System.Drawing.Point(4, 22);
            this.tabPagePanels.Name = "tabPagePanels";
            this.tabPagePanels.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePanels.Size = new System.Drawing.Size(360, 304);
            this.tabPagePanels.TabIndex = 2;
            this.tabPagePanels.Text = "Panels";
            this.tabPagePanels.UseVisualStyleBackColor = true;
            // 
            // chkRunAtStartup
            // 
            this.chkRunAtStartup.AutoSize = true;
            this.chkRunAtStartup.Location = new System.Drawing.Point(12, 12);
            this.chkRunAtStartup.Name = "chkRunAtStartup";
            this.chkRunAtStartup.Size = new System.Drawing.Size(260, 17);
            this.chkRunAtStartup.TabIndex = 1;
            this.chkRunAtStartup.Text = "Run at start-up";
            this.chkRunAtStartup.UseVisualStyleBackColor = true;
            // 
            // chkCheckUpdate
            // 
            this.chkCheckUpdate.AutoSize = true;
            this.chkCheckUpdate.Location = new System.Drawing.Point(12, 36);
            this.chkCheckUpdate.Name = "chkCheckUpdate";
            this.chkCheckUpdate.Size = new System.Drawing.Size(260, 17);
            this.chkCheckUpdate.TabIndex = 2;
            this.chkCheckUpdate.Text = "Look for a new version at start-up";
            this.chkCheckUpdate.UseVisualStyleBackColor = true;
            // 
            // chkStartFromSunday
            // 
            this.chkStartFromSunday.AutoSize = true;
            this.chkStartFromSunday.Location = new System.Drawing.Point(12, 60);
            this.chkStartFromSunday.Name = "chkStartFromSunday";
            this.chkStartFromSunday.Size = new System.Drawing.Size(260, 17);
            this.chkStartFromSunday.TabIndex = 3;
            this.chkStartFromSunday.Text = "Weeks start on Sunday";
            this.chkStartFromSunday.UseVisualStyleBackColor = true;
            // 
            // chkShowThreeMonths
            // 
            this.chkShowThreeMonths.AutoSize = true;
            this.chkShowThreeMonths.Location = new System.Drawing.Point(12, 84);
            this.chkShowThreeMonths.Name = "chkShowThreeMonths";
            this.chkShowThreeMonths.Size = new System.Drawing.Size(260, 17);
            this.chkShowThreeMonths.TabIndex = 4;
            this.chkShowThreeMonths.Text = "Show three months";
            this.chkShowThreeMonths.UseVisualStyleBackColor = true;
            // 
            // chkHourlyChime
            // 
            this.chkHourlyChime.AutoSize = true;
            this.chkHourlyChime.Location = new System.Drawing.Point(12, 108);
            this.chkHourlyChime.Name = "chkHourlyChime";
            this.chkHourlyChime.Size = new System.Drawing.Size(260, 17);
            this.chkHourlyChime.TabIndex = 5;
            this.chkHourlyChime.Text = "Chime every hour";
            this.chkHourlyChime.UseVisualStyleBackColor = true;
            // 
            // lblReminderWav
            // 
            this.lblReminderWav.AutoSize = true;
            this.lblReminderWav.Location = new System.Drawing.Point(12, 135);
            this.lblReminderWav.Name = "lblReminderWav";
            this.lblReminderWav.Size = new System.Drawing.Size(120, 13);
            this.lblReminderWav.TabIndex = 6;
            this.lblReminderWav.Text = "Chime sound:";
            // 
            // txtReminderWav
            // 
            this.txtReminderWav.Location = new System.Drawing.Point(110, 132);
            this.txtReminderWav.Name = "txtReminderWav";
            this.txtReminderWav.Size = new System.Drawing.Size(200, 20);
            this.txtReminderWav.TabIndex = 7;
            // 
            // btnBrowseWav
            // 
            this.btnBrowseWav.Location = new System.Drawing.Point(314, 131);
            this.btnBrowseWav.Name = "btnBrowseWav";
            this.btnBrowseWav.Size = new System.Drawing.Size(30, 23);
            this.btnBrowseWav.TabIndex = 8;
            this.btnBrowseWav.Text = "...";
            this.btnBrowseWav.UseVisualStyleBackColor = true;
            this.btnBrowseWav.Click += new System.EventHandler(this.btnBrowseWav_Click);
            // 
            // lblSyncInterval
            // 
            this.lblSyncInterval.AutoSize = true;
            this.lblSyncInterval.Location = new System.Drawing.Point(12, 165);
            this.lblSyncInterval.Name = "lblSyncInterval";
            this.lblSyncInterval.Size = new System.Drawing.Size(120, 13);
            this.lblSyncInterval.TabIndex = 9;
            this.lblSyncInterval.Text = "Sync every (minutes):";
            // 
            // numSyncInterval
            // 
            this.numSyncInterval.Location = new System.Drawing.Point(150, 163);
            this.numSyncInterval.Maximum = new decimal(new int[] {1440, 0, 0, 0});
            this.numSyncInterval.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numSyncInterval.Name = "numSyncInterval";
            this.numSyncInterval.Size = new System.Drawing.Size(60, 20);
            this.numSyncInterval.TabIndex = 10;
            this.numSyncInterval.Value = new decimal(new int[] {1, 0, 0, 0});
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Location = new System.Drawing.Point(12, 195);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(120, 13);
            this.lblLanguage.TabIndex = 11;
            this.lblLanguage.Text = "Language:";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            this.cmbLanguage.Location = new System.Drawing.Point(150, 192);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(120, 21);
            this.cmbLanguage.TabIndex = 12;
            // 
            // chkDisplayEvent
            // 
            this.chkDisplayEvent.AutoSize = true;
            this.chkDisplayEvent.Location = new System.Drawing.Point(12, 12);
            this.chkDisplayEvent.Name = "chkDisplayEvent";
            this.chkDisplayEvent.Size = new System.Drawing.Size(260, 17);
            this.chkDisplayEvent.TabIndex = 13;
            this.chkDisplayEvent.Text = "Show the event panel";
            this.chkDisplayEvent.UseVisualStyleBackColor = true;
            // 
            // chkDisplayTodo
            // 
            this.chkDisplayTodo.AutoSize = true;
            this.chkDisplayTodo.Location = new System.Drawing.Point(12, 36);
            this.chkDisplayTodo.Name = "chkDisplayTodo";
            this.chkDisplayTodo.Size = new System.Drawing.Size(260, 17);
            this.chkDisplayTodo.TabIndex = 14;
            this.chkDisplayTodo.Text = "Show the to-do panel";
            this.chkDisplayTodo.UseVisualStyleBackColor = true;
            // 
            // chkDisplayWeather
            // 
            this.chkDisplayWeather.AutoSize = true;
            this.chkDisplayWeather.Location = new System.Drawing.Point(12, 60);
            this.chkDisplayWeather.Name = "chkDisplayWeather";
            this.chkDisplayWeather.Size = new System.Drawing.Size(260, 17);
            this.chkDisplayWeather.TabIndex = 15;
            this.chkDisplayWeather.Text = "Show the weather panel";
            this.chkDisplayWeather.UseVisualStyleBackColor = true;
            // 
            // chkDesktop
            // 
            this.chkDesktop.AutoSize = true;
            this.chkDesktop.Location = new System.Drawing.Point(12, 84);
            this.chkDesktop.Name = "chkDesktop";
            this.chkDesktop.Size = new System.Drawing.Size(260, 17);
            this.chkDesktop.TabIndex = 16;
            this.chkDesktop.Text = "Keep the panels on the desktop";
            this.chkDesktop.UseVisualStyleBackColor = true;
            // 
            // chkTopmost
            // 
            this.chkTopmost.AutoSize = true;
            this.chkTopmost.Location = new System.Drawing.Point(12, 108);
            this.chkTopmost.Name = "chkTopmost";
            this.chkTopmost.Size = new System.Drawing.Size(260, 17);
            this.chkTopmost.TabIndex = 17;
            this.chkTopmost.Text = "Keep the panels on top";
            this.chkTopmost.UseVisualStyleBackColor = true;
            // 
            // chkMovable
            // 
            this.chkMovable.AutoSize = true;
            this.chkMovable.Location = new System.Drawing.Point(12, 132);
            this.chkMovable.Name = "chkMovable";
            this.chkMovable.Size = new System.Drawing.Size(260, 17);
            this.chkMovable.TabIndex = 18;
            this.chkMovable.Text = "Panels can be moved";
            this.chkMovable.UseVisualStyleBackColor = true;
            // 
            // lblTransparent
            // 
            this.lblTransparent.AutoSize = true;
            this.lblTransparent.Location = new System.Drawing.Point(12, 165);
            this.lblTransparent.Name = "lblTransparent";
            this.lblTransparent.Size = new System.Drawing.Size(120, 13);
            this.lblTransparent.TabIndex = 19;
            this.lblTransparent.Text = "Opacity:";
            // 
            // trackTransparent
            // 
            this.trackTransparent.Location = new System.Drawing.Point(110, 158);
            this.trackTransparent.Maximum = 10;
            this.trackTransparent.Name = "trackTransparent";
            this.trackTransparent.Size = new System.Drawing.Size(200, 45);
            this.trackTransparent.TabIndex = 20;
            // 
            // lblSkin
            // 
            this.lblSkin.AutoSize = true;
            this.lblSkin.Location = new System.Drawing.Point(12, 210);
            this.lblSkin.Name = "lblSkin";
            this.lblSkin.Size = new System.Drawing.Size(120, 13);
            this.lblSkin.TabIndex = 21;
            this.lblSkin.Text = "Skin:";
            // 
            // cmbSkin
            // 
            this.cmbSkin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSkin.FormattingEnabled = true;
            this.cmbSkin.Location = new System.Drawing.Point(110, 207);
            this.cmbSkin.Name = "cmbSkin";
            this.cmbSkin.Size = new System.Drawing.Size(200, 21);
            this.cmbSkin.TabIndex = 22;
            // 
            // grpBoxEvent
            // 
            this.grpBoxEvent.Controls.Add(this.lblMaxday);
            this.grpBoxEvent.Controls.Add(this.numMaxday);
            this.grpBoxEvent.Controls.Add(this.chkShowDate);
            this.grpBoxEvent.Controls.Add(this.chkShowCalIcon);
            this.grpBoxEvent.Controls.Add(this.chkShowCatIcon);
            this.grpBoxEvent.Location = new System.Drawing.Point(6, 6);
            this.grpBoxEvent.Name = "grpBoxEvent";
            this.grpBoxEvent.Size = new System.Drawing.Size(346, 96);
            this.grpBoxEvent.TabIndex = 0;
            this.grpBoxEvent.TabStop = false;
            this.grpBoxEvent.Text = "Event panel";
            // 
            // lblMaxday
            // 
            this.lblMaxday.AutoSize = true;
            this.lblMaxday.Location = new System.Drawing.Point(8, 20);
            this.lblMaxday.Name = "lblMaxday";
            this.lblMaxday.Size = new System.Drawing.Size(120, 13);
            this.lblMaxday.TabIndex = 23;
            this.lblMaxday.Text = "Days listed:";
            // 
            // numMaxday
            // 
            this.numMaxday.Location = new System.Drawing.Point(110, 18);
            this.numMaxday.Maximum = new decimal(new int[] {365, 0, 0, 0});
            this.numMaxday.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numMaxday.Name = "numMaxday";
            this.numMaxday.Size = new System.Drawing.Size(60, 20);
            this.numMaxday.TabIndex = 24;
            this.numMaxday.Value = new decimal(new int[] {1, 0, 0, 0});
            // 
            // chkShowDate
            // 
            this.chkShowDate.AutoSize = true;
            this.chkShowDate.Location = new System.Drawing.Point(8, 44);
            this.chkShowDate.Name = "chkShowDate";
            this.chkShowDate.Size = new System.Drawing.Size(150, 17);
            this.chkShowDate.TabIndex = 25;
            this.chkShowDate.Text = "Show the date";
            this.chkShowDate.UseVisualStyleBackColor = true;
            // 
            // chkShowCalIcon
            // 
            this.chkShowCalIcon.AutoSize = true;
            this.chkShowCalIcon.Location = new System.Drawing.Point(170, 44);
            this.chkShowCalIcon.Name = "chkShowCalIcon";
            this.chkShowCalIcon.Size = new System.Drawing.Size(170, 17);
            this.chkShowCalIcon.TabIndex = 26;
            this.chkShowCalIcon.Text = "Show the calendar icon";
            this.chkShowCalIcon.UseVisualStyleBackColor = true;
            // 
            // chkShowCatIcon
            // 
            this.chkShowCatIcon.AutoSize = true;
            this.chkShowCatIcon.Location = new System.Drawing.Point(8, 68);
            this.chkShowCatIcon.Name = "chkShowCatIcon";
            this.chkShowCatIcon.Size = new System.Drawing.Size(200, 17);
            this.chkShowCatIcon.TabIndex = 27;
            this.chkShowCatIcon.Text = "Show the category picture";
            this.chkShowCatIcon.UseVisualStyleBackColor = true;
            // 
            // grpBoxTodo
            // 
            this.grpBoxTodo.Controls.Add(this.lblMaxTask);
            this.grpBoxTodo.Controls.Add(this.numMaxTask);
            this.grpBoxTodo.Controls.Add(this.chkShowTaskDone);
            this.grpBoxTodo.Controls.Add(this.lblAPIKey);
            this.grpBoxTodo.Controls.Add(this.txtAPIKey);
            this.grpBoxTodo.Location = new System.Drawing.Point(6, 106);
            this.grpBoxTodo.Name = "grpBoxTodo";
            this.grpBoxTodo.Size = new System.Drawing.Size(346, 96);
            this.grpBoxTodo.TabIndex = 1;
            this.grpBoxTodo.TabStop = false;
            this.grpBoxTodo.Text = "To-do panel";
            // 
            // lblMaxTask
            // 
            this.lblMaxTask.AutoSize = true;
            this.lblMaxTask.Location = new System.Drawing.Point(8, 20);
            this.lblMaxTask.Name = "lblMaxTask";
            this.lblMaxTask.Size = new System.Drawing.Size(120, 13);
            this.lblMaxTask.TabIndex = 28;
            this.lblMaxTask.Text = "To-dos listed:";
            // 
            // numMaxTask
            // 
            this.numMaxTask.Location = new System.Drawing.Point(110, 18);
            this.numMaxTask.Maximum = new decimal(new int[] {1000, 0, 0, 0});
            this.numMaxTask.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numMaxTask.Name = "numMaxTask";
            this.numMaxTask.Size = new System.Drawing.Size(60, 20);
            this.numMaxTask.TabIndex = 29;
            this.numMaxTask.Value = new decimal(new int[] {1, 0, 0, 0});
            // 
            // chkShowTaskDone
            // 
            this.chkShowTaskDone.AutoSize = true;
            this.chkShowTaskDone.Location = new System.Drawing.Point(8, 44);
            this.chkShowTaskDone.Name = "chkShowTaskDone";
            this.chkShowTaskDone.Size = new System.Drawing.Size(200, 17);
            this.chkShowTaskDone.TabIndex = 30;
            this.chkShowTaskDone.Text = "Show completed to-dos";
            this.chkShowTaskDone.UseVisualStyleBackColor = true;
            // 
            // lblAPIKey
            // 
            this.lblAPIKey.AutoSize = true;
            this.lblAPIKey.Location = new System.Drawing.Point(8, 71);
            this.lblAPIKey.Name = "lblAPIKey";
            this.lblAPIKey.Size = new System.Drawing.Size(120, 13);
            this.lblAPIKey.TabIndex = 31;
            this.lblAPIKey.Text = "Google API key:";
            // 
            // txtAPIKey
            // 
            this.txtAPIKey.Location = new System.Drawing.Point(110, 68);
            this.txtAPIKey.Name = "txtAPIKey";
            this.txtAPIKey.Size = new System.Drawing.Size(226, 20);
            this.txtAPIKey.TabIndex = 32;
            // 
            // grpBoxWeather
            // 
            this.grpBoxWeather.Controls.Add(this.chkCentigrade);
            this.grpBoxWeather.Controls.Add(this.lblHours);
            this.grpBoxWeather.Controls.Add(this.numHours);
            this.grpBoxWeather.Location = new System.Drawing.Point(6, 206);
            this.grpBoxWeather.Name = "grpBoxWeather";
            this.grpBoxWeather.Size = new System.Drawing.Size(346, 72);
            this.grpBoxWeather.TabIndex = 2;
            this.grpBoxWeather.TabStop = false;
            this.grpBoxWeather.Text = "Weather";
            // 
            // chkCentigrade
            // 
            this.chkCentigrade.AutoSize = true;
            this.chkCentigrade.Location = new System.Drawing.Point(8, 20);
            this.chkCentigrade.Name = "chkCentigrade";
            this.chkCentigrade.Size = new System.Drawing.Size(200, 17);
            this.chkCentigrade.TabIndex = 33;
            this.chkCentigrade.Text = "Temperatures in Celsius";
            this.chkCentigrade.UseVisualStyleBackColor = true;
            // 
            // lblHours
            // 
            this.lblHours.AutoSize = true;
            this.lblHours.Location = new System.Drawing.Point(8, 46);
            this.lblHours.Name = "lblHours";
            this.lblHours.Size = new System.Drawing.Size(120, 13);
            this.lblHours.TabIndex = 34;
            this.lblHours.Text = "Update every (hours):";
            // 
            // numHours
            // 
            this.numHours.Location = new System.Drawing.Point(150, 44);
            this.numHours.Maximum = new decimal(new int[] {24, 0, 0, 0});
            this.numHours.Minimum = new decimal(new int[] {1, 0, 0, 0});
            this.numHours.Name = "numHours";
            this.numHours.Size = new System.Drawing.Size(60, 20);
            this.numHours.TabIndex = 35;
            this.numHours.Value = new decimal(new int[] {1, 0, 0, 0});
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(220, 346);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 36;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(301, 346);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 37;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // openFileDialogWav
            // 
            this.openFileDialogWav.Filter = "Sound files(*.wav)|*.wav";
            // 
            // FormSetting
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 378);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.Controls.Add(this.tabControlSetting);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "FormSetting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSetting_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxTask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackTransparent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSyncInterval)).EndInit();
            this.grpBoxWeather.ResumeLayout(false);
            this.grpBoxWeather.PerformLayout();
            this.grpBoxTodo.ResumeLayout(false);
            this.grpBoxTodo.PerformLayout();
            this.grpBoxEvent.ResumeLayout(false);
            this.grpBoxEvent.PerformLayout();
            this.tabPagePanels.ResumeLayout(false);
            this.tabPagePanels.PerformLayout();
            this.tabPageAppearance.ResumeLayout(false);
            this.tabPageAppearance.PerformLayout();
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.tabControlSetting.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControlSetting;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageAppearance;
        private System.Windows.Forms.TabPage tabPagePanels;
        internal System.Windows.Forms.CheckBox chkRunAtStartup;
        internal System.Windows.Forms.CheckBox chkCheckUpdate;
        internal System.Windows.Forms.CheckBox chkStartFromSunday;
        internal System.Windows.Forms.CheckBox chkShowThreeMonths;
        internal System.Windows.Forms.CheckBox chkHourlyChime;
        private System.Windows.Forms.Label lblReminderWav;
        internal System.Windows.Forms.TextBox txtReminderWav;
        internal System.Windows.Forms.Button btnBrowseWav;
        private System.Windows.Forms.Label lblSyncInterval;
        internal System.Windows.Forms.NumericUpDown numSyncInterval;
        private System.Windows.Forms.Label lblLanguage;
        internal System.Windows.Forms.ComboBox cmbLanguage;
        internal System.Windows.Forms.CheckBox chkDisplayEvent;
        internal System.Windows.Forms.CheckBox chkDisplayTodo;
        internal System.Windows.Forms.CheckBox chkDisplayWeather;
        internal System.Windows.Forms.CheckBox chkDesktop;
        internal System.Windows.Forms.CheckBox chkTopmost;
        internal System.Windows.Forms.CheckBox chkMovable;
        private System.Windows.Forms.Label lblTransparent;
        internal System.Windows.Forms.TrackBar trackTransparent;
        private System.Windows.Forms.Label lblSkin;
        internal System.Windows.Forms.ComboBox cmbSkin;
        private System.Windows.Forms.GroupBox grpBoxEvent;
        private System.Windows.Forms.Label lblMaxday;
        internal System.Windows.Forms.NumericUpDown numMaxday;
        internal System.Windows.Forms.CheckBox chkShowDate;
        internal System.Windows.Forms.CheckBox chkShowCalIcon;
        internal System.Windows.Forms.CheckBox chkShowCatIcon;
        private System.Windows.Forms.GroupBox grpBoxTodo;
        private System.Windows.Forms.Label lblMaxTask;
        internal System.Windows.Forms.NumericUpDown numMaxTask;
        internal System.Windows.Forms.CheckBox chkShowTaskDone;
        private System.Windows.Forms.Label lblAPIKey;
        internal System.Windows.Forms.TextBox txtAPIKey;
        private System.Windows.Forms.GroupBox grpBoxWeather;
        internal System.Windows.Forms.CheckBox chkCentigrade;
        private System.Windows.Forms.Label lblHours;
        internal System.Windows.Forms.NumericUpDown numHours;
        internal System.Windows.Forms.Button btnOK;
        internal System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.OpenFileDialog openFileDialogWav;
    }
}
