namespace BelroFen.GUI
{
    partial class PageDaily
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.rdoBtnRepeat = new System.Windows.Forms.RadioButton();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.lblDay = new System.Windows.Forms.Label();
            this.rdoBtnWeekly = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdoBtnRepeat
            // 
            this.rdoBtnRepeat.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoBtnRepeat.AutoSize = true;
            this.rdoBtnRepeat.Checked = true;
            this.rdoBtnRepeat.Location = new System.Drawing.Point(23, 5);
            this.rdoBtnRepeat.Name = "rdoBtnRepeat";
            this.rdoBtnRepeat.Size = new System.Drawing.Size(125, 23);
            this.rdoBtnRepeat.TabIndex = 0;
            this.rdoBtnRepeat.TabStop = true;
            this.rdoBtnRepeat.Text = "Repeat every";
            this.rdoBtnRepeat.UseVisualStyleBackColor = true;
            this.rdoBtnRepeat.CheckedChanged += new System.EventHandler(this.rdoBtnRepeat_CheckedChanged);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numericUpDown1.Location = new System.Drawing.Point(154, 3);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numericUpDown1.Size = new System.Drawing.Size(50, 27);
            this.numericUpDown1.TabIndex = 2;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            this.numericUpDown1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDown1_KeyPress);
            // 
            // lblDay
            // 
            this.lblDay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDay.AutoSize = true;
            this.lblDay.Location = new System.Drawing.Point(212, 7);
            this.lblDay.Name = "lblDay";
            this.lblDay.Size = new System.Drawing.Size(55, 19);
            this.lblDay.TabIndex = 3;
            this.lblDay.Text = "Day(s)";
            // 
            // rdoBtnWeekly
            // 
            this.rdoBtnWeekly.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoBtnWeekly.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.rdoBtnWeekly, 3);
            this.rdoBtnWeekly.Location = new System.Drawing.Point(23, 38);
            this.rdoBtnWeekly.Name = "rdoBtnWeekly";
            this.rdoBtnWeekly.Size = new System.Drawing.Size(154, 23);
            this.rdoBtnWeekly.TabIndex = 17;
            this.rdoBtnWeekly.TabStop = true;
            this.rdoBtnWeekly.Text = "Repeat workdays";
            this.rdoBtnWeekly.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 58F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Controls.Add(this.lblDay, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.rdoBtnWeekly, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDown1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.rdoBtnRepeat, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(440, 67);
            this.tableLayoutPanel1.TabIndex = 18;
            // 
            // PageDaily
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PageDaily";
            this.Size = new System.Drawing.Size(440, 67);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton rdoBtnRepeat;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.Label lblDay;
        private System.Windows.Forms.RadioButton rdoBtnWeekly;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
