namespace BelroFen.GUI
{
    partial class PageGooglePublicCalendarList
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblGoogle;
        public System.Windows.Forms.TreeView treeViewGoogle;
        private System.Windows.Forms.ImageList imageListPC;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageGooglePublicCalendarList));
            this.lblGoogle = new System.Windows.Forms.Label();
            this.treeViewGoogle = new System.Windows.Forms.TreeView();
            this.imageListPC = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblContext
            // 
            this.lblContext.Location = new System.Drawing.Point(24, 34);
            this.lblContext.Size = new System.Drawing.Size(208, 13);
            this.lblContext.Text = "To import some popular Google calendars.";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Size = new System.Drawing.Size(191, 14);
            this.lblTitle.Text = "Import public Google calendar";
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(320, 392);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(401, 392);
            this.btnNext.Text = "&Finish";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(483, 392);
            // 
            // lblGoogle
            // 
            this.lblGoogle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblGoogle.AutoSize = true;
            this.lblGoogle.Location = new System.Drawing.Point(3, 0);
            this.lblGoogle.Name = "lblGoogle";
            this.lblGoogle.Size = new System.Drawing.Size(92, 13);
            this.lblGoogle.TabIndex = 4;
            this.lblGoogle.Text = "Popular calendars";
            // 
            // treeViewGoogle
            // 
            this.treeViewGoogle.CheckBoxes = true;
            this.treeViewGoogle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewGoogle.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.treeViewGoogle.ImageIndex = 0;
            this.treeViewGoogle.ImageList = this.imageListPC;
            this.treeViewGoogle.Location = new System.Drawing.Point(3, 16);
            this.treeViewGoogle.Name = "treeViewGoogle";
            this.treeViewGoogle.SelectedImageIndex = 0;
            this.treeViewGoogle.Size = new System.Drawing.Size(513, 241);
            this.treeViewGoogle.TabIndex = 5;
            this.treeViewGoogle.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewGoogle_AfterCheck);
            this.treeViewGoogle.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeViewGoogle_DrawNode);
            this.treeViewGoogle.Click += new System.EventHandler(this.treeViewGoogle_Click);
            // 
            // imageListPC
            // 
            this.imageListPC.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPC.ImageStream")));
            this.imageListPC.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPC.Images.SetKeyName(0, "folder_web.png");
            this.imageListPC.Images.SetKeyName(1, "folder_new.png");
            this.imageListPC.Images.SetKeyName(2, "Calendar.png");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.treeViewGoogle, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblGoogle, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(27, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(519, 260);
            this.tableLayoutPanel1.TabIndex = 15;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 66);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(574, 307);
            this.tableLayoutPanel2.TabIndex = 16;
            // 
            // PageGoogleCalendar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "PageGoogleCalendar";
            this.Size = new System.Drawing.Size(580, 427);
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.btnBack, 0);
            this.Controls.SetChildIndex(this.btnNext, 0);
            this.Controls.SetChildIndex(this.button3, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
