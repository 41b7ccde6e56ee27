using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Jalveren.BigCalendar.Controls;

namespace Jalveren.BigCalendar.Core
{
    /// <summary>
    /// Drawing helper around one Graphics: made for one draw pass on an off-screen bitmap (or on
    /// a Graphics handed in by a paint event) and disposed afterwards.
    /// </summary>
    public class GdiUtils : IDisposable
    {
        private Graphics canvas;
        private bool ownsCanvas;
        private Font font = new Font("Arial", 9);

        /// <summary>
        /// Draws on the given bitmap.
        /// </summary>
        public GdiUtils(Bitmap bmp)
        {
            canvas = Graphics.FromImage(bmp);
            canvas.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            ownsCanvas = true;
        }

        /// <summary>
        /// Draws on a Graphics owned by the caller; Dispose leaves it open.
        /// </summary>
        public GdiUtils(Graphics g)
        {
            canvas = g;
            ownsCanvas = false;
        }

        /// <summary>
        /// The Graphics drawn on.
        /// </summary>
        public Graphics Canvas
        {
            get { return canvas; }
        }

        /// <summary>
        /// Sets the font used by the DrawString overloads that take none.
        /// </summary>
        public void SetFont(string family, float size)
        {
            font.Dispose();
            font = new Font(family, size);
        }

        /// <summary>
        /// Fills a rounded rectangle in the event's colour. A selected event is filled solid
        /// (otherwise slightly transparent), drawBorder outlines it in a darker shade, and shadow
        /// puts a grey shadow under it.
        /// </summary>
        public void DrawRoundRect(Rectangle rect, int radius, Color color, bool selected, bool drawBorder, bool shadow)
        {
            if (rect.Width < 1 || rect.Height < 1)
            {
                return;
            }
            if (radius * 2 > rect.Width || radius * 2 > rect.Height)
            {
                radius = Math.Min(rect.Width, rect.Height) / 2;
            }
            SmoothingMode oldMode = canvas.SmoothingMode;
            canvas.SmoothingMode = SmoothingMode.AntiAlias;
            if (shadow)
            {
                using (GraphicsPath shadowPath = RoundedRectangle.Create(rect.X + 2, rect.Y + 2, rect.Width, rect.Height, radius))
                using (SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(80, Color.Black)))
                {
                    canvas.FillPath(shadowBrush, shadowPath);
                }
            }
            using (GraphicsPath path = RoundedRectangle.Create(rect, radius))
            {
                using (SolidBrush brush = new SolidBrush(selected ? color : Color.FromArgb(200, color)))
                {
                    canvas.FillPath(brush, path);
                }
                if (drawBorder)
                {
                    using (Pen pen = new Pen(System.Windows.Forms.ControlPaint.Dark(color), 2))
                    {
                        canvas.DrawPath(pen, path);
                    }
                }
            }
            canvas.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Draws text in the given font and colour within the rectangle.
        /// </summary>
        public void DrawString(string text, Font textFont, Rectangle rect, Color color, StringFormat format)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                canvas.DrawString(text, textFont, brush, rect, format);
            }
        }

        /// <summary>
        /// Draws text in the current font.
        /// </summary>
        public void DrawString(string text, Rectangle rect, Color color, StringFormat format)
        {
            DrawString(text, font, rect, color, format);
        }

        /// <summary>
        /// Draws text in the current font, left and top aligned.
        /// </summary>
        public void DrawString(string text, Rectangle rect, Color color)
        {
            using (StringFormat format = new StringFormat())
            {
                DrawString(text, font, rect, color, format);
            }
        }

        /// <summary>
        /// Height in pixels of the text in the current font, wrapped to the rectangle's width.
        /// </summary>
        public int GetStringHeight(string text, Rectangle rect)
        {
            SizeF size = canvas.MeasureString(text, font, Math.Max(rect.Width, 1));
            return (int)Math.Ceiling(size.Height);
        }

        /// <summary>
        /// Fills a small round dot within the rectangle.
        /// </summary>
        public void DrawDot(Rectangle rect, Color color)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                canvas.FillEllipse(brush, rect);
            }
        }

        /// <summary>
        /// The part of bounds that the text takes in the current font, starting at its top left:
        /// the area a click must hit to start editing the title.
        /// </summary>
        public Rectangle CalcEventTextRect(string text, Rectangle bounds)
        {
            SizeF size = canvas.MeasureString(text, font, Math.Max(bounds.Width, 1));
            int width = Math.Min((int)Math.Ceiling(size.Width), bounds.Width);
            int height = Math.Min((int)Math.Ceiling(size.Height), bounds.Height);
            return new Rectangle(bounds.X, bounds.Y, width, height);
        }

        /// <summary>
        /// Releases the font, and the Graphics when this object made it.
        /// </summary>
        public void Dispose()
        {
            font.Dispose();
            if (ownsCanvas)
            {
                canvas.Dispose();
            }
        }
    }
}
