/*
 * Model objects for the web layout's result-column list and its map-view settings, each converting
 * to and from the generated XML types. WebLayoutResultColumnCollection holds WebLayoutResultColumn
 * items, rebuilds them from a ResultColumnType array and writes them back in the same order.
 * WebLayoutMapView stores an initial view as a center and scale, or else a flag to use the map
 * resource's own view. That flag decides whether an XML MapViewType is produced at all.
 */
using System;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    // Contains the objects needed to edit the webLayoutResultColumn structure.
    public class WebLayoutResultColumnCollection : ModelObjectCollection
    {
        public WebLayoutResultColumnCollection()
        {
        }

        /// <summary>
        /// Returns null instead of throwing when the index is out of range, for example -1 or
        /// Count.
        /// </summary>
        public WebLayoutResultColumn GetResultColumn(int index)
        {
            WebLayoutResultColumn result = null;
            if (index >= 0 && index < this.Count)
            {
                result = (WebLayoutResultColumn)this[index];
            }
            return result;
        }

        /// <summary>
        /// A linear scan with an exact, case-sensitive string comparison. With duplicate names the
        /// first match wins, and null means no column has that name.
        /// </summary>
        public WebLayoutResultColumn GetResultColumn(string name)
        {
            WebLayoutResultColumn result = null;
            foreach (WebLayoutResultColumn column in this)
            {
                if (column.Name == name)
                {
                    result = column;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The array has exactly Count slots, filled in collection order. Every item must be a
        /// WebLayoutResultColumn whose XML object is a ResultColumnType, or a cast throws
        /// InvalidCastException.
        /// </summary>
        public ResultColumnType[] GetXMLItems()
        {
            ResultColumnType[] xmlItems = new ResultColumnType[Count];
            int itemIndex = 0;
            foreach (WebLayoutResultColumn column in this)
            {
                xmlItems[itemIndex] = (ResultColumnType)column.GetXMLObject();
                itemIndex++;
            }
            return xmlItems;
        }

        public void SetFromXML(ResultColumnType[] xmlItems)
        {
            // Clearing first makes this a full replacement: a null or empty array leaves the
            // collection empty rather than keeping the old columns.
            Clear();
            if (xmlItems != null && xmlItems.Length > 0)
            {
                foreach (ResultColumnType xmlItem in xmlItems)
                {
                    WebLayoutResultColumn column = new WebLayoutResultColumn();
                    column.SetXMLObject(xmlItem);
                    this.Add(column);
                }
            }
        }
    }

    // Contains the objects needed to edit the mapView structures.  This structure
    // can be used in more than one place in a Web Layout.
    public class WebLayoutMapView : WebLayoutModelObject
    {
        // Property names
        public static string PROP_CENTERX = "CenterX";
        public static string PROP_CENTERY = "CenterY";
        public static string PROP_SCALE = "Scale";
        public static string PROP_USEMAPRESOURCEVIEW = "UseMapResourceView";

        /// <summary>
        /// Defaults to the map resource's own view, so a new instance writes no MapViewType. The
        /// scale of 1 and the zero center matter only once the flag is turned off.
        /// </summary>
        public WebLayoutMapView()
        {
            this.useMapResourceView = true;
            this.scale = 1;
        }

        public bool UseMapResourceView
        {
            get
            {
                return useMapResourceView;
            }
            set
            {
                SetProperty(ref useMapResourceView, value, PROP_USEMAPRESOURCEVIEW);
            }
        }

        public double CenterX
        {
            get
            {
                return this.centerX;
            }
            set
            {
                SetProperty(ref centerX, value, PROP_CENTERX);
            }
        }

        public double CenterY
        {
            get
            {
                return this.centerY;
            }
            set
            {
                SetProperty(ref centerY, value, PROP_CENTERY);
            }
        }

        public double Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                SetProperty(ref scale, value, PROP_SCALE);
            }
        }

        /// <summary>
        /// Returns null while useMapResourceView is true, meaning no explicit view is written;
        /// otherwise it copies the center and scale. For example, CenterX 10, CenterY 20 and Scale
        /// 5000 with the flag off give a MapViewType holding those three values.
        /// </summary>
        public virtual object GetXMLObject()
        {
            MapViewType mapView = null;
            if (!useMapResourceView)
            {
                mapView = new MapViewType();
                mapView.CenterX = this.centerX;
                mapView.CenterY = this.centerY;
                mapView.Scale = this.scale;
            }
            return mapView;
        }

        /// <summary>
        /// The inverse of GetXMLObject. A MapViewType turns the flag off and loads its values,
        /// while null or any other object turns the flag on and leaves the stored center and scale
        /// unchanged. Fields are written directly, not through the property setters.
        /// </summary>
        public virtual void SetXMLObject(object xmlObject)
        {
            if (xmlObject != null && xmlObject is MapViewType)
            {
                useMapResourceView = false;
                MapViewType xmlMapView = (MapViewType)xmlObject;
                this.centerX = xmlMapView.CenterX;
                this.centerY = xmlMapView.CenterY;
                this.scale = xmlMapView.Scale;
            }
            else
            {
                useMapResourceView = true;
            }
        }

        private bool useMapResourceView;
        private double centerX;
        private double centerY;
        private double scale;
    }
}
