using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelroFen.GUI.TaskbarNotifier
{
    /// <summary>
    /// A skinned reminder pop-up. It rises out of the bottom-right corner of the working area
    /// and stays until its close button is clicked; Notifiers stacks several of them.
    /// </summary>
    public partial class TaskbarNotifier : Form
    {
        #region Fields

        private Bitmap backgroundBitmap;
        private Bitmap closeBitmap;
        private Point closeBitmapLocation;
        private string titleText = "";
        private string contentText = "";
        /// <summary>
        /// Pixels the pop-up grows by at each tick of the slide.
        /// </summary>
        private int slideStep = 1;
        private bool mouseOverTitle;
        private bool mouseOverContent;
        private Font titleFont = new Font("Tahoma", 8F, FontStyle.Bold);
        private Font contentFont = new Font("Tahoma", 8F, FontStyle.Regular);

        #endregion

        #region Properties and events

        /// <summary>
        /// Raised with this pop-up as sender when its close button is clicked, just before it
        /// closes.
        /// </summary>
        public event EventHandler CloseClick;

        /// <summary>
        /// Raised with this pop-up as sender at every step of its rise, so that the pop-ups above
        /// it can move up with it.
        /// </summary>
        public event EventHandler Raising;

        /// <summary>Where the title is drawn, in pop-up coordinates.</summary>
        public Rectangle TitleRectangle { get; set; }

        /// <summary>Where the content is drawn, in pop-up coordinates.</summary>
        public Rectangle ContentRectangle { get; set; }

        /// <summary>Whether a click on the close button closes the pop-up.</summary>
        public bool CloseClickable { get; set; }

        /// <summary>Whether the title reacts to the mouse (hand cursor, selection rectangle).</summary>
        public bool TitleClickable { get; set; }

        /// <summary>Whether the content reacts to the mouse (hand cursor, selection rectangle).</summary>
        public bool ContentClickable { get; set; }

        /// <summary>Whether a clickable title or content under the mouse gets a dotted frame.</summary>
        public bool EnableSelectionRectangle { get; set; }

        /// <summary>True once the pop-up has fully risen.</summary>
        public bool HasShow { get; set; }

        #endregion

        public TaskbarNotifier()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// The pop-up must not take the focus from the window the user works in.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        #region Methods

        /// <summary>
        /// Sets the skin: the pop-up takes the picture's size, and the key colour becomes
        /// see-through.
        /// </summary>
        public void SetBackgroundBitmap(Image image, Color transparencyColor)
        {
            backgroundBitmap = new Bitmap(image);
            this.Size = backgroundBitmap.Size;
            this.BackColor = transparencyColor;
            this.TransparencyKey = transparencyColor;
        }

        /// <summary>
        /// Sets the close button's picture (key colour see-through) and where it is drawn.
        /// </summary>
        public void SetCloseBitmap(Image image, Color transparencyColor, Point position)
        {
            closeBitmap = new Bitmap(image);
            closeBitmap.MakeTransparent(transparencyColor);
            closeBitmapLocation = position;
        }

        /// <summary>
        /// Shows the title and content and lets the pop-up rise at the bottom right of the working
        /// area, growing by step pixels every timer tick.
        /// </summary>
        public void Show(string title, string content, int step)
        {
            titleText = title;
            contentText = content;
            slideStep = Math.Max(1, step);
            HasShow = false;

            Rectangle area = Screen.GetWorkingArea(new Rectangle());
            int width = backgroundBitmap != null ? backgroundBitmap.Width : this.Width;
            this.SetBounds(area.Right - width - 1, area.Bottom - slideStep, width, slideStep);
            base.Show();
            timerSlide.Start();
        }

        private Rectangle CloseRectangle
        {
            get
            {
                if (closeBitmap == null)
                {
                    return Rectangle.Empty;
                }
                return new Rectangle(closeBitmapLocation, closeBitmap.Size);
            }
        }

        #endregion

        #region UI handling

        private void timerSlide_Tick(object sender, EventArgs e)
        {
            int full = backgroundBitmap != null ? backgroundBitmap.Height : this.Height;
            int height = Math.Min(full, this.Height + slideStep);
            Rectangle area = Screen.GetWorkingArea(new Rectangle());
            this.SetBounds(this.Left, area.Bottom - height, this.Width, height);
            if (Raising != null)
            {
                Raising(this, EventArgs.Empty);
            }
            if (height >= full)
            {
                timerSlide.Stop();
                HasShow = true;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (backgroundBitmap != null)
            {
                g.DrawImage(backgroundBitmap, 0, 0, backgroundBitmap.Width, backgroundBitmap.Height);
            }
            if (closeBitmap != null)
            {
                g.DrawImage(closeBitmap, CloseRectangle);
            }
            TextRenderer.DrawText(g, titleText, titleFont, TitleRectangle, Color.Black,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            TextRenderer.DrawText(g, contentText, contentFont, ContentRectangle, Color.Black,
                TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            if (EnableSelectionRectangle)
            {
                if (mouseOverTitle)
                {
                    ControlPaint.DrawFocusRectangle(g, TitleRectangle);
                }
                if (mouseOverContent)
                {
                    ControlPaint.DrawFocusRectangle(g, ContentRectangle);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool overTitle = TitleClickable && TitleRectangle.Contains(e.Location);
            bool overContent = ContentClickable && ContentRectangle.Contains(e.Location);
            bool overClose = CloseClickable && CloseRectangle.Contains(e.Location);
            this.Cursor = (overTitle || overContent || overClose) ? Cursors.Hand : Cursors.Default;
            if (overTitle != mouseOverTitle || overContent != mouseOverContent)
            {
                mouseOverTitle = overTitle;
                mouseOverContent = overContent;
                this.Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseOverTitle = false;
            mouseOverContent = false;
            this.Cursor = Cursors.Default;
            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && CloseClickable && CloseRectangle.Contains(e.Location))
            {
                timerSlide.Stop();
                if (CloseClick != null)
                {
                    CloseClick(this, EventArgs.Empty);
                }
                this.Close();
            }
        }

        #endregion
    }
}
