using System.IO;
using System.Xml.Xsl;
using System.Collections;

namespace Autodesk.MisaLor.Studio.Fdo
{
    /// <summary>
    /// RFP configuration
    /// </summary>
    public partial class RfpConfiguration
    {
        /// <summary>
        /// Untyped list of image entries; the getter hands out the live list, so callers add images
        /// in place and must cast when reading.
        /// </summary>
        private ArrayList images;
        SpatialContextsConfiguration spatialContexts;

        public RfpConfiguration()
        {
            images = new ArrayList();
            spatialContexts = new SpatialContextsConfiguration();
        }

        public ArrayList Images
        {
            get
            {
                return images;
            }
        }
        public SpatialContextsConfiguration SpatialContextsConfiguration
        {
            get
            {
                return spatialContexts;
            }
        }
    }

    /// <summary>
    /// Configuration of a single raster image and its georeference
    /// </summary>
    public class RasterImageConfig
    {
        /// <summary>
        /// File name of this image
        /// </summary>
        protected string name;

        /// <summary>
        /// Georeference for this image
        /// </summary>
        protected GeoReference geoReference;

        public RasterImageConfig()
        {
            name = null;
            // Each image starts with the identity georeference of the default GeoReference
            // constructor; the property has no setter, so callers edit this instance.
            geoReference = new GeoReference();
        }

        ///<summary>
        /// Image file path
        ///</summary>
        public string Name
        {
            set { this.name = value; }
            get { return this.name; }
        }

        ///<summary>
        /// The georeference of the image
        ///</summary>
        public GeoReference GeoReference
        {
            get { return this.geoReference; }
        }
    };
}
