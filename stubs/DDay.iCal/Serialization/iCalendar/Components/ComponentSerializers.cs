// Stands in for the DDay.iCal library: the text of a single component.
using DDay.iCal.Components;
using DDay.iCal.Internal;

namespace DDay.iCal.Serialization.iCalendar.Components
{
    /// <summary>Writes one component (with its sub-components), BEGIN to END, ending with CRLF.</summary>
    public class ComponentBaseSerializer
    {
        private readonly iCalObject component;

        /// <summary>A serializer without component; it writes nothing.</summary>
        public ComponentBaseSerializer()
        {
        }

        /// <summary>A serializer for the component.</summary>
        public ComponentBaseSerializer(iCalObject component)
        {
            this.component = component;
        }

        /// <summary>The component's text, without a VCALENDAR around it.</summary>
        public string SerializeToString()
        {
            return component == null ? "" : IcsParser.Write(component);
        }
    }

    /// <summary>Writes one event or to-do (with its alarms), BEGIN to END, ending with CRLF.</summary>
    public class UniqueComponentSerializer
    {
        private readonly UniqueComponent component;

        /// <summary>A serializer for the component.</summary>
        public UniqueComponentSerializer(UniqueComponent component)
        {
            this.component = component;
        }

        /// <summary>The component's text, without a VCALENDAR around it.</summary>
        public string SerializeToString()
        {
            return IcsParser.Write(component);
        }
    }
}
