using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for the MapGroup object
    /// in the Fusion Application Definition schema.
    /// This will have the map set associated with it,
    /// which in the Fusion Application Definition schema 
    /// is represented by the Map subelement of the MapGroup element.
    /// (version 2.1)
    /// </summary>
    public class ApplicationDefinitionMapGroup : ApplicationDefinitionObject
    {
        /// <summary>
        /// The Id property
        /// </summary>
        public const string PROP_ID = "Id";

        /// <summary>
        /// The default Id
        /// </summary>
        public const string DEFAULT_ID = "MgMainMapId";

        
        private ApplicationDefinitionCustomContent customContent;
        private ApplicationDefinitionMapView initialView;
        private ApplicationDefinitionMapCollection maps;
        private string id;

        /// <summary>
        /// Creates a new ApplicationDefinitionMapGroup object
        /// </summary>
        public ApplicationDefinitionMapGroup()
        {
            customContent = new ApplicationDefinitionCustomContent();
            initialView = new ApplicationDefinitionMapView();
            maps = new ApplicationDefinitionMapCollection();
            
            // The children are created once and registered; reading XML fills them in place
            // instead of replacing them.
            RegisterChild(maps);
            RegisterChild(initialView);
            RegisterChild(customContent);
        }

        /// <summary>
        /// Provides the advanced elements of the MapGroup element in the Fusion Application Definiton schema
        /// </summary>
        public ApplicationDefinitionCustomContent CustomContent
        {
            get {
                return customContent;
            }
        }

        /// <summary>
        /// Gets the initial view of this map
        /// </summary>
        public ApplicationDefinitionMapView InitialView
        {
            get
            {
                return initialView;
            }
        }

        /// <summary>
        /// Gets the maps of this map group
        /// </summary>
        public ApplicationDefinitionMapCollection Maps
        {
            get
            {
                return maps;
            }
        }

        /// <summary>
        /// Gets or sets the id of this map group
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                SetProperty(ref id, value, PROP_ID);
            }
        }

        /// <summary>
        /// Creates a new MapGroup from an object
        /// of the MapGroupType type in the Fusion Application Definition xsd implementation.
        /// </summary>
        /// <param name="xmlObject">An object of the MapGroupType type.</param>
        /// <returns>A MapGroup object or null if xmlObject is not of the MapGroupType type.</returns>
        public static ApplicationDefinitionMapGroup FromXmlObject(object xmlObject)
        {
            ApplicationDefinitionMapGroup mapGroup = null;
            if (xmlObject != null && xmlObject is MapGroupType)
            {
                mapGroup = new ApplicationDefinitionMapGroup();
                mapGroup.SetFromXmlObject(xmlObject);
            }
            return mapGroup;
        }

        /// <summary>
        /// Exports the map group as an object of the MapGroupType
        /// in the Fusion Application Definition xsd implementation.
        /// </summary>
        /// <returns>
        /// An object of MapGroupType in the Fusion Application Definition
        /// xsd implementation
        /// </returns>
        public virtual object GetAsXmlObject()
        {
            MapGroupType mapGroup = new MapGroupType();
            WriteParamsToXmlObject(mapGroup);
            return mapGroup;
        }

        /// <summary>
        /// Populates the given MapGroupType type with the properties of this object.
        /// </summary>
        /// <param name="xmlMapGroup">An object of the MapGroupType type in
        /// the Fusion Application Definition xsd implementation.</param>
        protected virtual void WriteParamsToXmlObject(MapGroupType xmlMapGroup)
        {
            if (xmlMapGroup != null)
            {
                // Id is written as is, with no fallback to DEFAULT_ID when null.
                xmlMapGroup.id = this.Id;
                // InitialView may be null here, since the view exports nothing when it uses the
                // map's own initial view.
                xmlMapGroup.InitialView = (MapViewType)initialView.GetAsXmlObject();
                xmlMapGroup.Map = maps.GetAsXmlItems();
                xmlMapGroup.Extension = (CustomContentType)customContent.GetAsXmlObject();
            }
        }

        /// <summary>
        /// Sets the properties of this object from the given MapGroupType
        /// type object.
        /// </summary>
        /// <param name="xmlObject">An object of the MapGroupType type in
        /// the Fusion Application Definition  xsd implementation.</param>
        public virtual  void SetFromXmlObject(object xmlObject)
        {
            if (xmlObject != null && xmlObject is MapGroupType)
            {
                MapGroupType xmlMapGroup = (MapGroupType)xmlObject;
                id = xmlMapGroup.id;
                // A missing InitialView in the XML sets the view back to using the map's initial
                // view.
                initialView.SetFromXmlObject(xmlMapGroup.InitialView);
                maps.SetFromXmlItems(xmlMapGroup.Map);
                customContent.SetFromXmlObject(xmlMapGroup.Extension);
            }
        }
    }
}
