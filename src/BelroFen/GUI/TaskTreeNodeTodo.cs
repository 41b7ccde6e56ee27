using System;
using BelroFen.Kernel;
using BelroFen.Kernel.Calendars;
using DDay.iCal;
using DDay.iCal.Components;
using DDay.iCal.DataTypes;
using System.Drawing;

namespace BelroFen.GUI {
    /// <summary>
    /// todo tasktreenode
    /// </summary>
    public class TaskTreeNodeTodo : TaskTreeNode {
        /// <summary>
        /// Both fonts use the same face and size and differ only in strike-out.
        /// </summary>
        private Font normalFont = new Font("Tahoma", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        private Font completedFont = new Font("Tahoma", 9, FontStyle.Strikeout, GraphicsUnit.Point, ((byte)(134)));

        /// <summary>
        /// constructor
        /// </summary>
        public TaskTreeNodeTodo(GUI.TaskTreeView treeView, GUI.TaskTreeNode parent, Todo todo)
            : base(treeView, parent, BelroFen.GUI.TaskTreeNode.NodeType.NodeTodo, -1) {
            Type = NodeType.NodeTodo;
            Attached = todo;
            Text = todo.Summary == null ? "" : todo.Summary.Value;
            Attached = todo;
            EnableCheckBox = true;
            EnableSelect = true;
            EnableDrag = true;
            if (parent == Root) {
                Deep = 0;
            }
        }
        /// <summary>
        /// font to use when normal
        /// </summary>
        public Font NormalFont {
            get {
                return normalFont;
            }
            set {
                normalFont = value;
            }
        }

        /// <summary>
        /// font to use when task was completed
        /// </summary>
        public Font CompletedFont {
            get {
                return completedFont;
            }
            set {
                completedFont = value;
            }
        }

        /// <summary>
        /// display node on graphics
        /// </summary>
        /// <param name="graphics">graphics to use</param>
        public override void Display(System.Drawing.Graphics graphics) {
            Todo todo = (Todo)Attached;
            if (todo.Status == DDay.iCal.DataTypes.TodoStatus.Completed || todo.Status == DDay.iCal.DataTypes.TodoStatus.Cancelled) {
                CheckState = TaskTree.CheckState.Checked;
                NodeFont = completedFont;
            }
            else {
                CheckState = TaskTree.CheckState.Unchecked;
                NodeFont = normalFont;
            }
            base.Display(graphics);
        }
    }
}
