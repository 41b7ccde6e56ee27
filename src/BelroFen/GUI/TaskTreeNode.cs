using System;
using System.Drawing;

namespace BelroFen.GUI
{
    /// <summary>
    /// One row of the task tree: a calendar heading or a task. A node is itself a list of child
    /// nodes and attaches itself to its parent (or to the view) when it is made.
    /// </summary>
    public class TaskTreeNode : TaskTree
    {
        /// <summary>
        /// kinds of node
        /// </summary>
        public enum NodeType
        {
            /// <summary>
            /// a task
            /// </summary>
            NodeTodo,
            /// <summary>
            /// a calendar heading
            /// </summary>
            NodeCalendar
        }

        #region Variable Declaration

        /// <summary>
        /// the view that lays out and draws this node
        /// </summary>
        protected TaskTreeView treeView;

        private TaskTreeNode parentNode;
        private NodeType type;
        private object attached;
        private string text = "";
        private bool enableImage = false;
        private bool enableSelect = true;
        private bool enableDrag = true;
        private bool enableCheckBox = false;
        private bool enableFocus = true;
        private bool canHaveChildren = true;
        private bool expanded = true;
        private Font nodeFont;
        private Color foreColor = Color.Black;
        private Color backColor = Color.Empty;
        private Image image;
        private TaskTree.CheckState checkState = TaskTree.CheckState.Unchecked;
        private int deep = 0;
        private Rectangle bounds = Rectangle.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Makes a node and attaches it to parent, or to the view when parent is null.
        /// </summary>
        /// <param name="treeView">view of the node</param>
        /// <param name="parent">parent node, null for a heading</param>
        /// <param name="type">kind of node</param>
        /// <param name="index">place among the parent's children, -1 to append</param>
        public TaskTreeNode(TaskTreeView treeView, TaskTreeNode parent, NodeType type, int index)
        {
            this.treeView = treeView;
            this.type = type;
            this.parentNode = parent;

            TaskTree owner = (parent != null) ? (TaskTree)parent : (TaskTree)treeView;
            if (index < 0 || index > owner.Count)
            {
                owner.Add(this);
            }
            else
            {
                owner.Insert(index, this);
            }

            // A heading and the tasks directly under it are at depth 0.
            deep = (parent == null || parent.parentNode == null) ? 0 : parent.Deep + 1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// kind of node
        /// </summary>
        public NodeType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// the object shown: CalendarInfo for a heading, Todo for a task
        /// </summary>
        public object Attached
        {
            get { return attached; }
            set { attached = value; }
        }

        /// <summary>
        /// text of the node
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// draw Image before the text
        /// </summary>
        public bool EnableImage
        {
            get { return enableImage; }
            set { enableImage = value; }
        }

        /// <summary>
        /// the node can become the selected node
        /// </summary>
        public bool EnableSelect
        {
            get { return enableSelect; }
            set { enableSelect = value; }
        }

        /// <summary>
        /// the node can be dragged
        /// </summary>
        public bool EnableDrag
        {
            get { return enableDrag; }
            set { enableDrag = value; }
        }

        /// <summary>
        /// draw a check box before the text
        /// </summary>
        public bool EnableCheckBox
        {
            get { return enableCheckBox; }
            set { enableCheckBox = value; }
        }

        /// <summary>
        /// highlight the node under the mouse
        /// </summary>
        public bool EnableFocus
        {
            get { return enableFocus; }
            set { enableFocus = value; }
        }

        /// <summary>
        /// other nodes may be dropped into this one
        /// </summary>
        public bool CanHaveChildren
        {
            get { return canHaveChildren; }
            set { canHaveChildren = value; }
        }

        /// <summary>
        /// the children are shown
        /// </summary>
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        /// <summary>
        /// font of the text
        /// </summary>
        public Font NodeFont
        {
            get { return nodeFont; }
            set { nodeFont = value; }
        }

        /// <summary>
        /// colour of the text
        /// </summary>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        /// <summary>
        /// colour of the highlight when selected or under the mouse
        /// </summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// icon drawn when EnableImage is set
        /// </summary>
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        /// <summary>
        /// state of the check box
        /// </summary>
        public new TaskTree.CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; }
        }

        /// <summary>
        /// depth below the calendar heading, 0 for a top-level task
        /// </summary>
        public int Deep
        {
            get { return deep; }
            set { deep = value; }
        }

        /// <summary>
        /// parent node, null for a heading
        /// </summary>
        public TaskTreeNode Parent
        {
            get { return parentNode; }
        }

        /// <summary>
        /// the top ancestor (the calendar heading); a heading is its own root
        /// </summary>
        public TaskTreeNode Root
        {
            get
            {
                TaskTreeNode node = this;
                while (node.parentNode != null)
                {
                    node = node.parentNode;
                }
                return node;
            }
        }

        /// <summary>
        /// number of ancestors; a heading is level 0
        /// </summary>
        public int Level
        {
            get
            {
                int level = 0;
                for (TaskTreeNode node = parentNode; node != null; node = node.parentNode)
                {
                    level++;
                }
                return level;
            }
        }

        /// <summary>
        /// the mouse is over this node
        /// </summary>
        public bool IsMouseEnter
        {
            get { return treeView.MouseEnterNode == this; }
        }

        /// <summary>
        /// this node is the selected node
        /// </summary>
        public bool IsSelected
        {
            get { return treeView.SelectedNode == this; }
        }

        /// <summary>
        /// next sibling, null for the last one
        /// </summary>
        public TaskTreeNode NextNode
        {
            get
            {
                TaskTree owner = Owner;
                int index = owner.IndexOf(this);
                return (index >= 0 && index + 1 < owner.Count) ? owner[index + 1] : null;
            }
        }

