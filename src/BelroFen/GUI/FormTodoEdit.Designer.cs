namespace BelroFen.GUI
{
    partial class FormTodoEdit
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
            this.lblCalendar = new System.Windows.Forms.Label();
            this.cboBoxCalendar = new System.Windows.Forms.ComboBox();
            this.lblSummary = new System.Windows.Forms.Label();
            this.txtBoxSummary = new System.Windows.Forms.TextBox();
            this.lblDue = new System.Windows.Forms.Label();
            this.dtPickerDue = new System.Windows.Forms.DateTimePicker();
            this.lblPriority = new System.Windows.Forms.Label();
            this.cboBoxPriority = new System.Windows.Forms.ComboBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.cboBoxStatus = new System.Windows.Forms.ComboBox();
            this.lblPercent = new System.Windows.Forms.Label();
            this.numUpDownPercent = new System.Windows.Forms.NumericUpDown();
            this.lblAlarm = new System.Windows.Forms.Label();
            this.dtPickerAlarm = new System.Windows.Forms.DateTimePicker();
            this.buttonRS = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtBoxDescription = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPercent)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCalendar
            // 
            this.lblCalendar.AutoSize = true;
            this.lblCalendar.Location = new System.Drawing.Point(12, 15);
            this.lblCalendar.Name = "lblCalendar";
            this.lblCalendar.Size = new System.Drawing.Size(90, 13);
            this.lblCalendar.TabIndex = 0;
            this.lblCalendar.Text = "Calendar:";
            // 
            // cboBoxCalendar
            // 
            this.cboBoxCalendar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxCalendar.FormattingEnabled = true;
            this.cboBoxCalendar.Location = new System.Drawing.Point(110, 12);
            this.cboBoxCalendar.Name = "cboBoxCalendar";
            this.cboBoxCalendar.Size = new System.Drawing.Size(260, 21);
            this.cboBoxCalendar.TabIndex = 1;
            this.cboBoxCalendar.SelectedIndexChanged += new System.EventHandler(this.cboBoxCalendar_SelectedIndexChanged);
            // 
            // lblSummary
            // 
            this.lblSummary.AutoSize = true;
            this.lblSummary.Location = new System.Drawing.Point(12, 45);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(90, 13);
            this.lblSummary.TabIndex = 2;
            this.lblSummary.Text = "Summary:";
            // 
            // txtBoxSummary
            // 
            this.txtBoxSummary.Location = new System.Drawing.Point(110, 42);
            this.txtBoxSummary.Name = "txtBoxSummary";
            this.txtBoxSummary.Size = new System.Drawing.Size(260, 20);
            this.txtBoxSummary.TabIndex = 3;
            // 
            // lblDue
            // 
            this.lblDue.AutoSize = true;
            this.lblDue.Location = new System.Drawing.Point(12, 75);
            this.lblDue.Name = "lblDue";
            this.lblDue.Size = new System.Drawing.Size(90, 13);
            this.lblDue.TabIndex = 4;
            this.lblDue.Text = "Due date:";
            // 
            // dtPickerDue
            // 
            this.dtPickerDue.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtPickerDue.ShowCheckBox = true;
            this.dtPickerDue.Location = new System.Drawing.Point(110, 72);
            this.dtPickerDue.Name = "dtPickerDue";
            this.dtPickerDue.Size = new System.Drawing.Size(160, 20);
            this.dtPickerDue.TabIndex = 5;
            // 
            // lblPriority
            // 
            this.lblPriority.AutoSize = true;
            this.lblPriority.Location = new System.Drawing.Point(12, 105);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Size = new System.Drawing.Size(90, 13);
            this.lblPriority.TabIndex = 6;
            this.lblPriority.Text = "Priority:";
            // 
            // cboBoxPriority
            // 
            this.cboBoxPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxPriority.FormattingEnabled = true;
            this.cboBoxPriority.Location = new System.Drawing.Point(110, 102);
            this.cboBoxPriority.Name = "cboBoxPriority";
            this.cboBoxPriority.Size = new System.Drawing.Size(160, 21);
            this.cboBoxPriority.TabIndex = 7;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 135);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(90, 13);
            this.lblStatus.TabIndex = 8;
            this.lblStatus.Text = "Status:";
            // 
            // cboBoxStatus
            // 
            this.cboBoxStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoxStatus.FormattingEnabled = true;
            this.cboBoxStatus.Location = new System.Drawing.Point(110, 132);
            this.cboBoxStatus.Name = "cboBoxStatus";
            this.cboBoxStatus.Size = new System.Drawing.Size(160, 21);
            this.cboBoxStatus.TabIndex = 9;
            this.cboBoxStatus.SelectedIndexChanged += new System.EventHandler(this.cboBoxStatus_SelectedIndexChanged);
            // 
            // lblPercent
            // 
            this.lblPercent.AutoSize = true;
            this.lblPercent.Location = new System.Drawing.Point(12, 165);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(90, 13);
            this.lblPercent.TabIndex = 10;
            this.lblPercent.Text = "% Complete:";
            // 
            // numUpDownPercent
            // 
            this.numUpDownPercent.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.numUpDownPercent.Location = new System.Drawing.Point(110, 162);
            this.numUpDownPercent.Name = "numUpDownPercent";
            this.numUpDownPercent.Size = new System.Drawing.Size(60, 20);
            this.numUpDownPercent.TabIndex = 11;
            // 
            // lblAlarm
            // 
            this.lblAlarm.AutoSize = true;
            this.lblAlarm.Location = new System.Drawing.Point(12, 195);
            this.lblAlarm.Name = "lblAlarm";
            this.lblAlarm.Size = new System.Drawing.Size(90, 13);
            this.lblAlarm.TabIndex = 12;
            this.lblAlarm.Text = "Alarm:";
            // 
            // dtPickerAlarm
            // 
            this.dtPickerAlarm.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtPickerAlarm.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtPickerAlarm.ShowCheckBox = true;
            this.dtPickerAlarm.Location = new System.Drawing.Point(110, 192);
            this.dtPickerAlarm.Name = "dtPickerAlarm";
            this.dtPickerAlarm.Size = new System.Drawing.Size(160, 20);
            this.dtPickerAlarm.TabIndex = 13;
            this.dtPickerAlarm.ValueChanged += new System.EventHandler(this.dtPickerAlarm_ValueChanged);
            // 
            // buttonRS
            // 
            this.buttonRS.Location = new System.Drawing.Point(276, 190);
            this.buttonRS.Name = "buttonRS";
            this.buttonRS.Size = new System.Drawing.Size(94, 23);
            this.buttonRS.TabIndex = 14;
            this.buttonRS.Text = "Sound...";
            this.buttonRS.UseVisualStyleBackColor = true;
            this.buttonRS.Click += new System.EventHandler(this.buttonRS_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 225);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(90, 13);
            this.lblDescription.TabIndex = 15;
            this.lblDescription.Text = "Description:";
            // 
            // txtBoxDescription
            // 
            this.txtBoxDescription.AcceptsReturn = true;
            this.txtBoxDescription.Multiline = true;
            this.txtBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBoxDescription.Location = new System.Drawing.Point(110, 222);
            this.txtBoxDescription.Name = "txtBoxDescription";
            this.txtBoxDescription.Size = new System.Drawing.Size(260, 90);
            this.txtBoxDescription.TabIndex = 16;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(214, 324);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 17;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(295, 324);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormTodoEdit
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 359);
            this.Controls.Add(this.lblCalendar);
            this.Controls.Add(this.cboBoxCalendar);
            this.Controls.Add(this.lblSummary);
            this.Controls.Add(this.txtBoxSummary);
            this.Controls.Add(this.lblDue);
            this.Controls.Add(this.dtPickerDue);
            this.Controls.Add(this.lblPriority);
            this.Controls.Add(this.cboBoxPriority);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.cboBoxStatus);
            this.Controls.Add(this.lblPercent);
            this.Controls.Add(this.numUpDownPercent);
            this.Controls.Add(this.lblAlarm);
            this.Controls.Add(this.dtPickerAlarm);
            this.Controls.Add(this.buttonRS);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtBoxDescription);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTodoEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Task";
            this.Load += new System.EventHandler(this.FormTodoEdit_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPercent)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCalendar;
        private System.Windows.Forms.ComboBox cboBoxCalendar;
        private System.Windows.Forms.Label lblSummary;
        private System.Windows.Forms.TextBox txtBoxSummary;
        private System.Windows.Forms.Label lblDue;
        private System.Windows.Forms.DateTimePicker dtPickerDue;
        private System.Windows.Forms.Label lblPriority;
        private System.Windows.Forms.ComboBox cboBoxPriority;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ComboBox cboBoxStatus;
        private System.Windows.Forms.Label lblPercent;
        private System.Windows.Forms.NumericUpDown numUpDownPercent;
        private System.Windows.Forms.Label lblAlarm;
        private System.Windows.Forms.DateTimePicker dtPickerAlarm;
        private System.Windows.Forms.Button buttonRS;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtBoxDescription;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
