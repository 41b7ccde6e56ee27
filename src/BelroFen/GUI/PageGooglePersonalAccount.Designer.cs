namespace BelroFen.GUI
{
    partial class PageGooglePersonalAccount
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
            this.labelSignIn = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(150, 14);
            this.lblTitle.Text = "Import Google Calendar";
            // 
            // lblContext
            // 
            this.lblContext.Size = new System.Drawing.Size(171, 13);
            this.lblContext.Text = "Sign in to your Google account";
            // 
            // labelSignIn
            // 
            this.labelSignIn.Location = new System.Drawing.Point(100, 100);
            this.labelSignIn.Name = "labelSignIn";
            this.labelSignIn.Size = new System.Drawing.Size(380, 60);
            this.labelSignIn.TabIndex = 6;
            this.labelSignIn.Text = "Click Next to sign in to Google. The first time, your browser opens so that you can allow access to your calendars and task lists.";
            // 
            // PageGooglePersonalAccount
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.labelSignIn);
            this.Name = "PageGooglePersonalAccount";
            this.Controls.SetChildIndex(this.labelSignIn, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelSignIn;
    }
}
