using System;
using System.Windows.Forms;

using MgsUI=Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Base class of all Custom UI items that appear on Flyout menus, etc.
    /// </summary>
    public abstract class WebLayoutUIItem : WebLayoutModelObject
    {
        /// <summary>
        /// Drag format for Custom UI items that are dragged from the site explorer
        /// </summary>
        public static string DRAGDROP_FORMAT = "Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutUIItem"; //NOXLATE

        // the parent collection of this item
        private WebLayoutUIItemCollection parentCollection = null;

        /// <summary>
        /// Converts this object to a serializable XML object
        /// </summary>
        /// <returns>XML version of object.</returns>
        public abstract object GetXMLObject();

        /// <summary>
        /// Sets this object using properties from the XML object
        /// </summary>
        /// <param name="xmlObject"></param>
        protected abstract void GetXMLParams(object xmlObject);

        /// <summary>
        /// Clones this UI item
        /// </summary>
        /// <returns></returns>
        public abstract WebLayoutUIItem Clone();

        /// <summary>
        /// Base of separator, flyout and command items; each converts to and from its own XML type.
        /// </summary>
        public WebLayoutUIItem() : base()
        {
        }

        /// <summary>
        /// Gets or sets the parent collection for this item
        /// </summary>
        public WebLayoutUIItemCollection ParentCollection
        {
            get { return parentCollection; }
            set 
            { 
                // Setting the parent raises no property change event, so listeners are not told
                // when an item moves to another collection.
                if (parentCollection != value) 
                {  
                    parentCollection = value; 
                } 
            }
        }

        /// <summary>
        /// Returns the index position of this item wihin its parent collection
        /// </summary>
        public int Index 
        {
            get 
            {
                // An item with no parent collection reports -1, as does one whose parent does not
                // hold it.
                int index = -1;

                if (parentCollection != null)
                {
                    index = parentCollection.IndexOf(this);
                }

                return index;
            }
        }

        /// <summary>
        /// Converts an XML object to this UI item
        /// </summary>
        /// <param name="xmlObject"></param>
        public virtual void SetXMLObject(object xmlObject)
        {
        }

        /// <summary>
        /// Creates a new itemfrom an XML object passed in
        /// </summary>
        /// <param name="xmlObject"></param>
        /// <returns></returns>
        public static WebLayoutUIItem FromXMLObject(object xmlObject)
        {
            WebLayoutUIItem uiItem = null;

            // Unknown XML types give a null item, which SetFromXML then adds to the collection as
            // null.
            if (xmlObject is SeparatorItemType)
            {
                uiItem = new WebLayoutSeparatorItem();
            }
            else if (xmlObject is FlyoutItemType)
            {
                uiItem = new WebLayoutFlyoutItem();
            }
            else if (xmlObject is CommandItemType)
            {
                uiItem = new WebLayoutCommandItem();
            }

            if (uiItem != null)
                uiItem.SetXMLObject(xmlObject);

            return uiItem;
        }

        /// <summary>
        /// Returns an existing UI item from drag and drop
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static WebLayoutUIItem GetDraggedUIItem(DragEventArgs e)
        {
            WebLayoutUIItem item = null;
            // Returns null when the drag does not carry an item in this format.
            if (e.Data.GetDataPresent(DRAGDROP_FORMAT))
            {
                item = (WebLayoutUIItem)e.Data.GetData(DRAGDROP_FORMAT);
            }
            return item;
        }

        /// <summary>
        /// Determines if a UI item contains whatever is being dragged
        /// </summary>
        /// <param name="item"></param>
        /// <returns>true or false</returns>
        public virtual bool Contains(WebLayoutUIItem item)
        {
            // The base class compares by reference; containers override this to search their
            // children, so an item cannot be dropped into itself.
            return this == item;
        }
    }
}
