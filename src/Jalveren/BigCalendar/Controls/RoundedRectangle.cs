/*
 * Builds a closed GraphicsPath that outlines a rectangle, with the chosen corners rounded by
 * quarter-circle arcs of a given radius. The main Create walks the outline clockwise from the
 * top-left. Each corner is either an arc or two straight lines that meet at the square corner, and
 * straight edges join the corners. The other overloads fill in defaults: every corner, then a
 * radius of 5. The Rectangle overloads unpack X, Y, Width and Height. The caller owns the returned
 * path, which is IDisposable.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Jalveren.BigCalendar.Controls
{
    public abstract class RoundedRectangle
    {
        /// <summary>
        /// Bit flags that can be combined; All is 1+2+4+8 = 15.
        /// </summary>
        public enum RectangleCorners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = TopLeft + TopRight + BottomLeft + BottomRight
        }

        /// <summary>
        /// Worked example: x=0, y=0, width=100, height=50, radius=5 gives xw=100, yh=50, r2=10,
        /// xwr2=90, yhr2=40, so the top-right arc sits in the box (90,0,10,10). The radius is not
        /// clamped against the width or height.
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
        {
            int xw = x + width;
            int yh = y + height;
            int xwr = xw - radius;
            int yhr = yh - radius;
            int xr = x + radius;
            int yr = y + radius;
            int r2 = radius * 2;
            int xwr2 = xw - r2;
            int yhr2 = yh - r2;
            GraphicsPath p = new GraphicsPath();
            p.StartFigure();
            // A corner is rounded only when its flag bit is set in corners.
            if (((int)RectangleCorners.TopLeft & (int)corners) == (int)RectangleCorners.TopLeft)
                p.AddArc(x, y, r2, r2, 180, 90);
            else
            {
                // For a square corner the lines start where the arc would have started (yr) and
                // end where it would have ended (xr), so the next straight edge joins at the same
                // point in both cases.
                p.AddLine(x, yr, x, y);
                p.AddLine(x, y, xr, y);
            }
            p.AddLine(xr, y, xwr, y);
            // GDI+ measures angles clockwise from the positive x axis, so starting at 270 and
            // sweeping 90 traces the top-right quarter.
            if (((int)RectangleCorners.TopRight & (int)corners) == (int)RectangleCorners.TopRight)
                p.AddArc(xwr2, y, r2, r2, 270, 90);
            else
            {
                p.AddLine(xwr, y, xw, y);
                p.AddLine(xw, y, xw, yr);
            }
            p.AddLine(xw, yr, xw, yhr);
            if (((int)RectangleCorners.BottomRight & (int)corners) == (int)RectangleCorners.BottomRight)
                p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
            else
            {
                p.AddLine(xw, yhr, xw, yh);
                p.AddLine(xw, yh, xwr, yh);
            }
            p.AddLine(xwr, yh, xr, yh);
            if (((int)RectangleCorners.BottomLeft & (int)corners) == (int)RectangleCorners.BottomLeft)
                p.AddArc(x, yhr2, r2, r2, 90, 90);
            else
            {
                p.AddLine(xr, yh, x, yh);
                p.AddLine(x, yh, x, yhr);
            }
            p.AddLine(x, yhr, x, yr);
            // Closing the figure joins the last edge back to the start point at (x, yr).
            p.CloseFigure();
            return p;
        }

        public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c)
        => Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c);

        public static GraphicsPath Create(int x, int y, int width, int height, int radius)
        => Create(x, y, width, height, radius, RectangleCorners.All);

        public static GraphicsPath Create(Rectangle rect, int radius)
        => Create(rect.X, rect.Y, rect.Width, rect.Height, radius);

        public static GraphicsPath Create(int x, int y, int width, int height)
        => Create(x, y, width, height, 5);

        public static GraphicsPath Create(Rectangle rect)
        => Create(rect.X, rect.Y, rect.Width, rect.Height);

    }
}
