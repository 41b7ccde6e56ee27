// Stands in for the DDay.iCal library: RFC 5545 content lines (unfolding, parameters, folding).
using System;
using System.Collections.Generic;
using System.Text;

namespace DDay.iCal.Internal
{
    /// <summary>
    /// One unfolded content line: NAME;PARAMS:VALUE. The parameter text is kept as written so
    /// that unknown properties go back out unchanged.
    /// </summary>
    internal sealed class RawLine
    {
        public string Name;
        public string ParamText = "";
        public string Value = "";

        /// <summary>Parses one unfolded line; returns null for a line without ':' or name.</summary>
        public static RawLine Parse(string line)
        {
            int i = 0;
            while (i < line.Length && line[i] != ';' && line[i] != ':')
            {
                i++;
            }
            if (i == 0 || i >= line.Length)
            {
                return null;
            }
            RawLine raw = new RawLine();
            raw.Name = line.Substring(0, i).Trim();
            int paramStart = i;
            bool quoted = false;
            while (i < line.Length && (quoted || line[i] != ':'))
            {
                if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                i++;
            }
            if (i >= line.Length)
            {
                return null;
            }
            raw.ParamText = line.Substring(paramStart, i - paramStart);
            raw.Value = line.Substring(i + 1);
            return raw;
        }

        /// <summary>Value of a parameter without quotes, or null when it is absent.</summary>
        public string GetParam(string name)
        {
            foreach (KeyValuePair<string, string> p in SplitParams(ParamText))
            {
                if (string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return p.Value.Trim('"');
                }
            }
            return null;
        }

        /// <summary>Splits ";A=B;C="x;y"" into name/value pairs (values keep their quotes).</summary>
        public static List<KeyValuePair<string, string>> SplitParams(string text)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            List<string> parts = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in text)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                if (c == ';' && !quoted)
                {
                    parts.Add(sb.ToString());
                    sb.Length = 0;
                }
                else
                {
                    sb.Append(c);
                }
            }
            parts.Add(sb.ToString());
            foreach (string part in parts)
            {
                if (part.Length == 0)
                {
                    continue;
                }
                int eq = part.IndexOf('=');
                if (eq < 0)
                {
                    list.Add(new KeyValuePair<string, string>(part, ""));
                }
                else
                {
                    list.Add(new KeyValuePair<string, string>(part.Substring(0, eq), part.Substring(eq + 1)));
                }
            }
            return list;
        }

        /// <summary>The parameter text without the named parameters (used to keep extras).</summary>
        public string ParamsExcept(params string[] names)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> p in SplitParams(ParamText))
            {
                if (Array.Exists(names, n => string.Equals(n, p.Key, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                sb.Append(';').Append(p.Key).Append('=').Append(p.Value);
            }
            return sb.ToString();
        }
    }

    /// <summary>Splits text into unfolded content lines, tolerating CR, LF, CRLF and empty lines.</summary>
    internal static class LineReader
    {
        public static List<string> Unfold(string text)
        {
            List<string> lines = new List<string>();
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }
            StringBuilder current = null;
            int i = 0;
            while (i <= text.Length)
            {
                int end = i;
                while (end < text.Length && text[end] != '\r' && text[end] != '\n')
                {
                    end++;
                }
                string line = text.Substring(i, end - i);
                if (end < text.Length && text[end] == '\r' && end + 1 < text.Length && text[end + 1] == '\n')
                {
                    end++;
                }
                i = end + 1;
                if (line.Length == 0)
                {
                    continue;
                }
                if ((line[0] == ' ' || line[0] == '\t') && current != null)
                {
                    current.Append(line, 1, line.Length - 1);
                    continue;
                }
                if (current != null)
                {
                    lines.Add(current.ToString());
                }
                current = new StringBuilder(line);
            }
            if (current != null)
            {
                lines.Add(current.ToString());
            }
            return lines;
        }
    }

    /// <summary>Writes content lines with CRLF, folded at 75 octets without splitting UTF-8 sequences.</summary>
    internal sealed class LineWriter
    {
        private readonly StringBuilder sb = new StringBuilder();

        public void Write(string name, string paramText, string value)
        {
            string line = name + (paramText ?? "") + ":" + (value ?? "");
            int octets = 0;
            int limit = 75;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                int size;
                if (char.IsHighSurrogate(c) && i + 1 < line.Length)
                {
                    size = 4;
                }
                else
                {
                    size = c < 0x80 ? 1 : (c < 0x800 ? 2 : 3);
                }
                if (octets + size > limit)
                {
                    sb.Append("\r\n ");
                    octets = 1;
                }
                sb.Append(c);
                if (size == 4)
                {
                    sb.Append(line[++i]);
                }
                octets += size;
            }
            sb.Append("\r\n");
        }

        public override string ToString()
        {
            return sb.ToString();
        }
    }

    /// <summary>TEXT value escaping (RFC 5545 3.3.11).</summary>
    internal static class TextEscaping
    {
        public static string Escape(string s)
        {
            if (s == null)
            {
                return "";
            }
            s = s.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,");
            return s.Replace("\r\n", "\\n").Replace("\r", "\\n").Replace("\n", "\\n");
        }

        public static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0)
            {
                return s;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 'n' || n == 'N' ? '\n' : n);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>Splits a list value on commas that are not escaped.</summary>
        public static List<string> SplitList(string s)
        {
            List<string> list = new List<string>();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    sb.Append(s[i]).Append(s[i + 1]);
                    i++;
                }
                else if (s[i] == ',')
                {
                    list.Add(sb.ToString());
                    sb.Length = 0;
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            list.Add(sb.ToString());
            return list;
        }
    }
}
