using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Provider;
using System;
using Autodesk.Map.IM.Converter.Properties;

namespace Autodesk.Map.IM.Converter.Oracle;

/// <summary>
///     This type of AbstractConversionConflict is thrown when an unprocessable row is found in the oracle
///     <code>user_sdo_geom_metadata</code> table; an unprocessable row is one with a mismatch of either the
///     geometry column (e.g. is this really a geometry column? maybe sensor values break through) or incorrect
///     names.
/// </summary>
/// <remarks>
///     Actually, this may be an rather rare issue. Funny, it can happen that there are mixed up data types, and
///     an oracle script will throw ORA exceptions when this is not considered.
/// </remarks>
public class InvalidGeometryDataTypeOwnerConflict : TableConversionConflict
{
    /// <summary>
    ///     Gets the formatted exception message.
    /// </summary>
    public override string Message => FormatMessage();

    /// <summary>
    ///     Gets the name of the geometry column that would match the query when stored in lower case.
    /// </summary>
    public string GeomColumnName { get; }

    /// <summary>
    ///     Gets the name of the invalid data type owner.
    /// </summary>
    public string InvalidDataTypeOwner { get; }

    /// <summary>
    ///     Constructor.
    /// </summary>
    public InvalidGeometryDataTypeOwnerConflict([NotNull] Connection connection, TableConversionJob job,
        [NotNull] string columnName, [NotNull] string dataTypeOwner) : base(connection, job)
    {
        // The base constructor runs first, so a null connection or job is reported before a null
        // column name or owner.
        if (columnName == null) throw new ArgumentNullException("columnName");
        if (dataTypeOwner == null) throw new ArgumentNullException("dataTypeOwner");

        GeomColumnName = columnName;
        InvalidDataTypeOwner = dataTypeOwner;
    }

    // Format string to be shown to the user.
    protected override string FormatMessage()
    {
        // Resource arguments: {0} is the column, {1} is the owner found, {2} "SDO_GEOMETRY", {3}
        // "MDSYS". The message text may use these slots in a different order.
        return string.Format(Resources.InvalidGeometryDataTypeOwner, GeomColumnName, InvalidDataTypeOwner, "SDO_GEOMETRY", "MDSYS");
    }
}
