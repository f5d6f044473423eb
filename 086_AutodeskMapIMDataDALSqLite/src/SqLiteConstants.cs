namespace Autodesk.Map.IM.Data.DAL.SqLite
{
  /// <summary>
  /// Some constants used in the implementation
  /// </summary>
  /// <remarks>Maybe these constants could be made part of API it these will need tn be exposed publicly</remarks>
  public class SqLiteConstants
  {
    /// <summary>
    /// The file parameter name
    /// </summary>
    public const string FileParameterName = "File";

    /// <summary>
    /// The UseFdoMetadata parameter name
    /// </summary>
    public const string UseFdoMetadataParameterName = "UseFdoMetadata";

    /// <summary>
    /// Name of the sequence SqLiteFidGetter uses when more than one fid is requested at a time.
    /// </summary>
    internal const string FID_SEQUENCE_NAME = "tb_ufid_s";
    internal const string AutoLabelGroupName = "AutoLabelGroup";

    /// <summary>
    /// SQLite's special file name that opens a database held only in memory instead of in a file.
    /// </summary>
    internal const string InMemoryDatabase = ":memory:";

    /// <summary>
    /// Geometry format name written to and compared with the geometry_format column.
    /// </summary>
    internal static readonly string FgfGeometryFormat = "FGF";

    /// <summary>
    /// The name of the Geometry Columns table
    /// (In FDO this is a view)
    /// </summary>
    public static readonly string GeometryColumnsTableName = "geometry_columns";

    /// <summary>
    /// The name of the F_TABLE_NAME columns in the <see cref="GeometryColumnsTableName"/> table
    /// </summary>
    public static readonly string GeometryColumnsTableFTableNameColumnName = "f_table_name";

    /// <summary>
    /// The name of the F_GEOMETRY_COLUMN columns in the <see cref="GeometryColumnsTableName"/> table.
    /// </summary>
    public static readonly string GeometryColumnsFGeometryColumnColumnName = "f_geometry_column";

    /// <summary>
    /// The name of the GEOMETRY_TYPE columns in the <see cref="GeometryColumnsTableName"/> table.
    /// </summary>
    public static readonly string GeometryColumnsGeometryTypeColumnName = "geometry_type";

    /// <summary>
    /// The name of the GEOMETRY_DETTYPE columns in the <see cref="GeometryColumnsTableName"/> table.
    /// </summary>
    public static readonly string GeometryColumnsGeometryDettypeColumnName = "geometry_dettype";

    /// <summary>
    /// The name of the COORD_DIMENSION columns in the <see cref="GeometryColumnsTableName"/> table.
    /// </summary>
    public static readonly string GeometryColumnsCoordDimensionColumnName = "coord_dimension";

    /// <summary>
    /// The name of the SRID columns in the <see cref="GeometryColumnsTableName"/> table.
    /// </summary>
    public static readonly string GeometryColumnsSridColumnName = "srid";

    /// <summary>
    /// The name of the GEOMETRY_FORMAT columns in the <see cref="GeometryColumnsTableName"/> table.
    /// </summary>
    public static readonly string GeometryColumnsGeometryFormatColumnName = "geometry_format";

    /// <summary>
    /// The name of the FDO Columns table.
    /// The FDO columns table is a usersimplemented meta table.
    /// </summary>
    public static readonly string FdoColumnsTableName = "fdo_columns";

    /// <summary>
    /// The name of the F_TABLE_NAME columns in the <see cref="FdoColumnsTableName"/> table.
    /// </summary>
    public static readonly string FdoColumnsFTableNameColumnName = "f_table_name";

    /// <summary>
    /// The name of the F_COLUMN_NAME columns in the <see cref="FdoColumnsTableName"/> table.
    /// </summary>
    public static readonly string FdoColumnsFColumnNameColumnName = "f_column_name";

    /// <summary>
    /// The name of the F_COLUMN_DESC columns in the <see cref="FdoColumnsTableName"/> table.
    /// </summary>
    public static readonly string FdoColumnsFColumnDescColumnName = "f_column_desc";

    /// <summary>
    /// The name of the FDO_DATA_TYPE columns in the <see cref="FdoColumnsTableName"/> table.
    /// </summary>
    public static readonly string FdoColumnsFdoDataTypeColumnName = "fdo_data_type";

    /// <summary>
    /// The name of the FDO_DATA_DETAILS columns in the <see cref="FdoColumnsTableName"/> table.
    /// In FDO this column is editable with a specialized dataproperty editor.
    /// </summary>
    public static readonly string FdoColumnsFdoDataDetailsColumnName = "fdo_data_details";

    /// <summary>
    /// The name of the FDO_DATA_LENGTH columns in the <see cref="FdoColumnsTableName"/> table.
    /// </summary>
    public static readonly string FdoColumnsFdoDataLengthColumnName = "fdo_data_length";

    /// <summary>
    /// The name of the FDO_DATA_PRECISION columns in the <see cref="FdoColumnsTableName"/> table.
    /// </summary>
    public static readonly string FdoColumnsFdoDataPrecisionColumnName = "fdo_data_precision";

    /// <summary>
    /// The name of the FDO_DATA_SCALE columns in the <see cref="FdoColumnsTableName"/> table.
    /// </summary>
    public static readonly string FdoColumnsFdoDataScaleColumnName = "fdo_data_scale";

    /// <summary>
    /// The name of the Sr System Reference (Coordinate Systems definition) table.
    /// </summary>
    public static readonly string SpatialRefSysTableName = "spatial_ref_sys";

    /// <summary>
    /// The name of the SRID columns in the <see cref="SpatialRefSysTableName"/> table.
    /// </summary>
    public static readonly string SpatialRefSysSridColumnName = "srid";

    /// <summary>
    /// The name of the SR_NAME columns in the <see cref="SpatialRefSysTableName"/> table.
    /// </summary>
    public static readonly string SpatialRefSysSrNameColumnName = "sr_name";

    /// <summary>
    /// The name of the AUTH_NAME columns in the <see cref="SpatialRefSysTableName"/> table.
    /// </summary>
    public static readonly string SpatialRefSysAuthNameColumnName = "auth_name";

    /// <summary>
    /// The name of the AUTH_SRID columns in the <see cref="SpatialRefSysTableName"/> table.
    /// </summary>
    public static readonly string SpatialRefSysAuthSridColumnName = "auth_srid";

    /// <summary>
    /// The name of the SRTEXT columns in the <see cref="SpatialRefSysTableName"/> table.
    /// </summary>
    public static readonly string SpatialRefSysSrtextColumnName = "srtext";

    /// <summary>
    /// The name of the SR_XYTOL columns in the <see cref="SpatialRefSysTableName"/> table.
    /// </summary>
    public static readonly string SpatialRefSysSrXYTolColumnName = "sr_xytol";

    /// <summary>
    /// The name of the SR_ZTOL columns in the <see cref="SpatialRefSysTableName"/> table.
    /// </summary>
    public static readonly string SpatialRefSysSrZTolColumnName = "sr_ztol";
  }
}
