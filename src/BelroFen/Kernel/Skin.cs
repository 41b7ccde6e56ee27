using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Xml.Serialization;

using BelroFen.GUI;

namespace BelroFen.Kernel
{
    /// <summary>
    /// The look of the four desktop panels, read from the skin file (XML) that
    /// Setting.AppSkinFilename names. Image names in it are relative to Setting.AppSkinPath,
    /// except the header bitmaps, which the panels load as written. One copy is shared by all
    /// panels; the skin editor changes it through a PropertyGrid and writes it back with Save.
    /// </summary>
    [XmlRoot("Skin")]
    public class Skin
    {
        #region member variables

        /// <summary>
        /// The loaded skin, null until InitSkinObj and after ReleaseSkinObj.
        /// </summary>
        private static Skin objSkin = null;

        /// <summary>
        /// The file this skin was read from, written again by Save.
        /// </summary>
        private string skinFile;

        #endregion

        #region Properties

        /// <summary>
        /// Month calendar panel (FormCalendar).
        /// </summary>
        public CalendarForm ObjCalendarForm { get; set; }

        /// <summary>
        /// Event panel (FormEvent).
        /// </summary>
        public EventForm ObjEventForm { get; set; }

        /// <summary>
        /// To-do panel (FormTodo).
        /// </summary>
        public TodoForm ObjTodoForm { get; set; }

        /// <summary>
        /// Weather panel (FormWeather).
        /// </summary>
        public WeatherForm ObjWetherForm { get; set; }

        #endregion

        #region Load and save

        /// <summary>
        /// Returns the shared skin, reading it from skinFile the first time (and after
        /// ReleaseSkinObj).
        /// </summary>
        /// <param name="skinFile">Skin file, normally Setting.AppSkinFilename</param>
        /// <returns>The shared skin</returns>
        public static Skin InitSkinObj(string skinFile)
        {
            if (objSkin == null)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Skin));
                using (FileStream stream = new FileStream(skinFile, FileMode.Open, FileAccess.Read))
                {
                    objSkin = (Skin)serializer.Deserialize(stream);
                }

