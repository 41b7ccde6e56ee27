namespace BelroFen.GUI
{
    partial class FormTodo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTodo));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.rightContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemNewTodo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopyTo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDeleteDone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemIndent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUnindent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSort = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEditSkin = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timerAlarm = new System.Windows.Forms.Timer(this.components);
            this.rightContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            // 
            // rightContextMenuStrip1
            // 
            this.rightContextMenuStrip1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.rightContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNewTodo,
            this.toolStripMenuItemOpen,
            this.toolStripMenuItemCopyTo,
            this.toolStripSeparator1,
            this.toolStripMenuItemDelete,
            this.toolStripMenuItemDeleteDone,
            this.toolStripSeparator2,
            this.toolStripMenuItemIndent,
            this.toolStripMenuItemUnindent,
            this.toolStripSeparator3,
            this.toolStripMenuItemSort,
            this.toolStripSeparator4,
            this.toolStripMenuItemSetting,
            this.toolStripMenuItemEditSkin,
            this.toolStripSeparator5,
            this.toolStripMenuItemClose});
            this.rightContextMenuStrip1.Name = "rightContextMenuStrip1";
            this.rightContextMenuStrip1.Size = new System.Drawing.Size(190, 276);
            // 
            // toolStripMenuItemNewTodo
            // 
            this.toolStripMenuItemNewTodo.Name = "toolStripMenuItemNewTodo";
            this.toolStripMenuItemNewTodo.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemNewTodo.Text = Kernel.Languages.FmtResString("formTodoToolStripMenuItemNewTodoText");
            this.toolStripMenuItemNewTodo.Click += new System.EventHandler(this.toolStripMenuItemNewTodo_Click);
            // 
            // toolStripMenuItemOpen
            // 
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            this.toolStripMenuItemOpen.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemOpen.Text = Kernel.Languages.FmtResString("formTodoToolStripMenuItemOpenText");
            this.toolStripMenuItemOpen.Click += new System.EventHandler(this.toolStripMenuItemOpen_Click);
            // 
            // toolStripMenuItemCopyTo
            // 
            this.toolStripMenuItemCopyTo.Name = "toolStripMenuItemCopyTo";
            this.toolStripMenuItemCopyTo.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemCopyTo.Text = Kernel.Languages.FmtResString("formTodoCopyToToolStripMenuItemText");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(186, 6);
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            this.toolStripMenuItemDelete.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemDelete.Text = Kernel.Languages.FmtResString("formTodoToolStripMenuItemDeleteText");
            this.toolStripMenuItemDelete.Click += new System.EventHandler(this.toolStripMenuItemDelete_Click);
            // 
            // toolStripMenuItemDeleteDone
            // 
            this.toolStripMenuItemDeleteDone.Name = "toolStripMenuItemDeleteDone";
            this.toolStripMenuItemDeleteDone.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemDeleteDone.Text = Kernel.Languages.FmtResString("formTodoToolStripMenuItemSetDoneText");
            this.toolStripMenuItemDeleteDone.Click += new System.EventHandler(this.toolStripMenuItemDeleteDone_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(186, 6);
            // 
            // toolStripMenuItemIndent
            // 
            this.toolStripMenuItemIndent.Name = "toolStripMenuItemIndent";
            this.toolStripMenuItemIndent.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemIndent.Text = Kernel.Languages.FmtResString("formTodoToolStripMenuItemIndentText");
            this.toolStripMenuItemIndent.Click += new System.EventHandler(this.toolStripMenuItemIndent_Click);
            // 
            // toolStripMenuItemUnindent
            // 
            this.toolStripMenuItemUnindent.Name = "toolStripMenuItemUnindent";
            this.toolStripMenuItemUnindent.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemUnindent.Text = Kernel.Languages.FmtResString("formTodoToolStripMenuItemUniIndentText");
            this.toolStripMenuItemUnindent.Click += new System.EventHandler(this.toolStripMenuItemUnindent_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(186, 6);
            // 
            // toolStripMenuItemSort
            // 
            this.toolStripMenuItemSort.Name = "toolStripMenuItemSort";
            this.toolStripMenuItemSort.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemSort.Text = Kernel.Languages.FmtResString("formTodoToolStripMenuItemSortText");
            this.toolStripMenuItemSort.Click += new System.EventHandler(this.toolStripMenuItemSort_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(186, 6);
            // 
            // toolStripMenuItemSetting
            // 
            this.toolStripMenuItemSetting.Name = "toolStripMenuItemSetting";
            this.toolStripMenuItemSetting.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemSetting.Text = Kernel.Languages.FmtResString("formTodoToolStripMenuItemSettingText");
            this.toolStripMenuItemSetting.Click += new System.EventHandler(this.toolStripMenuItemSetting_Click);
            // 
            // toolStripMenuItemEditSkin
            // 
            this.toolStripMenuItemEditSkin.Name = "toolStripMenuItemEditSkin";
            this.toolStripMenuItemEditSkin.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemEditSkin.Text = Kernel.Languages.FmtResString("formTodoEditSkinToolStripMenuItemText");
            this.toolStripMenuItemEditSkin.Click += new System.EventHandler(this.toolStripMenuItemEditSkin_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(186, 6);
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            this.toolStripMenuItemClose.Size = new System.Drawing.Size(189, 22);
            this.toolStripMenuItemClose.Text = Kernel.Languages.FmtResString("formTodoToolStripMenuItemCloseText");
            this.toolStripMenuItemClose.Click += new System.EventHandler(this.toolStripMenuItemClose_Click);
            // 
            // timerAlarm
            // 
            this.timerAlarm.Interval = 60000;
            this.timerAlarm.Tick += new System.EventHandler(this.timerAlarm_Tick);
            // 
            // FormTodo
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "FormTodo";
            this.rightContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip rightContextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewTodo;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSort;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetting;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditSkin;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;

        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeleteDone;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopyTo;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemIndent;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnindent;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Timer timerAlarm;

    }
}
