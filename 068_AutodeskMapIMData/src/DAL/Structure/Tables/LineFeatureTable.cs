/*
 * Adds the length columns for a line feature class on top of the FID and GEOM columns from its
 * base tables. The number of length columns depends on the class's Dimensions.
 */
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// Auto-generated line feature table with length column (one for 2D dimensions and two for 3D dimensions)
    /// </summary>
    internal class LineFeatureTable : GeometryFeatureTable
    {
        /// <summary>
        /// Column names are public so CollectionFeatureTable can add the same length columns.
        /// </summary>
        public static readonly string DEFAULT_LENGTH_COLUMN = "LENGTH";

        public static readonly string DEFAULT_LENGTH2D_COLUMN = "LENGTH2D";

        public static readonly string DEFAULT_LENGTH3D_COLUMN = "LENGTH3D";
        #region Constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="LineFeatureTable"/> class.
		/// </summary>
        /// <param name="featureClass">The feature class.</param>
        public LineFeatureTable(FeatureClass featureClass)
            : base(featureClass)
        {
            // Only Dimensions equal to 2 gives the single LENGTH column; any other value, such as
            // 3, gives LENGTH2D and LENGTH3D instead.
            if (2 == this.FeatureClass.Dimensions)
            {
                // All length columns are nullable Number(20,8) values in Length units, allowing up
                // to 12 digits before the decimal point and 8 after.
                this.Attributes.Add(
                    LineFeatureTable.DEFAULT_LENGTH_COLUMN,
                    StructureResources.ColumnLENGTHCaption, StructureResources.ColumnLENGTHDescription,
                    MeasuringUnitType.Length,
                    DataType.Number, 20, 8, true);
            }
            else
            {
                this.Attributes.Add(
                    LineFeatureTable.DEFAULT_LENGTH2D_COLUMN,
                    StructureResources.ColumnLENGTH2DCaption, StructureResources.ColumnLENGTH2DDescription,
                    MeasuringUnitType.Length,
                    DataType.Number, 20, 8, true);

                this.Attributes.Add(
                    LineFeatureTable.DEFAULT_LENGTH3D_COLUMN,
                    StructureResources.ColumnLENGTH3DCaption, StructureResources.ColumnLENGTH3DDescription,
                    MeasuringUnitType.Length,
                    DataType.Number, 20, 8, true);
            }
        }
        #endregion
    }
}
