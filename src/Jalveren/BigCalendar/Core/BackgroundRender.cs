using System.Drawing;

namespace Jalveren.BigCalendar.Core
{
    /// <summary>
    /// A fill and/or a border; its border colour also draws lines.
    /// </summary>
    public class BackgroundRender : ThemeRender
    {
        /// <summary>
        /// Fill colour; Color.Empty for none.
        /// </summary>
        public Color BackColor;

        /// <summary>
        /// Border and line colour; Color.Empty for none.
        /// </summary>
        public Color BorderColor;

        /// <summary>
        /// Fills the rectangle, then outlines it inside its bounds.
        /// </summary>
        public override void Render(Rectangle rect, GdiUtils g)
        {
            if (BackColor.A > 0)
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    g.Canvas.FillRectangle(brush, rect);
                }
            }
            if (BorderColor.A > 0)
            {
                using (Pen pen = new Pen(BorderColor))
                {
                    g.Canvas.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }
            }
        }

        /// <summary>
        /// Draws a line in the border colour.
        /// </summary>
        public override void Render(Point from, Point to, GdiUtils g)
        {
            if (BorderColor.A > 0)
            {
                using (Pen pen = new Pen(BorderColor))
                {
                    g.Canvas.DrawLine(pen, from, to);
                }
            }
        }
    }
}
