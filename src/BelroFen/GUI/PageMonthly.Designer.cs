namespace BelroFen.GUI
{
    partial class PageMonthly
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
            this.rdoBtnDay = new System.Windows.Forms.RadioButton();
            this.numUpDwnDay = new System.Windows.Forms.NumericUpDown();
            this.lblOf1 = new System.Windows.Forms.Label();
            this.numUpDwnMonth1 = new System.Windows.Forms.NumericUpDown();
            this.lblMonth1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cboBoxSer = new System.Windows.Forms.ComboBox();
            this.rdoBtnThe = new System.Windows.Forms.RadioButton();
            this.lblOf2 = new System.Windows.Forms.Label();
            this.cboBoxWeekDay = new System.Windows.Forms.ComboBox();
            this.lblMonth2 = new System.Windows.Forms.Label();
            this.numUpDwnMonth2 = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnMonth1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnMonth2)).BeginInit();
            this.SuspendLayout();
            // 
            // rdoBtnDay
            // 
            this.rdoBtnDay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoBtnDay.AutoSize = true;
            this.rdoBtnDay.Checked = true;
            this.rdoBtnDay.Location = new System.Drawing.Point(28, 11);
            this.rdoBtnDay.Name = "rdoBtnDay";
            this.rdoBtnDay.Size = new System.Drawing.Size(44, 17);
            this.rdoBtnDay.TabIndex = 0;
            this.rdoBtnDay.TabStop = true;
            this.rdoBtnDay.Text = "Day";
            this.rdoBtnDay.UseVisualStyleBackColor = true;
            this.rdoBtnDay.CheckedChanged += new System.EventHandler(this.rdoBtnDay_CheckedChanged);
            // 
            // numUpDwnDay
            // 
            this.numUpDwnDay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numUpDwnDay.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numUpDwnDay.Location = new System.Drawing.Point(78, 9);
            this.numUpDwnDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.numUpDwnDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDwnDay.Name = "numUpDwnDay";
            this.numUpDwnDay.Size = new System.Drawing.Size(60, 20);
            this.numUpDwnDay.TabIndex = 2;
            this.numUpDwnDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numUpDwnDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDwnDay.ValueChanged += new System.EventHandler(this.numUpDwnDay_ValueChanged);
            this.numUpDwnDay.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numUpDwnDay_KeyPress);
            // 
            // lblOf1
            // 
            this.lblOf1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblOf1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblOf1, 2);
            this.lblOf1.Location = new System.Drawing.Point(144, 13);
            this.lblOf1.Name = "lblOf1";
            this.lblOf1.Size = new System.Drawing.Size(48, 13);
            this.lblOf1.TabIndex = 3;
            this.lblOf1.Text = "of every";
            // 
            // numUpDwnMonth1
            // 
            this.numUpDwnMonth1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.numUpDwnMonth1, 2);
            this.numUpDwnMonth1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numUpDwnMonth1.Location = new System.Drawing.Point(198, 9);
            this.numUpDwnMonth1.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numUpDwnMonth1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDwnMonth1.Name = "numUpDwnMonth1";
            this.numUpDwnMonth1.Size = new System.Drawing.Size(50, 20);
            this.numUpDwnMonth1.TabIndex = 4;
            this.numUpDwnMonth1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numUpDwnMonth1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDwnMonth1.ValueChanged += new System.EventHandler(this.numUpDwnMonth1_ValueChanged);
            this.numUpDwnMonth1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numUpDwnMonth1_KeyPress);
            // 
            // lblMonth1
            // 
            this.lblMonth1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMonth1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblMonth1, 3);
            this.lblMonth1.Location = new System.Drawing.Point(254, 13);
            this.lblMonth1.Name = "lblMonth1";
            this.lblMonth1.Size = new System.Drawing.Size(50, 13);
            this.lblMonth1.TabIndex = 5;
            this.lblMonth1.Text = "month(s)";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 10;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 66F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 51F));
            this.tableLayoutPanel1.Controls.Add(this.rdoBtnDay, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.numUpDwnDay, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblOf1, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.cboBoxSer, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.rdoBtnThe, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblOf2, 6, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblMonth1, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this.numUpDwnMonth1, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.cboBoxWeekDay, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblMonth2, 9, 1);
            this.tableLayoutPanel1.Controls.Add(this.numUpDwnMonth2, 8, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(440, 78);
            this.tableLayoutPanel1.TabIndex = 11;
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // cboBoxSer
            // 
            this.cboBoxSer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.cboBoxSer, 2);
            this.cboBoxSer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxSer.FormattingEnabled = true;
            this.cboBoxSer.Location = new System.Drawing.Point(78, 48);
            this.cboBoxSer.Name = "cboBoxSer";
            this.cboBoxSer.Size = new System.Drawing.Size(66, 21);
            this.cboBoxSer.TabIndex = 6;
            this.cboBoxSer.SelectedIndexChanged += new System.EventHandler(this.cboBoxSer_SelectedIndexChanged);
            // 
            // rdoBtnThe
            // 
            this.rdoBtnThe.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoBtnThe.AutoSize = true;
            this.rdoBtnThe.Location = new System.Drawing.Point(28, 50);
            this.rdoBtnThe.Name = "rdoBtnThe";
            this.rdoBtnThe.Size = new System.Drawing.Size(43, 17);
            this.rdoBtnThe.TabIndex = 1;
            this.rdoBtnThe.Text = "The";
            this.rdoBtnThe.UseVisualStyleBackColor = true;
            // 
            // lblOf2
            // 
            this.lblOf2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblOf2.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblOf2, 2);
            this.lblOf2.Location = new System.Drawing.Point(223, 52);
            this.lblOf2.Name = "lblOf2";
            this.lblOf2.Size = new System.Drawing.Size(48, 13);
            this.lblOf2.TabIndex = 8;
            this.lblOf2.Text = "of every";
            // 
            // cboBoxWeekDay
            // 
            this.cboBoxWeekDay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.cboBoxWeekDay, 2);
            this.cboBoxWeekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxWeekDay.FormattingEnabled = true;
            this.cboBoxWeekDay.Location = new System.Drawing.Point(150, 48);
            this.cboBoxWeekDay.Name = "cboBoxWeekDay";
            this.cboBoxWeekDay.Size = new System.Drawing.Size(66, 21);
            this.cboBoxWeekDay.TabIndex = 7;
            this.cboBoxWeekDay.SelectedIndexChanged += new System.EventHandler(this.cboBoxWeekDay_SelectedIndexChanged);
            // 
            // lblMonth2
            // 
            this.lblMonth2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMonth2.AutoSize = true;
            this.lblMonth2.Location = new System.Drawing.Point(333, 52);
            this.lblMonth2.Name = "lblMonth2";
            this.lblMonth2.Size = new System.Drawing.Size(50, 13);
            this.lblMonth2.TabIndex = 10;
            this.lblMonth2.Text = "month(s)";
            // 
            // numUpDwnMonth2
            // 
            this.numUpDwnMonth2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numUpDwnMonth2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numUpDwnMonth2.Location = new System.Drawing.Point(277, 48);
            this.numUpDwnMonth2.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numUpDwnMonth2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDwnMonth2.Name = "numUpDwnMonth2";
            this.numUpDwnMonth2.Size = new System.Drawing.Size(50, 20);
            this.numUpDwnMonth2.TabIndex = 9;
            this.numUpDwnMonth2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numUpDwnMonth2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numUpDwnMonth2.ValueChanged += new System.EventHandler(this.numUpDwnMonth2_ValueChanged);
            this.numUpDwnMonth2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numUpDwnMonth2_KeyPress);
            // 
            // PageMonthly
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PageMonthly";
            this.Size = new System.Drawing.Size(440, 78);
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnMonth1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnMonth2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton rdoBtnDay;
        private System.Windows.Forms.NumericUpDown numUpDwnDay;
        private System.Windows.Forms.Label lblOf1;
        private System.Windows.Forms.NumericUpDown numUpDwnMonth1;
        private System.Windows.Forms.Label lblMonth1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox cboBoxSer;
        private System.Windows.Forms.RadioButton rdoBtnThe;
        private System.Windows.Forms.Label lblOf2;
        private System.Windows.Forms.ComboBox cboBoxWeekDay;
        private System.Windows.Forms.Label lblMonth2;
        private System.Windows.Forms.NumericUpDown numUpDwnMonth2;
    }
}
