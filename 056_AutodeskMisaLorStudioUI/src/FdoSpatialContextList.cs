/*
 * Plain data classes that XmlSerializer maps to and from a spatial-context list document: a root
 * with a provider name and repeated spatial contexts, each holding naming, coordinate system,
 * extent and tolerance data. Only the coordinate system WKT property has logic, filling itself
 * from Name when it is given an empty string.
 */
namespace Autodesk.MisaLor.Studio.UI
{
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class FdoSpatialContextList {
        
        public string ProviderName;
        
        /// <summary>
        /// The element name on an array puts each item as a sibling SpatialContext element directly
        /// under the root, with no wrapping element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SpatialContext")]
        public FdoSpatialContextListSpatialContext[] SpatialContext;
    }

    public partial class FdoSpatialContextListSpatialContext {
        
        public string Name;
        
        public string Description;
        
        public string CoordinateSystemName;
        
        private string wkt;
        
        public FdoSpatialContextListSpatialContextExtentType ExtentType;
        
        public FdoSpatialContextListSpatialContextExtent Extent;
        
        public double XYTolerance;
        
        public double ZTolerance;
        
        /// <summary>
        /// Serialized as an attribute, and with a default of false the serializer leaves it out
        /// when it is false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsActive;

        public string CoordinateSystemWkt
        {
            get { return this.wkt; }
            set
            {
                this.wkt = value;
                // Only an empty, non-null string triggers conversion, and Name must already be set
                // when this setter runs; null or non-empty text is kept as given.
                if (this.wkt != null && this.wkt.Length == 0 && this.Name != null)
                {
                    try
                    {
                        // If the conversion throws, the empty string stays stored.
                        this.wkt = Autodesk.Gis.CoordinateSystems.MapCoordinateSystem.ConvertCoordinateSystemCodeToWkt(this.Name);
                    }
                    catch (System.Exception)
                    {
                        // Be forgiving about failure to convert a given code/Name from the old FDO system to a WKT.
                    }
                }
            }
        }
    }

    public partial class FdoSpatialContextListSpatialContextExtent {
        
        public FdoSpatialContextListSpatialContextExtentLowerLeftCoordinate LowerLeftCoordinate;
        
        public FdoSpatialContextListSpatialContextExtentUpperRightCoordinate UpperRightCoordinate;
    }

    public partial class FdoSpatialContextListSpatialContextExtentLowerLeftCoordinate {
        
        /// <summary>
        /// Coordinates are kept as strings, so extent values are carried as text and not parsed.
        /// </summary>
        public string X;
        
        public string Y;
        
        public string Z;
        
        public string M;
    }

    public partial class FdoSpatialContextListSpatialContextExtentUpperRightCoordinate {
        
        public string X;
        
        public string Y;
        
        public string Z;
        
        public string M;
    }
}
