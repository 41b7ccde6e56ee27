namespace BelroFen.GUI
{
    partial class PageYearly
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.rdoBtnEvery = new System.Windows.Forms.RadioButton();
            this.rdoBtnThe = new System.Windows.Forms.RadioButton();
            this.cboBoxMonth1 = new System.Windows.Forms.ComboBox();
            this.numUpDwnDay = new System.Windows.Forms.NumericUpDown();
            this.cboBoxSer = new System.Windows.Forms.ComboBox();
            this.cboBoxWeekDay = new System.Windows.Forms.ComboBox();
            this.cboBoxMonth2 = new System.Windows.Forms.ComboBox();
            this.lblOf = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cboYears = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnDay)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdoBtnEvery
            // 
            this.rdoBtnEvery.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoBtnEvery.AutoSize = true;
            this.rdoBtnEvery.Checked = true;
            this.rdoBtnEvery.Location = new System.Drawing.Point(23, 12);
            this.rdoBtnEvery.Name = "rdoBtnEvery";
            this.rdoBtnEvery.Size = new System.Drawing.Size(53, 17);
            this.rdoBtnEvery.TabIndex = 0;
            this.rdoBtnEvery.TabStop = true;
            this.rdoBtnEvery.Text = "Every";
            this.rdoBtnEvery.UseVisualStyleBackColor = true;
            this.rdoBtnEvery.CheckedChanged += new System.EventHandler(this.rdoBtnEvery_CheckedChanged);
            // 
            // rdoBtnThe
            // 
            this.rdoBtnThe.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoBtnThe.AutoSize = true;
            this.rdoBtnThe.Location = new System.Drawing.Point(23, 53);
            this.rdoBtnThe.Name = "rdoBtnThe";
            this.rdoBtnThe.Size = new System.Drawing.Size(43, 17);
            this.rdoBtnThe.TabIndex = 1;
            this.rdoBtnThe.Text = "The";
            this.rdoBtnThe.UseVisualStyleBackColor = true;
            // 
            // cboBoxMonth1
            // 
            this.cboBoxMonth1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboBoxMonth1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxMonth1.FormattingEnabled = true;
            this.cboBoxMonth1.Location = new System.Drawing.Point(82, 10);
            this.cboBoxMonth1.Name = "cboBoxMonth1";
            this.cboBoxMonth1.Size = new System.Drawing.Size(66, 21);
            this.cboBoxMonth1.TabIndex = 2;
            this.cboBoxMonth1.SelectedIndexChanged += new System.EventHandler(this.cboBoxMonth1_SelectedIndexChanged);
            // 
            // numUpDwnDay
            // 
            this.numUpDwnDay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.numUpDwnDay.Location = new System.Drawing.Point(157, 10);
            this.numUpDwnDay.Maximum = 31m;
            this.numUpDwnDay.Minimum = 1m;
            this.numUpDwnDay.Name = "numUpDwnDay";
            this.numUpDwnDay.Size = new System.Drawing.Size(44, 20);
            this.numUpDwnDay.TabIndex = 3;
            this.numUpDwnDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numUpDwnDay.Value = 1m;
            this.numUpDwnDay.ValueChanged += new System.EventHandler(this.numUpDwnDay_ValueChanged);
            this.numUpDwnDay.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numUpDwnDay_KeyPress);
            // 
            // cboBoxSer
            // 
            this.cboBoxSer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboBoxSer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxSer.FormattingEnabled = true;
            this.cboBoxSer.Location = new System.Drawing.Point(82, 51);
            this.cboBoxSer.Name = "cboBoxSer";
            this.cboBoxSer.Size = new System.Drawing.Size(66, 21);
            this.cboBoxSer.TabIndex = 4;
            this.cboBoxSer.SelectedIndexChanged += new System.EventHandler(this.cboBoxSer_SelectedIndexChanged);
            // 
            // cboBoxWeekDay
            // 
            this.cboBoxWeekDay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.cboBoxWeekDay, 2);
            this.cboBoxWeekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxWeekDay.FormattingEnabled = true;
            this.cboBoxWeekDay.Location = new System.Drawing.Point(157, 51);
            this.cboBoxWeekDay.Name = "cboBoxWeekDay";
            this.cboBoxWeekDay.Size = new System.Drawing.Size(66, 21);
            this.cboBoxWeekDay.TabIndex = 5;
            this.cboBoxWeekDay.SelectedIndexChanged += new System.EventHandler(this.cboBoxWeekDay_SelectedIndexChanged);
            // 
            // cboBoxMonth2
            // 
            this.cboBoxMonth2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.cboBoxMonth2, 2);
            this.cboBoxMonth2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxMonth2.FormattingEnabled = true;
            this.cboBoxMonth2.Location = new System.Drawing.Point(260, 51);
            this.cboBoxMonth2.Name = "cboBoxMonth2";
            this.cboBoxMonth2.Size = new System.Drawing.Size(66, 21);
            this.cboBoxMonth2.TabIndex = 6;
            this.cboBoxMonth2.SelectedIndexChanged += new System.EventHandler(this.cboBoxMonth2_SelectedIndexChanged);
            // 
            // lblOf
            // 
            this.lblOf.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblOf.AutoSize = true;
            this.lblOf.Location = new System.Drawing.Point(237, 55);
            this.lblOf.Name = "lblOf";
            this.lblOf.Size = new System.Drawing.Size(17, 13);
            this.lblOf.TabIndex = 7;
            this.lblOf.Text = "of";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.Location = new System.Drawing.Point(209, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Interval";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(310, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "year(s)";
            // 
            // cboYears
            // 
            this.cboYears.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboYears.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboYears.FormattingEnabled = true;
            this.cboYears.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23",
            "24",
            "25",
            "26",
            "27",
            "28",
            "29",
            "30"});
            this.cboYears.Location = new System.Drawing.Point(260, 10);
            this.cboYears.Name = "cboYears";
            this.cboYears.Size = new System.Drawing.Size(44, 21);
            this.cboYears.TabIndex = 10;
            this.cboYears.SelectedIndexChanged += new System.EventHandler(this.cboYears_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 8;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel1.Controls.Add(this.rdoBtnEvery, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cboBoxWeekDay, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.rdoBtnThe, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cboBoxMonth1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.cboBoxSer, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.numUpDwnDay, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblOf, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.cboYears, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.cboBoxMonth2, 6, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 7, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(399, 82);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // PageYearly
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "PageYearly";
            this.Size = new System.Drawing.Size(399, 82);
            ((System.ComponentModel.ISupportInitialize)(this.numUpDwnDay)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton rdoBtnEvery;
        private System.Windows.Forms.RadioButton rdoBtnThe;
        private System.Windows.Forms.ComboBox cboBoxMonth1;
        private System.Windows.Forms.NumericUpDown numUpDwnDay;
        private System.Windows.Forms.ComboBox cboBoxSer;
        private System.Windows.Forms.ComboBox cboBoxWeekDay;
        private System.Windows.Forms.ComboBox cboBoxMonth2;
        private System.Windows.Forms.Label lblOf;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboYears;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
