namespace BelroFen.GUI
{
    partial class PageAddCalendar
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
            this.rdoBtnLocal = new System.Windows.Forms.RadioButton();
            this.radioWebCal = new System.Windows.Forms.RadioButton();
            this.rdobtnGoogle = new System.Windows.Forms.RadioButton();
            this.rdoBtniCloud = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(82, 14);
            this.lblTitle.Text = "Add Calendar";
            // 
            // lblContext
            // 
            this.lblContext.Size = new System.Drawing.Size(196, 13);
            this.lblContext.Text = "Choose the kind of calendar to add.";
            // 
            // btnBack
            // 
            this.btnBack.Enabled = false;
            // 
            // labelQuestion
            // 
            this.labelQuestion.AutoSize = true;
            this.labelQuestion.Location = new System.Drawing.Point(100, 90);
            this.labelQuestion.Name = "labelQuestion";
            this.labelQuestion.Size = new System.Drawing.Size(271, 13);
            this.labelQuestion.TabIndex = 6;
            this.labelQuestion.Text = "Which type of calendar do you want the wizard to add?";
            // 
            // rdoBtnLocal
            // 
            this.rdoBtnLocal.AutoSize = true;
            this.rdoBtnLocal.Checked = true;
            this.rdoBtnLocal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.rdoBtnLocal.Location = new System.Drawing.Point(140, 120);
            this.rdoBtnLocal.Name = "rdoBtnLocal";
            this.rdoBtnLocal.Size = new System.Drawing.Size(106, 17);
            this.rdoBtnLocal.TabIndex = 7;
            this.rdoBtnLocal.TabStop = true;
            this.rdoBtnLocal.Text = "Local calendar";
            this.rdoBtnLocal.UseVisualStyleBackColor = true;
            // 
            // radioWebCal
            // 
            this.radioWebCal.AutoSize = true;
            this.radioWebCal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.radioWebCal.Location = new System.Drawing.Point(140, 150);
            this.radioWebCal.Name = "radioWebCal";
            this.radioWebCal.Size = new System.Drawing.Size(205, 17);
            this.radioWebCal.TabIndex = 8;
            this.radioWebCal.Text = "Web calendar or CalDAV calendar";
            this.radioWebCal.UseVisualStyleBackColor = true;
            // 
            // rdobtnGoogle
            // 
            this.rdobtnGoogle.AutoSize = true;
            this.rdobtnGoogle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.rdobtnGoogle.Location = new System.Drawing.Point(140, 180);
            this.rdobtnGoogle.Name = "rdobtnGoogle";
            this.rdobtnGoogle.Size = new System.Drawing.Size(113, 17);
            this.rdobtnGoogle.TabIndex = 9;
            this.rdobtnGoogle.Text = "Google calendar";
            this.rdobtnGoogle.UseVisualStyleBackColor = true;
            // 
            // rdoBtniCloud
            // 
            this.rdoBtniCloud.AutoSize = true;
            this.rdoBtniCloud.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.rdoBtniCloud.Location = new System.Drawing.Point(140, 210);
            this.rdoBtniCloud.Name = "rdoBtniCloud";
            this.rdoBtniCloud.Size = new System.Drawing.Size(112, 17);
            this.rdoBtniCloud.TabIndex = 10;
            this.rdoBtniCloud.Text = "iCloud calendar";
            this.rdoBtniCloud.UseVisualStyleBackColor = true;
            // 
            // PageAddCalendar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.rdoBtniCloud);
            this.Controls.Add(this.rdobtnGoogle);
            this.Controls.Add(this.radioWebCal);
            this.Controls.Add(this.rdoBtnLocal);
            this.Controls.Add(this.labelQuestion);
            this.Name = "PageAddCalendar";
            this.Controls.SetChildIndex(this.labelQuestion, 0);
            this.Controls.SetChildIndex(this.rdoBtnLocal, 0);
            this.Controls.SetChildIndex(this.radioWebCal, 0);
            this.Controls.SetChildIndex(this.rdobtnGoogle, 0);
            this.Controls.SetChildIndex(this.rdoBtniCloud, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelQuestion;
        public System.Windows.Forms.RadioButton rdoBtnLocal;
        public System.Windows.Forms.RadioButton radioWebCal;
        public System.Windows.Forms.RadioButton rdobtnGoogle;
        private System.Windows.Forms.RadioButton rdoBtniCloud;
    }
}
