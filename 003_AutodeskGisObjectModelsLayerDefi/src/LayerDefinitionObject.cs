using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.Gis.ObjectModels.LayerDefinition
{
    /// <summary>
    /// The base of every element of a layer definition: it is read from its xml element, writes
    /// itself back into one, and reports every change of itself or of its members.
    /// </summary>
    public abstract class LayerDefinitionObject : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        protected LayerDefinitionObject()
        {
            InitializeComplexMembers();
        }

        protected LayerDefinitionObject(XmlNode node)
        {
            InitializeComplexMembers();
        }

        /// <summary>
        /// Raised when a property of this object changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when this object or anything below it changes.
        /// </summary>
        public event EventHandler ModelChanged;

        /// <summary>
        /// Creates the members that hold other objects; called before the xml is read.
        /// </summary>
        protected virtual void InitializeComplexMembers()
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
            OnModelChanged();
        }

        protected void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    LayerDefinitionObject child = item as LayerDefinitionObject;
                    if (child != null)
                    {
                        child.ModelChanged += OnChildModelChanged;
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (object item in e.OldItems)
                {
                    LayerDefinitionObject child = item as LayerDefinitionObject;
                    if (child != null)
                    {
                        child.ModelChanged -= OnChildModelChanged;
                    }
                }
            }
            OnModelChanged();
        }

        /// <summary>
        /// The value of a property; the default of its type until it is set.
        /// </summary>
        protected T Get<T>([CallerMemberName] string propertyName = null)
        {
            object value;
            return values.TryGetValue(propertyName, out value) ? (T)value : default(T);
        }

        /// <summary>
        /// Sets a property and reports the change. A member object or collection is followed, so
        /// that its changes are reported as changes of this object; the replaced one no longer is.
        /// </summary>
        protected void Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            object old = Get<object>(propertyName);
            if (old is LayerDefinitionObject)
            {
                ((LayerDefinitionObject)old).ModelChanged -= OnChildModelChanged;
            }
            if (old is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)old).CollectionChanged -= OnCollectionChanged;
            }
            values[propertyName] = value;
            if ((object)value is LayerDefinitionObject)
            {
                ((LayerDefinitionObject)(object)value).ModelChanged += OnChildModelChanged;
            }
            if ((object)value is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)(object)value).CollectionChanged += OnCollectionChanged;
            }
            OnPropertyChanged(propertyName);
        }

        private void OnChildModelChanged(object sender, EventArgs e)
        {
            OnModelChanged();
        }

        private void OnModelChanged()
        {
            EventHandler handler = ModelChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #region xml

        /// <summary>
        /// The name of the element that holds this object where a property or collection may
        /// hold one of several kinds of object.
        /// </summary>
        protected internal virtual string ElementName
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// Fills the properties from the children of node: a child fills the property of its name
        /// (text, enumeration, number, flag or nested object), or the property whose kind of
        /// object it names, or it is added to the collection property whose items it names.
        /// Unknown children are skipped.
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
                    else if (property.PropertyType.IsAbstract)
                    {
                        Type valueType = XmlModel.FindType(property.PropertyType, child.Name, ElementNameOf);
                        if (valueType != null)
                        {
                            property.SetValue(this, XmlModel.Create(valueType, child), null);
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
        /// Writes the properties into node, base class first and in declared order; null values
        /// are left out.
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
                    foreach (object item in (IList)value)
                    {
                        AddValue(doc, node, ElementNameOf(item), item);
                    }
                }
                else
                {
                    AddValue(doc, node, property.PropertyType.IsAbstract ? ElementNameOf(value) : property.Name, value);
                }
            }
        }

        /// <summary>
        /// A deep copy, made by writing this object and reading it back.
        /// </summary>
        public virtual LayerDefinitionObject Clone()
        {
            return (LayerDefinitionObject)XmlModel.Create(GetType(), ToElement());
        }

        /// <summary>
        /// This object written into a new document, as its root element.
        /// </summary>
        protected XmlElement ToElement()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(ElementName, "");
            doc.AppendChild(root);
            AddToDom(doc, root);
            return root;
        }

        private static void AddValue(XmlDocument doc, XmlElement parent, string name, object value)
        {
            XmlElement child = doc.CreateElement(name, "");
            parent.AppendChild(child);
            LayerDefinitionObject ldo = value as LayerDefinitionObject;
            SymbolDefinitionObject sdo = value as SymbolDefinitionObject;
            if (ldo != null)
            {
                ldo.AddToDom(doc, child);
            }
            else if (sdo != null)
            {
                sdo.AddToDom(doc, child);
            }
            else
            {
                child.InnerText = XmlModel.ToText(value);
            }
        }

        private static string ElementNameOf(object value)
        {
            LayerDefinitionObject ldo = value as LayerDefinitionObject;
            return ldo != null ? ldo.ElementName : value.GetType().Name;
        }

        #endregion
    }
}
