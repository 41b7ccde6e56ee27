/*
 * Lays out and paints a legend of the active calendars, each entry a small colour swatch followed
 * by the calendar name, wrapped into rows that fit a given width. DrawTitleAreaLoad must run
 * before DrawTitle. It rebuilds, in order, the names and colours, their measured sizes, their
 * positions and the final rectangles, and DrawTitle reads these lists by the same index. getRow
 * reports how many row entries the last layout produced.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

using BelroFen.Kernel.Calendars;

namespace Jalveren.BigCalendar.Controls
{
    internal class DrawTitleArea
    {
        #region Variable
        //Calendar name, title size, and ...

        private List<int> CountRow = new List<int>();

        /// <summary>
        /// CalName, CalColor, TitleSize, TitleLocation and rectDrawTitle are parallel lists: entry
        /// i of each belongs to the same calendar.
        /// </summary>
        private List<string> CalName = new List<string>();
        private List<Color> CalColor = new List<Color>();
        private List<Size> TitleSize = new List<Size>();
        private List<Point> TitleLocation = new List<Point>();

        private List<Rectangle> rectDrawTitle = new List<Rectangle>();

        private Font DrawFont;  //Form's Font
        #endregion

        #region method

        //return the row count
        public int getRow()
        {
            return CountRow.Count;
        }
        #endregion
        #region function
        public void DrawTitleAreaLoad(CalendarManager obj, Graphics g, Font font, int width, int space, int height)
        {
            //Every time testing the window size. so we are not use one function to deal with this problem.
            this.DrawFont = font;
            // Each step clears its own list and builds on the previous step's output, so the order
            // of these calls matters.
            InitNameAndColor(obj);
            getTitleSize(g, font, space, height);
            getRowCountPoint(width, height);
            InitDrawRectangleList();
        }
        //ordinary painting
        public void DrawTitle(Graphics g)
        {
            for (int i = 0; i < CalColor.Count; i++)
            {
                // The swatch is 5 by 15 pixels at the rectangle's top-left, with the name drawn 10
                // pixels to its right; the brush is disposed each pass.
                SolidBrush swatch = new SolidBrush(this.CalColor[i]);
                g.FillRectangle(
                    swatch,
                    this.rectDrawTitle[i].X,
                    this.rectDrawTitle[i].Y,
                    5,
                    15);
                swatch.Dispose();
                g.DrawString(
                    this.CalName[i],
                    DrawFont, Brushes.Black,
                    this.rectDrawTitle[i].X + 10,
                    this.rectDrawTitle[i].Y);
            }
        }

        public void DrawTitle(Graphics g, Rectangle rect)
        {
            // Same as the other overload but shifted by rect's position, with a swatch 10 pixels
            // high instead of 15.
            for (int i = 0; i < CalColor.Count; i++)
            {
                SolidBrush swatch = new SolidBrush(this.CalColor[i]);
                g.FillRectangle(
                    swatch,
                    this.rectDrawTitle[i].X + rect.X,
                    this.rectDrawTitle[i].Y + rect.Y,
                    5,
                    10);
                swatch.Dispose();
                g.DrawString(
                    this.CalName[i],
                    DrawFont, Brushes.Black,
                    this.rectDrawTitle[i].X + rect.X + 10,
                    this.rectDrawTitle[i].Y + rect.Y);
            }
        }

        //Calendar Name and Color Init
        private void InitNameAndColor(CalendarManager objCal)
        {
            //Remove the original data before getting the data
            CalName.Clear();
            CalColor.Clear();
            //Init calendar name and color
            foreach (var cat in objCal.ListCategory)
            {
                foreach (var item in cat.ListItem)
                {
                    // Only active items are kept, in category order, and colour and name are added
                    // together so their indexes stay matched.
                    if (item.IsActive)
                    {
                        CalColor.Add(item.Color);
                        CalName.Add(item.Name);
                    }
                }
            }
        }

        //Calendar Title Size(token according to the string's length)
        private void getTitleSize(Graphics g, Font font, int space, int height)
        {
            TitleSize.Clear();
            foreach (var item in CalName)
            {
                // Width is the measured text width truncated to an int plus space; e.g. 63.7 and a
                // space of 10 give 73. Every entry gets the same height.
                var width = (int)(g.MeasureString(item, font).Width) + space;
                TitleSize.Add(new Size(width, height));
            }
        }

        //Calendar Title Row
        private void getRowCountPoint(int width, int height)
        {
            CountRow.Clear();
            TitleLocation.Clear();

            // x and y are the next position, starting at a 20-pixel margin; i is the width used on
            // the current row, g the 1-based index of the item and countrow the running count
            // stored per row in CountRow.
            int countrow = 1, g = 1, i = 0, x = 20, y = 20;
            foreach (var item in TitleSize)
            {
                // An item wider than the whole row is placed at the left margin on a line of its
                // own, and y moves down.
                if (item.Width > width)
                {
                    this.CountRow.Add(countrow);
                    countrow = 1;
                    if (g == 1)
                    {
                        this.TitleLocation.Add(new Point(x, y));
                        y += height;
                    }
                    else
                    {
                        i = 0;
                        this.CountRow.Add(countrow);
                        x = 20;
                        y += height;
                        this.TitleLocation.Add(new Point(x, y));
                        y += height;
                    }
                }
                else
                {
                    // Worked example, width 200 and three items 80 wide: the first goes at (20,20)
                    // and the second at (100,20). The third brings i to 240, so it wraps to (20,
                    // 20 + height). CountRow records 3 for the first row and, since the third item
                    // is last, 1 for the second, so getRow returns 2.
                    i += item.Width;
                    if (i > width)
                    {
                        this.CountRow.Add(countrow);
                        countrow = 1;
                        x = 20;
                        y += height;
                        this.TitleLocation.Add(new Point(x, y));
                        i = item.Width;
                        x += i;
                    }
                    else
                    {
                        this.TitleLocation.Add(new Point(x, y));
                        x = i + 20;
                        countrow++;
                    }
                    // The last item closes the final row, since no later wrap would record it.
                    if (g == this.TitleSize.Count)
                    {
                        this.CountRow.Add(countrow);
                    }
                }
                g++;
            }
        }

        //Point Array from calendar name point and size.
        private void InitDrawRectangleList()
        {
            rectDrawTitle.Clear();
            for (int i = 0; i < CalColor.Count; i++)
            {
                // Every branch of getRowCountPoint adds exactly one location per item, so index i
                // lines up with TitleSize and CalColor.
                rectDrawTitle.Add(new Rectangle(TitleLocation[i], TitleSize[i]));
            }
        }
        #endregion
    }
}
