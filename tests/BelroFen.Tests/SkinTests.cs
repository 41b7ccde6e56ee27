/*
 * Covers three things: the Skin's save-and-reload round trip on a copy of the application's skin
 * file, ImageProcessing.ImageZoom's stretching of a background with zero right and bottom margins,
 * and loading of form image lists, images and an embedded PNG from the program's assembly. The
 * first two tests write only under the temp folder, using names made unique with a GUID, and
 * delete those files in their finally blocks. The round trip releases the shared skin before each
 * InitSkinObj call, so every load reads the given file and yields a separate instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using BelroFen.Kernel;
using Xunit;

namespace BelroFen.Tests
{
    /// <summary>
    /// The skin the panels draw from, and the images the forms load from the assembly.
    /// </summary>
    [Collection("Kernel")]
    public class SkinTests
    {
        [Fact]
        public void EditedSkinIsSavedAndReadBackAfterARelease()
        {
            // A GUID-named folder keeps runs apart, and the copy is what gets edited and saved.
            string folder = Path.Combine(Path.GetTempPath(), "belrofen-skin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "skin.xml");
            File.Copy(Setting.Instance().AppSkinFilename, file);
            try
            {
                // Released before the first load, as before the reload, so InitSkinObj reads the
                // copy.
                Skin.ReleaseSkinObj();
                Skin skin = Skin.InitSkinObj(file);
                int width = skin.ObjCalendarForm.ObjBackground.Width;
                skin.ObjCalendarForm.ObjBackground.Width = width + 20;
                skin.ObjEventForm.ObjHeader.Text = "Agenda";
                // ARGB in hex: alpha FF, red 10, green 20, blue 30. It is compared below with
                // Color.FromArgb(0xFF, 0x10, 0x20, 0x30) through ToRGBColor.
                skin.ObjTodoForm.ObjEventList.Font.Color = "#FF102030";
                skin.Save();

                // Releasing between the two loads is what makes the reload a different object, as
                // NotSame checks.
                Skin.ReleaseSkinObj();
                Skin reloaded = Skin.InitSkinObj(file);

                Assert.NotSame(skin, reloaded);
                Assert.Equal(width + 20, reloaded.ObjCalendarForm.ObjBackground.Width);
                Assert.Equal("Agenda", reloaded.ObjEventForm.ObjHeader.Text);
                Assert.Equal(Color.FromArgb(0xFF, 0x10, 0x20, 0x30).ToArgb(), reloaded.ObjTodoForm.ObjEventList.Font.ToRGBColor().ToArgb());
            }
            finally
            {
                // Released again so no later test keeps a skin read from the folder deleted next.
                Skin.ReleaseSkinObj();
                Directory.Delete(folder, true);
            }
        }

        // A background with no right or bottom margin is stretched to its last column and row: no
        // unscaled right or bottom edge is cut off it.
        [Fact]
        public void ZeroRightAndBottomMarginsStretchTheLastColumnAndRow()
        {
            string file = Path.Combine(Path.GetTempPath(), "belrofen-bg-" + Guid.NewGuid().ToString("N") + ".png");
            // A 40 by 40 source, so its last column and row are each 1/40 of the image.
            using (Bitmap source = new Bitmap(40, 40))
            {
                using (Graphics g = Graphics.FromImage(source))
                {
                    g.Clear(Color.Red);
                    g.FillRectangle(Brushes.Blue, 0, 0, 39, 39);   // the last column and row stay red
                }
                source.Save(file);
            }
            try
            {
                // Zooms to 400 by 400; the last two arguments are the zero right and bottom
                // margins.
                using (Bitmap panel = ImageProcessing.ImageZoom(file, 400, 400, 10, 10, 0, 0))
                {
                    // Stretched tenfold, the red last column covers about columns 390 to 399, so x
                    // = 396 must be red (blue channel near 0). The next line checks the same for
                    // the last row at y = 396.
                    Assert.InRange(panel.GetPixel(396, 200).B, 0, 20);
                    Assert.InRange(panel.GetPixel(200, 396).B, 0, 20);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FormImageListsAndImagesLoadFromTheAssembly()
        {
            ImageList todo = new ImageList();
            // ImageStream is the key under which a WinForms ImageList's images are stored in a
            // form's resources; the test expects 7 of them.
            todo.ImageStream = (ImageListStreamer)new ResourceManager("BelroFen.GUI.FormTodo", typeof(Skin).Assembly).GetObject("imageList.ImageStream");
            Image sound = (Image)new ResourceManager("BelroFen.GUI.FormEventEdit", typeof(Skin).Assembly).GetObject("buttonRS.BackgroundImage");

            Assert.Equal(7, todo.Images.Count);
            Assert.Equal(new Size(16, 16), sound.Size);
            Assert.Equal(new Size(20, 20), BelroFen.Properties.Resources.focus.Size);
            // The manifest name is the namespace path plus the file name; a missing resource gives
            // a null stream, and the Bitmap constructor throws on it.
            Assert.NotNull(new Bitmap(typeof(Skin).Assembly.GetManifestResourceStream("BelroFen.GUI.TaskbarNotifier.close.png")));
        }
    }
}
