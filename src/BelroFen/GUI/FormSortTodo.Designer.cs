namespace BelroFen.GUI
{
    partial class FormSortTodo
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
            this.grpBoxSort1 = new System.Windows.Forms.GroupBox();
            this.cboBoxSort1 = new System.Windows.Forms.ComboBox();
            this.rdoBtnAscending1 = new System.Windows.Forms.RadioButton();
            this.rdoBtnDescending1 = new System.Windows.Forms.RadioButton();
            this.grpBoxSort2 = new System.Windows.Forms.GroupBox();
            this.cboBoxSort2 = new System.Windows.Forms.ComboBox();
            this.rdoBtnAscending2 = new System.Windows.Forms.RadioButton();
            this.rdoBtnDescending2 = new System.Windows.Forms.RadioButton();
            this.grpBoxSort3 = new System.Windows.Forms.GroupBox();
            this.cboBoxSort3 = new System.Windows.Forms.ComboBox();
            this.rdoBtnAscending3 = new System.Windows.Forms.RadioButton();
            this.rdoBtnDescending3 = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBoxSort1.SuspendLayout();
            this.grpBoxSort2.SuspendLayout();
            this.grpBoxSort3.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBoxSort1
            // 
            this.grpBoxSort1.Controls.Add(this.cboBoxSort1);
            this.grpBoxSort1.Controls.Add(this.rdoBtnAscending1);
            this.grpBoxSort1.Controls.Add(this.rdoBtnDescending1);
            this.grpBoxSort1.Location = new System.Drawing.Point(12, 12);
            this.grpBoxSort1.Name = "grpBoxSort1";
            this.grpBoxSort1.Size = new System.Drawing.Size(300, 64);
            this.grpBoxSort1.TabIndex = 0;
            this.grpBoxSort1.TabStop = false;
            this.grpBoxSort1.Text = "Sort by";
            // 
            // cboBoxSort1
            // 
            this.cboBoxSort1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxSort1.FormattingEnabled = true;
            this.cboBoxSort1.Location = new System.Drawing.Point(10, 24);
            this.cboBoxSort1.Name = "cboBoxSort1";
            this.cboBoxSort1.Size = new System.Drawing.Size(150, 21);
            this.cboBoxSort1.TabIndex = 0;
            // 
            // rdoBtnAscending1
            // 
            this.rdoBtnAscending1.AutoSize = true;
            this.rdoBtnAscending1.Location = new System.Drawing.Point(176, 14);
            this.rdoBtnAscending1.Name = "rdoBtnAscending1";
            this.rdoBtnAscending1.Size = new System.Drawing.Size(75, 17);
            this.rdoBtnAscending1.TabIndex = 1;
            this.rdoBtnAscending1.Text = "Ascending";
            this.rdoBtnAscending1.UseVisualStyleBackColor = true;
            // 
            // rdoBtnDescending1
            // 
            this.rdoBtnDescending1.AutoSize = true;
            this.rdoBtnDescending1.Location = new System.Drawing.Point(176, 38);
            this.rdoBtnDescending1.Name = "rdoBtnDescending1";
            this.rdoBtnDescending1.Size = new System.Drawing.Size(82, 17);
            this.rdoBtnDescending1.TabIndex = 2;
            this.rdoBtnDescending1.Text = "Descending";
            this.rdoBtnDescending1.UseVisualStyleBackColor = true;
            // 
            // grpBoxSort2
            // 
            this.grpBoxSort2.Controls.Add(this.cboBoxSort2);
            this.grpBoxSort2.Controls.Add(this.rdoBtnAscending2);
            this.grpBoxSort2.Controls.Add(this.rdoBtnDescending2);
            this.grpBoxSort2.Location = new System.Drawing.Point(12, 84);
            this.grpBoxSort2.Name = "grpBoxSort2";
            this.grpBoxSort2.Size = new System.Drawing.Size(300, 64);
            this.grpBoxSort2.TabIndex = 1;
            this.grpBoxSort2.TabStop = false;
            this.grpBoxSort2.Text = "Then by";
            // 
            // cboBoxSort2
            // 
            this.cboBoxSort2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxSort2.FormattingEnabled = true;
            this.cboBoxSort2.Location = new System.Drawing.Point(10, 24);
            this.cboBoxSort2.Name = "cboBoxSort2";
            this.cboBoxSort2.Size = new System.Drawing.Size(150, 21);
            this.cboBoxSort2.TabIndex = 0;
            // 
            // rdoBtnAscending2
            // 
            this.rdoBtnAscending2.AutoSize = true;
            this.rdoBtnAscending2.Location = new System.Drawing.Point(176, 14);
            this.rdoBtnAscending2.Name = "rdoBtnAscending2";
            this.rdoBtnAscending2.Size = new System.Drawing.Size(75, 17);
            this.rdoBtnAscending2.TabIndex = 1;
            this.rdoBtnAscending2.Text = "Ascending";
            this.rdoBtnAscending2.UseVisualStyleBackColor = true;
            // 
            // rdoBtnDescending2
            // 
            this.rdoBtnDescending2.AutoSize = true;
            this.rdoBtnDescending2.Location = new System.Drawing.Point(176, 38);
            this.rdoBtnDescending2.Name = "rdoBtnDescending2";
            this.rdoBtnDescending2.Size = new System.Drawing.Size(82, 17);
            this.rdoBtnDescending2.TabIndex = 2;
            this.rdoBtnDescending2.Text = "Descending";
            this.rdoBtnDescending2.UseVisualStyleBackColor = true;
            // 
            // grpBoxSort3
            // 
            this.grpBoxSort3.Controls.Add(this.cboBoxSort3);
            this.grpBoxSort3.Controls.Add(this.rdoBtnAscending3);
            this.grpBoxSort3.Controls.Add(this.rdoBtnDescending3);
            this.grpBoxSort3.Location = new System.Drawing.Point(12, 156);
            this.grpBoxSort3.Name = "grpBoxSort3";
            this.grpBoxSort3.Size = new System.Drawing.Size(300, 64);
            this.grpBoxSort3.TabIndex = 2;
            this.grpBoxSort3.TabStop = false;
            this.grpBoxSort3.Text = "Then by";
            // 
            // cboBoxSort3
            // 
            this.cboBoxSort3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxSort3.FormattingEnabled = true;
            this.cboBoxSort3.Location = new System.Drawing.Point(10, 24);
            this.cboBoxSort3.Name = "cboBoxSort3";
            this.cboBoxSort3.Size = new System.Drawing.Size(150, 21);
            this.cboBoxSort3.TabIndex = 0;
            // 
            // rdoBtnAscending3
            // 
            this.rdoBtnAscending3.AutoSize = true;
            this.rdoBtnAscending3.Location = new System.Drawing.Point(176, 14);
            this.rdoBtnAscending3.Name = "rdoBtnAscending3";
            this.rdoBtnAscending3.Size = new System.Drawing.Size(75, 17);
            this.rdoBtnAscending3.TabIndex = 1;
            this.rdoBtnAscending3.Text = "Ascending";
            this.rdoBtnAscending3.UseVisualStyleBackColor = true;
            // 
            // rdoBtnDescending3
            // 
            this.rdoBtnDescending3.AutoSize = true;
            this.rdoBtnDescending3.Location = new System.Drawing.Point(176, 38);
            this.rdoBtnDescending3.Name = "rdoBtnDescending3";
            this.rdoBtnDescending3.Size = new System.Drawing.Size(82, 17);
            this.rdoBtnDescending3.TabIndex = 2;
            this.rdoBtnDescending3.Text = "Descending";
            this.rdoBtnDescending3.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(156, 232);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(237, 232);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSortTodo
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 267);
            this.Controls.Add(this.grpBoxSort1);
            this.Controls.Add(this.grpBoxSort2);
            this.Controls.Add(this.grpBoxSort3);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSortTodo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sort";
            this.Load += new System.EventHandler(this.FormSortTodo_Load);
            this.grpBoxSort1.ResumeLayout(false);
            this.grpBoxSort1.PerformLayout();
            this.grpBoxSort2.ResumeLayout(false);
            this.grpBoxSort2.PerformLayout();
            this.grpBoxSort3.ResumeLayout(false);
            this.grpBoxSort3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpBoxSort1;
        private System.Windows.Forms.ComboBox cboBoxSort1;
        private System.Windows.Forms.RadioButton rdoBtnAscending1;
        private System.Windows.Forms.RadioButton rdoBtnDescending1;
        private System.Windows.Forms.GroupBox grpBoxSort2;
        private System.Windows.Forms.ComboBox cboBoxSort2;
        private System.Windows.Forms.RadioButton rdoBtnAscending2;
        private System.Windows.Forms.RadioButton rdoBtnDescending2;
        private System.Windows.Forms.GroupBox grpBoxSort3;
        private System.Windows.Forms.ComboBox cboBoxSort3;
        private System.Windows.Forms.RadioButton rdoBtnAscending3;
        private System.Windows.Forms.RadioButton rdoBtnDescending3;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
