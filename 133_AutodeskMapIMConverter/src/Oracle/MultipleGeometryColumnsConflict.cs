using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle;

/// <summary>
///     This type of AbstractConversionConflict is thrown when in a table e.g. a feature class multiple
///     geometry columns exist
/// </summary>
public class MultipleGeometryColumnsConflict : TableConversionConflict
{
    /// <summary>
    ///     That member holds all <code>String</code> representations of possible geometry columns.
    /// </summary>
    private readonly List<string> geometryColumns;

    /// <summary>
    ///     Gets the geometry columns.
    /// </summary>
    public List<string> GeometryColumns => geometryColumns;

    /// <summary>
    ///     Gets the formatted exception message.
    /// </summary>
    public override string Message => FormatMessage();

    /// <summary>
    /// The list is kept by reference and not copied, so later changes to the caller's list change
    /// what Resolve accepts and what the message shows.
    /// </summary>
    public MultipleGeometryColumnsConflict(Connection connection, TableConversionJob job,
        List<string> geometryColumns) : base(connection, job)
    {
        this.geometryColumns = geometryColumns;
    }

    /// <summary>
    ///     Resolves the conflict using the designated primary geometry column.
    /// </summary>
    /// <param name="primGeomColumn">That represents the primary geometry column.</param>
    /// <returns>A value <code>true</code> when resolving the conflict has succeeded, <code>false</code> otherwise.</returns>
    public bool Resolve(string primGeomColumn)
    {
        // Only a column from the conflicting list is accepted; any other name leaves the conflict
        // open and the job unchanged.
        if (!geometryColumns.Contains(primGeomColumn))
            // nothing to do...
            return false;

        // reset the primary geom column
        TableConversionJob.PrimaryGeomColumn = primGeomColumn;

        // now recreate the column name conflicts
        isResolved = true;
        // isResolved is set before this call, so conflicts rebuilt here already see this one as
        // resolved; column-name conflicts depend on which geometry column is primary.
        TableConversionJob.ClearAndAddColumnNameConflicts();

        // A job can hold one UnspecifiedTypeConflict per geometry column; any that is not for the
        // chosen primary column no longer matters and is closed without action.
        foreach (var conflict in TableConversionJob.ConversionConflicts)
            // also resolve the other conflicts with that primary geom column
            if (conflict is UnspecifiedTypeConflict)
            {
                var utc = conflict as UnspecifiedTypeConflict;

                // Matching is by exact, case-sensitive string comparison with the chosen column
                // name.
                if (utc.GeomColumnName != primGeomColumn) utc.ResolveDoNothing();
            }

        // The TB_CONVERTER entry is written only after the primary column and the dependent
        // conflicts are settled, so the stored state matches them.
        TableConversionJob.UpdateEntryInTB_CONVERTER();

        // This path always returns true; false comes only from the early exit above.
        return Resolved;
    }

    // Format string to be shown to the user.
    protected override string FormatMessage()
    {
        // transform back the list to a comma-separated guy
        var joinedString = string.Join(", ", geometryColumns.ToArray());

        // {0} is the table name and {1} the comma-separated columns, e.g. "GEOM1, GEOM2".
        return string.Format(
            Properties.Resources.Multiple_Geometry_Columns, TableConversionJob.TableName, joinedString);
    }
}
