/*
 * A user control that lists the calendar events matching a search string in a details ListView and
 * re-sorts them when a column header is clicked. AddItems loads every event from each calendar in
 * the CalendarManager into listEvents. It keeps in listEvent the events whose summary, start, end
 * and recurrence text contains the query, and adds one row for each of them. A column click sets
 * the shared ListEventSort's compareType and toggles its Order, sorts listEvent, and
 * RefreshListView rebuilds the rows from it. Rows are owner-drawn, with background renders taken
 * from the theme list that GetEventList loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BelroFen.Kernel.Calendars;
using DDay.iCal;
using DDay.iCal.Components;
using Jalveren.BigCalendar.Core;

namespace Jalveren.BigCalendar.Controls
{
	public class SearchListView : UserControl
	{
        /// <summary>
        /// Sorter that persists across clicks; its Order toggles on every click whatever the
        /// column, so a newly clicked column continues from the previous direction.
        /// </summary>
        private ListEventSort listEventSort;
        private IContainer components = null;
        private ListView listView_Search;
        /// <summary>
        /// Current matches, kept in the same order as the rows so that a sort followed by
        /// RefreshListView shows the same set.
        /// </summary>
        private List<Event> listEvent = new List<Event>();
        /// <summary>
        /// Every event from the last GetEventList call, before filtering.
        /// </summary>
        private List<Event> listEvents = new List<Event>();

		public SearchListView()
		{
            // Runs first so listView_Search exists before the handler is attached and before
            // CreateHead adds columns.
            this.InitializeComponent();
            this.listEventSort = new ListEventSort();

			//绑定ColumnClick事件
            this.listView_Search.ColumnClick += new ColumnClickEventHandler(this.listView_Search_ColumnClick);

			//设置头部
			this.CreateHead();
		}
        private void listView_Search_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			char cOrder = '▼';
			char cInvertedOrder = '▲';

			// PadLeft(3, ' ') gives two spaces followed by the arrow, e.g. "  ▲"; the TrimEnd
			// calls below strip this suffix so the arrows never pile up in the header text.
			string strDes = cOrder.ToString().PadLeft(3, ' ');
			string strAsc = cInvertedOrder.ToString().PadLeft(3, ' ');

			// The column indexes follow the column order set in CreateHead; a click on any column
			// past 5 keeps the previous compareType.
			if (e.Column == 0)
			{
                listEventSort.compareType = "Name";
			}
			if (e.Column == 1)
			{
                listEventSort.compareType = "Location";
			}
			if (e.Column == 2)
			{
                listEventSort.compareType = "StartTime";
			}
			if (e.Column == 3)
			{
                listEventSort.compareType = "EndTime";
			}
            if (e.Column == 4)
            {
                listEventSort.compareType = "Recurrence";
            }
            if (e.Column == 5)
            {
                listEventSort.compareType = "Category";
            }

			//3, this section simply determines the current sort order on the column clicked
			//the sorter class uses these same properties to determine 
			//whether it should sort descending or ascending
            if (listEventSort.Order == SortOrder.Ascending)
			{
                listEventSort.Order = SortOrder.Descending;
			}
			else
			{
                // The starting Order is None, so the first click on any column goes to Ascending.
                listEventSort.Order = SortOrder.Ascending;
			}

            if (listEventSort.Order == SortOrder.Ascending)
			{
                this.listView_Search.Columns[e.Column].Text = this.listView_Search.Columns[e.Column].Text.TrimEnd(new char[] { '▼', '▲', ' ' }) + strAsc;
			}
			else
			{
                this.listView_Search.Columns[e.Column].Text = this.listView_Search.Columns[e.Column].Text.TrimEnd(new char[] { '▼', '▲', ' ' }) + strDes;
			}


			//This section simply clears out the text on all the current columns to remove the arrows
			//so that only the column the user is trying to sort contains the
			//arrows
            for (int i = 0; i < this.listView_Search.Columns.Count; i++)
			{
				if (i != e.Column)
				{
                    // Only the clicked column keeps an arrow.
                    this.listView_Search.Columns[i].Text = this.listView_Search.Columns[i].Text.TrimEnd(new char[] { '▼', '▲', ' ' });
				}
			}

			//4, sort the found events with the sorter
            this.listEvent.Sort(this.listEventSort);  

			//5, rebuild the listview items in the new order
            this.RefreshListView();
		}

		//六、创建头部
		public void CreateHead()
		{
            // Clearing first means CreateHead can run again without duplicating columns. The six
            // columns must stay in the same order as the SubItems added in RefreshListView and
            // AddItems.
            this.listView_Search.Columns.Clear();
            this.listView_Search.View = View.Details;
            this.listView_Search.GridLines = true;

            this.listView_Search.Columns.Add("Summary", 100);
            this.listView_Search.Columns.Add("Location", 80);
            this.listView_Search.Columns.Add("Start", 135);
            this.listView_Search.Columns.Add("End", 135);
            this.listView_Search.Columns.Add("Recurrence Pattern", 110);
            this.listView_Search.Columns.Add("Categories", 70);
            // With OwnerDraw set, rows are painted by the DrawItem and DrawSubItem handlers wired
            // in InitializeComponent.
            this.listView_Search.OwnerDraw = true;
		}

        private void RefreshListView() 
        {
            this.listView_Search.Items.Clear();
            foreach (Event m_event in this.listEvent)
            {
                string str = (string)m_event.Summary;
                str += m_event.DTStart.ToString();
                str += m_event.DTEnd;
                if (m_event.RRule != null)
                {
                    str += m_event.RRule.ToString();
                }
                str = str.Replace(" ", "");

                ListViewItem item = new ListViewItem();

                // Each missing field gets a " " placeholder, so every row has exactly six cells
                // lined up with the columns.
                if ((string)m_event.Summary != null)
                {
                    item.SubItems[0].Text = (string)m_event.Summary;
                }
                else
                {
                    item.SubItems[0].Text = " ";
                }
                if (m_event.Location != null)
                {
                    item.SubItems.Add(m_event.Location.ToString());
                }
                else
                {
                    item.SubItems.Add(" ");
                }
                if (m_event.DTStart != null)
                {
                    // The date text is parsed with the current culture and shown in its general
                    // ("G") format. DateTime.Parse throws FormatException if the current culture
                    // cannot read the text.
                    DateTime myDT = DateTime.Parse(m_event.DTStart.ToString());
                    string dates = myDT.ToString(DateTimeFormatInfo.CurrentInfo);
                    item.SubItems.Add(dates);
                }
                else
                {
                    item.SubItems.Add(" ");
                }
                if (m_event.DTEnd != null)
                {
                    DateTime myDT = DateTime.Parse(m_event.DTEnd.ToString());
                    string dates = myDT.ToString(DateTimeFormatInfo.CurrentInfo);
                    item.SubItems.Add(dates);
                }
                else
                {
                    item.SubItems.Add(" ");
                }
                if (m_event.RRule != null)
                {
                    // Only the first recurrence rule's Frequency is shown.
                    item.SubItems.Add(m_event.RRule[0].Frequency.ToString());
                }
                else
                {
                    item.SubItems.Add(" ");
                }
                if (m_event.Category != null)
                {
                    item.SubItems.Add(m_event.Category.ToString());
                }
                else
                {
                    item.SubItems.Add(" ");
                }
                if (item != null)
                {
                    this.listView_Search.Items.Add(item);
                }
            }
        }

		#region 添加项
		//八、添加项，通过接受搜索框的值
        public void AddItems(string str, CalendarManager obj)
		{
            // The rows and the earlier matches are cleared before the reload, so each search
            // starts fresh.
            this.listView_Search.Items.Clear();
            this.listEvent.Clear();
            this.GetEventList(obj);
            foreach (Event m_event in this.listEvents)
            {
                string str_Event = (string)m_event.Summary;
                str_Event += m_event.DTStart.ToString();
                str_Event += m_event.DTEnd;
                if (m_event.RRule != null)
                {
                    str_Event += m_event.RRule.ToString();
                }
                // Spaces are removed from both sides, so the query "Jan 5" matches text containing
                // "Jan5". The match is case-sensitive. A null Summary counts as empty in the
                // concatenation, and an empty query matches every event.
                str_Event = str_Event.Replace(" ", "");

                if (str_Event.Contains(str.Replace(" ", "")))
                {
                    // Matches are recorded so that later sorting and refreshing work on exactly
                    // this set.
                    this.listEvent.Add(m_event);
                    ListViewItem item = new ListViewItem();

                    if ((string)m_event.Summary != null)
                    {
                        item.SubItems[0].Text = (string)m_event.Summary;
                    }
                    else
                    {
                        item.SubItems[0].Text = " ";
                    }
                    if (m_event.Location != null)
                    {
                        item.SubItems.Add(m_event.Location.ToString());
                    }
                    else
                    {
                        item.SubItems.Add(" ");
                    }
                    if (m_event.DTStart != null)
                    {
                        DateTime myDT = DateTime.Parse(m_event.DTStart.ToString());
                        string dates = myDT.ToString(DateTimeFormatInfo.CurrentInfo);
                        item.SubItems.Add(dates);
                    }
                    else
                    {
                        item.SubItems.Add(" ");
                    }
                    if (m_event.DTEnd != null)
                    {
                        DateTime myDT = DateTime.Parse(m_event.DTEnd.ToString());
                        string dates = myDT.ToString(DateTimeFormatInfo.CurrentInfo);
                        item.SubItems.Add(dates);
                    }
                    else
                    {
                        item.SubItems.Add(" ");
                    }
                    if (m_event.RRule != null)
                    {
                        item.SubItems.Add(m_event.RRule[0].Frequency.ToString());
                    }
                    else
                    {
                        item.SubItems.Add(" ");
                    }
                    if (m_event.Category != null)
                    {
                        item.SubItems.Add(m_event.Category.ToString());
                    }
                    else
                    {
                        item.SubItems.Add(" ");
                    }
                    if (item != null)
                    {
                        this.listView_Search.Items.Add(item);
                    }
                }
            }
            // Repaints at once so the owner-drawn backgrounds show for the new rows.
            this.listView_Search.Refresh();
		}
        #endregion

        #region 获取ListEvent集合
        private void GetEventList(CalendarManager obj)
        {
            // Loads the "AgendaList" theme renders, which the draw handlers later look up by name.
            ThemeRender.LoadRenderList("AgendaList");
            // Cleared so repeated searches do not add duplicate events.
            this.listEvents.Clear();
            foreach (iCalendar currentCalendar in obj.CalendarCollection)
            {
                this.listEvents.AddRange(currentCalendar.Events);
            }
        }
        #endregion

        #region 绘制项
        private void listView_Search_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            GdiUtils GdiHelp = new GdiUtils(e.Graphics);
            // Even and odd rows get different backgrounds based on ItemIndex parity. The focused
            // background is drawn over them only when State equals Focused exactly, so combined
            // flags such as Selected|Focused do not match.
            if (e.ItemIndex % 2 == 0)
            {
                ThemeRender.GetRender("EvenBackground").Render(e.Item.Bounds, GdiHelp);
            }
            else
            {
                ThemeRender.GetRender("OddBackground").Render(e.Item.Bounds, GdiHelp);
            }
            if (e.State == ListViewItemStates.Focused)
            {
                ThemeRender.GetRender("SelectedBackground").Render(e.Item.Bounds, GdiHelp);
            }
            // The GdiUtils wrapper is created and disposed for each item drawn.
            GdiHelp.Dispose();
        }

        private void listView_Search_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Default text drawing over the background painted in DrawItem.
            e.DrawText();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listView_Search = new ListView();
            this.SuspendLayout();
            // 
            // listView_Search
            // 
            this.listView_Search.Dock = DockStyle.Fill;
            this.listView_Search.FullRowSelect = true;
            this.listView_Search.Location = new Point(0, 0);
            this.listView_Search.Name = "listView_Search";
            this.listView_Search.Size = new Size(474, 312);
            this.listView_Search.TabIndex = 0;
            this.listView_Search.UseCompatibleStateImageBehavior = false;
            this.listView_Search.DrawItem += new DrawListViewItemEventHandler(this.listView_Search_DrawItem);
            this.listView_Search.DrawSubItem += new DrawListViewSubItemEventHandler(this.listView_Search_DrawSubItem);
            // 
            // SearchListView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.listView_Search);
            this.Name = "SearchListView";
            this.Size = new Size(474, 312);
            this.ResumeLayout(false);
        }

    }

    /// <summary>
    /// Compares two events on the field named by compareType and applies the direction in Order;
    /// SearchListView uses it through List.Sort.
    /// </summary>
    public class ListEventSort : IComparer<Event>
	{
        // 排序方式 
		private SortOrder OrderOfSort;
		//这个类实际执行最后的比较，无论是向量还是字符串...
		private CaseInsensitiveComparer ObjectCompare;



		public ListEventSort()
		{
			//初始化默认属性，以便于通过用户打开排序执行默认比较
			OrderOfSort = SortOrder.None;
			ObjectCompare = new CaseInsensitiveComparer();
		}
        public SortOrder Order
		{
			set
			{
				OrderOfSort = value;
			}
			get
			{
				return OrderOfSort;
			}
		}

        /// <summary>
        /// Must be one of the six case strings in Compare; any other value, including null, leaves
        /// compareResult at 0.
        /// </summary>
        public string compareType;
        public int Compare(Event a, Event b)
        {
            int compareResult = 0;

            string categorya, categoryb;
            // The leading space turns a null value into " ", which sorts before " " followed by
            // any text, so events with no categories (or no RRule below) come first in ascending
            // order.
            if (a.Categories == null)
                categorya = " ";
            else
                categorya = " "+a.Categories.ToString();
            if (b.Categories == null)
                categoryb = " ";
            else
                categoryb =" "+b.Categories.ToString();

            string recurrencea, recurrenceb;
            if (a.RRule == null)
                recurrencea = " ";
            else
                recurrencea = " "+a.RRule.ToString();
            if (b.RRule == null)
                recurrenceb = " ";
            else
                recurrenceb =" "+b.RRule.ToString();

            switch (compareType)
            {
                case "Name":
                    // **显示标题
                    string strr = (string)a.Summary;
                    string strt = (string)b.Summary;
                    // CaseInsensitiveComparer puts null before any string and compares strings
                    // while ignoring case, using the current culture.
                    compareResult = ObjectCompare.Compare(strr, strt);
                    break;
                case "Location":
                    // **显示地址
                    string stra = (string)a.Location;
                    string strb = (string)b.Location;
                    compareResult = ObjectCompare.Compare(stra, strb);
                    break;
                case "StartTime":
                    // ** 开始时间
                    DateTime da = System.DateTime.Parse(a.DTStart.ToString());
                    DateTime db = System.DateTime.Parse(b.DTStart.ToString());
                    compareResult = ObjectCompare.Compare(da, db);
                    break;
                case "EndTime":
                    // ** 结束时间
                    DateTime da1 = System.DateTime.Parse(a.DTEnd.ToString());
                    DateTime db1 = System.DateTime.Parse(b.DTEnd.ToString());
                    compareResult = ObjectCompare.Compare(da1, db1);
                    break;
                case "Recurrence":
                    // 重复模式
                    compareResult = ObjectCompare.Compare(recurrencea, recurrenceb);
                    break;
                case "Category":
                    // ** 分类
                    compareResult = ObjectCompare.Compare(categorya, categoryb);
                    break;
            }


            // Descending negates the result; for example, a result of -1 (a before b) becomes 1.
            if (OrderOfSort == SortOrder.Ascending)
            {
                return compareResult;
            } 
            else if (OrderOfSort == SortOrder.Descending)
            {
                return (-compareResult);
            } 
            else
            {
                return 0; 
            }
        }
	}
}
