namespace BelroFen.GUI
{
    partial class PageGooglePersonalCalendarList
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
            this.treeViewCalendars = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(150, 14);
            this.lblTitle.Text = "Import Google Calendar";
            // 
            // lblContext
            // 
            this.lblContext.Size = new System.Drawing.Size(230, 13);
            this.lblContext.Text = "Choose the calendars and task lists to add";
            // 
            // btnNext
            // 
            this.btnNext.Text = "&Finish";
            // 
            // treeViewCalendars
            // 
            this.treeViewCalendars.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewCalendars.CheckBoxes = true;
            this.treeViewCalendars.Location = new System.Drawing.Point(30, 80);
            this.treeViewCalendars.Name = "treeViewCalendars";
            this.treeViewCalendars.Size = new System.Drawing.Size(519, 290);
            this.treeViewCalendars.TabIndex = 6;
            this.treeViewCalendars.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCalendars_AfterCheck);
            // 
            // PageGooglePersonalCalendarList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.treeViewCalendars);
            this.Name = "PageGooglePersonalCalendarList";
            this.Controls.SetChildIndex(this.treeViewCalendars, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView treeViewCalendars;
    }
}
