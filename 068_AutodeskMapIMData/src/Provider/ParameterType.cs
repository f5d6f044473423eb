using System;

namespace Autodesk.Map.IM.Data.Provider;

/// <summary>
/// Data Type of the TBDbParameter.
/// This class maps to a datatype independent of
/// the database in use.
/// </summary>
[Obsolete("Use DbDataType instead.")]
public enum ParameterType
{
    /// <summary>
    /// Binary.
    /// </summary>
    Binary,

    /// <summary>
    /// Boolean.
    /// </summary>
    Boolean,

    /// <summary>
    /// Date.
    /// </summary>
    Date,

    /// <summary>
    /// Date time.
    /// </summary>
    DateTime,

    /// <summary>
    /// Geometry.
    /// </summary>
    Geometry,
    
    /// <summary>
    /// Guid.
    /// </summary>
    Guid,

    /// <summary>
    /// Number.
    /// </summary>
    Number,

    /// <summary>
    /// Row id.
    /// </summary>
    RowID,

    /// <summary>
    /// String.
    /// </summary>
    String,

    /// <summary>
    /// Table.
    /// </summary>
    Table
}
