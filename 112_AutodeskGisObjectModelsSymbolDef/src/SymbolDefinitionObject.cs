using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Xml;

namespace Autodesk.Gis.ObjectModels.SymbolDefinition
{
    /// <summary>
    /// The base of every element of a symbol definition. An object is read from its xml element
    /// and written back into one: each child element fills the property of the same name (text,
    /// enumeration or nested object); the items of a collection property stand as child elements
    /// named after the item's element name. Properties are written base class first, in the
    /// order they are declared, and null values are left out.
    /// </summary>
    public abstract class SymbolDefinitionObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name of the element that holds this object in a parent's collection.
        /// </summary>
        protected internal virtual string ElementName
        {
            get { return GetType().Name; }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Fills the properties from the children of node; unknown children are skipped.
        /// </summary>
        protected void ReadXml(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                foreach (PropertyInfo property in XmlModel.XmlProperties(GetType()))
                {
                    if (XmlModel.IsCollection(property.PropertyType))
                    {
                        Type itemType = XmlModel.FindType(XmlModel.ItemType(property.PropertyType), child.Name, ElementNameOf);
                        if (itemType != null)
                        {
                            ((IList)property.GetValue(this, null)).Add(XmlModel.Create(itemType, child));
                            break;
                        }
                    }
                    else if (property.Name == child.Name)
                    {
                        property.SetValue(this, XmlModel.ReadValue(property.PropertyType, child), null);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the properties of this object into node.
        /// </summary>
        public virtual void AddToDom(XmlDocument doc, XmlElement node)
        {
            foreach (PropertyInfo property in XmlModel.XmlProperties(GetType()))
            {
                object value = property.GetValue(this, null);
                if (value == null)
                {
                    continue;
                }
                if (XmlModel.IsCollection(property.PropertyType))
                {
                    foreach (SymbolDefinitionObject item in (IList)value)
                    {
                        XmlElement child = doc.CreateElement(item.ElementName, "");
                        node.AppendChild(child);
                        item.AddToDom(doc, child);
                    }
                }
                else
                {
                    XmlElement child = doc.CreateElement(property.Name, "");
                    node.AppendChild(child);
                    SymbolDefinitionObject nested = value as SymbolDefinitionObject;
                    if (nested != null)
                    {
                        nested.AddToDom(doc, child);
                    }
                    else
                    {
                        child.InnerText = XmlModel.ToText(value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes this object as an xml document whose root element is its element name.
        /// </summary>
        public string ToXml()
        {
            return XmlModel.Save(ToElement(), true);
        }

        /// <summary>
        /// A deep copy, made by writing this object and reading it back.
        /// </summary>
        public virtual SymbolDefinitionObject Clone()
        {
            return (SymbolDefinitionObject)XmlModel.Create(GetType(), ToElement());
        }

        private XmlElement ToElement()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(ElementName, "");
            doc.AppendChild(root);
            AddToDom(doc, root);
            return root;
        }

        private static string ElementNameOf(object value)
        {
            return ((SymbolDefinitionObject)value).ElementName;
        }
    }
}
