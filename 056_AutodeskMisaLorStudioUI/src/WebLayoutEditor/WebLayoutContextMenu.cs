/*
 * WebLayoutContextMenu is a web layout control that owns one collection of menu items, registered
 * as its child. Saving creates a ContextMenuType and fills it through SetXMLParams: the base class
 * sets the shared control fields, then the menu items are added. Loading runs the base
 * SetXMLObject first and then refills the items when the object is a ContextMenuType.
 * AddDefaultItems builds the standard menu into any collection passed to it.
 */
using System.Text;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutContextMenu : WebLayoutControl
    {
        /// <summary>
        /// Created once in the constructor and refilled in place by SetXMLObject.
        /// </summary>
        WebLayoutUIItemCollection menuItems;

        public WebLayoutContextMenu()
        {
            this.menuItems = new WebLayoutUIItemCollection();
            this.RegisterChild(this.menuItems);
        }

        public WebLayoutUIItemCollection MenuItems
        {
            get { return this.menuItems; }
        }

        #region IXMLObject Members

        /// <summary>
        /// The overridden SetXMLParams below is what puts the menu items into this object.
        /// </summary>
        public override object GetXMLObject()
        {
            Xml.ContextMenuType xmlObject = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.ContextMenuType();
            this.SetXMLParams(xmlObject);
            return xmlObject;
        }

        protected override void SetXMLParams(Xml.WebLayoutControlType xmlControl)
        {
            base.SetXMLParams(xmlControl);
            // The cast holds because GetXMLObject passes a ContextMenuType. Any other
            // WebLayoutControlType passed here would throw.
            Xml.ContextMenuType xmlObject = (Xml.ContextMenuType)xmlControl;

            xmlObject.MenuItem = this.menuItems.GetXMLItems();
        }

        public override void SetXMLObject(object xmlObject)
        {
            // The base control settings are applied for any input, but the menu items are only
            // replaced when the object is a ContextMenuType.
            base.SetXMLObject(xmlObject);
            if (xmlObject != null && xmlObject is Xml.ContextMenuType)
            {
                Xml.ContextMenuType xmlMenu = (Xml.ContextMenuType)xmlObject;
                this.menuItems.SetFromXML(xmlMenu.MenuItem);
            }
        }

        #endregion

        /// <summary>
        /// Appends the default items to the end of the collection without clearing it first. The
        /// result has selection and pan, zoom, measure and buffer, refresh, print and view options,
        /// and help and about, with separators between the groups.
        /// </summary>
        public static void AddDefaultItems(WebLayoutUIItemCollection collection)
        {
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.Select));
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.ClearSelection));
            WebLayoutFlyoutItem miSelect = new WebLayoutFlyoutItem();
            // The flyout label is looked up by key in LocalizedStrings. Its sub-items are added
            // after the flyout itself has been put into the collection.
            miSelect.Label = LocalizedStrings.GetString("WebLayout.SelectMoreFlyout.Name");
            collection.Add(miSelect);
            miSelect.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.SelectRadius));
            miSelect.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.SelectPolygon));
            miSelect.SubItems.Add(new WebLayoutCommandItem(new WebLayoutSelectWithinCommand()));
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.Pan));
            collection.Add(new WebLayoutSeparatorItem());
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.ZoomRectangle));
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.ZoomIn));
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.ZoomOut));
            // A second flyout holds the view-history and fit commands: previous, next, fit to
            // window, restore and zoom to selection.
            WebLayoutFlyoutItem miZoom = new WebLayoutFlyoutItem();
            miZoom.Label = LocalizedStrings.GetString("WebLayout.ZoomFlyout.Name");
            collection.Add(miZoom);
            miZoom.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.PreviousView));
            miZoom.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.NextView));
            miZoom.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.FitToWindow));
            miZoom.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.RestoreView));
            miZoom.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.ZoomToSelection));
            collection.Add(new WebLayoutSeparatorItem());
            collection.Add(new WebLayoutCommandItem(new WebLayoutMeasureCommand()));
            collection.Add(new WebLayoutCommandItem(new WebLayoutBufferCommand()));
            collection.Add(new WebLayoutSeparatorItem());
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.Refresh));
            collection.Add(new WebLayoutSeparatorItem());
            collection.Add(new WebLayoutCommandItem(new WebLayoutGetPrintablePageCommand()));
            collection.Add(new WebLayoutCommandItem(new WebLayoutViewOptionsCommand()));
            collection.Add(new WebLayoutSeparatorItem());
            collection.Add(new WebLayoutCommandItem(new WebLayoutHelpCommand()));
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.About));
        }
    }
}
