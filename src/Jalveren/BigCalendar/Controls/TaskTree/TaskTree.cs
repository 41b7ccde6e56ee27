using System;
using System.Collections.Generic;
using System.Web;
using System.Windows.Forms;
using System.Xml.XPath;
using log4net;

namespace Jalveren.BigCalendar.Controls.TaskTree
{
    /// <summary>
    /// A flat list of top-level nodes; anything below them is reached through each TaskTreeNode.
    /// </summary>
    public class TaskTree
    {
        #region enum CheckState
        /// <summary>
        /// Values explaining how a <see cref="TaskTreeNode"/> is checked.
        /// </summary>
        public enum CheckState
        {
            /// <summary> Checked (work is completed). </summary>
            Checked = 1,
            /// <summary> Unchecked (work is not completed). </summary>
            Unchecked = 2
        }
        #endregion //enum CheckState enum

        #region fields / properties
        /// <summary>
        /// Protected so subclasses can work on the list directly; the virtual members let them hook
        /// changes.
        /// </summary>
        protected List<TaskTreeNode> nodes = new List<TaskTreeNode>();
        #endregion //fields / properties
        #region constructors / factory methods
        /// <summary>
        /// Initializes a new instance of <see cref="TaskTree"/>.
        /// </summary>
        public TaskTree()
        {
        }
        #endregion //constructors / factory methods

        #region public properties

        #region Count
        /// <summary>
        /// Returns the number of nodes in the tree.
        /// </summary>
        public int Count
        {
            get { return nodes.Count; }
        }
        #endregion //Count

        #endregion //public properties

        #region public methods

        #region this[int index]
        /// <summary>
        /// Gets the node at the specified index.
        /// </summary> 
        public TaskTreeNode this[int index]
        {
            // Throws ArgumentOutOfRangeException outside 0..Count-1.
            get { return nodes[index]; }
        }
        #endregion //this[int index]
        #region Add(TaskTreeNode node)
        /// <summary>
        /// Adds new node to the end of the tree.
        /// </summary>
        /// <param name="node">Node to be added.</param>
        public virtual void Add(TaskTreeNode node)
        {
            // Null nodes and duplicates are accepted.
            nodes.Add(node);
        }
        #endregion //Add(TaskTreeNode node)
        #region Clear()
        /// <summary>
        /// Removes all nodes from node collection.
        /// </summary>
        public virtual void Clear()
        {
            nodes.Clear();
        }
        #endregion //Clear()
        #region Insert(int index, TaskTreeNode node)
        /// <summary>
        /// Inserts a node at the specified index.
        /// </summary>
        /// <param name="index">Index of the node.</param>
        /// <param name="node">Node to insert.</param>
        public virtual void Insert(int index, TaskTreeNode node)
        {
            nodes.Insert(index, node);
        }
        #endregion //Insert(int index, TaskTreeNode node)
        #region IndexOf(TaskTreeNode node)
        /// <summary>
        /// Returns the index of the node or -1 if does not exists.
        /// </summary>
        /// <param name="node">Node.</param>
        /// <returns>Index of the node.</returns>
        public virtual int IndexOf(TaskTreeNode node)
        {
            return nodes.IndexOf(node);
        }
        #endregion //IndexOf(TaskTreeNode node)
        #region Remove(TaskTreeNode node)
        /// <summary>
        /// Removes a node.
        /// </summary>
        /// <param name="node">Node to be removed.</param>
        /// <returns>True or False.</returns>
        public virtual bool Remove(TaskTreeNode node)
        {
            // Removes only the first occurrence; returns false if the node is absent.
            return nodes.Remove(node);
        }
        #endregion //Remove(TaskTreeNode node)
        #region RemoveAt(int index)
        /// <summary>
        /// Removes a node at the specified index.
        /// </summary>
        /// <param name="index">Node's index.</param>
        public virtual void RemoveAt(int index)
        {
            nodes.RemoveAt(index);
        }
        #endregion //RemoveAt(int index)
        #region GetNodeCount(bool includeSubTrees)
        /// <summary>
        /// Returns the number of visible nodes in the tree.
        /// </summary>
        /// <param name="includeSubTrees">Determines whether child nodes will be counted.</param>
        /// <returns>Number of visible nodes in the tree.</returns>
        public virtual int GetNodeCount(bool includeSubTrees)
        {
            int count = 0;

            foreach (TaskTreeNode child in nodes)
            {
                if (includeSubTrees)
                    count += child.GetNodeCount(includeSubTrees);
                count++; //for node itself
            }

            return count;
        }
        #endregion //GetNodeCount(bool includeSubTrees)

        #endregion //public methods
    }
}
