/*
 * Shows a wizard page where the user picks calendars from a two-level checkable tree: each
 * category is a parent node and each calendar name is a child. SetTreeNodes fills the tree, and
 * checking a parent copies its state to all its children. The tree is owner-drawn: nodes whose
 * children are partly checked get a hand-painted greyed checkbox, and every other node is drawn by
 * the control itself. GetCheckedNodeCount and GetCheckedNodes read back only the checked children,
 * grouped by category name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using BelroFen.Kernel;

namespace BelroFen.GUI
{
    public partial class PageGooglePublicCalendarList : PageWizard
    {
        public PageGooglePublicCalendarList()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates these controls and sets their fixed
            // texts; the localized strings then replace those texts.
            InitUIString();
        }
        private void InitUIString()
        {
            this.lblContext.Text = Languages.FmtResString("pageGoogleCalendarlblContextText");
            this.lblTitle.Text = Languages.FmtResString("pageGoogleCalendarlblTitleText");
            this.btnNext.Text = Languages.FmtResString("pageGoogleCalendarbtnNextText");
            this.lblGoogle.Text = Languages.FmtResString("pageGoogleCalendarlblGoogleText");
        }
        private void treeViewGoogle_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
           

            if (MidChecked(e.Node))
            {
                // A zero-height bound leaves no visible area to paint.
                if (e.Bounds.Height == 0)
                    return;

                DrawMiddleStateNode(e.Graphics, e.Node);
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        /// <summary>
        /// 若父节点下孩子节点存在选中和未选中的情况，返回中间值（半选）。
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool MidChecked(TreeNode node)
        {
            // Returns true only when at least one child is checked and at least one is not. A node
            // with no children, or with all children in the same state, returns false.
            bool anyChecked = false;
            bool anyUnchecked = false;
            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode.Checked)
                    anyChecked = true;
                else
                    anyUnchecked = true;
            }

            if (anyUnchecked)
                return anyChecked;
            else
                return false;
        }

        /// <summary>
        ///  画出treeview半选户状态
        /// </summary>
        /// <param name="g"></param>
        /// <param name="node"></param>
        private void DrawMiddleStateNode(Graphics g, TreeNode node)
        {
            Rectangle rect = node.Bounds;
            // The node's bounds cover only its text, so the expander and checkbox are drawn at
            // fixed offsets to its left: the expander at -50, the checkbox at -34 and the image at
            // -18.
            int shift = -50; //偏移量

            //expand 
            Rectangle rectExpand = rect;
            rectExpand.Offset(shift, 3);
            rectExpand.Width = 9;
            rectExpand.Height = 9;
            DrawMinus(g, rectExpand, node.IsExpanded);

            //checkBox
            Rectangle rectCheckBox = node.Bounds;
            rectCheckBox.Offset(16 + shift, 1);
            rectCheckBox.Width = 16;
            // Inactive draws the tick greyed, which marks the half-checked state.
            ControlPaint.DrawCheckBox(g, rectCheckBox, ButtonState.Checked | ButtonState.Flat | ButtonState.Inactive);

            //image
            rectCheckBox.Offset(16, 0);
            if (node.ImageIndex >= 0 && imageListPC.Images.Count > node.ImageIndex)
                g.DrawImage(imageListPC.Images[node.ImageIndex], rectCheckBox);

            //selected
            if (node.IsSelected)
                ControlPaint.DrawFocusRectangle(g, node.Bounds);

            //text
            Brush stringBrush = new SolidBrush(Color.Black);
            Point p = node.Bounds.Location;
            p.Offset(0, 2);
            g.DrawString(node.Text, treeViewGoogle.Font, stringBrush, p);
            stringBrush.Dispose();
        }


        private void DrawMinus(Graphics g, Rectangle r, bool minus)
        {
            Pen blackPen = new Pen(Color.Black);
            ControlPaint.DrawButton(g, r, ButtonState.Flat);

            // Integer division finds the centre, e.g. a 9x9 box at (10,20) gives centre (14,24),
            // and the horizontal bar runs from x=16 to x=12.
            int arrow_y = (int)Math.Floor((double)(r.Y + r.Height / 2));
            int arrow_x = (int)Math.Floor((double)(r.X + r.Width / 2));
            g.DrawLine(blackPen, arrow_x + 2, arrow_y, arrow_x - 2, arrow_y);

            // A collapsed node also gets a vertical bar, which turns the minus into a plus.
            if (!minus)
            {
                g.DrawLine(blackPen, arrow_x, arrow_y + 2, arrow_x, arrow_y - 2);
            }
            blackPen.Dispose();
        }

        private void treeViewGoogle_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Checked)
            {
                // Setting Checked on each child raises AfterCheck again for that child. Children
                // have no nodes, so the nested call changes nothing. Checking a child never
                // changes its parent's Checked value; the half state exists only in drawing.
                foreach (TreeNode node in e.Node.Nodes)
                {
                    node.Checked = true;
                }
            }
            else
            {
                foreach (TreeNode node in e.Node.Nodes)
                {
                    node.Checked = false;
                }
            }
        }

        private void treeViewGoogle_Click(object sender, EventArgs e)
        {
            // Repaints the whole tree so a parent's half-checked look follows changes to its
            // children's checkboxes.
            treeViewGoogle.Refresh();
        }
        public void SetTreeNodes(List<Category> lst)
        {
            // Clears first, so each call replaces the tree instead of adding to it. Parents use
            // image 0, or 1 when selected; calendars use image 2.
            treeViewGoogle.Nodes.Clear();
            foreach (Category item in lst)
            {

                TreeNode node = new TreeNode();
                node.Text = item.Name;
                node.ImageIndex = 0;
                node.SelectedImageIndex = 1;
                this.treeViewGoogle.Nodes.Add(node);
               foreach (KeyValuePair<string,string> calendar in item.Dic)
               {
                   TreeNode childNode = new TreeNode();
                   childNode.Text = calendar.Key;
                   childNode.ImageIndex = 2;
                   childNode.SelectedImageIndex =2 ;
                   node.Nodes.Add(childNode);
               }

            }
        }
        public int GetCheckedNodeCount()
        {
            int count = 0;
            // Counts only second-level nodes; a parent's own Checked value is not counted.
            foreach (TreeNode node in this.treeViewGoogle.Nodes)
            {
                foreach (TreeNode childNode in node.Nodes)
                {
                    if (childNode.Checked)
                        count++;
                }
            }
            return count;
        }
        public Dictionary<String,List<String>> GetCheckedNodes()
        {
            Dictionary<String,List<String>> dic=new Dictionary<string,List<string>>();
            foreach (TreeNode node in this.treeViewGoogle.Nodes)
            {
                List<String> lst = new List<string>();
                foreach (TreeNode childNode in node.Nodes)
                {
                    if (childNode.Checked)
                        lst.Add(childNode.Text);
                }
                // Categories with no checked calendars are left out. Two categories with the same
                // name that both have checked calendars make Dictionary.Add throw
                // ArgumentException.
                if(lst.Count>0)
                    dic.Add(node.Text, lst);
            }
            return dic;
        }
    }
}
