using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BelroFen.GUI
{
    #region Delegates

    /// <summary>
    /// a node was clicked
    /// </summary>
    public delegate void ClickEvent(MouseEventArgs e, TaskTreeNode node);

    /// <summary>
    /// a task was double-clicked
    /// </summary>
    public delegate void DoubleClickEvent(MouseEventArgs e, TaskTreeNode node);

    /// <summary>
    /// the mouse moved onto another node (null: onto no node)
    /// </summary>
    public delegate void MouseEnterEvent(MouseEventArgs e, TaskTreeNode node);

    /// <summary>
    /// the tree must be drawn again
    /// </summary>
    public delegate void ReDrawEvent();

    /// <summary>
    /// the tree was scrolled
    /// </summary>
    public delegate void ScrollBarEvent();

    /// <summary>
    /// the selected node changed
    /// </summary>
    public delegate void SelectEvent();

    /// <summary>
    /// node was moved (already done) from oldParent to newParent
    /// </summary>
    public delegate void DragMoveEvent(TaskTreeNode node, TaskTreeNode newParent, TaskTreeNode oldParent);

    /// <summary>
    /// the check box of node was clicked
    /// </summary>
    public delegate void CheckBoxEvent(TaskTreeNode node, List<TaskTreeNode> children);

    /// <summary>
    /// the add button of a calendar heading was clicked
    /// </summary>
    public delegate void AddButtonEvent(TaskTreeNode node);

    #endregion

    /// <summary>
    /// The task list of the to-do panel. It is not a control: the panel forwards its mouse
    /// events and lets it draw into the panel's bitmap. Headings are its root nodes, tasks hang
    /// below them.
    /// </summary>
    public class TaskTreeView : TaskTree
    {
        #region Variable Declaration

        private const int ScrollBarWidth = 6;
        private const int DragThreshold = 4;

        private IntPtr ownerHandle;
        private Point location = Point.Empty;
        private int width = 0;
        private int height = 0;
        private int itemHeight = 18;
        private int indent = 12;
        private int scrollPosition = 0;

        private TaskTreeNode mouseEnterNode;
        private TaskTreeNode selectedNode;

        // node pressed with the left button, and where
        private TaskTreeNode downNode;
        private Point downPoint;
        private bool isDragging = false;
        private bool isScrolling = false;
        private bool suppressClick = false;
        private int scrollGrabOffset = 0;

        // drop place shown while dragging
        private TaskTreeNode dropParent;
        private int dropIndex = -1;
        private int dropLineY = -1;

        /// <summary>
        /// image of a ticked check box
        /// </summary>
        public Image ImgCkBoxChecked;

        /// <summary>
        /// image of an empty check box
        /// </summary>
        public Image ImgCkBoxUnchecked;

        /// <summary>
        /// raised when a node is clicked
        /// </summary>
        public ClickEvent ClickEventHandler;

        /// <summary>
        /// raised when a task is double-clicked
        /// </summary>
        public DoubleClickEvent DoubleClickEventHandler;

        /// <summary>
        /// raised when the mouse moves onto another node
        /// </summary>
        public MouseEnterEvent MouseEnterEventHandler;

        /// <summary>
        /// raised when the tree must be drawn again
        /// </summary>
        public ReDrawEvent ReDrawEventHandler;

        /// <summary>
        /// raised when the tree was scrolled
        /// </summary>
        public ScrollBarEvent ScrollBarEventHandler;

        /// <summary>
        /// raised when the selection changed
        /// </summary>
        public SelectEvent SelectEventHandler;

        /// <summary>
        /// raised after a node was moved by dragging, Indent or Unindent
        /// </summary>
        public DragMoveEvent DragMoveEventHandler;

        /// <summary>
        /// raised when a check box was clicked
        /// </summary>
        public CheckBoxEvent CheckBoxEventHandler;

        /// <summary>
        /// raised when the add button of a heading was clicked
        /// </summary>
        public AddButtonEvent AddButtonEventHandler;

        #endregion

        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ownerHandle">handle of the window the tree is drawn in</param>
        public TaskTreeView(IntPtr ownerHandle)
        {
            this.ownerHandle = ownerHandle;
        }

        #endregion

        #region Properties

        /// <summary>
        /// position of the tree inside the form
        /// </summary>
        public Point Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// width of the tree
        /// </summary>
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// height of the tree, set by AdjustHeight
        /// </summary>
        public int Height
        {
            get { return height; }
        }

        /// <summary>
        /// height of one row
        /// </summary>
        public int ItemHeight
        {
            get { return itemHeight; }
        }

        /// <summary>
        /// width of one indent level
        /// </summary>
        public int IndentWidth
        {
            get { return indent; }
        }

        /// <summary>
        /// the area rows are drawn in, in form coordinates (without the scroll bar)
        /// </summary>
        public Rectangle ContentBounds
        {
            get
            {
                return new Rectangle(location, new Size(Math.Max(0, width - (NeedScrollBar ? ScrollBarWidth : 0)), height));
            }
        }

        /// <summary>
        /// vertical scroll offset in pixels
        /// </summary>
        public int ScrollPosition
        {
            get { return scrollPosition; }
            set { scrollPosition = Math.Max(0, Math.Min(value, MaxScroll)); }
        }

        /// <summary>
        /// the node under the mouse
        /// </summary>
        public TaskTreeNode MouseEnterNode
        {
            get { return mouseEnterNode; }
        }

        /// <summary>
        /// the selected node
        /// </summary>
        public TaskTreeNode SelectedNode
        {
            get { return selectedNode; }
        }

        private int ContentHeight
        {
            get { return GetVisibleNodes().Count * itemHeight; }
        }

        private int MaxScroll
        {
            get { return Math.Max(0, ContentHeight - height); }
        }

        private bool NeedScrollBar
        {
            get { return ContentHeight > height; }
        }

        private Rectangle ScrollBarRect
        {
            get { return new Rectangle(location.X + width - ScrollBarWidth, location.Y, ScrollBarWidth, height); }
        }

        private Rectangle ScrollThumbRect
        {
            get
            {
                Rectangle bar = ScrollBarRect;
                int content = Math.Max(1, ContentHeight);
                int thumb = Math.Max(itemHeight / 2, bar.Height * bar.Height / content);
                int top = (MaxScroll == 0) ? 0 : (bar.Height - thumb) * scrollPosition / MaxScroll;
                return new Rectangle(bar.X, bar.Y + top, bar.Width, thumb);
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// clear all nodes
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            mouseEnterNode = null;
            selectedNode = null;
            downNode = null;
            isDragging = false;
            dropParent = null;
            dropIndex = -1;
        }

        /// <summary>
        /// Sets the row height from the font and the tree height for at most maxVisibleItems rows.
        /// </summary>
        /// <param name="maxVisibleItems">largest number of rows shown without scrolling</param>
        /// <param name="measureFont">font the rows are measured with</param>
        public void AdjustHeight(int maxVisibleItems, Font measureFont)
        {
            itemHeight = Math.Max(16, TextRenderer.MeasureText("22", measureFont).Height + 2);
            int rows = GetVisibleNodes().Count;
            if (maxVisibleItems > 0 && rows > maxVisibleItems)
            {
                rows = maxVisibleItems;
            }
            height = rows * itemHeight;
            ScrollPosition = scrollPosition;
            Layout();
        }

        /// <summary>
        /// the rows shown, top to bottom: every node whose ancestors are expanded
        /// </summary>
        public List<TaskTreeNode> GetVisibleNodes()
        {
            List<TaskTreeNode> list = new List<TaskTreeNode>();
            AddVisible(this, list);
            return list;
        }

        private static void AddVisible(TaskTree tree, List<TaskTreeNode> list)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                TaskTreeNode node = tree[i];
                list.Add(node);
                if (node.Expanded)
                {
                    AddVisible(node, list);
                }
            }
        }

        private void Layout()
        {
            int rowWidth = ContentBounds.Width;
            int row = 0;
            foreach (TaskTreeNode node in GetVisibleNodes())
            {
                int x = node.Level * indent;
                node.Bounds = new Rectangle(x, row * itemHeight, Math.Max(0, rowWidth - x), itemHeight);
                row++;
            }
        }

        private Point ToContent(Point pointInForm)
        {
            return new Point(pointInForm.X - location.X, pointInForm.Y - location.Y + scrollPosition);
        }

        /// <summary>
        /// the row at a point in form coordinates, or null
        /// </summary>
        public TaskTreeNode HitTest(Point pointInForm)
        {
            if (!ContentBounds.Contains(pointInForm))
            {
                return null;
            }
            List<TaskTreeNode> visible = GetVisibleNodes();
            int row = ToContent(pointInForm).Y / itemHeight;
            return (row >= 0 && row < visible.Count) ? visible[row] : null;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws the visible rows, the drop mark and the scroll bar into graphics (the form's
        /// bitmap).
        /// </summary>
        /// <param name="graphics">graphics of the form's bitmap</param>
        /// <param name="mouseInClient">mouse position in form coordinates</param>
        public void Display(Graphics graphics, Point mouseInClient)
        {
            Layout();
            Rectangle content = ContentBounds;
            if (content.Width <= 0 || content.Height <= 0)
            {
                return;
            }

            System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
            graphics.SetClip(content);
            graphics.TranslateTransform(content.X, content.Y - scrollPosition);

            foreach (TaskTreeNode node in GetVisibleNodes())
            {
                if (node.Bounds.Bottom < scrollPosition || node.Bounds.Top > scrollPosition + height)
                {
                    continue;
                }
                node.Display(graphics);
            }

            if (isDragging && dropLineY >= 0)
            {
                using (Pen pen = new Pen(Color.RoyalBlue, 2))
                {
                    int x = (dropParent == null) ? 0 : (dropParent.Level + 1) * indent;
                    graphics.DrawLine(pen, x, dropLineY, content.Width, dropLineY);
                }
            }
            graphics.Restore(state);

            if (NeedScrollBar)
            {
                using (Brush bar = new SolidBrush(Color.FromArgb(40, Color.Gray)))
                using (Brush thumb = new SolidBrush(Color.FromArgb(140, Color.Gray)))
                {
                    graphics.FillRectangle(bar, ScrollBarRect);
                    graphics.FillRectangle(thumb, ScrollThumbRect);
                }
            }
        }

        private void ReDraw()
        {
            if (ReDrawEventHandler != null)
            {
                ReDrawEventHandler();
            }
        }

        #endregion

        #region Mouse

        /// <summary>
        /// click: expand box, check box, add button, selection, then ClickEventHandler
        /// </summary>
        public void MouseClick(MouseEventArgs e)
        {
            // the click that ends a drag is not a click on a node
            if (suppressClick)
            {
                suppressClick = false;
                return;
            }

            TaskTreeNode node = HitTest(e.Location);
            SetMouseEnterNode(e, node);
            if (node == null)
            {
                return;
            }

            Point p = ToContent(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                if (node.IsPointInExpand(p))
                {
                    node.Expanded = !node.Expanded;
                    ScrollPosition = scrollPosition;
                    ReDraw();
                    return;
                }
                if (node.IsPointInButtonAdd(e.Location))
                {
                    if (AddButtonEventHandler != null)
                    {
                        AddButtonEventHandler(node);
                    }
                    return;
                }
                if (node.IsPointInCheckBox(p))
                {
                    if (CheckBoxEventHandler != null)
                    {
                        List<TaskTreeNode> children = new List<TaskTreeNode>();
                        for (int i = 0; i < node.Count; i++)
                        {
                            children.Add(node[i]);
                        }
                        CheckBoxEventHandler(node, children);
                    }
                    ReDraw();
                    return;
                }
            }

            if (node.EnableSelect && selectedNode != node)
            {
                selectedNode = node;
                if (SelectEventHandler != null)
                {
                    SelectEventHandler();
                }
            }

            if (ClickEventHandler != null)
            {
                ClickEventHandler(e, node);
            }
        }

        /// <summary>
        /// double-click on a task: DoubleClickEventHandler
        /// </summary>
        public void MouseDoubleClick(MouseEventArgs e)
        {
            TaskTreeNode node = HitTest(e.Location);
            if (node == null || node.Type != TaskTreeNode.NodeType.NodeTodo)
            {
                return;
            }
            if (node.IsPointInCheckBox(ToContent(e.Location)))
            {
                return;
            }
            if (DoubleClickEventHandler != null)
            {
                DoubleClickEventHandler(e, node);
            }
        }

        /// <summary>
        /// press: starts scrolling on the scroll bar or a possible drag on a node
        /// </summary>
        /// <returns>true if the tree took the press</returns>
        public bool MouseDown(MouseEventArgs e)
        {
            if (NeedScrollBar && ScrollBarRect.Contains(e.Location))
            {
                if (e.Button == MouseButtons.Left)
                {
                    Rectangle thumb = ScrollThumbRect;
                    if (!thumb.Contains(e.Location))
                    {
                        // a press beside the thumb pages towards it
                        ScrollPosition = scrollPosition + (e.Y < thumb.Top ? -height : height);
                        thumb = ScrollThumbRect;
                        RaiseScroll();
                    }
                    isScrolling = true;
                    scrollGrabOffset = e.Y - thumb.Top;
                }
                return true;
            }

            TaskTreeNode node = HitTest(e.Location);
            if (node == null)
            {
                return false;
            }
            if (e.Button == MouseButtons.Left)
            {
                downNode = node;
                downPoint = e.Location;
                isDragging = false;
            }
            return true;
        }

        /// <summary>
        /// move: scroll bar, drag, or hover
        /// </summary>
        /// <returns>true if the tree took the move</returns>
        public bool MouseMove(MouseEventArgs e)
        {
            if (isScrolling)
            {
                Rectangle bar = ScrollBarRect;
                int thumb = ScrollThumbRect.Height;
                int range = bar.Height - thumb;
                if (range > 0)
                {
                    ScrollPosition = (e.Y - scrollGrabOffset - bar.Top) * MaxScroll / range;
                    RaiseScroll();
                }
                return true;
            }

            if (downNode != null && e.Button == MouseButtons.Left && downNode.EnableDrag && downNode.Type == TaskTreeNode.NodeType.NodeTodo)
            {
                if (!isDragging && (Math.Abs(e.X - downPoint.X) > DragThreshold || Math.Abs(e.Y - downPoint.Y) > DragThreshold))
                {
                    isDragging = true;
                }
                if (isDragging)
                {
                    FindDropPlace(e.Location);
                    ReDraw();
                    return true;
                }
            }

            TaskTreeNode node = HitTest(e.Location);
            bool changed = node != mouseEnterNode;
            SetMouseEnterNode(e, node);
            if (changed)
            {
                ReDraw();
            }
            return node != null || (NeedScrollBar && ScrollBarRect.Contains(e.Location));
        }

        /// <summary>
        /// release: ends scrolling, or drops a dragged node
        /// </summary>
        /// <returns>true if the tree took the release</returns>
        public bool MouseUp(MouseEventArgs e)
        {
            if (isScrolling)
            {
                isScrolling = false;
                return true;
            }

            TaskTreeNode node = downNode;
            bool dragging = isDragging;
            if (dragging)
            {
                FindDropPlace(e.Location);
            }
            downNode = null;
            isDragging = false;

            if (node == null)
            {
                return false;
            }
            if (dragging)
            {
                suppressClick = true;
                TaskTreeNode newParent = dropParent;
                int index = dropIndex;
                dropParent = null;
                dropIndex = -1;
                dropLineY = -1;
                if (newParent != null && index >= 0)
                {
                    MoveNode(node, newParent, index);
                }
                else
                {
                    ReDraw();
                }
            }
            return true;
        }

        /// <summary>
        /// the mouse came into the form
        /// </summary>
        public void OnMouseEnter(EventArgs e)
        {
            ReDraw();
        }

        /// <summary>
        /// the mouse left the form
        /// </summary>
        public void OnMouseLeave(EventArgs e)
        {
            downNode = null;
            isDragging = false;
            isScrolling = false;
            if (mouseEnterNode != null)
            {
                SetMouseEnterNode(new MouseEventArgs(MouseButtons.None, 0, -1, -1, 0), null);
            }
            ReDraw();
        }

        /// <summary>
        /// wheel: scrolls three rows a notch
        /// </summary>
        public void OnMouseWheel(MouseEventArgs e)
        {
            int old = scrollPosition;
            ScrollPosition = scrollPosition - e.Delta / 120 * 3 * itemHeight;
            if (old != scrollPosition)
            {
                RaiseScroll();
            }
        }

        private void RaiseScroll()
        {
            if (ScrollBarEventHandler != null)
            {
                ScrollBarEventHandler();
            }
        }

        private void SetMouseEnterNode(MouseEventArgs e, TaskTreeNode node)
        {
            if (node == mouseEnterNode)
            {
                return;
            }
            mouseEnterNode = node;
            if (MouseEnterEventHandler != null)
            {
                MouseEnterEventHandler(e, node);
            }
        }

        #endregion

        #region Moving nodes

        /// <summary>
        /// Works out where downNode would land if dropped at pointInForm: before or after the row
        /// under the mouse, or into it when the mouse is on its middle. Only places inside the
        /// same calendar count.
        /// </summary>
        private void FindDropPlace(Point pointInForm)
        {
            dropParent = null;
            dropIndex = -1;
            dropLineY = -1;

            TaskTreeNode target = HitTest(pointInForm);
            if (target == null || downNode == null || target.Root != downNode.Root || downNode.Contains(target))
            {
                return;
            }

            Point p = ToContent(pointInForm);
            Rectangle r = target.Bounds;
            int part = (p.Y - r.Top) * 3 / Math.Max(1, r.Height);

            if (target.Type == TaskTreeNode.NodeType.NodeCalendar)
            {
                dropParent = target;
                dropIndex = 0;
                dropLineY = r.Bottom;
            }
            else if (part == 1 && target.CanHaveChildren)
            {
                dropParent = target;
                dropIndex = target.Count;
                dropLineY = r.Bottom;
            }
            else
            {
                dropParent = target.Parent;
                dropIndex = dropParent.IndexOf(target) + (part >= 1 ? 1 : 0);
                dropLineY = (part >= 1) ? r.Bottom : r.Top;
            }

            // a task of a flat list is never nested
            if (dropParent != downNode.Root && !downNode.CanHaveChildren)
            {
                dropParent = null;
                dropIndex = -1;
                dropLineY = -1;
            }
        }

        /// <summary>
        /// Moves node under newParent at index (counted before the node leaves its place) and
        /// reports it through DragMoveEventHandler.
        /// </summary>
        private void MoveNode(TaskTreeNode node, TaskTreeNode newParent, int index)
        {
            TaskTreeNode oldParent = node.Parent;
            int oldIndex = oldParent.IndexOf(node);
            if (newParent == oldParent)
            {
                if (index > oldIndex)
                {
                    index--;
                }
                if (index == oldIndex)
                {
                    ReDraw();
                    return;
                }
            }

            node.MoveTo(newParent, index);
            newParent.Expanded = true;

            if (DragMoveEventHandler != null)
            {
                DragMoveEventHandler(node, newParent, oldParent);
            }
            ReDraw();
        }

        /// <summary>
        /// makes the selected task a child of its previous sibling
        /// </summary>
        public void Indent()
        {
            TaskTreeNode node = selectedNode;
            if (node == null || node.Type != TaskTreeNode.NodeType.NodeTodo)
            {
                return;
            }
            TaskTreeNode prev = node.PrevNode;
            if (prev == null)
            {
                return;
            }
            MoveNode(node, prev, prev.Count);
        }

        /// <summary>
        /// makes the selected task a sibling of its parent, just after it
        /// </summary>
        public void Unindent()
        {
            TaskTreeNode node = selectedNode;
            if (node == null || node.Type != TaskTreeNode.NodeType.NodeTodo || node.Deep == 0)
            {
                return;
            }
            TaskTreeNode parent = node.Parent;
            TaskTreeNode grandParent = parent.Parent;
            MoveNode(node, grandParent, grandParent.IndexOf(parent) + 1);
        }

        #endregion
    }
}
