using System.Windows.Forms;
using BelroFen.GUI;

namespace Jalveren.BigCalendar.Controls
{
    /// <summary>
    /// A panel that takes the keyboard focus when pressed (so it gets the Delete key) and knows
    /// whether it was the last one pressed among its siblings (isFocusOn: only that one takes
    /// new and pasted events).
    /// </summary>
    public class SelectablePanel : GControl
    {
        /// <summary>
        /// Set when the panel is pressed; the host clears it when a sibling panel is pressed.
        /// </summary>
        protected bool isFocusOn;

        /// <summary>
        /// Makes the panel able to take the focus.
        /// </summary>
        public SelectablePanel()
        {
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
        }

        /// <summary>
        /// Whether this panel was the last pressed one; the host clears it on the other panels.
        /// </summary>
        public bool IsFocusOn
        {
            get { return isFocusOn; }
            set { isFocusOn = value; }
        }

        /// <summary>
        /// Tells the desktop panels that the big calendar changed calendar data, so they reload it.
        /// </summary>
        public static void RefreshiCalendar()
        {
            FormParent.ShouldRefresh(RefreshType.All);
        }

        /// <summary>
        /// Takes the focus before the subclasses handle the press.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }
    }
}
