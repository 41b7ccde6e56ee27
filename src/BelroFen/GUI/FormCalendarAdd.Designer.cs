namespace BelroFen.GUI
{
    partial class FormCalendarAdd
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

        private void InitializeComponent()
        {
            this.lblWaiting = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pageWebCal = new PageWebCal();
            this.pageiPhoneCalendarAccount = new PageiPhoneCalendarAccount();
            this.pageiPhoneCalendar = new PageiPhoneCalendarList();
            this.pageCalDavOther = new PageCalDavOther();
            this.pageGooglePersonalCalendarList = new PageGooglePersonalCalendarList();
            this.objPageAddCalendar = new PageAddCalendar();
            this.objPageLocalCalendar = new PageLocalCalendar();
            this.pageGooglePublicCalendarList = new PageGooglePublicCalendarList();
            this.pageGooglePersonalAccount = new PageGooglePersonalAccount();
            this.pageGoogleCalendar = new PageGoogleCalendar();
            this.pageOtherCalendar = new PageOtherCalendar();
            this.SuspendLayout();
            // 
            // lblWaiting
            // 
            this.lblWaiting.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblWaiting.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblWaiting.Location = new System.Drawing.Point(132, 93);
            this.lblWaiting.Name = "lblWaiting";
            this.lblWaiting.Size = new System.Drawing.Size(296, 57);
            this.lblWaiting.TabIndex = 11;
            this.lblWaiting.Text = "Please wait a few minutes while syncing the calendars...";
            this.lblWaiting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblWaiting.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(296, 361);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pageWebCal
            // 
            this.pageWebCal.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pageWebCal.Location = new System.Drawing.Point(0, 0);
            this.pageWebCal.Name = "pageWebCal";
            this.pageWebCal.Size = new System.Drawing.Size(572, 399);
            this.pageWebCal.TabIndex = 15;
            this.pageWebCal.Load += new System.EventHandler(this.pageWebCal_Load);
            // 
            // pageiPhoneCalendarAccount
            // 
            this.pageiPhoneCalendarAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageiPhoneCalendarAccount.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pageiPhoneCalendarAccount.Location = new System.Drawing.Point(0, 0);
            this.pageiPhoneCalendarAccount.Name = "pageiPhoneCalendarAccount";
            this.pageiPhoneCalendarAccount.Size = new System.Drawing.Size(574, 397);
            this.pageiPhoneCalendarAccount.TabIndex = 14;
            // 
            // pageiPhoneCalendar
            // 
            this.pageiPhoneCalendar.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pageiPhoneCalendar.Location = new System.Drawing.Point(0, 0);
            this.pageiPhoneCalendar.Name = "pageiPhoneCalendar";
            this.pageiPhoneCalendar.Size = new System.Drawing.Size(574, 397);
            this.pageiPhoneCalendar.TabIndex = 16;
            // 
            // pageCalDavOther
            // 
            this.pageCalDavOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageCalDavOther.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pageCalDavOther.Location = new System.Drawing.Point(0, 0);
            this.pageCalDavOther.Name = "pageCalDavOther";
            this.pageCalDavOther.Size = new System.Drawing.Size(574, 397);
            this.pageCalDavOther.TabIndex = 12;
            // 
            // pageGooglePersonalCalendarList
            // 
            this.pageGooglePersonalCalendarList.Calendars = null;
            this.pageGooglePersonalCalendarList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageGooglePersonalCalendarList.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pageGooglePersonalCalendarList.Location = new System.Drawing.Point(0, 0);
            this.pageGooglePersonalCalendarList.Name = "pageGooglePersonalCalendarList";
            this.pageGooglePersonalCalendarList.Size = new System.Drawing.Size(574, 397);
            this.pageGooglePersonalCalendarList.TabIndex = 2;
            this.pageGooglePersonalCalendarList.TaskLists = null;
            // 
            // objPageAddCalendar
            // 
            this.objPageAddCalendar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objPageAddCalendar.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.objPageAddCalendar.Location = new System.Drawing.Point(0, 0);
            this.objPageAddCalendar.Name = "objPageAddCalendar";
            this.objPageAddCalendar.Size = new System.Drawing.Size(574, 397);
            this.objPageAddCalendar.TabIndex = 2;
            // 
            // objPageLocalCalendar
            // 
            this.objPageLocalCalendar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objPageLocalCalendar.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.objPageLocalCalendar.Location = new System.Drawing.Point(0, 0);
            this.objPageLocalCalendar.Name = "objPageLocalCalendar";
            this.objPageLocalCalendar.Size = new System.Drawing.Size(574, 397);
            this.objPageLocalCalendar.TabIndex = 1;
            // 
            // pageGooglePublicCalendarList
            // 
            this.pageGooglePublicCalendarList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageGooglePublicCalendarList.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pageGooglePublicCalendarList.Location = new System.Drawing.Point(0, 0);
            this.pageGooglePublicCalendarList.Name = "pageGooglePublicCalendarList";
            this.pageGooglePublicCalendarList.Size = new System.Drawing.Size(574, 397);
            this.pageGooglePublicCalendarList.TabIndex = 0;
            // 
            // pageGooglePersonalAccount
            // 
            this.pageGooglePersonalAccount.ApiKey = null;
            this.pageGooglePersonalAccount.Calendars = null;
            this.pageGooglePersonalAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageGooglePersonalAccount.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pageGooglePersonalAccount.Location = new System.Drawing.Point(0, 0);
            this.pageGooglePersonalAccount.Name = "pageGooglePersonalAccount";
            this.pageGooglePersonalAccount.Size = new System.Drawing.Size(574, 397);
            this.pageGooglePersonalAccount.TabIndex = 0;
            this.pageGooglePersonalAccount.TaskLists = null;
            // 
            // pageGoogleCalendar
            // 
            this.pageGoogleCalendar.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pageGoogleCalendar.Location = new System.Drawing.Point(0, 0);
            this.pageGoogleCalendar.Name = "pageGoogleCalendar";
            this.pageGoogleCalendar.Size = new System.Drawing.Size(574, 397);
            this.pageGoogleCalendar.TabIndex = 17;
            // 
            // pageOtherCalendar
            // 
            this.pageOtherCalendar.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.pageOtherCalendar.Location = new System.Drawing.Point(0, 0);
            this.pageOtherCalendar.Name = "pageOtherCalendar";
            this.pageOtherCalendar.Size = new System.Drawing.Size(574, 397);
            this.pageOtherCalendar.TabIndex = 18;
            // 
            // FormCalendarAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(574, 397);
            this.Controls.Add(this.lblWaiting);
            this.Controls.Add(this.pageWebCal);
            this.Controls.Add(this.pageiPhoneCalendarAccount);
            this.Controls.Add(this.pageiPhoneCalendar);
            this.Controls.Add(this.pageCalDavOther);
            this.Controls.Add(this.pageGooglePersonalCalendarList);
            this.Controls.Add(this.objPageAddCalendar);
            this.Controls.Add(this.objPageLocalCalendar);
            this.Controls.Add(this.pageGooglePublicCalendarList);
            this.Controls.Add(this.pageGooglePersonalAccount);
            this.Controls.Add(this.pageOtherCalendar);
            this.Controls.Add(this.pageGoogleCalendar);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCalendarAdd";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Calendar";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCalendarAdd_FormClosing);
            this.Load += new System.EventHandler(this.FormCalendarAdd_Load);
            this.ResumeLayout(false);
        }

        private PageGooglePublicCalendarList pageGooglePublicCalendarList;
        private PageLocalCalendar objPageLocalCalendar;
        private PageAddCalendar objPageAddCalendar;
        private PageGooglePersonalAccount pageGooglePersonalAccount;
        private PageGooglePersonalCalendarList pageGooglePersonalCalendarList;
        private PageCalDavOther pageCalDavOther;
        private PageiPhoneCalendarList pageiPhoneCalendar;
        private PageiPhoneCalendarAccount pageiPhoneCalendarAccount;
        private System.Windows.Forms.Label lblWaiting;
        private System.Windows.Forms.Button btnCancel;
        private PageWebCal pageWebCal;
        private PageGoogleCalendar pageGoogleCalendar;
        private PageOtherCalendar pageOtherCalendar;
    }
}
