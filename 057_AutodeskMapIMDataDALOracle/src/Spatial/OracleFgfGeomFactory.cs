using Autodesk.Map.IM.Graphic;
using System.Threading;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Spatial
{
    /// <summary>
    /// Oracle-specific implementation of <see cref="GeomFactory"/>.
    /// </summary>
    public class OracleFgfGeomFactory : GeomFactory
    {
        #region Fields

        private static OracleFgfGeomFactory SingleInstance;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="OracleFgfGeomFactory"/>.
        /// </summary>
        public OracleFgfGeomFactory()
        {
            // Only the first instance constructed becomes the singleton; later constructions leave
            // it unchanged, even when several threads race.
            Interlocked.CompareExchange(ref SingleInstance, this, null);
        }

        #endregion

        #region Public Properites

        /// <summary>
        /// Gets the single instance of <see cref="OracleFgfGeomFactory"/>.
        /// </summary>
        public static OracleFgfGeomFactory Instance
        {
            get
            {
                OracleFgfGeomFactory instance = SingleInstance;
                if (instance == null)
                {
                    // The new object registers itself through the constructor's CompareExchange,
                    // so reading the field afterwards yields whichever instance won.
                    new OracleFgfGeomFactory();
                    //Singleton set by initializer.
                    instance = SingleInstance;
                }
                return instance;
            }
        }

        #endregion

        #region Public Overridden Methods

        /// <summary>
        /// Gets the database type (e.g. OracleSpatial, SqlServerSpatial).
        /// </summary>
        /// <value>Database type.</value>
        public override string DatabaseType => "Oracle";

        /// <summary>
        /// Gets the geometry type (e.g. SDO_Geometry, FGF).
        /// </summary>
        /// <value>Geometry type.</value>
        public override string GeometryType => "FGF";

        /// <summary>
        /// Creates instance of <see cref="DatabaseValues"/> from given <see cref="Geometry"/>.
        /// </summary>
        /// <param name="coordinateSystem">Coordinate system of the <see cref="Geometry"/>.</param>
        /// <param name="numberOfDimensions">Number of dimensions of the <see cref="Geometry"/>.</param>
        /// <param name="geometry"><see cref="Geometry"/> instance.</param>
        /// <returns>Instance of OracleFgfDatabaseValues.</returns>
        public override DatabaseValues CreateDatabaseValues(
            ICsDescription coordinateSystem,
            int numberOfDimensions,
            Geometry geometry)
        {
            // The geometry is encoded to FGF immediately; the coordinate system and dimension
            // count are kept for later conversion to SQL.
            return new OracleFgfDatabaseValues(ConvertToFgf(geometry, numberOfDimensions), coordinateSystem, numberOfDimensions);
        }

        #endregion

    }
}
