/*
 * Represents one widget of an application definition: its name, type, location and a
 * custom-content child whose class depends on the widget type. A widget is built either from a
 * type string, with the widget info looked up through the ApplicationDefinitionResourceManager
 * singleton, or directly from a widget info object. The static CreateWidget overloads choose among
 * the map, standard-UI and plain widget classes. FromXmlObject and SetFromXmlObject read XML
 * WidgetType objects, GetAsXmlObject writes them, and Clone is a round trip through both.
 */
using System;
using SiteComm = Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionWidget : ApplicationDefinitionComponent
    {
        public const string DRAGDROP_FORMAT = "Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionWidget";

        public static string PROP_LOCATION = "Location";

        #region Fields

        private string location;
        private ApplicationDefinitionCustomContent customContent;

        #endregion

        #region Constructors

        /// <summary>
        /// Location is not set here and stays null until it is assigned or loaded. The widget info
        /// used to build the custom content is fetched from the resource manager by type.
        /// </summary>
        public ApplicationDefinitionWidget(string type) : base(type)
        {
            SiteComm.ApplicationDefinitionWidgetInfoType widgetInfo = ApplicationDefinitionResourceManager.GetInstance().GetWidgetInfo(type);
            customContent = CreateCustomContent(type, widgetInfo);
            RegisterChild(customContent);
        }

        /// <summary>
        /// Here location comes from the widget info; type is the field the base constructor set
        /// from widgetInfo.Type.
        /// </summary>
        public ApplicationDefinitionWidget(SiteComm.ApplicationDefinitionWidgetInfoType widgetInfo) : base(widgetInfo.Type)
        {
            location = widgetInfo.Location;
            customContent = CreateCustomContent(type, widgetInfo);
            RegisterChild(customContent);
        }

        /// <summary>
        /// Three types get their own content classes. "Map" builds its content from
        /// ApplicationDefinitionMapWidget.WidgetInfo instead of the passed info, and every other
        /// type builds generic content from the info passed in.
        /// </summary>
        private static ApplicationDefinitionCustomContent CreateCustomContent(string type, SiteComm.ApplicationDefinitionWidgetInfoType widgetInfo)
        {
            ApplicationDefinitionCustomContent xt = null;
            switch (type)
            {
                case "InvokeURL":
                    xt = new ApplicationDefinitionInvokeUrlCustomContent();
                    break;
                case "Search":
                    xt = new ApplicationDefinitionSearchCustomContent();
                    break;
                case "InvokeScript":
                    xt = new ApplicationDefinitionInvokeScriptCustomContent();
                    break;
                case "Map":
                    xt = new ApplicationDefinitionWidgetCustomContent(ApplicationDefinitionMapWidget.WidgetInfo);
                    break;
                default:
                    xt = new ApplicationDefinitionWidgetCustomContent(widgetInfo);
                    break;
            }
            return xt;
        }
        #endregion

        #region Properties

        public string Location
        {
            get { return this.location; }
            set { SetProperty(ref location, value, PROP_LOCATION); }
        }

        public ApplicationDefinitionCustomContent CustomContent
        {
            get { return customContent; }
        }

        #endregion

        #region Creation

        public static ApplicationDefinitionWidget FromXmlObject(object xmlObject)
        {
            ApplicationDefinitionWidget widget = null;
            // Returns null for null input, for objects that are not a WidgetType, and when
            // CreateWidget finds no widget info for the type.
            if (xmlObject != null && xmlObject is Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType)
            {
                Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType xmlWidget = xmlObject as Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType;

                // A UiWidgetType element forces a standard-UI widget even if the widget info says
                // otherwise, so its label and other UI settings can be read back.
                widget = CreateWidget(xmlWidget.Type, xmlWidget is Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiWidgetType);

                if (widget != null)
                {
                    // SetFromXmlObject is virtual, so a UI or map widget also loads its own extra
                    // fields here.
                    widget.SetFromXmlObject(xmlObject);
                }
            }
            return widget;
        }

        public static ApplicationDefinitionWidget CreateWidget(string type, bool hasStandardUi)
        {
            ApplicationDefinitionWidget widget = null;
            SiteComm.ApplicationDefinitionWidgetInfoType widgetInfo = ApplicationDefinitionResourceManager.GetInstance().GetWidgetInfo(type);
            // Types the resource manager does not know produce no widget at all.
            if (widgetInfo == null)
            {
                return null;
            }

            // "Map" always gets the map widget class. Otherwise StandardUi from the info or
            // hasStandardUi from the caller selects the UI class; for example, info with
            // StandardUi false and hasStandardUi true still yields an
            // ApplicationDefinitionUiWidget.
            if (type == "Map")
            {
                widget = new ApplicationDefinitionMapWidget();
            }
            else if ((widgetInfo != null && widgetInfo.StandardUi) || hasStandardUi)
            {
                widget = new ApplicationDefinitionUiWidget(type);
            }
            else
            {
                widget = new ApplicationDefinitionWidget(type);
            }

            return widget;
        }

        public static ApplicationDefinitionWidget CreateWidget(SiteComm.ApplicationDefinitionWidgetInfoType widgetInfo)
        {
            ApplicationDefinitionWidget widget = null;
            if (widgetInfo.Type == "Map")
            {
                widget = new ApplicationDefinitionMapWidget(widgetInfo);
            }
            else if (widgetInfo.StandardUi)
            {
                widget = new ApplicationDefinitionUiWidget(widgetInfo);
            }
            else
            {
                widget = new ApplicationDefinitionWidget(widgetInfo);
            }

            // Default values are applied only when the custom content is an
            // ApplicationDefinitionWidgetCustomContent; other content classes keep their initial
            // state.
            ApplicationDefinitionWidgetCustomContent sc = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
            if (sc != null)
            {
                sc.SetDefaultValues();
            }

            return widget;
        }

        #endregion

        #region Overrides

        public override object GetAsXmlObject()
        {
            Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType xmlWidget = new Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType();
            WriteParamsToXmlObject(xmlWidget);
            return xmlWidget;
        }

        protected virtual void WriteParamsToXmlObject(Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType xmlWidget)
        {
            if (xmlWidget != null)
            {
                xmlWidget.Name = this.name;
                xmlWidget.Type = this.type;
                xmlWidget.Location = this.location;
                // Extension is written from the custom content, which both constructors create and
                // register.
                xmlWidget.Extension = (Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.CustomContentType)customContent.GetAsXmlObject();
            }
        }

        public override void SetFromXmlObject(object xmlObject)
        {
            if (xmlObject != null && xmlObject is Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType)
            {
                Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType xmlWidget = (Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType)xmlObject;
                // A missing name is stored as an empty string. Type is not read from the XML and
                // stays as set at construction, while location is taken as it is, null included.
                name = (xmlWidget.Name == null) ? "" : xmlWidget.Name;
                location = xmlWidget.Location;
                customContent.SetFromXmlObject(xmlWidget.Extension);
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Because the copy goes through XML, it is a new object with its own custom content. It is
        /// null if the widget's type is not known to the resource manager. A UI widget comes back
        /// as a UI widget because its XML is a UiWidgetType.
        /// </summary>
        public ApplicationDefinitionWidget Clone()
        {
            return FromXmlObject(this.GetAsXmlObject());
        }

        #endregion
    }
}
