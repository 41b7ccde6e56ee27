// Stands in for the DDay.iCal library: VALARM.
using System;
using DDay.iCal.DataTypes;
using DDay.iCal.Internal;

namespace DDay.iCal.Components
{
    /// <summary>A VALARM.</summary>
    public class Alarm : ComponentBase
    {
        /// <summary>The ACTION text as read, written back while <see cref="Action"/> is unchanged.</summary>
        private string readAction;
        private AlarmAction readActionValue;

        /// <summary>A DISPLAY alarm without trigger.</summary>
        public Alarm()
        {
            Name = "VALARM";
            Action = AlarmAction.Display;
        }

        /// <summary>ACTION; values other than the four known ones read as Display.</summary>
        public AlarmAction Action { get; set; }

        /// <summary>TRIGGER, or null.</summary>
        public Trigger Trigger { get; set; }

        /// <summary>SUMMARY, or null.</summary>
        public Text Summary { get; set; }

        internal override bool ReadProperty(RawLine line, ParseContext ctx)
        {
            switch (line.Name.ToUpperInvariant())
            {
                case "ACTION":
                    AlarmAction action;
                    string text = line.Value.Trim();
                    Action = Enum.TryParse(text, true, out action) && Enum.IsDefined(typeof(AlarmAction), action)
                        && !char.IsDigit(text[0]) ? action : AlarmAction.Display;
                    readAction = text;
                    readActionValue = Action;
                    return true;
                case "TRIGGER":
                    Trigger = new Trigger();
                    Trigger.ExtraParams = line.ParamsExcept("VALUE");
                    if (string.Equals(line.GetParam("VALUE"), "DATE-TIME", StringComparison.OrdinalIgnoreCase))
                    {
                        Trigger.DateTime = DateTimeText.Read(line, ctx);
                    }
                    else
                    {
                        Trigger.Duration = DateTimeText.ParseDuration(line.Value);
                    }
                    return true;
                case "SUMMARY":
                    Summary = TextEscaping.Unescape(line.Value);
                    return true;
            }
            return false;
        }

        internal override void WriteTyped(LineWriter w)
        {
            w.Write("ACTION", "", readAction != null && Action == readActionValue ? readAction : Action.ToString().ToUpperInvariant());
            if (Trigger != null)
            {
                if (Trigger.DateTime != null)
                {
                    w.Write("TRIGGER", ";VALUE=DATE-TIME" + Trigger.ExtraParams, DateTimeText.FormatValue(Trigger.DateTime, false));
                }
                else if (Trigger.Duration != null)
                {
                    w.Write("TRIGGER", Trigger.ExtraParams, DateTimeText.FormatDuration(Trigger.Duration.Value));
                }
            }
            if (Summary != null && Summary.Value != null)
            {
                w.Write("SUMMARY", "", TextEscaping.Escape(Summary.Value));
            }
        }

        /// <summary>A DISPLAY alarm without DESCRIPTION gets its summary (or its component's) as one.</summary>
        internal override void WriteAfterRaw(LineWriter w)
        {
            if (Action != AlarmAction.Display || Properties.ContainsKey("DESCRIPTION"))
            {
                return;
            }
            string text = Summary != null ? Summary.Value : null;
            RecurringComponent owner = Parent as RecurringComponent;
            if (text == null && owner != null && owner.Summary != null)
            {
                text = owner.Summary.Value;
            }
            w.Write("DESCRIPTION", "", TextEscaping.Escape(text ?? "Reminder"));
        }
    }
}
