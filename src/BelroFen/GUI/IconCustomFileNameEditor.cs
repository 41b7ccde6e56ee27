/*
 * A design-time FileNameEditor for choosing an icon image file in a property grid. It sets the
 * open dialog's image filter and localized title, and preselects a default calendar icon.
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
	public class IconCustomFileNameEditor : FileNameEditor
	{
		/// <summary>
		/// Fetched once when the editor is constructed, and supplies the icon folder used in
		/// InitializeDialog.
		/// </summary>
		BelroFen.Kernel.Setting objSetting = BelroFen.Kernel.Setting.Instance();
		/// <summary>
		/// FileNameEditor class的方法,
		/// 原方法的功能是编辑图像并显示打开对话框
		/// 此重写的方法为用来编辑自design时编辑图像.主要对打开的打开对						/// 话框的初始化.
		/// </summary>
		/// <param name="openFileDialog">被重写的打开的对话框</param>
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			// The base call runs first so the lines below overwrite its default filter and title.
			base.InitializeDialog(openFileDialog);
			// Filter format is "description|patterns", with patterns separated by semicolons. The
			// dialog lists only these five extensions.
			openFileDialog.Filter="Image Files(*.jpg;*.bmp;*.png;*.jpeg;*.gif)"
				+"|*.jpg;*.bmp;*.png;*.jpeg;*.gif";

            // The title text comes from a localized resource key.
            openFileDialog.Title = Languages.FmtResString("formSkinEditOpenFileDialogTitleText");
            // Plain string concatenation, so AppCalendarIcons must end with a path separator. For
            // example, "icons\" gives "icons\DefaultCalendar.png".
            openFileDialog.FileName = objSetting.AppCalendarIcons + "DefaultCalendar.png";
		}

	}
}
