using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Spatial
{
    /// <summary>
    /// Oracle-specific implementation of <see cref="DatabaseValues"/>
    /// </summary>
    public class OracleFgfDatabaseValues : DatabaseValues
    {
        #region Fields

        /// <summary>
        /// FGF bytes as passed in; null and a zero-length array both count as a missing geometry.
        /// </summary>
        private readonly byte[] fgfGeometry;
        private readonly ICsDescription coordinateSystem;
        private readonly int numberOfDimensions;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="OracleFgfDatabaseValues"/>.
        /// </summary>
        /// <param name="fgfGeometry">FGF geometry as byte array.</param>
        /// <param name="coordinateSystem">Coordinate system description of the FGF geometry.</param>
        /// <param name="numberOfDimensions">Number of dimensions of the geometry.</param>
        public OracleFgfDatabaseValues(
            byte[] fgfGeometry,
            ICsDescription coordinateSystem,
            int numberOfDimensions)
        {
            this.fgfGeometry = fgfGeometry;
            this.coordinateSystem = coordinateSystem;
            this.numberOfDimensions = numberOfDimensions;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the fgf geometry.
        /// </summary>
        public byte[] FgfGeometry
        {
            get { return fgfGeometry; }
        }

        /// <summary>
        /// Builds <see cref="Geometry"/> instance from <see cref="OracleFgfDatabaseValues"/>.
        /// </summary>
        /// <returns>Geometry instance from <see cref="OracleFgfDatabaseValues"/>.</returns>
        public override Geometry BuildGeometry()
        {
            // Null or empty bytes give no geometry rather than an attempt to parse an empty
            // buffer.
            if (IsNullGeometry)
            {
                return null;
            }

            return OracleFgfGeomFactory.Instance.BuildGeometry(fgfGeometry);
        }

        /// <summary>
        /// Converts to SQL string expression that represents geometry.
        /// </summary>
        /// <returns>SQL string expression that represents geometry.</returns>
        public string ConvertToSqlString()
        {
            // Null geometry becomes the SQL literal null, so it can be embedded directly in a
            // statement.
            if (IsNullGeometry)
            {
                return "null";
            }

            Geometry geometry = BuildGeometry();
            // Conversion to SQL goes through the native spatial factory: the FGF is parsed to a
            // Geometry and re-encoded with the stored coordinate system and dimension count. The
            // cast relies on that factory returning OracleSpatialDatabaseValues.
            OracleSpatialDatabaseValues dbValues = (OracleSpatialDatabaseValues)((GeomFactory)OracleSpatialGeomFactory.Instance).CreateDatabaseValues(coordinateSystem, numberOfDimensions, geometry);
            return dbValues.ConvertToSqlString();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Gets whether the geometry is missing or empty.
        /// </summary>
        public override bool IsNullGeometry
        {
            get
            {
                return fgfGeometry == null || fgfGeometry.Length == 0;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the FGF geometry.
        /// </summary>
        /// <returns>The FGF geometry.</returns>
        public override byte[] BuildFgfGeometry()
        {
            // A zero-length array is normalised to null; a null array is returned as null, and any
            // other array is returned as the same instance.
            if (fgfGeometry != null && fgfGeometry.Length == 0)
            {
                return null;
            }

            return fgfGeometry;
        }

        /// <summary>
        /// Returns the string representation of the <see cref="OracleFgfDatabaseValues"/> instance.
        /// </summary>
        /// <returns>The string representation of the <see cref="OracleFgfDatabaseValues"/> instance.</returns>
        protected override string InternalToString()
        {
            // ToString produces SQL text, so it parses and converts the whole geometry each time
            // it is called.
            return ConvertToSqlString();
        }

        /// <summary>
        /// Gets the coordinate system
        /// </summary>
        public ICsDescription CoordinateSystem
        {
            get { return coordinateSystem; }
        }

        /// <summary>
        /// Gets the number of dimensions.
        /// </summary>
        public int NumberOfDimensions
        {
            get { return numberOfDimensions; }
        }
        #endregion
    }
}
