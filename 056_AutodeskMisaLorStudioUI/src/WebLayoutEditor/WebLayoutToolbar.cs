/*
 * Turns a toolbar's button collection into a ToolBarType and back, and can fill a collection with
 * a default button set. Saving builds a ToolBarType and stores the collection's GetXMLItems result
 * in its Button member. Loading passes that Button value back into the same collection instance,
 * which the constructor creates and registers once. AddDefaultItems only appends to the collection
 * it receives and never clears it, so calling it twice repeats every entry.
 */
using System.Text;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Represents a toolbar in a Web Layout whose button content is determined by its
    /// child button collection
    /// </summary>
    public class WebLayoutToolbar : WebLayoutControl
    {
        private WebLayoutUIItemCollection buttons;

        public WebLayoutToolbar()
        {
            buttons = new WebLayoutUIItemCollection();
            RegisterChild(buttons);
        }

        public WebLayoutUIItemCollection Buttons
        {
            get { return buttons; }
        }

        public override object GetXMLObject()
        {
            Xml.ToolBarType xml = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.ToolBarType();
            SetXMLParams(xml);
            return xml;
        }

        protected override void SetXMLParams(Xml.WebLayoutControlType xmlControl)
        {
            base.SetXMLParams(xmlControl);
            Xml.ToolBarType xml = (Xml.ToolBarType)xmlControl;
            // Buttons are written only after the base class has filled its own fields.
            xml.Button = buttons.GetXMLItems();
        }

        public override void SetXMLObject(object xmlObject)
        {
            base.SetXMLObject(xmlObject);
            if (xmlObject != null && xmlObject is Xml.ToolBarType)
            {
                Xml.ToolBarType xml = (Xml.ToolBarType)xmlObject;
                // Loading refills the existing collection rather than creating a new one.
                buttons.SetFromXML(xml.Button);
            }
        }
        
        /// <summary>
        /// Static method that populates the given item collection with the default menu items.
        /// </summary>
        public static void AddDefaultItems(WebLayoutUIItemCollection collection)
        {
            // Thirteen top-level entries result, in call order: print page, separator, measure,
            // buffer, separator, zoom flyout, separator, zoom rectangle, zoom in, zoom out,
            // separator, select, pan. Print, measure and buffer wrap command objects, while the
            // rest use BasicCommandActionType values.
            collection.Add(new WebLayoutCommandItem(new WebLayoutGetPrintablePageCommand()));
            collection.Add(new WebLayoutSeparatorItem());
            collection.Add(new WebLayoutCommandItem(new WebLayoutMeasureCommand()));
            collection.Add(new WebLayoutCommandItem(new WebLayoutBufferCommand()));
            collection.Add(new WebLayoutSeparatorItem());

            WebLayoutFlyoutItem zoomFlyout = new WebLayoutFlyoutItem();
            zoomFlyout.Label = LocalizedStrings.GetString("WebLayout.ZoomFlyout.Name");
            // The flyout is added to the collection before its sub-items are filled.
            collection.Add(zoomFlyout);

            // The flyout holds three sub-items: previous view, next view and fit to window.
            zoomFlyout.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.PreviousView));
            zoomFlyout.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.NextView));
            zoomFlyout.SubItems.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.FitToWindow));

            collection.Add(new WebLayoutSeparatorItem());

            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.ZoomRectangle));
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.ZoomIn));
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.ZoomOut));
            collection.Add(new WebLayoutSeparatorItem());

            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.Select));
            collection.Add(new WebLayoutCommandItem(Xml.BasicCommandActionType.Pan));
        }
    }
}
