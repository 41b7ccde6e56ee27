/*
 * Scales a picture by the nine-region method, and also draws number icons and converts between
 * colour bytes and hex text. ImageZoom loads the file through LoadImage and turns the four margin
 * widths into inner-pixel bounds with CheckXY. It then copies the four corners at their own size,
 * stretches the four edge strips along one axis and stretches the centre along both. A dictionary
 * of drawn pieces lets later pieces subtract the sizes of earlier ones. DrawIcon and DrawIcons
 * paint a number, and for DrawIcons a small overlay, onto a loaded picture and turn it into window
 * icons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BelroFen.Kernel
{
    class ImageProcessing
    {
        /// <summary>
        /// Turns a 1-based pair of bounds into 0-based pixel indices, clamped to 0..z-1 and ordered
        /// so x &lt;= y. Example with z = 100: x = 10 and y = 90 become 9 and 89; x = 0 becomes -1
        /// and then 0; y = 150 becomes 149 and then 99.
        /// </summary>
        private static void CheckXY(ref int x, ref int y, int z)
        {
            x--;
            y--;
            if (x < 0)
            {
                x = 0;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (x >= z)
            {
                x = z - 1;
            }
            if (y >= z)
            {
                y = z - 1;
            }
            // Swapping keeps the inner area non-empty when margins overlap: x = 60 and y = 40 end
            // as 39 and 59.
            if (x > y)
            {
                int temp = x;
                x = y;
                y = temp;
            }
        }

        /// <summary>
        /// This method usees to expand picture base on 9G Space.
        /// </summary>
        public static Bitmap ImageZoom(string filename, int destWidth, int destHeight, int marginLeft, int marginTop, int marginRight, int marginBottom)
        {
            Image originalImage = null;
            if (File.Exists(filename))
            {
                originalImage = LoadImage(filename);
            }
            else
            {
                // A missing file yields a blank bitmap of the requested size; the clamp to at
                // least 1 pixel below is applied only on the loaded-image path.
                return new Bitmap(destWidth, destHeight);
            }

            // Converts the right and bottom margins from widths into the 1-based index of the last
            // inner pixel, which CheckXY makes 0-based. Example: width 100 and marginRight 10 gives
            // 90, that is column 89, so columns 90..99 form the right edge.
            marginRight = originalImage.Width - marginRight;
            marginBottom = originalImage.Height - marginBottom;

            if (destHeight < 1)
            {
                destHeight = 1;
            }
            if (destWidth < 1)
            {
                destWidth = 1;
            }

            Bitmap temporaryImage = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(temporaryImage);
            // mapArea records each drawn piece by name. Later pieces test ContainsKey so they
            // subtract only the parts actually drawn, which is why the corners come first, then
            // the edges, then the centre.
            Dictionary<string, Rectangle> mapArea = new Dictionary<string, Rectangle>();

#pragma warning disable
            // Afterwards marginLeft..marginRight and marginTop..marginBottom are the inclusive
            // source bounds of the centre. A 100 x 100 image with all margins 10 gives left 9,
            // right 89, top 9 and bottom 89.
            CheckXY(ref marginLeft, ref marginRight, originalImage.Width);
            CheckXY(ref marginTop, ref marginBottom, originalImage.Height);
#pragma warning restore

            // The top-left corner is copied 1:1 to the same place and is skipped when the left or
            // top bound is 0, since that edge then has no width.
            if (marginLeft > 0 && marginTop > 0)
            {
                Rectangle fromRect = new Rectangle(0, 0, marginLeft, marginTop);
                mapArea.Add("leftTop", fromRect);
                Rectangle toRect = fromRect;
                g.DrawImage(originalImage, toRect, 0, 0, fromRect.Width, fromRect.Height, GraphicsUnit.Pixel);
            }

            // The top-right corner goes flush right if the output is wider than both top corners,
            // otherwise it starts at marginLeft. Example: output width 200, corner width 10 and
            // left corner width 9 give 200 - 10 - 9 = 181 > 0, so destX = 190.
            if (marginTop > 0 && marginRight < originalImage.Width - 1)
            {
                Rectangle fromRect = new Rectangle(marginRight + 1, 0, originalImage.Width - 1 - marginRight, marginTop);
                mapArea.Add("rightTop", fromRect);
                int destX = marginLeft;
                if (destWidth - fromRect.Width - (mapArea.ContainsKey("leftTop") ? mapArea["leftTop"].Width : 0) > 0)
                {
                    destX = destWidth - fromRect.Width;
                }
                Rectangle toRect = new Rectangle(destX, 0, fromRect.Width, fromRect.Height);
                g.DrawImage(originalImage, toRect, fromRect.X, fromRect.Y, fromRect.Width, fromRect.Height, GraphicsUnit.Pixel);
            }

            // The bottom corners use the same rule vertically, and the bottom-right corner uses it
            // on both axes, taking the bottom-left width and the top-right height as its
            // neighbours.
            if (marginLeft > 0 && marginBottom < originalImage.Height - 1)
            {
                Rectangle fromRect = new Rectangle(0, marginBottom + 1, marginLeft, originalImage.Height - 1 - marginBottom);
                mapArea.Add("leftBottom", fromRect);
                int destY = marginTop;
                if (destHeight - fromRect.Height - (mapArea.ContainsKey("leftTop") ? mapArea["leftTop"].Height : 0) > 0)
                {
                    destY = destHeight - fromRect.Height;
                }
                Rectangle toRect = new Rectangle(0, destY, fromRect.Width, fromRect.Height);
                g.DrawImage(originalImage, toRect, fromRect.X, fromRect.Y, fromRect.Width, fromRect.Height, GraphicsUnit.Pixel);
            }

            if (marginRight < originalImage.Width - 1 && marginBottom < originalImage.Height - 1)
            {
                Rectangle fromRect = new Rectangle(marginRight + 1, marginBottom + 1, originalImage.Width - 1 - marginRight, originalImage.Height - 1 - marginBottom);
                mapArea.Add("rightBottom", fromRect);
                int destX = marginLeft;
                if (destWidth - (mapArea.ContainsKey("leftBottom") ? mapArea["leftBottom"].Width : 0) - fromRect.Width > 0)
                {
                    destX = destWidth - fromRect.Width;
                }
                int destY = marginTop;
                if (destHeight - (mapArea.ContainsKey("rightTop") ? mapArea["rightTop"].Height : 0) - fromRect.Height > 0)
                {
                    destY = destHeight - fromRect.Height;
                }
                Rectangle toRect = new Rectangle(destX, destY, fromRect.Width, fromRect.Height);
                g.DrawImage(originalImage, toRect, fromRect.X, fromRect.Y, fromRect.Width, fromRect.Height, GraphicsUnit.Pixel);
            }

            // The left strip is stretched into the height between the two left corners. The test
            // value is the bottom edge height plus the top bound minus one. With the 100 x 100
            // example it is 100 - 2 - 89 + 9 = 18, so the strip is drawn only when destHeight
            // exceeds 18.
            if (marginLeft > 0 && originalImage.Height - 2 - marginBottom + marginTop < destHeight)
            {
                Rectangle fromRect = new Rectangle(0, marginTop, marginLeft, marginBottom + 1 - marginTop);
                mapArea.Add("left", fromRect);
                // With destHeight 300 and corners 9 and 10 high, the target is 300 - 9 - 10 = 281
                // pixels tall, starting at y = marginTop.
                Rectangle toRect = new Rectangle(fromRect.X, fromRect.Y, fromRect.Width, destHeight - (mapArea.ContainsKey("leftTop") ? mapArea["leftTop"].Height : 0) - (mapArea.ContainsKey("leftBottom") ? mapArea["leftBottom"].Height : 0));
                g.DrawImage(originalImage, toRect, fromRect.X, fromRect.Y, fromRect.Width, fromRect.Height, GraphicsUnit.Pixel);
            }

            if (marginTop > 0 && originalImage.Width - 2 - marginRight + marginLeft < destWidth)
            {
                Rectangle fromRect = new Rectangle(marginLeft, 0, marginRight + 1 - marginLeft, marginTop);
                mapArea.Add("top", fromRect);
                Rectangle toRect = new Rectangle(fromRect.X, fromRect.Y, destWidth - (mapArea.ContainsKey("leftTop") ? mapArea["leftTop"].Width : 0) - (mapArea.ContainsKey("rightTop") ? mapArea["rightTop"].Width : 0), fromRect.Height);
                g.DrawImage(originalImage, toRect, fromRect.X, fromRect.Y, fromRect.Width, fromRect.Height, GraphicsUnit.Pixel);
            }

            // The top, right and bottom strips follow the same pattern; the right strip is
            // anchored to the output's right edge, and the bottom strip moves to the bottom when
            // there is room below the top strip.
            if (marginRight < originalImage.Width - 1 && originalImage.Height - 2 - marginBottom + marginTop < destHeight)
            {
                Rectangle fromRect = new Rectangle(marginRight + 1, marginTop, originalImage.Width - 1 - marginRight, marginBottom + 1 - marginTop);
                mapArea.Add("right", fromRect);
                Rectangle toRect = new Rectangle(destWidth - fromRect.Width, fromRect.Y, fromRect.Width, destHeight - (mapArea.ContainsKey("rightTop") ? mapArea["rightTop"].Height : 0) - (mapArea.ContainsKey("rightBottom") ? mapArea["rightBottom"].Height : 0));
                g.DrawImage(originalImage, toRect, fromRect.X, fromRect.Y, fromRect.Width, fromRect.Height, GraphicsUnit.Pixel);
            }

            if (marginBottom < originalImage.Height - 1 && originalImage.Width - 2 - marginRight + marginLeft < destWidth)
            {
                Rectangle fromRect = new Rectangle(marginLeft, marginBottom + 1, marginRight + 1 - marginLeft, originalImage.Height - 1 - marginBottom);
                mapArea.Add("bottom", fromRect);
                int destY = marginTop;
                if (destHeight - (mapArea.ContainsKey("top") ? mapArea["top"].Height : 0) - fromRect.Height > 0)
                {
                    destY = destHeight - fromRect.Height;
                }
                Rectangle toRect = new Rectangle(fromRect.X, destY, destWidth - (mapArea.ContainsKey("leftBottom") ? mapArea["leftBottom"].Width : 0) - (mapArea.ContainsKey("rightBottom") ? mapArea["rightBottom"].Width : 0), fromRect.Height);
                g.DrawImage(originalImage, toRect, fromRect.X, fromRect.Y, fromRect.Width, fromRect.Height, GraphicsUnit.Pixel);
            }

            // The centre starts at (marginLeft, marginTop) and takes the size left after
            // subtracting whichever strips were drawn. A 200 x 300 output with strips 9 and 10 on
            // each axis gives 181 x 281, filled from the 81 x 81 source block 9..89; a
            // non-positive remainder skips it.
            Rectangle centerToRect = new Rectangle(marginLeft, marginTop, destWidth - (mapArea.ContainsKey("left") ? mapArea["left"].Width : 0) - (mapArea.ContainsKey("right") ? mapArea["right"].Width : 0), destHeight - (mapArea.ContainsKey("top") ? mapArea["top"].Height : 0) - (mapArea.ContainsKey("bottom") ? mapArea["bottom"].Height : 0));

            if (centerToRect.Width > 0 && centerToRect.Height > 0)
            {
                g.DrawImage(originalImage, centerToRect, marginLeft, marginTop, marginRight - marginLeft + 1, marginBottom - marginTop + 1, GraphicsUnit.Pixel);
            }
            mapArea.Clear();
            if (originalImage != null)
            {
                originalImage.Dispose();
            }
            originalImage.Dispose();
            g.Dispose();

            return temporaryImage;
        }

        /// <summary>
        /// Convert bytes to hex string.
        /// </summary>
        private static string ToHexString(byte[] bytes)
        {
            // Each byte becomes two uppercase digits, high nibble first, so 0xA7 gives "A7".
            char[] hexDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
            char[] chars = new char[bytes.Length * 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                int b = bytes[i];
                chars[i * 2] = hexDigits[b >> 4];
                chars[i * 2 + 1] = hexDigits[b & 0xF];
            }
            return new string(chars);
        }

        /// <summary>
        /// Get hex string from a number.
        /// </summary>
        public static string WriteHexString(byte aobjColA, byte aobjColR, byte aobjColG, byte aobjColB)
        {
            // Joins the bytes in A, R, G, B order into eight characters; (255, 0, 128, 16) gives
            // "FF008010".
            byte[] myBytes = { aobjColA };
            string resultStr = ToHexString(myBytes);
            byte[] myBytes1 = { aobjColR };
            string stringr = ToHexString(myBytes1);
            resultStr += stringr;
            byte[] myBytes2 = { aobjColG };
            string stringg = ToHexString(myBytes2);
            resultStr += stringg;
            byte[] myBytes3 = { aobjColB };
            string stringb = ToHexString(myBytes3);
            resultStr += stringb;
            return resultStr;
        }

        /// <summary>
        /// Load image from file.
        /// </summary>
        public static Image LoadImage(string filename)
        {
            // Reading the whole file into memory leaves the file itself free once this returns.
            // The stream stays undisposed because GDI+ needs it for the image's lifetime.
            return Image.FromStream(new System.IO.MemoryStream(File.ReadAllBytes(filename)));
        }

        /// <summary>
        /// Draw new icon for notify icon only at first time.
        /// </summary>
        public static Icon DrawIcon(string filename, int date)
        {
            // Any failure, such as a missing file or a non-Bitmap image making the cast throw,
            // returns null.
            try
            {
                Icon icon = null;
                Image image = LoadImage(filename);
                Bitmap mybitMap = (Bitmap)image;
                Graphics g = Graphics.FromImage(image);

                string _date = date.ToString();
                // The number is centred by measuring it in the same 20-pixel bold font and is
                // drawn 6 pixels from the top; width 32 and text width 24 give x = 4.
                PointF pointF = new PointF((image.Width - TextRenderer.MeasureText(_date, new Font("Tahoma", 20, FontStyle.Bold, GraphicsUnit.Pixel)).Width) / 2, 6);
                g.DrawString(_date, new Font("Tahoma", 20, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(Color.Black), pointF);

                // GetHicon runs after drawing, so the text is part of the icon, and it makes a
                // separate handle, so the image can be disposed afterwards.
                IntPtr Hicon = mybitMap.GetHicon();
                icon = Icon.FromHandle(Hicon);
                image.Dispose();
                g.Dispose();

                return icon;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Draw new icon for notify icons at first time.
        /// </summary>
        public static List<Icon> DrawIcons(string filename, int date)
        {
            try
            {
                List<Icon> Icons = new List<Icon>();
                // Builds four icons, one for each overlay 1.png to 4.png; an exception in any pass
                // returns null rather than a partial list.
                for (int i = 1; i < 5; i++)
                {
                    // path keeps everything up to and including the last backslash, so the
                    // overlays come from the folder of filename. Without a backslash, LastIndexOf
                    // gives -1 and path is empty.
                    string path = filename.Remove(filename.LastIndexOf("\\") + 1);
                    Icon icon = null;
                    Image image = LoadImage(filename);
                    Image image1 = LoadImage(path + i.ToString() + ".png");
                    Bitmap mybitMap = (Bitmap)image;
                    Graphics g = Graphics.FromImage(image);

                    string _date = date.ToString();
                    PointF pointF = new PointF((image.Width - TextRenderer.MeasureText(_date, new Font("Tahoma", 20, FontStyle.Bold, GraphicsUnit.Pixel)).Width) / 2, 6);
                    g.DrawString(_date, new Font("Tahoma", 20, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(Color.Black), pointF);

                    // The overlay is scaled to 16 x 16 with its top-left corner at (16, 16).
                    g.DrawImage(image1, 16, 16, 16, 16);

                    IntPtr Hicon = mybitMap.GetHicon();
                    icon = Icon.FromHandle(Hicon);
                    image1.Dispose();
                    image.Dispose();
                    g.Dispose();

                    Icons.Add(icon);
                }

                return Icons;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Transform string from #ffffff to color map.
        /// </summary>
        public static Color TransformStringToColor(string strColor)
        {
            // Drops the leading character and parses the rest as hex, which FromArgb reads as
            // 0xAARRGGBB. "#FF008010" gives alpha 255, red 0, green 128 and blue 16, while six
            // digits such as "#ffffff" leave alpha 0. Eight digits above 7FFFFFFF parse to a
            // negative Int32 that keeps the same bits.
            strColor = strColor.Substring(1, strColor.Length - 1);
            // Convert from Hex to Int32
            Int32 c = Int32.Parse(strColor, System.Globalization.NumberStyles.HexNumber);
            return Color.FromArgb(c);
        }
    }
}