        /// <summary>
        /// previous sibling, null for the first one
        /// </summary>
        public TaskTreeNode PrevNode
        {
            get
            {
                TaskTree owner = Owner;
                int index = owner.IndexOf(this);
                return (index > 0) ? owner[index - 1] : null;
            }
        }

        /// <summary>
        /// the list this node is held in: its parent, or the view for a heading
        /// </summary>
        internal TaskTree Owner
        {
            get { return (parentNode != null) ? (TaskTree)parentNode : (TaskTree)treeView; }
        }

        /// <summary>
        /// row rectangle in content coordinates, set by the view's layout
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
            internal set { bounds = value; }
        }

        /// <summary>
        /// expand box, in content coordinates; empty when the node has no children
        /// </summary>
        public Rectangle ExpandRect
        {
            get
            {
                if (Count == 0)
                {
                    return Rectangle.Empty;
                }
                return new Rectangle(bounds.X, bounds.Y, treeView.IndentWidth, bounds.Height);
            }
        }

        /// <summary>
        /// check box or image, in content coordinates; empty when neither is drawn
        /// </summary>
        public Rectangle ImageRect
        {
            get
            {
                if (!enableCheckBox && !(enableImage && image != null))
                {
                    return Rectangle.Empty;
                }
                int size = Math.Min(16, bounds.Height);
                return new Rectangle(bounds.X + treeView.IndentWidth, bounds.Y + (bounds.Height - size) / 2, size, size);
            }
        }

        /// <summary>
        /// rectangle of the text, in content coordinates
        /// </summary>
        public virtual Rectangle TextRect
        {
            get
            {
                Rectangle rectImage = ImageRect;
                int x = rectImage.IsEmpty ? bounds.X + treeView.IndentWidth : rectImage.Right + 2;
                return new Rectangle(x, bounds.Y, Math.Max(0, bounds.Right - x), bounds.Height);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// determine that point (in form coordinates) is on the add button
        /// </summary>
        /// <param name="pointInControl">point to test</param>
        /// <returns>true if the point is on the button</returns>
        public virtual bool IsPointInButtonAdd(Point pointInControl)
        {
            return false;
        }

        /// <summary>
        /// determine that point (in content coordinates) is on the check box
        /// </summary>
        public bool IsPointInCheckBox(Point pointInContent)
        {
            return enableCheckBox && ImageRect.Contains(pointInContent);
        }

        /// <summary>
        /// determine that point (in content coordinates) is on the expand box
        /// </summary>
        public bool IsPointInExpand(Point pointInContent)
        {
            return ExpandRect.Contains(pointInContent);
        }

        /// <summary>
        /// true if node is this node or one of its descendants
        /// </summary>
        public bool Contains(TaskTreeNode node)
        {
            for (TaskTreeNode n = node; n != null; n = n.parentNode)
            {
                if (n == this)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves this node under newParent (null = the view) at index, and updates the depths.
        /// </summary>
        internal void MoveTo(TaskTreeNode newParent, int index)
        {
            Owner.Remove(this);
            parentNode = newParent;
            TaskTree owner = Owner;
            if (index < 0 || index > owner.Count)
            {
                owner.Add(this);
            }
            else
            {
                owner.Insert(index, this);
            }
            UpdateDeep();
        }

        private void UpdateDeep()
        {
            deep = (parentNode == null || parentNode.parentNode == null) ? 0 : parentNode.Deep + 1;
            foreach (TaskTreeNode child in nodes)
            {
                child.UpdateDeep();
            }
        }

        /// <summary>
        /// Draws the row into graphics, which the view has moved to content coordinates.
        /// </summary>
        /// <param name="graphics">graphics to draw on</param>
        public virtual void Display(Graphics graphics)
        {
            // highlight
            if (backColor != Color.Empty)
            {
                if (IsSelected)
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(96, backColor)))
                    {
                        graphics.FillRectangle(brush, bounds);
                    }
                }
                else if (enableFocus && IsMouseEnter)
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(48, backColor)))
                    {
                        graphics.FillRectangle(brush, bounds);
                    }
                }
            }

            // expand box
            Rectangle rectExpand = ExpandRect;
            if (!rectExpand.IsEmpty)
            {
                int size = Math.Min(8, Math.Min(rectExpand.Width, rectExpand.Height) - 2);
                Rectangle box = new Rectangle(rectExpand.X + (rectExpand.Width - size) / 2, rectExpand.Y + (rectExpand.Height - size) / 2, size, size);
                using (Pen pen = new Pen(foreColor))
                {
                    graphics.DrawRectangle(pen, box);
                    graphics.DrawLine(pen, box.Left + 2, box.Top + size / 2, box.Right - 2, box.Top + size / 2);
                    if (!expanded)
                    {
                        graphics.DrawLine(pen, box.Left + size / 2, box.Top + 2, box.Left + size / 2, box.Bottom - 2);
                    }
                }
            }

            // check box or image
            Rectangle rectImage = ImageRect;
            if (!rectImage.IsEmpty)
            {
                Image img = image;
                if (enableCheckBox)
                {
                    img = (checkState == TaskTree.CheckState.Checked) ? treeView.ImgCkBoxChecked : treeView.ImgCkBoxUnchecked;
                }
                if (img != null)
                {
                    graphics.DrawImage(img, rectImage);
                }
            }

            // text
            Font font = nodeFont ?? SystemFonts.DefaultFont;
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush brush = new SolidBrush(foreColor))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                graphics.DrawString(text ?? "", font, brush, TextRect, format);
            }
        }

        #endregion
    }
}
