using System.Collections.Generic;
using System.Xml.Xsl;
using System.Collections;

namespace Autodesk.MisaLor.Studio.Fdo
{
    /// <summary>
    /// Collection of spatial context configurations
    /// </summary>
    public class SpatialContextsConfiguration
    {
        /// <summary>
        /// Untyped list: nothing checks that entries are SpatialContextConfiguration, so readers
        /// must cast and may meet other types.
        /// </summary>
        private ArrayList spatialContexts;

        public SpatialContextsConfiguration()
        {
            spatialContexts = new System.Collections.ArrayList();
        }

        ///<summary>
        /// List of SpatialContextConfiguration defining the spatial contexts
        ///</summary>
        public ArrayList SpatialContexts
        {
            // Returns the live list with no setter; callers add and remove in place, and changes
            // are seen by every holder of this object.
            get { return spatialContexts; }
        }
    };

    public class SpatialContextConfiguration
    {
        private string name;
        private string description;
        private string coordinateSystem;
        private string coordinateSystemWkt;
        private Envelope envelope;
        private double xyTolerance;
        private double zTolerance;
        private bool isStaticExtentType;

        /// <summary>
        /// Strings stay null until set, both tolerances start at 0, and the extent is static unless
        /// changed.
        /// </summary>
        public SpatialContextConfiguration()
        {
            coordinateSystemWkt = null;
            coordinateSystem = null;
            description = null;
            name = null;
            // Envelope has no setter, so this instance is the one callers read and modify for the
            // life of the object.
            envelope = new Envelope();
            isStaticExtentType = true;
            zTolerance = 0.0;
            xyTolerance = 0.0;
        }

        public string Name
        {
            set { this.name = value; }
            get { return this.name; }
        }

        public string Description
        {
            set { this.description = value; }
            get { return this.description; }
        }

        public string CoordinateSystem
        {
            set { this.coordinateSystem = value; }
            get { return this.coordinateSystem; }
        }

        public string CoordinateSystemWkt
        {
            set { this.coordinateSystemWkt = value; }
            get { return this.coordinateSystemWkt; }
        }

        public Envelope Envelope
        {
            get { return envelope; }
        }

        public double XYTolerance
        {
            set { this.xyTolerance = value; }
            get { return this.xyTolerance; }
        }

        public double ZTolerance
        {
            set { this.zTolerance = value; }
            get { return this.zTolerance; }
        }

        public bool IsStaticExtentType
        {
            set
            {
                this.isStaticExtentType = value;
            }
            get { return this.isStaticExtentType; }
        }
    };

    /// <summary>
    /// Configuration for initializing an ODBC connection
    /// </summary>
    public partial class OdbcConfiguration
    {
        private string schemaName;
        /// <summary>
        /// Untyped list of feature class entries; no element type is enforced, so readers must
        /// cast.
        /// </summary>
        private ArrayList featureClasses;
        private SpatialContextsConfiguration spatialContexts;

        public OdbcConfiguration()
        {
            schemaName = null;
            featureClasses = new System.Collections.ArrayList();
            // Created here and exposed without a setter, so spatial contexts are filled in place
            // rather than replaced.
            spatialContexts = new SpatialContextsConfiguration();
        }


        ///<summary>
        /// Specifies the name to give to the FDO schema at run time. 
        /// If the DataCacheSchema feature describe schema command is used, this name will be 
        /// used as a prefix, with each feature class name, resulting in the schema being 
        /// used to describe names of the form: SchemaName:FeatureClassName.
        ///</summary>
        public string SchemaName
        {
            set { this.schemaName = value; }
            get { return this.schemaName; }
        }

        /// <summary>
        /// Live list with no setter; callers add feature classes to this instance.
        /// </summary>
        public ArrayList FeatureClasses
        {
            get { return featureClasses; }
        }

        public SpatialContextsConfiguration SpatialContextsConfiguration
        {
            get { return spatialContexts; }
        }
    };

