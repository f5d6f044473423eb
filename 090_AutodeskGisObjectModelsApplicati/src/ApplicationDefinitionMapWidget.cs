using System;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for the Map widget implementation
    /// of the widget object in the Fusion Application Definition schema. 
    /// This is a widget of type Map referenced 
    /// in the Fusion Application Definition 
    /// (version 2.2)
    /// </summary>
    public class ApplicationDefinitionMapWidget : ApplicationDefinitionWidget
    {
        /// <summary>
        /// The name of the map id property
        /// </summary>
        public static string PROP_MAPID = "MapId";

        /// <summary>
        /// The name of the menu container property
        /// </summary>
        public static string CUSTOM_PROP_MENUCONTAINER = "MenuContainer";

        /// <summary>
        /// The default id of the menu container
        /// </summary>
        public static string CUSTOM_PROP_MENUCONTAINER_DEFAULT = "MapRightClickMenu";

        /// <summary>
        /// Null until set or read; written through the base widget and then as MapId.
        /// </summary>
        private string mapId;

        /// <summary>
        /// The value of the description of this widget shown in the web editor for this widget
        /// </summary>
        public static ApplicationDefinitionWidgetInfoType WidgetInfo = GetMapWidgetInfo();

        private static ApplicationDefinitionWidgetInfoType GetMapWidgetInfo()
        {
            ApplicationDefinitionWidgetInfoType widgetInfo = new ApplicationDefinitionWidgetInfoType();
            widgetInfo.Type = "Map";
            widgetInfo.Description = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.MapWidgetDescription"); // NOXLATE
            ApplicationDefinitionWidgetParameterType menuParam = new ApplicationDefinitionWidgetParameterType();
            menuParam.Name = CUSTOM_PROP_MENUCONTAINER;
            menuParam.DefaultValue = CUSTOM_PROP_MENUCONTAINER_DEFAULT;
            menuParam.IsMandatory = false;
            menuParam.Type = "menu";
            menuParam.Label = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.MapContextMenuLabel"); // NOXLATE
            menuParam.Description = ApplicationDefinitionLocalizedStrings.GetString("ApplicationDefinition.MapContextMenuDescription"); // NOXLATE
            // The menu container is the only parameter described, and it is optional.
            widgetInfo.Parameter = new ApplicationDefinitionWidgetParameterType[] { menuParam };
            return widgetInfo;
        }

        /// <summary>
        /// Creates a new ApplicationDefinitionMapWidget object
        /// </summary>
        public ApplicationDefinitionMapWidget() : base("Map")
        {
        }

        /// <summary>
        /// Creates a new ApplicationDefinitionMapWidget object from the given
        /// ApplicationDefinitionWidgetInfoType
        /// </summary>
        /// <param name="widgetInfo">The ApplicationDefinitionWidgetInfoType
        /// providing the widget description from Fusion Server.</param>
        public ApplicationDefinitionMapWidget(ApplicationDefinitionWidgetInfoType widgetInfo)
            : base(widgetInfo)
        {
        }

        /// <summary>
        /// Gets or sets the initial map for this widget
        /// </summary>
        public string MapId
        {
            get { return mapId; }
            set { SetProperty(ref mapId, value, PROP_MAPID); }
        }

        public override object GetAsXmlObject()
        {
            MapWidgetType widget = new MapWidgetType();
            WriteParamsToXmlObject(widget);
            return widget;
        }

        protected override void WriteParamsToXmlObject(WidgetType xmlWidget)
        {
            base.WriteParamsToXmlObject(xmlWidget);
            // The base writes the shared widget settings first; MapId is added only when the
            // target is a MapWidgetType.
            if ((xmlWidget != null) && (xmlWidget is MapWidgetType))
            {
                MapWidgetType widget = xmlWidget as MapWidgetType;
                widget.MapId = MapId;
            }
        }

        public override void SetFromXmlObject(object xmlObject)
        {
            // The base reads first; a plain WidgetType leaves mapId unchanged.
            base.SetFromXmlObject(xmlObject);
            
            if ((xmlObject != null) && (xmlObject is MapWidgetType))
            {
                MapWidgetType widget = xmlObject as MapWidgetType;
                mapId = widget.MapId;
            }
        }
    }
}
