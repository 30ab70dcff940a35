using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace DorteRel
{
    /// <summary>
    /// Property-grid view of a screen element: only the properties that Components.xml lists for the
    /// element's type (Property nodes with Name, and optional DisplayName, Category, Description).
    /// Values are read and written through the element's own property descriptors, so a sited
    /// element's designer, undo and change tracking see every edit.
    /// </summary>
    public class CustomProperty : ICustomTypeDescriptor
    {
        private object component;
        private PropertyDescriptorCollection properties;

        /// <summary>
        /// Properties keep the order of the nodes. A Name the element lacks is skipped, and a Name
        /// listed twice appears twice.
        /// </summary>
        public CustomProperty(object component, XmlNodeList propertyNodes)
        {
            this.component = component;
            PropertyDescriptorCollection all = TypeDescriptor.GetProperties(component);
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            foreach (XmlNode node in propertyNodes)
            {
                PropertyDescriptor pd = all[Attr(node, "Name")];
                if (pd != null)
                    list.Add(new ListedProperty(pd, component, Attr(node, "DisplayName"), Attr(node, "Category"), Attr(node, "Description")));
            }
            // The collection is read-only, so the grid cannot add or remove entries.
            properties = new PropertyDescriptorCollection(list.ToArray(), true);
        }

        private static string Attr(XmlNode node, string name)
        {
            XmlAttribute a = node.Attributes[name];
            // A missing attribute gives null, which makes ListedProperty fall back to the
            // element's own name, category or description.
            return a == null ? null : a.Value;
        }

        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(component); }
        public string GetClassName() { return TypeDescriptor.GetClassName(component); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(component); }
        /// <summary>
        /// No events are offered, so the grid shows properties only.
        /// </summary>
        public TypeConverter GetConverter() { return new TypeConverter(); }
        public EventDescriptor GetDefaultEvent() { return null; }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return null; }
        public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
        public PropertyDescriptorCollection GetProperties() { return properties; }
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return properties; }
        /// <summary>
        /// The grid passes this wrapper back as the owner. ListedProperty ignores that argument and
        /// always uses its bound element.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        /// <summary>One listed property under its configured name and category, bound to the element.</summary>
        private class ListedProperty : PropertyDescriptor
        {
            private PropertyDescriptor inner;
            private object component;
            private string displayName, category, description;

            public ListedProperty(PropertyDescriptor inner, object component, string displayName, string category, string description)
                : base(inner, null)
            {
                this.inner = inner;
                this.component = component;
                this.displayName = displayName;
                this.category = category;
                this.description = description;
            }

            public override string DisplayName { get { return displayName ?? inner.DisplayName; } }
            public override string Category { get { return category ?? inner.Category; } }
            public override string Description { get { return description ?? inner.Description; } }
            public override Type ComponentType { get { return inner.ComponentType; } }
            public override Type PropertyType { get { return inner.PropertyType; } }
            public override bool IsReadOnly { get { return inner.IsReadOnly; } }
            public override TypeConverter Converter { get { return inner.Converter; } }
            public override object GetEditor(Type editorBaseType) { return inner.GetEditor(editorBaseType); }
            /// <summary>
            /// The c argument is ignored in every member below; reads and writes always go to the
            /// bound element.
            /// </summary>
            public override bool CanResetValue(object c) { return inner.CanResetValue(component); }
            public override void ResetValue(object c) { inner.ResetValue(component); }
            public override object GetValue(object c) { return inner.GetValue(component); }
            public override void SetValue(object c, object value) { inner.SetValue(component, value); }
            public override bool ShouldSerializeValue(object c) { return inner.ShouldSerializeValue(component); }
        }
    }
}
