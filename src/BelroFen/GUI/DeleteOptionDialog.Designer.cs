namespace BelroFen.GUI
{
    partial class DeleteOptionDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblQuestion = new System.Windows.Forms.Label();
            this.rdoBtnOccurrence = new System.Windows.Forms.RadioButton();
            this.rdoBtnSerials = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblQuestion
            // 
            this.lblQuestion.AutoSize = true;
            this.lblQuestion.Location = new System.Drawing.Point(12, 12);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(230, 13);
            this.lblQuestion.TabIndex = 0;
            this.lblQuestion.Text = "This is a recurring event. Do you want to delete:";
            // 
            // rdoBtnOccurrence
            // 
            this.rdoBtnOccurrence.AutoSize = true;
            this.rdoBtnOccurrence.Checked = true;
            this.rdoBtnOccurrence.Location = new System.Drawing.Point(24, 36);
            this.rdoBtnOccurrence.Name = "rdoBtnOccurrence";
            this.rdoBtnOccurrence.Size = new System.Drawing.Size(150, 17);
            this.rdoBtnOccurrence.TabIndex = 1;
            this.rdoBtnOccurrence.TabStop = true;
            this.rdoBtnOccurrence.Text = "Only this occurrence";
            this.rdoBtnOccurrence.UseVisualStyleBackColor = true;
            // 
            // rdoBtnSerials
            // 
            this.rdoBtnSerials.AutoSize = true;
            this.rdoBtnSerials.Location = new System.Drawing.Point(24, 60);
            this.rdoBtnSerials.Name = "rdoBtnSerials";
            this.rdoBtnSerials.Size = new System.Drawing.Size(150, 17);
            this.rdoBtnSerials.TabIndex = 2;
            this.rdoBtnSerials.Text = "The whole series";
            this.rdoBtnSerials.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(96, 92);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(177, 92);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DeleteOptionDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(264, 127);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.rdoBtnSerials);
            this.Controls.Add(this.rdoBtnOccurrence);
            this.Controls.Add(this.lblQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteOptionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Delete";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblQuestion;
        private System.Windows.Forms.RadioButton rdoBtnOccurrence;
        private System.Windows.Forms.RadioButton rdoBtnSerials;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
