/*
 * Adds the GEOM geometry column to each table derived from this class. After the table is created,
 * it registers spatial metadata and a spatial index for that column. Create defers to
 * FeatureTable.Create first and does the spatial work only if that succeeds.
 */
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// Auto-generated feature table with geometry column 
    /// </summary>
    internal abstract class GeometryFeatureTable : AttributeFeatureTable
    {
        #region Constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="GeometryFeatureTable"/> class.
		/// </summary>
        /// <param name="featureClass">The feature class.</param>
        protected GeometryFeatureTable( FeatureClass featureClass )
            : base( featureClass )
        {
            // GEOM is nullable, so rows may be stored without geometry.
            this.Attributes.Add( GeometryFeatureTable.DEFAULT_GEOMETRY_COLUMN, 
                StructureResources.ColumnGEOMCaption, StructureResources.ColumnGEOMDescription, 
                MeasuringUnitType.Unknown, 
                DataType.Geometry, true );
        }
        #endregion

        #region Public fields
        /// <summary>
        /// The same name is used to add the column here and to find it again in Create, so both
        /// stay consistent.
        /// </summary>
        public static string DEFAULT_GEOMETRY_COLUMN = "GEOM";
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns> True/False indicating success.</returns>
        public override bool Create()
        {
            if (!base.Create())
                return false;

            IStructureSupport structureSupport = 
            Factory.GetInstance(this.FeatureClass.Connection).
            CreateStructureSupport(this.FeatureClass.Connection);

            Autodesk.Map.IM.Data.DAL.Schema.IAttribute geomAttribute = null;
            // The name match is case-sensitive. If no attribute named GEOM is found, Create still
            // returns true without spatial metadata or an index.
            foreach (Autodesk.Map.IM.Data.DAL.Schema.IAttribute att in this.ITable.Attributes)
            {
                if (string.Equals(GeometryFeatureTable.DEFAULT_GEOMETRY_COLUMN,att.Name,System.StringComparison.InvariantCulture))
                {
                    geomAttribute = att;
                    break;
                }
            }

            if (geomAttribute != null)
            {
                // Metadata is written before the index is built; keep this order.
                structureSupport.CreateOrReplaceSpatialMetaData(geomAttribute);
                structureSupport.CreateOrReplaceSpatialIndex(geomAttribute);
            }

            return true;
        }
        #endregion

        #region Spatial Fields

        /// <summary>
        /// Fixed spatial defaults: an index name suffix, a tolerance of 0.0005, and coordinate
        /// bounds from -10 to 1000000 for X and Y and from -10 to 10000 for Z.
        /// </summary>
        public readonly string SFX_SPATIAL_INDEX = "_S";
        public readonly double DEFAULT_TOLERANCE = 0.0005;
        public readonly string DEFAULT_SRID = "NULL";
        public readonly string DEFAULT_SPATIAL_MASK = "anyinteract";
        public readonly double DEFAULT_SPATIAL_MAX_X = 1000000;
        public readonly double DEFAULT_SPATIAL_MAX_Y = 1000000;
        public readonly double DEFAULT_SPATIAL_MAX_Z = 10000;
        public readonly double DEFAULT_SPATIAL_MIN_X = -10;
        public readonly double DEFAULT_SPATIAL_MIN_Y = -10;
        public readonly double DEFAULT_SPATIAL_MIN_Z =  -10;
        #endregion
    }
}