                objSkin.skinFile = skinFile;
            }

            return objSkin;
        }

        /// <summary>
        /// Drops the shared skin, so that the next InitSkinObj reads the file again.
        /// </summary>
        public static void ReleaseSkinObj()
        {
            objSkin = null;
        }

        /// <summary>
        /// Writes this skin back to the file it was read from.
        /// </summary>
        public void Save()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Skin));
            using (FileStream stream = new FileStream(skinFile, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, this);
            }
        }

        #endregion

        #region Panel sections

        /// <summary>
        /// Month calendar panel: month and year titles, arrow buttons, week-day names, days,
        /// week numbers and the today marker.
        /// </summary>
        public class CalendarForm : ParentForm
        {
            /// <summary>
            /// Day numbers: first cell position, font, cell width and row height.
            /// </summary>
            public SkinDay ObjDay { get; set; }

            /// <summary>
            /// Month name.
            /// </summary>
            public SkinText ObjMonth { get; set; }

            /// <summary>
            /// Year.
            /// </summary>
            public SkinText ObjYear { get; set; }

            /// <summary>
            /// Previous-month button.
            /// </summary>
            public SkinButton ObjPreBtn { get; set; }

            /// <summary>
            /// Next-month button.
            /// </summary>
            public SkinButton ObjNxtBtn { get; set; }

            /// <summary>
            /// Week-day names above the days.
            /// </summary>
            public SkinWeekDay ObjWeekDay { get; set; }

            /// <summary>
            /// Week numbers left of the days.
            /// </summary>
            public SkinWeekNumber ObjWeekNumber { get; set; }

            /// <summary>
            /// Image drawn over today's number.
            /// </summary>
            [Editor(typeof(ImgCustomFileNameEditor), typeof(UITypeEditor))]
            public string TodayImg { get; set; }
        }

        /// <summary>
        /// Event panel: header, day titles, event lines and the add button.
        /// </summary>
        public class EventForm : ParentForm
        {
            /// <summary>
            /// Panel title.
            /// </summary>
            public SkinHeader ObjHeader { get; set; }

            /// <summary>
            /// Day titles.
            /// </summary>
            public SkinText ObjEventDay { get; set; }

            /// <summary>
            /// Event lines.
            /// </summary>
            public SkinText ObjEventList { get; set; }

            /// <summary>
            /// Add-event button.
            /// </summary>
            public SkinButton ObjAddBtn { get; set; }
        }

        /// <summary>
        /// To-do panel: header, to-do lines and the add button.
        /// </summary>
        public class TodoForm : ParentForm
        {
            /// <summary>
            /// Panel title.
            /// </summary>
            public SkinHeader ObjHeader { get; set; }

            /// <summary>
            /// To-do lines.
            /// </summary>
            public SkinText ObjEventList { get; set; }

            /// <summary>
            /// Add-to-do button.
            /// </summary>
            public SkinButton ObjAddBtn { get; set; }
        }

        /// <summary>
        /// Weather panel: fonts, today's image size and the row spacing.
        /// </summary>
        public class WeatherForm : ParentForm
        {
            /// <summary>
            /// City name.
            /// </summary>
            public CFont CityName { get; set; }

            /// <summary>
            /// Forecast temperatures.
            /// </summary>
            public CFont Temperature { get; set; }

            /// <summary>
            /// Today's temperature.
            /// </summary>
            public CFont TodayTemperature { get; set; }

            /// <summary>
            /// Forecast week-day names.
            /// </summary>
            public CFont WeekdayName { get; set; }

            /// <summary>
            /// Size of today's weather image.
            /// </summary>
            public Size TodayWeatherSize { get; set; }

            /// <summary>
            /// Space between the rows.
            /// </summary>
            public int VerticalSpace { get; set; }
        }

        #endregion
    }

    /// <summary>
    /// What every panel section has: the stretched background and the menu and close buttons.
    /// </summary>
    public class ParentForm
    {
        /// <summary>
        /// Background.
        /// </summary>
        public Background ObjBackground { get; set; }

        /// <summary>
        /// Menu button.
        /// </summary>
        public SkinButton ObjMenuBtn { get; set; }

        /// <summary>
        /// Close button.
        /// </summary>
        public SkinButton ObjCloseBtn { get; set; }
    }

    /// <summary>
    /// A panel background: a nine-grid image stretched to the panel's size.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Background
    {
        /// <summary>
        /// Image file.
        /// </summary>
        [Editor(typeof(ImgCustomFileNameEditor), typeof(UITypeEditor))]
        public string Bitmap { get; set; }

        /// <summary>
        /// Panel width.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Left edge of the image kept unstretched.
        /// </summary>
        public int MarginLeft { get; set; }

        /// <summary>
        /// Top edge of the image kept unstretched.
        /// </summary>
        public int MarginTop { get; set; }

        /// <summary>
        /// Right edge of the image kept unstretched.
        /// </summary>
        public int MarginRight { get; set; }

        /// <summary>
        /// Bottom edge of the image kept unstretched.
        /// </summary>
        public int MarginBottom { get; set; }

        /// <summary>
        /// Width of the text column, centred in the panel.
        /// </summary>
        public int TextMaxWidth { get; set; }

        /// <summary>
        /// Space added below the content.
        /// </summary>
        public int BottomPadding { get; set; }

        /// <summary>
        /// Offset of the content.
        /// </summary>
        public Point Offset { get; set; }
    }

    /// <summary>
    /// A font of the skin.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CFont
    {
        /// <summary>
        /// Font family.
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// Size in points.
        /// </summary>
        public float Size { get; set; }

        /// <summary>
        /// FontStyle bits.
        /// </summary>
        public int Style { get; set; }

        /// <summary>
        /// Colour written "#AARRGGBB".
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Draw a shadow under the text.
        /// </summary>
        public bool Shadow { get; set; }

        /// <summary>
        /// The colour as a Color.
        /// </summary>
        /// <returns>The colour</returns>
        public Color ToRGBColor()
        {
            return ImageProcessing.TransformStringToColor(Color);
        }

        /// <summary>
        /// The font as a Font.
        /// </summary>
        /// <param name="font">Skin font</param>
        /// <returns>A new Font</returns>
        public static Font ToFont(CFont font)
        {
            return new Font(font.FontName, font.Size, (FontStyle)font.Style);
        }
    }

    /// <summary>
    /// A button image and its place.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SkinButton
    {
        /// <summary>
        /// Position in the panel.
        /// </summary>
        public Point Offset { get; set; }

        /// <summary>
        /// Image file; null means no image.
        /// </summary>
        [Editor(typeof(ImgCustomFileNameEditor), typeof(UITypeEditor))]
        public string Img { get; set; }
    }

    /// <summary>
    /// A text and its place.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SkinText
    {
        /// <summary>
        /// Font.
        /// </summary>
        public CFont Font { get; set; }

        /// <summary>
        /// Position in the panel.
        /// </summary>
        public Point Offset { get; set; }
    }

    /// <summary>
    /// A panel title: an image, or the text when no image is given.
    /// </summary>
    public class SkinHeader : SkinText
    {
        /// <summary>
        /// Image file, loaded as written; empty means the text is drawn.
        /// </summary>
        [Editor(typeof(ImgCustomFileNameEditor), typeof(UITypeEditor))]
        public string Bitmap { get; set; }

        /// <summary>
        /// Title text.
        /// </summary>
        public string Text { get; set; }
    }

    /// <summary>
    /// The day numbers of the month calendar.
    /// </summary>
    public class SkinDay : SkinText
    {
        /// <summary>
        /// Cell width.
        /// </summary>
        public int Dayspace { get; set; }

        /// <summary>
        /// Row height; 0 means the height of the text.
        /// </summary>
        public int DayVerticalSpace { get; set; }

        /// <summary>
        /// Colour of weekend days, "#AARRGGBB".
        /// </summary>
        public string WeekendColor { get; set; }

        /// <summary>
        /// Colour of days with events, "#AARRGGBB".
        /// </summary>
        public string EventColor { get; set; }
    }

    /// <summary>
    /// The week-day names.
    /// </summary>
    public class SkinWeekDay : SkinText
    {
        /// <summary>
        /// Use the short names.
        /// </summary>
        public bool UseShort { get; set; }
    }

    /// <summary>
    /// The week numbers.
    /// </summary>
    public class SkinWeekNumber : SkinText
    {
        /// <summary>
        /// Show the week numbers.
        /// </summary>
        public bool Visible { get; set; }
    }
}
