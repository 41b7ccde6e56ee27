/*
 * Runs a multi-page wizard that adds calendars of several kinds to the shared CalendarManager. All
 * page controls sit at the same spot on the form, and SetWorkPage shows the one matching a
 * PageType and hides the rest. Load wires each page's Next, Back and Cancel events to three shared
 * handlers, which act on whichever page raised the event. Next either moves to another page or
 * calls one of the Add methods. Each Add method builds CalendarInfo records, creates or downloads
 * .ics files under the CalendarData folder and registers them under CategoryName; when one returns
 * true the handler refreshes the open views, saves the manager and closes the form.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using BelroFen.Kernel;
using System.Collections.Generic;
using BelroFen.Kernel.Calendars;

namespace BelroFen.GUI
{
    public partial class FormCalendarAdd : Form
    {
        /// <summary>
        /// Reset to null when this form closes, so code that checks it does not reach a closed
        /// instance.
        /// </summary>
        public static FormCalendarAdd staticForm = null;
        /// <summary>
        /// A palette of seven dark colors; the calendars built in this form take their color from
        /// CalendarManager.GetDefaultColor instead.
        /// </summary>
        public static Color[] Colors = { Color.DarkBlue, Color.DarkCyan, Color.DarkGoldenrod,Color.DarkGreen, Color.DarkKhaki, Color.DarkMagenta, Color.DarkOrange };
        /// <summary>
        /// Shared manager obtained in the constructor; every Add method registers its calendars
        /// here, and Wizard_NextClick saves it to file after a successful add.
        /// </summary>
        private CalendarManager objCalManager;
        /// <summary>
        /// Shared settings singleton that supplies AppDataPath, the icon folder, the public
        /// calendar list file and the API key.
        /// </summary>
        private Setting objsetting;
        /// <summary>
        /// Public calendar categories read in Load. AddPublicCalendar walks this list to turn the
        /// checked calendar names into download URLs, so Load must have run before that page can
        /// add anything.
        /// </summary>
        private List<Category> lst;
        /// <summary>
        /// Category passed to every AddCalendarInfo call; it stays empty when the parameterless
        /// constructor is used.
        /// </summary>
        private string CategoryName = "";
        /// <summary>
        /// Set on the first Load so the setup and event wiring in Load happen only once.
        /// </summary>
        private bool loaded = false;

        /// <summary>
        /// The form starts with DialogResult Cancel, so closing it by any route reports Cancel
        /// unless something else sets the result.
        /// </summary>
        public FormCalendarAdd()
        {
            InitializeComponent();
            this.DialogResult = DialogResult.Cancel;
            objsetting = Setting.Instance();
            objCalManager = CalendarManager.Instance();
        }
        /// <summary>
        /// Same setup as the parameterless constructor, but new calendars are filed under the given
        /// category instead of the empty default.
        /// </summary>
        public FormCalendarAdd(string categoryName)
        {
            InitializeComponent();
            this.CategoryName = categoryName;
            this.DialogResult = DialogResult.Cancel;
            objsetting = Setting.Instance();
            objCalManager = CalendarManager.Instance();
        }
        private void FormCalendarAdd_Load(object sender, EventArgs e)
        {
            // Load runs again when a shown form's handle is made anew (Mono does so when the
            // first-run wizard is put in the taskbar); the pages and handlers are set up once.
            if (loaded)
                return;
            loaded = true;
            InitUIString();
            // The pages that retrieve or list calendars get the shared manager before any of them
            // can be shown.
            pageGooglePersonalAccount.CalManager = objCalManager;
            pageGooglePersonalCalendarList.CalManager = objCalManager;
            pageiPhoneCalendarAccount.CalManager = objCalManager;
            pageiPhoneCalendar.CalManager = objCalManager;
            pageCalDavOther.CalManager = objCalManager;

            // The personal Google page takes its API key from the to-do task settings.
            pageGooglePersonalAccount.ApiKey = objsetting.ObjTodoTask.APIKey;

            // The wizard always opens on the page where the user picks the calendar kind.
            SetWorkPage(PageType.Add);

            // The public list is read from the configured file and handed to the tree page here.
            // The same list object is kept in lst, so the names in the tree and the lookups in
            // AddPublicCalendar come from one source.
            lst = PublicCalendarList.GetPublicList(objsetting.AppPublicCldFile);
            pageGooglePublicCalendarList.SetTreeNodes(lst);

            // Every page routes Next to Wizard_NextClick, which tells pages apart by comparing the
            // sender with each page field.
            objPageAddCalendar.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            objPageLocalCalendar.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            pageGoogleCalendar.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            pageOtherCalendar.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            pageGooglePublicCalendarList.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            pageGooglePersonalAccount.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            pageGooglePersonalCalendarList.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            pageCalDavOther.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            pageiPhoneCalendarAccount.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            pageiPhoneCalendar.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);
            pageWebCal.OnNextClick += new PageWizard.PageClick(Wizard_NextClick);

            // The first page gets no Back handler, since there is nothing before it; all other
            // pages share Wizard_BackClick.
            pageGooglePublicCalendarList.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);
            objPageLocalCalendar.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);
            pageGoogleCalendar.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);
            pageOtherCalendar.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);
            pageGooglePersonalAccount.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);
            pageGooglePersonalCalendarList.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);
            pageCalDavOther.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);
            pageiPhoneCalendar.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);
            pageiPhoneCalendarAccount.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);
            pageWebCal.OnBackClick += new PageWizard.PageClick(Wizard_BackClick);

            // Cancel on any page just closes the form, leaving DialogResult at Cancel.
            objPageAddCalendar.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            objPageLocalCalendar.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            pageGoogleCalendar.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            pageOtherCalendar.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            pageGooglePublicCalendarList.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            pageGooglePersonalAccount.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            pageGooglePersonalCalendarList.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            pageCalDavOther.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            pageiPhoneCalendar.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            pageiPhoneCalendarAccount.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
            pageWebCal.OnCancelClick += new PageWizard.PageClick(Wizard_CancelClick);
        }
        /// <summary>
        /// Replaces the designer's English texts with localized strings; the Cancel button reuses
        /// the bug report form's resource key.
        /// </summary>
        private void InitUIString()
        {
            lblWaiting.Text = Kernel.Languages.FmtResString("formCalendarAddlblWaitingText");
            btnCancel.Text = Kernel.Languages.FmtResString("formBugReportbtnCancelText");
            this.Text = Kernel.Languages.FmtResString("formCalendarAddText");
        }
        /// <summary>
        /// Clearing the static reference at close ensures it never points to a disposed form.
        /// </summary>
        private void FormCalendarAdd_FormClosing(object sender, FormClosingEventArgs e)
        {
            staticForm = null;
        }
        /// <summary>
        /// Each page is compared against its own PageType value, so one call shows the matching
        /// page and hides all the others. A type with no page here would hide them all.
        /// </summary>
        private void SetWorkPage(PageType type)
        {
            objPageAddCalendar.Visible = (type == PageType.Add) ? true : false;
            objPageLocalCalendar.Visible = (type == PageType.Local) ? true : false;
            pageGoogleCalendar.Visible = (type == PageType.Google) ? true : false;
            pageGooglePublicCalendarList.Visible = (type == PageType.GooglePublic) ? true : false;
            pageGooglePersonalAccount.Visible = (type == PageType.GooglePersonal) ? true : false;
            pageGooglePersonalCalendarList.Visible = (type == PageType.GooglePersonalList) ? true : false;
            pageOtherCalendar.Visible = (type == PageType.Other) ? true : false;
            pageCalDavOther.Visible = (type == PageType.CalDAVOther) ? true : false;
            pageiPhoneCalendar.Visible = (type == PageType.iPhoneCalendar) ? true : false;
            pageiPhoneCalendarAccount.Visible = (type == PageType.iPhoneAccount) ? true : false;
            pageWebCal.Visible = (type == PageType.WebCal) ? true : false;
        }
        /// <summary>
        /// Handles Next for every page by comparing sender with each page field. For example,
        /// choosing Google, then Personal, then Next retrieves the account's calendars and opens
        /// the personal list page, and the Next after that calls AddPersonalCalendar. The pages
        /// that only choose a branch return right after switching. The final pages run an Add
        /// method and, only on true, refresh the views, save and close. If the Add method fails,
        /// the form stays on the same page.
        /// </summary>
        private void Wizard_NextClick(PageWizard sender, EventArgs e)
        {
            if (sender == objPageAddCalendar)     //add calendar
            {
                // The WebCal radio button leads to the Other page, where the user then picks
                // CalDAV or WebCal; it does not open the WebCal page directly.
                if (objPageAddCalendar.rdoBtnLocal.Checked)       //local calendar
                {
                    SetWorkPage(PageType.Local);
                    return;
                }
                else if (objPageAddCalendar.radioWebCal.Checked)
                {
                    SetWorkPage(PageType.Other);
                    return;
                }
                else if (objPageAddCalendar.rdobtnGoogle.Checked)   //google calendar
                {
                    SetWorkPage(PageType.Google);
                    return;
                }
                else
                {
                    // Any choice other than the three radio buttons above is treated as iCloud.
                    // The server type is set and SetAccount called before the account page is
                    // shown.
                    pageiPhoneCalendarAccount.Type = PageiPhoneCalendarAccount.ServerType.iCloudServer;
                    pageiPhoneCalendarAccount.SetAccount();
                    SetWorkPage(PageType.iPhoneAccount);
                }
            }
            else if (sender == objPageLocalCalendar)        //local calendar
            {
                // After a local calendar is added, the management form and the main calendar view
                // are refreshed only if they exist, and the parent windows are told to refresh
                // everything with weather. The manager is saved before the form closes.
                if (AddLocalCalendar() == true)
                {
                    if (FormCalendarManagement.staticForm != null)
                        FormCalendarManagement.staticForm.ShouldRefresh();
                    if(Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null)
                    {
                        Jalveren.BigCalendar.Forms.MainForm.MooCalendar.RefreshData();
                    }
                    FormParent.ShouldRefresh(RefreshType.REFRESH_ALL_WITH_WEATHER);
                    objCalManager.SaveToFile();
                    this.Close();
                }
            }
            else if (sender == pageGoogleCalendar)        //google calendar
            {
                // If neither radio button is checked, nothing happens and the page stays as it is.
                if (pageGoogleCalendar.radioButtonPersonal.Checked == true)
                {
                    SetWorkPage(PageType.GooglePersonal);
                    return;
                }
                else if (pageGoogleCalendar.radioButtonPublic.Checked == true)  //google public calendar
                {
                    SetWorkPage(PageType.GooglePublic);
                    return;
                }
            }
            else if (sender == pageGooglePublicCalendarList)
            {
                // Same closing steps as for the local calendar, used when the public list add
                // succeeds.
                if (AddPublicCalendar() == true)
                {
                    if (FormCalendarManagement.staticForm != null)
                        FormCalendarManagement.staticForm.ShouldRefresh();
                    if (Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null)
                    {
                        Jalveren.BigCalendar.Forms.MainForm.MooCalendar.RefreshData();
                    }
                    FormParent.ShouldRefresh(RefreshType.REFRESH_ALL_WITH_WEATHER);
                    objCalManager.SaveToFile();
                    this.Close();
                }
            }
            else if (sender == pageWebCal)
            {
                // Same closing steps, used when the WebCal add succeeds.
                if (AddWebCal() == true)
                {
                    if (FormCalendarManagement.staticForm != null)
                        FormCalendarManagement.staticForm.ShouldRefresh();
                    if (Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null)
                    {
                        Jalveren.BigCalendar.Forms.MainForm.MooCalendar.RefreshData();
                    }
                    FormParent.ShouldRefresh(RefreshType.REFRESH_ALL_WITH_WEATHER);
                    objCalManager.SaveToFile();
                    this.Close();
                }
            }
            else if (sender == pageGooglePersonalAccount)
            {
                // Retrieve runs on the UI thread, so DoEvents lets the waiting label paint before
                // the call blocks. The label is hidden again whether or not Retrieve succeeds.
                lblWaiting.Visible = true;
                Application.DoEvents();
                if (pageGooglePersonalAccount.Retrieve() == true)
                {
                    string userID="";
                    string pwd = "";
                    // Brings the wizard back to the front once retrieval has succeeded.
                    this.Activate();
                    // The calendars and task lists must be handed over before SetTreeNodes builds
                    // the tree from them.
                    pageGooglePersonalCalendarList.Calendars = pageGooglePersonalAccount.Calendars;
                    pageGooglePersonalCalendarList.TaskLists = pageGooglePersonalAccount.TaskLists;
                    // The account ID read here is what SetTreeNodes receives; the password it also
                    // returns is not used in this branch.
                    pageGooglePersonalAccount.GetAccount(ref userID, ref pwd);
                    pageGooglePersonalCalendarList.SetTreeNodes(userID);
                    SetWorkPage(PageType.GooglePersonalList);
                }
                lblWaiting.Visible = false;
            }
            else if (sender == pageGooglePersonalCalendarList)
            {
                // Same closing steps, used when the checked Google calendars and task lists are
                // added.
                if (AddPersonalCalendar() == true)
                {
                    if (FormCalendarManagement.staticForm != null)
                        FormCalendarManagement.staticForm.ShouldRefresh();
                    if (Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null)
                    {
                        Jalveren.BigCalendar.Forms.MainForm.MooCalendar.RefreshData();
                    }
                    FormParent.ShouldRefresh(RefreshType.REFRESH_ALL_WITH_WEATHER);
                    objCalManager.SaveToFile();
                    this.Close();
                }
            }
            else if (sender == pageOtherCalendar)
            {
                // As on the Google page, the wizard stays put if neither option is checked.
                if (pageOtherCalendar.radioButtonCalDav.Checked == true)
                {
                    SetWorkPage(PageType.CalDAVOther);
                    return;
                }
                else if (pageOtherCalendar.radioButtonWebCal.Checked == true)
                {
                    SetWorkPage(PageType.WebCal);
                    return;
                }
            }
            else if (sender == pageiPhoneCalendarAccount)        //iCloud account
            {
                // Stops before showing the waiting label or contacting the server; this message is
                // a fixed English string, not a localized one.
                if (pageiPhoneCalendarAccount.isNullText())
                {
                    MessageBox.Show("Empty string is invalid.", Kernel.Languages.FmtResString("StringWarning"),
                         MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                lblWaiting.Visible = true;
                Application.DoEvents();
                if (pageiPhoneCalendarAccount.Retrieve() == true)
                {
                    // The retrieved calendars and the server type must be set before SetGridValue
                    // fills the grid.
                    pageiPhoneCalendar.Calendars = pageiPhoneCalendarAccount.Calendars;
                    pageiPhoneCalendar.Type = PageiPhoneCalendarList.ServerType.iCloudServer;
                    pageiPhoneCalendar.SetGridValue();
                    SetWorkPage(PageType.iPhoneCalendar);
                }
                lblWaiting.Visible = false;
            }
            else if (sender == pageiPhoneCalendar)
            {
                // The iCloud list page is finished by AddCalDAVCalendar, which reads the account
                // back from the account page.
                if (AddCalDAVCalendar() == true)
                {
                    if (FormCalendarManagement.staticForm != null)
                        FormCalendarManagement.staticForm.ShouldRefresh();
                    if (Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null)
                    {
                        Jalveren.BigCalendar.Forms.MainForm.MooCalendar.RefreshData();
                    }
                    FormParent.ShouldRefresh(RefreshType.REFRESH_ALL_WITH_WEATHER);
                    objCalManager.SaveToFile();
                    this.Close();
                }
            }
            else if (sender == pageCalDavOther)        //other calendar
            {
                // Same closing steps, used when a generic CalDAV calendar is added from the CalDAV
                // page.
                if (AddOtherCalDAVCalendar() == true)
                {
                    if (FormCalendarManagement.staticForm != null)
                        FormCalendarManagement.staticForm.ShouldRefresh();
                    if (Jalveren.BigCalendar.Forms.MainForm.MooCalendar != null)
                    {
                        Jalveren.BigCalendar.Forms.MainForm.MooCalendar.RefreshData();
                    }
                    FormParent.ShouldRefresh(RefreshType.REFRESH_ALL_WITH_WEATHER);
                    objCalManager.SaveToFile();
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Back goes to the page before the sender's own page: both Google sub-pages go to the
        /// Google choice page, and the personal list goes to the personal account page. The WebCal
        /// page goes to the first page, not the Other page. The CalDAV page goes to the Other page,
        /// and the iCloud list goes to the iCloud account page. The local, Google and Other pages
        /// fall through to the first page.
        /// </summary>
        private void Wizard_BackClick(PageWizard sender, EventArgs e)
        {
            if (sender == pageGooglePersonalAccount || sender == pageGooglePublicCalendarList)
            {
                SetWorkPage(PageType.Google);
            }
            else if (sender == pageGooglePersonalCalendarList)
            {
                SetWorkPage(PageType.GooglePersonal);
            }
            else if (sender == pageWebCal)
            {
                SetWorkPage(PageType.Add);
            }
            else if (sender == pageCalDavOther)
            {
                SetWorkPage(PageType.Other);
            }
            else if (sender == pageiPhoneCalendarAccount)
            {
                SetWorkPage(PageType.Add);
            }
            else if (sender == pageiPhoneCalendar)
            {
                SetWorkPage(PageType.iPhoneAccount);
            }
            else
            {
                SetWorkPage(PageType.Add);
            }
        }

        /// <summary>
        /// Closes the form without adding anything, so DialogResult stays Cancel.
        /// </summary>
        private void Wizard_CancelClick(PageWizard sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Adds a local .ics calendar from the typed file name and returns true once it is
        /// registered. The ".ics" test is not case-sensitive, so "Work" becomes "Work.ics" while
        /// "plan.ICS" is kept as typed. If no file exists at that name, an empty calendar file is
        /// created in CalendarData. Otherwise the existing file is used where it is. On any
        /// exception the error is logged and shown, and the method returns false.
        /// </summary>
        private bool AddLocalCalendar()
        {
            string fullName = objPageLocalCalendar.txtBoxFilename.Text.Trim();
            if ((!fullName.ToLower().EndsWith(".ics")))
            {
                fullName += ".ics";
            }
            try
            {
                // The folder is created on demand, because the new-file branch writes into it.
                if (!Directory.Exists(objsetting.AppDataPath + "CalendarData"))
                {
                    Directory.CreateDirectory(objsetting.AppDataPath + "CalendarData");
                }

                bool readOnly = false;
                CalendarInfo calInfo = new CalendarInfo();

                // The typed name is checked as a path, so a relative name is resolved against the
                // process's current directory, not against CalendarData.
                if (!File.Exists(fullName)) 
                {
                    calInfo.Name = Path.GetFileNameWithoutExtension(fullName);
                    // For a new calendar, the file name passes through Win32.HandleInvalidString
                    // and is placed under CalendarData; the display name is still taken from the
                    // typed name.
                    calInfo.LocalPath = objsetting.AppDataPath + "CalendarData\\" + Win32.HandleInvalidString(fullName);
                    calInfo.IsReadOnly = readOnly;
                    calInfo.IsActive = true;
                    calInfo.CalendarType = "Local";
                    calInfo.IdOnServer = "";
                    calInfo.Color = CalendarManager.GetDefaultColor();
                    calInfo.Account = "";
                    calInfo.UpdateTimeOnServer = DateTime.Now;
                    calInfo.AccessLevel = "";
                    calInfo.Icon = objsetting.AppCalendarIcons + "DefaultCalendar.png";

                    // The file is created before the LocalCalendar is built over calInfo, and its
                    // write time is read only after that, so it must exist by then.
                    LocalCalendar.CreateNewCalendarFile(calInfo.LocalPath);
                    calInfo.CalObject = new LocalCalendar(calInfo, null);
                    calInfo.LastModifyTime = File.GetLastWriteTime(calInfo.LocalPath);
                }
                else
                {
                    calInfo.Name = Path.GetFileNameWithoutExtension(fullName);
                    calInfo.LocalPath = Path.GetFullPath(fullName);
                    calInfo.IsReadOnly = readOnly;
                    calInfo.IsActive = true;
                    calInfo.CalendarType = "Local";
                    calInfo.IdOnServer = "";
                    calInfo.Color = CalendarManager.GetDefaultColor();
                    calInfo.Account = "";
                    calInfo.UpdateTimeOnServer = DateTime.Now;
                    calInfo.AccessLevel = "";
                    calInfo.Icon = objsetting.AppCalendarIcons + "DefaultCalendar.png";
                    calInfo.CalObject = new LocalCalendar(calInfo, null);
                    // An existing file is referenced in place by its full path, not copied into
                    // CalendarData.
                    calInfo.LastModifyTime = File.GetLastWriteTime(Path.GetFullPath(fullName));
                }
                // Sync time starts equal to the modify time, so the new calendar begins in step
                // with its file.
                calInfo.LastSyncTime = calInfo.LastModifyTime;

                // Both branches sort the to-dos of the loaded iCal object and write it back to the
                // .ics file before the calendar is registered.
                GooglePersonalCalendar.SortGTodo(calInfo.CalObject.iCalObject);
                calInfo.CalObject.SaveToIcs();

                // Registration is the last step, so an exception in any earlier step leaves the
                // manager without this entry.
                objCalManager.AddCalendarInfo(calInfo, CategoryName);

                return true;
            }
            catch (Exception ex)
            {
                // The failure is logged, then shown with a localized message; control then falls
                // through to return false.
                SysLog.AddLog("Add local calendar: " + ex.Message);
                MessageBox.Show(Kernel.Languages.FmtResString("ErrotAddCalendar", ex.Message), 
                    Kernel.Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            lblWaiting.Visible = false;
            Application.DoEvents();

            return false;
        }
        /// <summary>
        /// Adds a read-only calendar from the URL on the WebCal page. ValidateUrl and Download both
        /// return an empty string on success and an error text otherwise; either error is shown and
        /// ends with false. A URL the manager already holds is refused with a notice. The
        /// downloaded file is then registered and copied to a "_bak" file next to it.
        /// </summary>
        private bool AddWebCal()
        {
            WebCal wbc = new WebCal();
            string s = wbc.ValidateUrl(pageWebCal.textLink.Text);
            if (s != "")
            {
                MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The duplicate check uses the trimmed URL, while the later steps use the text as
            // typed.
            if (objCalManager.IsUrlExists(pageWebCal.textLink.Text.Trim()))
            {
                MessageBox.Show("Calendar already exists in the calendar list.", "Information",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            lblWaiting.Visible = true;
            Application.DoEvents();
            
            // The display name is the file name with ".ics" removed; Replace removes every
            // occurrence, so "holidays.ics" gives "holidays".
            string url = pageWebCal.textLink.Text;
            string fileName = wbc.GetICSFileName(url);
            string name = fileName.Replace(".ics", "");
            fileName = objsetting.AppDataPath + "CalendarData\\" + fileName;
            // If that file is already there, a random file name with an .ics extension is used
            // instead, so an existing calendar file is not overwritten; the display name still
            // comes from the original file name.
            if (File.Exists(fileName) == true)
            {
                fileName = Path.GetRandomFileName();
                fileName = objsetting.AppDataPath + "CalendarData\\" + fileName + ".ics";  
            }

            s = wbc.Download(url, fileName);
            if (s != "")
            {
                MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);	
                lblWaiting.Visible = false;                
                return false;
            }

            CalendarInfo calinfo = new CalendarInfo();
            calinfo.LocalPath = fileName;
            calinfo.Name = name;
            calinfo.IsActive = true;
            calinfo.IsReadOnly = true;

            // A google.com URL becomes a GooglePublic calendar only when a Google ID can be pulled
            // from it. Otherwise, as with any other URL, it is kept as a plain WebCal.
            if (url.Contains("google.com"))
            {
                calinfo.IdOnServer = WebCalendar.ExtractGoogleID(url);
                if (calinfo.IdOnServer != "")
                {
                    calinfo.CalendarType = "GooglePublic";
                    calinfo.CalObject = new GooglePublicCalendar(calinfo);
                }
                else
                {
                    calinfo.CalendarType = "WebCal";
                    calinfo.CalObject = new WebCalendar(calinfo, null);
                }
            }
            else
            {
                calinfo.CalendarType = "WebCal";
                calinfo.CalObject = new WebCalendar(calinfo, null);
            }

            // The calendar is always read-only with "read" access, whichever class backs it.
            calinfo.AccessLevel = "read";
            calinfo.Url = url;
            calinfo.LastModifyTime = DateTime.Now;
            // The server update time is stored in UTC, while the modify and sync times stay in
            // local time.
            calinfo.UpdateTimeOnServer = DateTime.Now.ToUniversalTime();
            calinfo.Color = CalendarManager.GetDefaultColor();
            calinfo.LastSyncTime = calinfo.LastModifyTime;
            objCalManager.AddCalendarInfo(calinfo, CategoryName);

            //back up calendar
            File.Copy(calinfo.LocalPath, calinfo.LocalPath + "_bak", true);

            lblWaiting.Visible = false;
            // The form is closed here, and Wizard_NextClick also calls Close after this returns
            // true.
            this.Close();
            return true;
        }
        /// <summary>
        /// Adds every public calendar checked in the tree and returns false when nothing is checked
        /// or the user declines. GetCheckedNodes maps a category name to the calendar names checked
        /// in it. Each name is looked up in that category's Dic to get the URL that is downloaded
        /// and stored as IdOnServer. An exception stops the loop, shows the error and returns
        /// false. Calendars registered before it stay in the manager, but the caller saves only on
        /// true.
        /// </summary>
        private bool AddPublicCalendar()
        {
            Dictionary<string, List<string>> locList = pageGooglePublicCalendarList.GetCheckedNodes();
            // More than five checked calendars trigger a yes/no prompt; answering No returns false
            // and keeps the page open, so the selection can be changed.
            if (pageGooglePublicCalendarList.GetCheckedNodeCount() > 5)
            {
                if (MessageBox.Show(Kernel.Languages.FmtResString("FormCalendarAddTooManyCalendars"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }
            }

            if (locList.Count > 0)
            {
                lblWaiting.Visible = true;
                Application.DoEvents();
                try
                {
                    if (!Directory.Exists(objsetting.AppDataPath + "CalendarData"))
                    {
                        Directory.CreateDirectory(objsetting.AppDataPath + "CalendarData");
                    }

                    // The loop runs over the full public list, not the checked map, so calendars
                    // are added in list order and checked names absent from lst are skipped.
                    foreach (Category item in lst)
                    {
                        if (locList.ContainsKey(item.Name))
                        {
                            foreach (string str in locList[item.Name])
                            {
                                string url = item.Dic[str];
                                // Slashes are removed before the rest of the name passes through
                                // Win32.HandleInvalidString, so "US/Holidays" becomes "USHolidays"
                                // first.
                                string fileName = objsetting.AppDataPath + "CalendarData\\" + Win32.HandleInvalidString(str.Replace("/", "")) + ".ics";
                                DateTime tempDate = GooglePublicCalendar.DownloadCalendarFile(fileName, url);
                                CalendarInfo calInfo = new CalendarInfo();
                                calInfo.Name = str;
                                calInfo.LocalPath = fileName;
                                calInfo.IsReadOnly = true;
                                calInfo.IsActive = true;
                                calInfo.CalendarType = "GooglePublic";
                                calInfo.IdOnServer = url;
                                calInfo.Color = CalendarManager.GetDefaultColor();
                                calInfo.Account = "";
                                // The date returned by the download is stored in UTC as the server
                                // update time, while the modify time comes from the file just
                                // written.
                                calInfo.UpdateTimeOnServer = tempDate.ToUniversalTime();
                                calInfo.LastModifyTime = File.GetLastWriteTime(fileName);
                                calInfo.AccessLevel = "read";
                                calInfo.Icon = objsetting.AppCalendarIcons + "DefaultCalendar.png";
                                calInfo.CalObject = new BelroFen.Kernel.Calendars.GooglePublicCalendar(calInfo);
                                calInfo.LastSyncTime = calInfo.LastModifyTime;
                                objCalManager.AddCalendarInfo(calInfo, CategoryName);
                            }
                        }
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Kernel.Languages.FmtResString("ErrotAddCalendar", ex.Message),
                        Kernel.Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                lblWaiting.Visible = false;
                Application.DoEvents();
                return false;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Adds the checked Google calendars and task lists for the account typed on the account
        /// page. Each item is downloaded into CalendarData under its name and registered under
        /// CategoryName. Nothing checked returns false at once. An exception stops the work, is
        /// logged and shown, and returns false.
        /// </summary>
        private bool AddPersonalCalendar()
        {
            Dictionary<string, PersonalCalendar> dMyCalendars;
            Dictionary<string, PersonalTaskList> dMyTasklists;
            AccountInfo account = new AccountInfo();
            string pwd = "";

            // GetAccount writes the account ID straight into the AccountInfo field through ref;
            // only that ID is used later in this method.
            pageGooglePersonalAccount.GetAccount(ref account.AccountID, ref pwd);
            account.Password = pwd;

            pageGooglePersonalCalendarList.GetChecked(out dMyCalendars, out dMyTasklists);

            // The method continues if at least one calendar or task list is checked, even when the
            // other dictionary is empty.
            if (dMyCalendars.Count + dMyTasklists.Count > 0)
            {
                lblWaiting.Visible = true;
                Application.DoEvents();
                try
                {
                    if (!Directory.Exists(objsetting.AppDataPath + "CalendarData"))
                    {
                        Directory.CreateDirectory(objsetting.AppDataPath + "CalendarData");
                    }

                    foreach (KeyValuePair<string, PersonalCalendar> item in dMyCalendars)
                    {
                        // Calendars with only "freebusy" access are skipped with a warning naming
                        // them; the others still go ahead.
                        if (item.Value.AccessLevel == "freebusy")
                        {
                            MessageBox.Show(Kernel.Languages.FmtResString("formCalendarAddmegText", item.Value.Name),
                                Kernel.Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            continue;
                        }
                        string fileName = objsetting.AppDataPath + "CalendarData\\" + Win32.HandleInvalidString(item.Value.Name) + ".ics";
                        DateTime tempDate = GooglePersonalCalendar.DownloadCalendarFile(fileName, item.Key, account.AccountID, item.Value.AccessLevel);
                        CalendarInfo calInfo = new CalendarInfo();
                        calInfo.Name = item.Value.Name;
                        calInfo.LocalPath = fileName;
                        calInfo.Icon = objsetting.AppCalendarIcons + "DefaultCalendar.png";
                        // Only "owner", "editor" and "writer" access make the local copy writable;
                        // any other level, such as "read", gives a read-only calendar.
                        if (item.Value.AccessLevel == "owner" || item.Value.AccessLevel == "editor" || item.Value.AccessLevel == "writer")
                            calInfo.IsReadOnly = false;
                        else
                            calInfo.IsReadOnly = true;
                        calInfo.IsActive = true;
                        calInfo.CalendarType = "GooglePersonal";
                        // The dictionary key serves both as the download ID and as IdOnServer for
                        // calendars.
                        calInfo.IdOnServer = item.Key;
                        calInfo.AccessLevel = item.Value.AccessLevel;
                        calInfo.Color = CalendarManager.GetDefaultColor();
                        calInfo.Account = account.AccountID;
                        calInfo.UpdateTimeOnServer = tempDate.ToUniversalTime();
                        calInfo.LastModifyTime = File.GetLastWriteTime(fileName);
                        calInfo.CalObject = new GooglePersonalCalendar(calInfo);
                        calInfo.LastSyncTime = calInfo.LastModifyTime;
                        objCalManager.AddCalendarInfo(calInfo, CategoryName);
                    }

                    foreach (KeyValuePair<string, PersonalTaskList> item in dMyTasklists)
                    {
                        CalendarInfo calInfo = new CalendarInfo();
                        string fileName = objsetting.AppDataPath + "CalendarData\\" + Win32.HandleInvalidString(item.Value.Name) + ".ics";
                        // A task list is downloaded by its dictionary key, while IdOnServer takes
                        // the list's ID property. Task lists are always writable and get an empty
                        // access level.
                        DateTime tempDate = GoogleTasks.DownloadTaskListFile(fileName, item.Key, account.AccountID);
                        calInfo.Name = item.Value.Name;
                        calInfo.IdOnServer = item.Value.ID;
                        calInfo.Account = account.AccountID;
                        calInfo.Icon = objsetting.AppCalendarIcons + "DefaultCalendar.png";
                        calInfo.IsReadOnly = false;
                        calInfo.IsActive = true;
                        calInfo.CalendarType = "GoogleTask";
                        calInfo.AccessLevel = "";
                        calInfo.Color = CalendarManager.GetDefaultColor();
                        calInfo.UpdateTimeOnServer = tempDate.ToUniversalTime();
                        calInfo.LastModifyTime = File.GetLastWriteTime(fileName);
                        calInfo.LocalPath = fileName;
                        calInfo.CalObject = new GoogleTasks(calInfo);
                        calInfo.LastSyncTime = calInfo.LastModifyTime;
                        objCalManager.AddCalendarInfo(calInfo, CategoryName);
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    SysLog.AddLog("Add personal calendar: " + ex.Message);
                    MessageBox.Show(Kernel.Languages.FmtResString("ErrotAddCalendar", ex.Message),
                        Kernel.Languages.FmtResString("StringWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                lblWaiting.Visible = false;
                Application.DoEvents();
                return false;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Adds the calendars checked on the iCloud list page with the credentials from the iCloud
        /// account page. Each one is fetched from the server, saved under a new GUID file name,
        /// backed up to "_bak" and registered. The account is then added to the manager once, after
        /// the loop. The finally block hides the waiting label on every exit, including the early
        /// return when nothing is checked.
        /// </summary>
        private bool AddCalDAVCalendar()
        {
            lblWaiting.Visible = true;
            Application.DoEvents();
            AccountInfo account = new AccountInfo();
            try
            {
                if (!Directory.Exists(objsetting.AppDataPath + "CalendarData"))
                {
                    Directory.CreateDirectory(objsetting.AppDataPath + "CalendarData");
                }

                pageiPhoneCalendarAccount.GetAccount(account);

                Dictionary<string, PersonalCalendar> dMyCalendars = new Dictionary<string, PersonalCalendar>();

                pageiPhoneCalendar.GetChecked(dMyCalendars);

                if (dMyCalendars.Count == 0)			//return if nothing to add
                {
                    return false;
                }

                foreach (KeyValuePair<string, PersonalCalendar> item in dMyCalendars)
                {
                    // Each checked entry's key is passed to CalDavServer with the account's ID and
                    // password, so every calendar gets its own server object.
                    CalDavServer dav = new CalDavServer(account.AccountID, account.Password, item.Key);
                    CalendarInfo calInfo = new CalendarInfo();
                    // A GUID file name keeps two calendars with the same display name from sharing
                    // a file.
                    string fileName = objsetting.AppDataPath + "CalendarData\\" + Guid.NewGuid().ToString() + ".ics";

                    calInfo.Name = item.Value.Name;
                    calInfo.IdOnServer = item.Value.ID;
                    calInfo.Account = account.AccountID;
                    calInfo.Icon = objsetting.AppCalendarIcons + "DefaultCalendar.png";
                    calInfo.IsReadOnly = false;
                    calInfo.IsActive = true;
                    calInfo.AccessLevel = "";
                    calInfo.Color = CalendarManager.GetDefaultColor();
                    calInfo.UpdateTimeOnServer = DateTime.Now.ToUniversalTime();
                    calInfo.LocalPath = fileName;
                    // The calendar object is built from the downloaded ICS text and saved first.
                    // Its write time and the backup copy both read the file that SaveToIcs has
                    // just written.
                    calInfo.CalObject = new DavCalendar(calInfo, dav.GetCalendarICS());
                    calInfo.CalObject.SaveToIcs();
                    calInfo.CalObject.AccountInfo = account;
                    calInfo.LastModifyTime = File.GetLastWriteTime(fileName);
                    File.Copy(calInfo.LocalPath, calInfo.LocalPath + "_bak", true);

                    // The type starts as "iCloud" and is refined. A home or work path, or any
                    // events, gives "iCloudEvent". Otherwise a tasks path, or any to-dos, gives
                    // "iCloudTodo". Because events are tested first, a "/calendars/tasks/"
                    // calendar that holds three events becomes "iCloudEvent".
                    calInfo.CalendarType = "iCloud";
                    if (item.Key.EndsWith("/calendars/home/") || item.Key.EndsWith("/calendars/work/") || (calInfo.CalObject.HasiCalObject && calInfo.CalObject.iCalObject.Events.Count > 0))
                    {
                        calInfo.CalendarType = "iCloudEvent";
                    }
                    else if (item.Key.EndsWith("/calendars/tasks/") || (calInfo.CalObject.HasiCalObject && calInfo.CalObject.iCalObject.Todos.Count > 0))
                    {
                        calInfo.CalendarType = "iCloudTodo";
                    }
                    calInfo.LastSyncTime = calInfo.LastModifyTime;

                    objCalManager.AddCalendarInfo(calInfo, CategoryName);
                }

                //add account into account manager
                objCalManager.AddiCloudAccount(account);

                return true;
            }
            catch (Exception ex)
            {
                SysLog.AddLog("Add CalDAV calendar: " + ex.Message);
                MessageBox.Show(ex.Message, Kernel.Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                lblWaiting.Visible = false;
            }

            // Reached only when an exception was caught, after finally has hidden the label.
            Application.DoEvents();
            return false;
        }
        /// <summary>
        /// Adds one generic CalDAV calendar described by the CalDAV page. GetCalDAVCalendar returns
        /// the record with its calendar object and URL and fills the account through ref. The
        /// method then stores the calendar under CalendarData, backs it up and registers both the
        /// calendar and the account. Errors are logged and shown, and the method returns false.
        /// </summary>
        private bool AddOtherCalDAVCalendar()
        {
            lblWaiting.Visible = true;
            Application.DoEvents();
            AccountInfo account = new AccountInfo();
            // This check sits outside the try, so the label shown just above must be hidden by
            // hand before returning.
            if (pageCalDavOther.isNullText())
            {
                MessageBox.Show("Empty string is invalid.", Kernel.Languages.FmtResString("StringWarning"),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                lblWaiting.Visible = false;
                return false;
            }
            try
            {
                CalendarInfo calInfo = pageCalDavOther.GetCalDAVCalendar(ref account);
                if (!Directory.Exists(objsetting.AppDataPath + "CalendarData"))
                {
                    Directory.CreateDirectory(objsetting.AppDataPath + "CalendarData");
                }
                // LocalPath must be set before SaveToIcs and before the backup copy, which reads
                // from this path; the file name comes from the calendar's name.
                calInfo.LocalPath = objsetting.AppDataPath + "CalendarData\\" + Win32.HandleInvalidString(calInfo.Name) + ".ics";

                calInfo.CalObject.SaveToIcs();

                //back up calendar
                File.Copy(calInfo.LocalPath, calInfo.LocalPath + "_bak", true);

                calInfo.IsActive = true;
                calInfo.CalendarType = "CalDAV";
                // The calendar's URL doubles as its server ID, and the credentials are attached to
                // the calendar object before it is registered.
                calInfo.IdOnServer = calInfo.Url;
                calInfo.Color = CalendarManager.GetDefaultColor();
                calInfo.Account = account.AccountID;
                calInfo.UpdateTimeOnServer = DateTime.Now.ToUniversalTime();
                calInfo.LastModifyTime = File.GetLastWriteTime(calInfo.LocalPath);
                calInfo.AccessLevel = "";
                calInfo.Icon = objsetting.AppCalendarIcons + "DefaultCalendar.png";
                calInfo.LastSyncTime = calInfo.LastModifyTime;
                calInfo.CalObject.AccountInfo = account;
                objCalManager.AddCalendarInfo(calInfo, CategoryName);
                //add account into account manager
                objCalManager.AddCalDavAccount(account);
                return true;
            }
            catch (Exception ex)
            {
                SysLog.AddLog("Add CalDAV calendar: " + ex.Message);
                MessageBox.Show(ex.Message, Kernel.Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                lblWaiting.Visible = false;
            }

            Application.DoEvents();
            return false;
        }

        /// <summary>
        /// Closes the wizard. The button is also the form's CancelButton with DialogResult Cancel,
        /// so Esc closes the form the same way.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Subscribed by the designer to the WebCal page's Load event; it performs no work.
        /// </summary>
        private void pageWebCal_Load(object sender, EventArgs e)
        {

        }
    }
}
