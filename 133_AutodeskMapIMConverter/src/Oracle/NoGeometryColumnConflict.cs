using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle;

/// <summary>
///     This type of AbstractConversionConflict is thrown when e.g. a feature class is missing a geometry column
///     but should be an spatial table object.
/// </summary>
public class NoGeometryColumnConflict : TableConversionConflict
{
    /// <summary>
    ///     Enumeration of possible resolve cases.
    /// </summary>
    public enum ResolveType
    {
        /// <summary>
        ///     Just leave the table alone, no conversion.
        /// </summary>
        DoNotConvert,

        /// <summary>
        ///     Convert the table solely to be an attribute feature class.
        /// </summary>
        ConvertToAttributeFeatureClass,

        /// <summary>
        ///     Convert the table to be a Domain Table.
        /// </summary>
        ConvertToDomainTable
    }

    /// <summary>
    ///     Gets the formatted exception message.
    /// </summary>
    public override string Message => FormatMessage();

    /// <summary>
    ///     Constructor ..
    /// </summary>
    public NoGeometryColumnConflict(Connection connection, TableConversionJob job) : base(connection, job)
    {
    }

    /// <summary>
    ///     Resolves the NoGeometryColumnConflict.
    /// </summary>
    /// <param name="resolveType">The desired <code>ResolveType</code>.</param>
    /// <returns>A value <code>true</code> when resolving succeeded, <code>false</code> when not.</returns>
    public bool Resolve(ResolveType resolveType)
    {
        // Attribute and domain tables are converted under their own name, so a name longer than 25
        // characters brings back any resolved name-too-long conflict.
        if (resolveType == ResolveType.ConvertToAttributeFeatureClass)
        {
            // adjust table type
            TableConversionJob.TableType = TableType.Attribute;

            // the next tables have a longer name...
            if (TableConversionJob.TableName.Length > 25)
                foreach (var conflict in TableConversionJob.ConversionConflicts)
                    if (conflict is TableNameTooLongConflict tcc)
                        // reenable this conflict...
                        tcc.Reopen();
        }
        else if (resolveType == ResolveType.ConvertToDomainTable)
        {
            // adjust table type
            TableConversionJob.TableType = TableType.Domain;

            // the next tables have a longer name...
            if (TableConversionJob.TableName.Length > 25)
                foreach (var conflict in TableConversionJob.ConversionConflicts)
                    if (conflict is TableNameTooLongConflict tcc)
                        // reenable this conflict...
                        tcc.Reopen();
        }
        else
        {
            // adjust table type
            TableConversionJob.TableType = TableType.DoNotConvert;

            // Resolve these conflicts, since table name shouldn't be adapted
            foreach (var conflict in TableConversionJob.ConversionConflicts)
                if (conflict is TableNameTooLongConflict tcc)
                    tcc.Resolve();
        }

        // in any case, re-create triggers and column names.
        TableConversionJob.ClearAndAddColumnNameConflicts();

        // Column and trigger conflicts are rebuilt for every choice, because the table type chosen
        // above decides which of them apply.
        TableConversionJob.ClearAndAddTriggerNameConflicts();

        // flag this conflict as resolved
        isResolved = true;

        // don't forget to update this so it will be stored..
        TableConversionJob.UpdateEntryInTB_CONVERTER();

        // Every resolve type ends here, so this always returns true.
        return Resolved;
    }

    // Format string to be shown to the user.
    protected override string FormatMessage()
    {
        // {0} is the table name.
        return string.Format(Properties.Resources.No_Geometry_Column, TableConversionJob.TableName);
    }
}
