/*
 * Builds the column list for a collection feature class, whose rows can carry point, area and line
 * data in one table. On top of FID and GEOM from the base constructors, it adds the point columns
 * ORIENTATION, Z and QUALITY, the polygon column AREA and the line length columns. It reuses the
 * column-name constants of PointFeatureTable, PolygonFeatureTable and LineFeatureTable, so the
 * names match those tables. Whether Z appears, and which length columns appear, depends on the
 * feature class's Dimensions.
 */
using Autodesk.Map.IM.Data.DAL.Structure.Dictionary;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    internal class CollectionFeatureTable : GeometryFeatureTable
    {
        /// <summary>
        /// Columns are added in a fixed order after the base constructors have added FID and GEOM.
        /// ORIENTATION is the only non-nullable column added here, so it takes the connection's
        /// DefaultOrientation as its default.
        /// </summary>
        internal CollectionFeatureTable(FeatureClass featureClass)
            : base(featureClass)
        {
            // attributes of Points in Collection (if they exist)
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

            // QUALITY is a whole-number column: precision 10, scale 0, nullable.
            this.Attributes.Add(
                    PointFeatureTable.DEFAULT_QUALITY_COLUMN,
                    StructureResources.ColumnQUALITYCaption, StructureResources.ColumnQUALITYDescription,
                    MeasuringUnitType.Unknown,
                    DataType.Number, 10, 0, true, null);
            
            // attributes of Areas in Collection (if they exist)
            this.Attributes.Add(
                    PolygonFeatureTable.DEFAULT_AREA_COLUMN,
                    StructureResources.ColumnAREACaption, StructureResources.ColumnAREADescription,
                    MeasuringUnitType.Area,
                    DataType.Number, 20, 8, true);

            // attributes of Lines in Collection (if they exist)
            if (2 == this.FeatureClass.Dimensions)
            {
                // A class with Dimensions 2 gets one LENGTH column; any other value falls to the
                // else branch and gets LENGTH2D and LENGTH3D instead.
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
    }
}
