/*
 * Models a flyout toolbar or menu entry that holds its own nested list of web layout items, and
 * maps it to and from the generated FlyoutItemType XML class. Its text and image fields change
 * through SetProperty under the PROP_ names, and those same names are what property commands use
 * to address them. The sub-item collection is created with the item, points back to it as its
 * parent, and is registered as a child. It is filled from XML by SetXMLObject and written back by
 * GetXMLParams, which is also how Clone makes its copy.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// A toolbar or menu item that opens a flyout of sub-items.
    /// </summary>
    public class WebLayoutFlyoutItem : WebLayoutUIItem
    {
        public static string PROP_LABEL = "Label";
        public static string PROP_TOOLTIP = "Tooltip";
        public static string PROP_DESCRIPTION = "Description";
        public static string PROP_IMAGEURL = "ImageURL";
        public static string PROP_DISABLEDIMAGEURL = "DisabledImageURL";

        private string label;
        private string tooltip;
        private string description;
        private string imageURL;
        private string disabledImageURL;
        private WebLayoutUIItemCollection subItems = new WebLayoutUIItemCollection();

        public WebLayoutFlyoutItem()
        {
            // The collection records this flyout as its parent before it is registered as a child,
            // so it is already linked to its owner once registration happens.
            subItems.ParentItem = this;
            RegisterChild(subItems);
        }

        public string Label
        {
            get { return label; }
            set { SetProperty(ref label, value, PROP_LABEL); }
        }

        public string Tooltip
        {
            get { return tooltip; }
            set { SetProperty(ref tooltip, value, PROP_TOOLTIP); }
        }

        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value, PROP_DESCRIPTION); }
        }

        public string ImageURL
        {
            get { return imageURL; }
            set { SetProperty(ref imageURL, value, PROP_IMAGEURL); }
        }

        public string DisabledImageURL
        {
            get { return disabledImageURL; }
            set { SetProperty(ref disabledImageURL, value, PROP_DISABLEDIMAGEURL); }
        }

        public WebLayoutUIItemCollection SubItems
        {
            get { return subItems; }
        }

        public override WebLayoutUIItem Clone()
        {
            // The copy is made by writing this item to its XML form and reading that into a new
            // flyout, so the copy gets exactly what GetXMLParams writes, sub-items included.
            WebLayoutFlyoutItem newItem = new WebLayoutFlyoutItem();
            newItem.SetXMLObject(GetXMLObject());
            return newItem;
        }

        /// <summary>
        /// True for this flyout and for any item held in it, at any depth.
        /// </summary>
        public override bool Contains(WebLayoutUIItem item)
        {
            // The base check runs first, and each sub-item's own Contains then searches further,
            // so a flyout nested in a flyout is searched to any depth.
            if (base.Contains(item))
                return true;
            foreach (WebLayoutUIItem subItem in subItems)
            {
                if (subItem.Contains(item))
                    return true;
            }
            return false;
        }

        public override object GetXMLObject()
        {
            FlyoutItemType xmlObject = new FlyoutItemType();
            GetXMLParams(xmlObject);
            return xmlObject;
        }

        protected override void GetXMLParams(object xmlObject)
        {
            if (xmlObject is FlyoutItemType)
            {
                FlyoutItemType flyout = (FlyoutItemType)xmlObject;
                // Function is always Flyout, whatever was read in, so the XML marks this entry as
                // a flyout.
                flyout.Function = UIItemFunctionType.Flyout;
                flyout.Label = label;
                flyout.Tooltip = tooltip;
                flyout.Description = description;
                flyout.ImageURL = imageURL;
                flyout.DisabledImageURL = disabledImageURL;
                flyout.SubItem = subItems.GetXMLItems();
            }
        }

        public override void SetXMLObject(object xmlObject)
        {
            // The base part is read first. An object that is not a FlyoutItemType changes only
            // that base part.
            base.SetXMLObject(xmlObject);
            if (xmlObject is FlyoutItemType)
            {
                FlyoutItemType flyout = (FlyoutItemType)xmlObject;
                // Fields are assigned directly rather than through the property setters, so this
                // load does not go through SetProperty.
                label = flyout.Label;
                tooltip = flyout.Tooltip;
                description = flyout.Description;
                imageURL = flyout.ImageURL;
                disabledImageURL = flyout.DisabledImageURL;
                subItems.SetFromXML(flyout.SubItem);
            }
        }
    }
}
