using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BelroFen
{
    /// <summary>
    /// The Windows API calls the program makes (user32, gdi32, kernel32), with their structures
    /// and constants, and a helper that makes a calendar name usable as a file name.
    /// </summary>
    public static class Win32
    {
        #region Constants

        /// <summary>
        /// BLENDFUNCTION.BlendOp: the source is placed over the destination.
        /// </summary>
        public const byte AC_SRC_OVER = 0x00;

        /// <summary>
        /// BLENDFUNCTION.AlphaFormat: the bitmap has per-pixel alpha.
        /// </summary>
        public const byte AC_SRC_ALPHA = 0x01;

        /// <summary>
        /// UpdateLayeredWindow flag: blend with the BLENDFUNCTION.
        /// </summary>
        public const int ULW_ALPHA = 0x00000002;

        /// <summary>
        /// Window messages compared with or sent by the program.
        /// </summary>
        public enum WindowMessages
        {
            WM_COMMAND = 0x0111,
            WM_POWERBROADCAST = 0x0218
        }

        #endregion

        #region Structures

        /// <summary>
        /// POINT: a position in pixels.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Point
        {
            public int x;
            public int y;

            public Point(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// SIZE: a width and height in pixels.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Size
        {
            public int cx;
            public int cy;

            public Size(int cx, int cy)
            {
                this.cx = cx;
                this.cy = cy;
            }
        }

        /// <summary>
        /// BLENDFUNCTION: how UpdateLayeredWindow blends the bitmap with the screen.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        /// <summary>
        /// SYSTEMTIME. In a time-zone transition date the year is 0, day is the week of the month
        /// (1 to 4, 5 meaning the last) and dayOfWeek the weekday (0 is Sunday).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SystemTime
        {
            public ushort year;
            public ushort month;
            public ushort dayOfWeek;
            public ushort day;
            public ushort hour;
            public ushort minute;
            public ushort second;
            public ushort milliseconds;
        }

        /// <summary>
        /// TIME_ZONE_INFORMATION. Biases are minutes, positive west of UTC: UTC = local + bias.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct TimeZoneInformation
        {
            public int bias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string standardName;
            public SystemTime standardDate;
            public int standardBias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string daylightName;
            public SystemTime daylightDate;
            public int daylightBias;
        }

        #endregion

        #region kernel32

        /// <summary>
        /// Writes a key of a section in an INI file, creating the file if needed.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool WritePrivateProfileString(string section, string key, string value, string filePath);

        /// <summary>
        /// Reads a key of a section in an INI file into the buffer, or the default when the key is
        /// missing. Returns the number of characters copied.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileString(string section, string key, string defValue, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Reads the machine's time zone. Returns 0 (no daylight saving), 1 (standard time now)
        /// or 2 (daylight time now).
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetTimeZoneInformation(out TimeZoneInformation timeZoneInformation);

        #endregion

        #region user32

        /// <summary>
        /// Adds the window to the clipboard viewer chain; returns the next window in the chain.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SetClipboardViewer(int hWndNewViewer);

        /// <summary>
        /// Removes the window from the clipboard viewer chain; the next window takes its place.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        /// <summary>
        /// Sends a message to a window and waits for it to be handled.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Finds a top-level window by class name and title.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string className, string windowName);

        /// <summary>
        /// Finds a child window by class name and title, after hwndChildAfter.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string className, string windowTitle);

        /// <summary>
        /// Changes a window attribute; index -8 (GWL_HWNDPARENT) sets the owner window.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Changes the parent window; IntPtr.Zero makes the window top-level.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Gets a device context; IntPtr.Zero gives the screen's.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        /// <summary>
        /// Releases a device context got with GetDC.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Shows the bitmap selected into hdcSrc as the content of a WS_EX_LAYERED window.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Point pptDst, ref Size psize, IntPtr hdcSrc, ref Point pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

        #endregion

        #region gdi32

        /// <summary>
        /// Creates a memory device context compatible with the given one.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        /// <summary>
        /// Selects a GDI object into a device context; returns the object it replaces.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

        /// <summary>
        /// Deletes a GDI object such as a bitmap.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Deletes a device context made with CreateCompatibleDC.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        #endregion

        #region Helpers

        /// <summary>
        /// Characters Windows does not allow in a file name.
        /// </summary>
        private static readonly char[] invalidFileNameChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        /// <summary>
        /// Makes a calendar name usable as a file name: every character Windows does not allow in
        /// a file name (control characters included) becomes '_'.
        /// </summary>
        public static string HandleInvalidString(string name)
        {
            StringBuilder result = new StringBuilder(name.Length);
            foreach (char c in name)
            {
                if (c < ' ' || Array.IndexOf(invalidFileNameChars, c) >= 0)
                {
                    result.Append('_');
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        #endregion
    }
}
