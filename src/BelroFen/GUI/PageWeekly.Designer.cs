namespace BelroFen.GUI
{
    partial class PageWeekly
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
            this.lblEvery = new System.Windows.Forms.Label();
            this.numUpDwnWeek = new System.Windows.Forms.NumericUpDown();
            this.lblWeek = new System.Windows.Forms.Label();
            this.ckBoxSunday = new System.Windows.Forms.CheckBox();
            this.ckBoxMonday = new System.Windows.Forms.CheckBox();
            this.ckBoxTuesday = new System.Windows.Forms.CheckBox();
            this.ckBoxWednesday = new System.Windows.Forms.CheckBox();
            this.ckBoxThursday = new System.Windows.Forms.CheckBox();
            this.ckBoxFriday = new System.Windows.Forms.CheckBox();
            this.ckBoxSaturday = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnWeek)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblEvery
            // 
            this.lblEvery.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEvery.AutoSize = true;
            this.lblEvery.Location = new System.Drawing.Point(23, 9);
            this.lblEvery.Name = "lblEvery";
            this.lblEvery.Size = new System.Drawing.Size(70, 13);
            this.lblEvery.TabIndex = 0;
            this.lblEvery.Text = "Repeat every";
            // 
            // numUpDwnWeek
            // 
            this.numUpDwnWeek.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numUpDwnWeek.Location = new System.Drawing.Point(123, 5);
            this.numUpDwnWeek.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numUpDwnWeek.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDwnWeek.Name = "numUpDwnWeek";
            this.numUpDwnWeek.Size = new System.Drawing.Size(50, 20);
            this.numUpDwnWeek.TabIndex = 1;
            this.numUpDwnWeek.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numUpDwnWeek.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDwnWeek.ValueChanged += new System.EventHandler(this.numUpDwnWeek_ValueChanged);
            this.numUpDwnWeek.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numUpDwnWeek_KeyPress);
            // 
            // lblWeek
            // 
            this.lblWeek.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblWeek.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblWeek, 2);
            this.lblWeek.Location = new System.Drawing.Point(223, 9);
            this.lblWeek.Name = "lblWeek";
            this.lblWeek.Size = new System.Drawing.Size(62, 13);
            this.lblWeek.TabIndex = 2;
            this.lblWeek.Text = "week(s) on";
            // 
            // ckBoxSunday
            // 
            this.ckBoxSunday.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckBoxSunday.AutoSize = true;
            this.ckBoxSunday.Location = new System.Drawing.Point(23, 42);
            this.ckBoxSunday.Name = "ckBoxSunday";
            this.ckBoxSunday.Size = new System.Drawing.Size(90, 17);
            this.ckBoxSunday.TabIndex = 3;
            this.ckBoxSunday.Text = "Sunday";
            this.ckBoxSunday.UseVisualStyleBackColor = true;
            this.ckBoxSunday.CheckedChanged += new System.EventHandler(this.ckBoxWeek_CheckedChanged);
            // 
            // ckBoxMonday
            // 
            this.ckBoxMonday.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckBoxMonday.AutoSize = true;
            this.ckBoxMonday.Location = new System.Drawing.Point(123, 42);
            this.ckBoxMonday.Name = "ckBoxMonday";
            this.ckBoxMonday.Size = new System.Drawing.Size(90, 17);
            this.ckBoxMonday.TabIndex = 4;
            this.ckBoxMonday.Text = "Monday";
            this.ckBoxMonday.UseVisualStyleBackColor = true;
            this.ckBoxMonday.CheckedChanged += new System.EventHandler(this.ckBoxWeek_CheckedChanged);
            // 
            // ckBoxTuesday
            // 
            this.ckBoxTuesday.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckBoxTuesday.AutoSize = true;
            this.ckBoxTuesday.Location = new System.Drawing.Point(223, 42);
            this.ckBoxTuesday.Name = "ckBoxTuesday";
            this.ckBoxTuesday.Size = new System.Drawing.Size(90, 17);
            this.ckBoxTuesday.TabIndex = 5;
            this.ckBoxTuesday.Text = "Tuesday";
            this.ckBoxTuesday.UseVisualStyleBackColor = true;
            this.ckBoxTuesday.CheckedChanged += new System.EventHandler(this.ckBoxWeek_CheckedChanged);
            // 
            // ckBoxWednesday
            // 
            this.ckBoxWednesday.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckBoxWednesday.AutoSize = true;
            this.ckBoxWednesday.Location = new System.Drawing.Point(323, 42);
            this.ckBoxWednesday.Name = "ckBoxWednesday";
            this.ckBoxWednesday.Size = new System.Drawing.Size(90, 17);
            this.ckBoxWednesday.TabIndex = 6;
            this.ckBoxWednesday.Text = "Wednesday";
            this.ckBoxWednesday.UseVisualStyleBackColor = true;
            this.ckBoxWednesday.CheckedChanged += new System.EventHandler(this.ckBoxWeek_CheckedChanged);
            // 
            // ckBoxThursday
            // 
            this.ckBoxThursday.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckBoxThursday.AutoSize = true;
            this.ckBoxThursday.Location = new System.Drawing.Point(23, 75);
            this.ckBoxThursday.Name = "ckBoxThursday";
            this.ckBoxThursday.Size = new System.Drawing.Size(90, 17);
            this.ckBoxThursday.TabIndex = 7;
            this.ckBoxThursday.Text = "Thursday";
            this.ckBoxThursday.UseVisualStyleBackColor = true;
            this.ckBoxThursday.CheckedChanged += new System.EventHandler(this.ckBoxWeek_CheckedChanged);
            // 
            // ckBoxFriday
            // 
            this.ckBoxFriday.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckBoxFriday.AutoSize = true;
            this.ckBoxFriday.Location = new System.Drawing.Point(123, 75);
            this.ckBoxFriday.Name = "ckBoxFriday";
            this.ckBoxFriday.Size = new System.Drawing.Size(90, 17);
            this.ckBoxFriday.TabIndex = 8;
            this.ckBoxFriday.Text = "Friday";
            this.ckBoxFriday.UseVisualStyleBackColor = true;
            this.ckBoxFriday.CheckedChanged += new System.EventHandler(this.ckBoxWeek_CheckedChanged);
            // 
            // ckBoxSaturday
            // 
            this.ckBoxSaturday.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ckBoxSaturday.AutoSize = true;
            this.ckBoxSaturday.Location = new System.Drawing.Point(223, 75);
            this.ckBoxSaturday.Name = "ckBoxSaturday";
            this.ckBoxSaturday.Size = new System.Drawing.Size(90, 17);
            this.ckBoxSaturday.TabIndex = 9;
            this.ckBoxSaturday.Text = "Saturday";
            this.ckBoxSaturday.UseVisualStyleBackColor = true;
            this.ckBoxSaturday.CheckedChanged += new System.EventHandler(this.ckBoxWeek_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblEvery, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.numUpDwnWeek, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblWeek, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.ckBoxSunday, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.ckBoxMonday, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.ckBoxTuesday, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.ckBoxWednesday, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.ckBoxThursday, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.ckBoxFriday, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.ckBoxSaturday, 3, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(440, 100);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // PageWeekly
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PageWeekly";
            this.Size = new System.Drawing.Size(440, 100);
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnWeek)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblEvery;
        private System.Windows.Forms.NumericUpDown numUpDwnWeek;
        private System.Windows.Forms.Label lblWeek;
        private System.Windows.Forms.CheckBox ckBoxSunday;
        private System.Windows.Forms.CheckBox ckBoxMonday;
        private System.Windows.Forms.CheckBox ckBoxTuesday;
        private System.Windows.Forms.CheckBox ckBoxWednesday;
        private System.Windows.Forms.CheckBox ckBoxThursday;
        private System.Windows.Forms.CheckBox ckBoxFriday;
        private System.Windows.Forms.CheckBox ckBoxSaturday;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
