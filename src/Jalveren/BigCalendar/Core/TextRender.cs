using System.Drawing;
using System.IO;

namespace Jalveren.BigCalendar.Core
{
    /// <summary>
    /// A font with its colour and alignment, optionally on a background.
    /// </summary>
    public class TextRender : ThemeRender
    {
        /// <summary>
        /// Height of the band at the top of a month cell that holds the day number.
        /// </summary>
        private const int BackNumberHeight = 20;

        /// <summary>
        /// The font drawn with.
        /// </summary>
        public Font Font;

        /// <summary>
        /// Text colour.
        /// </summary>
        public Color Color;

        /// <summary>
        /// Fill drawn under the text; Color.Empty for none.
        /// </summary>
        public Color BackColor;

        /// <summary>
        /// Horizontal alignment.
        /// </summary>
        public StringAlignment Alignment;

        /// <summary>
        /// Vertical alignment.
        /// </summary>
        public StringAlignment LineAlignment;

        /// <summary>
        /// Draws the text on one line within the rectangle, cut with an ellipsis.
        /// </summary>
        public override void Render(string text, Rectangle rect, GdiUtils g)
        {
            if (BackColor.A > 0)
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    g.Canvas.FillRectangle(brush, rect);
                }
            }
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                format.Alignment = Alignment;
                format.LineAlignment = LineAlignment;
                format.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString(text, Font, rect, Color, format);
            }
        }

        /// <summary>
        /// Draws the image file, scaled to the rectangle's height, at its left and the text in
        /// the rest. A missing file leaves the text alone.
        /// </summary>
        public override void Render(string text, Rectangle rect, GdiUtils g, string imageFile)
        {
            if (!string.IsNullOrEmpty(imageFile) && File.Exists(imageFile))
            {
                using (Stream stream = File.OpenRead(imageFile))
                using (Image image = Image.FromStream(stream))
                {
                    g.Canvas.DrawImage(image, new Rectangle(rect.X, rect.Y, rect.Height, rect.Height));
                }
                rect.X += rect.Height;
                rect.Width -= rect.Height;
            }
            Render(text, rect, g);
        }

        /// <summary>
        /// Draws the text in the band at the top of the cell, 2 px in from its sides.
        /// </summary>
        public override void RenderBackNumber(string text, Rectangle cell, GdiUtils g)
        {
            Render(text, new Rectangle(cell.X + 2, cell.Y, cell.Width - 4, BackNumberHeight), g);
        }
    }
}
