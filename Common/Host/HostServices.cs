/*
 * Supplies three design-time services for a screen: names for new components, clipboard copy and
 * paste, and the undo engine's snapshots. Both serialization services store components in the same
 * XML form: a "Screen" root element with one child per component, written and read back by
 * BasicHostLoader. Clipboard data leaves Serialize as an XML string and Deserialize parses it
 * back. Undo snapshots stay in memory in a Store, and only DeserializeTo reads them back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Xml;
using Loader;

namespace Host
{
    /// <summary>Names a new component after its type: button1, button2, ...</summary>
    internal class NameCreationService : INameCreationService
    {
        public string CreateName(IContainer container, Type dataType)
        {
            // Example: type Button gives "button"; when button1 and button2 are taken, the loop
            // stops at i = 3 and returns "button3".
            string name = char.ToLower(dataType.Name[0]) + dataType.Name.Substring(1);
            int i = 1;
            // With a null container, no name is checked for clashes, and the result always ends in
            // 1.
            while (container != null && container.Components[name + i] != null)
                i++;
            return name + i;
        }

        public bool IsValidName(string name)
        {
            // Any non-empty name is accepted; duplicates and characters are not checked here.
            return !string.IsNullOrEmpty(name);
        }

        public void ValidateName(string name)
        {
            if (!IsValidName(name))
                throw new ArgumentException("Invalid name: " + name);
        }
    }

    /// <summary>
    /// Copy and paste: copied controls are written as the screen file writes them, and pasted
    /// as new components with new names.
    /// </summary>
    internal class ClipboardSerializationService : IDesignerSerializationService
    {
        private IServiceProvider provider;

        public ClipboardSerializationService(IServiceProvider provider)
        {
            this.provider = provider;
        }

        public object Serialize(ICollection objects)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("Screen"));
            foreach (object component in objects)
                doc.DocumentElement.AppendChild(BasicHostLoader.WriteComponent(doc, (IComponent)component));
            return doc.OuterXml;
        }

        public ICollection Deserialize(object serializationData)
        {
            XmlDocument doc = new XmlDocument();
            // The data must be the string that Serialize produced; other data fails in the cast or
            // the XML parse.
            doc.LoadXml((string)serializationData);
            IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
            ArrayList components = new ArrayList();
            // Only direct "Object" children of the root are read, each as a new component added
            // through the designer host.
            foreach (XmlElement element in doc.DocumentElement.SelectNodes("Object"))
                components.Add(BasicHostLoader.ReadComponent(host, element, false));
            return components;
        }
    }

    /// <summary>
    /// The undo engine's snapshots of components and of single properties, kept in the screen
    /// file's xml form. Restoring a snapshot sets the properties again, or creates the component
    /// again when it was removed.
    /// </summary>
    internal class ScreenSerializationService : ComponentSerializationService
    {
        private IServiceProvider provider;

        public ScreenSerializationService(IServiceProvider provider)
        {
            this.provider = provider;
        }

        private class Store : SerializationStore
        {
            /// <summary>
            /// Each store keeps one document whose "Screen" root collects every snapshot taken into
            /// it.
            /// </summary>
            public XmlDocument Doc = new XmlDocument();

            public Store()
            {
                Doc.AppendChild(Doc.CreateElement("Screen"));
            }

            public override ICollection Errors
            {
                // No errors are ever reported.
                get { return new object[0]; }
            }

            public override void Close()
            {
            }

            public override void Save(Stream stream)
            {
                Doc.Save(stream);
            }
        }

        public override SerializationStore CreateStore()
        {
            return new Store();
        }

        public override SerializationStore LoadStore(Stream stream)
        {
            // Stores cannot be read from a stream; every store in use comes from CreateStore.
            throw new NotSupportedException();
        }

        public override void Serialize(SerializationStore store, object value)
        {
            // The cast means the store must be one created by CreateStore; any other store throws
            // InvalidCastException.
            XmlDocument doc = ((Store)store).Doc;
            doc.DocumentElement.AppendChild(BasicHostLoader.WriteComponent(doc, (IComponent)value));
        }

        public override void SerializeAbsolute(SerializationStore store, object value)
        {
            Serialize(store, value);
        }

        public override void SerializeMember(SerializationStore store, object owningObject, MemberDescriptor member)
        {
            // A control being removed reports changes after it has left the container.
            if (((IComponent)owningObject).Site == null)
                return;
            XmlDocument doc = ((Store)store).Doc;
            // The member attribute marks a partial snapshot, so DeserializeTo never creates a
            // component from it.
            XmlElement element = BasicHostLoader.NewObject(doc, (IComponent)owningObject);
            element.SetAttribute("member", "true");
            // Members that are not properties, such as events, leave an element without a value.
            if (member is PropertyDescriptor)
                BasicHostLoader.WriteProperty(element, (IComponent)owningObject, (PropertyDescriptor)member);
            doc.DocumentElement.AppendChild(element);
        }

        public override void SerializeMemberAbsolute(SerializationStore store, object owningObject, MemberDescriptor member)
        {
            SerializeMember(store, owningObject, member);
        }

        /// <summary>
        /// Only DeserializeTo restores snapshots; both Deserialize overloads throw.
        /// </summary>
        public override ICollection Deserialize(SerializationStore store)
        {
            throw new NotSupportedException();
        }

        public override ICollection Deserialize(SerializationStore store, IContainer container)
        {
            throw new NotSupportedException();
        }

        public override void DeserializeTo(SerializationStore store, IContainer container, bool validateRecycledTypes, bool applyDefaults)
        {
            IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
            foreach (XmlElement element in ((Store)store).Doc.DocumentElement.SelectNodes("Object"))
            {
                // Snapshots are matched by their name attribute: an existing component gets its
                // properties set again, a missing one is created again from a full snapshot, and a
                // missing one with only member snapshots is skipped.
                IComponent component = container.Components[element.GetAttribute("name")];
                if (component != null)
                    BasicHostLoader.ReadProperties(component, element);
                else if (!element.HasAttribute("member"))
                    BasicHostLoader.ReadComponent(host, element, true);
            }
        }
    }
}
