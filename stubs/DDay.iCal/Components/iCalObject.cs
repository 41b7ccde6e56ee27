// Stands in for the DDay.iCal library: the object tree (components, children, raw properties).
using System;
using System.Collections.Generic;
using DDay.iCal.Internal;

namespace DDay.iCal.Components
{
    /// <summary>
    /// A node of the iCalendar tree: a component with a name, a parent, sub-components and the
    /// properties that have no typed member (kept raw, written back in order).
    /// </summary>
    public class iCalObject
    {
        private readonly List<iCalObject> children = new List<iCalObject>();
        private readonly PropertyList properties = new PropertyList();

        /// <summary>The component name, e.g. "VEVENT".</summary>
        public string Name { get; set; }

        /// <summary>The parent component, or null.</summary>
        public iCalObject Parent { get; set; }

        /// <summary>The sub-components in file order.</summary>
        public List<iCalObject> Children
        {
            get { return children; }
        }

        /// <summary>The properties without a typed member (such as the program's own ones).</summary>
        public PropertyList Properties
        {
            get { return properties; }
        }

        /// <summary>The calendar this object belongs to, or null when it is detached.</summary>
        public global::DDay.iCal.iCalendar iCalendar
        {
            get
            {
                iCalObject o = this;
                while (o != null && !(o is global::DDay.iCal.iCalendar))
                {
                    o = o.Parent;
                }
                return (global::DDay.iCal.iCalendar)o;
            }
        }

        /// <summary>Makes this object the child's parent and appends the child.</summary>
        public virtual void AddChild(iCalObject child)
        {
            child.Parent = this;
            children.Add(child);
        }

        /// <summary>
        /// Removes the child itself, or else the first child with the same UID and RECURRENCE-ID.
        /// Null is ignored.
        /// </summary>
        public virtual void RemoveChild(iCalObject child)
        {
            if (child == null)
            {
                return;
            }
            int index = children.FindIndex(c => ReferenceEquals(c, child));
            if (index < 0 && child is UniqueComponent)
            {
                index = children.FindIndex(c => c is UniqueComponent && ((UniqueComponent)c).SameIdentity((UniqueComponent)child));
            }
            if (index >= 0)
            {
                children.RemoveAt(index);
            }
        }

        /// <summary>Sets a raw property, replacing the value of one with that name.</summary>
        public void AddProperty(string name, string value)
        {
            properties.Set(new Property(name, "", value));
        }

        /// <summary>A deep copy added to <paramref name="parent"/>.</summary>
        public T Copy<T>(iCalObject parent) where T : iCalObject
        {
            return (T)Copy(parent);
        }

        /// <summary>A deep copy (same UID) added to <paramref name="parent"/>.</summary>
        public iCalObject Copy(iCalObject parent)
        {
            iCalObject copy = CloneDetached(parent);
            if (parent != null)
            {
                parent.AddChild(copy);
            }
            return copy;
        }

        /// <summary>A deep copy, not in any parent's children; zones are resolved against <paramref name="home"/>.</summary>
        internal iCalObject CloneDetached(iCalObject home)
        {
            ParseContext ctx = new ParseContext();
            List<iCalObject> parsed = IcsParser.Parse(IcsParser.Write(this), ctx);
            iCalObject copy = parsed[0];
            ctx.Resolve(home == null ? null : home.iCalendar, iCalendar);
            return copy;
        }

        #region Reading and writing

        /// <summary>Takes a typed property; false leaves it raw in <see cref="Properties"/>.</summary>
        internal virtual bool ReadProperty(RawLine line, ParseContext ctx)
        {
            return false;
        }

        /// <summary>Called when END is read.</summary>
        internal virtual void EndParse(string componentText)
        {
        }

        /// <summary>Places a sub-component read from text.</summary>
        internal virtual void AttachParsed(iCalObject child)
        {
            AddChild(child);
        }

        /// <summary>Writes the typed properties.</summary>
        internal virtual void WriteTyped(LineWriter w)
        {
        }

        /// <summary>Writes lines that follow the raw properties.</summary>
        internal virtual void WriteAfterRaw(LineWriter w)
        {
        }

        /// <summary>The sub-components to write.</summary>
        internal virtual IEnumerable<iCalObject> WrittenChildren
        {
            get { return children; }
        }

        /// <summary>Writes BEGIN, properties, sub-components, END.</summary>
        internal void WriteTo(LineWriter w)
        {
            w.Write("BEGIN", "", Name);
            WriteTyped(w);
            foreach (Property p in properties.Items)
            {
                w.Write(p.Name, p.ParamText, p.Value);
            }
            WriteAfterRaw(w);
            foreach (iCalObject child in WrittenChildren)
            {
                if (child != null)
                {
                    child.WriteTo(w);
                }
            }
            w.Write("END", "", Name);
        }

        #endregion
    }

    /// <summary>A component; also any component the library does not model (kept as read).</summary>
    public class ComponentBase : iCalObject
    {
    }

    /// <summary>The raw properties of a component, in order; names compare case-insensitively.</summary>
    public sealed class PropertyList
    {
        internal readonly List<Property> Items = new List<Property>();

        /// <summary>True when a property with the name exists.</summary>
        public bool ContainsKey(string name)
        {
            return this[name] != null;
        }

        /// <summary>The first property with the name, or null.</summary>
        public Property this[string name]
        {
            get { return Items.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        /// <summary>Removes every property with the name.</summary>
        public bool Remove(string name)
        {
            return Items.RemoveAll(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) > 0;
        }

        /// <summary>Replaces the first property with the same name, or appends.</summary>
        internal void Set(Property property)
        {
            int index = Items.FindIndex(p => string.Equals(p.Name, property.Name, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
            {
                Items[index] = property;
            }
            else
            {
                Items.Add(property);
            }
        }
    }

    /// <summary>A property kept raw: its value is stored and written exactly as given.</summary>
    public class Property
    {
        /// <summary>Sets the property on <paramref name="parent"/>, replacing one with that name.</summary>
        public Property(iCalObject parent, string name, string value)
            : this(name, "", value)
        {
            parent.Properties.Set(this);
        }

        internal Property(string name, string paramText, string value)
        {
            Name = name;
            ParamText = paramText ?? "";
            Value = value;
        }

        /// <summary>The name as given.</summary>
        public string Name { get; private set; }

        /// <summary>The raw value.</summary>
        public string Value { get; set; }

        /// <summary>The parameters as written (";A=B").</summary>
        internal string ParamText;
    }
}
