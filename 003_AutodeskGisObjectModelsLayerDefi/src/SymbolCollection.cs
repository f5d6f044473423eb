/*
 * Holds a list of symbol instances and converts it to and from XML. The XML constructor walks the
 * node's children and turns each one named SymbolInstance into a SymbolInstance added to the list.
 * AddToDom writes each instance back as a SymbolInstance child element, and Clone round-trips
 * through a fresh XmlDocument to build the copy. The SymbolInstances setter moves the
 * CollectionChanged subscription from the old list to the new one.
 */
using System;
using System.Xml;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using System.Collections.Specialized;

namespace Autodesk.Gis.ObjectModels.LayerDefinition
{
    public class SymbolCollection : LayerDefinitionObject
    {
        #region data members

        SymbolInstanceCollection _SymbolInstances;

        #endregion

        #region constructors

        public SymbolCollection()
        {
        }

        public SymbolCollection(XmlNode node)
            : base(node)
        {
            //Parse the xml and construct the collection
            for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
            {
                // Children with any other name are skipped silently. CreateSymbolInstance adds to
                // _SymbolInstances, so the list must already exist when this loop runs.
                switch (child.Name)
                {
                    case "SymbolInstance":
                        CreateSymbolInstance(child);
                        break;
                }
            }
        }

        #endregion

        #region overriden methods

        protected override void InitializeComplexMembers()
        {
            //Instantiate all complex members.
            base.InitializeComplexMembers();

            // Assigning through the property rather than the field hooks the CollectionChanged
            // handler on the new list.
            SymbolInstances = new SymbolInstanceCollection();
        }

        /// <summary>
        /// Serializes the collection to xml
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="node"></param>
        public override void AddToDom(XmlDocument doc, XmlElement node)
        {
            AddSymbolInstancesToDom(doc, node, "SymbolInstance");
        }

        /// <summary>
        /// Returns a deep copy of this collection
        /// </summary>
        /// <returns></returns>
        public override LayerDefinitionObject Clone()
        {
            XmlDocument doc = new XmlDocument();
            // The element is created with an empty namespace, the same way AddSymbolInstancesToDom
            // creates its children.
            XmlElement elem = doc.CreateElement("SymbolCollection", "");
            doc.AppendChild(elem);
            // The clone is rebuilt only from what AddToDom writes, so any member not serialized
            // there is not carried over.
            this.AddToDom(doc, elem);

            SymbolCollection clone = new SymbolCollection(elem);
            return clone;
        }

        #endregion

        #region properties

        public SymbolInstanceCollection SymbolInstances
        {
            get { return _SymbolInstances; }
            set
            {
                if (_SymbolInstances != null)
                {
                    // Unhooking the old list first stops edits to a replaced list from raising
                    // change notifications on this object.
                    _SymbolInstances.CollectionChanged -= new NotifyCollectionChangedEventHandler(OnCollectionChanged);
                }
                _SymbolInstances = value;
                OnPropertyChanged("SymbolInstance");

                if (_SymbolInstances != null)
                {
                    _SymbolInstances.CollectionChanged += new NotifyCollectionChangedEventHandler(OnCollectionChanged);
                }
            }
        }

        #endregion

        #region private methods

        private void AddSymbolInstancesToDom(XmlDocument doc, XmlElement parent, String name)
        {
            XmlElement child;
            // Instances are written in list order; an empty list adds no children.
            foreach (SymbolInstance item in _SymbolInstances)
            {
                child = doc.CreateElement(name, "");
                parent.AppendChild(child);
                item.AddToDom(doc, child);
            }
        }

        private void CreateSymbolInstance(XmlNode node)
        {
            _SymbolInstances.Add(new SymbolInstance(node));
        }

        #endregion
    }
}
