/*
 * Defines the columns of an area-point geometry table: besides the base geometry columns, it adds
 * an angle-valued orientation column and an area-valued column, reusing the column names declared
 * by the point and polygon tables.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
  using Autodesk.Map.IM.Data.Properties;
  using Autodesk.Map.IM.Data.UnitSupport;

  /// <summary>
  /// Definition for the feature type AreaPoint
  /// </summary>
  internal class AreaPointFeatureTable : GeometryFeatureTable
  {
    internal AreaPointFeatureTable(FeatureClass featureClass)
      : base(featureClass)
    {
      // overwrite default orientation
      Attributes.Add(PointFeatureTable.DEFAULT_ORIENTATION_COLUMN, StructureResources.ColumnORIENTATIONCaption, StructureResources.ColumnORIENTATIONDescription, MeasuringUnitType.Angle, DataType.Number, 6, 3, false, featureClass.Connection.DefaultOrientation);
      // Unlike the orientation column, whose default comes from the connection, the area column
      // gets no default value.
      Attributes.Add(PolygonFeatureTable.DEFAULT_AREA_COLUMN, StructureResources.ColumnAREACaption, StructureResources.ColumnAREADescription, MeasuringUnitType.Area, DataType.Number, 20, 8, true, null);
    }
  }
}
