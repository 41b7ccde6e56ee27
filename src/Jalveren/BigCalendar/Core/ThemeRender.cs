using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using BelroFen.Kernel;

namespace Jalveren.BigCalendar.Core
{
    /// <summary>
    /// A themed element of the big calendar views. The theme file (BigCalendarTheme.xml in the
    /// data folder) holds one Section per view with its elements; a view selects its section
    /// with LoadRenderList and then asks for elements by name. The elements are shared: a change
    /// made to one is seen by every later GetRender of that name.
    /// </summary>
    public class ThemeRender : BaseElementRender
    {
        /// <summary>
        /// File name of the theme within Setting.AppDataPath.
        /// </summary>
        public const string ThemeFileName = "BigCalendarTheme.xml";

        private static Dictionary<string, Dictionary<string, ThemeRender>> sections;
        private static Dictionary<string, ThemeRender> currentList;

        /// <summary>
        /// Makes the named section the one GetRender reads from; the theme file is read on first use.
        /// </summary>
        public static void LoadRenderList(string sectionName)
        {
            if (sections == null)
            {
                sections = LoadTheme(Setting.Instance().AppDataPath + ThemeFileName);
            }
            currentList = sections[sectionName];
        }

        /// <summary>
        /// The element of that name in the current section.
        /// </summary>
        public static ThemeRender GetRender(string elementName)
        {
            return currentList[elementName];
        }

        /// <summary>
        /// Draws the day number (or lunar date) in the top band of a month cell. Only fonts draw it.
        /// </summary>
        public virtual void RenderBackNumber(string text, Rectangle cell, GdiUtils g)
        {
        }

        /// <summary>
        /// Reads every Section of the theme file: a Background element becomes a
        /// BackgroundRender, a Text element a TextRender.
        /// </summary>
        private static Dictionary<string, Dictionary<string, ThemeRender>> LoadTheme(string fileName)
        {
            Dictionary<string, Dictionary<string, ThemeRender>> result = new Dictionary<string, Dictionary<string, ThemeRender>>();
            XmlDocument doc = new XmlDocument();
            using (Stream stream = File.OpenRead(fileName))
            {
                doc.Load(stream);
            }
            foreach (XmlElement section in doc.DocumentElement.SelectNodes("Section"))
            {
                Dictionary<string, ThemeRender> list = new Dictionary<string, ThemeRender>();
                foreach (XmlNode node in section.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element == null)
                    {
                        continue;
                    }
                    ThemeRender render;
                    if (element.Name == "Text")
                    {
                        TextRender text = new TextRender();
                        FontStyle style = element.GetAttribute("Bold") == "true" ? FontStyle.Bold : FontStyle.Regular;
                        text.Font = new Font(element.GetAttribute("Font"), float.Parse(element.GetAttribute("Size"), CultureInfo.InvariantCulture), style);
                        text.Color = ParseColor(element.GetAttribute("Color"));
                        text.BackColor = ParseColor(element.GetAttribute("BackColor"));
                        text.Alignment = ParseAlignment(element.GetAttribute("Align"));
                        text.LineAlignment = ParseAlignment(element.GetAttribute("LineAlign"));
                        render = text;
                    }
                    else
                    {
                        BackgroundRender back = new BackgroundRender();
                        back.BackColor = ParseColor(element.GetAttribute("BackColor"));
                        back.BorderColor = ParseColor(element.GetAttribute("BorderColor"));
                        render = back;
                    }
                    render.Name = element.GetAttribute("Name");
                    list[render.Name] = render;
                }
                result[section.GetAttribute("Name")] = list;
            }
            return result;
        }

        /// <summary>
        /// "#RRGGBB" or "#AARRGGBB"; an empty value is Color.Empty (nothing drawn).
        /// </summary>
        private static Color ParseColor(string value)
        {
            if (value.Length == 0)
            {
                return Color.Empty;
            }
            int argb = int.Parse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (value.Length == 7)
            {
                argb = argb | unchecked((int)0xFF000000);
            }
            return Color.FromArgb(argb);
        }

        /// <summary>
        /// "Near" (the default), "Center" or "Far".
        /// </summary>
        private static StringAlignment ParseAlignment(string value)
        {
            if (value.Length == 0)
            {
                return StringAlignment.Near;
            }
            return (StringAlignment)Enum.Parse(typeof(StringAlignment), value);
        }
    }
}
