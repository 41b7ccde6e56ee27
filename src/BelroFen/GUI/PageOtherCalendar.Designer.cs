namespace BelroFen.GUI
{
    partial class PageOtherCalendar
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
            this.labelQuestion = new System.Windows.Forms.Label();
            this.radioButtonCalDav = new System.Windows.Forms.RadioButton();
            this.radioButtonWebCal = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(160, 14);
            this.lblTitle.Text = "Add a web or CalDAV calendar";
            // 
            // lblContext
            // 
            this.lblContext.Size = new System.Drawing.Size(180, 13);
            this.lblContext.Text = "Choose where the calendar is kept";
            // 
            // labelQuestion
            // 
            this.labelQuestion.AutoSize = true;
            this.labelQuestion.Location = new System.Drawing.Point(100, 90);
            this.labelQuestion.Name = "labelQuestion";
            this.labelQuestion.Size = new System.Drawing.Size(230, 13);
            this.labelQuestion.TabIndex = 6;
            this.labelQuestion.Text = "Which type of calendar do you want to add?";
            // 
            // radioButtonCalDav
            // 
            this.radioButtonCalDav.AutoSize = true;
            this.radioButtonCalDav.Checked = true;
            this.radioButtonCalDav.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.radioButtonCalDav.Location = new System.Drawing.Point(140, 120);
            this.radioButtonCalDav.Name = "radioButtonCalDav";
            this.radioButtonCalDav.Size = new System.Drawing.Size(114, 17);
            this.radioButtonCalDav.TabIndex = 7;
            this.radioButtonCalDav.TabStop = true;
            this.radioButtonCalDav.Text = "CalDAV calendar";
            this.radioButtonCalDav.UseVisualStyleBackColor = true;
            // 
            // radioButtonWebCal
            // 
            this.radioButtonWebCal.AutoSize = true;
            this.radioButtonWebCal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.radioButtonWebCal.Location = new System.Drawing.Point(140, 150);
            this.radioButtonWebCal.Name = "radioButtonWebCal";
            this.radioButtonWebCal.Size = new System.Drawing.Size(180, 17);
            this.radioButtonWebCal.TabIndex = 8;
            this.radioButtonWebCal.Text = "Web calendar (.ics address)";
            this.radioButtonWebCal.UseVisualStyleBackColor = true;
            // 
            // PageOtherCalendar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.radioButtonWebCal);
            this.Controls.Add(this.radioButtonCalDav);
            this.Controls.Add(this.labelQuestion);
            this.Name = "PageOtherCalendar";
            this.Controls.SetChildIndex(this.labelQuestion, 0);
            this.Controls.SetChildIndex(this.radioButtonCalDav, 0);
            this.Controls.SetChildIndex(this.radioButtonWebCal, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelQuestion;
        public System.Windows.Forms.RadioButton radioButtonCalDav;
        public System.Windows.Forms.RadioButton radioButtonWebCal;
    }
}
