using Autodesk.MisaLor.Studio.Site;
using Xml = Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionWidgetSet : ApplicationDefinitionObject
    {
        public static string PROP_MAPWIDGET = "MapWidget";

        private ApplicationDefinitionMapWidget mapWidget;
        private ApplicationDefinitionWidgetCollection widgets;
        private ApplicationDefinitionContainerCollection containers;

        public ApplicationDefinitionWidgetSet()
        {
            this.widgets = new ApplicationDefinitionWidgetCollection();
            this.containers = new ApplicationDefinitionContainerCollection();
            this.mapWidget = new ApplicationDefinitionMapWidget();
            RegisterChild(this.widgets);
            RegisterChild(this.containers);
            RegisterChild(this.mapWidget);
        }


        /// <summary>
        /// Adds in the Default Widgets, containers and the default map widget.
        /// Sets default values for all the custom content props based on the
        /// metadata for that widget.  Default container values are set by the
        /// container itself.
        /// </summary>
        /// <param name="applicationDefinition"></param>
        public void AddDefaultControls(ApplicationDefinition applicationDefinition)
        {
            AddDefaultControls(applicationDefinition, null);
        }

        public void AddDefaultControls(ApplicationDefinition applicationDefinition, TeltaTro initialMapResource)
        {
            this.widgets.AddDefaultControls();
            this.containers.AddDefaultControls(applicationDefinition);
            // An empty map resource name is treated as missing, and the map id falls back to
            // "MgMainMapId".
            if (initialMapResource != null && initialMapResource.Name.Length > 0)
                mapWidget.MapId = initialMapResource.Name;
            else
                mapWidget.MapId = "MgMainMapId";
            mapWidget.Name = "Map";
            //Init the map widget content wit default values.  Typically set via MapWidgetInfo but
            //that is not readily available from this class.
            ApplicationDefinitionWidgetCustomContent content = mapWidget.CustomContent as ApplicationDefinitionWidgetCustomContent;
            // Default values are set only when the map widget carries the metadata-backed content
            // type.
            if (content != null)
                content.SetDefaultValues();
        }

        /// <summary>
        /// The default map widget for the web layout.
        /// </summary>
        public ApplicationDefinitionMapWidget MapWidget
        {
            get
            {
                return this.mapWidget;
            }
            set
            {
                // The old map widget is deregistered before the new one is registered, so only the
                // current map widget stays a child.
                if (this.mapWidget != value)
                {
                    this.DeregisterChild(this.mapWidget);
                    object oldValue = this.mapWidget;
                    this.mapWidget = value;
                    this.RegisterChild(this.mapWidget);
                    this.FirePropertyChangeEvent(PROP_MAPWIDGET, oldValue, value);
                }
            }
        }

        /// <summary>
        /// Returns the collection of widgets.
        /// </summary>
        public ApplicationDefinitionWidgetCollection Widgets
        {
            get { return this.widgets; }
        }

        /// <summary>
        /// Returns the collection of containers.
        /// </summary>
        public ApplicationDefinitionContainerCollection Containers
        {
            get { return this.containers; }
        }

        /// <summary>
        /// Searches the container collection for a container with the specified Id.
        /// </summary>
        /// <param name="id">The id of the container</param>
        /// <returns>An ApplicationDefinitionContainer if the container is
        /// found or null if it is not.</returns>
        public ApplicationDefinitionContainer GetContainer(string id)
        {
            return this.containers.GetContainer(id);
        }

        /// <summary>
        /// Searches for a widget with the specified id.  Will search in the widget collection and the
        /// map widget.
        /// </summary>
        /// <param name="id">The id of the widget to search for.</param>
        /// <returns>Null if the widget is not found or an ApplicationDefinitionWidget object.</returns>
        public ApplicationDefinitionWidget GetWidget(string id)
        {
            ApplicationDefinitionWidget returnWidget = null;
            // The map widget wins over a collection widget that has the same name; it throws if
            // mapWidget has been set to null.
            if (this.mapWidget.Name == id)
                returnWidget = mapWidget;
            else
                returnWidget = widgets.GetWidget(id);
            return returnWidget;
        }

        /// <summary>
        /// Takes the xml representation of this object and sets it's values.
        /// </summary>
        /// <param name="xmlObject"></param>
        public virtual void SetFromXmlObject(object xmlObject)
        {
            if (xmlObject != null && xmlObject is Xml.WidgetSetType)
            {
                Xml.WidgetSetType xmlDef = (Xml.WidgetSetType)xmlObject;
                // Each part is replaced in turn; a non-WidgetSetType argument leaves everything
                // unchanged.
                widgets.SetFromXmlItems(xmlDef.Widget);
                containers.SetFromXmlItems(xmlDef.Container);
                mapWidget.SetFromXmlObject(xmlDef.MapWidget);
            }
        }

        /// <summary>
        /// Returns the xml representation of this object.
        /// </summary>
        /// <returns></returns>
        public virtual object GetAsXmlObject()
        {
            return new Xml.WidgetSetType
            {
                Widget = widgets.GetAsXmlItems(),
                Container = containers.GetAsXmlItems(),
                MapWidget = (Xml.MapWidgetType)mapWidget.GetAsXmlObject()
            };
        }

    }
}
