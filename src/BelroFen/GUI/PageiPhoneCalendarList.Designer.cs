namespace BelroFen.GUI
{
    partial class PageiPhoneCalendarList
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridViewCalendars = new System.Windows.Forms.DataGridView();
            this.ColumnAdd = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCalendars)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(140, 14);
            this.lblTitle.Text = "Add iCloud calendars";
            // 
            // lblContext
            // 
            this.lblContext.Size = new System.Drawing.Size(160, 13);
            this.lblContext.Text = "Choose the calendars to add";
            // 
            // btnNext
            // 
            this.btnNext.Text = "&Finish";
            // 
            // dataGridViewCalendars
            // 
            this.dataGridViewCalendars.AllowUserToAddRows = false;
            this.dataGridViewCalendars.AllowUserToDeleteRows = false;
            this.dataGridViewCalendars.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewCalendars.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnAdd,
            this.ColumnName});
            this.dataGridViewCalendars.Location = new System.Drawing.Point(30, 80);
            this.dataGridViewCalendars.Name = "dataGridViewCalendars";
            this.dataGridViewCalendars.RowHeadersVisible = false;
            this.dataGridViewCalendars.Size = new System.Drawing.Size(519, 290);
            this.dataGridViewCalendars.TabIndex = 6;
            // 
            // ColumnAdd
            // 
            this.ColumnAdd.HeaderText = "Add";
            this.ColumnAdd.Name = "ColumnAdd";
            this.ColumnAdd.Width = 50;
            // 
            // ColumnName
            // 
            this.ColumnName.HeaderText = "Calendar";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.Width = 400;
            // 
            // PageiPhoneCalendarList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.dataGridViewCalendars);
            this.Name = "PageiPhoneCalendarList";
            this.Controls.SetChildIndex(this.dataGridViewCalendars, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCalendars)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewCalendars;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnAdd;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
    }
}
