using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// Auto-generated polygon feature table with area column
    /// </summary>
    internal class PolygonFeatureTable : GeometryFeatureTable
    {
        #region Constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="PolygonFeatureTable"/> class.
		/// </summary>
        /// <param name="featureClass">The feature class.</param>
        public PolygonFeatureTable(FeatureClass featureClass)
            : base(featureClass)
        {
            // AREA has precision 20 and scale 8, so it holds up to 12 integer digits, and it is
            // nullable.
            this.Attributes.Add(
                    PolygonFeatureTable.DEFAULT_AREA_COLUMN,
                    StructureResources.ColumnAREACaption, StructureResources.ColumnAREADescription,
                    MeasuringUnitType.Area,
                    DataType.Number, 20, 8, true);
        } 
        #endregion

        /// <summary>
        /// CollectionFeatureTable reuses this name for the area of its polygons.
        /// </summary>
        public static readonly string DEFAULT_AREA_COLUMN = "AREA";
    }
}
