using System;
using System.Windows.Forms;
using Jalveren.BigCalendar.Controls;
using Jalveren.BigCalendar.Core;

namespace Jalveren.BigCalendar.Forms
{
    /// <summary>
    /// The view header of the explorer window (month title, week days with weather, the day,
    /// the list range with its OK button, the search title).
    /// </summary>
    public partial class MainForm
    {
        private HeaderPanel headerPanel;

        /// <summary>
        /// Puts the header between the tool bar and the view.
        /// </summary>
        partial void CreateHeader()
        {
            headerPanel = new HeaderPanel();
            headerPanel.Name = "headerPanel";
            headerPanel.Dock = DockStyle.Top;
            headerPanel.ConfirmEvent += new HeaderPanel.ConfirmEventHandler(headerPanel_ConfirmEvent);
            Controls.Add(headerPanel);
            // Docking goes from the back of the z-order: the tool bar first, then the header.
            Controls.SetChildIndex(headerPanel, Controls.GetChildIndex(toolStrip));
        }

        /// <summary>
        /// Lays the header out for the view and the current date.
        /// </summary>
        partial void ShowHeader(ViewType view)
        {
            CalendarView layout = headerPanel.InternalCalendarView;
            layout.View = view;
            layout.GotoADay(currentDate);
            headerPanel.View = view;
            headerPanel.UpdateSelf();
        }

        /// <summary>
        /// OK of the list range: lists the days from..to picked in the header.
        /// </summary>
        private void headerPanel_ConfirmEvent(object sender, MouseEventArgs e)
        {
            ListRange(headerPanel.FromDate, headerPanel.ToDate);
        }
    }
}
