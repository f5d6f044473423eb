/*
 * Extends a widget with the standard UI settings (label, tooltip, status text, image URL, image
 * class and a disabled flag) and carries them through the XML UiWidgetType. The property setters
 * go through SetProperty with the matching PROP_ key. Constructing from widget info and loading
 * from XML write the fields directly.
 */
using SiteComm = Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionUiWidget : ApplicationDefinitionWidget
    {
        #region Static Property Keys

        /// <summary>
        /// Key names passed to SetProperty, one for each settable property below.
        /// </summary>
        public static string PROP_LABEL = "Label";
        public static string PROP_TOOLTIP = "Tooltip";
        public static string PROP_STATUSTEXT = "StatusText";
        public static string PROP_IMAGEURL = "ImageUrl";
        public static string PROP_IMAGECLASS = "ImageClass";
        public static string PROP_DISABLED = "Disabled";

        #endregion

        #region Fields

        private string label;
        private string tooltip;
        private string statusText;
        private string imageUrl;
        private string imageClass;
        private bool disabled;

        #endregion

        #region Constructor

        public ApplicationDefinitionUiWidget(string type) : base(type)
        {
        }

        /// <summary>
        /// Copies the five text settings from the widget info; Disabled is not taken from the info
        /// and stays false.
        /// </summary>
        public ApplicationDefinitionUiWidget(SiteComm.ApplicationDefinitionWidgetInfoType widgetInfo)
            : base(widgetInfo)
        {
            this.label = widgetInfo.Label;
            this.tooltip = widgetInfo.Tooltip;
            this.statusText = widgetInfo.StatusText;
            this.imageUrl = widgetInfo.ImageUrl;
            this.imageClass = widgetInfo.ImageClass;
        }
        #endregion

        #region Properties

        public string Label
        {
            get { return this.label; }
            set { SetProperty(ref label, value, PROP_LABEL); }
        }

        public string Tooltip
        {
            get { return this.tooltip; }
            set { SetProperty(ref tooltip, value, PROP_TOOLTIP); }
        }

        public string StatusText
        {
            get { return this.statusText; }
            set { SetProperty(ref statusText, value, PROP_STATUSTEXT); }
        }

        public string ImageUrl
        {
            get { return this.imageUrl; }
            set { SetProperty(ref imageUrl, value, PROP_IMAGEURL); }
        }

        public string ImageClass
        {
            get { return this.imageClass; }
            set { SetProperty(ref imageClass, value, PROP_IMAGECLASS); }
        }

        public bool Disabled
        {
            get { return this.disabled; }
            set { SetProperty(ref disabled, value, PROP_DISABLED); }
        }

        #endregion

        #region Overrides

        public override object GetAsXmlObject()
        {
            Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiWidgetType widget = new Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiWidgetType();
            WriteParamsToXmlObject(widget);
            return widget;
        }

        protected override void WriteParamsToXmlObject(Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.WidgetType xmlWidget)
        {
            // Base fields (name, type, location, extension) are written first. The UI settings are
            // written only if the target is a UiWidgetType, which holds when this class's own
            // GetAsXmlObject calls it.
            base.WriteParamsToXmlObject(xmlWidget);
            Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiWidgetType widget = xmlWidget as Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiWidgetType;
            if (widget != null)
            {
                widget.Label = GetMandatoryString(label);
                widget.Tooltip = GetMandatoryString(tooltip);
                widget.StatusText = GetMandatoryString(statusText);
                widget.ImageUrl = GetMandatoryString(imageUrl);
                widget.ImageClass = GetMandatoryString(imageClass);
                // Stored in XML as the lowercase text "true" or "false".
                widget.Disabled = disabled ? "true" : "false";
            }
        }

        public override void SetFromXmlObject(object xmlObject)
        {
            base.SetFromXmlObject(xmlObject);
            // Loading assigns the fields directly rather than through the setters, so SetProperty
            // is not called for these values.
            Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiWidgetType widget = xmlObject as Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml.UiWidgetType;
            if (widget != null)
            {
                label = widget.Label;
                tooltip = widget.Tooltip;
                statusText = widget.StatusText;
                imageUrl = widget.ImageUrl;
                imageClass = widget.ImageClass;
                // Case-insensitive compare: "true" or "TRUE" give true, while "false", any other
                // text or null give false.
                disabled = string.Compare(widget.Disabled, "true", true) == 0;
            }
        }

        #endregion
    }
}
