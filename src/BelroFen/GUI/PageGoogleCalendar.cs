/*
 * A wizard page that asks whether to add a personal or public Google calendar. Its two radio
 * buttons are public so the wizard can read which one is checked; Personal starts checked.
 * Captions are replaced by localized resource strings after the designer layout is built.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelroFen.Kernel;

namespace BelroFen.GUI
{
    public class PageGoogleCalendar : PageWizard
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label labelTitles;
        public RadioButton radioButtonPublic;
        public RadioButton radioButtonPersonal;

        /// <summary>
        /// The order matters: InitUiString overwrites the texts that InitializeComponent sets.
        /// </summary>
        public PageGoogleCalendar()
        {
            InitializeComponent();
            InitUiString();
        }

        private void InitUiString()
        {
            lblTitle.Text        = Languages.FmtResString("pageAddCalendarlblContextText");
            lblContext.Text      = Languages.FmtResString("pageGoogleCalendarlblContext");
            labelTitles.Text     = Languages.FmtResString("pageGoogleCalendarlabelTitles");
            radioButtonPersonal.Text = Languages.FmtResString("pageGoogleCalendarradioButtonPersonal");
            radioButtonPublic.Text   = Languages.FmtResString("pageGoogleCalendarradioButtonPublic");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A question label spans both columns of the inner table, with Personal in row 1 and
        /// Public in row 2 of the second column.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1   = new TableLayoutPanel();
            tableLayoutPanel2   = new TableLayoutPanel();
            labelTitles         = new Label();
            radioButtonPublic   = new RadioButton();
            radioButtonPersonal = new RadioButton();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();

            // lblContext
            lblContext.Size = new Size(170, 13);
            lblContext.Text = "Import personal or public calendar";

            // lblTitle
            lblTitle.Size = new Size(153, 14);
            lblTitle.Text = "Import Google Calendar";

            // tableLayoutPanel1
            tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 570F));
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Location = new Point(3, 66);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 307F));
            tableLayoutPanel1.Size = new Size(570, 307);
            tableLayoutPanel1.TabIndex = 15;

            // tableLayoutPanel2
            tableLayoutPanel2.Anchor = AnchorStyles.None;
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 331F));
            tableLayoutPanel2.Controls.Add(labelTitles, 0, 0);
            tableLayoutPanel2.Controls.Add(radioButtonPublic, 1, 2);
            tableLayoutPanel2.Controls.Add(radioButtonPersonal, 1, 1);
            tableLayoutPanel2.Location = new Point(99, 9);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 6;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            tableLayoutPanel2.Size = new Size(371, 288);
            tableLayoutPanel2.TabIndex = 1;

            // labelTitles
            labelTitles.Anchor = AnchorStyles.Left;
            labelTitles.AutoSize = true;
            tableLayoutPanel2.SetColumnSpan(labelTitles, 2);
            labelTitles.Location = new Point(3, 6);
            labelTitles.Name = "labelTitles";
            labelTitles.Size = new Size(309, 13);
            labelTitles.TabIndex = 0;
            labelTitles.Text = "Which type of Google calendar do you want the wizard to add?";

            // radioButtonPublic
            radioButtonPublic.Anchor = AnchorStyles.Left;
            radioButtonPublic.AutoSize = true;
            radioButtonPublic.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            radioButtonPublic.Location = new Point(43, 56);
            radioButtonPublic.Name = "radioButtonPublic";
            radioButtonPublic.Size = new Size(110, 17);
            radioButtonPublic.TabIndex = 2;
            radioButtonPublic.Text = "Public calendar";
            radioButtonPublic.UseVisualStyleBackColor = true;

            // radioButtonPersonal
            radioButtonPersonal.AutoSize = true;
            radioButtonPersonal.Checked = true;
            radioButtonPersonal.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            radioButtonPersonal.Location = new Point(43, 29);
            radioButtonPersonal.Name = "radioButtonPersonal";
            radioButtonPersonal.Size = new Size(126, 17);
            radioButtonPersonal.TabIndex = 4;
            radioButtonPersonal.TabStop = true;
            radioButtonPersonal.Text = "Personal calendar";
            radioButtonPersonal.UseVisualStyleBackColor = true;

            // PageGoogleCalendar
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "PageGoogleCalendar";
            Controls.SetChildIndex(btnBack, 0);
            Controls.SetChildIndex(btnNext, 0);
            Controls.SetChildIndex(button3, 0);
            Controls.SetChildIndex(label4, 0);
            Controls.SetChildIndex(tableLayoutPanel1, 0);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
