// Stands in for the extended property grid library (namespace PropertyGridEx): a PropertyGrid that
// shows a list of named items instead of an object's properties; an item with OnClick handlers
// gets a "…" button that calls them and keeps the value they return.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace PropertyGridEx
{
    public class CustomPropertyGrid : PropertyGrid
    {
        bool binding;

        public bool ShowCustomProperties { get; set; }
        public CustomPropertyCollection Item { get; } = new CustomPropertyCollection();

        // With ShowCustomProperties on, shows the items as they are now.
        public override void Refresh()
        {
            if (ShowCustomProperties && !binding)
            {
                binding = true;
                try { SelectedObject = new ItemView(Item); }
                finally { binding = false; }
            }
            base.Refresh();
        }

        // The object the grid is bound to: one property per visible item.
        sealed class ItemView : CustomTypeDescriptor
        {
            readonly PropertyDescriptorCollection properties;

            public ItemView(List<CustomProperty> items)
            {
                properties = new PropertyDescriptorCollection(null);
                foreach (CustomProperty item in items)
                    if (item.Visible) properties.Add(new CustomProperty.CustomPropertyDescriptor(item));
            }

            public override PropertyDescriptorCollection GetProperties() => properties;
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => properties;
            public override object GetPropertyOwner(PropertyDescriptor pd) => this;
        }
    }

    public class CustomPropertyCollection : List<CustomProperty>
    {
        public void Add(string name, object value, bool isReadOnly, string category, string description, bool visible)
        {
            Add(new CustomProperty(name, value, isReadOnly, category, description, visible));
        }
    }

    public class CustomProperty
    {
        public CustomProperty(string name, object value, bool isReadOnly, string category, string description, bool visible)
        {
            Name = name;
            Value = value;
            IsReadOnly = isReadOnly;
            Category = category;
            Description = description;
            Visible = visible;
        }

        public string Name { get; }
        public object Value { get; set; }
        internal bool IsReadOnly { get; }
        internal string Category { get; }
        internal string Description { get; }
        internal bool Visible { get; }

        // Called by the "…" button; the handler's return value becomes the item's value.
        public event UICustomEventEditor.OnClick OnClick;

        // The grid row of an item: shown under the item's name and category. Mono's PropertyGrid
        // takes an item whose name equals a category's for that category's group, so the group
        // caption gets a trailing space and never equals an item name.
        public class CustomPropertyDescriptor : PropertyDescriptor
        {
            internal CustomPropertyDescriptor(CustomProperty item)
                : base(item.Name, new Attribute[] { new CategoryAttribute(item.Category + " "), new DescriptionAttribute(item.Description) })
            {
                CustomProperty = item;
            }

            public CustomProperty CustomProperty { get; }
            internal UICustomEventEditor.OnClick Click => CustomProperty.OnClick;

            public override Type ComponentType => typeof(CustomProperty);
            public override Type PropertyType => CustomProperty.Value?.GetType() ?? typeof(string);
            public override bool IsReadOnly => CustomProperty.IsReadOnly;
            public override object GetValue(object component) => CustomProperty.Value;
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;

            public override void SetValue(object component, object value)
            {
                CustomProperty.Value = value;
                OnValueChanged(component, EventArgs.Empty);
            }

            public override object GetEditor(Type editorBaseType)
            {
                return Click != null && editorBaseType == typeof(UITypeEditor) ? new UICustomEventEditor() : base.GetEditor(editorBaseType);
            }
        }
    }

    // The "…" editor of items with OnClick handlers.
    public class UICustomEventEditor : UITypeEditor
    {
        public delegate object OnClick(object sender, EventArgs e);

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        // Calls the item's handlers with its descriptor as sender and returns what they return. The
        // handlers may already have stored it in the item; the old value is put back, so the grid
        // stores the result itself and raises PropertyValueChanged.
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var descriptor = context?.PropertyDescriptor as CustomProperty.CustomPropertyDescriptor;
            OnClick click = descriptor?.Click;
            if (click == null) return value;
            object old = descriptor.CustomProperty.Value;
            object result = click(descriptor, EventArgs.Empty);
            descriptor.CustomProperty.Value = old;
            return result;
        }
    }
}
