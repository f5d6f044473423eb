/*
 * Adds point columns to a table that already has FID and GEOM: a required ORIENTATION, an optional
 * QUALITY and, for classes with Dimensions 2, a Z elevation column.
 */
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// Auto-generated feature table with geometry column and possibly elevation column (depending on dimensions of feature class)
    /// </summary>
    internal class PointFeatureTable : GeometryFeatureTable
    {
        #region Constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="PointFeatureTable"/> class.
		/// </summary>
        /// <param name="featureClass">The feature class.</param>
        internal PointFeatureTable(FeatureClass featureClass)
            : base(featureClass)
        {
            // Number(6,3) holds values up to 999.999 with three decimals. Because the column is
            // not nullable, it defaults to the connection's DefaultOrientation.
            this.Attributes.Add(
                    PointFeatureTable.DEFAULT_ORIENTATION_COLUMN,
                    StructureResources.ColumnORIENTATIONCaption, StructureResources.ColumnORIENTATIONDescription,
                    MeasuringUnitType.Angle,
                    DataType.Number, 6, 3, false, featureClass.Connection.DefaultOrientation);

            // Z is added only when Dimensions is exactly 2; any other value, such as 3, skips it.
            if (2 == this.FeatureClass.Dimensions)
            {
                this.Attributes.Add(
                    PointFeatureTable.DEFAULT_ELEVATION_COLUMN,
                    StructureResources.ColumnELEVATIONCaption, StructureResources.ColumnELEVATIONDescription,
                    MeasuringUnitType.Unknown,
                    DataType.Number, 20, 8, true);
            }

            // Scale 0 makes QUALITY a nullable whole number of up to 10 digits.
            this.Attributes.Add(
                    PointFeatureTable.DEFAULT_QUALITY_COLUMN,
                    StructureResources.ColumnQUALITYCaption, StructureResources.ColumnQUALITYDescription,
                    MeasuringUnitType.Unknown,
                    DataType.Number, 10, 0, true);
        }
        #endregion

        /// <summary>
        /// Names are public so CollectionFeatureTable reuses them for its point columns.
        /// </summary>
        public static readonly string DEFAULT_ORIENTATION_COLUMN = "ORIENTATION";

        public static readonly string DEFAULT_ELEVATION_COLUMN = "Z";

        public static readonly string DEFAULT_QUALITY_COLUMN = "QUALITY";
    }
}
