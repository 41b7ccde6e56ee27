namespace BelroFen.GUI
{
    partial class FormSkinEdit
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
            this.tabControlSkin = new System.Windows.Forms.TabControl();
            this.tabPageCalendar = new System.Windows.Forms.TabPage();
            this.propertyGridCalendar = new System.Windows.Forms.PropertyGrid();
            this.panelCalendarPreview = new System.Windows.Forms.FlowLayoutPanel();
            this.npCalendarPre = new BelroFen.GUI.NpButton();
            this.npCalendarNxt = new BelroFen.GUI.NpButton();
            this.npCalendarMenu = new BelroFen.GUI.NpButton();
            this.npCalendarClose = new BelroFen.GUI.NpButton();
            this.tabPageEvent = new System.Windows.Forms.TabPage();
            this.propertyGridEvent = new System.Windows.Forms.PropertyGrid();
            this.panelEventPreview = new System.Windows.Forms.FlowLayoutPanel();
            this.npEventMenu = new BelroFen.GUI.NpButton();
            this.npEventClose = new BelroFen.GUI.NpButton();
            this.tabPageTodo = new System.Windows.Forms.TabPage();
            this.propertyGridTodo = new System.Windows.Forms.PropertyGrid();
            this.panelTodoPreview = new System.Windows.Forms.FlowLayoutPanel();
            this.npTodoMenu = new BelroFen.GUI.NpButton();
            this.npTodoClose = new BelroFen.GUI.NpButton();
            this.tabPageWeather = new System.Windows.Forms.TabPage();
            this.propertyGridWeather = new System.Windows.Forms.PropertyGrid();
            this.panelWeatherPreview = new System.Windows.Forms.FlowLayoutPanel();
            this.npWeatherMenu = new BelroFen.GUI.NpButton();
            this.npWeatherClose = new BelroFen.GUI.NpButton();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControlSkin.SuspendLayout();
            this.tabPageCalendar.SuspendLayout();
            this.panelCalendarPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.npCalendarPre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npCalendarNxt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npCalendarMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npCalendarClose)).BeginInit();
            this.tabPageEvent.SuspendLayout();
            this.panelEventPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.npEventMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npEventClose)).BeginInit();
            this.tabPageTodo.SuspendLayout();
            this.panelTodoPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.npTodoMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npTodoClose)).BeginInit();
            this.tabPageWeather.SuspendLayout();
            this.panelWeatherPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.npWeatherMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.npWeatherClose)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlSkin
            // 
            this.tabControlSkin.Controls.Add(this.tabPageCalendar);
            this.tabControlSkin.Controls.Add(this.tabPageEvent);
            this.tabControlSkin.Controls.Add(this.tabPageTodo);
            this.tabControlSkin.Controls.Add(this.tabPageWeather);
            this.tabControlSkin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlSkin.Location = new System.Drawing.Point(0, 0);
            this.tabControlSkin.Name = "tabControlSkin";
            this.tabControlSkin.SelectedIndex = 0;
            this.tabControlSkin.Size = new System.Drawing.Size(384, 421);
            this.tabControlSkin.TabIndex = 0;
            // 
            // tabPageCalendar
            // 
            this.tabPageCalendar.Controls.Add(this.propertyGridCalendar);
            this.tabPageCalendar.Controls.Add(this.panelCalendarPreview);
            this.tabPageCalendar.Location = new System.Drawing.Point(4, 22);
            this.tabPageCalendar.Name = "tabPageCalendar";
            this.tabPageCalendar.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCalendar.Size = new System.Drawing.Size(376, 395);
            this.tabPageCalendar.TabIndex = 0;
            this.tabPageCalendar.Text = "Calendar";
            this.tabPageCalendar.UseVisualStyleBackColor = true;
            // 
            // propertyGridCalendar
            // 
            this.propertyGridCalendar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridCalendar.Location = new System.Drawing.Point(3, 43);
            this.propertyGridCalendar.Name = "propertyGridCalendar";
            this.propertyGridCalendar.Size = new System.Drawing.Size(370, 349);
            this.propertyGridCalendar.TabIndex = 1;
            this.propertyGridCalendar.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // panelCalendarPreview
            // 
            this.panelCalendarPreview.Controls.Add(this.npCalendarPre);
            this.panelCalendarPreview.Controls.Add(this.npCalendarNxt);
            this.panelCalendarPreview.Controls.Add(this.npCalendarMenu);
            this.panelCalendarPreview.Controls.Add(this.npCalendarClose);
            this.panelCalendarPreview.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCalendarPreview.Location = new System.Drawing.Point(3, 3);
            this.panelCalendarPreview.Name = "panelCalendarPreview";
            this.panelCalendarPreview.Size = new System.Drawing.Size(370, 40);
            this.panelCalendarPreview.TabIndex = 0;
            // 
            // npCalendarPre
            // 
            this.npCalendarPre.Location = new System.Drawing.Point(3, 3);
            this.npCalendarPre.Name = "npCalendarPre";
            this.npCalendarPre.Size = new System.Drawing.Size(32, 32);
            this.npCalendarPre.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npCalendarPre.TabIndex = 0;
            this.npCalendarPre.TabStop = false;
            // 
            // npCalendarNxt
            // 
            this.npCalendarNxt.Location = new System.Drawing.Point(41, 3);
            this.npCalendarNxt.Name = "npCalendarNxt";
            this.npCalendarNxt.Size = new System.Drawing.Size(32, 32);
            this.npCalendarNxt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npCalendarNxt.TabIndex = 1;
            this.npCalendarNxt.TabStop = false;
            // 
            // npCalendarMenu
            // 
            this.npCalendarMenu.Location = new System.Drawing.Point(79, 3);
            this.npCalendarMenu.Name = "npCalendarMenu";
            this.npCalendarMenu.Size = new System.Drawing.Size(32, 32);
            this.npCalendarMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npCalendarMenu.TabIndex = 2;
            this.npCalendarMenu.TabStop = false;
            // 
            // npCalendarClose
            // 
            this.npCalendarClose.Location = new System.Drawing.Point(117, 3);
            this.npCalendarClose.Name = "npCalendarClose";
            this.npCalendarClose.Size = new System.Drawing.Size(32, 32);
            this.npCalendarClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npCalendarClose.TabIndex = 3;
            this.npCalendarClose.TabStop = false;
            // 
            // tabPageEvent
            // 
            this.tabPageEvent.Controls.Add(this.propertyGridEvent);
            this.tabPageEvent.Controls.Add(this.panelEventPreview);
            this.tabPageEvent.Location = new System.Drawing.Point(4, 22);
            this.tabPageEvent.Name = "tabPageEvent";
            this.tabPageEvent.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEvent.Size = new System.Drawing.Size(376, 395);
            this.tabPageEvent.TabIndex = 1;
            this.tabPageEvent.Text = "Event";
            this.tabPageEvent.UseVisualStyleBackColor = true;
            // 
            // propertyGridEvent
            // 
            this.propertyGridEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridEvent.Location = new System.Drawing.Point(3, 43);
            this.propertyGridEvent.Name = "propertyGridEvent";
            this.propertyGridEvent.Size = new System.Drawing.Size(370, 349);
            this.propertyGridEvent.TabIndex = 1;
            this.propertyGridEvent.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // panelEventPreview
            // 
            this.panelEventPreview.Controls.Add(this.npEventMenu);
            this.panelEventPreview.Controls.Add(this.npEventClose);
            this.panelEventPreview.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEventPreview.Location = new System.Drawing.Point(3, 3);
            this.panelEventPreview.Name = "panelEventPreview";
            this.panelEventPreview.Size = new System.Drawing.Size(370, 40);
            this.panelEventPreview.TabIndex = 0;
            // 
            // npEventMenu
            // 
            this.npEventMenu.Location = new System.Drawing.Point(3, 3);
            this.npEventMenu.Name = "npEventMenu";
            this.npEventMenu.Size = new System.Drawing.Size(32, 32);
            this.npEventMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npEventMenu.TabIndex = 0;
            this.npEventMenu.TabStop = false;
            // 
            // npEventClose
            // 
            this.npEventClose.Location = new System.Drawing.Point(41, 3);
            this.npEventClose.Name = "npEventClose";
            this.npEventClose.Size = new System.Drawing.Size(32, 32);
            this.npEventClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npEventClose.TabIndex = 1;
            this.npEventClose.TabStop = false;
            // 
            // tabPageTodo
            // 
            this.tabPageTodo.Controls.Add(this.propertyGridTodo);
            this.tabPageTodo.Controls.Add(this.panelTodoPreview);
            this.tabPageTodo.Location = new System.Drawing.Point(4, 22);
            this.tabPageTodo.Name = "tabPageTodo";
            this.tabPageTodo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTodo.Size = new System.Drawing.Size(376, 395);
            this.tabPageTodo.TabIndex = 2;
            this.tabPageTodo.Text = "To-do";
            this.tabPageTodo.UseVisualStyleBackColor = true;
            // 
            // propertyGridTodo
            // 
            this.propertyGridTodo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridTodo.Location = new System.Drawing.Point(3, 43);
            this.propertyGridTodo.Name = "propertyGridTodo";
            this.propertyGridTodo.Size = new System.Drawing.Size(370, 349);
            this.propertyGridTodo.TabIndex = 1;
            this.propertyGridTodo.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // panelTodoPreview
            // 
            this.panelTodoPreview.Controls.Add(this.npTodoMenu);
            this.panelTodoPreview.Controls.Add(this.npTodoClose);
            this.panelTodoPreview.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTodoPreview.Location = new System.Drawing.Point(3, 3);
            this.panelTodoPreview.Name = "panelTodoPreview";
            this.panelTodoPreview.Size = new System.Drawing.Size(370, 40);
            this.panelTodoPreview.TabIndex = 0;
            // 
            // npTodoMenu
            // 
            this.npTodoMenu.Location = new System.Drawing.Point(3, 3);
            this.npTodoMenu.Name = "npTodoMenu";
            this.npTodoMenu.Size = new System.Drawing.Size(32, 32);
            this.npTodoMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npTodoMenu.TabIndex = 0;
            this.npTodoMenu.TabStop = false;
            // 
            // npTodoClose
            // 
            this.npTodoClose.Location = new System.Drawing.Point(41, 3);
            this.npTodoClose.Name = "npTodoClose";
            this.npTodoClose.Size = new System.Drawing.Size(32, 32);
            this.npTodoClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npTodoClose.TabIndex = 1;
            this.npTodoClose.TabStop = false;
            // 
            // tabPageWeather
            // 
            this.tabPageWeather.Controls.Add(this.propertyGridWeather);
            this.tabPageWeather.Controls.Add(this.panelWeatherPreview);
            this.tabPageWeather.Location = new System.Drawing.Point(4, 22);
            this.tabPageWeather.Name = "tabPageWeather";
            this.tabPageWeather.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageWeather.Size = new System.Drawing.Size(376, 395);
            this.tabPageWeather.TabIndex = 3;
            this.tabPageWeather.Text = "Weather";
            this.tabPageWeather.UseVisualStyleBackColor = true;
            // 
            // propertyGridWeather
            // 
            this.propertyGridWeather.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridWeather.Location = new System.Drawing.Point(3, 43);
            this.propertyGridWeather.Name = "propertyGridWeather";
            this.propertyGridWeather.Size = new System.Drawing.Size(370, 349);
            this.propertyGridWeather.TabIndex = 1;
            this.propertyGridWeather.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // panelWeatherPreview
            // 
            this.panelWeatherPreview.Controls.Add(this.npWeatherMenu);
            this.panelWeatherPreview.Controls.Add(this.npWeatherClose);
            this.panelWeatherPreview.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelWeatherPreview.Location = new System.Drawing.Point(3, 3);
            this.panelWeatherPreview.Name = "panelWeatherPreview";
            this.panelWeatherPreview.Size = new System.Drawing.Size(370, 40);
            this.panelWeatherPreview.TabIndex = 0;
            // 
            // npWeatherMenu
            // 
            this.npWeatherMenu.Location = new System.Drawing.Point(3, 3);
            this.npWeatherMenu.Name = "npWeatherMenu";
            this.npWeatherMenu.Size = new System.Drawing.Size(32, 32);
            this.npWeatherMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npWeatherMenu.TabIndex = 0;
            this.npWeatherMenu.TabStop = false;
            // 
            // npWeatherClose
            // 
            this.npWeatherClose.Location = new System.Drawing.Point(41, 3);
            this.npWeatherClose.Name = "npWeatherClose";
            this.npWeatherClose.Size = new System.Drawing.Size(32, 32);
            this.npWeatherClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.npWeatherClose.TabIndex = 1;
            this.npWeatherClose.TabStop = false;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnSave);
            this.panelButtons.Controls.Add(this.btnClose);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 421);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(384, 40);
            this.panelButtons.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(216, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(297, 8);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormSkinEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 461);
            this.Controls.Add(this.tabControlSkin);
            this.Controls.Add(this.panelButtons);
            this.Name = "FormSkinEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit skin";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSkinEdit_FormClosing);
            this.tabControlSkin.ResumeLayout(false);
            this.tabPageCalendar.ResumeLayout(false);
            this.panelCalendarPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.npCalendarPre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npCalendarNxt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npCalendarMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npCalendarClose)).EndInit();
            this.tabPageEvent.ResumeLayout(false);
            this.panelEventPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.npEventMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npEventClose)).EndInit();
            this.tabPageTodo.ResumeLayout(false);
            this.panelTodoPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.npTodoMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npTodoClose)).EndInit();
            this.tabPageWeather.ResumeLayout(false);
            this.panelWeatherPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.npWeatherMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.npWeatherClose)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControlSkin;
        private System.Windows.Forms.TabPage tabPageCalendar;
        internal System.Windows.Forms.PropertyGrid propertyGridCalendar;
        private System.Windows.Forms.FlowLayoutPanel panelCalendarPreview;
        internal BelroFen.GUI.NpButton npCalendarPre;
        internal BelroFen.GUI.NpButton npCalendarNxt;
        internal BelroFen.GUI.NpButton npCalendarMenu;
        internal BelroFen.GUI.NpButton npCalendarClose;
        private System.Windows.Forms.TabPage tabPageEvent;
        internal System.Windows.Forms.PropertyGrid propertyGridEvent;
        private System.Windows.Forms.FlowLayoutPanel panelEventPreview;
        internal BelroFen.GUI.NpButton npEventMenu;
        internal BelroFen.GUI.NpButton npEventClose;
        private System.Windows.Forms.TabPage tabPageTodo;
        internal System.Windows.Forms.PropertyGrid propertyGridTodo;
        private System.Windows.Forms.FlowLayoutPanel panelTodoPreview;
        internal BelroFen.GUI.NpButton npTodoMenu;
        internal BelroFen.GUI.NpButton npTodoClose;
        private System.Windows.Forms.TabPage tabPageWeather;
        internal System.Windows.Forms.PropertyGrid propertyGridWeather;
        private System.Windows.Forms.FlowLayoutPanel panelWeatherPreview;
        internal BelroFen.GUI.NpButton npWeatherMenu;
        internal BelroFen.GUI.NpButton npWeatherClose;
        private System.Windows.Forms.Panel panelButtons;
        internal System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
    }
}
