/*
 * Holds the UI items of an application definition and makes each added or inserted item point back
 * to this collection through its ParentCollection, so every item knows its owner. It also converts
 * the whole list to and from an array of XML UiItemType objects. GetXMLItems serializes each item
 * with GetAsXmlObject. SetFromXML clears the list and rebuilds it through FromXmlObject and Add,
 * so parent links are set on load as well.
 */
using System;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionUiItemCollection : ApplicationDefinitionObjectCollection
    {
        #region Fields

        private ApplicationDefinitionUiItem parentItem;

        #endregion

        #region Constructor

        public ApplicationDefinitionUiItemCollection()
        {
        }

        #endregion

        #region Properties

        public ApplicationDefinitionUiItem ParentItem
        {
            get { return parentItem; }
            set 
            {
                if (parentItem != value)
                {
                    parentItem = value;
                }
            }
        }

        #endregion

        #region UI Item Collection methods

        /// <summary>
        /// Returns null rather than throwing when the index is out of range (for example -1, or 3
        /// on a list of 3), and also when the entry at that index is not a UI item.
        /// </summary>
        public ApplicationDefinitionUiItem GetItem(int index)
        {
            ApplicationDefinitionUiItem item = null;
            if (index >= 0 && index < this.Count)
            {
                item = this[index] as ApplicationDefinitionUiItem;
            }
            return item;
        }

        /// <summary>
        /// Only UI items are accepted; any other value, including null, is not stored and the call
        /// returns -1 instead of a position.
        /// </summary>
        public override int Add(object value)
        {
            int retVal = -1;
            if (value is ApplicationDefinitionUiItem)
            {
                ApplicationDefinitionUiItem item = value as ApplicationDefinitionUiItem;
                item.ParentCollection = this;
                retVal = base.Add(item);
            }
            return retVal;
        }

        /// <summary>
        /// Non-UI values are ignored silently, with no exception and no change to the list.
        /// </summary>
        public override void Insert(int index, object value)
        {
            if (value is ApplicationDefinitionUiItem)
            {
                (value as ApplicationDefinitionUiItem).ParentCollection = this;
                base.Insert(index, value);
            }
        }

        /// <summary>
        /// Unlike Add and Insert, this passes every value on to the base, setting the parent link
        /// only when the value is a UI item.
        /// </summary>
        protected override void InsertObject(int index, object value)
        {
            ApplicationDefinitionUiItem item = value as ApplicationDefinitionUiItem;
            if (item != null)
            {
                item.ParentCollection = this;
            }
            
            base.InsertObject(index, value);
        }

        #endregion

        #region Helper Methods

        public Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemType[] GetXMLItems()
        {
            // An empty collection yields null, not a zero-length array.
            Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemType[] retVal = null;
            if (Count > 0)
            {
                retVal = new Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemType[this.Count];
                int i = 0;
                foreach (ApplicationDefinitionUiItem item in this)
                {
                    retVal[i] = (Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemType)item.GetAsXmlObject();
                    i++;
                }
            }
            return retVal;
        }

        public void SetFromXML(Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemType[] xmlItems)
        {
            // Clearing first makes this a full replacement; a null array leaves the collection
            // empty.
            this.Clear();
            if (xmlItems != null)
            {
                foreach (Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiItemType item in xmlItems)
                {
                    // If FromXmlObject returns null, Add sees a non-UI value and skips it, so that
                    // XML entry is dropped.
                    ApplicationDefinitionUiItem objItem = ApplicationDefinitionUiItem.FromXmlObject(item);
                    Add(objItem);
                }
            }
        }

        #endregion
    }
}
