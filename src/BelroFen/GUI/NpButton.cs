using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BelroFen.Kernel;

namespace BelroFen.GUI
{
    /// <summary>
    /// One skin button (previous, next, menu or close) on FormSkinEdit's preview. It shows the
    /// button's image and tells its CustomerBtn when the button's attributes were edited.
    /// </summary>
    public class NpButton : PictureBox
    {
        /// <summary>
        /// Raised when the attributes of the shown skin button were edited.
        /// </summary>
        public event EventHandler AttrChanged;

        /// <summary>
        /// The skin button shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SkinButton SkinButton { get; set; }

        /// <summary>
        /// Shows the button's image, a file in the skin folder; nothing when the button has no
        /// image or the file is missing.
        /// </summary>
        /// <param name="skinPath">The skin folder, ending with a separator</param>
        public void ShowImage(string skinPath)
        {
            Image old = this.Image;
            this.Image = null;
            if (SkinButton != null && !string.IsNullOrEmpty(SkinButton.Img) && File.Exists(skinPath + SkinButton.Img))
            {
                this.Image = ImageProcessing.LoadImage(skinPath + SkinButton.Img);
            }
            if (old != null)
            {
                old.Dispose();
            }
        }

        /// <summary>
        /// Reports that the attributes of the shown skin button were edited.
        /// </summary>
        public void OnAttrChanged()
        {
            if (AttrChanged != null)
            {
                AttrChanged(this, EventArgs.Empty);
            }
        }
    }
}
