using System.Drawing;

namespace Jalveren.BigCalendar.Core
{
    /// <summary>
    /// One drawable part of a view (a background, a border, a font). Each kind of part draws
    /// what it knows and ignores the other calls.
    /// </summary>
    public abstract class BaseElementRender
    {
        /// <summary>
        /// The element's name in the theme, e.g. "CellBorder".
        /// </summary>
        public string Name;

        /// <summary>
        /// Fills and/or outlines the rectangle.
        /// </summary>
        public virtual void Render(Rectangle rect, GdiUtils g)
        {
        }

        /// <summary>
        /// Draws a line between the two points.
        /// </summary>
        public virtual void Render(Point from, Point to, GdiUtils g)
        {
        }

        /// <summary>
        /// Draws the text within the rectangle.
        /// </summary>
        public virtual void Render(string text, Rectangle rect, GdiUtils g)
        {
        }

        /// <summary>
        /// Draws the image file (when it exists) at the left of the rectangle and the text beside it.
        /// </summary>
        public virtual void Render(string text, Rectangle rect, GdiUtils g, string imageFile)
        {
        }
    }
}
