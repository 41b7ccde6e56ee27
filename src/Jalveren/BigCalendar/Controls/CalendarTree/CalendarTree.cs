/*
 * Keeps an ordered list of root CalendarTreeNode objects and passes add, insert, remove and index
 * calls straight to that list. GetNodeCount totals the roots and, when asked, the count each root
 * reports for its own subtree.
 */
using System;
using System.Collections.Generic;

namespace Jalveren.BigCalendar.Controls.CalendarTree
{
	/// <summary>
	/// Summary description for CalendarTree.
	/// </summary>
	public class CalendarTree
	{
		/// <summary>
		/// Protected so subclasses that override the virtual members can reach the same backing
		/// list.
		/// </summary>
		protected List<CalendarTreeNode> nodes = new List<CalendarTreeNode>();

        public CalendarTree()
		{
		}

		public int Count
		{
			get { return this.nodes.Count; }
		}

		public CalendarTreeNode this[int index]
		{
			get { return this.nodes[index]; }
		}

		public virtual void Add(CalendarTreeNode node)
		{
			this.nodes.Add(node);
		}

		public virtual void Clear()
		{
			this.nodes.Clear();
		}

		public virtual void Insert(int index, CalendarTreeNode node)
		{
			this.nodes.Insert(index, node);
		}

		public virtual int IndexOf(CalendarTreeNode node)
		{
			return this.nodes.IndexOf(node);
		}

		public virtual bool Remove(CalendarTreeNode node)
		{
			return this.nodes.Remove(node);
		}

		public virtual void RemoveAt(int index)
		{
			this.nodes.RemoveAt(index);
		}

		/// <summary>
		/// Each root counts once, plus its own GetNodeCount when includeSubTrees is true: two roots
		/// that each report 3 give 2 + 6 = 8, or 2 when false.
		/// </summary>
		public virtual int GetNodeCount(bool includeSubTrees)
		{
			 int count = 0;
			 foreach(CalendarTreeNode node in nodes){
				  if (includeSubTrees)
					   count += node.GetNodeCount(includeSubTrees);
				  count++;
			 }
			 return count;
		}
	}
}
