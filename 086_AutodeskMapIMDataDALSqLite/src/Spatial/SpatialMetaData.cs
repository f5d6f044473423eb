/*
 * An immutable record of one geometry column's spatial settings: the table and column name, the
 * coordinate system and an optional tolerance. All four values are set once by the internal
 * constructor and are exposed as read-only properties.
 */
namespace Autodesk.Map.IM.Data.DAL.SqLite.Spatial
{
    using Autodesk.Map.IM.Graphic;

    public class SpatialMetaData
    {
        private readonly string tableName;
        private readonly string columnName;
        private readonly ICsDescription coordinateSystem;
        /// <summary>
        /// Nullable, so a record can carry no tolerance, although the shown caller always supplies
        /// one.
        /// </summary>
        private readonly decimal? spatialTolerance;

        /// <summary>
        /// Only this assembly can create instances; the structure support builds one after writing
        /// the catalog rows and attaches it to the attribute.
        /// </summary>
        internal SpatialMetaData(string tableName, string columnName, ICsDescription coordinateSystem, decimal? spatialTolerance)
        {
            this.tableName = tableName;
            this.columnName = columnName;
            this.coordinateSystem = coordinateSystem;
            this.spatialTolerance = spatialTolerance;
        }

        public string Table
        {
            get { return this.tableName; }
        }

        public string Column
        {
            get { return this.columnName; }
        }

        public ICsDescription CoordinateSystem
        {
            get { return this.coordinateSystem; }
        }

        public decimal? SpatialTolerance
        {
            get { return this.spatialTolerance; }
        }
    }
}
