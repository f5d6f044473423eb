namespace Autodesk.Map.IM.Data.Provider;

/// <summary>
/// Data Type of the TBDbParameter for Oracle, MySql, and other data providers.
/// </summary>
public enum DbDataType
{
    /// <summary>
    /// Boolean.
    /// </summary>
    Boolean,

    /// <summary>
    /// BLOB.
    /// </summary>
    BLOB,

    /// <summary>
    /// Byte.
    /// </summary>
    Byte,

    /// <summary>        
    /// CLOB.
    /// </summary>
    CLOB,

    /// <summary>
    /// Date time.
    /// </summary>
    DateTime,

    /// <summary>
    /// Double.
    /// </summary>
    Double,

    /// <summary>
    /// Int16.
    /// </summary>
    Int16,

    /// <summary>
    /// Int32.
    /// </summary>
    Int32,

    /// <summary>
    /// Int64.
    /// </summary>
    Int64,

    /// <summary>
    /// Single.
    /// </summary>
    Single,

    /// <summary>
    /// String.
    /// </summary>
    String,

    /// <summary>
    /// Geometry.
    /// </summary>
    Geometry,

    /// <summary>
    /// Other.
    /// </summary>
    Other,

    /// <summary>
    /// Raster.
    /// </summary>
    Raster,

    /// <summary>A filter text, bound like a string.</summary>
    Filter,

    /// <summary>
    /// Row id.
    /// </summary>
    RowId,

    /// <summary>
    /// Interval.
    /// </summary>
    Interval
}
