/*
 * Draws a calendar node with an add button to the right of its text. TextRect takes one ItemHeight
 * off the width of the base text area, and BtnRect places a rectangle of that width just after the
 * shortened text, so the button fills the space given up. Display draws the button image only
 * while the mouse is over the node, centred in BtnRect, and then does the base drawing.
 * IsPointInButtonAdd moves BtnRect by the view's content origin and scroll position before testing
 * the point.
 */
using System;
using System.Drawing;
using System.Linq;

namespace BelroFen.GUI
{
    public class TaskTreeNodeCalendar : TaskTreeNode
    {
        private Image imgBtn;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TaskTreeNodeCalendar(TaskTreeView treeView, Kernel.Calendars.CalendarInfo info)
            : base(treeView, null, BelroFen.GUI.TaskTreeNode.NodeType.NodeTodo, -1)
        {
            Type = NodeType.NodeCalendar;
            Attached = info;
            Text = info.Name;
            EnableImage = true;
            EnableSelect = false;
            EnableDrag = false;
        }

        /// <summary>
        /// button
        /// </summary>
        public System.Drawing.Image AddBtnImg
        {
            get
            {
                return imgBtn;
            }
            set
            {
                imgBtn = value;
            }
        }

        /// <summary>
        /// rectangle of add button
        /// </summary>
        public Rectangle BtnRect
        {
            get
            {
                Rectangle textRect = TextRect;
                // Copies the shortened text rectangle and shifts it right by its own width; with X
                // 20 and width 100, the button starts at X 120 and is ItemHeight wide.
                Rectangle rectAdd = new Rectangle(textRect.X, textRect.Y, textRect.Width, textRect.Height);
                rectAdd.Offset(rectAdd.Width, 0);
                rectAdd.Width = treeView.ItemHeight;

                return rectAdd;
            }
        }

        /// <summary>
        /// rectangle of text, leaving room for the add button
        /// </summary>
        public override Rectangle TextRect
        {
            get
            {
                // initial rectangle
                Rectangle rectText = base.TextRect;
                rectText.Width -= treeView.ItemHeight;
                return rectText;
            }
        }

        /// <summary>
        /// display on graphics
        /// </summary>
        /// <param name="graphics"></param>
        public override void Display(Graphics graphics)
        {
            if (imgBtn != null && IsMouseEnter)
            {
                Rectangle srcAdd = BtnRect;
                //计算图型位置
                if (imgBtn.Width < srcAdd.Width)
                {
                    // Centres a narrower image horizontally; a 20-wide rectangle and a 16-wide
                    // image give an offset of 2 and a width of 16.
                    srcAdd.Offset((srcAdd.Width - imgBtn.Width) / 2, 0);
                    srcAdd.Width = imgBtn.Width;
                }
                if (imgBtn.Height < srcAdd.Height)
                {
                    srcAdd.Offset(0, (srcAdd.Height - imgBtn.Height) / 2);
                    srcAdd.Height = imgBtn.Height;
                }

                graphics.DrawImage(imgBtn, srcAdd);
            }

            base.Display(graphics);
        }

        /// <summary>
        /// determine that point is in button
        /// </summary>
        /// <param name="point">point to test</param>
        /// <returns>result if point in button, true if it is in</returns>
        public override bool IsPointInButtonAdd(Point point)
        {
            // initial rectangle
            Rectangle rectAdd = BtnRect;
            // The rectangle is moved to the view's content origin and then up by the scroll
            // position, so a view scrolled by 30 moves the button 30 up.
            rectAdd.Offset(treeView.ContentBounds.Location);
            rectAdd.Offset(0, -treeView.ScrollPosition);

            if (rectAdd.Contains(point)) return true;

            return false;
        }
    }
}
