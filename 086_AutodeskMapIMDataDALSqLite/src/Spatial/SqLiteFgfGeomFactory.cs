/*
 * A SQLite geometry factory that stores geometries as FGF bytes; CreateDatabaseValues converts a
 * Geometry with the base class converter and wraps the resulting bytes. A shared instance lives in
 * a static field. The first object constructed, on any thread, is stored there through
 * CompareExchange, and later constructions leave the field unchanged.
 */
namespace Autodesk.Map.IM.Data.DAL.SqLite.Spatial
{
    using Autodesk.Map.IM.Graphic;
    using System.Threading;

    public class SqLiteFgfGeomFactory : GeomFactory
    {
        private static SqLiteFgfGeomFactory SingleInstance;

        public SqLiteFgfGeomFactory()
        {
            Interlocked.CompareExchange(ref SingleInstance, this, null);
        }

        public static SqLiteFgfGeomFactory Instance
        {
            get
            {
                SqLiteFgfGeomFactory factory = SingleInstance;
                if (factory == null)
                {
                    // Constructing registers the new object only if the field is still null;
                    // rereading the field then returns whichever instance won a race.
                    new SqLiteFgfGeomFactory();
                    factory = SingleInstance;
                }
                return factory;
            }
        }

        public override string DatabaseType
        {
            get
            {
                return "SQLite";
            }
        }

        public override string GeometryType
        {
            get
            {
                return "FGF";
            }
        }

        public override DatabaseValues CreateDatabaseValues(ICsDescription coordinateSystem, int numberOfDimensions, Geometry geometry)
        {
            // The coordinate system argument is not used here; only the dimension count goes into
            // the conversion.
            return new SqLiteFgfDatabaseValues(base.ConvertToFgf(geometry, numberOfDimensions));
        }
    }
}
