namespace BelroFen.GUI
{
    partial class FormCalendarManagement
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
            this.treeViewCalendars = new System.Windows.Forms.TreeView();
            this.propertyGridCalendar = new System.Windows.Forms.PropertyGrid();
            this.btnAddCalendar = new System.Windows.Forms.Button();
            this.btnAddCategory = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeViewCalendars
            // 
            this.treeViewCalendars.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.treeViewCalendars.CheckBoxes = true;
            this.treeViewCalendars.HideSelection = false;
            this.treeViewCalendars.LabelEdit = true;
            this.treeViewCalendars.Location = new System.Drawing.Point(8, 8);
            this.treeViewCalendars.Name = "treeViewCalendars";
            this.treeViewCalendars.Size = new System.Drawing.Size(220, 352);
            this.treeViewCalendars.TabIndex = 0;
            this.treeViewCalendars.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCalendars_AfterCheck);
            this.treeViewCalendars.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCalendars_AfterSelect);
            this.treeViewCalendars.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewCalendars_AfterLabelEdit);
            // 
            // propertyGridCalendar
            // 
            this.propertyGridCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGridCalendar.Location = new System.Drawing.Point(236, 8);
            this.propertyGridCalendar.Name = "propertyGridCalendar";
            this.propertyGridCalendar.Size = new System.Drawing.Size(216, 352);
            this.propertyGridCalendar.TabIndex = 1;
            this.propertyGridCalendar.ToolbarVisible = false;
            this.propertyGridCalendar.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridCalendar_PropertyValueChanged);
            // 
            // btnAddCalendar
            // 
            this.btnAddCalendar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddCalendar.Location = new System.Drawing.Point(460, 8);
            this.btnAddCalendar.Name = "btnAddCalendar";
            this.btnAddCalendar.Size = new System.Drawing.Size(92, 23);
            this.btnAddCalendar.TabIndex = 2;
            this.btnAddCalendar.Text = "Add calendar...";
            this.btnAddCalendar.UseVisualStyleBackColor = true;
            this.btnAddCalendar.Click += new System.EventHandler(this.btnAddCalendar_Click);
            // 
            // btnAddCategory
            // 
            this.btnAddCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddCategory.Location = new System.Drawing.Point(460, 37);
            this.btnAddCategory.Name = "btnAddCategory";
            this.btnAddCategory.Size = new System.Drawing.Size(92, 23);
            this.btnAddCategory.TabIndex = 3;
            this.btnAddCategory.Text = "New category";
            this.btnAddCategory.UseVisualStyleBackColor = true;
            this.btnAddCategory.Click += new System.EventHandler(this.btnAddCategory_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Location = new System.Drawing.Point(460, 66);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(92, 23);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnUp
            // 
            this.btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUp.Location = new System.Drawing.Point(460, 104);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(92, 23);
            this.btnUp.TabIndex = 5;
            this.btnUp.Text = "Move up";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDown.Location = new System.Drawing.Point(460, 133);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(92, 23);
            this.btnDown.TabIndex = 6;
            this.btnDown.Text = "Move down";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(460, 337);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(92, 23);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormCalendarManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(560, 368);
            this.MinimumSize = new System.Drawing.Size(480, 300);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Manage calendars";
            this.Controls.Add(this.treeViewCalendars);
            this.Controls.Add(this.propertyGridCalendar);
            this.Controls.Add(this.btnAddCalendar);
            this.Controls.Add(this.btnAddCategory);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnClose);
            this.Name = "FormCalendarManagement";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCalendarManagement_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.TreeView treeViewCalendars;
        internal System.Windows.Forms.PropertyGrid propertyGridCalendar;
        internal System.Windows.Forms.Button btnAddCalendar;
        internal System.Windows.Forms.Button btnAddCategory;
        internal System.Windows.Forms.Button btnRemove;
        internal System.Windows.Forms.Button btnUp;
        internal System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnClose;
    }
}
