/*
 * A collection of web layout UI items that makes itself the ParentCollection of every item it
 * accepts. It also converts its contents to and from UIItemType arrays. Add and Insert silently
 * reject values that are not WebLayoutUIItem, with Add returning -1.
 */
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;
using System;
using System.Windows.Forms.Design;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutUIItemCollection : ModelObjectCollection
    {
        private WebLayoutUIItem parentItem;


        public WebLayoutUIItemCollection() : base()
        {

        }


        /// <summary>
        /// Only stored here; nothing in this collection reads it.
        /// </summary>
        public WebLayoutUIItem ParentItem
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


        public WebLayoutUIItem GetItem(int index)
        {
            WebLayoutUIItem item = null;
            // An out-of-range index returns null instead of throwing, and so does an element that
            // is not a WebLayoutUIItem.
            if (index >= 0 && index < this.Count)
            {
                item = this[index] as WebLayoutUIItem;
            }
            return item;
        }


        public override int Add(object value)
        {
            int index = -1;
            if (value is WebLayoutUIItem)
            {
                WebLayoutUIItem item = value as WebLayoutUIItem;
                // The parent link is set before the base add, so the item already points here when
                // it enters the list.
                item.ParentCollection = this;
                index = base.Add(item);
            }
            return index;
        }


        public override void Insert(int index, object value)
        {
            if (value is WebLayoutUIItem)
            {
                WebLayoutUIItem item = value as WebLayoutUIItem;
                item.ParentCollection = this;
                base.Insert(index, value);
            }
        }


        public UIItemType[] GetXMLItems()
        {
            // An empty collection yields null, not a zero-length array.
            UIItemType[] items = null;
            if (this.Count > 0)
            {
                items = new UIItemType[this.Count];
                int i = 0;
                foreach (WebLayoutUIItem item in this)
                {
                    items[i] = (UIItemType)item.GetXMLObject();
                    i++;
                }
            }
            return items;
        }


        public void SetFromXML(UIItemType[] xmlItems)
        {
            // The collection is cleared before the null check, so passing null leaves it empty.
            this.Clear();
            if (xmlItems != null)
            {
                foreach (UIItemType xmlItem in xmlItems)
                {
                    WebLayoutUIItem item = WebLayoutUIItem.FromXMLObject(xmlItem);
                    // Items pass through Add so their parent link is set; a null result from
                    // FromXMLObject fails the type test and is dropped.
                    this.Add(item);
                }
            }
        }
    }
}
