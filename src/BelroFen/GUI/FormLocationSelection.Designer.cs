namespace BelroFen.GUI
{
    partial class FormLocationSelection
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
            this.lblCityType = new System.Windows.Forms.Label();
            this.cmbCityType = new System.Windows.Forms.ComboBox();
            this.lstCities = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCityType
            // 
            this.lblCityType.AutoSize = true;
            this.lblCityType.Location = new System.Drawing.Point(12, 15);
            this.lblCityType.Name = "lblCityType";
            this.lblCityType.Size = new System.Drawing.Size(42, 13);
            this.lblCityType.TabIndex = 0;
            this.lblCityType.Text = "Cities:";
            // 
            // cmbCityType
            // 
            this.cmbCityType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCityType.FormattingEnabled = true;
            this.cmbCityType.Items.AddRange(new object[] {
            "World",
            "United States"});
            this.cmbCityType.Location = new System.Drawing.Point(64, 12);
            this.cmbCityType.Name = "cmbCityType";
            this.cmbCityType.Size = new System.Drawing.Size(188, 21);
            this.cmbCityType.TabIndex = 1;
            this.cmbCityType.SelectedIndexChanged += new System.EventHandler(this.cmbCityType_SelectedIndexChanged);
            // 
            // lstCities
            // 
            this.lstCities.DisplayMember = "City";
            this.lstCities.FormattingEnabled = true;
            this.lstCities.Location = new System.Drawing.Point(12, 42);
            this.lstCities.Name = "lstCities";
            this.lstCities.Size = new System.Drawing.Size(240, 186);
            this.lstCities.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(96, 238);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(177, 238);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormLocationSelection
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(264, 273);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lstCities);
            this.Controls.Add(this.cmbCityType);
            this.Controls.Add(this.lblCityType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLocationSelection";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Location";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCityType;
        private System.Windows.Forms.ComboBox cmbCityType;
        private System.Windows.Forms.ListBox lstCities;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
