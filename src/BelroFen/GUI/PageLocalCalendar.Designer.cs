namespace BelroFen.GUI
{
    partial class PageLocalCalendar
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
            this.labelFilename = new System.Windows.Forms.Label();
            this.txtBoxFilename = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.labelHint = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(119, 14);
            this.lblTitle.Text = "Add a local calendar";
            // 
            // lblContext
            // 
            this.lblContext.Size = new System.Drawing.Size(246, 13);
            this.lblContext.Text = "Create a new calendar or open an iCalendar file";
            // 
            // btnNext
            // 
            this.btnNext.Text = "&Finish";
            // 
            // labelFilename
            // 
            this.labelFilename.AutoSize = true;
            this.labelFilename.Location = new System.Drawing.Point(60, 112);
            this.labelFilename.Name = "labelFilename";
            this.labelFilename.Size = new System.Drawing.Size(80, 13);
            this.labelFilename.TabIndex = 6;
            this.labelFilename.Text = "Calendar name";
            // 
            // txtBoxFilename
            // 
            this.txtBoxFilename.Location = new System.Drawing.Point(150, 109);
            this.txtBoxFilename.Name = "txtBoxFilename";
            this.txtBoxFilename.Size = new System.Drawing.Size(270, 21);
            this.txtBoxFilename.TabIndex = 7;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(426, 108);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 8;
            this.btnBrowse.Text = "B&rowse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // labelHint
            // 
            this.labelHint.AutoSize = true;
            this.labelHint.Location = new System.Drawing.Point(147, 138);
            this.labelHint.Name = "labelHint";
            this.labelHint.Size = new System.Drawing.Size(273, 13);
            this.labelHint.TabIndex = 9;
            this.labelHint.Text = "Type a name for a new calendar, or choose an .ics file.";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "iCalendar files (*.ics)|*.ics|All files (*.*)|*.*";
            // 
            // PageLocalCalendar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtBoxFilename);
            this.Controls.Add(this.labelFilename);
            this.Name = "PageLocalCalendar";
            this.Controls.SetChildIndex(this.labelFilename, 0);
            this.Controls.SetChildIndex(this.txtBoxFilename, 0);
            this.Controls.SetChildIndex(this.btnBrowse, 0);
            this.Controls.SetChildIndex(this.labelHint, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelFilename;
        public System.Windows.Forms.TextBox txtBoxFilename;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label labelHint;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
