/*
 * A design-time FileNameEditor for choosing an image file in a property grid. It limits the open
 * dialog to image types and gives it a localized title.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BelroFen.Kernel;

namespace BelroFen.GUI
{
	/// <summary>
	/// 文件编辑器,用来显示和编辑PictureBox的图片属性的,这个类就是干这个的
	/// </summary>
	public class ImgCustomFileNameEditor : FileNameEditor
	{
		/// <summary>
		/// FileNameEditor class的方法,
		/// 原方法的功能是编辑图像并显示打开对话框
		/// 此重写的方法为用来编辑自design时编辑图像.主要对打开的打开对						/// 话框的初始化.
		/// </summary>
		/// <param name="openFileDialog">被重写的打开的对话框</param>
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			// The base call runs first so its defaults can be replaced below.
			base.InitializeDialog(openFileDialog);
			// Same filter as the icon editor. The description comes before the bar and the
			// semicolon-separated patterns after it.
			openFileDialog.Filter="Image Files(*.jpg;*.bmp;*.png;*.jpeg;*.gif)"
				+"|*.jpg;*.bmp;*.png;*.jpeg;*.gif";

            // Unlike the icon editor, no initial FileName is preset.
            openFileDialog.Title = Languages.FmtResString("formSkinEditOpenFileDialogTitleText");
		}

	}
}