    public class OdbcConfigFeatureClass
    {
        private string table;
        private string name;
        private string xColumn;
        private string yColumn;
        private string zColumn;
        private string geometryPropertyName;
        private string coordSysCode;
        private ArrayList properties;

        /// <summary>
        /// Every string, coordSysCode included, starts null; Properties starts as an empty untyped
        /// list.
        /// </summary>
        public OdbcConfigFeatureClass()
        {
            this.table = null;
            this.name = null;
            this.xColumn = null;
            this.yColumn = null;
            this.zColumn = null;
            this.geometryPropertyName = null;
            this.properties = new ArrayList();
        }

        ///<summary>
        /// Specifies the unqualified physical table name as it exists in the data source.
        ///</summary>
        public string Table
        {
            set { this.table = value; }
            get { return this.table; }
        }

        ///<summary>
        /// Specifies the logical feature class name that FDO will use to access it.
        ///</summary>
        public string Name
        {
            set { this.name = value; }
            get { return this.name; }
        }

        ///<summary>
        /// Specifies the name of the column containing the X locations of individual 2D points and/or
        /// 3D geometries.
        ///</summary>
        public string XColumn
        {
            set { this.xColumn = value; }
            get { return this.xColumn; }
        }

        ///<summary>
        /// Specifies the name of the column containing the Y locations of individual 2D points and/or
        /// 3D geometries.
        ///</summary>
        public string YColumn
        {
            set { this.yColumn = value; }
            get { return this.yColumn; }
        }

        ///<summary>
        /// Specifies the name of the column containing the Z locations of individual 3D geometries. If
        /// present, any 2D geometries will be converted to 3D by setting their Z coordinates to a value
        /// of zero.
        ///</summary>
        public string ZColumn
        {
            set { this.zColumn = value; }
            get { return this.zColumn; }
        }

        ///<summary>
        /// Specifies the name of the geometry property. This name applies to both the logical and
        /// physical names of the columns defined for the XML node FeatureClass/Properties/GeometricProperty 
        /// where the attribute semantic has the value PrimaryGeometry.
        ///</summary>
        public string GeometryPropertyName
        {
            set { this.geometryPropertyName = value; }
            get { return this.geometryPropertyName; }
        }

        ///<summary>
        /// Specifies the name of the spatial context to be used if the table is mapped to a feature class
        /// with a geometric property.
        ///</summary>
        public string CoordSysCode
        {
            set { this.coordSysCode = value; }
            get { return this.coordSysCode; }
        }

        /// <summary>
        /// Live list with no setter; no element type is checked, so readers must cast.
        /// </summary>
        public ArrayList Properties
        {
            get { return properties; }
        }
    };

    public class OdbcConfigProperty
    {
        private string name;
        private string column;
        private bool isKey;
        private int fdoDataType;

        /// <summary>
        /// isKey starts false and fdoDataType 0 through default field values; only the strings are
        /// set here explicitly.
        /// </summary>
        public OdbcConfigProperty()
        {
            name = null;
            column = null;
        }

        ///<summary>
        /// Specifies the logical property name that will be used for both the logical and physical names
        /// of the defined missing column.
        ///</summary>
        public string Name
        {
            set { this.name = value; }
            get { return this.name; }
        }

        ///<summary>
        /// Specifies the name of a column defined in the data table along with the requested data type for
        /// the target property.
        ///</summary>
        public string Column
        {
            set { this.column = value; }
            get { return this.column; }
        }

        ///<summary>
        /// Specifies whether this column is a key column.
        ///</summary>
        public bool IsKey
        {
            set
            {
                this.isKey = value;
            }
            get { return this.isKey; }
        }

        ///<summary>
        /// Specifies the corresponding FDO data type for this property.
        ///</summary>
        public int FdoDataType
        {
            set { this.fdoDataType = value; }
            get { return this.fdoDataType; }
        }
    };
}
