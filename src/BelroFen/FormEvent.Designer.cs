namespace BelroFen
{
    partial class FormEvent
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEvent));
            this.rightContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newEventToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSkinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lockAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.syncWithGoogleCalendarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.manageCalendarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCalendarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calendarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.timerAlarm = new System.Windows.Forms.Timer(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timerFirstRun = new System.Windows.Forms.Timer(this.components);
            this.rightContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rightContextMenuStrip1
            // 
            this.rightContextMenuStrip1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rightContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newEventToolStripMenuItem,
            this.openToolStripMenuItem,
            this.forwardToolStripMenuItem,
            this.copyToToolStripMenuItem,
            this.toolStripSeparator1,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator2,
            this.lockAllToolStripMenuItem,
            this.settingToolStripMenuItem,
            this.editSkinToolStripMenuItem,
            this.toolStripSeparator7,
            this.closeToolStripMenuItem});
            this.rightContextMenuStrip1.Name = "rightContextMenuStrip1";
            this.rightContextMenuStrip1.Size = new System.Drawing.Size(139, 198);
            // 
            // newEventToolStripMenuItem
            // 
            this.newEventToolStripMenuItem.Name = "newEventToolStripMenuItem";
            this.newEventToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.newEventToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formCalendarNeToolStripMenuItemText");
            this.newEventToolStripMenuItem.Click += new System.EventHandler(this.newEventToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.openToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventOpenToolStripMenuItemText");
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // forwardToolStripMenuItem
            // 
            this.forwardToolStripMenuItem.Name = "forwardToolStripMenuItem";
            this.forwardToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.forwardToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventforwardToolStripMenuItemText");
            this.forwardToolStripMenuItem.Click += new System.EventHandler(this.forwardToolStripMenuItem_Click);
            // 
            // copyToToolStripMenuItem
            // 
            this.copyToToolStripMenuItem.Name = "copyToToolStripMenuItem";
            this.copyToToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.copyToToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventCopyToToolStripMenuItemText");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(135, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.deleteToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventDeleteToolStripMenuItemText");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(135, 6);
            // 
            // settingToolStripMenuItem
            // 
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            this.settingToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.settingToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventSettingToolStripMenuItemText");
            this.settingToolStripMenuItem.Click += new System.EventHandler(this.settingToolStripMenuItem_Click);
            // 
            // editSkinToolStripMenuItem
            // 
            this.editSkinToolStripMenuItem.Name = "editSkinToolStripMenuItem";
            this.editSkinToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.editSkinToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventEditSkinToolStripMenuItemText");
            this.editSkinToolStripMenuItem.Click += new System.EventHandler(this.editSkinToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(135, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.closeToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventCloseToolStripMenuItemText");
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // lockAllToolStripMenuItem
            // 
            this.lockAllToolStripMenuItem.Name = "lockAllToolStripMenuItem";
            this.lockAllToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.lockAllToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventLockAllToolStripMenuItemText");
            this.lockAllToolStripMenuItem.Click += new System.EventHandler(this.lockAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(199, 6);
            // 
            // syncWithGoogleCalendarToolStripMenuItem
            // 
            this.syncWithGoogleCalendarToolStripMenuItem.Name = "syncWithGoogleCalendarToolStripMenuItem";
            this.syncWithGoogleCalendarToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.syncWithGoogleCalendarToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventSyncWithGoogleCalendarToolStripMenuItemText");
            this.syncWithGoogleCalendarToolStripMenuItem.Click += new System.EventHandler(this.syncWithGoogleCalendarToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(199, 6);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.refreshToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventRefreshToolStripMenuItemText");
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(199, 6);
            // 
            // manageCalendarsToolStripMenuItem
            // 
            this.manageCalendarsToolStripMenuItem.Name = "manageCalendarsToolStripMenuItem";
            this.manageCalendarsToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.manageCalendarsToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventManageCalendarsToolStripMenuItemText");
            this.manageCalendarsToolStripMenuItem.Click += new System.EventHandler(this.manageCalendarsToolStripMenuItem_Click);
            // 
            // addCalendarToolStripMenuItem
            // 
            this.addCalendarToolStripMenuItem.Name = "addCalendarToolStripMenuItem";
            this.addCalendarToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.addCalendarToolStripMenuItem.Text = BelroFen.Kernel.Languages.FmtResString("formEventAddCalendarToolStripMenuItemText");
            this.addCalendarToolStripMenuItem.Click += new System.EventHandler(this.addCalendarToolStripMenuItem_Click);
            // 
            // calendarToolStripMenuItem
            // 
            this.calendarToolStripMenuItem.Name = "calendarToolStripMenuItem";
            this.calendarToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(199, 6);
            // 
            // timerAlarm
            // 
            this.timerAlarm.Interval = 60000;
            this.timerAlarm.Tick += new System.EventHandler(this.timerAlarm_Tick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "add.png");
            // 
            // timerFirstRun
            // 
            this.timerFirstRun.Interval = 60000;
            this.timerFirstRun.Tick += new System.EventHandler(this.timerFirstRun_Tick);
            // 
            // FormEvent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEvent";
            this.ShowInTaskbar = false;
            this.SizeChanged += new System.EventHandler(this.FormEvent_SizeChanged);
            this.rightContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip rightContextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem newEventToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem lockAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem syncWithGoogleCalendarToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem manageCalendarsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addCalendarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem calendarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem forwardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem editSkinToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.Timer timerAlarm;
        private System.Windows.Forms.Timer timerFirstRun;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
