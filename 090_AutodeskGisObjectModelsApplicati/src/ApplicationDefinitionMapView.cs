using System;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// Object model for the MapView of Fusion Application Definition
    /// schema, which represents the initial view of the map.
    /// (version 2.1)
    /// </summary>
    public class ApplicationDefinitionMapView : ApplicationDefinitionObject
    {
        /// <summary>
        /// The name of the X property
        /// </summary>
        public const string PROP_CENTERX = "CenterX";

        /// <summary>
        /// The name of the Y property
        /// </summary>
        public const string PROP_CENTERY = "CenterY";

        /// <summary>
        /// The name of the scale property
        /// </summary>
        public const string PROP_SCALE = "Scale";

        /// <summary>
        /// The name of the use map initial view property
        /// </summary>
        public const string PROP_USEMAPINITIALVIEW = "UseMapInitialView";

        private double centerX;
        private double centerY;
        private double scale;
        /// <summary>
        /// Coordinates and scale stay at zero until set or read; they are written only when
        /// useMapInitialView is false.
        /// </summary>
        private bool useMapInitialView;        

        /// <summary>
        /// Creates a new ApplicationDefinitionMapView object
        /// </summary>
        public ApplicationDefinitionMapView()
        {
            // A new view defers to the map's own initial view, so nothing is exported until this
            // is turned off.
            useMapInitialView = true;
        }

        /// <summary>
        /// Gets or sets the center X coordinate
        /// </summary>
        public double CenterX
        {
            get { return centerX; }
            set { SetProperty(ref centerX, value, PROP_CENTERX); }
        }

        /// <summary>
        /// Gets or sets the center Y coordinate
        /// </summary>
        public double CenterY
        {
            get { return centerY; }
            set { SetProperty(ref centerY, value, PROP_CENTERY); }
        }
        /// <summary>
        /// Gets or sets the scale
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set { SetProperty(ref scale, value, PROP_SCALE); }
        }

        /// <summary>
        /// Gets or sets whether the Map resource should be used
        /// to determine this view
        /// </summary>
        public bool UseMapInitialView
        {
            get { return useMapInitialView; }
            set { SetProperty(ref useMapInitialView, value, PROP_USEMAPINITIALVIEW); }
        }

        /// <summary>
        /// Creates a new MapView from an object
        /// of the MapViewType in the Fusion Application Definition schema.
        /// </summary>
        /// <param name="xmlObject">An object of the MapViewType type.</param>
        /// <returns>A MapView object or null if xmlObject is not of the MapViewType type</returns>
        public static ApplicationDefinitionMapView FromXmlObject(object xmlObject)
        {
            ApplicationDefinitionMapView mapView = null;
            if (xmlObject != null && xmlObject is MapViewType)
            {
                mapView = new ApplicationDefinitionMapView();
                mapView.SetFromXmlObject(xmlObject);
            }
            return mapView;
        }

        /// <summary>
        /// Exports the MapView as an object of the MapViewType
        /// in the Fusion Application Definition xsd implementation.
        /// </summary>
        /// <returns>
        /// An object of MapViewType in the Fusion Application Definition xsd implementation.
        /// </returns>
        public virtual object GetAsXmlObject()
        {
            MapViewType xmlMapView = null;
            // Returning null means the MapGroup is written without an InitialView element.
            if (!useMapInitialView)
            {
                xmlMapView = new MapViewType();
                WriteParamsToXmlObject(xmlMapView);
            }
            return xmlMapView;
        }

        /// <summary>
        /// Populates the given MapViewType type with the properties of this object.
        /// </summary>
        /// <param name="xmlMapView">An object of the MapViewType type in
        /// the Fusion Application Definition xsd implementation.</param>
        protected virtual void WriteParamsToXmlObject(MapViewType xmlMapView)
        {
            if (xmlMapView != null)
            {
                xmlMapView.CenterX = centerX;
                xmlMapView.CenterY = centerY;
                xmlMapView.Scale = scale;
            }
        }

        /// <summary>
        /// Sets the properties of this object from the given MapViewType
        /// type object.
        /// </summary>
        /// <param name="xmlObject">An object of the MapViewType type in the Fusion Application Definition xsd implementation.</param>
        public virtual  void SetFromXmlObject(object xmlObject)
        {
            if (xmlObject != null && xmlObject is MapViewType)
            {
                MapViewType xmlMapView = (MapViewType)xmlObject;
                centerX = xmlMapView.CenterX;
                centerY = xmlMapView.CenterY;
                scale = xmlMapView.Scale;
                // The presence of a MapViewType alone marks the view as explicit; its values are
                // taken even if all zero.
                useMapInitialView = false;
            }
            else
            {
                // Any null or other object resets to the map's view but leaves the old centre and
                // scale in place.
                useMapInitialView = true;
            }
        }
    }
}
