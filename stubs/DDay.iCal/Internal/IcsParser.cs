// Stands in for the DDay.iCal library: building the object tree from iCalendar text and back.
using System;
using System.Collections.Generic;
using System.Text;
using DDay.iCal.Components;

namespace DDay.iCal.Internal
{
    internal static class IcsParser
    {
        private sealed class Frame
        {
            public iCalObject Obj;
            public StringBuilder Text = new StringBuilder();
        }

        /// <summary>The top-level components of the text (property lines outside them are ignored).</summary>
        public static List<iCalObject> Parse(string text, ParseContext ctx)
        {
            List<iCalObject> top = new List<iCalObject>();
            List<Frame> stack = new List<Frame>();
            foreach (string unfolded in LineReader.Unfold(text))
            {
                RawLine line = RawLine.Parse(unfolded);
                if (line == null)
                {
                    continue;
                }
                string name = line.Name.ToUpperInvariant();
                if (name == "BEGIN")
                {
                    Frame frame = new Frame();
                    frame.Obj = Create(line.Value.Trim());
                    stack.Add(frame);
                    continue;
                }
                if (name == "END")
                {
                    string ending = line.Value.Trim();
                    int index = stack.FindLastIndex(f => string.Equals(f.Obj.Name, ending, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        continue;
                    }
                    while (stack.Count > index)
                    {
                        Frame done = stack[stack.Count - 1];
                        stack.RemoveAt(stack.Count - 1);
                        done.Obj.EndParse(done.Text.ToString());
                        if (stack.Count > 0)
                        {
                            stack[stack.Count - 1].Obj.AttachParsed(done.Obj);
                        }
                        else
                        {
                            top.Add(done.Obj);
                        }
                    }
                    continue;
                }
                if (stack.Count == 0)
                {
                    continue;
                }
                Frame current = stack[stack.Count - 1];
                current.Text.Append(unfolded).Append('\n');
                if (!current.Obj.ReadProperty(line, ctx))
                {
                    current.Obj.Properties.Items.Add(new Property(line.Name, line.ParamText, line.Value));
                }
            }
            return top;
        }

        private static iCalObject Create(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "VCALENDAR":
                    return new global::DDay.iCal.iCalendar();
                case "VEVENT":
                    return new Event();
                case "VTODO":
                    return new Todo();
                case "VALARM":
                    return new Alarm();
                case "VTIMEZONE":
                    return new iCalTimeZone();
                case "STANDARD":
                case "DAYLIGHT":
                    return new iCalTimeZoneInfo(name.ToUpperInvariant(), null);
            }
            ComponentBase other = new ComponentBase();
            other.Name = name;
            return other;
        }

        /// <summary>The text of one component, BEGIN to END, ending with CRLF.</summary>
        public static string Write(iCalObject obj)
        {
            LineWriter w = new LineWriter();
            obj.WriteTo(w);
            return w.ToString();
        }
    }
}
