/*
 * A wizard page that collects a calendar name, location URL, account and password, and builds a
 * CalendarInfo whose data is downloaded from a CalDAV server. Setting CalManager fills the account
 * list from the manager's CalDAV accounts, and picking an account copies its stored password into
 * the password box. isNullText reports whether any of the four fields is blank. GetCalDAVCalendar
 * copies the account and password into the caller's AccountInfo, fetches the ICS data and turns
 * server or parse errors into exceptions.
 */
using System;
using System.Collections.Generic;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    public class PageCalDavOther : PageWizard
    {
        /// <summary>
        /// Write-only. Each assignment clears and refills the account list. It must be set before
        /// an account is picked, because the selection handler reads calManager.
        /// </summary>
        public CalendarManager CalManager
        {
            set
            {
                calManager = value;
                setAccount();
            }
        }

        private CalendarManager calManager;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label labelLocation;
        private TextBox textBoxLocation;
        private Label labelContent;
        private Label labelUserName;
        private Label labelPassword;
        private Label labelCont;
        private TextBox textBoxPassword;
        private Label labelName;
        private TextBox textBoxName;
        private ComboBox comboBoxAccount;

        /// <summary>
        /// InitUIString runs after InitializeComponent so the localized texts replace the
        /// designer's default texts.
        /// </summary>
        public PageCalDavOther()
        {
            InitializeComponent();
            InitUIString();
        }

        private void InitUIString()
        {
            lblContext.Text   = Languages.FmtResString("PageCalDavOtherlblContext");
            lblTitle.Text     = Languages.FmtResString("PageCalDavOtherlblTitle");
            btnNext.Text      = Languages.FmtResString("PageCalDavOtherbtnNext");

            labelLocation.Text = Languages.FmtResString("PageCalDavOtherlabelLocation");
            labelContent.Text  = Languages.FmtResString("PageCalDavOtherlabelContent");
            labelUserName.Text = Languages.FmtResString("PageCalDavOtherlabelUserName");
            labelPassword.Text = Languages.FmtResString("PageCalDavOtherlabelPassword");
            labelCont.Text     = Languages.FmtResString("PageCalDavOtherlabelCont");
            labelName.Text     = Languages.FmtResString("PageCalDavOtherlabelName");
        }

        /// <summary>
        /// Returns true when the name, location, password or account text is empty or only
        /// whitespace; a location of "   " trims to "" and gives true.
        /// </summary>
        public bool isNullText()
        {
            if (textBoxLocation.Text.Trim() == "" ||
                textBoxName.Text.Trim() == "" ||
                textBoxPassword.Text.Trim() == "" ||
                comboBoxAccount.Text.Trim() == "")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds only the keys of calManager.CalDavAccount to the combo box; the password stays in
        /// the dictionary and is read on selection.
        /// </summary>
        private void setAccount()
        {
            comboBoxAccount.Items.Clear();
            foreach (KeyValuePair<string, AccountInfo> kt in calManager.CalDavAccount)
            {
                comboBoxAccount.Items.Add(kt.Key);
            }
        }

        /// <summary>
        /// info is passed by ref, and its AccountID and Password are overwritten with the form
        /// values even when the download then fails. The new calendar is always writable and
        /// active.
        /// </summary>
        public CalendarInfo GetCalDAVCalendar(ref AccountInfo info)
        {
            CalendarInfo calendar = new CalendarInfo();

            calendar.Account    = comboBoxAccount.Text;
            calendar.Name       = textBoxName.Text;
            calendar.IsReadOnly = false;
            calendar.IsActive   = true;
            calendar.Url        = textBoxLocation.Text;

            info.AccountID = comboBoxAccount.Text;
            info.Password  = textBoxPassword.Text;

            try
            {
                // The account text is used as the user ID, and the ICS text the server returns is
                // handed to DavCalendar for parsing.
                CalDavServer calDav = new CalDavServer(info.AccountID, info.Password, calendar.Url);
                calendar.CalObject  = new DavCalendar(calendar, calDav.GetCalendarICS());

                // A reply that yields no iCal object counts as a failure instead of an empty
                // calendar.
                if (!calendar.CalObject.HasiCalObject)
                {
                    throw new Exception("Can not analyze the calendar data.");
                }

                return calendar;
            }
            catch (Exception x)
            {
                // An error whose message contains "(401)", the HTTP Unauthorized status, is
                // replaced by a short "Unauthorized." message; any other exception, including the
                // parse failure above, is rethrown.
                if (x.Message.Contains("(401)"))
                {
                    throw new Exception("Unauthorized.");
                }
                else
                {
                    throw x;
                }
            }

        }

        private void comboBoxAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            string key = comboBoxAccount.SelectedItem.ToString();
            // Copies the stored password only when the selected key is still in the manager's
            // accounts.
            if (calManager.CalDavAccount.ContainsKey(key))
            {
                textBoxPassword.Text = calManager.CalDavAccount[key].Password;
            }
        }

        private void btnNext_Click_1(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The outer one-cell table centres an inner 3-column, 9-row table: labels sit in column 0,
        /// inputs in column 1, and the location box and the two hint labels span two columns.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            labelLocation     = new Label();
            labelContent      = new Label();
            labelUserName     = new Label();
            textBoxPassword   = new TextBox();
            labelPassword     = new Label();
            labelCont         = new Label();
            labelName         = new Label();
            textBoxName       = new TextBox();
            comboBoxAccount   = new ComboBox();
            textBoxLocation   = new TextBox();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();

            // lblContext
            lblContext.Size = new Size(108, 13);
            lblContext.Text = "Locate your calendar";

            // lblTitle
            lblTitle.Size = new Size(146, 14);
            lblTitle.Text = "Add a CalDAV calendar";

            // btnNext
            btnNext.Text = "&Finish";
            btnNext.Click += new EventHandler(btnNext_Click_1);

            // tableLayoutPanel1
            tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Location = new Point(3, 66);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(574, 307);
            tableLayoutPanel1.TabIndex = 15;

            // tableLayoutPanel2
            tableLayoutPanel2.Anchor = AnchorStyles.None;
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 222F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            tableLayoutPanel2.Controls.Add(labelLocation, 0, 1);
            tableLayoutPanel2.Controls.Add(labelContent, 1, 2);
            tableLayoutPanel2.Controls.Add(labelUserName, 0, 4);
            tableLayoutPanel2.Controls.Add(textBoxPassword, 1, 5);
            tableLayoutPanel2.Controls.Add(labelPassword, 0, 5);
            tableLayoutPanel2.Controls.Add(labelCont, 1, 6);
            tableLayoutPanel2.Controls.Add(labelName, 0, 0);
            tableLayoutPanel2.Controls.Add(textBoxName, 1, 0);
            tableLayoutPanel2.Controls.Add(comboBoxAccount, 1, 4);
            tableLayoutPanel2.Controls.Add(textBoxLocation, 1, 1);
            tableLayoutPanel2.Location = new Point(67, 9);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 9;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Size = new Size(440, 288);
            tableLayoutPanel2.TabIndex = 0;

            // labelLocation
            labelLocation.Anchor = AnchorStyles.Left;
            labelLocation.AutoSize = true;
            labelLocation.Location = new Point(3, 32);
            labelLocation.Name = "labelLocation";
            labelLocation.Size = new Size(47, 13);
            labelLocation.TabIndex = 3;
            labelLocation.Text = "Location";

            // labelContent
            labelContent.Anchor = AnchorStyles.Left;
            labelContent.AutoSize = true;
            tableLayoutPanel2.SetColumnSpan(labelContent, 2);
            labelContent.Location = new Point(89, 58);
            labelContent.Name = "labelContent";
            labelContent.Size = new Size(156, 13);
            labelContent.TabIndex = 5;
            labelContent.Text = "Enter the link of your calendar.";

            // labelUserName
            labelUserName.Anchor = AnchorStyles.Left;
            labelUserName.AutoSize = true;
            labelUserName.Location = new Point(3, 104);
            labelUserName.Name = "labelUserName";
            labelUserName.Size = new Size(46, 13);
            labelUserName.TabIndex = 6;
            labelUserName.Text = "Account";

            // textBoxPassword
            textBoxPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxPassword.Location = new Point(89, 127);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.PasswordChar = '*';
            textBoxPassword.Size = new Size(216, 21);
            textBoxPassword.TabIndex = 9;

            // labelPassword
            labelPassword.Anchor = AnchorStyles.Left;
            labelPassword.AutoSize = true;
            labelPassword.Location = new Point(3, 130);
            labelPassword.Name = "labelPassword";
            labelPassword.Size = new Size(53, 13);
            labelPassword.TabIndex = 8;
            labelPassword.Text = "Password";

            // labelCont
            labelCont.Anchor = AnchorStyles.Left;
            labelCont.AutoSize = true;
            tableLayoutPanel2.SetColumnSpan(labelCont, 2);
            labelCont.Location = new Point(89, 156);
            labelCont.Name = "labelCont";
            labelCont.Size = new Size(160, 13);
            labelCont.TabIndex = 10;
            labelCont.Text = "Enter your account information.";

            // labelName
            labelName.Anchor = AnchorStyles.Left;
            labelName.AutoSize = true;
            labelName.Location = new Point(3, 6);
            labelName.Name = "labelName";
            labelName.Size = new Size(80, 13);
            labelName.TabIndex = 1;
            labelName.Text = "Calendar Name";

            // textBoxName
            textBoxName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxName.Location = new Point(89, 3);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(216, 21);
            textBoxName.TabIndex = 2;

            // comboBoxAccount
            comboBoxAccount.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            comboBoxAccount.FormattingEnabled = true;
            comboBoxAccount.Location = new Point(89, 101);
            comboBoxAccount.Name = "comboBoxAccount";
            comboBoxAccount.Size = new Size(216, 21);
            comboBoxAccount.TabIndex = 7;
            comboBoxAccount.SelectedIndexChanged += new EventHandler(comboBoxAccount_SelectedIndexChanged);

            // textBoxLocation
            textBoxLocation.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel2.SetColumnSpan(textBoxLocation, 2);
            textBoxLocation.Location = new Point(89, 29);
            textBoxLocation.Name = "textBoxLocation";
            textBoxLocation.Size = new Size(348, 21);
            textBoxLocation.TabIndex = 4;

            // PageCalDavOther
            Controls.Add(tableLayoutPanel1);
            Name = "PageCalDavOther";
            Controls.SetChildIndex(tableLayoutPanel1, 0);
            Controls.SetChildIndex(btnBack, 0);
            Controls.SetChildIndex(btnNext, 0);
            Controls.SetChildIndex(button3, 0);
            Controls.SetChildIndex(label4, 0);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
