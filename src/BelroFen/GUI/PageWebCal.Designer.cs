namespace BelroFen.GUI
{
    partial class PageWebCal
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
            this.labelLink = new System.Windows.Forms.Label();
            this.textLink = new System.Windows.Forms.TextBox();
            this.labelHint = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(129, 14);
            this.lblTitle.Text = "Subscribe to a calendar";
            // 
            // lblContext
            // 
            this.lblContext.Size = new System.Drawing.Size(196, 13);
            this.lblContext.Text = "Enter the address of a web calendar";
            // 
            // btnNext
            // 
            this.btnNext.Text = "&Finish";
            // 
            // labelLink
            // 
            this.labelLink.AutoSize = true;
            this.labelLink.Location = new System.Drawing.Point(60, 112);
            this.labelLink.Name = "labelLink";
            this.labelLink.Size = new System.Drawing.Size(47, 13);
            this.labelLink.TabIndex = 6;
            this.labelLink.Text = "Address";
            // 
            // textLink
            // 
            this.textLink.Location = new System.Drawing.Point(120, 109);
            this.textLink.Name = "textLink";
            this.textLink.Size = new System.Drawing.Size(380, 21);
            this.textLink.TabIndex = 7;
            // 
            // labelHint
            // 
            this.labelHint.AutoSize = true;
            this.labelHint.Location = new System.Drawing.Point(117, 138);
            this.labelHint.Name = "labelHint";
            this.labelHint.Size = new System.Drawing.Size(236, 13);
            this.labelHint.TabIndex = 8;
            this.labelHint.Text = "For example: webcal://example.com/calendar.ics";
            // 
            // PageWebCal
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.textLink);
            this.Controls.Add(this.labelLink);
            this.Name = "PageWebCal";
            this.Controls.SetChildIndex(this.labelLink, 0);
            this.Controls.SetChildIndex(this.textLink, 0);
            this.Controls.SetChildIndex(this.labelHint, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelLink;
        public System.Windows.Forms.TextBox textLink;
        private System.Windows.Forms.Label labelHint;
    }
}
