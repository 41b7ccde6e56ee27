namespace BelroFen.GUI {
    /// <summary>
    /// work on TaskTreeView
    /// </summary>
    public class TaskTree {
        /// <summary>
        /// working with visible nodes
        /// </summary>
        protected System.Collections.Generic.List<TaskTreeNode> nodes = new System.Collections.Generic.List<TaskTreeNode>();

        /// <summary>
        /// nodes can be checked or not
        /// </summary>
        public enum CheckState {
            /// <summary>
            /// node has been checked
            /// </summary>
            Checked = 1
            /// <summary>
            /// node has been unchecked
            /// </summary>
            , Unchecked = 2
        }

        #region 构造函数
        /// <summary>
        /// constructor
        /// </summary>
        public TaskTree() {
        }
        #endregion

        /// <summary>
        /// get count of visible tasktreenode
        /// </summary>
        public int Count {
            get {
                // Counts only the entries held directly in this list, not their children.
                return nodes.Count;
            }
        }

        /// <summary>
        /// visible tasktreenode
        /// </summary>
        /// <param name="index">index of node position</param>
        /// <returns>return visible tasktreenode at this position</returns>
        public TaskTreeNode this[int index] {
            get {
                // An index outside 0..Count-1 throws, as List does.
                return nodes[index];
            }
        }

        #region 增删
        /// <summary>
        /// add tasktreenode visible 
        /// </summary>
        /// <param name="node">tasktreenode to add</param>
        public virtual void Add(TaskTreeNode node) {
            nodes.Add(node);
        }

        /// <summary>
        /// clear list of node
        /// </summary>
        public virtual void Clear() {
            nodes.Clear();
        }

        /// <summary>
        /// insert node
        /// </summary>
        /// <param name="index">index to insert</param>
        /// <param name="node">tasktreenode to insert</param>
        public virtual void Insert(int index, TaskTreeNode node) {
            // Index may equal Count to append; anything beyond throws.
            nodes.Insert(index, node);
        }
        #endregion

        /// <summary>
        /// get index of node
        /// </summary>
        /// <param name="node">node to get it's index</param>
        /// <returns>return the index of node</returns>
        public virtual int IndexOf(TaskTreeNode node)
        {
            // Returns -1 when the node is not in the list.
            return nodes.IndexOf(node);
        }

        /// <summary>
        /// remove node
        /// </summary>
        /// <param name="node">node to remove</param>
        /// <returns>result of removing, success if it is true</returns>
        public virtual bool Remove(TaskTreeNode node)
        {
            // Returns false when the node is not in the list; only the first match is removed.
            return nodes.Remove(node);
        }

        /// <summary>
        /// remove at index
        /// </summary>
        /// <param name="index">index to remove</param>
        public virtual void RemoveAt(int index)
        {
            nodes.RemoveAt(index);
        }

        /// <summary>
        /// get count of sub node
        /// </summary>
        /// <param name="includeSubTrees">if true, count of sub node will add in</param>
        /// <returns>return count of node</returns>
        public virtual int GetNodeCount(bool includeSubTrees)
        {
            // Each entry adds one for itself; with includeSubTrees its own subtree count is added
            // as well, so a node with two children counts three.
            int num = 0;

            foreach (TaskTreeNode child in this.nodes)
            {
                if (includeSubTrees)
                {
                    // Recursion goes through each child's own GetNodeCount, so nesting of any
                    // depth is counted; false counts only the entries held in this list.
                    num += child.GetNodeCount(includeSubTrees);
                }
                num++;
            }

            // An empty list gives zero.
            return num;
        }
    }
}
