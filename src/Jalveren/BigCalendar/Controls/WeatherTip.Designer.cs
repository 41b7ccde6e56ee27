namespace Jalveren.BigCalendar.Controls
{
    partial class WeatherTip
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
            this.pictureBoxWeather = new System.Windows.Forms.PictureBox();
            this.labelDay = new System.Windows.Forms.Label();
            this.labelWeather = new System.Windows.Forms.Label();
            this.labelTemperature = new System.Windows.Forms.Label();
            this.labelLocation = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWeather)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxWeather
            // 
            this.pictureBoxWeather.Location = new System.Drawing.Point(4, 22);
            this.pictureBoxWeather.Name = "pictureBoxWeather";
            this.pictureBoxWeather.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxWeather.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxWeather.TabStop = false;
            // 
            // labelDay
            // 
            this.labelDay.Location = new System.Drawing.Point(4, 4);
            this.labelDay.Name = "labelDay";
            this.labelDay.Size = new System.Drawing.Size(122, 16);
            // 
            // labelWeather
            // 
            this.labelWeather.Location = new System.Drawing.Point(40, 22);
            this.labelWeather.Name = "labelWeather";
            this.labelWeather.Size = new System.Drawing.Size(86, 16);
            // 
            // labelTemperature
            // 
            this.labelTemperature.Location = new System.Drawing.Point(40, 38);
            this.labelTemperature.Name = "labelTemperature";
            this.labelTemperature.Size = new System.Drawing.Size(86, 16);
            // 
            // labelLocation
            // 
            this.labelLocation.Location = new System.Drawing.Point(4, 58);
            this.labelLocation.Name = "labelLocation";
            this.labelLocation.Size = new System.Drawing.Size(122, 16);
            // 
            // WeatherTip
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(130, 78);
            this.Controls.Add(this.pictureBoxWeather);
            this.Controls.Add(this.labelDay);
            this.Controls.Add(this.labelWeather);
            this.Controls.Add(this.labelTemperature);
            this.Controls.Add(this.labelLocation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WeatherTip";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWeather)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxWeather;
        private System.Windows.Forms.Label labelDay;
        private System.Windows.Forms.Label labelWeather;
        private System.Windows.Forms.Label labelTemperature;
        private System.Windows.Forms.Label labelLocation;
    }
}
