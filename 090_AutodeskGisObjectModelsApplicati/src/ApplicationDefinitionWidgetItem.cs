/*
 * Represents a UI item that refers to a widget by its name. It converts to and from
 * Xml.WidgetItemType, and on output marks the XML item's function as Widget.
 */
using Xml = Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionWidgetItem : ApplicationDefinitionUiItem
    {
        public static string PROP_WIDGET = "Widget";

        private string widget;

        public ApplicationDefinitionWidgetItem()
        {
        }

        /// <summary>
        /// Stores the widget's Name at construction rather than the widget itself, so a later
        /// rename of that widget is not reflected here.
        /// </summary>
        internal ApplicationDefinitionWidgetItem(ApplicationDefinitionWidget associatedWidget)
        {
            this.widget = associatedWidget.Name;
        }

        /// <summary>
        /// The copy is given only the widget name, set through the Widget setter.
        /// </summary>
        public override ApplicationDefinitionUiItem Clone()
        {
            return new ApplicationDefinitionWidgetItem { Widget = this.widget };
        }

        /// <summary>
        /// A reference to a widget by the widget name.
        /// </summary>
        public string Widget
        {
            get
            {
                return this.widget;
            }
            set
            {
                // Changes go through SetProperty with PROP_WIDGET as the property name.
                SetProperty(ref widget, value, PROP_WIDGET);
            }
        }
		
		public override object GetAsXmlObject()
        {
            Xml.WidgetItemType xmlItem = new Xml.WidgetItemType();
            GetXmlParams(xmlItem);
            return xmlItem;
        }

        protected override void GetXmlParams(object xmlObject)
        {
            if (xmlObject != null && xmlObject is Xml.WidgetItemType)
            {
                ((Xml.WidgetItemType)xmlObject).Widget = this.Widget;
                ((Xml.WidgetItemType)xmlObject).Function = Xml.UiItemFunctionType.Widget;

            }
        }

        /// <summary>
        /// The base class reads its part of the XML object first. The widget name is then written
        /// to the field directly, not through the Widget setter, and any other object type leaves
        /// it unchanged.
        /// </summary>
        public override void SetFromXmlObject(object xmlObject)
        {
            base.SetFromXmlObject(xmlObject);
            if (xmlObject != null && xmlObject is Xml.WidgetItemType)
            {
                Xml.WidgetItemType xmlItem = xmlObject as Xml.WidgetItemType;
                  widget = xmlItem.Widget;
            
            }
        }
    }
}
