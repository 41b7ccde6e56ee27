/*
 * Agenda-style list panel. GetEvent or GetSearchResult fills ListOccurrence from the
 * CalendarManager, sorts it and builds one row view per occurrence. PrepareBmp then sizes the
 * scroll area and paints background, rows and cell borders into the inherited OffBmp bitmap with
 * the "AgendaList" theme renders. A click updates selection through ListPannel_MouseClick, a right
 * click opens the Edit/Delete/Forward menu for the selected row, and a double click opens the edit
 * form. Edits and deletes go through RefreshData, which reloads the stored range and repaints.
 * Forward writes the event to a temporary .ics file and opens a MAPI mail with it attached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using BelroFen.Kernel.Calendars;

using BelroFen.GUI;
using BelroFen.Kernel;
using DDay.iCal.Serialization;
using DDay.iCal.Components;

namespace Jalveren.BigCalendar.Controls
{
    public class ListPannel : GControl
    {
        /// <summary>
        /// The last range passed to GetEvent, reused by RefreshData; GetSearchResult leaves these
        /// fields unchanged.
        /// </summary>
        private DateTime startTime;
        private DateTime endTime;

        private CalendarManager calendars;
        public CalendarManager Calendars
        {
            // Get and Set Calendar class
            get { return calendars; }
            set { calendars = value; }
        }

        #region Variable
        private System.ComponentModel.IContainer components = null;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem toolStripMenuItemEdit;
        private ToolStripMenuItem toolStripMenuItemDelete;
        private ToolStripMenuItem toolStripMenuItemForward;

        /// <summary>
        /// Occurrences in display order after sorting; ListOccurrenceView holds one row view per
        /// entry, followed by any blank filler rows that DrawContent appends.
        /// </summary>
        List<CalendarEvent> ListOccurrence = new List<CalendarEvent>();
        List<OccurrenceDetailView> ListOccurrenceView = new List<OccurrenceDetailView>();
        /// <summary>
        /// Grid of cells whose CellList gives the column rectangles used by every row view and the
        /// borders drawn over them.
        /// </summary>
        protected Core.CalendarView InternalCalendarView;
        #endregion

        #region 建構子
        public ListPannel()
        {
            InitializeComponent();
            InternalCalendarView = new Core.CalendarView();
            InternalCalendarView.View = Core.ViewType.List;
            InternalCalendarView.SelectedDate = DateTime.Now;
            InternalCalendarView.BuildWeekList();
        }
        #endregion

        #region method
        public Core.CalendarView GetCalendarView()
        {
            return InternalCalendarView;
        }
        public bool ShouldShowScrollbar()
        {
            // Compares the height of all event rows with the panel; e.g. 12 events at a row height
            // of 20 need 240 pixels, so a 200-pixel panel returns true.
            int totalHeight = ListOccurrence.Count * OccurrenceDetailView.RowHeight;
            return totalHeight > this.Height;
        }
        #endregion

        #region function
        // diffense with other Pannel class just as calendar view initialization
        public override void PrepareBmp()
        {
            // Loads the render set that the GetRender calls in DrawBackground, DrawContent and
            // DrawView look up by name.
            Core.ThemeRender.LoadRenderList("AgendaList");
            Rectangle clientRect = new Rectangle(0, 0, this.Width, this.Height);

            int totalHeight = this.ListOccurrence.Count * OccurrenceDetailView.RowHeight;
            // The drawing area is at least as tall as all event rows, so the bitmap and
            // AutoScrollMinSize cover content below the visible height.
            if (clientRect.Height < totalHeight)
            {
                clientRect.Height = totalHeight;
            }

            if (ShouldShowScrollbar())
            {
                // When rows overflow, the width leaves room for the vertical scrollbar.
                clientRect.Width -= SystemInformation.VerticalScrollBarWidth;
            }

            InternalCalendarView.Resize(clientRect.Width, clientRect.Height);

            this.AutoScrollMinSize = clientRect.Size;

            this.HorizontalScroll.Visible = false;
            this.VerticalScroll.Visible = false;

            // The bitmap is recreated only on a size change, and the old one is disposed first to
            // release its GDI memory. It keeps at least one pixel when the panel is minimised or
            // narrower than the scrollbar.
            clientRect.Width = Math.Max(1, clientRect.Width);
            clientRect.Height = Math.Max(1, clientRect.Height);
            if (OffBmp.Width != clientRect.Width || OffBmp.Height != clientRect.Height)
            {
                OffBmp.Dispose();
                OffBmp = new Bitmap(clientRect.Width, clientRect.Height);
            }

            // DrawBackground resizes the cell grid again, to the panel width plus one and the
            // bitmap height. The row views are then resized against that grid before DrawContent
            // paints them.
            DrawBackground();
            foreach (OccurrenceDetailView view in ListOccurrenceView)
            {
                view.Resize(this.Width, InternalCalendarView.CellList);
            }
            DrawContent();

            this.PerformLayout();
        }

        public void GetEvent(DateTime startTime, DateTime endTime)
        {
            this.startTime = startTime;
            this.endTime = endTime;
            // Only fetches and rebuilds the row views; callers run PrepareBmp and Invalidate to
            // show them, as RefreshData does.
            Calendars.GetEvents(ListOccurrence, startTime, endTime);
            ListOccurrence.Sort(CalendarEvent.CompareEvent);
            PrepareContentViews();
        }

        public void GetSearchResult(string searchStr)
        {
            Calendars.GetSearchResult(ListOccurrence, searchStr);
            ListOccurrence.Sort(CalendarEvent.CompareEvent);
            PrepareContentViews();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            // Scrollbars are hidden before the base resize, and the bitmap is rebuilt for the new
            // size afterwards.
            this.HorizontalScroll.Visible = false;
            this.VerticalScroll.Visible = false;
            base.OnResize(eventargs);
            PrepareBmp();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // base.OnMouseClick raises MouseClick, which runs ListPannel_MouseClick, so the
            // selection already reflects this click when the menu is checked.
            base.OnMouseClick(e);
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                foreach (OccurrenceDetailView view in ListOccurrenceView)
                {
                    if(view.Selected && view.OccurrenceEvent != null)
                    {
                        // Edit and Delete are enabled only when CanCreateEvent is true, while
                        // Forward stays enabled; only the first selected event row counts.
                        if (view.OccurrenceEvent.CanCreateEvent)
                        {
                            toolStripMenuItemEdit.Enabled = true;
                            toolStripMenuItemDelete.Enabled = true;
                        }
                        else//Parent is readonly, Not allow edit
                        {
                            toolStripMenuItemEdit.Enabled = false;
                            toolStripMenuItemDelete.Enabled = false;
                        }
                        this.contextMenuStrip.Show(this.PointToScreen(e.Location));
                        break;
                    }
                }
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            FormEventEdit formEditEvent;
            foreach (OccurrenceDetailView view in ListOccurrenceView)
            {
                // Only the first selected row with an event is edited, and the list is reloaded
                // only when the form returns OK.
                if (view.Selected && view.OccurrenceEvent != null)
                {
                    formEditEvent = new FormEventEdit(view.OccurrenceEvent, true);
                    if (formEditEvent.ShowDialog() == DialogResult.OK)
                    {
                        RefreshData();
                    }
                    break;
                }
            }
        }

        private void RefreshData()
        {
            // Reloads the stored range, repaints the bitmap and the control, then has
            // SelectablePanel refresh.
            GetEvent(startTime, endTime);
            PrepareBmp();
            this.Invalidate();
            SelectablePanel.RefreshiCalendar();
        }

        protected void PrepareContentViews()
        {
            int yNext = 0;
            ListOccurrenceView.Clear();

            Point point;
            OccurrenceDetailView view;
            foreach (CalendarEvent evnt in ListOccurrence)
            {
                // Rows are stacked from y 0 in list order; e.g. the third occurrence starts at 2 ×
                // RowHeight.
                point = new Point(0, (yNext++) * OccurrenceDetailView.RowHeight);
                view = new OccurrenceDetailView(evnt, point, this.Width, InternalCalendarView.CellList);
                ListOccurrenceView.Add(view);
            }
        }

        private void DrawBackground()
        {
            // The grid is made one pixel wider than the panel and as tall as the bitmap before the
            // Background render fills the whole bitmap.
            InternalCalendarView.Resize(this.Width + 1, OffBmp.Height);
            InternalCalendarView.OffsetCells(0, 0);
            Core.GdiUtils g = new Core.GdiUtils(OffBmp);
            Rectangle rect = new Rectangle(0, 0, OffBmp.Width, OffBmp.Height);
            Core.ThemeRender.GetRender("Background").Render(rect, g);
            g.Dispose();
        }

        private void DrawContent()
        {
            Core.GdiUtils g = new Core.GdiUtils(OffBmp);
            int i = ListOccurrenceView.Count;
            // Pads the list with blank rows, whose event is null, until rows reach the panel's
            // visible height; e.g. Height 100, RowHeight 20 and 2 events add rows at 40, 60 and
            // 80. Filler rows stay in the list, so later calls add more only when the panel has
            // grown taller.
            while (i * OccurrenceDetailView.RowHeight < this.Height)
            {
                Point point = new Point(0, (i++) * OccurrenceDetailView.RowHeight);
                OccurrenceDetailView view = new OccurrenceDetailView(null, point, this.Width, InternalCalendarView.CellList);
                ListOccurrenceView.Add(view);
            }

            foreach (OccurrenceDetailView view in ListOccurrenceView)
            {
                // The stripe index continues from i, the row count after padding, so whether the
                // first row gets the even or odd shading depends on that count.
                DrawView(view, i++, g);
            }

            foreach (Core.CellView cell in InternalCalendarView.CellList)
            {
                // Cell borders are drawn last, over the row backgrounds and text.
                Core.ThemeRender.GetRender("CellBorder").Render(cell.r, g);
            }
            g.Dispose();
        }

        private void DrawView(OccurrenceDetailView occurrenceView, int index, Core.GdiUtils gUtil)
        {
            if ((index % 2) == 0)
            {
                Core.ThemeRender.GetRender("EvenBackground").Render(occurrenceView.EventRect, gUtil);
            }
            else
            {
                Core.ThemeRender.GetRender("OddBackground").Render(occurrenceView.EventRect, gUtil);
            }

            // The selected shading is drawn over the stripe, before the text.
            if (occurrenceView.Selected)
            {
                Core.ThemeRender.GetRender("SelectedBackground").Render(occurrenceView.EventRect, gUtil);
            }

            // Seven text columns: Contents[i] is drawn into Views[i] with a leading space, in the
            // event's calendar colour; blank rows do not set the colour here.
            for (int i = 0; i < 7; i++)
            {
                Core.TextRender text = (Core.TextRender)Core.ThemeRender.GetRender("CellFont");
                if (occurrenceView.OccurrenceEvent != null)
                {
                    text.Color = occurrenceView.OccurrenceEvent.ObjCalendarInfo.Color;
                }
                text.Render(" " + occurrenceView.Contents[i], occurrenceView.Views[i], gUtil);
            }
        }

        /// <summary>
        /// 取得行程天數最多的
        /// </summary>
        /// <returns></returns>
        private TimeSpan GetMaxDuration()
        {
            TimeSpan maxDuration = new TimeSpan();
            // Returns the longest Duration over every event in every loaded calendar, or a zero
            // TimeSpan when there is no collection.
            if (Calendars.CalendarCollection == null)
            {
                return maxDuration;
            }

            foreach (var iCalendar in Calendars.CalendarCollection)
            {
                foreach (Event evnt in iCalendar.Events)
                {
                    if (maxDuration < evnt.Duration.Value)
                    {
                        maxDuration = evnt.Duration.Value;
                    }
                }
            }
            return maxDuration;
        }
        #endregion

        #region eventhandling

        private void ListPannel_MouseClick(object sender, MouseEventArgs e)
        {
            Point pt;
            pt = new Point(e.Location.X, e.Location.Y);
            // AutoScrollPosition.Y is zero or negative when scrolled, so its absolute value moves
            // the click into bitmap coordinates; e.g. when scrolled 60 down, a click at y 10
            // becomes 70.
            pt.Offset(0, Math.Abs(this.AutoScrollPosition.Y));

            foreach (OccurrenceDetailView view in ListOccurrenceView)
            {
                // Blank filler rows never receive the click.
                if (view.OccurrenceEvent != null)
                {
                    view.OnClick(pt);
                }
            }

            PrepareBmp();
            this.Invalidate();
        }

        private void toolStripMenuItemEdit_Click(object sender, EventArgs e)
        {
            FormEventEdit formEditEvent;
            foreach (OccurrenceDetailView view in ListOccurrenceView)
            {
                if (view.Selected && view.OccurrenceEvent != null)
                {
                    formEditEvent = new FormEventEdit(view.OccurrenceEvent, true);
                    if (formEditEvent.ShowDialog() == DialogResult.OK)
                    {
                        RefreshData();
                    }
                    break;
                }
            }
        }

        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            BaseCalendar cal;

            foreach (OccurrenceDetailView view in ListOccurrenceView)
            {
                if (view.Selected && view.OccurrenceEvent != null)
                {
                    // The event is removed from the calendar object that owns it, then the list is
                    // reloaded; only the first selected row is deleted.
                    cal = view.OccurrenceEvent.ObjCalendarInfo.CalObject;
                    cal.DeleteEvent(view.OccurrenceEvent.EventData);
                    RefreshData();
                    break;
                }
            }
        }

        private void toolStripMenuItemForward_Click(object sender, EventArgs e)
        {
            foreach (OccurrenceDetailView view in ListOccurrenceView)
            {
                if (view.Selected && view.OccurrenceEvent != null)
                {
                    this.SendEventTo(view.OccurrenceEvent);
                    break;
                }
            }
        }

        #endregion
        #region Utility
        private void SendEventTo(CalendarEvent attachEvent)
        {
            // A missing event or an empty file name from EventAsAttach ends the send, and any
            // exception is caught and ignored.
            if (attachEvent == null)
            {
                return;
            }
            try
            {
                string attachmentFile = this.EventAsAttach(attachEvent);
                if (attachmentFile == "")
                {
                    return;
                }

                MAPI mapiMail = new MAPI();
                mapiMail.AddAttachment(attachmentFile);
                mapiMail.AddRecipientTo("email@host.example");

                // The mail subject is the event summary and the body its description, or empty
                // text when there is none.
                string description = "";
                if (attachEvent.EventData.Description != null)
                {
                    description = attachEvent.EventData.Description.Value;
                }

                mapiMail.SendMailPopup((string)attachEvent.EventData.Summary, description);
            }
            catch (Exception)
            {
            }
        }

        private string EventAsAttach(CalendarEvent attachEvent)
        {
            // The event's current iCalendar is saved so the finally block can set Parent back
            // after the component is added to a temporary calendar, whether serialization succeeds
            // or fails.
            var oriParent = attachEvent.EventData.iCalendar;
            string filename = "";
            try
            {
                string summary = (string)attachEvent.ObjOccurrence.Component.Summary;
                if (summary != null)
                {
                    // Characters not allowed in file names become underscores; e.g. a summary "Q1:
                    // plan" gives "Q1_ plan.ics" in the temp folder.
                    foreach (char invalidChar in Path.GetInvalidFileNameChars())
                    {
                        summary = summary.Replace(invalidChar, '_');
                    }
                }
                filename = Path.GetTempPath() + summary + ".ics";
                // An older file of the same name is deleted before serializing.
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                // Only this occurrence's component is serialized, inside a new calendar, so the
                // file holds just this event.
                var tmpParent = new DDay.iCal.iCalendar();
                tmpParent.AddChild(attachEvent.ObjOccurrence.Component);
                iCalendarSerializer icalserializer = new iCalendarSerializer(tmpParent);
                icalserializer.Serialize(filename);
            }
            catch
            {
                // An empty name tells the caller that no file was written.
                filename = "";
            }
            finally
            {
                attachEvent.EventData.Parent = oriParent;
            }
            return filename;
        }
        #endregion

        /// <summary>
        /// Release all external resources used by the editor box
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// NOTE: The following procedure is required by Windows Form Designer
        /// must be located at this point
        /// This process can be modified using Windows Form Designer
        /// Do NOT use code editor to modify
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemForward = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemEdit,
            this.toolStripMenuItemDelete,
            this.toolStripMenuItemForward});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(134, 70);
            // 
            // toolStripMenuItemEdit
            // 
            this.toolStripMenuItemEdit.Name = "toolStripMenuItemEdit";
            this.toolStripMenuItemEdit.Size = new System.Drawing.Size(133, 22);
            this.toolStripMenuItemEdit.Text = "Edit";
            this.toolStripMenuItemEdit.Click += new System.EventHandler(this.toolStripMenuItemEdit_Click);
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            this.toolStripMenuItemDelete.Size = new System.Drawing.Size(133, 22);
            this.toolStripMenuItemDelete.Text = "Delete";
            this.toolStripMenuItemDelete.Click += new System.EventHandler(this.toolStripMenuItemDelete_Click);
            // 
            // toolStripMenuItemForward
            // 
            this.toolStripMenuItemForward.Name = "toolStripMenuItemForward";
            this.toolStripMenuItemForward.Size = new System.Drawing.Size(133, 22);
            this.toolStripMenuItemForward.Text = "Forward...";
            this.toolStripMenuItemForward.Click += new System.EventHandler(this.toolStripMenuItemForward_Click);
            // 
            // ListPannel
            // 
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ListPannel_MouseClick);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
