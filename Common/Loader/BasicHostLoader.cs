using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Loader
{
    /// <summary>
    /// Loads and saves one HMI screen as xml: the root control first, then the controls on it in
    /// their z-order, each as &lt;Object type= name=&gt; with one &lt;Property name=&gt; per
    /// property that differs from its default, written as an invariant string, as the name of the
    /// component it refers to (ref=, e.g. Parent), or as base64 for images.
    /// </summary>
    public class BasicHostLoader : BasicDesignerLoader
    {
        /// <summary>The components loaded: the root at [0], then the controls on it.</summary>
        public List<object> mComponents = new List<object>();
        private Type rootType;
        private string fileName;

        public BasicHostLoader(Type rootType)
        {
            this.rootType = rootType;
        }

        public BasicHostLoader(string fileName)
        {
            this.fileName = fileName;
        }

        protected override void PerformLoad(IDesignerSerializationManager serializationManager)
        {
            IDesignerLoaderHost host = LoaderHost;
            if (fileName == null)
            {
                mComponents.Add(host.CreateComponent(rootType));
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(fileName);
            foreach (XmlElement element in doc.DocumentElement.SelectNodes("Object"))
                mComponents.Add(ReadComponent(host, element, true));
        }

        // The designer saves through Save(path); there is nothing to flush.
        protected override void PerformFlush(IDesignerSerializationManager serializationManager)
        {
        }

        public void Save(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement screen = doc.CreateElement("Screen");
            doc.AppendChild(screen);
            Control root = (Control)LoaderHost.RootComponent;
            screen.AppendChild(WriteComponent(doc, root));
            foreach (Control control in root.Controls)
            {
                if (control.Site != null)
                    screen.AppendChild(WriteComponent(doc, control));
            }
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineHandling = NewLineHandling.Entitize;
            using (XmlWriter writer = XmlWriter.Create(path, settings))
                doc.Save(writer);
        }

        internal static XmlElement NewObject(XmlDocument doc, IComponent component)
        {
            XmlElement element = doc.CreateElement("Object");
            element.SetAttribute("type", component.GetType().FullName);
            element.SetAttribute("name", component.Site.Name);
            return element;
        }

        internal static XmlElement WriteComponent(XmlDocument doc, IComponent component)
        {
            XmlElement element = NewObject(doc, component);
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(component))
            {
                // The parent is kept as a reference; the name is the element's own attribute.
                if (property.Name != "Parent" && (property.IsReadOnly || property.Name == "Name"
                    || property.SerializationVisibility == DesignerSerializationVisibility.Hidden || !property.ShouldSerializeValue(component))
                    || property.GetValue(component) == null)
                    continue;
                WriteProperty(element, component, property);
            }
            return element;
        }

        /// <summary>Adds the property to the element, unless its value has no text form.</summary>
        internal static void WriteProperty(XmlElement element, IComponent component, PropertyDescriptor property)
        {
            object value = property.GetValue(component);
            IComponent reference = value as IComponent;
            TypeConverter converter = property.Converter;
            XmlElement item = element.OwnerDocument.CreateElement("Property");
            item.SetAttribute("name", property.Name);
            if (value == null)
                item.SetAttribute("null", "true");
            else if (reference != null)
            {
                if (reference.Site == null || reference.Site.Container != component.Site.Container)
                    return;
                item.SetAttribute("ref", reference.Site.Name);
            }
            else if (converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
                item.InnerText = converter.ConvertToInvariantString(value);
            else if (value is Image)
            {
                item.SetAttribute("base64", "true");
                item.InnerText = Convert.ToBase64String((byte[])converter.ConvertTo(value, typeof(byte[])));
            }
            else
                return;
            element.AppendChild(item);
        }

        /// <summary>
        /// Creates the component an &lt;Object&gt; element describes, finding its type by full name
        /// in the loaded assemblies; keepName false lets the host give it a new name.
        /// </summary>
        internal static IComponent ReadComponent(IDesignerHost host, XmlElement element, bool keepName)
        {
            string typeName = element.GetAttribute("type");
            Type type = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null)
                    break;
            }
            if (type == null)
                throw new TypeLoadException(typeName);
            IComponent component = keepName ? host.CreateComponent(type, element.GetAttribute("name")) : host.CreateComponent(type);
            ReadProperties(component, element);
            return component;
        }

        internal static void ReadProperties(IComponent component, XmlElement element)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
            foreach (XmlElement item in element.SelectNodes("Property"))
            {
                PropertyDescriptor property = properties[item.GetAttribute("name")];
                if (property == null)
                    continue;
                object value = null;
                if (item.HasAttribute("ref"))
                    value = component.Site.Container.Components[item.GetAttribute("ref")];
                else if (item.HasAttribute("base64"))
                    value = property.Converter.ConvertFrom(Convert.FromBase64String(item.InnerText));
                else if (!item.HasAttribute("null"))
                    value = property.Converter.ConvertFromInvariantString(item.InnerText);
                property.SetValue(component, value);
            }
        }
    }
}
