// Stands in for the DDay.iCal library: TEXT values and text lists (CATEGORIES).
using System.Collections.Generic;
using DDay.iCal.Internal;

namespace DDay.iCal.DataTypes
{
    /// <summary>A TEXT value (unescaped).</summary>
    public class Text
    {
        /// <summary>An empty text.</summary>
        public Text()
        {
        }

        /// <summary>The text.</summary>
        public string Value { get; set; }

        /// <summary>Returns <see cref="Value"/>.</summary>
        public override string ToString()
        {
            return Value;
        }

        /// <summary>Wraps a string; null stays null.</summary>
        public static implicit operator Text(string value)
        {
            if (value == null)
            {
                return null;
            }
            Text text = new Text();
            text.Value = value;
            return text;
        }

        /// <summary>The string; null stays null.</summary>
        public static implicit operator string(Text text)
        {
            return text == null ? null : text.Value;
        }
    }

    /// <summary>One list-valued TEXT property such as a CATEGORIES line.</summary>
    public class TextCollection
    {
        private readonly List<Text> values = new List<Text>();

        /// <summary>A list of the comma-separated values in <paramref name="value"/>.</summary>
        public TextCollection(string value)
        {
            foreach (string s in value.Split(','))
            {
                values.Add(s);
            }
        }

        /// <summary>A list from the escaped value text of a content line.</summary>
        internal TextCollection(List<string> unescaped)
        {
            foreach (string s in unescaped)
            {
                values.Add(s);
            }
        }

        /// <summary>The values.</summary>
        public List<Text> Values
        {
            get { return values; }
        }

        /// <summary>The values joined with ",".</summary>
        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (Text t in values)
            {
                parts.Add(t == null ? "" : t.Value);
            }
            return string.Join(",", parts.ToArray());
        }

        /// <summary>The escaped value text of the content line.</summary>
        internal string ToValueText()
        {
            List<string> parts = new List<string>();
            foreach (Text t in values)
            {
                parts.Add(TextEscaping.Escape(t == null ? "" : t.Value));
            }
            return string.Join(",", parts.ToArray());
        }
    }
}
