using System;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for the Map object in the 
    /// Fusion Application Definition schema, the
    /// common attributes of a Map. These are the attributes
    /// of the Map element in the Application Definition schema.
    /// (version 2.1)
    /// </summary>
    public class ApplicationDefinitionMap : ApplicationDefinitionObject
    {
        /// <summary>
        /// The name of the type property
        /// </summary>
        public const string PROP_TYPE = "Type";

        /// <summary>
        /// The name of the single tile property
        /// </summary>
        public const string PROP_SINGLETILE = "SingleTile";

        /// <summary>
        /// The value of the MisaLor map type
        /// </summary>
        public const string TYPE_MISALOR = "MisaLor";

        /// <summary>
        /// The value of the Google map type
        /// </summary>
        public const string TYPE_GOOGLE = "Google";

        /// <summary>
        /// The value of the Yahoo map type
        /// </summary>
        public const string TYPE_YAHOO = "Yahoo";

        /// <summary>
        /// The value of the Virtual Earth map type
        /// </summary>
        public const string TYPE_VIRTUALEARTH = "VirtualEarth";

        /// <summary>
        /// The value of the Open Street Map type
        /// </summary>
        public const string TYPE_OPENSTREETMAP = "OpenStreetMap";

        /// <summary>
        /// The value of the Stamen map type
        /// </summary>
        public const string TYPE_STAMEN = "Stamen";

        private string type;
        private string singleTile;
        private ApplicationDefinitionCustomContent customContent;

        /// <summary>
        /// Creates a new Map object
        /// </summary>
        public ApplicationDefinitionMap(string type)
        {
            // Type is fixed here and has no setter; a different map type needs a new Map object.
            this.type = type;

            // Add the correct map type object for
            // setting the map type specific properties.
            if (type == TYPE_MISALOR)
            {
                singleTile = true.ToString().ToLower();
                customContent = new ApplicationDefinitionMapCustomContent();
            }
            else if (type == TYPE_GOOGLE || type == TYPE_YAHOO || type == TYPE_VIRTUALEARTH || type == TYPE_OPENSTREETMAP)
            {
                singleTile = false.ToString().ToLower();
                customContent = new ApplicationDefinitionExternalMapCustomContent();
            }
            else if(type == TYPE_STAMEN)
            {
                // Stamen is external like Google but defaults to a single tile.
                singleTile = true.ToString().ToLower();
                customContent = new ApplicationDefinitionExternalMapCustomContent();
            }
            else
            {
                // An unknown type still gets a plain custom content object, so CustomContent is
                // never null.
                singleTile = true.ToString().ToLower();
                customContent = new ApplicationDefinitionCustomContent();
            }

            // Registered once here; customContent is never replaced, only filled by
            // SetFromXmlObject.
            RegisterChild(customContent);
        }

        /// <summary>
        /// Gets the map type
        /// </summary>
        public string Type
        {
            get { return type; }
        }

        /// <summary>
        /// Gets or sets whether the map consists of a single tile
        /// (true) or multiple tiles (false)
        /// </summary>
        public string SingleTile
        {
            get { return singleTile; }
            set { SetProperty(ref singleTile, value, PROP_SINGLETILE); }
        }

        /// <summary>
        /// Provides the advanced elements of the Map element in the Fusion Application Definition schema
        /// </summary>
        public ApplicationDefinitionCustomContent CustomContent
        {
            get { return customContent; }
        }

        /// <summary>
        /// Creates a new Map object specified by a Map object in the
        /// Fusion Application Definition xsd implementation
        /// </summary>
        public static ApplicationDefinitionMap FromXmlObject(object xmlObject)
        {
            ApplicationDefinitionMap map = null;
            if (xmlObject != null && xmlObject is MapType)
            {
                // The type is taken from the XML before the object is built, because the
                // constructor chooses the custom content class from it.
                map = new ApplicationDefinitionMap(((MapType)xmlObject).Type);
                map.SetFromXmlObject(xmlObject);
            }
            return map;
        }

        /// <summary>
        /// Exports the Map as an object of the qualifed
        /// Map type in the Fusion Application Definition xsd implementation
        /// </summary>
        public virtual object GetAsXmlObject()
        {
            MapType map = new MapType();
            WriteParamsToXmlObject(map);
            return map;
        }

        /// <summary>
        /// Exports the common attributes of this Map object into the specified
        /// Map object
        /// </summary>
        protected virtual void WriteParamsToXmlObject(MapType xmlMap)
        {
            if (xmlMap != null)
            {
                xmlMap.Type = type;
                xmlMap.SingleTile = singleTile;
                // The custom content's exported object is cast to CustomContentType; any other
                // return type throws here.
                xmlMap.Extension = (CustomContentType)customContent.GetAsXmlObject();
            }
        }

        /// <summary>
        /// Sets the common attributes of this Map object from the specified
        /// Map object
        /// </summary>
        public virtual  void SetFromXmlObject(object xmlObject)
        {
            if (xmlObject != null && xmlObject is MapType) // NOXLATE
            {
                MapType xmlMap = (MapType)xmlObject;
                // SingleTile is copied as read, replacing the default from the constructor even
                // when it is null.
                singleTile = xmlMap.SingleTile;
                customContent.SetFromXmlObject(xmlMap.Extension);
            }
        }
    }
}
