/*
 * Lazily creates one shared factory that turns Geometry objects into SqlServerFgfDatabaseValues
 * holding FGF bytes, picking the SQL Server geography type for non-Cartesian coordinate systems.
 */
using System.Threading;

using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Spatial
{
    public class SqlServerFgfGeomFactory : GeomFactory
    {
        public SqlServerFgfGeomFactory()
        {
            // Only the first instance built is published, so racing threads in Instance all end up
            // with the same object.
            Interlocked.CompareExchange(ref SingleInstance, this, null);
        }

        private static SqlServerFgfGeomFactory SingleInstance;
        public static SqlServerFgfGeomFactory Instance
        {
            get
            {
                SqlServerFgfGeomFactory instance = SingleInstance;
                if (instance == null)
                {
                    // The constructor registers itself, so the field is read again rather than
                    // keeping this object.
                    new SqlServerFgfGeomFactory();
                    instance = SingleInstance;
                }
                return instance;
            }
        }

        public override string DatabaseType
        {
            get { return "SQL Server"; }
        }

        public override string GeometryType
        {
            get { return "FGF"; }
        }

        public override DatabaseValues CreateDatabaseValues(ICsDescription coordinateSystem, int numberOfDimensions, Geometry geometry)
        {
            // A null coordinate system always yields the geometry type.
            bool geography = coordinateSystem != null && !SqlServerDatabaseInfo.GetIsCarthesian(coordinateSystem.Wkt);
            return CreateDatabaseValues(coordinateSystem, numberOfDimensions, geometry, geography);
        }

        public DatabaseValues CreateDatabaseValues(ICsDescription coordinateSystem, int numberOfDimensions, Geometry geometry, bool useGeography)
        {
            // A null geometry gives null FGF bytes, which the values object reports as a null
            // geometry.
            return new SqlServerFgfDatabaseValues(geometry == null ? null : ConvertToFgf(geometry, numberOfDimensions),
                                                  coordinateSystem, useGeography);
        }
    }
}
